/*
 * Describes audio effects for the effect list in two ways. AudioEffectFactory wraps one effect
 * class and reads its name, categories and flags from its AudioEffectAttribute.
 * AudioEffectTemplateFactory wraps a saved template that holds several configured effects. Both
 * expose the same IEffectInfo data and build new effect instances through Create. Only effects
 * whose type is in PluginLoader.UserAudioEffects count as user effects.
 */
using System.Reflection;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Plugin
{
    public class AudioEffectFactory : IEffectInfo
    {
        private readonly AudioEffectAttribute attribute;
        private readonly ObsoleteAttribute? obsoleteAttribute;

        public string Id { get; }
        public Type EffectType { get; }
        public string Name => attribute.GetName();
        public bool IsAviUtlSupported => attribute.IsAviUtlSupported;
        public bool IsObsolete => obsoleteAttribute is not null;
        /// <summary>
        /// User effects get the plug-in category first, followed by the effect's own categories.
        /// Built-in effects get only their own, the same list as DefaultCategories.
        /// </summary>
        public string[] Categories => IsUserEffect ? [Texts.PluginEffectCategoryName, .. attribute.GetCategories()] : attribute.GetCategories();
        public string[] Keywords => attribute.Keywords;
        /// <summary>
        /// The effect's own categories, without the plug-in category.
        /// </summary>
        public string[] DefaultCategories => attribute.GetCategories();
        public bool IsUserEffect { get; }
        public AudioEffectFactory(Type effectType)
        {
            this.EffectType = effectType;
            // The attribute is read before Id is set because the Id error message goes through
            // Name, which reads this attribute. A type without AudioEffectAttribute cannot be
            // wrapped at all.
            this.attribute = effectType.GetCustomAttribute<AudioEffectAttribute>() ?? throw new NotImplementedException($"{effectType.FullName} does not have {nameof(AudioEffectAttribute)} attribute.");
            this.Id = effectType.FullName ?? throw new NotSupportedException($"{Name} does not have a full name.");
            this.obsoleteAttribute = effectType.GetCustomAttribute<ObsoleteAttribute>();
            IsUserEffect = PluginLoader.UserAudioEffects.Contains(effectType);
        }
        public IAudioEffect Create()
        {
            // Instances are built by the shared EffectSettings object, not constructed directly
            // from EffectType.
            return SettingsBase<EffectSettings>.Default.CreateAudioEffect(EffectType);
        }
    }

    public class AudioEffectTemplateFactory : IEffectInfo
    {
        private readonly EffectTemplate<IAudioEffect> template;
        /// <summary>
        /// The Id is built from the template name, so two templates with equal names share one Id.
        /// </summary>
        public string Id => $"AudioEffectTemplate_{Name}";
        public string Name => template.Name ?? string.Empty;

        public bool IsAviUtlSupported { get; }
        public bool IsObsolete => false;
        public string[] Categories => Controls.EffectTypeGrouping.ResolveTemplateCategories(template.Categories, typeof(AudioEffectCategories));

        public string[] Keywords => [];
        public bool IsUserEffect { get; }
        public AudioEffectTemplateFactory(EffectTemplate<IAudioEffect> template)
        {
            this.template = template;
            // Every effect in the template must carry AudioEffectAttribute, or construction
            // throws. For a template with no effects, All gives true and Any gives false, so it
            // counts as AviUtl supported and not as a user effect.
            var attrs = template.Effects.Select(x => x.GetType()).Select(x => x.GetCustomAttribute<AudioEffectAttribute>() ?? throw new NotImplementedException($"{x.Name} dose not have {nameof(AudioEffectAttribute)} attribute.")).ToArray();
            this.IsAviUtlSupported = attrs.All(x => x.IsAviUtlSupported);
            IsUserEffect = template.Effects.Select(x => x.GetType()).Any(t => PluginLoader.UserAudioEffects.Contains(t));
        }

        /// <summary>
        /// The template's categories as the user types them (display names, comma separated).
        /// </summary>
        public string CategoryText => Controls.EffectTypeGrouping.JoinCategories(template.Categories.Select(x => Controls.EffectTypeGrouping.ResolveCategoryName(x, typeof(AudioEffectCategories))));

        /// <summary>
        /// Replaces the template's stored categories with those parsed from the given text against
        /// AudioEffectCategories.
        /// </summary>
        public void SetCategoryText(string text) => template.Categories = Controls.EffectTypeGrouping.ParseTemplateCategoryText(text, typeof(AudioEffectCategories));

        public IEnumerable<IAudioEffect> Create()
        {
            // Each effect is deep-copied through a JSON round trip, so editing the returned
            // effects leaves the template unchanged. OfType drops copies that do not come back as
            // IAudioEffect, and ToList builds the whole set at once.
            return template.Effects.Select(x => Json.Json.GetClone(x)).OfType<IAudioEffect>().ToList();
        }
    }
}
