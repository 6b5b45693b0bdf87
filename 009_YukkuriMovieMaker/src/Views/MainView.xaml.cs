using System.Windows;
using YukkuriMovieMaker.ViewModels;

namespace YukkuriMovieMaker.Views
{
    /// <summary>
    /// MainView.xaml の相互作用ロジック
    /// </summary>
    public partial class MainView : Window
    {
        public MainView()
        {
            InitializeComponent();
            DataContextChanged += (_, _) =>
            {
                // The modal host: setting ModalViewModel.Value shows its dialog and returns only
                // when the dialog has closed, as the callers read the result right after.
                if (DataContext is MainViewModel vm)
                    vm.ModalViewModel.Subscribe(modal =>
                    {
                        if (modal is not null)
                            new Window { Owner = this, Content = modal, DataContext = modal, SizeToContent = SizeToContent.WidthAndHeight, WindowStartupLocation = WindowStartupLocation.CenterOwner }.ShowDialog();
                    });
            };
        }

        private void docker_Loaded(object sender, RoutedEventArgs e)
        {
            // DataContext must already be a MainViewModel, or this cast throws.
            var vm = (MainViewModel)DataContext;
            // The dock manager is handed over before the saved layout is restored into it.
            vm.LayoutService.Manager = docker;
            CommandBindings.AddRange(vm.CommandBindings);
            // MainViewModel rebuilds its bindings when character or template keys change.
            vm.CommandBindings.CollectionChanged += (_, _) => { CommandBindings.Clear(); CommandBindings.AddRange(vm.CommandBindings); };

            vm.RestoreLayoutCommand.Execute(null);
        }
    }
}
