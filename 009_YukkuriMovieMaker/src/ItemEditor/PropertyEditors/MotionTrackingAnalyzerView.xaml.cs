using System.Windows;
using System.Windows.Controls;

namespace YukkuriMovieMaker.ItemEditor.PropertyEditors
{
    /// <summary>
    /// The motion-tracking analyzer's dialog (MotionTrackingAnalyzerViewModel), shown by the path
    /// editor through the main window's modal host.
    /// </summary>
    public partial class MotionTrackingAnalyzerView : UserControl
    {
        public MotionTrackingAnalyzerView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The frame's displayed size, from which the tracking area's overlay takes its scale.
        /// </summary>
        void Preview_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (DataContext is MotionTrackingAnalyzerViewModel vm)
            {
                vm.ActualWidth = e.NewSize.Width;
                vm.ActualHeight = e.NewSize.Height;
            }
        }
    }
}
