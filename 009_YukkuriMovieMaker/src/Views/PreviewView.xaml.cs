using System.Windows;
using System.Windows.Controls;

namespace YukkuriMovieMaker.Views
{
    /// <summary>
    /// PreviewView.xaml の相互作用ロジック
    /// </summary>
    public partial class PreviewView : UserControl
    {
        /// <summary>
        /// Loads the XAML-declared layout; without InitializeComponent the control would render
        /// empty.
        /// </summary>
        public PreviewView()
        {
            InitializeComponent();
        }
    }
}
