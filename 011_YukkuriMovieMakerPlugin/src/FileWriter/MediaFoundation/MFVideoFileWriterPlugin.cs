/*
 * Registers the MediaFoundation MP4 writer. It creates writers from the shared settings and
 * borrows the FFmpeg writer plugin's resource download only when the FFmpeg AAC encoder is
 * enabled. It also prepares the settings before building the options view.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin.FileSource.MediaFoundation;
using YukkuriMovieMaker.Plugin.FileSource.FFmpeg;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Plugin.FileWriter.MediaFoundation;

class MFVideoFileWriterPlugin : IVideoFileWriterPlugin
{
    public string Name => Texts.MFVideoFileWriterPluginName;

    public VideoFileWriterOutputPath OutputPathMode => VideoFileWriterOutputPath.Fixed_File;

    public IVideoFileWriter CreateVideoFileWriter(string file, VideoInfo videoInfo)
    {
        return new MFVideoFileWriter(file, SettingsBase<MFVideoFileWriterSettings>.Default);
    }

    public bool NeedDownloadResources()
    {
        // The && short-circuits, so the FFmpeg plugin is not even constructed when its AAC encoder
        // is disabled.
        return SettingsBase<MFVideoFileWriterSettings>.Default.IsFFmpegAACEncoderEnabled && new FFmpegVideoFileWriterPlugin().NeedDownloadResources();
    }

    public async Task DownloadResources(ProgressMessage progress, CancellationToken token)
    {
        if (SettingsBase<MFVideoFileWriterSettings>.Default.IsFFmpegAACEncoderEnabled)
        {
            await new FFmpegVideoFileWriterPlugin().DownloadResources(progress, token);
        }
    }

    public string GetFileExtention()
    {
        return ".mp4";
    }

    public UIElement GetVideoConfigView(string projectName, VideoInfo videoInfo, int length)
    {
        // Size, frame rate, rate in Hz and length are copied into the shared settings before the
        // view model is built, because its constructor reads them to compute the warnings and the
        // one-click bit rate.
        var settings = SettingsBase<MFVideoFileWriterSettings>.Default;
        settings.Width= videoInfo.Width;
        settings.Height= videoInfo.Height;
        settings.FPS= videoInfo.FPS;
        settings.Hz = videoInfo.Hz;
        settings.Length = length;

        var viewModel = new MFVideoFileWriterConfigViewModel();
        return new MFVideoFileWriterConfigView
        {
            DataContext = viewModel,
        };
    }
}
