using System.Windows;
using System.Windows.Media.Animation;
using YukkuriMovieMaker.ViewModels;

namespace YukkuriMovieMaker.Views
{
    /// <summary>
    /// SelectCharacterView.xaml の相互作用ロジック
    /// </summary>
    public partial class SelectCharacterView
    {
        /// <summary>
        /// The view only loads its XAML. All behaviour lives in its view model and bindings.
        /// </summary>
        public SelectCharacterView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// OK confirms through the view model and closes the dialog that shows this view.
        /// </summary>
        private void Confirm_Click(object sender, RoutedEventArgs e)
        {
            if (DataContext is SelectCharacterViewModel vm)
                vm.ConfirmCommand.Execute(null);
            Window.GetWindow(this)?.Close();
        }
    }
}
