/*
 * Selects the source reader mode: default, DXVA2 decode only, decoding with advanced video
 * processing, or disabled. Display attributes bind each choice to a localized name and description
 * on Texts.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// Values are implicit, from Default = 0 to Disabled = 3. Inserting a member before Disabled
    /// shifts its number.
    /// </summary>
    public enum MFSourceReaderMode
    {
        /// <summary>
        /// デフォルト
        /// </summary>
        [Display(Name = nameof(Texts.MFSourceReaderModeDefaultName), Description = nameof(Texts.MFSourceReaderModeDefaultDesc), ResourceType = typeof(Texts))]
        Default,
        /// <summary>
        /// デコードのみ
        /// </summary>
        [Display(Name = nameof(Texts.MFSourceReaderModeDXVA2Name), Description = nameof(Texts.MFSourceReaderModeDXVA2Desc), ResourceType = typeof(Texts))]
        DXVA2,
        /// <summary>
        /// 処理付きデコード
        /// </summary>
        [Display(Name = nameof(Texts.MFSourceReaderModeAdvancedVideoProcessingName), Description = nameof(Texts.MFSourceReaderModeAdvancedVideoProcessingDesc), ResourceType = typeof(Texts))]
        AdvancedVideoProcessing,
        /// <summary>
        /// 使わない
        /// </summary>
        [Display(Name = nameof(Texts.MFSourceReaderModeDisabledName), Description = nameof(Texts.MFSourceReaderModeDisabledDesc), ResourceType = typeof(Texts))]
        Disabled,
    }
}
