/*
 * Binds the MediaFoundation writer's options screen to the shared MFVideoFileWriterSettings
 * instance. Every option property reads and writes that instance directly and raises
 * PropertyChanged only when the value really changes. The view model listens to its own
 * PropertyChanged. Changing the level or the FFmpeg AAC switch rebuilds the warning texts.
 * Changing the bit-rate mode, audio rate, profile or level recomputes the video bit rate in
 * one-click mode. Width, height, frame rate and length must already be in the settings, because
 * the constructor and those handlers both read them.
 */
using System.ComponentModel;
using System.Linq;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Plugin.FileWriter.MediaFoundation;

/// <summary>
/// Keeps no copy of the options; only the three warning strings live here, and ConfigWarning is
/// derived from them on each read.
/// </summary>
class MFVideoFileWriterConfigViewModel : Bindable
{
    //設定
    public VideoBitRateMode VideoBitRateMode
    {
        // The getter and setter forward to the shared settings singleton, so edits take effect
        // there at once; the same pattern repeats for every option below.
        get => SettingsBase<MFVideoFileWriterSettings>.Default.VideoBitRateMode;
        set
        {
            // Returning early on an unchanged value means PropertyChanged, and so the handler
            // below, fires only for real edits.
            if (SettingsBase<MFVideoFileWriterSettings>.Default.VideoBitRateMode == value) return;
            SettingsBase<MFVideoFileWriterSettings>.Default.VideoBitRateMode = value;
            // Raising this re-enters MFVideoFileWriterConfigViewModel_PropertyChanged, which
            // recomputes VideoBitRate for this property.
            OnPropertyChanged(nameof(VideoBitRateMode));
        }
    }
    public VideoBitRateControlMode VideoBitRateControlMode
    {
        get => SettingsBase<MFVideoFileWriterSettings>.Default.VideoBitRateControlMode;
        set
        {
            if (SettingsBase<MFVideoFileWriterSettings>.Default.VideoBitRateControlMode == value) return;
            SettingsBase<MFVideoFileWriterSettings>.Default.VideoBitRateControlMode = value;
            // VideoBitRateControlMode is not a trigger in the handler, so the forced
            // UnconstrainedVBR assignment in UpdateVideoBitRate causes no further recalculation.
            OnPropertyChanged(nameof(VideoBitRateControlMode));
        }
    }
    public int VideoBitRate
    {
        get => SettingsBase<MFVideoFileWriterSettings>.Default.VideoBitRate;
        set
        {
            // In one-click mode UpdateVideoBitRate overwrites this value, and when the computed
            // figure equals the stored one this guard suppresses the notification. The handler
            // does not watch VideoBitRate, so assigning it never loops back.
            if (SettingsBase<MFVideoFileWriterSettings>.Default.VideoBitRate == value) return;
            SettingsBase<MFVideoFileWriterSettings>.Default.VideoBitRate = value;
            OnPropertyChanged(nameof(VideoBitRate));
        }
    }
    public int VideoQuality
    {
        get => SettingsBase<MFVideoFileWriterSettings>.Default.VideoQuality;
        set
        {
            if (SettingsBase<MFVideoFileWriterSettings>.Default.VideoQuality == value) return;
            SettingsBase<MFVideoFileWriterSettings>.Default.VideoQuality = value;
            OnPropertyChanged(nameof(VideoQuality));
        }
    }
    public AudioBitRate AudioBitRate
    {
        get => SettingsBase<MFVideoFileWriterSettings>.Default.AudioBitRate;
        set
        {
            if (SettingsBase<MFVideoFileWriterSettings>.Default.AudioBitRate == value) return;
            SettingsBase<MFVideoFileWriterSettings>.Default.AudioBitRate = value;
            // Triggers a bit-rate recomputation, because the audio share is part of the one-click
            // calculation.
            OnPropertyChanged(nameof(AudioBitRate));
        }
    }
    public H264Profile H264Profile
    {
        get => SettingsBase<MFVideoFileWriterSettings>.Default.H264Profile;
        set
        {
            if (SettingsBase<MFVideoFileWriterSettings>.Default.H264Profile == value) return;
            SettingsBase<MFVideoFileWriterSettings>.Default.H264Profile = value;
            OnPropertyChanged(nameof(H264Profile));
        }
    }
    public H264Level H264Level
    {
        get => SettingsBase<MFVideoFileWriterSettings>.Default.H264Level;
        set
        {
            if (SettingsBase<MFVideoFileWriterSettings>.Default.H264Level == value) return;
            SettingsBase<MFVideoFileWriterSettings>.Default.H264Level = value;
            // This is the only property that triggers both handler branches: the level warning and
            // the one-click bit rate.
            OnPropertyChanged(nameof(H264Level));
        }
    }
    public AACProfile AACProfile
    {
        get => SettingsBase<MFVideoFileWriterSettings>.Default.AACProfile;
        set
        {
            if (SettingsBase<MFVideoFileWriterSettings>.Default.AACProfile == value) return;
            SettingsBase<MFVideoFileWriterSettings>.Default.AACProfile = value;
            OnPropertyChanged(nameof(AACProfile));
        }
    }
    public bool IsFFmpegAACEncoderEnabled
    {
        get => SettingsBase<MFVideoFileWriterSettings>.Default.IsFFmpegAACEncoderEnabled;
        set
        {
            if (SettingsBase<MFVideoFileWriterSettings>.Default.IsFFmpegAACEncoderEnabled == value) return;
            SettingsBase<MFVideoFileWriterSettings>.Default.IsFFmpegAACEncoderEnabled = value;
            // Triggers UpdateConfigWarning, which sets or clears NoiseWarning.
            OnPropertyChanged(nameof(IsFFmpegAACEncoderEnabled));
        }
    }
    public int EncodeSpeed
    {
        get => SettingsBase<MFVideoFileWriterSettings>.Default.EncodeSpeed;
        set
        {
            if (SettingsBase<MFVideoFileWriterSettings>.Default.EncodeSpeed == value) return;
            SettingsBase<MFVideoFileWriterSettings>.Default.EncodeSpeed = value;
            OnPropertyChanged(nameof(EncodeSpeed));
        }
    }
    /// <summary>
    /// Exposed as NumberOfThread but stored as NumberOfThreads; the notification uses the exposed
    /// name so that bindings to this property update.
    /// </summary>
    public int NumberOfThread
    {
        get => SettingsBase<MFVideoFileWriterSettings>.Default.NumberOfThreads;
        set
        {
            if (SettingsBase<MFVideoFileWriterSettings>.Default.NumberOfThreads == value) return;
            SettingsBase<MFVideoFileWriterSettings>.Default.NumberOfThreads = value;
            OnPropertyChanged(nameof(NumberOfThread));
        }
    }
    public int MinQP
    {
        get => SettingsBase<MFVideoFileWriterSettings>.Default.MinQP;
        set
        {
            if (SettingsBase<MFVideoFileWriterSettings>.Default.MinQP == value) return;
            SettingsBase<MFVideoFileWriterSettings>.Default.MinQP = value;
            OnPropertyChanged(nameof(MinQP));
        }
    }
    public int MaxQP
    {
        get => SettingsBase<MFVideoFileWriterSettings>.Default.MaxQP;
        set
        {
            if (SettingsBase<MFVideoFileWriterSettings>.Default.MaxQP == value) return;
            SettingsBase<MFVideoFileWriterSettings>.Default.MaxQP = value;
            OnPropertyChanged(nameof(MaxQP));
        }
    }
    public int GOPSize
    {
        get => SettingsBase<MFVideoFileWriterSettings>.Default.GOPSize;
        set
        {
            if (SettingsBase<MFVideoFileWriterSettings>.Default.GOPSize == value) return;
            SettingsBase<MFVideoFileWriterSettings>.Default.GOPSize = value;
            OnPropertyChanged(nameof(GOPSize));
        }
    }
    public int BFrameCount
    {
        get => SettingsBase<MFVideoFileWriterSettings>.Default.BFrameCount;
        set
        {
            if (SettingsBase<MFVideoFileWriterSettings>.Default.BFrameCount == value) return;
            SettingsBase<MFVideoFileWriterSettings>.Default.BFrameCount = value;
            OnPropertyChanged(nameof(BFrameCount));
        }
    }
    public bool IsHardwareAcceleration
    {
        get => SettingsBase<MFVideoFileWriterSettings>.Default.IsHardwareAcceleration;
        set
        {
            if (SettingsBase<MFVideoFileWriterSettings>.Default.IsHardwareAcceleration == value) return;
            SettingsBase<MFVideoFileWriterSettings>.Default.IsHardwareAcceleration = value;
            OnPropertyChanged(nameof(IsHardwareAcceleration));
        }
    }
    public bool IsCABACEnabled
    {
        get => SettingsBase<MFVideoFileWriterSettings>.Default.IsCABACEnabled;
        set
        {
            if (SettingsBase<MFVideoFileWriterSettings>.Default.IsCABACEnabled == value) return;
            SettingsBase<MFVideoFileWriterSettings>.Default.IsCABACEnabled = value;
            OnPropertyChanged(nameof(IsCABACEnabled));
        }
    }

