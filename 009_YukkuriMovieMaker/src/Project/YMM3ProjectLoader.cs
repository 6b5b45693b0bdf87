/*
 * Reads project files in the YMM3 XML layout and turns their character settings into Character
 * objects and each character's additional items into ItemTemplate objects. IsYMM3Project checks
 * only the first two text lines. LoadCharacters then loads the whole document, builds a VideoInfo
 * and frame rate, and hands each CharacterSetting element to ParseCharacter and each CommonItem
 * child to ParseIItem. The item parsers share two ParseFrom extensions: one copies timeline
 * position and length, converting milliseconds to frames at the project fps, and the other fills
 * an Animation from a value, an optional second value and an animation type. Missing or unparsable
 * elements fall back to fixed defaults through ParseOrNull, while unknown item types and voice
 * APIs throw NotSupportedException.
 */
using System.IO;
using System.Windows.Media;
using System.Xml.Linq;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Brush;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Project.Effects;
using YukkuriMovieMaker.Project.Items;
using Style = YukkuriMovieMaker.Project.Items.Style;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.Shape;
using YukkuriMovieMaker.Voice;

namespace YukkuriMovieMaker.Project;

static class YMM3ProjectLoader
{
    /// <summary>
    /// Namespace of the xsi:type attribute. ParseIItem reads that attribute to learn which kind of
    /// item a CommonItem element holds.
    /// </summary>
    static readonly XNamespace xsi = XNamespace.Get("http://www.w3.org/2001/XMLSchema-instance");
    /// <summary>
    /// Compares the first two lines exactly, character for character, with the XML declaration and
    /// root tag of a YMM3 project. A file with fewer than two lines returns false without reading
    /// further. A missing or unreadable file makes the FileStream constructor throw rather than
    /// return false.
    /// </summary>
    public static bool IsYMM3Project(string path)
    {
        // ヘッダファイルだけ確認
        using var fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
        using var reader = new StreamReader(fs);
        if (reader.EndOfStream) return false;
        var line1 = reader.ReadLine();
        // Reached after one line has been read. If the file has only that one line, there is no
        // root tag to compare, so the file is rejected.
        if (reader.EndOfStream) return false;
        var line2 = reader.ReadLine();
        return line1 == "<?xml version=\"1.0\"?>" &&
            line2 == "<YukkuriMovieMakerProject xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">";
    }

