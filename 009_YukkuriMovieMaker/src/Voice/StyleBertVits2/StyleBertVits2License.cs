/*
 * A license for Style-Bert-VITS2 voices that asks no agreement and never fails validation. It only
 * shows a note in the item editor that each model's own terms apply.
 */
using YukkuriMovieMaker.Plugin.Voice;

namespace YukkuriMovieMaker.Voice.StyleBertVits2
{
    /// <summary>
    /// Style-Bert-VITS2の声はモデルごとに利用規約が異なるため、各モデルの規約に従うよう知らせるだけのライセンス
    /// </summary>
    internal class StyleBertVits2License : IVoiceLicense
    {
        public VoiceLicenseDisplayLocation SummaryLocation => VoiceLicenseDisplayLocation.ItemEditor;

        public string Summary => "Style-Bert-VITS2の音声モデルは、それぞれのモデルの利用規約に従って利用してください。";

        /// <summary>
        /// Always counts as agreed, and the setter drops any assigned value.
        /// </summary>
        public bool IsTermsAgreed { get => true; set { } }

        /// <summary>
        /// The terms text is empty; the note and the terms link are all that is shown.
        /// </summary>
        public string Terms => string.Empty;

        public string TermsURL => "https://github.com/litagin02/Style-Bert-VITS2";

        /// <summary>
        /// Validation always succeeds, so these voices are never blocked for licensing.
        /// </summary>
        public ValueTask<bool> ValidateLicenseAsync() => ValueTask.FromResult(true);
    }
}
