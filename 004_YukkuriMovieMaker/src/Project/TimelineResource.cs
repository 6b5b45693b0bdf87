/*
 * Describes a timeline dependency by type, name and optional content id, with factories for
 * content ids, fonts, paths and plug-in types. The plug-in factories share one path:
 * TryCreateFromPlugin names the assembly and looks up a PluginDetailsAttribute for the content id,
 * and TryCreateFromVideoEffect relabels that result as a video effect.
 */
using System.Reflection;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Effects;

namespace YukkuriMovieMaker.Project
{
    /// <summary>
    /// One thing a timeline depends on (a file, a font, a plug-in, a content id), as listed by
    /// <see cref="IResourceItem.GetResources"/>.
    /// </summary>
    public class TimelineResource
    {
        public TimelineResourceType Type { get; }
        public string Name { get; }
        public string? ContentId { get; }

        public TimelineResource(TimelineResourceType type, string name, string? contentId = null)
        {
            Type = type;
            Name = name;
            ContentId = contentId;
        }

        /// <summary>
        /// The id serves as both name and content id, e.g. "abc" gives Name "abc" and ContentId
        /// "abc".
        /// </summary>
        public static TimelineResource CreateFromContentId(string contentId) => new(TimelineResourceType.Other, contentId, contentId);

        public static TimelineResource FromFont(string font) => new(TimelineResourceType.Font, font);

        public static bool TryParseFromPath(string? path, TimelineResourceType type, out TimelineResource resource)
        {
            resource = null!;
            // A null or empty path returns false and leaves the resource null.
            if (string.IsNullOrEmpty(path)) return false;
            resource = new(type, path);
            return true;
        }

        /// <summary>A type from a plug-in's assembly names that plug-in; the SDK's own types name none.</summary>
        public static bool TryCreateFromPlugin(Type? type, out TimelineResource resource)
        {
            resource = null!;
            if (type is null || type.Assembly == typeof(TimelineResource).Assembly) return false;
            // The type's own attribute wins; otherwise the first attribute found while scanning
            // every type of the assembly is used, and if none exists the content id stays null.
            var details = type.GetCustomAttribute<PluginDetailsAttribute>() ?? type.Assembly.GetTypes().Select(x => x.GetCustomAttribute<PluginDetailsAttribute>()).FirstOrDefault(x => x is not null);
            // The name falls back from the assembly's simple name to the type's full name, then to
            // its bare name.
            resource = new(TimelineResourceType.Plugin, type.Assembly.GetName().Name ?? type.FullName ?? type.Name, details?.ContentId);
            return true;
        }

        public static bool TryCreateFromVideoEffect(IVideoEffect effect, out TimelineResource resource)
        {
            if (!TryCreateFromPlugin(effect.GetType(), out resource)) return false;
            resource = new(TimelineResourceType.VideoEffect, resource.Name, resource.ContentId);
            return true;
        }
    }
}
