/*
 * A timeline text item: it holds the text, font, colours, layout and typewriter timing as editable
 * properties, and turns them into a rendering source or into exo filter text. Plain settings are
 * stored in fields and written through Set. FontSize, LineHeight2, LetterSpacing2 and MaxWidth are
 * Animation objects that are created once and only mutated, and GetAnimatables reports them to the
 * base class. The VoiceItem constructor copies the shared visual state, then takes the text
 * styling from either the voice item itself or its character, depending on JimakuVisibility.
 * ItemColor is not stored per item; every instance reads the same settings value and listens for
 * changes to it.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using Newtonsoft.Json;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.ItemEditor.PropertyEditors;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Player.Video.Items;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;
using TextDecoration = YukkuriMovieMaker.Commons.TextDecoration;

namespace YukkuriMovieMaker.Project.Items
{
    [Item("TextItemName", "pack://application:,,,/Resources/Icons.xaml", "Text")]
    public class TextItem : VisualItem
    {
        private BasePoint basePoint;
        private Style style;
        private bool bold;
        private bool italic;
        private bool isTrimEndSpace;
        private bool isDevidedPerCharacter;
        private double displayInterval;
        private TypewriterAnimationDirection displayDirection;
        private double hideInterval;
        private TypewriterAnimationDirection hideDirection;

        /// <summary>
        /// Empty or null text shows the localized item name instead. Only the Environment.NewLine
        /// sequence is stripped, so on Windows "A\r\nB" becomes "AB" before base.Label is appended,
        /// but a lone line feed would stay.
        /// </summary>
        public override string Label => (string.IsNullOrEmpty(Text) ? Texts.TextItemName : Text.Replace(Environment.NewLine, "")) + base.Label;

        public override Color ItemColor
        {
            // The colour lives in the shared ItemSettings, so setting it on one TextItem changes
            // it for every TextItem.
            get => SettingsBase<ItemSettings>.Default.ItemColors.TextItem;
            set => Set(() => SettingsBase<ItemSettings>.Default.ItemColors.TextItem, value, "ItemColor");
        }

        /// <summary>
        /// Unlike Label, this keeps the text's line breaks, and an empty Text yields just the name,
        /// " / " and base.Description.
        /// </summary>
        public override string Description => Texts.TextItemName + " / " + Text + base.Description;

        /// <summary>
        /// Always null. It carries the attributes that place a reset-to-default button in the
        /// editor, and JsonIgnore keeps it out of saved projects.
        /// </summary>
        [Display(GroupName = "EtcGroupName", Order = 10000, ResourceType = typeof(Texts))]
        [SetToDefaultItemCommandButton]
        [JsonIgnore]
        [Obsolete("コントロール生成用ダミープロパティ")]
        public object SetToDefaultDummy { get; }

        [Display(GroupName = "TextGroupName", Name = "TextItemTextName", Description = "TextItemTextDesc", Order = 200, ResourceType = typeof(Texts))]
        [RichTextEditor(DecorationPropertyName = "Decorations", FontPropertyName = "Font", ForegroundPropertyName = "FontColor")]
        [DefaultFocus]
        public string Text
        {
            get => text;
            // Label and Description are passed to Set as well, because both getters read Text and
            // must refresh when it changes.
            set => Set(ref text, value, "Text", "Label", "Description");
        }

        /// <summary>
        /// Has no Display attribute of its own; it is edited through the rich text editor on Text,
        /// which names it in DecorationPropertyName. Because the list is immutable, any edit
        /// replaces the whole list through Set.
        /// </summary>
        public ImmutableList<TextDecoration> Decorations
        {
            get => decorations;
            set => Set(ref decorations, value, "Decorations");
        }

        /// <summary>
        /// The name is matched against FontName in the installed and custom font lists during exo
        /// export; a name with no match exports an empty font value.
        /// </summary>
        [Display(GroupName = "TextGroupName", Name = "TextItemFontName", Description = "TextItemFontDesc", Order = 200, ResourceType = typeof(Texts))]
        [FontComboBox]
        public string Font
        {
            get => font;
            set => Set(ref font, value, "Font");
        }

        [Display(GroupName = "TextGroupName", Name = "TextItemWordWrapName", Description = "TextItemWordWrapDesc", Order = 200, ResourceType = typeof(Texts))]
        [EnumComboBox]
        public WordWrap WordWrap
        {
            get => wordWrap;
            set => Set(ref wordWrap, value, "WordWrap");
        }

        /// <summary>
        /// Exported to exo as its integer value for align, so the numeric order of the enum members
        /// affects the output.
        /// </summary>
        [Display(GroupName = "TextGroupName", Name = "TextItemBasePointName", Description = "TextItemBasePointDesc", Order = 200, ResourceType = typeof(Texts))]
        [EnumComboBox]
        public BasePoint BasePoint
        {
            get => basePoint;
            set => Set(ref basePoint, value, "BasePoint");
        }

        [Display(GroupName = "TextGroupName", Name = "TextItemFontColorName", Description = "TextItemFontColorDesc", Order = 200, ResourceType = typeof(Texts))]
        [ColorPicker]
        public Color FontColor
        {
            get => fontColor;
            set => Set(ref fontColor, value, "FontColor");
        }

        /// <summary>
        /// During exo export, SharpBorder and SharpBorderLight map to explicit type numbers, and
        /// every other value is cast directly, so reordering the enum changes the exported type.
        /// </summary>
        [Display(GroupName = "TextGroupName", Name = "TextItemStyleName", Description = "TextItemStyleDesc", Order = 200, ResourceType = typeof(Texts))]
        [EnumComboBox]
        public Style Style
        {
            get => style;
            set => Set(ref style, value, "Style");
        }

        /// <summary>
        /// Only the R, G and B bytes reach the exo output, so alpha is dropped there; the same
        /// applies to FontColor.
        /// </summary>
        [Display(GroupName = "TextGroupName", Name = "TextItemStyleColorName", Description = "TextItemStyleColorDesc", Order = 200, ResourceType = typeof(Texts))]
        [ColorPicker]
        public Color StyleColor
        {
            get => styleColor;
            set => Set(ref styleColor, value, "StyleColor");
        }

        [Display(GroupName = "TextGroupName", Name = "TextItemBoldName", Description = "TextItemBoldDesc", Order = 200, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool Bold
        {
            get => bold;
            set => Set(ref bold, value, "Bold");
        }

        [Display(GroupName = "TextGroupName", Name = "TextItemItalicName", Description = "TextItemItalicDesc", Order = 200, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool Italic
        {
            get => italic;
            set => Set(ref italic, value, "Italic");
        }

        [Display(GroupName = "TextGroupName", Name = "TextItemIsTrimEndSpaceName", Description = "TextItemIsTrimEndSpaceDesc", Order = 200, ResourceType = typeof(Texts))]
        [ToggleSlider]
        [YMM4Only]
        public bool IsTrimEndSpace
        {
            get => isTrimEndSpace;
            set => Set(ref isTrimEndSpace, value, "IsTrimEndSpace");
        }

        /// <summary>
        /// Exported to exo as 1 or 0.
        /// </summary>
        [Display(GroupName = "TextGroupName", Name = "TextItemIsDevidedPerCharacterName", Description = "TextItemIsDevidedPerCharacterDesc", Order = 200, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsDevidedPerCharacter
        {
            get => isDevidedPerCharacter;
            set => Set(ref isDevidedPerCharacter, value, "IsDevidedPerCharacter");
        }

        /// <summary>
        /// Interval per character in milliseconds. The slider covers 0 to 100, but Range accepts up
        /// to 100000. Exo export turns it into a speed of 1 / (ms / 1000), so 50 ms gives 20.0, and
        /// anything below 0.1 ms gives 0.
        /// </summary>
        [Display(GroupName = "TextAnimationGroupName", Name = "TextItemDisplayIntervalName", Description = "TextItemDisplayIntervalDesc", Order = 200, ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "MilliSecUnit", 0, 100, ResourceType = typeof(Texts))]
        [Range(0d, 100000d)]
        [DefaultValue(0d)]
        public double DisplayInterval
        {
            get => displayInterval;
            set => Set(ref displayInterval, value, "DisplayInterval");
        }

        [Display(GroupName = "TextAnimationGroupName", Name = "DisplayDirectionName", Description = "DisplayDirectionDesc", Order = 200, ResourceType = typeof(Texts))]
        [EnumComboBox]
        public TypewriterAnimationDirection DisplayDirection
        {
            get => displayDirection;
            set => Set(ref displayDirection, value, "DisplayDirection");
        }

        /// <summary>
        /// Not written to the exo output; only the display timing is exported.
        /// </summary>
        [Display(GroupName = "TextAnimationGroupName", Name = "HideIntervalName", Description = "HideIntervalDesc", Order = 200, ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "MilliSecUnit", 0, 100, ResourceType = typeof(Texts))]
        [Range(0d, 100000d)]
        [DefaultValue(0d)]
        [YMM4Only]
        public double HideInterval
        {
            get => hideInterval;
            set => Set(ref hideInterval, value, "HideInterval");
        }

        [Display(GroupName = "TextAnimationGroupName", Name = "HideDirectionName", Description = "HideDirectionDesc", Order = 200, ResourceType = typeof(Texts))]
        [EnumComboBox]
        public TypewriterAnimationDirection HideDirection
        {
            get => hideDirection;
            set => Set(ref hideDirection, value, "HideDirection");
        }

        /// <summary>
        /// Both lengths are zero because text has no intrinsic media duration; the item's Length
        /// alone decides how long it lasts.
        /// </summary>
        public override TimeSpan ContentLength => TimeSpan.Zero;

        public override TimeSpan OriginalContentLength => TimeSpan.Zero;

        /// <summary>
        /// Starting Text at "" rather than null makes Label take its empty-text path until text is
        /// entered.
        /// </summary>
        private string text = "";
        private ImmutableList<TextDecoration> decorations = [];
        private string font = Texts.DefaultFont;

        /// <summary>
        /// Getter-only, so the instance is never replaced; converters and the constructor copy into
        /// it with CopyFrom. Exo export reads it per key frame for size but only its first value
        /// for formatting and line spacing.
        /// </summary>
        [Display(GroupName = "TextGroupName", Name = "TextItemFontSizeName", Description = "TextItemFontSizeDesc", Order = 200, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", 1, 50)]
        public Animation FontSize { get; } = new(34, 1, 100000);

        /// <summary>
        /// Percentage of the font size. In exo export, spacing_y = FontSize × (LineHeight2 − 100) /
        /// 100 from the first values, clamped to ±100 and truncated, so 34 px at 150% gives 17, and
        /// 100% gives 0.
        /// </summary>
        [Display(GroupName = "TextGroupName", Name = "TextItemLineHeight2Name", Description = "TextItemLineHeight2Desc", Order = 200, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "％", 0, 200)]
        public Animation LineHeight2 { get; } = new(100, 0, 100000);

        /// <summary>
        /// Can be negative. Exo export takes the first value, clamps it to −100 through 100 and
        /// truncates it, so 12.7 becomes 12.
        /// </summary>
        [Display(GroupName = "TextGroupName", Name = "TextItemLetterSpacing2Name", Description = "TextItemLetterSpacing2Desc", Order = 200, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -100, 100)]
        public Animation LetterSpacing2 { get; } = new(0, -100000, 100000);

        private WordWrap wordWrap = WordWrap.NoWrap;

        /// <summary>
        /// Not included in the exo filters; it only affects rendering through the video source.
        /// </summary>
        [Display(GroupName = "TextGroupName", Name = "TextItemMaxWidthName", Description = "TextItemMaxWidthDesc", Order = 200, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", 0, 2000)]
        public Animation MaxWidth { get; } = new(1920, 0, 100000);

        private Color fontColor = Colors.White;
        private Color styleColor = Colors.Black;

        /// <summary>
        /// The handler is attached only when ItemSettings exist; otherwise ItemColor changes are
        /// never forwarded. PropertyChangedEventManager holds the item weakly, and the "TextItem"
        /// filter limits it to that one colour.
        /// </summary>
        public TextItem()
        {
            if (SettingsBase<ItemSettings>.Default is not null)
                PropertyChangedEventManager.AddHandler(SettingsBase<ItemSettings>.Default.ItemColors, OnItemColorChanged, "TextItem");
        }

        /// <summary>
        /// Builds a text item that occupies the same place, timing and look as a voice item, with
        /// the spoken line as its text.
        /// </summary>
        public TextItem(VoiceItem item)
        {
            if (SettingsBase<ItemSettings>.Default is not null)
                PropertyChangedEventManager.AddHandler(SettingsBase<ItemSettings>.Default.ItemColors, OnItemColorChanged, "TextItem");

            // X, Y, Opacity and the other drawing members are read through the IVideoItem view of
            // the voice item, while timeline placement comes from the item directly.
            IVideoItem videoItem = item;
            Frame = item.Frame;
            Layer = item.Layer;
            Length = item.Length;
            // Animated values and key frames are copied with CopyFrom into this item's own objects
            // rather than shared with the source.
            KeyFrames.CopyFrom(item.KeyFrames);
            IsLocked = item.IsLocked;
            IsHidden = item.IsHidden;
            X.CopyFrom(videoItem.X);
            Y.CopyFrom(videoItem.Y);
            Opacity.CopyFrom(videoItem.Opacity);
            Zoom.CopyFrom(videoItem.Zoom);
            Rotation.CopyFrom(videoItem.Rotation);
            FadeIn = videoItem.FadeIn;
            FadeOut = videoItem.FadeOut;
            Blend = videoItem.Blend;
            IsInverted = videoItem.IsInverted;
            IsAlwaysOnTop = videoItem.IsAlwaysOnTop;
            IsClippingWithObjectAbove = videoItem.IsClippingWithObjectAbove;
            // Each effect is cloned through JSON so the two items do not share effect instances;
            // AddRange returns a new list, which is assigned back.
            VideoEffects = VideoEffects.AddRange(videoItem.VideoEffects.Select(x => Json.Json.GetClone(x)));
            Text = item.Serif;

            // With Custom visibility the voice item's own subtitle settings win, and the return
            // skips the character defaults below.
            if (item.JimakuVisibility == JimakuVisibility.Custom)
            {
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
                BasePoint = item.BasePoint;
                FontColor = item.FontColor;
                Style = item.Style;
                StyleColor = item.StyleColor;
                Bold = item.Bold;
                Italic = item.Italic;
                IsTrimEndSpace = item.IsTrimEndSpace;
                IsDevidedPerCharacter = item.IsDevidedPerCharacter;
                return;
            }

            // In every other visibility mode the styling comes from the voice item's character.
            Font = item.Character.Font;
            FontSize.CopyFrom(item.Character.FontSize);
            LineHeight2.CopyFrom(item.Character.LineHeight2);
            LetterSpacing2.CopyFrom(item.Character.LetterSpacing2);
            WordWrap = item.Character.WordWrap;
            MaxWidth.CopyFrom(item.Character.MaxWidth);
            DisplayDirection = item.Character.DisplayDirection;
            DisplayInterval = item.Character.DisplayInterval;
            HideDirection = item.Character.HideDirection;
            HideInterval = item.Character.HideInterval;
            BasePoint = item.Character.BasePoint;
            FontColor = item.Character.FontColor;
            Style = item.Character.Style;
            StyleColor = item.Character.StyleColor;
            Bold = item.Character.Bold;
            Italic = item.Character.Italic;
            IsTrimEndSpace = item.Character.IsTrimEndSpace;
            IsDevidedPerCharacter = item.Character.IsDevidedPerCharacter;
        }

        /// <summary>
        /// Re-raises the settings change as this item's ItemColor so that bindings on the item
        /// refresh.
        /// </summary>
        private void OnItemColorChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("ItemColor");
        }

        public override ISource CreateVideoSource(IGraphicsDevices devices, Scene scene)
        {
            return new TextSource(devices, this);
        }

        /// <summary>
        /// Produces exo items for this text. The font lists, frame rate and style number are
        /// computed once, outside the per key frame callback.
        /// </summary>
        public override async IAsyncEnumerable<ExoItem> GetExoItemsAsync(ExoOutputDescription outputDescription)
        {
            var fontSettings = SettingsBase<FontSettings>.Default;
            var fps = outputDescription.VideoInfo.FPS;
            // SharpBorder and SharpBorderLight get the explicit numbers 3 and 4; every other style
            // uses its enum value.
            var styleTypeID = Style switch
            {
                Style.SharpBorder => 3,
                Style.SharpBorderLight => 4,
                _ => (int)Style,
            };
            // Custom fonts are unioned with the system fonts so that the font lookup and the text
            // formatting below can resolve either kind.
            var fonts = fontSettings.SystemFonts.Union(fontSettings.CustomFonts);

            // CreateExoItems calls the callback with each key frame index, and the callback
            // returns the filter list for that segment.
            var exoItems = ItemEx.CreateExoItems(this, keyFrameIndex =>
            {
                // One text filter made of CRLF-separated key=value lines. Only the size uses
                // keyFrameIndex; spacing, colours and text formatting use fixed or first values,
                // so they do not animate in the export. Colours are written as six hex digits,
                // RRGGBB, and the formatted text, including decorations scaled by the first font
                // size, is hex-encoded.
                string[] filters =
                [
                    $"_name=テキスト\r\n" +
                    $"サイズ={FontSize.ToExoString(keyFrameIndex, "F0", fps)}\r\n" +
                    $"表示速度={(displayInterval < 0.1 ? 0d : 1d / (displayInterval / 1000d)):F1}\r\n" +
                    $"文字毎に個別オブジェクト={(IsDevidedPerCharacter ? 1 : 0)}\r\n" +
                    $"移動座標上に表示する=0\r\n" +
                    $"自動スクロール=0\r\n" +
                    $"B={(Bold ? 1 : 0)}\r\n" +
                    $"I={(Italic ? 1 : 0)}\r\n" +
                    $"type={styleTypeID}\r\n" +
                    $"autoadjust=0\r\n" +
                    $"soft=1\r\n" +
                    $"monospace=0\r\n" +
                    $"align={(int)BasePoint}\r\n" +
                    $"spacing_x={(int)Math.Clamp(LetterSpacing2.Values.First().Value, -100d, 100d)}\r\n" +
                    $"spacing_y={(int)Math.Clamp(FontSize.Values.First().Value * (LineHeight2.Values.First().Value - 100d) / 100d, -100d, 100d)}\r\n" +
                    $"precision=1\r\n" +
                    $"color={FontColor.R:X2}{FontColor.G:X2}{FontColor.B:X2}\r\n" +
                    $"color2={StyleColor.R:X2}{StyleColor.G:X2}{StyleColor.B:X2}\r\n" +
                    $"font={fonts.FirstOrDefault(x => x.FontName == Font)?.ExoFontName ?? ""}\r\n" +
                    $"text={ExoHelper.GetExoHexString(ExoHelper.GetFormattedText(Text, FontSize.Values.First().Value, Decorations, fonts))}\r\n"
                ];
                // The common drawing filters from ItemEx come after the text filter.
                return filters.Concat(ItemEx.GetDrawingExoFilters(this, keyFrameIndex, outputDescription));
            }, IsClippingWithObjectAbove, 0, false);

            // Every item is already built when the loop starts; ValueTask.FromResult completes
            // immediately, so the await never suspends.
            foreach (var exoItem in exoItems)
                yield return await ValueTask.FromResult(exoItem);
        }

        protected override IEnumerable<IAnimatable> GetAnimatables()
        {
            // The four text Animation properties are added to the base list so that key-frame
            // handling covers them alongside the inherited ones.
            return base.GetAnimatables().Concat<IAnimatable>([FontSize, LetterSpacing2, LineHeight2, MaxWidth]);
        }

        public override IEnumerable<TimelineResource> GetResources()
        {
            foreach (var resource in base.GetResources())
                yield return resource;
            // A font resource is reported only when both a font name and some text exist, so an
            // empty item declares no font dependency.
            if (!string.IsNullOrEmpty(Font) && !string.IsNullOrEmpty(Text))
                yield return TimelineResource.FromFont(Font);
        }

        /// <summary>
        /// Write-only. When JSON containing LineHeight is deserialized, the value goes into
        /// LineHeight2.From, and it is never written back out.
        /// </summary>
        [Obsolete("旧プロジェクトファイル用")]
        public double LineHeight
        {
            set => LineHeight2.From = value;
        }

        /// <summary>
        /// Write-only like LineHeight; an incoming LetterSpacing value is stored in
        /// LetterSpacing2.From.
        /// </summary>
        [Obsolete("旧プロジェクトファイル用")]
        public double LetterSpacing
        {
            set => LetterSpacing2.From = value;
        }
    }
}