    /// <summary>
    /// Each warning holds a localized message, or null when its condition does not hold.
    /// </summary>
    string h264ProfileWarning;
    public string H264ProfileWarning
    {
        get => h264ProfileWarning;
        set => Set(ref h264ProfileWarning, value);
    }
    string noiseWarning;
    public string NoiseWarning
    {
        get => noiseWarning;
        set => Set(ref noiseWarning, value);
    }
    string hardwareAccelerationWarning;
    public string HardwareAccelerationWarning
    {
        get => hardwareAccelerationWarning;
        set => Set(ref hardwareAccelerationWarning, value);
    }

    /// <summary>
    /// Joins the non-null warnings with a blank line between them. DefaultIfEmpty turns an all-null
    /// set into a single null, so Aggregate returns null instead of throwing on an empty sequence.
    /// For example, with only H264ProfileWarning and NoiseWarning set, the result is the two texts
    /// separated by \r\n\r\n; with only one set, that text is returned unchanged.
    /// </summary>
    public string ConfigWarning => new[] { H264ProfileWarning, NoiseWarning, HardwareAccelerationWarning }
            .Where(x => x is not null)
            .DefaultIfEmpty()
            .Aggregate((a, b) => a + "\r\n\r\n" + b);

    public MFVideoFileWriterConfigViewModel()
    {
        var settings = SettingsBase<MFVideoFileWriterSettings>.Default;

        // The subscription comes first, so the properties that UpdateVideoBitRate assigns already
        // raise PropertyChanged through the handler. Neither VideoBitRateControlMode nor
        // VideoBitRate is a trigger, so nothing recurses.
        PropertyChanged += MFVideoFileWriterConfigViewModel_PropertyChanged;
        // Recomputes the one-click bit rate from the size, frame rate and length that
        // GetVideoConfigView has just stored.
        UpdateVideoBitRate();

        // Builds the warnings once up front, because the handler only runs on later changes.
        UpdateConfigWarning();
    }

