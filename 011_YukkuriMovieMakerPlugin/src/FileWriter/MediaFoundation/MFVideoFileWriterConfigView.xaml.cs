using System.Windows.Controls;

namespace YukkuriMovieMaker.Plugin.FileWriter.MediaFoundation;

/// <summary>
/// The settings of the Media Foundation MP4 writer; its DataContext is an MFVideoFileWriterConfigViewModel.
/// </summary>
public partial class MFVideoFileWriterConfigView : UserControl
{
    public MFVideoFileWriterConfigView()
    {
        InitializeComponent();
    }
}
