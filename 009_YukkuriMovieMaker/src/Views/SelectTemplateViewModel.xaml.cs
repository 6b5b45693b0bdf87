/*
 * Code-behind for a WPF user control that adds no logic of its own.
 */
namespace YukkuriMovieMaker.Views
{
    public partial class SelectTemplateViewModel : System.Windows.Controls.UserControl
    {
        public SelectTemplateViewModel()
        {
            InitializeComponent();
        }
    }
}
