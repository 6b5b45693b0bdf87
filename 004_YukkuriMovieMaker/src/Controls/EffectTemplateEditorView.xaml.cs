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
    }
}
