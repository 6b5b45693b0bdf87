using System.Windows;
using System.Windows.Controls;

namespace YukkuriMovieMaker.ItemEditor.PropertyEditors
{
    /// <summary>
    /// The motion-tracking analyzer dialog (DataContext: MotionTrackingAnalyzerViewModel): the frame with
    /// the tracked box, the frame slider and the analyze commands. The frame's displayed size is handed
    /// to the view model, which scales the box's border and handles by it.
    /// </summary>
    public partial class MotionTrackingAnalyzerView : UserControl
    {
        public MotionTrackingAnalyzerView()
        {
            InitializeComponent();
        }

        private void FrameHost_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (DataContext is MotionTrackingAnalyzerViewModel vm)
            {
                vm.ActualWidth = e.NewSize.Width;
                vm.ActualHeight = e.NewSize.Height;
            }
        }
    }
}