    /// <summary>
    /// Dispatches on property name only; changes made straight to the settings object, such as
    /// Width or Height, do not reach this handler.
    /// </summary>
    private void MFVideoFileWriterConfigViewModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName is nameof(H264Level) or nameof(IsFFmpegAACEncoderEnabled))
        {
            UpdateConfigWarning();
        }

        // H264Level appears in both checks, so a level change updates the warning first and then
        // the bit rate.
        if (e.PropertyName is nameof(VideoBitRateMode) or nameof(AudioBitRate) or nameof(H264Profile) or nameof(H264Level))
        {
            UpdateVideoBitRate();
        }
    }

    /// <summary>
    /// Compares the chosen level with the lowest level H264Levels reports for the stored width,
    /// height and frame rate. It then refreshes NoiseWarning and announces ConfigWarning, which has
    /// no backing field and must be notified by hand.
    /// </summary>
    void UpdateConfigWarning()
    {
        var settings = SettingsBase<MFVideoFileWriterSettings>.Default;
        var level = H264Levels.GetMinimumLevel(settings.Width, settings.Height, settings.FPS);
        // Auto never warns. Otherwise the enum's integer value is compared with the minimum's ID:
        // a chosen value of 31 against a minimum ID of 40 sets the invalid-level message, while 40
        // or above clears it.
        H264ProfileWarning = (H264Level is not H264Level.Auto && (int)H264Level < level.ID) ? Texts.InvalidH264LevelMessage : null;
        // The noise warning shows whenever the FFmpeg AAC encoder is switched off.
        NoiseWarning = (!IsFFmpegAACEncoderEnabled ? Texts.DisabledFixNoiseMessage : null);
        OnPropertyChanged(nameof(ConfigWarning));
    }

    /// <summary>
    /// Acts only in OneClickSetting mode; in other modes VideoBitRate keeps whatever the user
    /// entered.
    /// </summary>
    void UpdateVideoBitRate()
    {
        if (VideoBitRateMode == VideoBitRateMode.OneClickSetting)
        {
            // One-click always pairs with unconstrained VBR, overriding any control mode chosen
            // earlier.
            VideoBitRateControlMode = VideoBitRateControlMode.UnconstrainedVBR;

            var settings = SettingsBase<MFVideoFileWriterSettings>.Default;
            var width = settings.Width;
            var height = settings.Height;
            var fps = settings.FPS;
            var length = settings.Length;
            var audioBitRate = settings.AudioBitRate;
            // A fixed 6,000,000 is passed as the quality argument instead of the VideoQuality
            // setting.
            var videoQuality = 6_000_000L;
            // An Auto profile is resolved to High before the calculation.
            var profile = settings.H264Profile is H264Profile.Auto ? H264Profile.High : settings.H264Profile;
            // Looks up the level whose ID equals the chosen enum value; when no entry matches,
            // Level5_2 is used.
            var level = H264Levels.Levels.Where(x => x.ID == (int)settings.H264Level).DefaultIfEmpty(H264Levels.Level5_2).First();

            // The result goes through the VideoBitRate setter, so it is stored in the settings and
            // notified only when it differs.
            VideoBitRate = YukkuriMovieMaker.Commons.VideoBitRate.GetBitRateH264(width, height, fps, length, (int)audioBitRate, videoQuality, profile, level);
        }
    }
}

