using YukkuriMovieMaker.ViewModels;

namespace YukkuriMovieMaker.Views
{
    /// <summary>
    /// SelectEffectTemplateView.xaml の相互作用ロジック
    /// </summary>
    public partial class SelectEffectTemplateView : System.Windows.Controls.UserControl
    {
        public SelectEffectTemplateView()
        {
            InitializeComponent();
        }

        // SelectedItems of a ListBox cannot be bound, so it is handed to the view model here.
        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (DataContext is SelectEffectTemplateViewModel viewModel)
                viewModel.SelectedTemplates = listBox.SelectedItems;
        }

        // OK closes the dialog that shows this view; the caller then reads the selection.
        private void OK_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Windows.Window.GetWindow(this)?.Close();
        }
    }
}
