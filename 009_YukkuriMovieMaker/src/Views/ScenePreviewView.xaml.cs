/*
 * Code-behind for a WPF user control whose content comes from its XAML.
 */
namespace YukkuriMovieMaker.Views
{
    public partial class ScenePreviewView : System.Windows.Controls.UserControl
    {
        public ScenePreviewView()
        {
            InitializeComponent();
        }
    }
}
