/*
 * Code-behind of a user control whose layout and bindings come entirely from its XAML markup.
 */
using System.Windows.Controls;

namespace YukkuriMovieMaker.Views
{
    /// <summary>
    /// ResourceListView.xaml の相互作用ロジック
    /// </summary>
    public partial class ResourceListView : UserControl
    {
        public ResourceListView()
        {
            InitializeComponent();
        }
    }
}
