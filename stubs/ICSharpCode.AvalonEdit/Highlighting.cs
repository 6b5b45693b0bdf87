// Stand-in for AvalonEdit: highlighting definitions (ICSharpCode.AvalonEdit.Highlighting and .Highlighting.Xshd).
// Reads an .xshd file's name, extensions and named colors; this stand-in does not colour the text.
// Written from the project's callers; only the members they use.
using System.Windows.Media;
using System.Xml;
using System.Xml.Linq;
using ICSharpCode.AvalonEdit.Highlighting.Xshd;

namespace ICSharpCode.AvalonEdit.Highlighting
{
    public interface IHighlightingDefinition
    {
        string Name { get; }
        IEnumerable<HighlightingColor> NamedHighlightingColors { get; }
        HighlightingColor? GetNamedColor(string name);
    }

    public interface IHighlightingDefinitionReferenceResolver
    {
        IHighlightingDefinition? GetDefinition(string name);
    }

    public sealed class HighlightingColor
    {
        public string? Name { get; set; }
        public Color? Foreground { get; set; }
        public Color? Background { get; set; }
        public FontWeight? FontWeight { get; set; }
        public FontStyle? FontStyle { get; set; }
    }

    internal sealed class XmlHighlightingDefinition(XshdSyntaxDefinition xshd) : IHighlightingDefinition
    {
        private readonly Dictionary<string, HighlightingColor> colors = xshd.Colors.ToDictionary(
            c => c.Name ?? string.Empty,
            c => new HighlightingColor { Name = c.Name, Foreground = c.Foreground, Background = c.Background, FontWeight = c.FontWeight, FontStyle = c.FontStyle });
        public string Name { get; } = xshd.Name ?? string.Empty;
        public IEnumerable<HighlightingColor> NamedHighlightingColors => colors.Values;
        public HighlightingColor? GetNamedColor(string name) => colors.GetValueOrDefault(name);
        public override string ToString() => Name;
    }

    public class HighlightingManager : IHighlightingDefinitionReferenceResolver
    {
        private readonly Dictionary<string, IHighlightingDefinition> byName = new(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, IHighlightingDefinition> byExtension = new(StringComparer.OrdinalIgnoreCase);
        private readonly Lock locker = new();

        public static HighlightingManager Instance { get; } = new();

        public IReadOnlyCollection<IHighlightingDefinition> HighlightingDefinitions
        {
            get { lock (locker) return byName.Values.Distinct().ToList(); }
        }

        public IHighlightingDefinition? GetDefinition(string name)
        {
            lock (locker) return name is null ? null : byName.GetValueOrDefault(name);
        }

        public IHighlightingDefinition? GetDefinitionByExtension(string extension)
        {
            lock (locker) return byExtension.GetValueOrDefault(extension);
        }

        public void RegisterHighlighting(string name, string[]? extensions, IHighlightingDefinition highlighting)
        {
            ArgumentNullException.ThrowIfNull(highlighting);
            lock (locker)
            {
                if (name is not null) byName[name] = highlighting;
                foreach (var ext in extensions ?? []) byExtension[ext] = highlighting;
            }
        }
    }

    public static class HighlightingLoader
    {
        public static XshdSyntaxDefinition LoadXshd(XmlReader reader)
        {
            var root = XElement.Load(reader);
            var def = new XshdSyntaxDefinition
            {
                Name = (string?)root.Attribute("name"),
            };
            foreach (var ext in ((string?)root.Attribute("extensions") ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries))
                def.Extensions.Add(ext);
            foreach (var c in root.Descendants().Where(e => e.Name.LocalName == "Color"))
            {
                def.Colors.Add(new XshdColor
                {
                    Name = (string?)c.Attribute("name"),
                    Foreground = ParseColor((string?)c.Attribute("foreground")),
                    Background = ParseColor((string?)c.Attribute("background")),
                    FontWeight = (string?)c.Attribute("fontWeight") is { } w ? (FontWeight?)new FontWeightConverter().ConvertFromInvariantString(w) : null,
                    FontStyle = (string?)c.Attribute("fontStyle") is { } s ? (FontStyle?)new FontStyleConverter().ConvertFromInvariantString(s) : null,
                });
            }
            return def;
        }

        public static IHighlightingDefinition Load(XshdSyntaxDefinition syntaxDefinition, IHighlightingDefinitionReferenceResolver? resolver)
        {
            ArgumentNullException.ThrowIfNull(syntaxDefinition);
            return new XmlHighlightingDefinition(syntaxDefinition);
        }

        public static IHighlightingDefinition Load(XmlReader reader, IHighlightingDefinitionReferenceResolver? resolver)
            => Load(LoadXshd(reader), resolver);

        private static Color? ParseColor(string? text)
            => string.IsNullOrEmpty(text) ? null : (Color)ColorConverter.ConvertFromString(text);
    }
}

namespace ICSharpCode.AvalonEdit.Highlighting.Xshd
{
    public sealed class XshdSyntaxDefinition
    {
        public string? Name { get; set; }
        public IList<string> Extensions { get; } = new List<string>();
        public IList<XshdColor> Colors { get; } = new List<XshdColor>();
    }

    public sealed class XshdColor
    {
        public string? Name { get; set; }
        public Color? Foreground { get; set; }
        public Color? Background { get; set; }
        public FontWeight? FontWeight { get; set; }
        public FontStyle? FontStyle { get; set; }
    }
}
