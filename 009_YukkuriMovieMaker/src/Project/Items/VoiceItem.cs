/*
 * Models one spoken line on the timeline: a character's serif, its reading (Hatsuon) and speaker
 * parameters, plus the caption and tachie face shown while it plays. The private constructor
 * copies the character's defaults, and CreateVoiceItemAsync then fills in the reading. Edits run
 * BeginEdit, which snapshots serif, reading and character, and then EndEditAsync, which compares
 * against that snapshot, refreshes the reading or pronunciation, and calls CreateVoiceFileAsync
 * while IsVoiceChanged holds. CreateVoiceFileAsync sets FilePath, VoiceLength, Pronounce and
 * possibly VoiceCache, and it stamps CreatedVoiceKey with a SHA-256 key of the voice inputs in
 * every case, success or failure. Playback reads FilePath through CreateAudioSource, the caption
 * is drawn through a TextItem, and ContentLength adds any echo tail to VoiceLength.
 */
using System.Collections.Immutable;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Windows.Media;
using Newtonsoft.Json;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.ItemEditor.PropertyEditors;
using YukkuriMovieMaker.ItemEditor.PropertyEditorVisibilityAttributes;
using YukkuriMovieMaker.Player.Audio;
using YukkuriMovieMaker.Player.Audio.Effects;
using YukkuriMovieMaker.Player.Audio.Items;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.FileSource;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Player.Video.Items;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Plugin.Tachie;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.Voice;
using YukkuriMovieMaker.Voice.CustomVoice;
using TextDecoration = YukkuriMovieMaker.Commons.TextDecoration;

namespace YukkuriMovieMaker.Project.Items
{
    /// <summary>
    /// A spoken line of a character: the voice (audio), its caption (jimaku, drawn as text) and the
    /// face the character's tachie shows meanwhile. The caption's placement members carry the
    /// Jimaku prefix; through IVideoItem they are the item's X, Y, ... .
    /// </summary>
    [Item(nameof(Texts.VoiceItemName), "pack://application:,,,/Resources/Icons.xaml", "Voice")]
    public class VoiceItem : BaseItem, IVideoItem, IAudioItem, IFaceItem
    {
        /// <summary>
        /// Not serialized, because Character is JsonIgnore. The constructor sets it, GetClone
        /// copies it, and otherwise it is bound from CharacterName when the project loads; until
        /// then it can be null despite its type.
        /// </summary>
        private Character character = null!;
        private string characterName = string.Empty;
        private string serif = string.Empty;
        private string hatsuon = string.Empty;
        private ImmutableList<TextDecoration> decorations = [];
        /// <summary>
        /// Comes from the character's VoiceParameter?.Clone(), so it stays null when the character
        /// has none. GetVoiceKey treats null as an empty part of the key.
        /// </summary>
        private IVoiceParameter voiceParameter = null!;
        /// <summary>
        /// Passed back to the speaker on the next CreateVoiceFileAsync and hashed into the voice
        /// key. EndEditAsync sets it to null when the reading or character changes, or when
        /// IsHatsuonChanged is set.
        /// </summary>
        private IVoicePronounce? pronounce;
        private byte[]? voiceCache;
        private string? filePath;
        /// <summary>
        /// Compared with GetVoiceKey by IsVoiceChanged. A null here never equals a computed key, so
        /// it marks the voice as out of date.
        /// </summary>
        private string? createdVoiceKey;
        private string? voiceCacheKey;
        /// <summary>
        /// Snapshot taken in BeginEdit. EndEditAsync reads it to tell what the edit changed.
        /// </summary>
        private string? editingSerif, editingHatsuon;
        private Character? editingCharacter;
        /// <summary>
        /// Zero means there is no playable voice, and then ContentLength is zero as well.
        /// </summary>
        private TimeSpan voiceLength;
        private bool isHatsuonChanged;
        /// <summary>
        /// Chooses whether the caption is drawn. CreateVideoSource reads it together with the
        /// character's IsJimakuVisible.
        /// </summary>
        private JimakuVisibility jimakuVisibility;

        [Display(GroupName = nameof(Texts.VoiceGroupName), Name = nameof(Texts.VoiceItemCharacterName), Description = nameof(Texts.VoiceItemCharacterDesc), Order = 100, ResourceType = typeof(Texts))]
        [CharacterComboBox]
        [JsonIgnore]
        public Character Character
        {
            get => character;
            set
            {
                // Keeps the serialized CharacterName in step, but only when Set reports a change.
                // A null character gives an empty name. Label, Description and ItemColor are
                // notified because all three read Character.
                if (Set(ref character, value, nameof(Character), nameof(Label), nameof(Description), nameof(ItemColor)))
                    CharacterName = value?.Name ?? string.Empty;
            }
        }

        /// <summary>
        /// The project file keeps the character by name; the project binds Character from it on load.
        /// </summary>
        public string CharacterName { get => characterName; set => Set(ref characterName, value); }

        /// <summary>
        /// Label and Description are built from Serif, so they are notified with it. The rich text
        /// editor reads Decorations, Font and FontColor by the property names given here.
        /// </summary>
        [Display(GroupName = nameof(Texts.VoiceGroupName), Name = nameof(Texts.VoiceItemSerifName), Description = nameof(Texts.VoiceItemSerifDesc), Order = 101, ResourceType = typeof(Texts))]
        [RichTextEditor(DecorationPropertyName = nameof(Decorations), FontPropertyName = nameof(Font), ForegroundPropertyName = nameof(FontColor))]
        [DefaultFocus]
        public string Serif { get => serif; set => Set(ref serif, value, nameof(Serif), nameof(Label), nameof(Description)); }

        /// <summary>
        /// Decorations on the serif text, edited by the rich text editor that Serif names. The
        /// constructor fills it from the decorations passed to CreateVoiceItemAsync.
        /// </summary>
        public ImmutableList<TextDecoration> Decorations { get => decorations; set => Set(ref decorations, value); }

        /// <summary>
        /// The reading is part of the voice key, so IsVoiceChanged is notified. A fully qualified
        /// path to an existing file makes it a custom voice (see IsCustomVoice).
        /// </summary>
        [Display(GroupName = nameof(Texts.VoiceGroupName), Name = nameof(Texts.VoiceItemHatsuonName), Description = nameof(Texts.VoiceItemHatsuonDesc), Order = 102, ResourceType = typeof(Texts))]
        [HatsuonTextBox(PropertyEditorSize = PropertyEditorSize.FullWidth)]
        public string Hatsuon { get => hatsuon; set => Set(ref hatsuon, value, nameof(Hatsuon), nameof(IsVoiceChanged)); }

        /// <summary>
        /// Set when the reading was edited (or must be made again) apart from the serif.
        /// </summary>
        public bool IsHatsuonChanged { get => isHatsuonChanged; set => Set(ref isHatsuonChanged, value); }

