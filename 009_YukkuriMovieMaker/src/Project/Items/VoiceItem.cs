using System.Collections.Immutable;
using System.ComponentModel.DataAnnotations;
using System.Windows.Media;
using Newtonsoft.Json;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Exo;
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
        private Character character = null!;
        private string characterName = string.Empty;
        private string serif = string.Empty;
        private string hatsuon = string.Empty;
        private ImmutableList<TextDecoration> decorations = [];
        private IVoiceParameter voiceParameter = null!;
        private IVoicePronounce? pronounce;
        private byte[]? voiceCache;
        private string? filePath;
        private string? createdVoiceKey;
        private TimeSpan voiceLength;
        private bool isHatsuonChanged;
        private JimakuVisibility jimakuVisibility;

        [Display(Name = nameof(Texts.VoiceItemCharacterName), Description = nameof(Texts.VoiceItemCharacterDesc), Order = 0, ResourceType = typeof(Texts))]
        [JsonIgnore]
        public Character Character
        {
            get => character;
            set
            {
                if (Set(ref character, value, nameof(Character), nameof(Label), nameof(Description), nameof(ItemColor)))
                    CharacterName = value?.Name ?? string.Empty;
            }
        }

        /// <summary>
        /// The project file keeps the character by name; the project binds Character from it on load.
        /// </summary>
        public string CharacterName { get => characterName; set => Set(ref characterName, value); }

        [Display(Name = nameof(Texts.VoiceItemSerifName), Description = nameof(Texts.VoiceItemSerifDesc), Order = 1, ResourceType = typeof(Texts))]
        public string Serif { get => serif; set => Set(ref serif, value, nameof(Serif), nameof(Label), nameof(Description)); }

        public ImmutableList<TextDecoration> Decorations { get => decorations; set => Set(ref decorations, value); }

        [Display(Name = nameof(Texts.VoiceItemHatsuonName), Description = nameof(Texts.VoiceItemHatsuonDesc), Order = 2, ResourceType = typeof(Texts))]
        public string Hatsuon { get => hatsuon; set => Set(ref hatsuon, value, nameof(Hatsuon), nameof(IsVoiceChanged)); }

        /// <summary>
        /// Set when the reading was edited (or must be made again) apart from the serif.
        /// </summary>
        public bool IsHatsuonChanged { get => isHatsuonChanged; set => Set(ref isHatsuonChanged, value); }

        public IVoiceParameter VoiceParameter { get => voiceParameter; set => Set(ref voiceParameter, value, nameof(VoiceParameter), nameof(IsVoiceChanged)); }

        /// <summary>
        /// What the speaker returned for the last voice (e.g. accent and lip-sync data).
        /// </summary>
        public IVoicePronounce? Pronounce { get => pronounce; set => Set(ref pronounce, value); }

        /// <summary>
        /// The voice's bytes, kept in the project for speakers that cannot make the same voice
        /// again (IVoiceSpeaker.IsVoiceDataCachingRequired).
        /// </summary>
        public byte[]? VoiceCache { get => voiceCache; set => Set(ref voiceCache, value); }

        /// <summary>
        /// The voice file last made for this item.
        /// </summary>
        [JsonIgnore]
        public string? FilePath { get => filePath; private set => Set(ref filePath, value); }

        public TimeSpan VoiceLength { get => voiceLength; set => Set(ref voiceLength, value, nameof(VoiceLength), nameof(ContentLength), nameof(OriginalContentLength)); }

        /// <summary>
        /// True while the voice file is missing or was made from another speaker, reading or
        /// parameter than the current ones.
        /// </summary>
        [JsonIgnore]
        public bool IsVoiceChanged => FilePath is null || !File.Exists(FilePath) || createdVoiceKey != GetVoiceKey();

        [Display(Name = nameof(Texts.VoiceItemJimakuVisibilityName), Description = nameof(Texts.VoiceItemJimakuVisibilityDesc), Order = 3, ResourceType = typeof(Texts))]
        public JimakuVisibility JimakuVisibility { get => jimakuVisibility; set => Set(ref jimakuVisibility, value); }

        // voice
        [Display(Name = nameof(Texts.VoiceItemVolumeName), Description = nameof(Texts.VoiceItemVolumeDesc), Order = 10, ResourceType = typeof(Texts))]
        public Animation Volume { get; } = new Animation(50, 0, 10000);
        [Display(Name = nameof(Texts.VoiceItemPanName), Description = nameof(Texts.VoiceItemPanDesc), Order = 11, ResourceType = typeof(Texts))]
        public Animation Pan { get; } = new Animation(0, -100, 100);
        [Display(Name = nameof(Texts.VoiceItemPlaybackRateName), Description = nameof(Texts.VoiceItemPlaybackRateDesc), Order = 12, ResourceType = typeof(Texts))]
        public override double PlaybackRate { get => base.PlaybackRate; set => base.PlaybackRate = value; }
        [Display(Name = nameof(Texts.VoiceItemContentOffsetName), Description = nameof(Texts.VoiceItemContentOffsetDesc), Order = 13, ResourceType = typeof(Texts))]
        public override TimeSpan ContentOffset { get => base.ContentOffset; set => base.ContentOffset = value; }
        [Display(Name = nameof(Texts.VoiceItemVoiceFadeInName), Description = nameof(Texts.VoiceItemVoiceFadeInDesc), Order = 14, ResourceType = typeof(Texts))]
        public double VoiceFadeIn { get => voiceFadeIn; set => Set(ref voiceFadeIn, value); }
        double voiceFadeIn;
        [Display(Name = nameof(Texts.VoiceItemVoiceFadeOutName), Description = nameof(Texts.VoiceItemVoiceFadeOutDesc), Order = 15, ResourceType = typeof(Texts))]
        public double VoiceFadeOut { get => voiceFadeOut; set => Set(ref voiceFadeOut, value); }
        double voiceFadeOut;
        [Display(Name = nameof(Texts.VoiceItemEchoIsEnabledName), Description = nameof(Texts.VoiceItemEchoIsEnabledDesc), Order = 16, ResourceType = typeof(Texts))]
        public bool EchoIsEnabled { get => echoIsEnabled; set => Set(ref echoIsEnabled, value, nameof(EchoIsEnabled), nameof(ContentLength)); }
        bool echoIsEnabled;
        [Display(Name = nameof(Texts.VoiceItemEchoIntervalName), Description = nameof(Texts.VoiceItemEchoIntervalDesc), Order = 17, ResourceType = typeof(Texts))]
        public double EchoInterval { get => echoInterval; set => Set(ref echoInterval, value, nameof(EchoInterval), nameof(ContentLength)); }
        double echoInterval = 0.1;
        [Display(Name = nameof(Texts.VoiceItemEchoAttenuationName), Description = nameof(Texts.VoiceItemEchoAttenuationDesc), Order = 18, ResourceType = typeof(Texts))]
        public double EchoAttenuation { get => echoAttenuation; set => Set(ref echoAttenuation, value, nameof(EchoAttenuation), nameof(ContentLength)); }
        double echoAttenuation = 40;
        [Display(Name = nameof(Texts.VoiceItemIsWaveformEnabledName), Description = nameof(Texts.VoiceItemIsWaveformEnabledDesc), Order = 19, ResourceType = typeof(Texts))]
        public bool IsWaveformEnabled { get => isWaveformEnabled; set => Set(ref isWaveformEnabled, value); }
        bool isWaveformEnabled = true;
        public ImmutableList<IAudioEffect> AudioEffects { get => audioEffects; set => Set(ref audioEffects, value); }
        ImmutableList<IAudioEffect> audioEffects = [];

        // caption
        [Display(Name = nameof(Texts.VoiceItemJimakuXName), Description = nameof(Texts.VoiceItemJimakuXDesc), Order = 30, ResourceType = typeof(Texts))]
        public Animation JimakuX { get; } = new Animation(0, -100000, 100000);
        [Display(Name = nameof(Texts.VoiceItemJimakuYName), Description = nameof(Texts.VoiceItemJimakuYDesc), Order = 31, ResourceType = typeof(Texts))]
        public Animation JimakuY { get; } = new Animation(0, -100000, 100000);
        [Display(Name = nameof(Texts.VoiceItemJimakuZName), Description = nameof(Texts.VoiceItemJimakuZDesc), Order = 32, ResourceType = typeof(Texts))]
        public Animation JimakuZ { get; } = new Animation(0, -100000, 100000);
        [Display(Name = nameof(Texts.VoiceItemJimakuOpacityName), Description = nameof(Texts.VoiceItemJimakuOpacityDesc), Order = 33, ResourceType = typeof(Texts))]
        public Animation JimakuOpacity { get; } = new Animation(100, 0, 100);
        [Display(Name = nameof(Texts.VoiceItemJimakuZoomName), Description = nameof(Texts.VoiceItemJimakuZoomDesc), Order = 34, ResourceType = typeof(Texts))]
        public Animation JimakuZoom { get; } = new Animation(100, 0, 100000);
        [Display(Name = nameof(Texts.VoiceItemJimakuRotationName), Description = nameof(Texts.VoiceItemJimakuRotationDesc), Order = 35, ResourceType = typeof(Texts))]
        public Animation JimakuRotation { get; } = new Animation(0, -100000, 100000);
        [Display(Name = nameof(Texts.VoiceItemJimakuFadeInName), Description = nameof(Texts.VoiceItemJimakuFadeInDesc), Order = 36, ResourceType = typeof(Texts))]
        public double JimakuFadeIn { get => jimakuFadeIn; set => Set(ref jimakuFadeIn, value); }
        double jimakuFadeIn;
        [Display(Name = nameof(Texts.VoiceItemJimakuFadeOutName), Description = nameof(Texts.VoiceItemJimakuFadeOutDesc), Order = 37, ResourceType = typeof(Texts))]
        public double JimakuFadeOut { get => jimakuFadeOut; set => Set(ref jimakuFadeOut, value); }
        double jimakuFadeOut;
        [Display(Name = nameof(Texts.VoiceItemJimakuBlendName), Description = nameof(Texts.VoiceItemJimakuBlendDesc), Order = 38, ResourceType = typeof(Texts))]
        public Blend JimakuBlend { get => jimakuBlend; set => Set(ref jimakuBlend, value); }
        Blend jimakuBlend;
        [Display(Name = nameof(Texts.VoiceItemJimakuIsInvertedName), Description = nameof(Texts.VoiceItemJimakuIsInvertedDesc), Order = 39, ResourceType = typeof(Texts))]
        public bool JimakuIsInverted { get => jimakuIsInverted; set => Set(ref jimakuIsInverted, value); }
        bool jimakuIsInverted;
        [Display(Name = nameof(Texts.VoiceItemJimakuIsAlwaysOnTopName), Description = nameof(Texts.VoiceItemJimakuIsAlwaysOnTopDesc), Order = 40, ResourceType = typeof(Texts))]
        public bool JimakuIsAlwaysOnTop { get => jimakuIsAlwaysOnTop; set => Set(ref jimakuIsAlwaysOnTop, value); }
        bool jimakuIsAlwaysOnTop;
        [Display(Name = nameof(Texts.VoiceItemJimakuIsZOrderEnabledName), Description = nameof(Texts.VoiceItemJimakuIsZOrderEnabledDesc), Order = 41, ResourceType = typeof(Texts))]
        public bool JimakuIsZOrderEnabled { get => jimakuIsZOrderEnabled; set => Set(ref jimakuIsZOrderEnabled, value); }
        bool jimakuIsZOrderEnabled;
        [Display(Name = nameof(Texts.VoiceItemJimakuIsClippingWithObjectAboveName), Description = nameof(Texts.VoiceItemJimakuIsClippingWithObjectAboveDesc), Order = 42, ResourceType = typeof(Texts))]
        public bool JimakuIsClippingWithObjectAbove { get => jimakuIsClippingWithObjectAbove; set => Set(ref jimakuIsClippingWithObjectAbove, value); }
        bool jimakuIsClippingWithObjectAbove;
        [Display(Name = nameof(Texts.VoiceItemJimakuVideoEffectsName), Description = nameof(Texts.VoiceItemJimakuVideoEffectsDesc), Order = 43, ResourceType = typeof(Texts))]
        public ImmutableList<IVideoEffect> JimakuVideoEffects { get => jimakuVideoEffects; set => Set(ref jimakuVideoEffects, value); }
        ImmutableList<IVideoEffect> jimakuVideoEffects = [];

        [Display(Name = nameof(Texts.VoiceItemFontName), Description = nameof(Texts.VoiceItemFontDesc), Order = 50, ResourceType = typeof(Texts))]
        public string Font { get => font; set => Set(ref font, value); }
        string font = Texts.DefaultFont;
        [Display(Name = nameof(Texts.VoiceItemFontSizeName), Description = nameof(Texts.VoiceItemFontSizeDesc), Order = 51, ResourceType = typeof(Texts))]
        public Animation FontSize { get; } = new Animation(34, 1, 100000);
        [Display(Name = nameof(Texts.VoiceItemLineHeight2Name), Description = nameof(Texts.VoiceItemLineHeight2Desc), Order = 52, ResourceType = typeof(Texts))]
        public Animation LineHeight2 { get; } = new Animation(100, 0, 100000);
        [Display(Name = nameof(Texts.VoiceItemLetterSpacing2Name), Description = nameof(Texts.VoiceItemLetterSpacing2Desc), Order = 53, ResourceType = typeof(Texts))]
        public Animation LetterSpacing2 { get; } = new Animation(0, -100000, 100000);
        [Display(Name = nameof(Texts.VoiceItemDisplayIntervalName), Description = nameof(Texts.VoiceItemDisplayIntervalDesc), Order = 54, ResourceType = typeof(Texts))]
        public double DisplayInterval { get => displayInterval; set => Set(ref displayInterval, value); }
        double displayInterval;
        public TypewriterAnimationDirection DisplayDirection { get => displayDirection; set => Set(ref displayDirection, value); }
        TypewriterAnimationDirection displayDirection;
        public double HideInterval { get => hideInterval; set => Set(ref hideInterval, value); }
        double hideInterval;
        public TypewriterAnimationDirection HideDirection { get => hideDirection; set => Set(ref hideDirection, value); }
        TypewriterAnimationDirection hideDirection;
        [Display(Name = nameof(Texts.VoiceItemWordWrapName), Description = nameof(Texts.VoiceItemWordWrapDesc), Order = 55, ResourceType = typeof(Texts))]
        public WordWrap WordWrap { get => wordWrap; set => Set(ref wordWrap, value); }
        WordWrap wordWrap = WordWrap.NoWrap;
        [Display(Name = nameof(Texts.VoiceItemMaxWidthName), Description = nameof(Texts.VoiceItemMaxWidthDesc), Order = 56, ResourceType = typeof(Texts))]
        public Animation MaxWidth { get; } = new Animation(1920, 0, 100000);
        [Display(Name = nameof(Texts.VoiceItemBasePointName), Description = nameof(Texts.VoiceItemBasePointDesc), Order = 57, ResourceType = typeof(Texts))]
        public BasePoint BasePoint { get => basePoint; set => Set(ref basePoint, value); }
        BasePoint basePoint;
        [Display(Name = nameof(Texts.VoiceItemFontColorName), Description = nameof(Texts.VoiceItemFontColorDesc), Order = 58, ResourceType = typeof(Texts))]
        public Color FontColor { get => fontColor; set => Set(ref fontColor, value); }
        Color fontColor = Colors.White;
        [Display(Name = nameof(Texts.VoiceItemStyleName), Description = nameof(Texts.VoiceItemStyleDesc), Order = 59, ResourceType = typeof(Texts))]
        public Style Style { get => style; set => Set(ref style, value); }
        Style style;
        [Display(Name = nameof(Texts.VoiceItemStyleColorName), Description = nameof(Texts.VoiceItemStyleColorDesc), Order = 60, ResourceType = typeof(Texts))]
        public Color StyleColor { get => styleColor; set => Set(ref styleColor, value); }
        Color styleColor = Colors.Black;
        [Display(Name = nameof(Texts.VoiceItemBoldName), Description = nameof(Texts.VoiceItemBoldDesc), Order = 61, ResourceType = typeof(Texts))]
        public bool Bold { get => bold; set => Set(ref bold, value); }
        bool bold;
        [Display(Name = nameof(Texts.VoiceItemItalicName), Description = nameof(Texts.VoiceItemItalicDesc), Order = 62, ResourceType = typeof(Texts))]
        public bool Italic { get => italic; set => Set(ref italic, value); }
        bool italic;
        [Display(Name = nameof(Texts.VoiceItemIsTrimEndSpaceName), Description = nameof(Texts.VoiceItemIsTrimEndSpaceDesc), Order = 63, ResourceType = typeof(Texts))]
        public bool IsTrimEndSpace { get => isTrimEndSpace; set => Set(ref isTrimEndSpace, value); }
        bool isTrimEndSpace;
        [Display(Name = nameof(Texts.VoiceItemIsDevidedPerCharacterName), Description = nameof(Texts.VoiceItemIsDevidedPerCharacterDesc), Order = 64, ResourceType = typeof(Texts))]
        public bool IsDevidedPerCharacter { get => isDevidedPerCharacter; set => Set(ref isDevidedPerCharacter, value); }
        bool isDevidedPerCharacter;

        // face
        public ITachieFaceParameter TachieFaceParameter { get => tachieFaceParameter; set => Set(ref tachieFaceParameter, value); }
        ITachieFaceParameter tachieFaceParameter = null!;
        public ImmutableList<IVideoEffect> TachieFaceEffects { get => tachieFaceEffects; set => Set(ref tachieFaceEffects, value); }
        ImmutableList<IVideoEffect> tachieFaceEffects = [];

        // IVideoItem: the caption
        Animation IVideoItem.X => JimakuX;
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
        bool IVideoItem.IsClippingWithObjectAbove { get => JimakuIsClippingWithObjectAbove; set => JimakuIsClippingWithObjectAbove = value; }
        ImmutableList<IVideoEffect> IVideoItem.VideoEffects { get => JimakuVideoEffects; set => JimakuVideoEffects = value; }

        // IAudioItem: the voice
        double IAudioItem.FadeIn => VoiceFadeIn;
        double IAudioItem.FadeOut => VoiceFadeOut;

        public override Color ItemColor { get => Character?.Color ?? Colors.Gray; set { } }
        public override string Label => (string.IsNullOrEmpty(Serif) ? Texts.VoiceItemName : Serif.Replace(Environment.NewLine, "")) + base.Label;
        public override string Description => $"{Texts.VoiceItemName} / {Character?.Name} / {Serif}" + base.Description;

        public override TimeSpan OriginalContentLength => VoiceLength;
        public override TimeSpan ContentLength => VoiceLength == TimeSpan.Zero ? TimeSpan.Zero : VoiceLength + (EchoIsEnabled ? GetEchoLength() : TimeSpan.Zero);

        [Obsolete("JsonSerializer用")]
        public VoiceItem()
        {
        }

        private VoiceItem(Character character, string serif, IEnumerable<TextDecoration> decorations)
        {
            this.character = character;
            characterName = character.Name;
            this.serif = serif;
            this.decorations = [.. decorations];
            voiceParameter = character.VoiceParameter.Clone();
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
            JimakuVisibility = character.IsJimakuVisible ? JimakuVisibility.UseCharacterSetting : JimakuVisibility.Hidden;
            ResetJimakuParameter();
            ResetFaceParameter();
        }

        /// <summary>
        /// Makes a voice item of the character with its defaults. The reading is the given one, or
        /// else the speaker's reading of the serif.
        /// </summary>
        public static async Task<VoiceItem> CreateVoiceItemAsync(Character character, string serif, IEnumerable<TextDecoration> decorations, string? hatsuon)
        {
            var item = new VoiceItem(character, serif, decorations);
            item.Hatsuon = hatsuon ?? (string.IsNullOrEmpty(serif) ? string.Empty : await ConvertKanjiToYomiAsync(character.Voice.Speaker, serif, item.VoiceParameter));
            return item;
        }

        /// <summary>
        /// A speaker that does not read kanji itself gets the reading of KanjiToYomi for its text format.
        /// </summary>
        static async Task<string> ConvertKanjiToYomiAsync(IVoiceSpeaker speaker, string serif, IVoiceParameter parameter)
        {
            try
            {
                return await speaker.ConvertKanjiToYomiAsync(serif, parameter);
            }
            catch (Exception e) when (e is NotSupportedException or NotImplementedException)
            {
                return await KanjiToYomi.KanjiToYomi.Current.ConvertAsync(speaker.Format, serif);
            }
        }

        /// <summary>
        /// A custom voice is a reading that names an existing sound file (a character's custom
        /// voice); that file is the voice instead of a speaker's.
        /// </summary>
        public static bool IsCustomVoice(string? text)
        {
            return !string.IsNullOrWhiteSpace(text) && Path.IsPathFullyQualified(text) && File.Exists(text);
        }

        /// <summary>
        /// The caption of a custom voice file: the text file of the same name beside it, or else
        /// the file's name.
        /// </summary>
        public static string GetCustomVoiceText(string path)
        {
            var textFile = Path.ChangeExtension(path, ".txt");
            return File.Exists(textFile) ? File.ReadAllText(textFile).Trim() : Path.GetFileNameWithoutExtension(path);
        }

        /// <summary>
        /// Makes the voice file when it is missing or out of date: a custom voice file is used as it
        /// is, a kept voice cache is written back, else the character's speaker makes it.
        /// </summary>
        public async Task CreateVoiceFileAsync()
        {
            if (!IsVoiceChanged)
                return;
            var key = GetVoiceKey();
            if (IsCustomVoice(Hatsuon))
            {
                FilePath = Hatsuon;
            }
            else
            {
                var path = Path.Combine(AppDirectories.TemporaryDirectory, "Voice", $"{Guid.NewGuid():N}.wav");
                Directory.CreateDirectory(Path.GetDirectoryName(path)!);
                if (VoiceCache is not null)
                {
                    await File.WriteAllBytesAsync(path, VoiceCache);
                }
                else
                {
                    var speaker = Character.Voice.Speaker;
                    Pronounce = await speaker.CreateVoiceAsync(Hatsuon, Pronounce!, VoiceParameter, path);
                    if (speaker.IsVoiceDataCachingRequired && File.Exists(path))
                        VoiceCache = await File.ReadAllBytesAsync(path);
                }
                FilePath = path;
            }
            createdVoiceKey = key;
            IsHatsuonChanged = false;
            using (var source = AudioFileSourceFactory.Create(FilePath, 0))
                VoiceLength = source?.Duration ?? TimeSpan.Zero;
            OnPropertyChanged(nameof(IsVoiceChanged));
        }

        /// <summary>
        /// Forgets the kept voice so that the next CreateVoiceFileAsync makes it anew.
        /// </summary>
        public void ClearVoiceCache()
        {
            VoiceCache = null;
            createdVoiceKey = null;
            OnPropertyChanged(nameof(IsVoiceChanged));
        }

        /// <summary>
        /// The items of the character's additional templates (background first, then foreground),
        /// placed from this item's frame on the layers from <paramref name="layerOffset"/> above it
        /// and stretched to its length.
        /// </summary>
        public async Task<IEnumerable<IItem>> CreateAdditionalItemsAsync(int layerOffset)
        {
            var result = new List<IItem>();
            var templates = ItemSettings.Default.Templates;
            foreach (var name in new[] { Character?.AdditionalBackgroundTemplateName, Character?.AdditionalForegroundTemplateName })
            {
                var template = string.IsNullOrEmpty(name) ? null : templates.FirstOrDefault(x => x.Name == name);
                if (template is null)
                    continue;
                var items = (await template.CreateItemsAsync(videoFPS)).ToList();
                var nextOffset = layerOffset;
                foreach (var item in items)
                {
                    item.Frame += Frame;
                    item.Layer += Layer + layerOffset;
                    item.Length = Length;
                    nextOffset = Math.Max(nextOffset, item.Layer - Layer + 1);
                }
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
            return Path.Combine(exoOutputFilesDirectory, $"voice_{Frame}_{Layer}_{GetHashCode():X8}.wav");
        }

        /// <summary>
        /// Takes the caption look from the character.
        /// </summary>
        public void ResetJimakuParameter()
        {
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
            JimakuVideoEffects = [.. c.JimakuVideoEffects.Select(x => Json.Json.GetClone(x))];
        }

        /// <summary>
        /// Takes the face and its effects from the character's defaults.
        /// </summary>
        public void ResetFaceParameter()
        {
            TachieFaceParameter = Character?.TachieDefaultFaceParameter is { } parameter ? Json.Json.GetClone(parameter) : null!;
            TachieFaceEffects = Character is null ? [] : [.. Character.TachieDefaultFaceEffects.Select(x => Json.Json.GetClone(x))];
        }

        /// <summary>
        /// The caption is drawn as a text item of the serif; a hidden caption draws nothing.
        /// </summary>
        public ISource CreateVideoSource(IGraphicsDevices devices, Scene scene)
        {
            var text = new TextItem(this);
            if (JimakuVisibility == JimakuVisibility.Hidden || (JimakuVisibility == JimakuVisibility.UseCharacterSetting && Character?.IsJimakuVisible == false))
                text.Text = string.Empty;
            text.SetFPS(scene.Timeline.VideoInfo.FPS);
            return new TextSource(devices, text);
        }

        public AudioStreamBase CreateAudioSource(Scene scene)
        {
            return new AudioSource(FilePath ?? string.Empty, 0);
        }

        public override async IAsyncEnumerable<ExoItem> GetExoItemsAsync(ExoOutputDescription outputDescription)
        {
            foreach (var exoItem in ItemEx.CreateExoItems(this, keyFrameIndex => [
                $"_name=音声ファイル\r\n" +
                $"再生位置={ContentOffset.TotalSeconds:F2}\r\n" +
                $"再生速度={PlaybackRate:F1}\r\n" +
                $"ループ再生=0\r\n" +
                $"動画ファイルと連携=0\r\n" +
                $"file={FilePath}\r\n",
                .. ItemEx.GetAudioExoFilters(this, keyFrameIndex, outputDescription),
                ], false))
            {
                yield return await ValueTask.FromResult(exoItem);
            }
        }

        protected override IEnumerable<IAnimatable> GetAnimatables()
        {
            IEnumerable<IAnimatable?> animatables =
            [
                Volume, Pan, JimakuX, JimakuY, JimakuZ, JimakuOpacity, JimakuZoom, JimakuRotation,
                FontSize, LineHeight2, LetterSpacing2, MaxWidth, TachieFaceParameter,
                .. AudioEffects, .. JimakuVideoEffects, .. TachieFaceEffects,
            ];
            return animatables.OfType<IAnimatable>();
        }

        public override IEnumerable<string> GetFiles()
        {
            IEnumerable<IFileItem?> fileItems = [TachieFaceParameter, .. AudioEffects.OfType<IFileItem>(), .. JimakuVideoEffects.OfType<IFileItem>(), .. TachieFaceEffects.OfType<IFileItem>()];
            var files = fileItems.OfType<IFileItem>().SelectMany(x => x.GetFiles());
            return IsCustomVoice(Hatsuon) ? files.Prepend(Hatsuon) : files;
        }

        public override void ReplaceFile(string from, string to)
        {
            if (Hatsuon == from)
                Hatsuon = to;
            IEnumerable<IFileItem?> fileItems = [TachieFaceParameter, .. AudioEffects.OfType<IFileItem>(), .. JimakuVideoEffects.OfType<IFileItem>(), .. TachieFaceEffects.OfType<IFileItem>()];
            foreach (var fileItem in fileItems.OfType<IFileItem>())
                fileItem.ReplaceFile(from, to);
        }

        public override IEnumerable<TimelineResource> GetResources()
        {
            IEnumerable<IResourceItem?> resourceItems = [TachieFaceParameter as IResourceItem, .. AudioEffects.OfType<IResourceItem>(), .. JimakuVideoEffects.OfType<IResourceItem>(), .. TachieFaceEffects.OfType<IResourceItem>()];
            var resources = base.GetResources().Concat(resourceItems.OfType<IResourceItem>().SelectMany(x => x.GetResources()));
            if (!string.IsNullOrEmpty(Font) && !string.IsNullOrEmpty(Serif))
                resources = resources.Append(TimelineResource.FromFont(Font));
            return resources;
        }

        private string GetVoiceKey()
        {
            return $"{Character?.Voice?.API}/{Character?.Voice?.Arg}/{Hatsuon}/{(VoiceParameter is null ? "" : Json.Json.GetJsonText(VoiceParameter))}";
        }

        private TimeSpan GetEchoLength()
        {
            return TimeSpan.FromSeconds(
                new EchoEffect(TimeSpan.FromSeconds(EchoInterval), EchoAttenuation / 100).AdditionalDuration.TotalSeconds
                * (PlaybackRate / 100));
        }
    }
}
