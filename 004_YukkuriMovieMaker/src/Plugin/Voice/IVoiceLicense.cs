/*
 * Describes a voice's license: summary text and where to show it, terms, an agreement flag, and
 * async validation.
 */
namespace YukkuriMovieMaker.Plugin.Voice
{
    public interface IVoiceLicense
    {
        VoiceLicenseDisplayLocation SummaryLocation { get; }
        string Summary { get; }
        bool IsTermsAgreed { get; set; }
        string Terms { get; }
        string TermsURL { get; }
        ValueTask<bool> ValidateLicenseAsync();
    }
}
