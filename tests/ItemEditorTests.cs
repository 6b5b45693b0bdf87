/*
 * Checks, by reading assembly metadata only, that every property the property editor lists for the
 * named item types has an editor. PropertiesWithoutEditor opens both DLLs, maps each type's simple
 * name to its base type's name, then walks the target type's properties and decodes their
 * attribute blobs. NameOf turns attribute constructor handles into type names, and
 * ReadNamedArgument decodes one named argument. The theory expects an empty result for each type.
 */
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using Xunit;

namespace YukkuriMovieMaker.Tests;

/// <summary>Item editor: which properties PropertiesEditor can show for an item type.</summary>
public class ItemEditorTests
{
    /// <summary>
    /// PropertiesEditor lists each property with a Display attribute and skips those with neither
    /// a property-editor attribute nor AutoGenerateField (which expands the value into its own
    /// properties). Read from the metadata: the items hold WPF values and cannot be loaded here.
    /// </summary>
    static string[] PropertiesWithoutEditor(string typeName)
    {
        // Order matters: index 1 is the only assembly searched for the type under test, while both
        // feed the base-type map.
        var readers = new[] { "YukkuriMovieMaker.Plugin.dll", "YukkuriMovieMaker.dll" }
            .Select(f => new PEReader(File.OpenRead(Path.Combine(AppContext.BaseDirectory, f)), PEStreamOptions.PrefetchEntireImage))
            .ToArray();
        try
        {
            // Keys are simple names with no namespace, and TryAdd keeps the first entry seen, so a
            // name defined in both assemblies takes the base from the first reader.
            var bases = new Dictionary<string, string?>();
            foreach (var md in readers.Select(r => r.GetMetadataReader()))
                foreach (var t in md.TypeDefinitions.Select(md.GetTypeDefinition))
                    bases.TryAdd(md.GetString(t.Name), t.BaseType.IsNil ? null : NameOf(md, t.BaseType));
            // Climbs the base chain by name until it reaches PropertyEditorAttribute. The b !=
            // name check stops endless recursion when a base shares its type's simple name. A name
            // found in neither assembly ends the walk as false.
            bool IsEditor(string? name) => name is "PropertyEditorAttribute" || (name is not null && bases.TryGetValue(name, out var b) && b != name && IsEditor(b));

            var app = readers[1].GetMetadataReader();
            // Single throws if the type name is absent from this assembly or appears in it twice.
            var type = app.TypeDefinitions.Select(app.GetTypeDefinition).Single(t => app.GetString(t.Name) == typeName);
            var missing = new List<string>();
            foreach (var property in type.GetProperties().Select(app.GetPropertyDefinition))
            {
                var attributes = property.GetCustomAttributes().Select(app.GetCustomAttribute).ToArray();
                var display = attributes.Where(a => NameOf(app, a.Constructor) == "DisplayAttribute").ToArray();
                // A property with no Display attribute is not listed, so it needs no editor.
                if (display.Length == 0)
                    continue;
                // The blob starts with the prolog 0x0001, and the UInt16 read straight after it is
                // taken as the named-argument count, which holds only when the constructor has no
                // fixed arguments. For Display(Name = "x", AutoGenerateField = true), the count is
                // 2 and the second argument matches.
                var expands = display.Any(a => app.GetBlobReader(a.Value) is var blob && blob.ReadUInt16() == 1
                    && Enumerable.Range(0, blob.ReadUInt16()).Any(_ => ReadNamedArgument(ref blob) is ("AutoGenerateField", true)));
                // IsEditor checks each attribute's own type and its bases, so attributes derived
                // from PropertyEditorAttribute count.
                if (!expands && !attributes.Any(a => IsEditor(NameOf(app, a.Constructor))))
                    missing.Add(app.GetString(property.Name));
            }
            return [.. missing];
        }
        finally
        {
            // Runs even when Single throws, so both readers are released.
            foreach (var r in readers) r.Dispose();
        }
    }

    /// <summary>
    /// Member references and method definitions (attribute constructors) resolve to their declaring
    /// type's simple name. Any other handle kind gives "", which matches no attribute name.
    /// </summary>
    static string NameOf(MetadataReader md, EntityHandle h) => h.Kind switch
    {
        HandleKind.TypeReference => md.GetString(md.GetTypeReference((TypeReferenceHandle)h).Name),
        HandleKind.TypeDefinition => md.GetString(md.GetTypeDefinition((TypeDefinitionHandle)h).Name),
        HandleKind.MemberReference => NameOf(md, md.GetMemberReference((MemberReferenceHandle)h).Parent),
        HandleKind.MethodDefinition => NameOf(md, md.GetMethodDefinition((MethodDefinitionHandle)h).GetDeclaringType()),
        _ => "",
    };

    // DisplayAttribute's named arguments are strings, ints, bools and one Type (ResourceType).
    static (string, object?) ReadNamedArgument(ref BlobReader blob)
    {
        // This marker byte is skipped because fields and properties are read the same way here.
        blob.ReadByte(); // field or property
        var code = (SerializationTypeCode)blob.ReadByte();
        var name = blob.ReadSerializedString()!;
        // Type arguments are serialized as strings, so ResourceType falls into the string branch.
        object? value = code switch
        {
            SerializationTypeCode.Boolean => blob.ReadBoolean(),
            SerializationTypeCode.Int32 => blob.ReadInt32(),
            _ => blob.ReadSerializedString(),
        };
        return (name, value);
    }

    [Theory]
    [InlineData("TachieItem")]
    [InlineData("TachieFaceItem")]
    [InlineData("Character")]
    public void EveryListedPropertyOfAnItemHasAnEditor(string typeName)
    {
        // On failure, xUnit's message lists the offending property names.
        Assert.Empty(PropertiesWithoutEditor(typeName));
    }
}
