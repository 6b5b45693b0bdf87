/*
 * Describes one video effect type for the effect picker by reading its VideoEffectAttribute and
 * ObsoleteAttribute through reflection once, in the constructor. New instances of that type come
 * from the default EffectSettings. Effect types listed by PluginLoader as user effects get an
 * extra leading category.
 */
using System.Reflection;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Plugin;

public class VideoEffectFactory : IEffectInfo
{
    private readonly VideoEffectAttribute attribute;
    private readonly ObsoleteAttribute? obsoleteAttribute;
    public string Id { get; }
    public Type EffectType { get; }
    public string Name => attribute.GetName();
    public bool IsAviUtlSupported => attribute.IsAviUtlSupported;
    public bool IsEffectItemSupported => attribute.IsEffectItemSupported;
    public bool IsObsolete => obsoleteAttribute is not null;

    public string[] Categories
    {
        get
        {
            if (IsUserEffect)
            {
                string pluginName = Texts.PluginEffectCategoryName;
                var categories = attribute.GetCategories();
                // For user effects the plug-in category comes first, so categories [X] become
                // [plug-in category name, X].
                return [pluginName, .. categories];
            }
            return attribute.GetCategories();
        }
    }

    public string[] Keywords => attribute.Keywords;
    /// <summary>
    /// The effect's own categories, without the plug-in category.
    /// </summary>
    public string[] DefaultCategories => attribute.GetCategories();

    public bool IsUserEffect { get; }

    /// <summary>
    /// The remark a new effect of this type starts with, shown beside the name in the picker.
    /// </summary>
    public string? DisplayRemark => Create().Remark;

    public VideoEffectFactory(Type effectType)
    {
        this.EffectType = effectType;

        // A type without VideoEffectAttribute is rejected here with NotImplementedException, so
        // every factory has an attribute to read.
        this.attribute = effectType.GetCustomAttribute<VideoEffectAttribute>() ?? throw new NotImplementedException(effectType.FullName + " does not have VideoEffectAttribute attribute.");
        // Name reads the attribute, so this line must stay after the attribute is assigned.
        this.Id = effectType.FullName ?? throw new NotSupportedException(this.Name + " does not have a full name.");
        this.obsoleteAttribute = effectType.GetCustomAttribute<ObsoleteAttribute>();
        // Fixed at construction; the user effect list is not consulted again later.
        this.IsUserEffect = PluginLoader.UserVideoEffects.Contains(effectType);
    }

    public IVideoEffect Create()
    {
        // Each call builds a new effect through the shared default EffectSettings rather than
        // calling the type's constructor directly.
        return SettingsBase<EffectSettings>.Default.CreateVideoEffect(this.EffectType);
    }
}
