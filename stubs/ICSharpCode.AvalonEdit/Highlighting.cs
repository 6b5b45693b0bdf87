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
    }

    public interface IHighlightingDefinitionReferenceResolver
    {
    }

    public sealed class HighlightingColor
    {
        public string? Name { get; set; }
        public Color? Foreground { get; set; }
        public Color? Background { get; set; }
        public FontWeight? FontWeight { get; set; }
    }

    internal sealed class XmlHighlightingDefinition(XshdSyntaxDefinition xshd) : IHighlightingDefinition
    {
        public string Name { get; } = xshd.Name ?? string.Empty;
        public override string ToString() => Name;
    }

    public class HighlightingManager : IHighlightingDefinitionReferenceResolver
    {
        private readonly Dictionary<string, IHighlightingDefinition> byName = new(StringComparer.OrdinalIgnoreCase);
        private readonly Lock locker = new();

        public static HighlightingManager Instance { get; } = new();

        public IHighlightingDefinition? GetDefinition(string name)
        {
            lock (locker) return name is null ? null : byName.GetValueOrDefault(name);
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
    }
}
