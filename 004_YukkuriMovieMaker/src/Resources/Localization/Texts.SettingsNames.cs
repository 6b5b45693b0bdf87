/*
 * Names of settings pages, each looked up with its own property name as the resource key.
 */
namespace YukkuriMovieMaker.Resources.Localization
{
    public partial class Texts
    {
        public static string VideoEffectTypeListSettingsName => GetString(nameof(VideoEffectTypeListSettingsName));
        public static string ShapeSettingsName => GetString(nameof(ShapeSettingsName));
    }
}
