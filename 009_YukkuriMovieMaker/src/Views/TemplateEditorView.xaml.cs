/*
 * Code-behind for a WPF user control that holds only its constructor.
 */
using System.Windows;
using System.Windows.Controls;

namespace YukkuriMovieMaker.Views
{
    /// <summary>
    /// TemplateEditorView.xaml の相互作用ロジック
    /// </summary>
    public partial class TemplateEditorView : System.Windows.Controls.UserControl
    {
        public TemplateEditorView()
        {
            // Builds the control's content from its XAML; without this call the control stays
            // empty.
            InitializeComponent();
        }
    }
}