/// <summary>
/// Values are explicit and not contiguous (45 is absent), so casting to int yields these exact
/// numbers rather than positions. The Display attributes supply localized names and descriptions
/// from Texts.
/// </summary>
public enum AACProfile
{
    [global::System.ComponentModel.DataAnnotations.Display(Name = nameof(Texts.AACProfileAACL2Name), Description = nameof(Texts.AACProfileAACL2Desc), ResourceType = typeof(Texts))]
    AACL2 = 41,
    [global::System.ComponentModel.DataAnnotations.Display(Name = nameof(Texts.AACProfileAACL4Name), Description = nameof(Texts.AACProfileAACL4Desc), ResourceType = typeof(Texts))]
    AACL4 = 42,
    [global::System.ComponentModel.DataAnnotations.Display(Name = nameof(Texts.AACProfileAACL5Name), Description = nameof(Texts.AACProfileAACL5Desc), ResourceType = typeof(Texts))]
    AACL5 = 43,
    [global::System.ComponentModel.DataAnnotations.Display(Name = nameof(Texts.AACProfileHEAACv1L2Name), Description = nameof(Texts.AACProfileHEAACv1L2Desc), ResourceType = typeof(Texts))]
    HEAACv1L2 = 44,
    [global::System.ComponentModel.DataAnnotations.Display(Name = nameof(Texts.AACProfileHEAACv1L4Name), Description = nameof(Texts.AACProfileHEAACv1L4Desc), ResourceType = typeof(Texts))]
    HEAACv1L4 = 46,
    [global::System.ComponentModel.DataAnnotations.Display(Name = nameof(Texts.AACProfileHEAACv1L5Name), Description = nameof(Texts.AACProfileHEAACv1L5Desc), ResourceType = typeof(Texts))]
    HEAACv1L5 = 47,
    [global::System.ComponentModel.DataAnnotations.Display(Name = nameof(Texts.AACProfileHEAACv2L2Name), Description = nameof(Texts.AACProfileHEAACv2L2Desc), ResourceType = typeof(Texts))]
    HEAACv2L2 = 48,
    [global::System.ComponentModel.DataAnnotations.Display(Name = nameof(Texts.AACProfileHEAACv2L3Name), Description = nameof(Texts.AACProfileHEAACv2L3Desc), ResourceType = typeof(Texts))]
    HEAACv2L3 = 49,
    [global::System.ComponentModel.DataAnnotations.Display(Name = nameof(Texts.AACProfileHEAACv2L4Name), Description = nameof(Texts.AACProfileHEAACv2L4Desc), ResourceType = typeof(Texts))]
    HEAACv2L4 = 50,
    [global::System.ComponentModel.DataAnnotations.Display(Name = nameof(Texts.AACProfileHEAACv2L5Name), Description = nameof(Texts.AACProfileHEAACv2L5Desc), ResourceType = typeof(Texts))]
    HEAACv2L5 = 51,
}

