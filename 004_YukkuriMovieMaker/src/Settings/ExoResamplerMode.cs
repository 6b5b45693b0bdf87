/*
 * Chooses the exo resampler mode: automatic, AviUtl-compatible, or the YMM4 mode. Each choice has
 * localized Display text from Texts.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// Default (automatic) has value 0, so a zero-initialized field selects it.
    /// </summary>
    public enum ExoResamplerMode
    {
        /// <summary>
        /// 自動
        /// </summary>
        [Display(Name = nameof(Texts.ExoResamplerModeDefaultName), Description = nameof(Texts.ExoResamplerModeDefaultDesc), ResourceType = typeof(Texts))]
        Default,
        /// <summary>
        /// AviUtl互換モード
        /// </summary>
        [Display(Name = nameof(Texts.ExoResamplerModeAviUtlName), Description = nameof(Texts.ExoResamplerModeAviUtlDesc), ResourceType = typeof(Texts))]
        AviUtl,
        /// <summary>
        /// YMM4モード
        /// </summary>
        [Display(Name = nameof(Texts.ExoResamplerModeYMMName), Description = nameof(Texts.ExoResamplerModeYMMDesc), ResourceType = typeof(Texts))]
        YMM,
    }
}
