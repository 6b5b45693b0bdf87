namespace YukkuriMovieMaker.Plugin.Effects
{
    /// <summary>
    /// Each constant is a localization key, not display text.
    /// </summary>
    public class VideoEffectCategories
    {
        /// <summary>
        /// アニメーション
        /// </summary>
        public const string Animation = "YMM4Key_EffectCategoryAnimationName";
        /// <summary>
        /// カメラ
        /// </summary>
        public const string Camera = "YMM4Key_EffectCategoryCameraName";
        /// <summary>
        /// フィルター
        /// </summary>
        public const string Filtering = "YMM4Key_EffectCategoryFilteringName";
        /// <summary>
        /// 合成
        /// </summary>
        public const string Composition = "YMM4Key_EffectCategoryCompositionName";
        /// <summary>
        /// 装飾
        /// </summary>
        public const string Decoration = "YMM4Key_EffectCategoryDecorationName";
        /// <summary>
        /// トランジション
        /// </summary>
        public const string Transition = "YMM4Key_EffectCategoryTransitionName";
        /// <summary>
        /// レイアウト
        /// </summary>
        public const string Layout = "YMM4Key_EffectCategoryLayoutName";
        /// <summary>
        /// 描画
        /// </summary>
        public const string Drawing = "YMM4Key_EffectCategoryDrawingName";
    }
}