        /// <summary>
        /// The parameter's JSON is hashed into the voice key, so any change to it notifies
        /// IsVoiceChanged.
        /// </summary>
        [Display(GroupName = nameof(Texts.VoiceGroupName), Order = 103, AutoGenerateField = true, ResourceType = typeof(Texts))]
        public IVoiceParameter VoiceParameter { get => voiceParameter; set => Set(ref voiceParameter, value, nameof(VoiceParameter), nameof(IsVoiceChanged)); }

        /// <summary>
        /// What the speaker returned for the last voice (e.g. accent and lip-sync data).
        /// </summary>
        [Display(GroupName = nameof(Texts.VoiceGroupName), Order = 103, AutoGenerateField = true, ResourceType = typeof(Texts))]
        public IVoicePronounce? Pronounce { get => pronounce; set => Set(ref pronounce, value); }

        /// <summary>
        /// The voice's bytes, kept in the project for speakers that cannot make the same voice
        /// again (IVoiceSpeaker.IsVoiceDataCachingRequired).
        /// </summary>
        public byte[]? VoiceCache { get => voiceCache; set => Set(ref voiceCache, value); }

        /// <summary>
        /// The voice key (speaker, reading, parameter, pronunciation) VoiceCache was made for.
        /// </summary>
        public string? VoiceCacheKey { get => voiceCacheKey; set => Set(ref voiceCacheKey, value); }

        /// <summary>
        /// The voice key FilePath was made for. A property, so clones (split, duplicate) keep it and
        /// undo restores it with FilePath; otherwise such an item would count as changed for good.
        /// </summary>
        [JsonProperty]
        public string? CreatedVoiceKey { get => createdVoiceKey; private set => Set(ref createdVoiceKey, value); }

        /// <summary>
        /// The voice file last made for this item. Kept in clones, so a copy plays the same voice.
        /// </summary>
        [JsonProperty]
        public string? FilePath { get => filePath; private set => Set(ref filePath, value); }

        /// <summary>
        /// ContentLength and OriginalContentLength are derived from this value, so a new voice
        /// length notifies both.
        /// </summary>
        public TimeSpan VoiceLength { get => voiceLength; set => Set(ref voiceLength, value, nameof(VoiceLength), nameof(ContentLength), nameof(OriginalContentLength)); }

        /// <summary>
        /// True while the voice file is missing or was made from another speaker, reading,
        /// parameter or pronunciation than the current ones. A voice that failed for the current
        /// ones counts as made (no file), so waiting for it ends.
        /// </summary>
        [JsonIgnore]
        public bool IsVoiceChanged => createdVoiceKey != GetVoiceKey() || (FilePath is not null && !File.Exists(FilePath));

