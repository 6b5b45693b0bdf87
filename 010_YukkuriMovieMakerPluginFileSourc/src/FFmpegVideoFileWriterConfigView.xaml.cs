/*
 * WPF user control whose constructor builds the layout declared in its paired XAML.
 */
using System.Windows.Controls;

namespace YukkuriMovieMaker.Plugin.FileSource.FFmpeg;

/// <summary>
/// FFmpegVideoFileWriterConfigView.xaml の相互作用ロジック
/// </summary>
public partial class FFmpegVideoFileWriterConfigView : UserControl
{
    public FFmpegVideoFileWriterConfigView()
    {
        // Without this generated call, none of the XAML-defined child elements would exist.
        InitializeComponent();
    }
}
