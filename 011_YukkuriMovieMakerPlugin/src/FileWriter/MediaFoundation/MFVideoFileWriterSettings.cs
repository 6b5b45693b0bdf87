/*
 * Holds the MediaFoundation writer's options, each stored in a backing field and changed through
 * Set. The config view model edits them through the shared Default instance, and the plugin reads
 * that instance when it creates a writer. Width, Height, FPS, Hz and Length are not user options;
 * they are filled in from the current project each time the options view opens.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Plugin.FileWriter.MediaFoundation;

class MFVideoFileWriterSettings : SettingsBase<MFVideoFileWriterSettings>
{
    VideoBitRateMode videoBitRateMode;
    public VideoBitRateMode VideoBitRateMode
    {
        get => videoBitRateMode;
        set => Set(ref videoBitRateMode, value);
    }

    /// <summary>
    /// Starts as UnconstrainedVBR, the same mode that one-click setting forces.
    /// </summary>
    VideoBitRateControlMode bitRateControlMode = VideoBitRateControlMode.UnconstrainedVBR;
    public VideoBitRateControlMode VideoBitRateControlMode
    {
        get => bitRateControlMode;
        set => Set(ref bitRateControlMode, value);
    }

    /// <summary>
    /// Zero until the view model computes a one-click value or the user enters one.
    /// </summary>
    int videoBitRate;
    public int VideoBitRate
    {
        get => videoBitRate;
        set => Set(ref videoBitRate, value);
    }

    /// <summary>
    /// Defaults to quality 70; the one-click calculation does not read it.
    /// </summary>
    int videoQuality = 70;
    public int VideoQuality
    {
        get => videoQuality;
        set => Set(ref videoQuality, value);
    }

    AudioBitRate audioBitRate = MediaFoundation.AudioBitRate.kb192;
    public AudioBitRate AudioBitRate
    {
        get => audioBitRate;
        set => Set(ref audioBitRate, value);
    }

    bool isAudioCrapFixEnabled = true;
    public bool IsAudioCrapFixEnabled
    {
        get => isAudioCrapFixEnabled;
        set => Set(ref isAudioCrapFixEnabled, value);
    }

    H264Profile h264Profile;
    public H264Profile H264Profile
    {
        get => h264Profile;
        set => Set(ref h264Profile, value);
    }

    /// <summary>
    /// Auto disables the minimum-level warning in the view model.
    /// </summary>
    H264Level h264Level = H264Level.Auto;
    public H264Level H264Level
    {
        get => h264Level;
        set => Set(ref h264Level, value);
    }

    AACProfile aacProfile = AACProfile.AACL2;
    public AACProfile AACProfile
    {
        get => aacProfile;
        set => Set(ref aacProfile, value);
    }

    /// <summary>
    /// Enabled by default, so the FFmpeg resource check runs and no noise warning appears until the
    /// user turns it off.
    /// </summary>
    bool isFFmpegAACEncoderEnabled = true;
    public bool IsFFmpegAACEncoderEnabled
    {
        get => isFFmpegAACEncoderEnabled;
        set => Set(ref isFFmpegAACEncoderEnabled, value);
    }

    int encodeSpeed = 50;
    public int EncodeSpeed
    {
        get => encodeSpeed;
        set => Set(ref encodeSpeed, value);
    }

    int numberOfThreads;
    public int NumberOfThreads
    {
        get => numberOfThreads;
        set => Set(ref numberOfThreads, value);
    }

    int gopSize;
    public int GOPSize
    {
        get => gopSize;
        set => Set(ref gopSize, value);
    }

    int bFrameCount = 2;
    public int BFrameCount
    {
        get => bFrameCount;
        set => Set(ref bFrameCount, value);
    }

    /// <summary>
    /// The QP bounds default to 0 and 51.
    /// </summary>
    int minQP;
    public int MinQP
    {
        get => minQP;
        set => Set(ref minQP, value);
    }

    int maxQP = 51;
    public int MaxQP
    {
        get => maxQP;
        set => Set(ref maxQP, value);
    }

    bool isHardwareAcceleration;
    public bool IsHardwareAcceleration
    {
        get => isHardwareAcceleration;
        set => Set(ref isHardwareAcceleration, value);
    }

    bool isCABACEnabled = true;
    public bool IsCABACEnabled
    {
        get => isCABACEnabled;
        set => Set(ref isCABACEnabled, value);
    }

    /// <summary>
    /// Width, height and frame rate feed H264Levels.GetMinimumLevel and the one-click bit rate;
    /// GetVideoConfigView overwrites them each time the view opens.
    /// </summary>
    int width;
    public int Width
    {
        get => width;
        set => Set(ref width, value);
    }

    int height;
    public int Height
    {
        get => height;
        set => Set(ref height, value);
    }

    int fps;
    public int FPS
    {
        get => fps;
        set => Set(ref fps, value);
    }

    int hz;
    public int Hz
    {
        get => hz;
        set => Set(ref hz, value);
    }

    int length;
    public int Length
    {
        get => length;
        set => Set(ref length, value);
    }

    public override SettingsCategory Category => SettingsCategory.VideoWriter;

    public override string Name => Texts.MFVideoFileWriterSettingsName;

    /// <summary>
    /// No settings view is offered from here; the writer's config view edits these options.
    /// </summary>
    public override bool HasSettingView => false;

    public override object? SettingView => null;

    /// <summary>
    /// Nothing to initialize; every default comes from the field initializers.
    /// </summary>
    public override void Initialize()
    {
    }
}
