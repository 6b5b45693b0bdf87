using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.ItemEditor.PropertyEditors;
using YukkuriMovieMaker.ItemEditor.PropertyEditorVisibilityAttributes;
using YukkuriMovieMaker.Json;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Plugin.Tachie;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.UndoRedo;
using Style = YukkuriMovieMaker.Project.Items.Style;

namespace YukkuriMovieMaker.Project
{
    /// <summary>
    /// GetClone and DeepEqualsWithoutCharacterName both go through JSON, so every serialized
    /// property takes part in cloning and comparison, and a JsonIgnore property takes part in
    /// neither. The IFileItem and IResourceItem members only delegate to the effect lists and the
    /// three Tachie parameter objects; this class holds no file paths of its own.
    /// </summary>
    public class Character : UndoRedoable, IEditable, IFileItem, IResourceItem
    {
        /// <summary>
        /// DeepEqualsWithoutCharacterName blanks this value on both sides before comparing, so two
        /// characters that differ only in Name compare as equal.
        /// </summary>
        [Display(GroupName = nameof(Texts.GeneralGroupName), Name = nameof(Texts.CharacterNameName), Description = nameof(Texts.CharacterNameDesc), Order = 100, ResourceType = typeof(Texts))]
        [TextEditor(AcceptsReturn = false, UpdateSourceTrigger = UpdateSourceTrigger.LostFocus)]
        public string Name { get => name; set => Set(ref name, value); }
        string name = "";
        /// <summary>
        /// The getter returns the localized Texts.CharacterGroupNameEtc whenever the stored value
        /// is null or empty, while the field keeps what was set. For example, after setting "" the
        /// field holds "" but every reader, the JSON serializer included, sees the fallback text.
        /// </summary>
        [Display(GroupName = nameof(Texts.GeneralGroupName), Name = nameof(Texts.CharacterGroupNameName), Description = nameof(Texts.CharacterGroupNameDesc), Order = 100, ResourceType = typeof(Texts))]
        [TextEditor(AcceptsReturn = false, UpdateSourceTrigger = UpdateSourceTrigger.LostFocus)]
        public string GroupName { get => string.IsNullOrEmpty(groupName) ? Texts.CharacterGroupNameEtc : groupName; set => Set(ref groupName, value); }
        string groupName = "";
        [Display(GroupName = nameof(Texts.GeneralGroupName), Name = nameof(Texts.CharacterColorName), Description = nameof(Texts.CharacterColorDesc), Order = 100, ResourceType = typeof(Texts))]
        [ColorPicker]
        public Color Color { get => color; set => Set(ref color, value); }
        /// <summary>
        /// Red is only the starting value; the color is a plain setting that the Copy…From methods
        /// never touch.
        /// </summary>
        Color color = Colors.Red;
        [Display(GroupName = nameof(Texts.GeneralGroupName), Name = nameof(Texts.CharacterLayerName), Description = nameof(Texts.CharacterLayerDesc), Order = 100, ResourceType = typeof(Texts))]
        [Range(0, 500)]
        [DefaultValue(0d)]
        [TextBoxSlider("F0", "", 0d, 50d)]
        public int Layer { get => layer; set => Set(ref layer, value); }
        int layer;
        /// <summary>
        /// Read and written through KeyGestureJsonConverter rather than the serializer's default
        /// handling of KeyGesture.
        /// </summary>
        [Display(GroupName = nameof(Texts.GeneralGroupName), Name = nameof(Texts.CharacterKeyGestureName), Description = nameof(Texts.CharacterKeyGestureDesc), Order = 100, ResourceType = typeof(Texts))]
        [KeyGestureEditor]
        [JsonConverter(typeof(KeyGestureJsonConverter))]
        public KeyGesture KeyGesture { get => keyGesture; set => Set(ref keyGesture, value); }
        /// <summary>
        /// Starts with Key.None and only the Control modifier, so a new character has no real key
        /// bound.
        /// </summary>
        KeyGesture keyGesture = new KeyGesture(Key.None, ModifierKeys.Control);

        #region セリフ

