using System.Windows.Controls;

namespace YukkuriMovieMaker.Views
{
    /// <summary>
    /// The timeline shown in a document pane; all of its state lives in TimelineViewModel.
    /// </summary>
    public partial class TimelineView : UserControl
    {
        public TimelineView()
        {
            InitializeComponent();
        }
    }
}
