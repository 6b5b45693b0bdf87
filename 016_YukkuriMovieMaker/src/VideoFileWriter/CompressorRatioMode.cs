/*
 * Defines three compressor ratio settings (0 to 2), each tagged with a Display attribute. Its Name
 * and Description both name the same Texts property, so DisplayAttribute.GetName and
 * GetDescription return one localized string.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.VideoFileWriter
{
    public enum CompressorRatioMode
    {
        /// <summary>
        /// The explicit values keep each member's number fixed even if the members are reordered.
        /// </summary>
        [Display(Name = $"{nameof(Texts.CompressorRatioModeDisabled)}", Description = $"{nameof(Texts.CompressorRatioModeDisabled)}", ResourceType = typeof(Resources.Localization.Texts))]
        Disabled = 0,
        [Display(Name = $"{nameof(Texts.CompressorRatioModeAuto)}", Description = $"{nameof(Texts.CompressorRatioModeAuto)}", ResourceType = typeof(Resources.Localization.Texts))]
        Auto = 1,
        [Display(Name = $"{nameof(Texts.CompressorRatioModeCustom)}", Description = $"{nameof(Texts.CompressorRatioModeCustom)}", ResourceType = typeof(Resources.Localization.Texts))]
        Custom = 2,
    }
}