/// <summary>
/// Each value equals the kbps figure in its name, so kb192 is 192, and UpdateVideoBitRate passes
/// that integer on unchanged. Members run from highest to lowest.
/// </summary>
public enum AudioBitRate
{
    [global::System.ComponentModel.DataAnnotations.Display(Name = nameof(Texts.AudioBitRatekb576Name), Description = nameof(Texts.AudioBitRatekb576Desc), ResourceType = typeof(Texts))]
    kb576 = 576,
    [global::System.ComponentModel.DataAnnotations.Display(Name = nameof(Texts.AudioBitRatekb512Name), Description = nameof(Texts.AudioBitRatekb512Desc), ResourceType = typeof(Texts))]
    kb512 = 512,
    [global::System.ComponentModel.DataAnnotations.Display(Name = nameof(Texts.AudioBitRatekb384Name), Description = nameof(Texts.AudioBitRatekb384Desc), ResourceType = typeof(Texts))]
    kb384 = 384,
    [global::System.ComponentModel.DataAnnotations.Display(Name = nameof(Texts.AudioBitRatekb320Name), Description = nameof(Texts.AudioBitRatekb320Desc), ResourceType = typeof(Texts))]
    kb320 = 320,
    [global::System.ComponentModel.DataAnnotations.Display(Name = nameof(Texts.AudioBitRatekb256Name), Description = nameof(Texts.AudioBitRatekb256Desc), ResourceType = typeof(Texts))]
    kb256 = 256,
    [global::System.ComponentModel.DataAnnotations.Display(Name = nameof(Texts.AudioBitRatekb192Name), Description = nameof(Texts.AudioBitRatekb192Desc), ResourceType = typeof(Texts))]
    kb192 = 192,
    [global::System.ComponentModel.DataAnnotations.Display(Name = nameof(Texts.AudioBitRatekb160Name), Description = nameof(Texts.AudioBitRatekb160Desc), ResourceType = typeof(Texts))]
    kb160 = 160,
    [global::System.ComponentModel.DataAnnotations.Display(Name = nameof(Texts.AudioBitRatekb128Name), Description = nameof(Texts.AudioBitRatekb128Desc), ResourceType = typeof(Texts))]
    kb128 = 128,
    [global::System.ComponentModel.DataAnnotations.Display(Name = nameof(Texts.AudioBitRatekb96Name), Description = nameof(Texts.AudioBitRatekb96Desc), ResourceType = typeof(Texts))]
    kb96 = 96,
    [global::System.ComponentModel.DataAnnotations.Display(Name = nameof(Texts.AudioBitRatekb32Name), Description = nameof(Texts.AudioBitRatekb32Desc), ResourceType = typeof(Texts))]
    kb32 = 32,
}
