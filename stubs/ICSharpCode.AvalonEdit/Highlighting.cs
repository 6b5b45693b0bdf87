// Stand-in for AvalonEdit: highlighting definitions (ICSharpCode.AvalonEdit.Highlighting and .Highlighting.Xshd).
// Reads an .xshd file's name; this stand-in does not colour the text.
// Written from the project's callers; only the members they use.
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

    internal sealed class XmlHighlightingDefinition(XshdSyntaxDefinition xshd) : IHighlightingDefinition
    {
        public string Name { get; } = xshd.Name ?? string.Empty;
        public override string ToString() => Name;
    }

    public class HighlightingManager : IHighlightingDefinitionReferenceResolver
    {
        /// <summary>
        /// Nothing adds to this map, so GetDefinition gives null for every name, where AvalonEdit's
        /// instance already holds its built-in definitions such as C# and XML.
        /// </summary>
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
            return def;
        }

        public static IHighlightingDefinition Load(XshdSyntaxDefinition syntaxDefinition, IHighlightingDefinitionReferenceResolver? resolver)
        {
            ArgumentNullException.ThrowIfNull(syntaxDefinition);
            return new XmlHighlightingDefinition(syntaxDefinition);
        }

        public static IHighlightingDefinition Load(XmlReader reader, IHighlightingDefinitionReferenceResolver? resolver)
            => Load(LoadXshd(reader), resolver);
    }
}

namespace ICSharpCode.AvalonEdit.Highlighting.Xshd
{
    public sealed class XshdSyntaxDefinition
    {
        public string? Name { get; set; }
    }
}
