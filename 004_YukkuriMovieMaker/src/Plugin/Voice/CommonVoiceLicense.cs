/*
 * A fixed license that counts as already agreed and always validates; only the summary, its
 * display location and the terms link are supplied.
 */
namespace YukkuriMovieMaker.Plugin.Voice;

public class CommonVoiceLicense : IVoiceLicense
{
    public CommonVoiceLicense(string summary, VoiceLicenseDisplayLocation location, string termsURL)
    {
        SummaryLocation = location;
        Summary = summary;
        TermsURL = termsURL;
    }

    public VoiceLicenseDisplayLocation SummaryLocation { get; }

    public string Summary { get; }

    /// <summary>
    /// Agreement is fixed at true, and assigning throws NotSupportedException.
    /// </summary>
    public bool IsTermsAgreed { get => true; set => throw new NotSupportedException(); }

    /// <summary>
    /// Never assigned, so it stays null.
    /// </summary>
    public string? Terms { get; }

    public string TermsURL { get; }

    public ValueTask<bool> ValidateLicenseAsync()
    {
        return ValueTask.FromResult(true);
    }
}
