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
                    vm.ModalViewModel.Subscribe(modal => ShowModal(this, modal));
            };
        }

        /// <summary>
        /// Shows the dialog of a modal view model over its owner and returns once it has closed; the
        /// window closes when the view model sets DialogResult (or through its WindowCloseControlBehavior).
        /// </summary>
        internal static void ShowModal(Window? owner, object? modal)
        {
            if (modal is null)
                return;
            var window = new Window { Owner = owner, Content = CreateModalView(modal), DataContext = modal, SizeToContent = SizeToContent.WidthAndHeight, WindowStartupLocation = WindowStartupLocation.CenterOwner };
            if (modal is System.ComponentModel.INotifyPropertyChanged notifier)
                notifier.PropertyChanged += (_, e) => { if (e.PropertyName == "DialogResult" && window.IsVisible) window.Close(); };
            window.ShowDialog();
        }

        /// <summary>
        /// The dialog's view by name (ViewModels.XViewModel → Views.XView) with the view model as its
        /// data context; the view model itself when no such view exists.
        /// </summary>
        static object CreateModalView(object modal)
        {
            var viewType = typeof(MainView).Assembly.GetType(modal.GetType().FullName!.Replace(".ViewModels.", ".Views.").Replace("ViewModel", "View"));
            return viewType is not null && typeof(FrameworkElement).IsAssignableFrom(viewType) ? Activator.CreateInstance(viewType)! : modal;
        }

        /// <summary>
        /// A backup chosen from the restore menu opens in place of the current project, as a file of
        /// the backup folder: with no project path, so saving asks where.
        /// </summary>
        private void RestoreBackup_Click(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource is MenuItem { DataContext: string backup } && DataContext is MainViewModel vm)
                vm.OpenProject(backup);
        }

        /// <summary>
        /// The recent item files are read anew each time the File menu opens.
        /// </summary>
        private void FileMenu_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource == sender)
                recentItemFiles.GetBindingExpression(ItemsControl.ItemsSourceProperty)?.UpdateTarget();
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