        /// <summary>
        /// GetClone reassigns this from the source object after the JSON round trip, so a clone
        /// shares the same VoiceDescription instance. CopyVoiceParameterFrom leaves it unchanged.
        /// </summary>
        [Display(GroupName = nameof(Texts.VoiceGroupName), Name = nameof(Texts.CharacterVoiceName), Description = nameof(Texts.CharacterVoiceDesc), Order = 100, ResourceType = typeof(Texts))]
        [VoiceComboBox]
        public VoiceDescription Voice { get => voice; set => Set(ref voice, value); }
        VoiceDescription voice;
        /// <summary>
        /// Stored as a percentage: the Range allows up to 2000 while the slider is given 0 to 500.
        /// </summary>
        [Display(GroupName = nameof(Texts.VoiceGroupName), Name = nameof(Texts.CharacterPlaybackRateName), Description = nameof(Texts.CharacterPlaybackRateDesc), Order = 100, ResourceType = typeof(Texts))]
        [Range(0d, 2000d)]
        [DefaultValue(100d)]
        [TextBoxSlider("F1", "％", 0d, 500d)]
        public double PlaybackRate { get => playbackRate; set => Set(ref playbackRate, value); }
        double playbackRate = 100d;
        /// <summary>
        /// Volume, Pan and the other Animation properties are get-only, so the instances bound in
        /// the constructor are never replaced. Settings from items arrive by CopyFrom into these
        /// same objects, which keeps their keyframe binding.
        /// </summary>
        [Display(GroupName = nameof(Texts.VoiceGroupName), Name = nameof(Texts.CharacterVolumeName), Description = nameof(Texts.CharacterVolumeDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "％", 0d, 200d)]
        public Animation Volume { get; } = new Animation(50, 0, 10000, 0);
        [Display(GroupName = nameof(Texts.VoiceGroupName), Name = nameof(Texts.CharacterPanName), Description = nameof(Texts.CharacterPanDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "", -100, 100)]
        public Animation Pan { get; } = new Animation(0, -100, 100, 0);
        /// <summary>
        /// AutoGenerateField lets the editor expand the parameter object's own properties in this
        /// group. The field has no initializer, so the constructor subscribes it while it is still
        /// null. GetClone and CopyVoiceParameterFrom copy it through its own Clone rather than
        /// through JSON.
        /// </summary>
        [Display(GroupName = nameof(Texts.VoiceGroupName), Order = 100, AutoGenerateField = true, ResourceType = typeof(Texts))]
        public IVoiceParameter VoiceParameter { get => voiceParameter; set => Set(ref voiceParameter, value); }
        IVoiceParameter voiceParameter;

        /// <summary>
        /// The editor range is ±1 second by default, while TimeSpanRange allows almost a full day
        /// in either direction.
        /// </summary>
        [Display(GroupName = nameof(Texts.VoiceGroupName), Name = nameof(Texts.VoiceItemContentOffsetName), Description = nameof(Texts.VoiceItemContentOffsetDesc), Order = 120, ResourceType = typeof(Texts))]
        [TimeSpanEditor(DefaultMin = "-00:00:01.00", DefaultMax = "00:00:01.00")]
        [TimeSpanRange("-23:59:59.99", "23:59:59.99")]
        [TimeSpanDefaultValue]
        public TimeSpan ContentOffset { get => contentOffset; set => Set(ref contentOffset, value); }
        TimeSpan contentOffset = TimeSpan.Zero;
        /// <summary>
        /// Given in seconds (SecUnit label). Negative values are allowed down to -100000, and the
        /// default is 0.3.
        /// </summary>
        [Display(GroupName = nameof(Texts.VoiceGroupName), Name = nameof(Texts.CharacterAdditionalTimeName), Description = nameof(Texts.CharacterAdditionalTimeDesc), Order = 120, ResourceType = typeof(Texts))]
        [Range(-100000d, 100000d)]
        [DefaultValue(0.3d)]
        [TextBoxSlider("F2", "SecUnit", -5, 5, ResourceType = typeof(Texts))]
        public double AdditionalTime { get => additionalTime; set => Set(ref additionalTime, value); }
        double additionalTime = 0.3;
        [Display(GroupName = nameof(Texts.VoiceGroupName), Name = nameof(Texts.CharacterVoiceFadeInName), Description = nameof(Texts.CharacterVoiceFadeInDesc), Order = 140, ResourceType = typeof(Texts))]
        [TextBoxSlider("F2", "SecUnit", 0, 1, ResourceType = typeof(Texts))]
        [Range(0d, 100000d)]
        [DefaultValue(0d)]
        public double VoiceFadeIn { get => voiceFadeIn; set => Set(ref voiceFadeIn, value); }
        double voiceFadeIn;
        [Display(GroupName = nameof(Texts.VoiceGroupName), Name = nameof(Texts.CharacterVoiceFadeOutName), Description = nameof(Texts.CharacterVoiceFadeOutDesc), Order = 140, ResourceType = typeof(Texts))]
        [TextBoxSlider("F2", "SecUnit", 0, 1, ResourceType = typeof(Texts))]
        [Range(0d, 100000d)]
        [DefaultValue(0d)]
        public double VoiceFadeOut { get => voiceFadeOut; set => Set(ref voiceFadeOut, value); }
        double voiceFadeOut;
        /// <summary>
        /// Never assigned, so it always reads as null. JsonIgnore keeps it out of saved data, and
        /// so also out of GetClone copies and DeepEqualsWithoutCharacterName comparisons.
        /// </summary>
        [Display(GroupName = nameof(Texts.VoiceGroupName), Order = 140, ResourceType = typeof(Texts))]
        [Obsolete("コントロール生成用ダミープロパティ")]
        [LicenseSummary(VoiceLicenseDisplayLocation.ItemEditor, PropertyEditorSize = PropertyEditorSize.Custom, MinHeight = 0)]
        [JsonIgnore]
        public object LicenseOverviewDummy { get; }

        /// <summary>
        /// The three echo settings are plain values that CopyVoiceParameterFrom copies from a
        /// VoiceItem together with the fade times.
        /// </summary>
        [Display(GroupName = nameof(Texts.EchoGroupName), Name = nameof(Texts.CharacterEchoIsEnabledName), Description = nameof(Texts.CharacterEchoIsEnabledDesc), Order = 150, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool EchoIsEnabled { get => echoIsEnabled; set => Set(ref echoIsEnabled, value); }
        bool echoIsEnabled;
        /// <summary>
        /// Seconds, limited to 0–2 by Range, while the slider spans only 0–0.5.
        /// </summary>
        [Display(GroupName = nameof(Texts.EchoGroupName), Name = nameof(Texts.CharacterEchoIntervalName), Description = nameof(Texts.CharacterEchoIntervalDesc), Order = 150, ResourceType = typeof(Texts))]
        [TextBoxSlider("F2", "SecUnit", 0, 0.5, ResourceType = typeof(Texts))]
        [Range(0d, 2d)]
        [DefaultValue(0.1)]
        public double EchoInterval { get => echoInterval; set => Set(ref echoInterval, value); }
        double echoInterval = 0.1;
        /// <summary>
        /// Attenuation is a percentage that Range caps at 90, the same bound the slider uses.
        /// </summary>
        [Display(GroupName = nameof(Texts.EchoGroupName), Name = nameof(Texts.CharacterEchoAttenuationName), Description = nameof(Texts.CharacterEchoAttenuationDesc), Order = 150, ResourceType = typeof(Texts))]
        [TextBoxSlider("F2", "％", 0d, 90d)]
        [Range(0, 90.00)]
        [DefaultValue(40d)]
        public double EchoAttenuation { get => echoAttenuation; set => Set(ref echoAttenuation, value); }
        double echoAttenuation = 40;


        /// <summary>
        /// The four custom voice settings are plain values. They travel through JSON cloning and
        /// comparison, but no Copy…From method touches them.
        /// </summary>
        [Display(GroupName = nameof(Texts.CustomVoiceGroupName), Name = nameof(Texts.CharacterCustomVoiceIsEnabledName), Description = nameof(Texts.CharacterCustomVoiceIsEnabledDesc), Order = 200, ResourceType = typeof(Texts))]
        [ToggleSlider(PropertyEditorSize = PropertyEditorSize.Full)]
        public bool CustomVoiceIsEnabled { get => customVoiceIsEnabled; set => Set(ref customVoiceIsEnabled, value); }
        bool customVoiceIsEnabled;
        [Display(GroupName = nameof(Texts.CustomVoiceGroupName), Name = nameof(Texts.CharacterCustomVoiceIncludeSubdirectoriesName), Description = nameof(Texts.CharacterCustomVoiceIncludeSubdirectoriesDesc), Order = 200, ResourceType = typeof(Texts))]
        [ToggleSlider(PropertyEditorSize = PropertyEditorSize.Full)]
        public bool CustomVoiceIncludeSubdirectories { get => customVoiceIncludeSubdirectories; set => Set(ref customVoiceIncludeSubdirectories, value); }
        bool customVoiceIncludeSubdirectories;
        [Display(GroupName = nameof(Texts.CustomVoiceGroupName), Name = nameof(Texts.CharacterCustomVoiceDirectoryName), Description = nameof(Texts.CharacterCustomVoiceDirectoryDesc), Order = 200, ResourceType = typeof(Texts))]
        [DirectorySelector]
        public string CustomVoiceDirectory { get => customVoiceDirectory; set => Set(ref customVoiceDirectory, value); }
        string customVoiceDirectory = "";
        [Display(GroupName = nameof(Texts.CustomVoiceGroupName), Name = nameof(Texts.CharacterCustomVoiceFileNameName), Description = nameof(Texts.CharacterCustomVoiceFileNameDesc), Order = 200, ResourceType = typeof(Texts))]
        [TextEditor(PropertyEditorSize = PropertyEditorSize.Default, AcceptsReturn = false)]
        public string CustomVoiceFileName { get => customVoiceFileName; set => Set(ref customVoiceFileName, value); }
        string customVoiceFileName = "";

        /// <summary>
        /// Effects in this list are bound to VoiceItemKeyFrames and the voice item length. The
        /// setter diffs the old list against the new one so that only effects that actually leave
        /// or join are touched.
        /// </summary>
        [Display(GroupName = nameof(Texts.AudioEffectGroupName), Order = 250, ResourceType = typeof(Texts))]
        [AudioEffectSelector]
        public ImmutableList<IAudioEffect> AudioEffects
        {
            get => audioEffects;
            set
            {
                // The old list must be captured before Set overwrites the field, because both
                // Except calls below need it.
                var before = audioEffects;
                // Rebinding happens only when Set reports a change.
                if (Set(ref audioEffects, value))
                {
                    // Except works by default equality. For example, going from [A, B] to [B, C]
                    // unbinds only A (its keyframes set to null), binds only C, and leaves B
                    // alone.
                    foreach (var item in before.Except(value))
                    {
                        (item as IAnimatable)?.SetKeyFrames(null);
                    }
                    // Newly added animatable effects get the shared voice keyframes plus the
                    // current length and frame rate. VoiceItemLength returns the same
                    // voiceItemLength field that the other setters use directly.
                    foreach (var item in value.Except(before))
                    {
                        if (item is IAnimatable animatable)
                        {
                            animatable.SetKeyFrames(VoiceItemKeyFrames);
                            animatable.SetAnimationParameters(VoiceItemLength, videoFPS);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Starts empty rather than null, so the first assignment already has a list to diff
        /// against.
        /// </summary>
        ImmutableList<IAudioEffect> audioEffects = [];

        #endregion

        #region 字幕

        /// <summary>
        /// Caption settings from here through JimakuVideoEffects are filled from a VoiceItem by
        /// CopyJimakuParameterFrom. The caption Animations are bound to VoiceItemKeyFrames, not to
        /// a separate caption timeline.
        /// </summary>
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.CharacterIsJimakuVisibleName), Description = nameof(Texts.CharacterIsJimakuVisibleDesc), Order = 300, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsJimakuVisible { get => isJimakuVisible; set => Set(ref isJimakuVisible, value); }
        bool isJimakuVisible = true;
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.CharacterIsJimakuLockedName), Description = nameof(Texts.CharacterIsJimakuLockedDesc), Order = 300, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsJimakuLocked { get => isJimakuLocked; set => Set(ref isJimakuLocked, value); }
        bool isJimakuLocked;
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.CharacterJimakuFadeInName), Description = nameof(Texts.CharacterJimakuFadeInDesc), Order = 300, ResourceType = typeof(Texts))]
        [TextBoxSlider("F2", "SecUnit", 0, 1, ResourceType = typeof(Texts))]
        [Range(0d, 100000d)]
        [DefaultValue(0d)]
        public double JimakuFadeIn { get => jimakuFadeIn; set => Set(ref jimakuFadeIn, value); }
        double jimakuFadeIn;
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.CharacterJimakuFadeOutName), Description = nameof(Texts.CharacterJimakuFadeOutDesc), Order = 300, ResourceType = typeof(Texts))]
        [TextBoxSlider("F2", "SecUnit", 0, 1, ResourceType = typeof(Texts))]
        [Range(0d, 100000d)]
        [DefaultValue(0d)]
        public double JimakuFadeOut { get => jimakuFadeOut; set => Set(ref jimakuFadeOut, value); }
        double jimakuFadeOut;
        /// <summary>
        /// X, Y and Z accept ±100000 px although the slider shows only ±500.
        /// </summary>
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.CharacterXName), Description = nameof(Texts.CharacterXDesc), Order = 300, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation X { get; } = new Animation(0, -100000, 100000, 0);
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.CharacterYName), Description = nameof(Texts.CharacterYDesc), Order = 300, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation Y { get; } = new Animation(0, -100000, 100000, 0);
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.CharacterZName), Description = nameof(Texts.CharacterZDesc), Order = 300, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation Z { get; } = new Animation(0, -100000, 100000, 0);
        /// <summary>
        /// Opacity is the only caption animation here whose upper bound, 100, matches its slider
        /// range.
        /// </summary>
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.CharacterOpacityName), Description = nameof(Texts.CharacterOpacityDesc), Order = 300, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 100)]
        public Animation Opacity { get; } = new Animation(100, 0, 100, 0);
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.CharacterZoomName), Description = nameof(Texts.CharacterZoomDesc), Order = 300, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 400)]
        public Animation Zoom { get; } = new Animation(100, 0, 100000, 0);
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.CharacterRotationName), Description = nameof(Texts.CharacterRotationDesc), Order = 300, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "°", -360, 360)]
        public Animation Rotation { get; } = new Animation(0, -100000, 100000, 0);
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.CharacterBlendName), Description = nameof(Texts.CharacterBlendDesc), Order = 300, ResourceType = typeof(Texts))]
        [EnumComboBox]
        public Blend Blend { get => blend; set => Set(ref blend, value); }
        Blend blend;
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.CharacterIsInvertedName), Description = nameof(Texts.CharacterIsInvertedDesc), Order = 300, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsInverted { get => isInverted; set => Set(ref isInverted, value); }
        bool isInverted;
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.CharacterIsAlwaysOnTopName), Description = nameof(Texts.CharacterIsAlwaysOnTopDesc), Order = 300, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsAlwaysOnTop { get => isAlwaysOnTop; set => Set(ref isAlwaysOnTop, value); }
        bool isAlwaysOnTop;
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.CharacterIsZOrderEnabledName), Description = nameof(Texts.CharacterIsZOrderEnabledDesc), Order = 300, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsZOrderEnabled { get => isZOrderEnabled; set => Set(ref isZOrderEnabled, value); }
        bool isZOrderEnabled;
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.CharacterIsClippingWithObjectAboveName), Description = nameof(Texts.CharacterIsClippingWithObjectAboveDesc), Order = 300, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsClippingWithObjectAbove { get => isClippingWithObjectAbove; set => Set(ref isClippingWithObjectAbove, value); }
        bool isClippingWithObjectAbove;
        /// <summary>
        /// Default font family name. CopyJimakuParameterFrom overwrites it with the item's font.
        /// </summary>
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.CharacterFontName), Description = nameof(Texts.CharacterFontDesc), Order = 300, ResourceType = typeof(Texts))]
        [FontComboBox]
        public string Font { get => font; set => Set(ref font, value); }
        string font = "メイリオ";
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.CharacterFontSizeName), Description = nameof(Texts.CharacterFontSizeDesc), Order = 300, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", 1, 50)]
        public Animation FontSize { get; } = new Animation(34, 1, 100000, 0);
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.CharacterLineHeight2Name), Description = nameof(Texts.CharacterLineHeight2Desc), Order = 300, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "％", 0, 200)]
        public Animation LineHeight2 { get; } = new Animation(100, 0, 100000, 0);
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.CharacterLetterSpacing2Name), Description = nameof(Texts.CharacterLetterSpacing2Desc), Order = 300, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -100, 100)]
        public Animation LetterSpacing2 { get; } = new Animation(0, -100000, 100000, 0);
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.CharacterWordWrapName), Description = nameof(Texts.CharacterWordWrapDesc), Order = 300, ResourceType = typeof(Texts))]
        [EnumComboBox]
        public WordWrap WordWrap { get => wordWrap; set => Set(ref wordWrap, value); }
        WordWrap wordWrap = WordWrap.NoWrap;
        /// <summary>
        /// The default width is 1920 px, although the slider range tops out at 2000.
        /// </summary>
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.CharacterMaxWidthName), Description = nameof(Texts.CharacterMaxWidthDesc), Order = 300, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", 0, 2000)]
        public Animation MaxWidth { get; } = new Animation(1920, 0, 100000, 0);
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.CharacterBasePointName), Description = nameof(Texts.CharacterBasePointDesc), Order = 300, ResourceType = typeof(Texts))]
        [EnumComboBox]
        public BasePoint BasePoint { get => basePoint; set => Set(ref basePoint, value); }
        BasePoint basePoint;
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.CharacterFontColorName), Description = nameof(Texts.CharacterFontColorDesc), Order = 300, ResourceType = typeof(Texts))]
        [ColorPicker]
        public Color FontColor { get => fontColor; set => Set(ref fontColor, value); }
        Color fontColor = Colors.White;
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.CharacterStyleName), Description = nameof(Texts.CharacterStyleDesc), Order = 300, ResourceType = typeof(Texts))]
        [EnumComboBox]
        public Style Style { get => style; set => Set(ref style, value); }
        Style style;
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.CharacterStyleColorName), Description = nameof(Texts.CharacterStyleColorDesc), Order = 300, ResourceType = typeof(Texts))]
        [ColorPicker]
        public Color StyleColor { get => styleColor; set => Set(ref styleColor, value); }
        Color styleColor = Colors.Black;
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.CharacterBoldName), Description = nameof(Texts.CharacterBoldDesc), Order = 300, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool Bold { get => bold; set => Set(ref bold, value); }
        bool bold;
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.CharacterItalicName), Description = nameof(Texts.CharacterItalicDesc), Order = 300, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool Italic { get => italic; set => Set(ref italic, value); }
        bool italic;

        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.CharacterIsTrimEndSpaceName), Description = nameof(Texts.CharacterIsTrimEndSpaceDesc), Order = 300, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsTrimEndSpace { get => isTrimEndSpace; set => Set(ref isTrimEndSpace, value); }
        bool isTrimEndSpace;

        /// <summary>
        /// Together with DisplayInterval, DisplayDirection, HideInterval and HideDirection, this
        /// controls character-by-character display. All five are copied from a VoiceItem.
        /// </summary>
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.CharacterIsDevidedPerCharacterName), Description = nameof(Texts.CharacterIsDevidedPerCharacterDesc), Order = 300, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsDevidedPerCharacter { get => isDevidedPerCharacter; set => Set(ref isDevidedPerCharacter, value); }
        bool isDevidedPerCharacter;
        /// <summary>
        /// Unlike the fade times, which are in seconds, the slider here is labeled in milliseconds
        /// (MilliSecUnit).
        /// </summary>
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.CharacterDisplayIntervalName), Description = nameof(Texts.CharacterDisplayIntervalDesc), Order = 300, ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "MilliSecUnit", 0, 100, ResourceType = typeof(Texts))]
        [Range(0d, 100000d)]
        [DefaultValue(0d)]
        public double DisplayInterval { get => displayInterval; set => Set(ref displayInterval, value); }
        double displayInterval;
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.DisplayDirectionName), Description = nameof(Texts.DisplayDirectionDesc), Order = 300, ResourceType = typeof(Texts))]
        [EnumComboBox]
        public TypewriterAnimationDirection DisplayDirection { get => displayDirection; set => Set(ref displayDirection, value); }
        TypewriterAnimationDirection displayDirection;

        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.HideIntervalName), Description = nameof(Texts.HideIntervalDesc), Order = 300, ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "MilliSecUnit", 0, 100, ResourceType = typeof(Texts))]
        [Range(0d, 100000d)]
        [DefaultValue(0d)]
        public double HideInterval { get => hideInterval; set => Set(ref hideInterval, value); }
        double hideInterval;
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.HideDirectionName), Description = nameof(Texts.HideDirectionDesc), Order = 300, ResourceType = typeof(Texts))]
        [EnumComboBox]
        public TypewriterAnimationDirection HideDirection { get => hideDirection; set => Set(ref hideDirection, value); }
        TypewriterAnimationDirection hideDirection;
        /// <summary>
        /// Uses the same diff-and-rebind pattern as AudioEffects, against VoiceItemKeyFrames and
        /// the voice length. GetVoiceItemAnimatables includes these effects without the OfType
        /// filter that AudioEffects goes through.
        /// </summary>
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.CharacterJimakuVideoEffectsName), Description = nameof(Texts.CharacterJimakuVideoEffectsDesc), Order = 300, ResourceType = typeof(Texts))]
        [VideoEffectSelector]
        public ImmutableList<IVideoEffect> JimakuVideoEffects
        {
            get => jimakuVideoEffects;
            set
            {
                // The old list is captured before Set, as the diff below needs it.
                var before = jimakuVideoEffects;
                if (Set(ref jimakuVideoEffects, value))
                {
                    // Removed effects are unbound by passing null keyframes.
                    foreach (var item in before.Except(value))
                    {
                        (item as IAnimatable)?.SetKeyFrames(null);
                    }
                    // Effects present in both lists keep their existing binding; only newcomers
                    // are bound.
                    foreach (var item in value.Except(before))
                    {
                        if (item is IAnimatable animatable)
                        {
                            animatable.SetKeyFrames(VoiceItemKeyFrames);
                            animatable.SetAnimationParameters(voiceItemLength, videoFPS);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Write-only, so the JSON reader can still fill it from older saved data, where the value
        /// lands in LineHeight2.From. It is never written back out because there is no getter.
        /// </summary>
        [Obsolete("古いプロジェクト用")]
        public double LineHeight { set => LineHeight2.From = value; }

        /// <summary>
        /// Works the same way as LineHeight, routing an old value into LetterSpacing2.From.
        /// </summary>
        [Obsolete("古いプロジェクト用")]
        public double LetterSpacing { set => LetterSpacing2.From = value; }

        ImmutableList<IVideoEffect> jimakuVideoEffects = [];

        #endregion

        #region 立ち絵
        /// <summary>
        /// Only the Type is stored. TachieCharacterParameter is assigned separately, and this class
        /// does nothing to keep the two consistent.
        /// </summary>
        [Display(GroupName = nameof(Texts.TachieGroupName), Name = nameof(Texts.CharacterTachieTypeName), Description = nameof(Texts.CharacterTachieTypeDesc), Order = 400, ResourceType = typeof(Texts))]
        [TachieTypeComboBox]
        public Type TachieType { get => tachieType; set => Set(ref tachieType, value); }
        Type tachieType;
        /// <summary>
        /// This object is not bound to any keyframes. It takes part in the undo subscription, file
        /// listing, file replacement and resource listing, and is still null when the constructor
        /// subscribes it.
        /// </summary>
        [Display(GroupName = nameof(Texts.TachieGroupName), Order = 400, AutoGenerateField = true, ResourceType = typeof(Texts))]
        public ITachieCharacterParameter TachieCharacterParameter { get => tachieCharacterParameter; set => Set(ref tachieCharacterParameter, value); }
        ITachieCharacterParameter tachieCharacterParameter;
        /// <summary>
        /// Backed by the field mouthSmooth. The value has a minimum of 1 and defaults to 4.
        /// </summary>
        [Display(GroupName = nameof(Texts.TachieGroupName), Name = nameof(Texts.CharacterMouseSmoothName), Description = nameof(Texts.CharacterMouseSmoothDesc), Order = 400, AutoGenerateField = true, ResourceType = typeof(Texts))]
        [TextBoxSlider("F0", "", 1d, 10d)]
        [DefaultValue(4)]
        [Range(1, 100000)]
        public int MouseSmooth { get => mouthSmooth; set => Set(ref mouthSmooth, value); }
        int mouthSmooth = 4;

        /// <summary>
        /// The Tachie item settings from here through TachieItemVideoEffects are filled from a
        /// TachieItem by CopyTachieItemParameterFrom. Their animations use TachieItemKeyFrames and
        /// tachieItemLength.
        /// </summary>
        [Display(GroupName = nameof(Texts.TachieItemGroupName), Name = nameof(Texts.CharacterIsTachieLockedName), Description = nameof(Texts.CharacterIsTachieLockedDesc), Order = 500, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsTachieLocked { get => isTachieLocked; set => Set(ref isTachieLocked, value); }
        bool isTachieLocked;
        [Display(GroupName = nameof(Texts.TachieItemGroupName), Name = nameof(Texts.CharacterTachieFadeInName), Description = nameof(Texts.CharacterTachieFadeInDesc), Order = 500, ResourceType = typeof(Texts))]
        [TextBoxSlider("F2", "SecUnit", 0, 1, ResourceType = typeof(Texts))]
        [Range(0d, 100000d)]
        [DefaultValue(0d)]
        public double TachieFadeIn { get => tachieFadeIn; set => Set(ref tachieFadeIn, value); }
        double tachieFadeIn;
        [Display(GroupName = nameof(Texts.TachieItemGroupName), Name = nameof(Texts.CharacterTachieFadeOutName), Description = nameof(Texts.CharacterTachieFadeOutDesc), Order = 500, ResourceType = typeof(Texts))]
        [TextBoxSlider("F2", "SecUnit", 0, 1, ResourceType = typeof(Texts))]
        [Range(0d, 100000d)]
        [DefaultValue(0d)]
        public double TachieFadeOut { get => tachieFadeOut; set => Set(ref tachieFadeOut, value); }
        double tachieFadeOut;
        /// <summary>
        /// TachieX through TachieRotation are get-only, like the caption animations, and are
        /// updated in place by CopyFrom.
        /// </summary>
        [Display(GroupName = nameof(Texts.TachieItemGroupName), Name = nameof(Texts.CharacterTachieXName), Description = nameof(Texts.CharacterTachieXDesc), Order = 500, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation TachieX { get; } = new Animation(0, -100000, 100000, 0);
        [Display(GroupName = nameof(Texts.TachieItemGroupName), Name = nameof(Texts.CharacterTachieYName), Description = nameof(Texts.CharacterTachieYDesc), Order = 500, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation TachieY { get; } = new Animation(0, -100000, 100000, 0);
        [Display(GroupName = nameof(Texts.TachieItemGroupName), Name = nameof(Texts.CharacterTachieZName), Description = nameof(Texts.CharacterTachieZDesc), Order = 500, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation TachieZ { get; } = new Animation(0, -100000, 100000, 0);
        [Display(GroupName = nameof(Texts.TachieItemGroupName), Name = nameof(Texts.CharacterTachieOpacityName), Description = nameof(Texts.CharacterTachieOpacityDesc), Order = 500, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 100)]
        public Animation TachieOpacity { get; } = new Animation(100, 0, 100, 0);
        [Display(GroupName = nameof(Texts.TachieItemGroupName), Name = nameof(Texts.CharacterTachieZoomName), Description = nameof(Texts.CharacterTachieZoomDesc), Order = 500, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 400)]
        public Animation TachieZoom { get; } = new Animation(100, 0, 100000, 0);
        [Display(GroupName = nameof(Texts.TachieItemGroupName), Name = nameof(Texts.CharacterTachieRotationName), Description = nameof(Texts.CharacterTachieRotationDesc), Order = 500, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "°", -360, 360)]
        public Animation TachieRotation { get; } = new Animation(0, -100000, 100000, 0);
        [Display(GroupName = nameof(Texts.TachieItemGroupName), Name = nameof(Texts.CharacterTachieBlendName), Description = nameof(Texts.CharacterTachieBlendDesc), Order = 500, ResourceType = typeof(Texts))]
        [EnumComboBox]
        public Blend TachieBlend { get => tachieBlend; set => Set(ref tachieBlend, value); }
        Blend tachieBlend;
        [Display(GroupName = nameof(Texts.TachieItemGroupName), Name = nameof(Texts.CharacterTachieIsInvertedName), Description = nameof(Texts.CharacterTachieIsInvertedDesc), Order = 500, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool TachieIsInverted { get => tachieIsInverted; set => Set(ref tachieIsInverted, value); }
        bool tachieIsInverted;
        [Display(GroupName = nameof(Texts.TachieItemGroupName), Name = nameof(Texts.CharacterTachieIsAlwaysOnTopName), Description = nameof(Texts.CharacterTachieIsAlwaysOnTopDesc), Order = 500, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool TachieIsAlwaysOnTop { get => tachieIsAlwaysOnTop; set => Set(ref tachieIsAlwaysOnTop, value); }
        bool tachieIsAlwaysOnTop;
        [Display(GroupName = nameof(Texts.TachieItemGroupName), Name = nameof(Texts.CharacterTachieIsZOrderEnabledName), Description = nameof(Texts.CharacterTachieIsZOrderEnabledDesc), Order = 500, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool TachieIsZOrderEnabled { get => tachieIsZOrderEnabled; set => Set(ref tachieIsZOrderEnabled, value); }
        bool tachieIsZOrderEnabled;
        [Display(GroupName = nameof(Texts.TachieItemGroupName), Name = nameof(Texts.CharacterTachieIsClippingWithObjectAboveName), Description = nameof(Texts.CharacterTachieIsClippingWithObjectAboveDesc), Order = 500, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool TachieIsClippingWithObjectAbove { get => tachieIsClippingWithObjectAbove; set => Set(ref tachieIsClippingWithObjectAbove, value); }
        bool tachieIsClippingWithObjectAbove;
        /// <summary>
        /// Swapping the parameter unbinds the old object and binds the new one to the Tachie
        /// keyframes with the Tachie length and current frame rate. A null value on either side is
        /// skipped through the as-casts.
        /// </summary>
        [Display(GroupName = nameof(Texts.TachieItemGroupName), Order = 500, AutoGenerateField = true, ResourceType = typeof(Texts))]
        public ITachieItemParameter TachieDefaultItemParameter
        {
            get => tachieDefaultItemParameter; set
            {
                // The previous object is kept so that its keyframes can be cleared once Set has
                // replaced the field.
                var before = tachieDefaultItemParameter;
                if (Set(ref tachieDefaultItemParameter, value))
                {
                    (before as IAnimatable)?.SetKeyFrames(null);
                    (tachieDefaultItemParameter as IAnimatable)?.SetKeyFrames(TachieItemKeyFrames);
                    (tachieDefaultItemParameter as IAnimatable)?.SetAnimationParameters(tachieItemLength, videoFPS);
                }
            }
        }
        ITachieItemParameter tachieDefaultItemParameter;
        /// <summary>
        /// Same diff-and-rebind pattern as the caption effects, but bound to TachieItemKeyFrames
        /// and tachieItemLength.
        /// </summary>
        [Display(GroupName = nameof(Texts.TachieItemGroupName), Name = nameof(Texts.CharacterTachieItemVideoEffectsName), Description = nameof(Texts.CharacterTachieItemVideoEffectsDesc), Order = 550, ResourceType = typeof(Texts))]
        [VideoEffectSelector]
        public ImmutableList<IVideoEffect> TachieItemVideoEffects
        {
            get => tachieItemVideoEffects; set
            {
                var before = tachieItemVideoEffects;
                if (Set(ref tachieItemVideoEffects, value))
                {
                    // Removed effects lose their keyframes before the added ones are bound.
                    foreach (var item in before.Except(value))
                    {
                        (item as IAnimatable)?.SetKeyFrames(null);
                    }
                    foreach (var item in value.Except(before))
                    {
                        if (item is IAnimatable animatable)
                        {
                            animatable.SetKeyFrames(TachieItemKeyFrames);
                            animatable.SetAnimationParameters(tachieItemLength, videoFPS);
                        }
                    }
                }
            }
        }
        ImmutableList<IVideoEffect> tachieItemVideoEffects = [];
        #endregion

        #region 立ち絵、通常動画表情
        /// <summary>
        /// The face parameter is bound to VoiceItemKeyFrames and voiceItemLength, not to the Tachie
        /// ones. The face settings therefore share the voice slots, which
        /// CopyTachieFaceParameterFrom(TachieFaceItem) also overwrites.
        /// </summary>
        [Display(GroupName = nameof(Texts.TachieFaceGroupName), Order = 600, AutoGenerateField = true, ResourceType = typeof(Texts))]
        public ITachieFaceParameter TachieDefaultFaceParameter
        {
            get => tachieDefaultFaceParameter; set
            {
                // The old parameter is unbound only after Set reports a change, using this saved
                // reference.
                var before = tachieDefaultFaceParameter;
                if (Set(ref tachieDefaultFaceParameter, value))
                {
                    (before as IAnimatable)?.SetKeyFrames(null);
                    (tachieDefaultFaceParameter as IAnimatable)?.SetKeyFrames(VoiceItemKeyFrames);
                    (tachieDefaultFaceParameter as IAnimatable)?.SetAnimationParameters(voiceItemLength, videoFPS);
                }
            }
        }
        ITachieFaceParameter tachieDefaultFaceParameter;
        /// <summary>
        /// ShowOnlyIfNotNull hides this list in the editor while TachieDefaultFaceParameter is
        /// null. The list itself keeps its contents and stays part of every fan-out.
        /// </summary>
        [Display(GroupName = nameof(Texts.TachieFaceGroupName), Name = nameof(Texts.CharacterTachieDefaultFaceEffectsName), Description = nameof(Texts.CharacterTachieDefaultFaceEffectsDesc), Order = 650, ResourceType = typeof(Texts))]
        [VideoEffectSelector]
        [ShowOnlyIfNotNull(nameof(TachieDefaultFaceParameter))]
        public ImmutableList<IVideoEffect> TachieDefaultFaceEffects
        {
            get => tachieDefaultFaceEffects; set
            {
                var before = tachieDefaultFaceEffects;
                if (Set(ref tachieDefaultFaceEffects, value))
                {
                    foreach (var item in before.Except(value))
                    {
                        (item as IAnimatable)?.SetKeyFrames(null);
                    }
                    // Added face effects are bound to the voice keyframes, in the same way as the
                    // face parameter.
                    foreach (var item in value.Except(before))
                    {
                        if (item is IAnimatable animatable)
                        {
                            animatable.SetKeyFrames(VoiceItemKeyFrames);
                            animatable.SetAnimationParameters(voiceItemLength, videoFPS);
                        }
                    }
                }
            }
        }
        ImmutableList<IVideoEffect> tachieDefaultFaceEffects = [];

        #endregion

        #region 付加アイテム
        /// <summary>
        /// Unlike the other strings, both template names have no initializer and start as null.
        /// </summary>
        [Display(GroupName = nameof(Texts.AdditionalItemGroupName), Name = nameof(Texts.CharacterAdditionalForegroundTemplateNameName), Description = nameof(Texts.CharacterAdditionalForegroundTemplateNameDesc), Order = 700, AutoGenerateField = true, ResourceType = typeof(Texts))]
        [TemplateSelector]
        public string AdditionalForegroundTemplateName { get => additionalForegroundTemplateName; set => Set(ref additionalForegroundTemplateName, value); }
        string additionalForegroundTemplateName;
        [Display(GroupName = nameof(Texts.AdditionalItemGroupName), Name = nameof(Texts.CharacterAdditionalBackgroundTemplateNameName), Description = nameof(Texts.CharacterAdditionalBackgroundTemplateNameDesc), Order = 700, AutoGenerateField = true, ResourceType = typeof(Texts))]
        [TemplateSelector]
        public string AdditionalBackgroundTemplateName { get => additionalBackgroundTemplateName; set => Set(ref additionalBackgroundTemplateName, value); }
        string additionalBackgroundTemplateName;
        #endregion



        /// <summary>
        /// The two shared keyframe sets are get-only and are filled in place by CopyFrom, never
        /// replaced. The instance handed to each animatable through SetKeyFrames therefore remains
        /// the one in use.
        /// </summary>
        public KeyFrames VoiceItemKeyFrames { get; } = new();
        public KeyFrames TachieItemKeyFrames { get; } = new();
        /// <summary>
        /// Frame rate handed to every SetAnimationParameters call. It stays 60 until SetFPS changes
        /// it.
        /// </summary>
        private int videoFPS = 60;

        /// <summary>
        /// Stores the new rate, then re-sends each bound animatable its own group's length together
        /// with the new rate.
        /// </summary>
        public void SetFPS(int fps)
        {
            // The field is stored first so that setters running later also pass the new rate.
            videoFPS = fps;
            foreach (var item in GetVoiceItemAnimatables())
            {
                item?.SetAnimationParameters(voiceItemLength, fps);
            }
            foreach (var item in GetTachieItemAnimatables())
            {
                item?.SetAnimationParameters(tachieItemLength, fps);
            }
        }

        /// <summary>
        /// Length passed to voice-group animatables, which covers voice, caption, face and audio.
        /// It starts at 300.
        /// </summary>
        private int voiceItemLength = 300;
        public int VoiceItemLength
        {
            get => voiceItemLength;
            set
            {
                // Only a real change triggers the push. The new value goes to the animatables
                // present at that moment.
                if (Set(ref voiceItemLength, value))
                {
                    foreach (var item in GetVoiceItemAnimatables())
                    {
                        item?.SetAnimationParameters(value, videoFPS);
                    }
                }
            }
        }
        private int tachieItemLength = 300;
        /// <summary>
        /// Does the same for the Tachie group: TachieX through TachieRotation, the default item
        /// parameter and the Tachie item effects.
        /// </summary>
        public int TachieItemLength
        {
            get => tachieItemLength;
            set
            {
                if (Set(ref tachieItemLength, value))
                {
                    foreach (var item in GetTachieItemAnimatables())
                    {
                        item?.SetAnimationParameters(value, videoFPS);
                    }
                }
            }
        }

        /// <summary>
        /// Field initializers have already created every Animation and both KeyFrames objects by
        /// the time this body runs. The effect lists are still empty and the parameter objects
        /// still null.
        /// </summary>
        public Character()
        {
            // The spreads are evaluated once here. Only the objects that exist now are subscribed:
            // the Animations and both KeyFrames, plus null entries for the two parameters. Effects
            // assigned later are not added by this call.
            this.SubscribeChildUndoRedoable(
                [
                VoiceParameter,
                TachieCharacterParameter,
                VoiceItemKeyFrames,
                TachieItemKeyFrames,
                ..GetVoiceItemAnimatables(),
                ..GetTachieItemAnimatables()
            ]);
            // Each Animation is bound to its group's keyframes and given the default length 300
            // and rate 60. The null face and item parameters are skipped by ?.
            foreach (var item in GetVoiceItemAnimatables())
            {
                item?.SetAnimationParameters(voiceItemLength, videoFPS);
                item?.SetKeyFrames(VoiceItemKeyFrames);
            }
            foreach (var item in GetTachieItemAnimatables())
            {
                item?.SetAnimationParameters(tachieItemLength, videoFPS);
                item?.SetKeyFrames(TachieItemKeyFrames);
            }
        }

        /// <summary>
        /// Makes a JSON round-trip copy, then replaces the two voice members. Voice is shared by
        /// reference, and VoiceParameter is copied through its own Clone, or becomes null when the
        /// source has none.
        /// </summary>
        public Character GetClone()
        {
            var clone = Json.Json.GetClone(this);
            clone.Voice = Voice;
            clone.VoiceParameter = VoiceParameter?.Clone();
            return clone;
        }

        /// <summary>
        /// Compares two characters by serialized content while ignoring Name. It works on clones,
        /// so neither original's Name is changed.
        /// </summary>
        public bool DeepEqualsWithoutCharacterName(Character? character)
        {
            // The same instance, or a null argument, is decided without any serialization.
            if (ReferenceEquals(this, character)) return true;
            if (character is null) return false;

            // Both sides are cloned and their names blanked, so a character differing only in Name
            // yields identical JSON text and the result is true.
            var c1 = GetClone();
            c1.Name = string.Empty;
            var c2 = character.GetClone();
            c2.Name = string.Empty;
            return Json.Json.GetJsonText(c1) == Json.Json.GetJsonText(c2);
        }

        /// <summary>
        /// Takes a TachieItem's settings as this character's Tachie defaults. Parameters and
        /// effects are deep-copied through JSON so the character never shares instances with the
        /// item.
        /// </summary>
        public void CopyTachieItemParameterFrom(TachieItem item)
        {
            IsTachieLocked = item.IsLocked;
            // The length is set before the parameter and effects are assigned, so their setters
            // already pass the item's length when they bind them.
            TachieItemLength = item.Length;
            // Copied into the shared keyframe set in place, which keeps the existing bindings
            // pointing at the updated data.
            TachieItemKeyFrames.CopyFrom(item.KeyFrames);

            TachieX.CopyFrom(item.X);
            TachieY.CopyFrom(item.Y);
            TachieZ.CopyFrom(item.Z);
            TachieOpacity.CopyFrom(item.Opacity);
            TachieZoom.CopyFrom(item.Zoom);
            TachieRotation.CopyFrom(item.Rotation);

            TachieFadeIn = item.FadeIn;
            TachieFadeOut = item.FadeOut;
            TachieBlend = item.Blend;
            TachieIsInverted = item.IsInverted;
            TachieIsAlwaysOnTop = item.IsAlwaysOnTop;
            TachieIsZOrderEnabled = item.IsZOrderEnabled;
            TachieIsClippingWithObjectAbove = item.IsClippingWithObjectAbove;

            // Assigning through the property runs the rebind logic: the old parameter is unbound
            // and the clone is bound to TachieItemKeyFrames.
            TachieDefaultItemParameter = item.TachieItemParameter is null ? null : Json.Json.GetClone(item.TachieItemParameter);
            // Each effect is cloned separately, so the setter sees all new instances: every old
            // effect is unbound and every clone is bound.
            TachieItemVideoEffects = [.. item.VideoEffects.Select(x => Json.Json.GetClone(x))];
        }
        /// <summary>
        /// Fills the face defaults from a TachieFaceItem. Its length and keyframes go into the
        /// voice slots, because the face parameter and face effects are bound there.
        /// </summary>
        public void CopyTachieFaceParameterFrom(TachieFaceItem item)
        {
            VoiceItemLength = item.Length;
            VoiceItemKeyFrames.CopyFrom(item.KeyFrames);

            // A null parameter on the item clears the character's face parameter. The setter
            // unbinds the old object in either case.
            TachieDefaultFaceParameter = item.TachieFaceParameter is null ? null : Json.Json.GetClone(item.TachieFaceParameter);
            TachieDefaultFaceEffects = [.. item.TachieFaceEffects.Select(x => Json.Json.GetClone(x))];
        }

        /// <summary>
        /// Takes a VoiceItem's audio settings, keyframes and length. Voice, the custom voice fields
        /// and the caption settings are left unchanged; captions have their own method.
        /// </summary>
        public void CopyVoiceParameterFrom(VoiceItem item)
        {
            VoiceItemLength = item.Length;
            VoiceItemKeyFrames.CopyFrom(item.KeyFrames);

            Volume.CopyFrom(item.Volume);
            Pan.CopyFrom(item.Pan);
            PlaybackRate = item.PlaybackRate;
            // Copied through the parameter's own Clone, as in GetClone, not through JSON.
            VoiceParameter = item.VoiceParameter?.Clone();

            ContentOffset = item.ContentOffset;
            VoiceFadeIn = item.VoiceFadeIn;
            VoiceFadeOut = item.VoiceFadeOut;

            EchoIsEnabled = item.EchoIsEnabled;
            EchoInterval = item.EchoInterval;
            EchoAttenuation = item.EchoAttenuation;

            // Audio effects are cloned one by one through JSON, so the setter unbinds all previous
            // effects and binds the clones to VoiceItemKeyFrames.
            AudioEffects = [.. item.AudioEffects.Select(x => Json.Json.GetClone(x))];
        }

        /// <summary>
        /// Copies the caption half of a VoiceItem. The item's lock state goes to IsJimakuLocked,
        /// and the animations are copied in place. Length and keyframes are left to
        /// CopyVoiceParameterFrom.
        /// </summary>
        public void CopyJimakuParameterFrom(VoiceItem item)
        {
            IsJimakuLocked = item.IsLocked;
            X.CopyFrom(item.JimakuX);
            Y.CopyFrom(item.JimakuY);
            Z.CopyFrom(item.JimakuZ);
            Opacity.CopyFrom(item.JimakuOpacity);
            Zoom.CopyFrom(item.JimakuZoom);
            Rotation.CopyFrom(item.JimakuRotation);

            JimakuFadeIn = item.JimakuFadeIn;
            JimakuFadeOut = item.JimakuFadeOut;
            Blend = item.JimakuBlend;
            IsInverted = item.JimakuIsInverted;
            IsAlwaysOnTop = item.JimakuIsAlwaysOnTop;
            IsZOrderEnabled = item.JimakuIsZOrderEnabled;
            IsClippingWithObjectAbove = item.JimakuIsClippingWithObjectAbove;

            Font = item.Font;
            FontSize.CopyFrom(item.FontSize);
            LineHeight2.CopyFrom(item.LineHeight2);
            LetterSpacing2.CopyFrom(item.LetterSpacing2);

            DisplayDirection = item.DisplayDirection;
            DisplayInterval = item.DisplayInterval;
            HideDirection = item.HideDirection;
            HideInterval = item.HideInterval;
            WordWrap = item.WordWrap;
            MaxWidth.CopyFrom(item.MaxWidth);
            Style = item.Style;
            BasePoint = item.BasePoint;
            FontColor = item.FontColor;
            StyleColor = item.StyleColor;
            Bold = item.Bold;
            Italic = item.Italic;

            IsTrimEndSpace = item.IsTrimEndSpace;
            IsDevidedPerCharacter = item.IsDevidedPerCharacter;

            // Caption effects are cloned one by one so the character and the item never share
            // effect instances.
            JimakuVideoEffects = [.. item.JimakuVideoEffects.Select(x => Json.Json.GetClone(x))];
        }

        /// <summary>
        /// This VoiceItem overload copies only the face parameter and face effects. Unlike the
        /// TachieFaceItem overload, it leaves VoiceItemLength and VoiceItemKeyFrames untouched.
        /// </summary>
        public void CopyTachieFaceParameterFrom(VoiceItem item)
        {
            TachieDefaultFaceParameter = item.TachieFaceParameter is null ? null : Json.Json.GetClone(item.TachieFaceParameter);
            TachieDefaultFaceEffects = [.. item.TachieFaceEffects.Select(x => Json.Json.GetClone(x))];
        }

        /// <summary>
        /// Builds a new snapshot of the voice-group animatables on each call: caption and audio
        /// Animations, the face parameter, and all caption, face and audio effects. The entries can
        /// include null when TachieDefaultFaceParameter is unset, so callers use ?. or filter.
        /// </summary>
        IEnumerable<IAnimatable?> GetVoiceItemAnimatables()
        {
            IEnumerable<IAnimatable?> es =
            [
                Volume,
                Pan,
                X,
                Y,
                Z,
                Opacity,
                Zoom,
                Rotation,
                FontSize,
                LineHeight2,
                LetterSpacing2,
                MaxWidth,
                TachieDefaultFaceParameter,
                .. JimakuVideoEffects,
                .. TachieDefaultFaceEffects,
                .. AudioEffects.OfType<IAnimatable>(),
            ];
            return es;
        }
        /// <summary>
        /// Snapshot of the Tachie-group animatables. TachieDefaultItemParameter is included even
        /// when null, so callers must skip null entries.
        /// </summary>
        IEnumerable<IAnimatable?> GetTachieItemAnimatables()
        {
            IEnumerable<IAnimatable?> es =
            [
                TachieX,
                TachieY,
                TachieZ,
                TachieOpacity,
                TachieZoom,
                TachieRotation,
                TachieDefaultItemParameter,
                .. TachieItemVideoEffects
            ];
            return es;
        }

        /// <summary>
        /// Holds the animatables present when BeginEdit ran, so that EndEditAsync can tell them
        /// apart from ones added during the edit. BeginEdit clears it, and EndEditAsync leaves it
        /// as is.
        /// </summary>
        List<IAnimatable> editingAnimatables = new();
        /// <summary>
        /// Effects in the four lists appear twice in the snapshot, once through the helper methods
        /// and once through the explicit Concat calls. Each such effect therefore gets BeginEdit
        /// twice here and EndEditAsync twice in the second loop of EndEditAsync, which keeps the
        /// calls paired.
        /// </summary>
        public void BeginEdit()
        {
            editingAnimatables.Clear();
            var animatables = GetVoiceItemAnimatables()
                .Concat(GetTachieItemAnimatables())
                .Concat(JimakuVideoEffects)
                .Concat(TachieItemVideoEffects)
                .Concat(TachieDefaultFaceEffects)
                .Concat(AudioEffects);
            editingAnimatables.AddRange(animatables);
            // Null entries and objects that are not IEditable are skipped by the as-cast.
            foreach (var animatable in editingAnimatables)
            {
                (animatable as IEditable)?.BeginEdit();
            }
        }

        /// <summary>
        /// Ends editing on everything in the snapshot and also on animatables that joined since
        /// BeginEdit. Those get a late BeginEdit first so every EndEditAsync follows a BeginEdit.
        /// Example: snapshot {X, effect A}; during the edit A is removed and B added; B gets
        /// BeginEdit then EndEditAsync, and X and A get EndEditAsync.
        /// </summary>
        public async ValueTask EndEditAsync()
        {
            var animatables = GetVoiceItemAnimatables()
                .Concat(GetTachieItemAnimatables())
                .Concat(JimakuVideoEffects)
                .Concat(TachieItemVideoEffects)
                .Concat(TachieDefaultFaceEffects)
                .Concat(AudioEffects);
            // Except returns distinct items, so an animatable added during the edit is finished
            // once even if it appears twice in the current set.
            foreach (var animatable in animatables.Except(editingAnimatables).Where(x => x != null))
            {
                var editable = (IEditable)animatable!;
                editable.BeginEdit();
                // The calls are awaited one at a time, so each animatable finishes before the next
                // one starts.
                await editable.EndEditAsync();
            }
            // Iterates the snapshot, not the current set, so animatables removed during the edit
            // still receive their EndEditAsync.
            foreach (var animatable in editingAnimatables.Where(x => x != null))
            {
                await ((IEditable)animatable!).EndEditAsync();
            }
        }

        /// <summary>
        /// Gathers files from the four effect lists and the three Tachie parameter objects. OfType
        /// drops nulls and objects without the interface. The lists and parameters are captured
        /// when this is called, but each item's GetFiles runs only as the result is enumerated.
        /// </summary>
        public IEnumerable<string> GetFiles()
        {
            return new[] {
                JimakuVideoEffects.OfType<IFileItem>(),
                TachieItemVideoEffects.OfType<IFileItem>(),
                TachieDefaultFaceEffects.OfType<IFileItem>(),
                AudioEffects.OfType<IFileItem>(),
                new object?[]{TachieCharacterParameter,TachieDefaultItemParameter,TachieDefaultFaceParameter}.OfType<IFileItem>()
            }.SelectMany(x => x)
             .SelectMany(x => x.GetFiles());
        }

        /// <summary>
        /// Passes the replacement to the same seven sources as GetFiles, eagerly and in list order.
        /// The items themselves do any matching against from.
        /// </summary>
        public void ReplaceFile(string from, string to)
        {
            foreach (var item in new[] {
                JimakuVideoEffects.OfType<IFileItem>(),
                TachieItemVideoEffects.OfType<IFileItem>(),
                TachieDefaultFaceEffects.OfType<IFileItem>(),
                AudioEffects.OfType<IFileItem>(),
                new object?[]{TachieCharacterParameter,TachieDefaultItemParameter,TachieDefaultFaceParameter}.OfType<IFileItem>()
            }.SelectMany(x => x))
            {
                item.ReplaceFile(from, to);
            }
        }

        /// <summary>
        /// Same fan-out as GetFiles, filtered by IResourceItem. Each item's GetResources runs
        /// lazily while the result is enumerated.
        /// </summary>
        public IEnumerable<TimelineResource> GetResources()
        {
            return new[] {
                JimakuVideoEffects.OfType<IResourceItem>(),
                TachieItemVideoEffects.OfType<IResourceItem>(),
                TachieDefaultFaceEffects.OfType<IResourceItem>(),
                AudioEffects.OfType<IResourceItem>(),
                new object?[]{TachieCharacterParameter,TachieDefaultItemParameter,TachieDefaultFaceParameter}.OfType<IResourceItem>()
            }.SelectMany(x => x)
             .SelectMany(x => x.GetResources());
        }
    }
}
