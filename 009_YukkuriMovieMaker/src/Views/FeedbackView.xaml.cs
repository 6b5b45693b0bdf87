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

        /// <summary>
        /// A suggestion's link opens in the browser (a dialog has no navigation host of its own).
        /// </summary>
        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            Project.MainModel.OpenURi(e.Uri.AbsoluteUri);
            e.Handled = true;
        }
    }
}
