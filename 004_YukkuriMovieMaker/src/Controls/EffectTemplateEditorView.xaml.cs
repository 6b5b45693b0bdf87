using System.Windows;
using System.Windows.Controls;

namespace YukkuriMovieMaker.Controls
{
    /// <summary>
    /// Interaction logic for EffectTemplateEditorView.xaml
    /// </summary>
    public partial class EffectTemplateEditorView : UserControl
    {
        /// <summary>
        /// The view's content comes only from its XAML.
        /// </summary>
        public EffectTemplateEditorView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// OK stores the name through SubmitCommand and closes the dialog the callers show; Cancel
        /// closes it with an empty Result.
        /// </summary>
        private void Submit_Click(object sender, RoutedEventArgs e)
        {
            if (DataContext is EffectTemplateEditorViewModel vm && vm.SubmitCommand.CanExecute(null))
            {
                vm.SubmitCommand.Execute(null);
                Window.GetWindow(this)?.Close();
            }
        }
    }
}
