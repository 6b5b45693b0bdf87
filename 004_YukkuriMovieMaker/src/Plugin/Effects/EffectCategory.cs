namespace YukkuriMovieMaker.Plugin.Effects
{
    /// <summary>
    /// The category keys under the name the effect files use; the same values as VideoEffectCategories.
    /// </summary>
    public static class EffectCategory
    {
        public const string Animation = VideoEffectCategories.Animation;
        public const string Camera = VideoEffectCategories.Camera;
        public const string Filtering = VideoEffectCategories.Filtering;
        public const string Composition = VideoEffectCategories.Composition;
        public const string Decoration = VideoEffectCategories.Decoration;
        public const string Transition = VideoEffectCategories.Transition;
        public const string Layout = VideoEffectCategories.Layout;
        public const string Drawing = VideoEffectCategories.Drawing;
    }
}