    /// <summary>
    /// Returns the characters as an eager list, or null when UsedCharacters is absent. The item
    /// templates are returned as a deferred query, so their items are parsed and any
    /// NotSupportedException from ParseIItem is raised only when the caller enumerates them.
    /// </summary>
    public static (IEnumerable<Character>? characters, IEnumerable<ItemTemplate>? itemTemplates) LoadCharacters(string path)
    {
        var element = XDocument.Load(path).Element("YukkuriMovieMakerProject")!;
        // Each size and rate falls back to its default when its element is missing, empty or not
        // an integer. For example, a missing FPS gives 30 frames per second.
        var width = element.Element("Width")?.ParseOrNull<int>(int.TryParse) ?? 1920;
        var height = element.Element("Height")?.ParseOrNull<int>(int.TryParse) ?? 1080;
        // This fps value is also passed to every ParseIItem call below, so all item times in
        // milliseconds become frames at the project's own rate.
        var fps = element.Element("FPS")?.ParseOrNull<int>(int.TryParse) ?? 30;
        var hz = element.Element("Hz")?.ParseOrNull<int>(int.TryParse) ?? 48000;
        var info = new VideoInfo
        {
            Width = width,
            Height = height,
            FPS = fps,
            Hz = hz,
        };

        // キャラクター毎のアイテムテンプレート
        var foregroundTemplates = element.Element("UsedCharacters")
            ?.Elements("CharacterSetting")
            .Select(x =>
            {
                // Every template is put in group 0 by casting that number to ItemTemplateGroup.
                var groupId = 0;
                var templateName = $"{x.Element("Name")?.Value ?? "名無し"}の追加アイテム（前）";
                // Only CommonItem elements whose IsShownOver parses as true go into the front
                // template. This is the same test ParseCharacter uses to set
                // AdditionalForegroundTemplateName.
                var items = x.Element("AdditionalItems")
                    ?.Elements("CommonItem")
                    .Where(element => element.Element("IsShownOver")?.ParseOrNull<bool>(bool.TryParse) ?? false)
                    .Select(e => ParseIItem(e, fps));
                // The template is built over the lazy items sequence. The Where below enumerates
                // it through Items.Any(), and characters whose front list is empty produce no
                // template.
                return new ItemTemplate(
                    (ItemTemplateGroup)groupId,
                    templateName,
                    items,
                    info);
            })
            .Where(x => x.Items.Any());

        // キャラクター毎のアイテムテンプレート
        var backgroundTemplates = element.Element("UsedCharacters")
            ?.Elements("CharacterSetting")
            ?.Select(x =>
            {
                var groupId = 0;
                var templateName = $"{x.Element("Name")?.Value ?? "名無し"}の追加アイテム（後）";
                // The negated test sends items with IsShownOver false, missing or unparsable into
                // the back template. Each CommonItem therefore lands in exactly one of the two
                // templates.
                var items = x.Element("AdditionalItems")
                    ?.Elements("CommonItem")
                    .Where(element => !(element.Element("IsShownOver")?.ParseOrNull<bool>(bool.TryParse) ?? false))
                    .Select(e => ParseIItem(e, fps));
                return new ItemTemplate(
                    (ItemTemplateGroup)groupId,
                    templateName,
                    items,
                    info);
            })
            .Where(x => x.Items.Any());

        // Lists every front template first, then every back template, in character order within
        // each group.
        var itemTemplates = new[] { foregroundTemplates, backgroundTemplates }.SelectMany(x => x);

        // ToList forces every character to be parsed here. An unsupported voice API therefore
        // throws from this call, not later during enumeration.
        var characters = element.Element("UsedCharacters")
        ?.Elements("CharacterSetting")
        .Select(x => ParseCharacter(x))
        .ToList();
        return (characters, itemTemplates);
    }

    /// <summary>
    /// Has the shape of int.TryParse, bool.TryParse, double.TryParse and Enum.TryParse, so each can
    /// be passed as a method group.
    /// </summary>
    delegate bool TryParseHandler<T>(string? value, out T result);

