// Stand-in for the PsdParser library (not served by NuGet here): the additional layer information
// blocks of a layer record (section dividers, Unicode names, layer ids), per the Photoshop format.
using System.Text;

namespace PsdParser.AdditionalLayerInformations;

public class AdditionalLayerInformation
{
    public string Key { get; }

    protected AdditionalLayerInformation(string key) => Key = key;

    // Keys whose length is 8 bytes in .psb files.
    static readonly HashSet<string> longKeys = ["LMsk", "Lr16", "Lr32", "Layr", "Mt16", "Mt32", "Mtrn", "Alph", "FMsk", "lnk2", "FEid", "FXid", "PxSD"];
    internal static bool IsLongKey(string key) => longKeys.Contains(key);

    internal static AdditionalLayerInformation Read(PsdReader r, string key, long length)
    {
        return key switch
        {
            "lsct" => new SectionDividerSetting(r, length),
            "luni" when length >= 4 => new UnicodeLayerName(r),
            "lyid" when length >= 4 => new LayerID(r),
            _ => new AdditionalLayerInformation(key),
        };
    }
}

public class SectionDividerSetting : AdditionalLayerInformation
{
    public enum LsctType
    {
        AnyOtherTypeOfLayer = 0,
        OpenFolder = 1,
        ClosedFolder = 2,
        BoundingSectionDivider = 3,
    }

    public LsctType Type { get; }
    /// <summary>The folder's blend mode, when the block has one.</summary>
    public BlendMode? BlendMode { get; }

    internal SectionDividerSetting(PsdReader r, long length) : base("lsct")
    {
        Type = (LsctType)r.ReadInt32();
        if (length >= 12 && r.ReadAscii(4) == "8BIM")
            BlendMode = BlendModeKeys.Parse(r.ReadAscii(4));
    }
}

public class UnicodeLayerName : AdditionalLayerInformation
{
    public string Name { get; }

    internal UnicodeLayerName(PsdReader r) : base("luni")
    {
        var count = r.ReadInt32();
        Name = Encoding.BigEndianUnicode.GetString(r.ReadBytes((long)count * 2)).TrimEnd('\0');
    }
}

public class LayerID : AdditionalLayerInformation
{
    public int Id { get; }

    internal LayerID(PsdReader r) : base("lyid")
    {
        Id = r.ReadInt32();
    }
}
