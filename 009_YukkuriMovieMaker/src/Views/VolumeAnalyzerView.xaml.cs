using System.Windows.Controls;

namespace YukkuriMovieMaker.Views
{
    /// <summary>
    /// The volume analyzer tool's pane: the per-frame peak graph with the over-range stretches
    /// marked on it.
    /// </summary>
    public partial class VolumeAnalyzerView : UserControl
    {
        public VolumeAnalyzerView()
        {
            InitializeComponent();
        }
    }
}
