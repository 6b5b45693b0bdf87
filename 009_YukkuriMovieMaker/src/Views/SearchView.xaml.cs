/*
 * Code-behind for a WPF user control whose markup is loaded in its constructor.
 */
using System.Windows.Controls;

namespace YukkuriMovieMaker.Views
{
    public partial class SearchView : System.Windows.Controls.UserControl
    {
        public SearchView()
        {
            InitializeComponent();
        }
    }
}
