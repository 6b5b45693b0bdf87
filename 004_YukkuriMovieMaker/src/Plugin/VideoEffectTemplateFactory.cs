/*
 * Presents a saved effect template, a group of video effects, as one picker entry alongside single
 * effects. Support flags are combined from each contained effect's VideoEffectAttribute at
 * construction. Category text is converted to and from the template's stored categories through
 * EffectTypeGrouping. Create returns the effects that the template produces.
 */
using System.Reflection;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Plugin;

public class VideoEffectTemplateFactory : IEffectInfo
{
    private EffectTemplate<IVideoEffect> template;
    /// <summary>
    /// Derived from the name, so two templates with the same name get the same Id.
    /// </summary>
    public string Id => "Template_" + this.Name;
    public string Name => this.template.Name ?? string.Empty;
    public bool IsAviUtlSupported { get; }
    public bool IsEffectItemSupported { get; }
    public bool IsObsolete => false;
    public string[] Categories => Controls.EffectTypeGrouping.ResolveTemplateCategories(template.Categories, typeof(VideoEffectCategories));
    public string[] Keywords => Array.Empty<string>();
    public bool IsUserEffect { get; }

    /// <summary>
    /// The template's categories as the user types them (display names, comma separated).
    /// </summary>
    public string CategoryText => Controls.EffectTypeGrouping.JoinCategories(template.Categories.Select(x => Controls.EffectTypeGrouping.ResolveCategoryName(x, typeof(VideoEffectCategories))));

    /// <summary>
    /// Assigns to the wrapped template, so the change is visible to anything else holding that
    /// template.
    /// </summary>
    public void SetCategoryText(string text) => template.Categories = Controls.EffectTypeGrouping.ParseTemplateCategoryText(text, typeof(VideoEffectCategories));

    public VideoEffectTemplateFactory(EffectTemplate<IVideoEffect> template)
    {
        this.template = template;
        // ToArray forces the attribute lookup now, so an effect lacking VideoEffectAttribute makes
        // the constructor throw.
        var attributes = this.template.Effects
            .Select(x => x.GetType())
            .Select(x => x.GetCustomAttribute<VideoEffectAttribute>() ?? throw new NotImplementedException(x.Name + " dose not have VideoEffectAttribute attribute."))
            .ToArray();

        // A template counts as supported only if every effect is. An empty template gets true for
        // both flags and false for IsUserEffect.
        this.IsAviUtlSupported = attributes.All(x => x.IsAviUtlSupported);
        this.IsEffectItemSupported = attributes.All(x => x.IsEffectItemSupported);

        this.IsUserEffect = this.template.Effects.Select(x => x.GetType()).Any(t => PluginLoader.UserVideoEffects.Contains(t));
    }

    public IEnumerable<IVideoEffect> Create()
    {
        return this.template.CreateEffects();
    }

}
