/*
 * Builds effect factories fresh on every property read. Video and audio effect factories wrap the
 * effect types found by the plugin loader. Template factories wrap the templates saved in the
 * default effect settings. Because Select is deferred, enumerating twice yields distinct factory
 * instances.
 */
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Plugin
{
    public static class EffectFactories
    {
        public static IEnumerable<VideoEffectFactory> VideoEffectFactories => PluginLoader.VideoEffects.Select(type => new VideoEffectFactory(type));
        public static IEnumerable<AudioEffectFactory> AudioEffectFactories => PluginLoader.AudioEffects.Select(type => new AudioEffectFactory(type));
        public static IEnumerable<VideoEffectTemplateFactory> VideoEffectTemplateFactories => SettingsBase<EffectSettings>.Default.EffectTemplate.Select(template => new VideoEffectTemplateFactory(template));
        public static IEnumerable<AudioEffectTemplateFactory> AudioEffectTemplateFactories => SettingsBase<EffectSettings>.Default.AudioEffectTemplate.Select(template => new AudioEffectTemplateFactory(template));
    }
}
