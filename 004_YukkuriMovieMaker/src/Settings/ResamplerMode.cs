/*
 * Lists the selectable resampling methods: automatic, interpolation, windowed filters, and Media
 * Foundation resampling. Five members (NearestNeighbor, MitchellNetravali, Lanczos, Hanning,
 * Hamming) carry AutoGenerateField = false, so only Default, Linear, Cubic, Blackman and
 * MediaFoundation are left for generated fields.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// Values are implicit, running from 0 for Default to 9 for MediaFoundation; for example,
    /// Blackman is 6. Hidden members still hold their slots, so removing one renumbers every member
    /// after it.
    /// </summary>
    public enum ResamplerMode
    {
        /// <summary>
        /// 自動
        /// </summary>
        [Display(Name = nameof(Texts.ResamplerModeDefaultName), Description = nameof(Texts.ResamplerModeDefaultDesc), ResourceType = typeof(Texts))]
        Default,
        /// <summary>
        /// 最近傍法
        /// </summary>
        [Display(Name = nameof(Texts.ResamplerModeNearestNeighborName), Description = nameof(Texts.ResamplerModeNearestNeighborDesc), AutoGenerateField = false, ResourceType = typeof(Texts))]
        NearestNeighbor,
        /// <summary>
        /// 1次補間
        /// </summary>
        [Display(Name = nameof(Texts.ResamplerModeLinearName), Description = nameof(Texts.ResamplerModeLinearDesc), ResourceType = typeof(Texts))]
        Linear,
        /// <summary>
        /// 3次補間
        /// </summary>
        [Display(Name = nameof(Texts.ResamplerModeCubicName), Description = nameof(Texts.ResamplerModeCubicDesc), ResourceType = typeof(Texts))]
        Cubic,
        /// <summary>
        /// Mitchell-Netravali
        /// </summary>
        [Display(Name = nameof(Texts.ResamplerModeMitchellNetravaliName), Description = nameof(Texts.ResamplerModeMitchellNetravaliDesc), AutoGenerateField = false, ResourceType = typeof(Texts))]
        MitchellNetravali,
        /// <summary>
        /// ランチョス法
        /// </summary>
        [Display(Name = nameof(Texts.ResamplerModeLanczosName), Description = nameof(Texts.ResamplerModeLanczosDesc), AutoGenerateField = false, ResourceType = typeof(Texts))]
        Lanczos,
        /// <summary>
        /// ブラックマン
        /// </summary>
        [Display(Name = nameof(Texts.ResamplerModeBlackmanName), Description = nameof(Texts.ResamplerModeBlackmanDesc), ResourceType = typeof(Texts))]
        Blackman,
        /// <summary>
        /// ハニング
        /// </summary>
        [Display(Name = nameof(Texts.ResamplerModeHanningName), Description = nameof(Texts.ResamplerModeHanningDesc), AutoGenerateField = false, ResourceType = typeof(Texts))]
        Hanning,
        /// <summary>
        /// ハミング
        /// </summary>
        [Display(Name = nameof(Texts.ResamplerModeHammingName), Description = nameof(Texts.ResamplerModeHammingDesc), AutoGenerateField = false, ResourceType = typeof(Texts))]
        Hamming,
        /// <summary>
        /// MediaFoundationによるリサンプリング
        /// </summary>
        [Display(Name = nameof(Texts.ResamplerModeMediaFoundationName), Description = nameof(Texts.ResamplerModeMediaFoundationDesc), ResourceType = typeof(Texts))]
        MediaFoundation,
    }
}
