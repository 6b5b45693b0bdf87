using System.Windows;
using System.Windows.Controls;

namespace YukkuriMovieMaker.Views
{
    /// <summary>
    /// FeedbackView.xaml の相互作用ロジック
    /// </summary>
    public partial class FeedbackView : UserControl
    {
        /// <summary>
        /// Builds the controls declared in the paired XAML; there is no other logic.
        /// </summary>
        public FeedbackView()
        {
            InitializeComponent();
        }
    }
}
