/*
 * Settings for video file output: the chosen plugin, flags for writing subtitles and various
 * lists, an encode range, and nested loudness and compressor settings. It has no settings page:
 * HasSettingView is false, and reading Name or SettingView throws NotSupportedException.
 */
using System.ComponentModel;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Project;

namespace YukkuriMovieMaker.VideoFileWriter;

public class VideoFileWriterSettings : SettingsBase<VideoFileWriterSettings>
{
    public override SettingsCategory Category => default;
    public override string Name => throw new NotSupportedException();
    public override bool HasSettingView => false;
    public override object SettingView => throw new NotSupportedException();
    /// <summary>
    /// Null until a plugin is assigned.
    /// </summary>
    private string plugin;
    private bool isCreateSub;
    private bool isIncludeCharacterNameInSubtitles = true;
    private bool isCreateVoiceList;
    private bool isCreateTimelineResourceList;
    private bool isCreateContentIdList = true;
    /// <summary>
    /// Both ends of the encode range default to 0.
    /// </summary>
    private int encodeFrom;
    private int encodeTo;
    public string Plugin { get => plugin; set => Set(ref plugin, value); }
    public bool IsCreateSub { get => isCreateSub; set => Set(ref isCreateSub, value); }
    public bool IsIncludeCharacterNameInSubtitles { get => isIncludeCharacterNameInSubtitles; set => Set(ref isIncludeCharacterNameInSubtitles, value); }
    public bool IsCreateVoiceList { get => isCreateVoiceList; set => Set(ref isCreateVoiceList, value); }
    public bool IsCreateTimelineResourceList { get => isCreateTimelineResourceList; set => Set(ref isCreateTimelineResourceList, value); }
    public bool IsCreateContentIdList { get => isCreateContentIdList; set => Set(ref isCreateContentIdList, value); }
    public int EncodeFrom { get => encodeFrom; set => Set(ref encodeFrom, value); }
    public int EncodeTo { get => encodeTo; set => Set(ref encodeTo, value); }

    /// <summary>
    /// Get-only, so each nested settings object is created once with this instance and is never
    /// replaced.
    /// </summary>
    public LoudnessNormalizationSettings LoudnessNormalization { get; } = new LoudnessNormalizationSettings();
    public CompressorSettings Compressor { get; } = new CompressorSettings();

    public override void Initialize()
    {
        // Applies the compressor's Version 0 to 1 value reset; the loudness settings have no such
        // step.
        Compressor.Initialize();
    }
}
