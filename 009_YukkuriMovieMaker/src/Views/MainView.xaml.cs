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
                        if (modal is null)
                            return;
                        // the view of a view model by name (ViewModels.Mp4ConfigViewModel: Views.Mp4ConfigView); it closes when the view model sets DialogResult
                        var viewType = GetType().Assembly.GetType(modal.GetType().FullName!.Replace(".ViewModels.", ".Views.").Replace("ViewModel", "View"));
                        var window = new Window { Owner = this, Content = viewType is null ? modal : Activator.CreateInstance(viewType), DataContext = modal, SizeToContent = SizeToContent.WidthAndHeight, WindowStartupLocation = WindowStartupLocation.CenterOwner };
                        if (modal is System.ComponentModel.INotifyPropertyChanged notifier)
                            notifier.PropertyChanged += (_, e) => { if (e.PropertyName == "DialogResult" && window.IsVisible) window.Close(); };
                        window.ShowDialog();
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

            vm.RestoreLayoutCommand.Execute(null);
        }
    }
}