        /// <summary>
        /// Hidden blanks the caption. UseCharacterSetting leaves the choice to the character's
        /// IsJimakuVisible at draw time.
        /// </summary>
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.VoiceItemJimakuVisibilityName), Description = nameof(Texts.VoiceItemJimakuVisibilityDesc), Order = 129, ResourceType = typeof(Texts))]
        [EnumComboBox]
        public JimakuVisibility JimakuVisibility { get => jimakuVisibility; set => Set(ref jimakuVisibility, value); }

        // voice
        [Display(GroupName = nameof(Texts.VoiceGroupName), Name = nameof(Texts.VoiceItemVolumeName), Description = nameof(Texts.VoiceItemVolumeDesc), Order = 110, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "％", 0d, 200d)]
        public Animation Volume { get; } = new Animation(50, 0, 10000);
        /// <summary>
        /// Stored in -100..100, the same range the slider shows. Volume above stores up to 10000
        /// while its slider stops at 200.
        /// </summary>
        [Display(GroupName = nameof(Texts.VoiceGroupName), Name = nameof(Texts.VoiceItemPanName), Description = nameof(Texts.VoiceItemPanDesc), Order = 111, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "", -100, 100)]
        public Animation Pan { get; } = new Animation(0, -100, 100);
        /// <summary>
        /// Overridden only to attach the voice group's editor attributes; the value is a
        /// percentage, with 100 as normal speed. GetEchoLength scales the echo tail by
        /// PlaybackRate/100, and the exo export writes it with one decimal.
        /// </summary>
        [Display(GroupName = nameof(Texts.VoiceGroupName), Name = nameof(Texts.VoiceItemPlaybackRateName), Description = nameof(Texts.VoiceItemPlaybackRateDesc), Order = 112, ResourceType = typeof(Texts))]
        [Range(0d, 2000d)]
        [DefaultValue(100d)]
        [TextBoxSlider("F1", "％", 0d, 500d)]
        public override double PlaybackRate { get => base.PlaybackRate; set => base.PlaybackRate = value; }
        /// <summary>
        /// Overridden only to attach editor attributes. The exo export writes it as seconds with
        /// two decimals.
        /// </summary>
        [Display(GroupName = nameof(Texts.VoiceGroupName), Name = nameof(Texts.VoiceItemContentOffsetName), Description = nameof(Texts.VoiceItemContentOffsetDesc), Order = 113, ResourceType = typeof(Texts))]
        [TimeSpanEditor(DefaultMin = "-00:00:01.00", DefaultMax = "00:00:01.00")]
        [TimeSpanRange("-23:59:59.99", "23:59:59.99")]
        [TimeSpanDefaultValue]
        public override TimeSpan ContentOffset { get => base.ContentOffset; set => base.ContentOffset = value; }
        /// <summary>
        /// Seconds of audio fade-in. This is what the item exposes as IAudioItem.FadeIn.
        /// </summary>
        [Display(GroupName = nameof(Texts.VoiceGroupName), Name = nameof(Texts.VoiceItemVoiceFadeInName), Description = nameof(Texts.VoiceItemVoiceFadeInDesc), Order = 114, ResourceType = typeof(Texts))]
        [TextBoxSlider("F2", "SecUnit", 0, 1, ResourceType = typeof(Texts))]
        [Range(0d, 100000d)]
        [DefaultValue(0d)]
        public double VoiceFadeIn { get => voiceFadeIn; set => Set(ref voiceFadeIn, value); }
        double voiceFadeIn;
        /// <summary>
        /// Seconds of audio fade-out. This is what the item exposes as IAudioItem.FadeOut.
        /// </summary>
        [Display(GroupName = nameof(Texts.VoiceGroupName), Name = nameof(Texts.VoiceItemVoiceFadeOutName), Description = nameof(Texts.VoiceItemVoiceFadeOutDesc), Order = 115, ResourceType = typeof(Texts))]
        [TextBoxSlider("F2", "SecUnit", 0, 1, ResourceType = typeof(Texts))]
        [Range(0d, 100000d)]
        [DefaultValue(0d)]
        public double VoiceFadeOut { get => voiceFadeOut; set => Set(ref voiceFadeOut, value); }
        double voiceFadeOut;
        /// <summary>
        /// Holds no value. It exists so the property editor places the license summary control in
        /// the voice group, and JsonIgnore keeps it out of the project file.
        /// </summary>
        [Display(GroupName = nameof(Texts.VoiceGroupName), Order = 115, ResourceType = typeof(Texts))]
        [Obsolete("コントロール生成用ダミープロパティ")]
        [LicenseSummary(VoiceLicenseDisplayLocation.ItemEditor, PropertyEditorSize = PropertyEditorSize.Custom, MinHeight = 0)]
        [JsonIgnore]
        public object LicenseOverviewDummy { get; } = null!;
        /// <summary>
        /// Turning echo on or off changes the tail that ContentLength adds, so ContentLength is
        /// notified.
        /// </summary>
        [Display(GroupName = nameof(Texts.EchoGroupName), Name = nameof(Texts.VoiceItemEchoIsEnabledName), Description = nameof(Texts.VoiceItemEchoIsEnabledDesc), Order = 116, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool EchoIsEnabled { get => echoIsEnabled; set => Set(ref echoIsEnabled, value, nameof(EchoIsEnabled), nameof(ContentLength)); }
        bool echoIsEnabled;
        /// <summary>
        /// Seconds between echoes, 0 to 2. It changes the tail length and so notifies
        /// ContentLength.
        /// </summary>
        [Display(GroupName = nameof(Texts.EchoGroupName), Name = nameof(Texts.VoiceItemEchoIntervalName), Description = nameof(Texts.VoiceItemEchoIntervalDesc), Order = 117, ResourceType = typeof(Texts))]
        [TextBoxSlider("F2", "SecUnit", 0, 0.5, ResourceType = typeof(Texts))]
        [Range(0d, 2d)]
        [DefaultValue(0.1)]
        public double EchoInterval { get => echoInterval; set => Set(ref echoInterval, value, nameof(EchoInterval), nameof(ContentLength)); }
        double echoInterval = 0.1;
        /// <summary>
        /// A percentage from 0 to 90. GetEchoLength divides it by 100 before giving it to
        /// EchoEffect.
        /// </summary>
        [Display(GroupName = nameof(Texts.EchoGroupName), Name = nameof(Texts.VoiceItemEchoAttenuationName), Description = nameof(Texts.VoiceItemEchoAttenuationDesc), Order = 118, ResourceType = typeof(Texts))]
        [TextBoxSlider("F2", "％", 0d, 90d)]
        [Range(0, 90.00)]
        [DefaultValue(40d)]
        public double EchoAttenuation { get => echoAttenuation; set => Set(ref echoAttenuation, value, nameof(EchoAttenuation), nameof(ContentLength)); }
        double echoAttenuation = 40;
        [Display(GroupName = nameof(Texts.VoiceGroupName), Name = nameof(Texts.VoiceItemIsWaveformEnabledName), Description = nameof(Texts.VoiceItemIsWaveformEnabledDesc), Order = 119, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsWaveformEnabled { get => isWaveformEnabled; set => Set(ref isWaveformEnabled, value); }
        bool isWaveformEnabled = true;
        /// <summary>
        /// Cloned from the character in the constructor. Every entry is also included in
        /// GetAnimatables, GetFiles, ReplaceFile and GetResources.
        /// </summary>
        [Display(GroupName = nameof(Texts.AudioEffectGroupName), Order = 250, ResourceType = typeof(Texts))]
        [AudioEffectSelector]
        public ImmutableList<IAudioEffect> AudioEffects { get => audioEffects; set => Set(ref audioEffects, value); }
        ImmutableList<IAudioEffect> audioEffects = [];

        // caption
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.VoiceItemJimakuXName), Description = nameof(Texts.VoiceItemJimakuXDesc), Order = 130, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation JimakuX { get; } = new Animation(0, -100000, 100000);
        /// <summary>
        /// Like JimakuX above, the stored range is ±100000 while the slider shows ±500. The caption
        /// position reaches the renderer as IVideoItem.X, Y and Z.
        /// </summary>
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.VoiceItemJimakuYName), Description = nameof(Texts.VoiceItemJimakuYDesc), Order = 131, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation JimakuY { get; } = new Animation(0, -100000, 100000);
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.VoiceItemJimakuZName), Description = nameof(Texts.VoiceItemJimakuZDesc), Order = 132, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation JimakuZ { get; } = new Animation(0, -100000, 100000);
        /// <summary>
        /// Caption opacity as a percentage, 0 to 100. It is exposed as IVideoItem.Opacity.
        /// </summary>
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.VoiceItemJimakuOpacityName), Description = nameof(Texts.VoiceItemJimakuOpacityDesc), Order = 133, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 100)]
        public Animation JimakuOpacity { get; } = new Animation(100, 0, 100);
        /// <summary>
        /// Caption zoom as a percentage. It is stored up to 100000 while the slider stops at 400.
        /// </summary>
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.VoiceItemJimakuZoomName), Description = nameof(Texts.VoiceItemJimakuZoomDesc), Order = 134, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 400)]
        public Animation JimakuZoom { get; } = new Animation(100, 0, 100000);
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.VoiceItemJimakuRotationName), Description = nameof(Texts.VoiceItemJimakuRotationDesc), Order = 135, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "°", -360, 360)]
        public Animation JimakuRotation { get; } = new Animation(0, -100000, 100000);
        /// <summary>
        /// Caption fades are in seconds and are separate from VoiceFadeIn and VoiceFadeOut.
        /// IVideoItem.FadeIn and FadeOut return these values.
        /// </summary>
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.VoiceItemJimakuFadeInName), Description = nameof(Texts.VoiceItemJimakuFadeInDesc), Order = 136, ResourceType = typeof(Texts))]
        [TextBoxSlider("F2", "SecUnit", 0, 1, ResourceType = typeof(Texts))]
        [Range(0d, 100000d)]
        [DefaultValue(0d)]
        public double JimakuFadeIn { get => jimakuFadeIn; set => Set(ref jimakuFadeIn, value); }
        double jimakuFadeIn;
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.VoiceItemJimakuFadeOutName), Description = nameof(Texts.VoiceItemJimakuFadeOutDesc), Order = 137, ResourceType = typeof(Texts))]
        [TextBoxSlider("F2", "SecUnit", 0, 1, ResourceType = typeof(Texts))]
        [Range(0d, 100000d)]
        [DefaultValue(0d)]
        public double JimakuFadeOut { get => jimakuFadeOut; set => Set(ref jimakuFadeOut, value); }
        double jimakuFadeOut;
        /// <summary>
        /// Blend mode of the caption, exposed as IVideoItem.Blend.
        /// </summary>
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.VoiceItemJimakuBlendName), Description = nameof(Texts.VoiceItemJimakuBlendDesc), Order = 138, ResourceType = typeof(Texts))]
        [EnumComboBox]
        public Blend JimakuBlend { get => jimakuBlend; set => Set(ref jimakuBlend, value); }
        Blend jimakuBlend;
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.VoiceItemJimakuIsInvertedName), Description = nameof(Texts.VoiceItemJimakuIsInvertedDesc), Order = 139, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool JimakuIsInverted { get => jimakuIsInverted; set => Set(ref jimakuIsInverted, value); }
        bool jimakuIsInverted;
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.VoiceItemJimakuIsAlwaysOnTopName), Description = nameof(Texts.VoiceItemJimakuIsAlwaysOnTopDesc), Order = 140, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool JimakuIsAlwaysOnTop { get => jimakuIsAlwaysOnTop; set => Set(ref jimakuIsAlwaysOnTop, value); }
        bool jimakuIsAlwaysOnTop;
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.VoiceItemJimakuIsZOrderEnabledName), Description = nameof(Texts.VoiceItemJimakuIsZOrderEnabledDesc), Order = 141, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool JimakuIsZOrderEnabled { get => jimakuIsZOrderEnabled; set => Set(ref jimakuIsZOrderEnabled, value); }
        bool jimakuIsZOrderEnabled;
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.VoiceItemJimakuIsClippingWithObjectAboveName), Description = nameof(Texts.VoiceItemJimakuIsClippingWithObjectAboveDesc), Order = 142, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool JimakuIsClippingWithObjectAbove { get => jimakuIsClippingWithObjectAbove; set => Set(ref jimakuIsClippingWithObjectAbove, value); }
        bool jimakuIsClippingWithObjectAbove;
        /// <summary>
        /// Also reachable and settable as IVideoItem.VideoEffects. ResetJimakuParameter replaces it
        /// with clones of the character's caption effects.
        /// </summary>
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.VoiceItemJimakuVideoEffectsName), Description = nameof(Texts.VoiceItemJimakuVideoEffectsDesc), Order = 143, ResourceType = typeof(Texts))]
        [VideoEffectSelector]
        public ImmutableList<IVideoEffect> JimakuVideoEffects { get => jimakuVideoEffects; set => Set(ref jimakuVideoEffects, value); }
        ImmutableList<IVideoEffect> jimakuVideoEffects = [];

        /// <summary>
        /// GetResources reports this font only when both it and Serif are non-empty.
        /// </summary>
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.VoiceItemFontName), Description = nameof(Texts.VoiceItemFontDesc), Order = 150, ResourceType = typeof(Texts))]
        [FontComboBox]
        public string Font { get => font; set => Set(ref font, value); }
        string font = Texts.DefaultFont;
        /// <summary>
        /// Font size in px, stored from 1 up to 100000 while the slider shows 1 to 50.
        /// </summary>
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.VoiceItemFontSizeName), Description = nameof(Texts.VoiceItemFontSizeDesc), Order = 151, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", 1, 50)]
        public Animation FontSize { get; } = new Animation(34, 1, 100000);
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.VoiceItemLineHeight2Name), Description = nameof(Texts.VoiceItemLineHeight2Desc), Order = 152, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "％", 0, 200)]
        public Animation LineHeight2 { get; } = new Animation(100, 0, 100000);
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.VoiceItemLetterSpacing2Name), Description = nameof(Texts.VoiceItemLetterSpacing2Desc), Order = 153, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -100, 100)]
        public Animation LetterSpacing2 { get; } = new Animation(0, -100000, 100000);
        /// <summary>
        /// Milliseconds, paired with DisplayDirection, a TypewriterAnimationDirection, to reveal
        /// the caption in steps. Zero is the default.
        /// </summary>
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.VoiceItemDisplayIntervalName), Description = nameof(Texts.VoiceItemDisplayIntervalDesc), Order = 154, ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "MilliSecUnit", 0, 100, ResourceType = typeof(Texts))]
        [Range(0d, 100000d)]
        [DefaultValue(0d)]
        public double DisplayInterval { get => displayInterval; set => Set(ref displayInterval, value); }
        double displayInterval;
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.DisplayDirectionName), Description = nameof(Texts.DisplayDirectionDesc), Order = 154, ResourceType = typeof(Texts))]
        [EnumComboBox]
        public TypewriterAnimationDirection DisplayDirection { get => displayDirection; set => Set(ref displayDirection, value); }
        TypewriterAnimationDirection displayDirection;
        /// <summary>
        /// Milliseconds, paired with HideDirection, for hiding the caption in steps.
        /// </summary>
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.HideIntervalName), Description = nameof(Texts.HideIntervalDesc), Order = 154, ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "MilliSecUnit", 0, 100, ResourceType = typeof(Texts))]
        [Range(0d, 100000d)]
        [DefaultValue(0d)]
        public double HideInterval { get => hideInterval; set => Set(ref hideInterval, value); }
        double hideInterval;
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.HideDirectionName), Description = nameof(Texts.HideDirectionDesc), Order = 154, ResourceType = typeof(Texts))]
        [EnumComboBox]
        public TypewriterAnimationDirection HideDirection { get => hideDirection; set => Set(ref hideDirection, value); }
        TypewriterAnimationDirection hideDirection;
        /// <summary>
        /// Defaults to NoWrap. MaxWidth (default 1920 px) gives the width used when wrapping.
        /// </summary>
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.VoiceItemWordWrapName), Description = nameof(Texts.VoiceItemWordWrapDesc), Order = 155, ResourceType = typeof(Texts))]
        [EnumComboBox]
        public WordWrap WordWrap { get => wordWrap; set => Set(ref wordWrap, value); }
        WordWrap wordWrap = WordWrap.NoWrap;
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.VoiceItemMaxWidthName), Description = nameof(Texts.VoiceItemMaxWidthDesc), Order = 156, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", 0, 2000)]
        public Animation MaxWidth { get; } = new Animation(1920, 0, 100000);
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.VoiceItemBasePointName), Description = nameof(Texts.VoiceItemBasePointDesc), Order = 157, ResourceType = typeof(Texts))]
        [EnumComboBox]
        public BasePoint BasePoint { get => basePoint; set => Set(ref basePoint, value); }
        BasePoint basePoint;
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.VoiceItemFontColorName), Description = nameof(Texts.VoiceItemFontColorDesc), Order = 158, ResourceType = typeof(Texts))]
        [ColorPicker]
        public Color FontColor { get => fontColor; set => Set(ref fontColor, value); }
        Color fontColor = Colors.White;
        /// <summary>
        /// Text style of the caption, drawn in StyleColor, which defaults to black against the
        /// white FontColor.
        /// </summary>
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.VoiceItemStyleName), Description = nameof(Texts.VoiceItemStyleDesc), Order = 159, ResourceType = typeof(Texts))]
        [EnumComboBox]
        public Style Style { get => style; set => Set(ref style, value); }
        Style style;
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.VoiceItemStyleColorName), Description = nameof(Texts.VoiceItemStyleColorDesc), Order = 160, ResourceType = typeof(Texts))]
        [ColorPicker]
        public Color StyleColor { get => styleColor; set => Set(ref styleColor, value); }
        Color styleColor = Colors.Black;
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.VoiceItemBoldName), Description = nameof(Texts.VoiceItemBoldDesc), Order = 161, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool Bold { get => bold; set => Set(ref bold, value); }
        bool bold;
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.VoiceItemItalicName), Description = nameof(Texts.VoiceItemItalicDesc), Order = 162, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool Italic { get => italic; set => Set(ref italic, value); }
        bool italic;
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.VoiceItemIsTrimEndSpaceName), Description = nameof(Texts.VoiceItemIsTrimEndSpaceDesc), Order = 163, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsTrimEndSpace { get => isTrimEndSpace; set => Set(ref isTrimEndSpace, value); }
        bool isTrimEndSpace;
        /// <summary>
        /// Caption flag taken from the character by ResetJimakuParameter, like the other caption
        /// settings.
        /// </summary>
        [Display(GroupName = nameof(Texts.CaptionGroupName), Name = nameof(Texts.VoiceItemIsDevidedPerCharacterName), Description = nameof(Texts.VoiceItemIsDevidedPerCharacterDesc), Order = 164, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsDevidedPerCharacter { get => isDevidedPerCharacter; set => Set(ref isDevidedPerCharacter, value); }
        bool isDevidedPerCharacter;

        // face
        [Display(GroupName = nameof(Texts.TachieFaceGroupName), Order = 600, AutoGenerateField = true, ResourceType = typeof(Texts))]
        public ITachieFaceParameter TachieFaceParameter { get => tachieFaceParameter; set => Set(ref tachieFaceParameter, value); }
        /// <summary>
        /// Null when the character has no default face; ResetFaceParameter assigns null! in that
        /// case. GetAnimatables, GetFiles and GetResources filter out the null.
        /// </summary>
        ITachieFaceParameter tachieFaceParameter = null!;
        /// <summary>
        /// The selector is hidden while there is no face parameter. The effects are cloned from the
        /// character's TachieDefaultFaceEffects.
        /// </summary>
        [Display(GroupName = nameof(Texts.TachieFaceGroupName), Name = nameof(Texts.CharacterTachieDefaultFaceEffectsName), Description = nameof(Texts.CharacterTachieDefaultFaceEffectsDesc), Order = 650, ResourceType = typeof(Texts))]
        [VideoEffectSelector]
        [ShowOnlyIfNotNull(nameof(TachieFaceParameter))]
        public ImmutableList<IVideoEffect> TachieFaceEffects { get => tachieFaceEffects; set => Set(ref tachieFaceEffects, value); }
        ImmutableList<IVideoEffect> tachieFaceEffects = [];

        // IVideoItem: the caption
        Animation IVideoItem.X => JimakuX;
        /// <summary>
        /// These explicit mappings make the renderer treat the caption's placement as the item's
        /// placement.
        /// </summary>
        Animation IVideoItem.Y => JimakuY;
        Animation IVideoItem.Z => JimakuZ;
        Animation IVideoItem.Opacity => JimakuOpacity;
        Animation IVideoItem.Zoom => JimakuZoom;
        Animation IVideoItem.Rotation => JimakuRotation;
        double IVideoItem.FadeIn => JimakuFadeIn;
        double IVideoItem.FadeOut => JimakuFadeOut;
        bool IVideoItem.IsInverted => JimakuIsInverted;
        Blend IVideoItem.Blend => JimakuBlend;
        bool IVideoItem.IsAlwaysOnTop => JimakuIsAlwaysOnTop;
        bool IVideoItem.IsZOrderEnabled => JimakuIsZOrderEnabled;
        /// <summary>
        /// Writes through the public Jimaku property, so setting it via IVideoItem still raises
        /// change notifications.
        /// </summary>
        bool IVideoItem.IsClippingWithObjectAbove { get => JimakuIsClippingWithObjectAbove; set => JimakuIsClippingWithObjectAbove = value; }
        ImmutableList<IVideoEffect> IVideoItem.VideoEffects { get => JimakuVideoEffects; set => JimakuVideoEffects = value; }

        // IAudioItem: the voice
        double IAudioItem.FadeIn => VoiceFadeIn;
        /// <summary>
        /// The audio pipeline sees the voice fades here, not the caption fades.
        /// </summary>
        double IAudioItem.FadeOut => VoiceFadeOut;

        /// <summary>
        /// Follows the character's colour, or gray when there is no character. The setter ignores
        /// whatever is assigned.
        /// </summary>
        public override Color ItemColor { get => Character?.Color ?? Colors.Gray; set { } }
        /// <summary>
        /// Removes only Environment.NewLine sequences from the serif, so the label stays on one
        /// line. An empty serif shows the item type name, and base.Label is appended either way.
        /// </summary>
        public override string Label => (string.IsNullOrEmpty(Serif) ? Texts.VoiceItemName : Serif.Replace(Environment.NewLine, "")) + base.Label;
        /// <summary>
        /// Built from the type name, character name and serif. A null character leaves an empty
        /// middle part.
        /// </summary>
        public override string Description => $"{Texts.VoiceItemName} / {Character?.Name} / {Serif}" + base.Description;

        /// <summary>
        /// The raw voice length, without the echo tail.
        /// </summary>
        public override TimeSpan OriginalContentLength => VoiceLength;
        /// <summary>
        /// Zero voice gives zero, even with echo on. Otherwise the echo tail is added: a 2 s voice
        /// with a 0.5 s tail is 2.5 s long.
        /// </summary>
        public override TimeSpan ContentLength => VoiceLength == TimeSpan.Zero ? TimeSpan.Zero : VoiceLength + (EchoIsEnabled ? GetEchoLength() : TimeSpan.Zero);

        /// <summary>
        /// Used by the JSON serializer. Fields keep their initializers, and the character stays
        /// unset until the project binds it from CharacterName.
        /// </summary>
        [Obsolete("JsonSerializer用")]
        public VoiceItem()
        {
        }

        /// <summary>
        /// Copies every default from the character, and character must not be null because its Name
        /// is read directly.
        /// </summary>
        private VoiceItem(Character character, string serif, IEnumerable<TextDecoration> decorations)
        {
            this.character = character;
            characterName = character.Name;
            this.serif = serif;
            this.decorations = [.. decorations];
            // Takes a Clone of the character's parameter so the item holds its own. The trailing !
            // hides a null result when the character has no parameter.
            voiceParameter = character.VoiceParameter?.Clone()!;
            Length = character.VoiceItemLength;
            KeyFrames.CopyFrom(character.VoiceItemKeyFrames);
            Volume.CopyFrom(character.Volume);
            Pan.CopyFrom(character.Pan);
            PlaybackRate = character.PlaybackRate;
            ContentOffset = character.ContentOffset;
            VoiceFadeIn = character.VoiceFadeIn;
            VoiceFadeOut = character.VoiceFadeOut;
            EchoIsEnabled = character.EchoIsEnabled;
            EchoInterval = character.EchoInterval;
            EchoAttenuation = character.EchoAttenuation;
            AudioEffects = [.. character.AudioEffects.Select(x => Json.Json.GetClone(x))];
            // A visible character yields UseCharacterSetting, so later changes to the character's
            // setting still apply at draw time. An invisible one fixes Hidden.
            JimakuVisibility = character.IsJimakuVisible ? JimakuVisibility.UseCharacterSetting : JimakuVisibility.Hidden;
            // Both resets read Character, which is already assigned at this point.
            ResetJimakuParameter();
            ResetFaceParameter();
        }

        /// <summary>
        /// Makes a voice item of the character with its defaults. The reading is the given one, or
        /// else the speaker's reading of the serif.
        /// </summary>
        public static async Task<VoiceItem> CreateVoiceItemAsync(Character character, string serif, IEnumerable<TextDecoration> decorations, string? hatsuon)
        {
            // Setting Hatsuon only after construction makes the setter's notifications fire on the
            // finished item.
            var item = new VoiceItem(character, serif, decorations);
            // A given reading is kept as it is, even an empty one. With null, an empty serif gets
            // an empty reading without asking the speaker, and otherwise the speaker converts the
            // serif.
            item.Hatsuon = hatsuon ?? (string.IsNullOrEmpty(serif) ? string.Empty : await ConvertKanjiToYomiAsync(character.Voice.Speaker, serif, item.VoiceParameter));
            return item;
        }

        /// <summary>
        /// A speaker that does not read kanji itself gets the reading of KanjiToYomi for its text format.
        /// </summary>
        static async Task<string> ConvertKanjiToYomiAsync(IVoiceSpeaker speaker, string serif, IVoiceParameter parameter)
        {
            // Only NotSupportedException and NotImplementedException fall back. Any other failure
            // propagates to the caller.
            try
            {
                // The speaker may use the voice parameter when reading the kanji.
                return await speaker.ConvertKanjiToYomiAsync(serif, parameter);
            }
            catch (Exception e) when (e is NotSupportedException or NotImplementedException)
            {
                // Falls back to the shared KanjiToYomi converter, choosing the reading format by
                // speaker.Format.
                return await KanjiToYomi.KanjiToYomi.Current.ConvertAsync(speaker.Format, serif);
            }
        }

        /// <summary>
        /// A custom voice is a reading that names an existing sound file (a character's custom
        /// voice); that file is the voice instead of a speaker's.
        /// </summary>
        public static bool IsCustomVoice(string? text)
        {
            // All three checks must pass. A relative path, or a path to a file that does not
            // exist, stays ordinary reading text and is spoken by the speaker.
            return !string.IsNullOrWhiteSpace(text) && Path.IsPathFullyQualified(text) && File.Exists(text);
        }

        /// <summary>
        /// The caption of a custom voice file: the text file of the same name beside it, or else
        /// the file's name.
        /// </summary>
        public static string GetCustomVoiceText(string path)
        {
            // For example, C:\v\hello.wav looks for C:\v\hello.txt. The text file's contents are
            // trimmed, and without that file the caption is "hello".
            var textFile = Path.ChangeExtension(path, ".txt");
            return File.Exists(textFile) ? File.ReadAllText(textFile).Trim() : Path.GetFileNameWithoutExtension(path);
        }

        /// <summary>
        /// Makes the voice file: a custom voice file is used as it is (with the lip sync of the .lab
        /// file beside it), a voice cache kept for the same key is written back, else the
        /// character's speaker makes it. FilePath stays null when no file was written. It is made
        /// whenever this is called; EndEditAsync and VoiceItemEditService (unless forced, as the
        /// reading box's regenerate button does) call it only while IsVoiceChanged. A failure is
        /// logged and kept as the reading's error, which the reading box shows.
        /// </summary>
        public async Task CreateVoiceFileAsync()
        {
            // Computed before the try, so even a failure stamps the key of the inputs as they
            // were. That way a voice that failed counts as made and IsVoiceChanged turns false.
            var key = GetVoiceKey();
            try
            {
                if (IsCustomVoice(Hatsuon))
                {
                    // A custom voice plays the user's file directly. No copy is made and no cache
                    // is kept.
                    FilePath = Hatsuon;
                    // Lip sync comes from the .lab file beside the sound. If none is returned,
                    // Pronounce becomes null.
                    Pronounce = LipSyncFrame.FromLabFile(Path.ChangeExtension(Hatsuon, ".lab")) is { } frames ? new CustomVoicePronounce { LipSyncFrames = frames } : null;
                    // Pronounce is part of the key and has just changed, so the key is taken
                    // again. Without this, IsVoiceChanged would stay true right after creation.
                    key = GetVoiceKey();
                }
                else
                {
                    // Each call writes to a new GUID-named .wav, so a clone or an undo that still
                    // points at an older file does not have it overwritten.
                    var path = Path.Combine(AppDirectories.TemporaryDirectory, "Voice", $"{Guid.NewGuid():N}.wav");
                    Directory.CreateDirectory(Path.GetDirectoryName(path)!);
                    // The cache stands only for the key it was made for, so after an edit a caching
                    // speaker does not play the old voice.
                    if (VoiceCache is not null && VoiceCacheKey == key)
                    {
                        // Pronounce and the key are left unchanged, because the cache was made for
                        // exactly this key.
                        await File.WriteAllBytesAsync(path, VoiceCache);
                    }
                    else
                    {
                        var speaker = Character.Voice.Speaker;
                        // The speaker receives the current pronunciation, which is null after
                        // EndEditAsync dropped it. The speaker returns the new pronunciation.
                        Pronounce = await speaker.CreateVoiceAsync(Hatsuon, Pronounce!, VoiceParameter, path);
                        // Taken again because the speaker's Pronounce is part of the key.
                        key = GetVoiceKey();
                        // Bytes are kept only when the speaker requires caching and the file was
                        // actually written. Otherwise any older cache is cleared.
                        VoiceCache = speaker.IsVoiceDataCachingRequired && File.Exists(path) ? await File.ReadAllBytesAsync(path) : null;
                        // The cache key is set only together with a cache, so a stale key never
                        // outlives its bytes.
                        VoiceCacheKey = VoiceCache is null ? null : key;
                    }
                    // A speaker that writes nothing leaves FilePath null. IsVoiceChanged ignores a
                    // null FilePath, so the voice then counts as made.
                    FilePath = File.Exists(path) ? path : null;
                }
                // The length is read from the written file, and the using block disposes the
                // source. With no file, the length is zero.
                using (var source = FilePath is null ? null : AudioFileSourceFactory.Create(FilePath, 0))
                    VoiceLength = source?.Duration ?? TimeSpan.Zero;
                // Called without a message, so any earlier error shown under the reading box is
                // cleared.
                SetErrors(nameof(Hatsuon));
            }
            catch (Exception ex)
            {
                // On failure the item has no voice, so it plays nothing and ContentLength becomes
                // zero.
                FilePath = null;
                VoiceLength = TimeSpan.Zero;
                // The exception message becomes the Hatsuon error shown under the reading box.
                SetErrors(nameof(Hatsuon), ex.Message);
                Log.Default.Write(Texts.CreateVoiceFileFailedLogMessage, ex);
            }
            finally
            {
                // Runs on both success and failure. IsVoiceChanged is computed and has no setter,
                // so it is notified here by hand.
                CreatedVoiceKey = key;
                IsHatsuonChanged = false;
                OnPropertyChanged(nameof(IsVoiceChanged));
            }
        }

        /// <summary>
        /// The JSON clone (split, duplicate) keeps the character, which the project file holds by
        /// name only, so a clone has a speaker to remake its voice with.
        /// </summary>
        public override IItem GetClone()
        {
            // The base JSON clone drops Character because it is JsonIgnore. The field is assigned
            // directly, since the serialized CharacterName already came across, so no
            // notifications or name update are needed.
            var item = (VoiceItem)base.GetClone();
            item.character = character;
            return item;
        }

        public override void BeginEdit()
        {
            // Snapshot for EndEditAsync, taken after the base class has started its edit.
            base.BeginEdit();
            (editingSerif, editingHatsuon, editingCharacter) = (Serif, Hatsuon, Character);
        }

        /// <summary>
        /// Ends an edit: another character takes the item's parameters over to its speaker, an
        /// edited serif gets its reading anew (unless the reading was edited too), a new reading,
        /// character or style (IsHatsuonChanged) drops the old pronunciation, and then a voice out
        /// of date is made again.
        /// </summary>
        public override async ValueTask EndEditAsync()
        {
            // The base class finishes its edit before the voice is brought up to date.
            await base.EndEditAsync();
            try
            {
                // Migration runs only when the character really changed. With a null character
                // both migration and the face reset are skipped.
                if (Character != editingCharacter && Character is not null)
                {
                    VoiceParameter = Character.Voice.Speaker.MigrateParameter(VoiceParameter);
                    // The old face is kept when it has the same parameter type as the new
                    // character's default face. Otherwise it is replaced by that default.
                    if (TachieFaceParameter?.GetType() != Character.TachieDefaultFaceParameter?.GetType())
                        ResetFaceParameter();
                }
                // Only a serif edit with the reading left untouched refreshes the reading, and a
                // custom voice path is never replaced. Character! assumes there is a character
                // here.
                if (Serif != editingSerif && Hatsuon == editingHatsuon && !IsCustomVoice(Hatsuon))
                    Hatsuon = string.IsNullOrEmpty(Serif) ? string.Empty : await ConvertKanjiToYomiAsync(Character!.Voice.Speaker, Serif, VoiceParameter);
                // Compared against the snapshot, so a reading just refreshed above also counts.
                // Clearing Pronounce changes the voice key, which makes IsVoiceChanged true.
                if (Hatsuon != editingHatsuon || Character != editingCharacter || IsHatsuonChanged)
                    Pronounce = null;
                if (IsVoiceChanged)
                    await CreateVoiceFileAsync();
            }
            catch (Exception ex)
            {
                // CreateVoiceFileAsync catches its own failures, so this mainly logs failures from
                // migration or reading conversion. Those failures do not reach the caller.
                Log.Default.Write(Texts.CreateVoiceFileFailedLogMessage, ex);
            }
        }

        /// <summary>
        /// Forgets the kept voice so that the next CreateVoiceFileAsync makes it anew.
        /// </summary>
        public void ClearVoiceCache()
        {
            // Without the cache, a caching speaker has to make the voice again.
            VoiceCache = null;
            // A null key never matches GetVoiceKey's 64-character hash, so IsVoiceChanged becomes
            // true.
            CreatedVoiceKey = null;
            OnPropertyChanged(nameof(IsVoiceChanged));
        }

        /// <summary>
        /// The items of the character's additional templates (background first, then foreground),
        /// placed from this item's frame on the layers from <paramref name="layerOffset"/> above it
        /// and stretched to its length.
        /// </summary>
        public async Task<IEnumerable<IItem>> CreateAdditionalItemsAsync(int layerOffset)
        {
            // Shared by both templates, so the foreground items are placed above the background
            // items.
            var result = new List<IItem>();
            var templates = ItemSettings.Default.Templates;
            // The background name comes first, then the foreground name. With no character, both
            // names are null and nothing is added.
            foreach (var name in new[] { Character?.AdditionalBackgroundTemplateName, Character?.AdditionalForegroundTemplateName })
            {
                // Matches the first template whose name is equal. A missing or renamed template is
                // skipped.
                var template = string.IsNullOrEmpty(name) ? null : templates.FirstOrDefault(x => x.Name == name);
                if (template is null)
                    continue;
                var items = (await template.CreateItemsAsync(videoFPS)).ToList();
                var nextOffset = layerOffset;
                foreach (var item in items)
                {
                    // Template items carry positions relative to the template, so they are shifted
                    // onto this item's frame and layer and given its length.
                    item.Frame += Frame;
                    item.Layer += Layer + layerOffset;
                    item.Length = Length;
                    // Tracks one layer above the highest one used. Example: layerOffset 1, Layer
                    // 5, template layers 0 and 2 give layers 6 and 8, nextOffset 4, so the
                    // foreground starts on layer 9.
                    nextOffset = Math.Max(nextOffset, item.Layer - Layer + 1);
                }
                // An empty template leaves the offset as it was.
                layerOffset = nextOffset;
                result.AddRange(items);
            }
            return result;
        }

        /// <summary>
        /// The name the voice file takes among the files of an exo export.
        /// </summary>
        public string GetExoVoiceFilePath(string exoOutputFilesDirectory)
        {
            // Built from frame, layer and the object's hash code as eight hex digits.
            // GetExoItemsAsync writes this same path into the exo entry.
            return Path.Combine(exoOutputFilesDirectory, $"voice_{Frame}_{Layer}_{GetHashCode():X8}.wav");
        }

        /// <summary>
        /// Takes the caption look from the character.
        /// </summary>
        public void ResetJimakuParameter()
        {
            // With no character, nothing is changed.
            var c = Character;
            if (c is null) return;
            JimakuX.CopyFrom(c.X);
            JimakuY.CopyFrom(c.Y);
            JimakuZ.CopyFrom(c.Z);
            JimakuOpacity.CopyFrom(c.Opacity);
            JimakuZoom.CopyFrom(c.Zoom);
            JimakuRotation.CopyFrom(c.Rotation);
            JimakuFadeIn = c.JimakuFadeIn;
            JimakuFadeOut = c.JimakuFadeOut;
            JimakuBlend = c.Blend;
            JimakuIsInverted = c.IsInverted;
            JimakuIsAlwaysOnTop = c.IsAlwaysOnTop;
            JimakuIsZOrderEnabled = c.IsZOrderEnabled;
            JimakuIsClippingWithObjectAbove = c.IsClippingWithObjectAbove;
            Font = c.Font;
            FontSize.CopyFrom(c.FontSize);
            LineHeight2.CopyFrom(c.LineHeight2);
            LetterSpacing2.CopyFrom(c.LetterSpacing2);
            DisplayDirection = c.DisplayDirection;
            DisplayInterval = c.DisplayInterval;
            HideDirection = c.HideDirection;
            HideInterval = c.HideInterval;
            WordWrap = c.WordWrap;
            MaxWidth.CopyFrom(c.MaxWidth);
            Style = c.Style;
            BasePoint = c.BasePoint;
            FontColor = c.FontColor;
            StyleColor = c.StyleColor;
            Bold = c.Bold;
            Italic = c.Italic;
            IsTrimEndSpace = c.IsTrimEndSpace;
            IsDevidedPerCharacter = c.IsDevidedPerCharacter;
            // Cloned from the character's caption effects, as the audio effects are in the
            // constructor.
            JimakuVideoEffects = [.. c.JimakuVideoEffects.Select(x => Json.Json.GetClone(x))];
        }

        /// <summary>
        /// Takes the face and its effects from the character's defaults.
        /// </summary>
        public void ResetFaceParameter()
        {
            // Clones the default face, or assigns null! when the character has none.
            TachieFaceParameter = Character?.TachieDefaultFaceParameter is { } parameter ? Json.Json.GetClone(parameter) : null!;
            // With no character the list is emptied, and otherwise it is cloned from the
            // character's defaults.
            TachieFaceEffects = Character is null ? [] : [.. Character.TachieDefaultFaceEffects.Select(x => Json.Json.GetClone(x))];
        }

        /// <summary>
        /// The caption is drawn as a text item of the serif; a hidden caption draws nothing.
        /// </summary>
        public ISource CreateVideoSource(IGraphicsDevices devices, Scene scene)
        {
            // The TextItem takes the serif and caption settings from this item.
            var text = new TextItem(this);
            // A hidden caption keeps a source with empty text, so nothing is drawn. A null
            // character counts as visible, because the null comparison with false is false.
            if (JimakuVisibility == JimakuVisibility.Hidden || (JimakuVisibility == JimakuVisibility.UseCharacterSetting && Character?.IsJimakuVisible == false))
                text.Text = string.Empty;
            // The text item follows the scene's frame rate.
            text.SetFPS(scene.Timeline.VideoInfo.FPS);
            return new TextSource(devices, text);
        }

        public AudioStreamBase CreateAudioSource(Scene scene)
        {
            // A null FilePath is passed on as an empty path.
            return new AudioSource(FilePath ?? string.Empty, 0);
        }

        public override async IAsyncEnumerable<ExoItem> GetExoItemsAsync(ExoOutputDescription outputDescription)
        {
            // ItemEx.CreateExoItems calls this lambda for each keyframe index. The header carries
            // the playback position in seconds, the rate and the exported voice file path, and the
            // audio filters for that index follow.
            foreach (var exoItem in ItemEx.CreateExoItems(this, keyFrameIndex => [
                $"_name=音声ファイル\r\n" +
                $"再生位置={ContentOffset.TotalSeconds:F2}\r\n" +
                $"再生速度={PlaybackRate:F1}\r\n" +
                $"ループ再生=0\r\n" +
                $"動画ファイルと連携=0\r\n" +
                $"file={GetExoVoiceFilePath(outputDescription.ExoFilesDirectory)}\r\n",
                .. ItemEx.GetAudioExoFilters(this, keyFrameIndex, outputDescription),
                ], false))
            {
                // Each entry is available at once, and wrapping it in ValueTask.FromResult
                // satisfies the async iterator.
                yield return await ValueTask.FromResult(exoItem);
            }
        }

        protected override IEnumerable<IAnimatable> GetAnimatables()
        {
            // The face parameter may be null, and effect entries are listed beside the fixed
            // animations.
            IEnumerable<IAnimatable?> animatables =
            [
                Volume, Pan, JimakuX, JimakuY, JimakuZ, JimakuOpacity, JimakuZoom, JimakuRotation,
                FontSize, LineHeight2, LetterSpacing2, MaxWidth, TachieFaceParameter,
                .. AudioEffects, .. JimakuVideoEffects, .. TachieFaceEffects,
            ];
            // OfType drops the null face parameter and any entry that is not IAnimatable.
            return animatables.OfType<IAnimatable>();
        }

        public override IEnumerable<string> GetFiles()
        {
            // Collects the files named by the face parameter and by effects that implement
            // IFileItem. A null face parameter is dropped.
            IEnumerable<IFileItem?> fileItems = [TachieFaceParameter, .. AudioEffects.OfType<IFileItem>(), .. JimakuVideoEffects.OfType<IFileItem>(), .. TachieFaceEffects.OfType<IFileItem>()];
            var files = fileItems.OfType<IFileItem>().SelectMany(x => x.GetFiles());
            // A custom voice's sound file is listed first, since it is the item's own file.
            return IsCustomVoice(Hatsuon) ? files.Prepend(Hatsuon) : files;
        }

        public override void ReplaceFile(string from, string to)
        {
            // An exact match on a custom voice path changes the reading, which changes the voice
            // key, so the voice is made again from the new file.
            if (Hatsuon == from)
                Hatsuon = to;
            IEnumerable<IFileItem?> fileItems = [TachieFaceParameter, .. AudioEffects.OfType<IFileItem>(), .. JimakuVideoEffects.OfType<IFileItem>(), .. TachieFaceEffects.OfType<IFileItem>()];
            foreach (var fileItem in fileItems.OfType<IFileItem>())
                fileItem.ReplaceFile(from, to);
        }

        public override IEnumerable<TimelineResource> GetResources()
        {
            // The face parameter is included only when it implements IResourceItem.
            IEnumerable<IResourceItem?> resourceItems = [TachieFaceParameter as IResourceItem, .. AudioEffects.OfType<IResourceItem>(), .. JimakuVideoEffects.OfType<IResourceItem>(), .. TachieFaceEffects.OfType<IResourceItem>()];
            var resources = base.GetResources().Concat(resourceItems.OfType<IResourceItem>().SelectMany(x => x.GetResources()));
            // The font is reported only when there is caption text to draw with it.
            if (!string.IsNullOrEmpty(Font) && !string.IsNullOrEmpty(Serif))
                resources = resources.Append(TimelineResource.FromFont(Font));
            return resources;
        }

        private string GetVoiceKey()
        {
            // Joins API, Arg, reading and the JSON of parameter and pronunciation with "/", and
            // null parts become empty. Serif, caption and volume are not included, so changing
            // them never remakes the voice.
            var text = $"{Character?.Voice?.API}/{Character?.Voice?.Arg}/{Hatsuon}/{(VoiceParameter is null ? "" : Json.Json.GetJsonText(VoiceParameter))}/{(Pronounce is null ? "" : Json.Json.GetJsonText(Pronounce))}";
            // Gives a 64-character upper-case hex SHA-256 digest, so the key's length does not
            // depend on the reading's length.
            return Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(text)));
        }

        private TimeSpan GetEchoLength()
        {
            // The echo tail scaled by PlaybackRate/100. Example: a 0.5 s additional duration at a
            // rate of 200 counts as 1.0 s.
            return TimeSpan.FromSeconds(
                new EchoEffect(TimeSpan.FromSeconds(EchoInterval), EchoAttenuation / 100).AdditionalDuration.TotalSeconds
                * (PlaybackRate / 100));
        }
    }
}
