/*
 * Code-behind for a WPF user control whose layout is defined in XAML.
 */
namespace YukkuriMovieMaker.Views
{
    public partial class ScenarioEditorView : System.Windows.Controls.UserControl
    {
        public ScenarioEditorView()
        {
            InitializeComponent();
        }
    }
}