    /// <summary>
    /// Returns null both for an empty element and for text the handler rejects. Callers can
    /// therefore use ?? to apply one default for missing, empty and malformed values alike.
    /// </summary>
    static T? ParseOrNull<T>(this XElement element, TryParseHandler<T> handler) where T : struct
    {
        var str = element.Value;
        // Only an empty value is filtered here. Whitespace-only text still reaches the handler,
        // which decides whether it parses.
        if (!string.IsNullOrEmpty(str))
        {
            if (handler(str, out var result))
            {
                return result;
            }
            else
            {
                return null;
            }
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Chooses the parser from the xsi:type attribute. A missing attribute, or any type other than
    /// the three listed, throws NotSupportedException.
    /// </summary>
    static IItem ParseIItem(this XElement element, int fps)
    {
        return (element.Attribute(xsi + "type")?.Value) switch
        {
            "JimakuItem" => ParseTextItem(element, fps),
            "ImageItem" => ParseImageItem(element, fps),
            "ShapeItem" => ParseShapeItem(element, fps),
            _ => throw new NotSupportedException(),
        };
    }

    static TextItem ParseTextItem(this XElement element, int fps)
    {
        // Timeline fields are read from the item element itself. All text and look settings come
        // from its JimakuSetting child, and a missing child gives every default below.
        var item = new TextItem();
        item.ParseFrom(element, fps);

        item.IsAlwaysOnTop = element.Element("IsShownOver")?.ParseOrNull<bool>(bool.TryParse) ?? false;
        item.Text = element.Element("Text")?.Value;
        var jimakuElement = element.Element("JimakuSetting");
        item.X.ParseFrom(jimakuElement, "DrawX", anmName: "DrawAnm");
        item.Y.ParseFrom(jimakuElement, "DrawY", anmName: "DrawAnm");
        // Zoom and Opacity are stored as fractions with a default of 1, and the converter scales
        // them to percent. For example, 0.8 becomes 80 and a missing value becomes 100.
        item.Zoom.ParseFrom(jimakuElement, "Zoom", 1, x => x * 100);
        item.Opacity.ParseFrom(jimakuElement, "Opacity", 1, x => x * 100);
        item.Rotation.ParseFrom(jimakuElement, "RotationAngle");
        item.FadeIn = jimakuElement?.Element("FadeIn")?.ParseOrNull<double>(double.TryParse) ?? 0;
        item.FadeOut = jimakuElement?.Element("FadeOut")?.ParseOrNull<double>(double.TryParse) ?? 0;
        item.Font = jimakuElement?.Element("Font")?.Value ?? Texts.DefaultFont;
        // The font size and StyleColor must be set before the style switch, because the soft
        // shadow outlines take their color from StyleColor and their thickness and blur from the
        // font size.
        item.FontSize.Values.First().Value = jimakuElement?.Element("Size")?.ParseOrNull<int>(int.TryParse) ?? 34;
        item.BasePoint = jimakuElement?.Element("PosBase")?.ParseOrNull<BasePoint>(Enum.TryParse) ?? BasePoint.CenterCenter;
        item.FontColor = jimakuElement?.Element("TextColor")?.ParseColorOrNull() ?? Colors.White;
        item.StyleColor = jimakuElement?.Element("StyleColor")?.ParseColorOrNull() ?? Colors.Black;
        item.Bold = jimakuElement?.Element("IsBold")?.ParseOrNull<bool>(bool.TryParse) ?? false;
        item.Italic = jimakuElement?.Element("IsItalic")?.ParseOrNull<bool>(bool.TryParse) ?? false;
        switch (jimakuElement?.Element("Style")?.Value ?? "Normal")
        {
            // A soft shadow is rebuilt as Normal style plus an outline effect. At the default size
            // 34 this case gives a stroke of 34 × 0.07 = 2.38 and a blur of 3.4.
            case "SoftShadowDark":
                {
                    // ソフトシャドウ（黒）
                    item.Style = Style.Normal;
                    var outline = new OutlineEffect();
                    // The stroke color is applied only when the outline's brush is a solid color
                    // brush. Otherwise the outline keeps its own brush.
                    if (outline.StrokeBrush.Parameter is SolidColorBrushParameter strokeBrush)
                        strokeBrush.Color = item.StyleColor;
                    outline.StrokeThickness.Values.First().Value = item.FontSize.Values.First().Value * 0.07;
                    outline.Blur.Values.First().Value = item.FontSize.Values.First().Value * 0.1;
                    // Add gives back the collection to store, so its result is assigned back to
                    // VideoEffects.
                    item.VideoEffects = item.VideoEffects.Add(outline);
                }
                break;
            case "SoftShadow":
                {
                    // ソフトシャドウ
                    item.Style = Style.Normal;
                    var outline = new OutlineEffect();
                    if (outline.StrokeBrush.Parameter is SolidColorBrushParameter strokeBrush)
                        strokeBrush.Color = item.StyleColor;
                    outline.StrokeThickness.Values.First().Value = item.FontSize.Values.First().Value * 0.04;
                    outline.Blur.Values.First().Value = item.FontSize.Values.First().Value * 0.1;
                    item.VideoEffects = item.VideoEffects.Add(outline);
                }
                break;
            case "SoftShadowLight":
                {
                    // ソフトシャドウ（白）
                    item.Style = Style.Normal;
                    var outline = new OutlineEffect();
                    if (outline.StrokeBrush.Parameter is SolidColorBrushParameter strokeBrush)
                        strokeBrush.Color = item.StyleColor;
                    outline.StrokeThickness.Values.First().Value = item.FontSize.Values.First().Value * 0.03;
                    outline.Blur.Values.First().Value = item.FontSize.Values.First().Value * 0.05;
                    item.VideoEffects = item.VideoEffects.Add(outline);
                }
                break;
            default:
                // Other names are matched against the Style enum. When parsing fails, item.Style
                // is left as the TextItem constructor set it.
                if (Enum.TryParse<Style>(jimakuElement?.Element("Style")?.Value ?? "Normal", out var style))
                {
                    item.Style = style;
                }
                break;
        }
        item.LetterSpacing2.Values.First().Value = jimakuElement?.Element("Spacing_x")?.ParseOrNull<double>(double.TryParse) ?? 0;
        // Spacing_y as a percent of the font size plus 100, e.g. 17 at size 34 gives 150. A size of
        // zero gives NaN.
        item.LineHeight2.Values.First().Value = (jimakuElement?.Element("Spacing_y")?.ParseOrNull<double>(double.TryParse) ?? 0) * 100 / item.FontSize.Values.First().Value + 100;
        // Any value other than None adds a zoom effect that only shrinks. A value that matches
        // none of the three cases still adds the effect, with its target left at the effect's
        // default.
        var autoResize = jimakuElement?.Element("AutoResize")?.Value ?? "None";
        if (autoResize != "None")
        {
            var automaticZoom = new AutomaticZoomEffect() { AutomaticZoomMode = AutomaticZoomMode.DownOnly };
            switch (autoResize)
            {
                case "Both":
                    automaticZoom.AutomaticZoomTarget = AutomaticZoomTarget.WidthHeight;
                    break;
                case "WidthOnly":
                    automaticZoom.AutomaticZoomTarget = AutomaticZoomTarget.WidthOnly;
                    break;
                case "HeightOnly":
                    automaticZoom.AutomaticZoomTarget = AutomaticZoomTarget.HeightOnly;
                    break;
            }
            item.VideoEffects = item.VideoEffects.Add(automaticZoom);
        }
        return item;
    }

    /// <summary>
    /// Image settings sit directly on the item element, not in a nested setting element as they do
    /// for text.
    /// </summary>
    static ImageItem ParseImageItem(this XElement element, int fps)
    {
        var item = new ImageItem();
        item.ParseFrom(element, fps);
        item.IsAlwaysOnTop = element.Element("IsShownOver")?.ParseOrNull<bool>(bool.TryParse) ?? false;
        item.X.ParseFrom(element, "DrawX", anmName: "DrawAnm");
        item.Y.ParseFrom(element, "DrawY", anmName: "DrawAnm");
        item.Zoom.ParseFrom(element, "Zoom", 1, x => x * 100);
        item.Opacity.ParseFrom(element, "Opacity", 1, x => x * 100);
        item.Rotation.ParseFrom(element, "RotationAngle");
        item.FadeIn = element.Element("FadeIn")?.ParseOrNull<double>(double.TryParse) ?? 0;
        item.FadeOut = element.Element("FadeOut")?.ParseOrNull<double>(double.TryParse) ?? 0;
        item.IsInverted = element.Element("IsReversed")?.ParseOrNull<bool>(bool.TryParse) ?? false;
        item.FilePath = element.Element("FilePath")?.Value;
        return item;
    }

    static ShapeItem ParseShapeItem(this XElement element, int fps)
    {
        var item = new ShapeItem();
        item.ParseFrom(element, fps);

        item.IsAlwaysOnTop = element.Element("IsShownOver")?.ParseOrNull<bool>(bool.TryParse) ?? false;
        item.X.ParseFrom(element, "DrawX", anmName: "DrawAnm");
        item.Y.ParseFrom(element, "DrawY", anmName: "DrawAnm");
        item.Opacity.ParseFrom(element, "Opacity", 1, x => x * 100);
        item.Rotation.ParseFrom(element, "RotationAngle");
        item.FadeIn = element.Element("FadeIn")?.ParseOrNull<double>(double.TryParse) ?? 0;
        item.FadeOut = element.Element("FadeOut")?.ParseOrNull<double>(double.TryParse) ?? 0;
        // A missing or unknown ShapeType becomes Quadrilateral. It is then mapped to the plugin
        // type, whose plugin creates a fresh shape parameter.
        item.ShapeType2 = (element.Element("ShapeType")?.ParseOrNull<ShapeType>(Enum.TryParse) ?? ShapeType.Quadrilateral).ToPluginType();
        item.ShapeParameter = ShapeFactory.GetPlugin(item.ShapeType2).CreateShapeParameter(null);
        // Both casts here throw InvalidCastException if the plugin returns a parameter, or a brush
        // parameter, of another type.
        var shapeParameter = (CommonShapeParameterBase)item.ShapeParameter;
        shapeParameter.Size.ParseFrom(element, "Size", 100);
        shapeParameter.AspectRate.ParseFrom(element, "Aspect");
        // Size and StrokeThickness are copied without a converter. Their defaults are 100 and 4000
        // when the element is missing.
        shapeParameter.StrokeThickness.ParseFrom(element, "StrokeThickness", 4000);
        var brush = (SolidColorBrushParameter)shapeParameter.Brush.Parameter;
        // The color from the Stroke element is written to the shape's brush, with white as the
        // fallback.
        brush.Color = element.Element("Stroke")?.ParseColorOrNull() ?? Colors.White;

        return item;
    }

    /// <summary>
    /// Fills a Character from one CharacterSetting element. The voice comes first, then the caption
    /// settings from JimakuItemSetting, then the tachie settings from COBaseSetting, and finally
    /// the names of the additional item templates.
    /// </summary>
    static Character ParseCharacter(this XElement element)
    {
        // Voice falls back to the first registered voice, so First throws when VoiceFactory.Voices
        // is empty.
        var newChar = new Character
        {
            Name = element.Element("Name")?.Value ?? Texts.AnonymousCharacterName,
            Layer = element.Element("Layer")?.ParseOrNull<int>(int.TryParse) ?? 0,
            Color = element.Element("FootColor")?.ParseColorOrNull() ?? Color.FromRgb(213, 0, 0),
            Voice = element.Element("Voice")?.ParseVoiceDescription() ?? VoiceFactory.Voices.First(),
        };

        var voiceSpd = element.Element("Speed")?.ParseOrNull<int>(int.TryParse) ?? 100;
        // The voice parameter can only be created after Voice is set above, because it comes from
        // that voice's speaker.
        newChar.VoiceParameter = newChar.Voice.Speaker.CreateVoiceParameter();
        // Speed is copied only for these two parameter types. For any other parameter type the
        // value read from Speed is dropped.
        switch (newChar.VoiceParameter)
        {
            case VoiceParameter parameter:
                parameter.Speed = voiceSpd;
                break;
            case SAPIVoiceParameter parameter:
                parameter.Speed = voiceSpd;
                break;
        }
        // MigrateParameter runs after the speed is written, so the speaker receives the parameter
        // with that speed already applied.
        newChar.VoiceParameter = newChar.Voice.Speaker.MigrateParameter(newChar.VoiceParameter);

        var voiceRate = element.Element("Rate")?.ParseOrNull<int>(int.TryParse) ?? 100;
        newChar.PlaybackRate = voiceRate;

        var voicePan = element.Element("Pan")?.ParseOrNull<double>(double.TryParse) ?? 0;
        newChar.Pan.Values.First().Value = voicePan;

        var voiceFadeIn = element.Element("FadeIn")?.ParseOrNull<double>(double.TryParse) ?? 0;
        newChar.VoiceFadeIn = voiceFadeIn;

        var voiceFadeOut = element.Element("FadeOut")?.ParseOrNull<double>(double.TryParse) ?? 0;
        newChar.VoiceFadeOut = voiceFadeOut;

        // A missing Volume gives 50, written to the first key of the Volume animation.
        var volume = element.Element("Volume")?.ParseOrNull<double>(double.TryParse) ?? 50;
        newChar.Volume.Values.First().Value = volume;

        var customVoicePath = element.Element("CustomVoicePath")?.Value;
        // Both kinds of path turn on the custom voice with subdirectories. A rooted path is taken
        // as the directory, and any other path is kept as a file name.
        if (!string.IsNullOrEmpty(customVoicePath))
        {
            newChar.CustomVoiceIsEnabled = true;
            newChar.CustomVoiceIncludeSubdirectories = true;
            if (Path.IsPathRooted(customVoicePath))
            {
                newChar.CustomVoiceDirectory = customVoicePath;
            }
            else
            {
                newChar.CustomVoiceFileName = customVoicePath;
            }
        }

        // The caption settings use the same rules as ParseTextItem but write to the character's
        // caption properties and JimakuVideoEffects. FontSize and StyleColor are set before the
        // style switch for the same reason.
        var jimakuElement = element.Element("JimakuItemSetting");
        newChar.X.ParseFrom(jimakuElement, "DrawX", anmName: "DrawAnm");
        newChar.Y.ParseFrom(jimakuElement, "DrawY", anmName: "DrawAnm");
        newChar.Zoom.ParseFrom(jimakuElement, "Zoom", 1, x => x * 100);
        newChar.Opacity.ParseFrom(jimakuElement, "Opacity", 1, x => x * 100);
        newChar.Rotation.ParseFrom(jimakuElement, "RotationAngle");
        newChar.JimakuFadeIn = jimakuElement?.Element("FadeIn")?.ParseOrNull<double>(double.TryParse) ?? 0;
        newChar.JimakuFadeOut = jimakuElement?.Element("FadeOut")?.ParseOrNull<double>(double.TryParse) ?? 0;
        newChar.Font = jimakuElement?.Element("Font")?.Value ?? Texts.DefaultFont;
        newChar.FontSize.Values.First().Value = jimakuElement?.Element("Size")?.ParseOrNull<int>(int.TryParse) ?? 34;
        newChar.BasePoint = jimakuElement?.Element("PosBase")?.ParseOrNull<BasePoint>(Enum.TryParse) ?? BasePoint.CenterCenter;
        newChar.FontColor = jimakuElement?.Element("TextColor")?.ParseColorOrNull() ?? Colors.White;
        newChar.StyleColor = jimakuElement?.Element("StyleColor")?.ParseColorOrNull() ?? Colors.Black;
        newChar.Bold = jimakuElement?.Element("IsBold")?.ParseOrNull<bool>(bool.TryParse) ?? false;
        newChar.Italic = jimakuElement?.Element("IsItalic")?.ParseOrNull<bool>(bool.TryParse) ?? false;
        switch (jimakuElement?.Element("Style")?.Value ?? "Normal")
        {
            case "SoftShadowDark":
                {
                    // ソフトシャドウ（黒）
                    newChar.Style = Style.Normal;
                    var outline = new OutlineEffect();
                    if (outline.StrokeBrush.Parameter is SolidColorBrushParameter strokeBrush)
                        strokeBrush.Color = newChar.StyleColor;
                    outline.StrokeThickness.Values.First().Value = newChar.FontSize.Values.First().Value * 0.07;
                    outline.Blur.Values.First().Value = newChar.FontSize.Values.First().Value * 0.1;
                    newChar.JimakuVideoEffects = newChar.JimakuVideoEffects.Add(outline);
                }
                break;
            case "SoftShadow":
                {
                    // ソフトシャドウ
                    newChar.Style = Style.Normal;
                    var outline = new OutlineEffect();
                    if (outline.StrokeBrush.Parameter is SolidColorBrushParameter strokeBrush)
                        strokeBrush.Color = newChar.StyleColor;
                    outline.StrokeThickness.Values.First().Value = newChar.FontSize.Values.First().Value * 0.04;
                    outline.Blur.Values.First().Value = newChar.FontSize.Values.First().Value * 0.1;
                    newChar.JimakuVideoEffects = newChar.JimakuVideoEffects.Add(outline);
                }
                break;
            case "SoftShadowLight":
                {
                    // ソフトシャドウ（白）
                    newChar.Style = Style.Normal;
                    var outline = new OutlineEffect();
                    if (outline.StrokeBrush.Parameter is SolidColorBrushParameter strokeBrush)
                        strokeBrush.Color = newChar.StyleColor;
                    outline.StrokeThickness.Values.First().Value = newChar.FontSize.Values.First().Value * 0.03;
                    outline.Blur.Values.First().Value = newChar.FontSize.Values.First().Value * 0.05;
                    newChar.JimakuVideoEffects = newChar.JimakuVideoEffects.Add(outline);
                }
                break;
            default:
                if (Enum.TryParse<Style>(jimakuElement?.Element("Style")?.Value ?? "Normal", out var style))
                {
                    newChar.Style = style;
                }
                break;
        }
        newChar.LetterSpacing2.Values.First().Value = jimakuElement?.Element("Spacing_x")?.ParseOrNull<double>(double.TryParse) ?? 0;
        // A Spacing_y is turned into a line height percent of the font size plus 100, e.g.
        // Spacing_y 17 at size 34 gives 17 * 100 / 34 + 100 = 150. A size of zero gives 0 / 0,
        // which is NaN.
        newChar.LineHeight2.Values.First().Value = (jimakuElement?.Element("Spacing_y")?.ParseOrNull<double>(double.TryParse) ?? 0) * 100 / newChar.FontSize.Values.First().Value + 100;
        var autoResize = jimakuElement?.Element("AutoResize")?.Value ?? "None";
        if (autoResize != "None")
        {
            var automaticZoom = new AutomaticZoomEffect() { AutomaticZoomMode = AutomaticZoomMode.DownOnly };
            switch (autoResize)
            {
                case "Both":
                    automaticZoom.AutomaticZoomTarget = AutomaticZoomTarget.WidthHeight;
                    break;
                case "WidthOnly":
                    automaticZoom.AutomaticZoomTarget = AutomaticZoomTarget.WidthOnly;
                    break;
                case "HeightOnly":
                    automaticZoom.AutomaticZoomTarget = AutomaticZoomTarget.HeightOnly;
                    break;
            }
            newChar.JimakuVideoEffects = newChar.JimakuVideoEffects.Add(automaticZoom);
        }

        // Tachie values read their animation type from an element named Draw. Their Zoom and
        // Opacity default to 0 rather than 1, so a missing Zoom gives 0, not 100.
        var tachieElement = element?.Element("COBaseSetting");
        newChar.TachieX.ParseFrom(tachieElement, "DrawX", anmName: "Draw");
        newChar.TachieY.ParseFrom(tachieElement, "DrawY", anmName: "Draw");
        newChar.TachieZoom.ParseFrom(tachieElement, "Zoom", 0, x => x * 100);
        newChar.TachieOpacity.ParseFrom(tachieElement, "Opacity", 0, x => x * 100);
        newChar.TachieRotation.ParseFrom(tachieElement, "RotationAngle");
        newChar.TachieIsInverted = element.Element("IsReversed")?.ParseOrNull<bool>(bool.TryParse) ?? false;

        // The same IsShownOver split used by LoadCharacters decides which template names are set.
        // A character can get both names, one, or none when it has no AdditionalItems.
        if (element.Element("AdditionalItems")?
            .Elements("CommonItem")
            .Any(x => x.Element("IsShownOver")?.ParseOrNull<bool>(bool.TryParse) ?? false) == true)
        {
            newChar.AdditionalForegroundTemplateName = string.Format(Texts.AdditionalItemOfXXXFront, newChar.Name);
        }

        if (element.Element("AdditionalItems")?
            .Elements("CommonItem")
            .Any(x => (x.Element("IsShownOver")?.ParseOrNull<bool>(bool.TryParse) ?? false) == false) == true)
        {
            newChar.AdditionalBackgroundTemplateName = string.Format(Texts.AdditionalItemOfXXXBack, newChar.Name);
        }

        return newChar;
    }

    /// <summary>
    /// All three channels must be present and parse as bytes from 0 to 255. Otherwise the result is
    /// null and the caller's default color applies. For example, R=300 fails byte.TryParse. The
    /// color built is fully opaque.
    /// </summary>
    static Color? ParseColorOrNull(this XElement element)
    {
        var r = element.Element("R")?.ParseOrNull<byte>(byte.TryParse);
        var g = element.Element("G")?.ParseOrNull<byte>(byte.TryParse);
        var b = element.Element("B")?.ParseOrNull<byte>(byte.TryParse);
        if (r != null && g != null && b != null)
        {
            return Color.FromRgb(r.Value, g.Value, b.Value);
        }
        else
        {
            return null;
        }
    }

    static VoiceDescription ParseVoiceDescription(this XElement element)
    {
        var api = element.Element("API")?.Value;
        var arg = element.Element("Arg")?.Value;
        // A missing API or Arg replaces both values with the Aq1 default pair, even when one of
        // the two was present.
        if (string.IsNullOrEmpty(api) || string.IsNullOrEmpty(arg))
        {
            api = "Aq1";
            arg = "女性1";
        }
        // Aq1 preset names are mapped to the short speaker ids listed. A name not in the table is
        // passed through unchanged.
        if (api == "Aq1")
        {
            api = "AquesTalk";
            arg = arg switch
            {
                "女性1" => "f1",
                "女性2" => "f2",
                "男性1" => "m2",
                "男性2" => "m1",
                "中性" => "imd1",
                "機械1" => "jgr",
                "機械2" => "dvd",
                "ロボット" => "r1",
                _ => arg,
            };
        }
        else if (api == "Aq2")
        {
            // Aq2 only renames the API and keeps Arg as it is. SAPI5 is looked up with both values
            // unchanged.
            api = "AquesTalk2";
        }
        else if (api == "SAPI5")
        {
            return VoiceFactory.FindVoiceDescription(api, arg);
        }
        else
        {
            // Any other API makes ParseCharacter, and with it LoadCharacters, throw.
            throw new NotSupportedException();
        }
        return VoiceFactory.FindVoiceDescription(api, arg);
    }

    /// <summary>
    /// The second value is read from name2 or from name + "2", and the animation type from anmName
    /// or from name + "Anm". For example, Zoom 0.5 and Zoom2 1.5 with the ×100 converter give the
    /// keys 50 and 150.
    /// </summary>
    static void ParseFrom(this Animation animation, XElement? element, string name, double defaultValue = 0, Func<double, double>? converter = null, string? name2 = null, string? anmName = null)
    {
        converter ??= x => x;
        // A null element, or a missing or unparsable value, yields defaultValue. The converter is
        // still applied to that default, so a Zoom default of 1 becomes 100.
        var value = element?.Element(name)?.ParseOrNull<double>(double.TryParse) ?? defaultValue;
        var value2 = element?.Element(name2 ?? name + "2")?.ParseOrNull<double>(double.TryParse) ?? null;
        var anm = element?.Element(anmName ?? name + "Anm")?.ParseOrNull<AnimationType>(Enum.TryParse) ?? default(AnimationType);
        animation.Values.First().Value = converter(value);
        // A second key is added only when the second element parses. This assumes the animation
        // starts with a single key.
        if (value2 != null)
        {
            animation.Values.Add(new AnimationValue(converter((double)value2)));
        }
        // A missing or unparsable type sets default(AnimationType).
        animation.AnimationType = anm;
    }

    static void ParseFrom(this IItem item, XElement? element, int fps)
    {
        var time = TimeSpan.FromMilliseconds(element.Element("DoubleTimelineX")?.ParseOrNull<double>(double.TryParse) ?? 0);
        var layer = element.Element("TimelineY")?.ParseOrNull<int>(int.TryParse) ?? 0;
        var offset = TimeSpan.FromMilliseconds(element.Element("DoubleItemOffset")?.ParseOrNull<double>(double.TryParse) ?? 0);
        // The length is the end position minus the content offset, both in milliseconds. For
        // example, an offset of 1000 and an end of 3000 give 2 seconds, which is converted to
        // frames with fps below.
        var length = TimeSpan.FromMilliseconds(element.Element("DoubleItemEnd")?.ParseOrNull<double>(double.TryParse) ?? 0) - offset;
        // SpeedRate is a fraction scaled to percent. For example, 1.5 becomes 150, and a missing
        // value becomes 100.
        var rate = (element.Element("SpeedRate")?.ParseOrNull<double>(double.TryParse) ?? 1) * 100;
        var isMuted = element.Element("IsMuted")?.ParseOrNull<bool>(bool.TryParse) ?? false;
        var isLocked = element.Element("IsLocked")?.ParseOrNull<bool>(bool.TryParse) ?? false;
        item.Frame = FrameTime.TimeToFrame(time, fps);
        item.Layer = layer;
        item.ContentOffset = offset;
        item.Length = FrameTime.TimeToFrame(length, fps);
        item.PlaybackRate = rate;
        // A muted item is carried over as a hidden item.
        item.IsHidden = isMuted;
        item.IsLocked = isLocked;
    }
}
