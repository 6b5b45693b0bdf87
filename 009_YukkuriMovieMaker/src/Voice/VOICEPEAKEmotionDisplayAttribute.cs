/*
 * Supplies the display name and description for an emotion parameter. It reads the object's Key
 * property by reflection and turns it into a PascalCase fragment. It then looks up a Texts
 * resource such as "VOICEPEAKEmotion" + fragment + "Name". When no such resource property exists,
 * the converted key itself is shown.
 */
using System.Reflection;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Voice;

public class VOICEPEAKEmotionDisplayAttribute : CustomDisplayAttributeBase
{
    public override string? GetGroupName(object instance)
    {
        return null;
    }

    public override string GetName(object instance)
    {
        // The instance must expose a non-null string Key property, or this line throws.
        var key = ToKey((string)instance.GetType().GetProperty("Key")!.GetValue(instance)!);
        return GetResourceValueOrDefault("VOICEPEAKEmotion" + key + "Name") ?? key;
    }

    public override string GetDescription(object instance)
    {
        var key = ToKey((string)instance.GetType().GetProperty("Key")!.GetValue(instance)!);
        return GetResourceValueOrDefault("VOICEPEAKEmotion" + key + "Desc") ?? key;
    }

    private static string? GetResourceValueOrDefault(string key)
    {
        return (string?)typeof(Texts).GetProperty(key)?.GetValue(null);
    }

    private static string ToKey(string value)
    {
        if (value.Length == 0)
        {
            return string.Empty;
        }
        // Hyphen-separated parts are capitalized and joined with empty parts dropped, so
        // "happy-sad" gives "HappySad" and "a--b" gives "AB". DefaultIfEmpty keeps Aggregate from
        // throwing when the value is only hyphens.
        return value.Split('-')
            .Where(x => x.Length > 0)
            .Select(x => x.Length == 1 ? x[0].ToString().ToUpper() : x[0].ToString().ToUpper() + x[1..])
            .DefaultIfEmpty(string.Empty)
            .Aggregate((a, b) => a + b);
    }

    public override bool? GetAutoGenerateField(object instance)
    {
        return false;
    }

    public override int? GetOrder(object instance)
    {
        return 0;
    }

    public override bool? GetAutoGenerateFilter(object instance)
    {
        return true;
    }
}
