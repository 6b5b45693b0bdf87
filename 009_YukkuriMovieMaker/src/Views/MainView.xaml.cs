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
        }

        private void docker_Loaded(object sender, RoutedEventArgs e)
        {
            // DataContext must already be a MainViewModel, or this cast throws.
            var vm = (MainViewModel)DataContext;
            // The dock manager is handed over before the saved layout is restored into it.
            vm.LayoutService.Manager = docker;

            vm.RestoreLayoutCommand.Execute(null);
        }
    }
}
