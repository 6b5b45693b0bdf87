using System.Windows;
using System.Windows.Media.Animation;
using YukkuriMovieMaker.ViewModels;

namespace YukkuriMovieMaker.Views
{
    /// <summary>
    /// SelectCharacterView.xaml の相互作用ロジック
    /// </summary>
    public partial class SelectCharacterView
    {
        /// <summary>
        /// The view only loads its XAML. All behaviour lives in its view model and bindings.
        /// </summary>
        public SelectCharacterView()
        {
            InitializeComponent();
        }
    }
}
