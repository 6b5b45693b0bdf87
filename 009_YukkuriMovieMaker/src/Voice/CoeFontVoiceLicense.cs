/*
 * License for users who supply their own credentials. Keys come from CoeFontSettings, agreement is
 * always reported as given, and validation succeeds at once without any request.
 */
using System.Threading.Tasks;

namespace YukkuriMovieMaker.Voice;
internal class CoeFontVoiceLicense : ICoeFontVoiceLicense
{
    public Plugin.Voice.VoiceLicenseDisplayLocation SummaryLocation => Plugin.Voice.VoiceLicenseDisplayLocation.Details;

    public string Summary => "動画を公開する際は、「Voiced by https://CoeFont.cloud」というライセンス表記が必要です。\r\n" +
                             "差別目的、誹謗中傷目的、公序良俗に反する目的での利用は禁じられています";

    public bool IsTermsAgreed { get => true; set => throw new NotImplementedException(); }

    public string? Terms => null;

    public string? TermsURL => "https://coefont.notion.site/387fea085b2a44ed900b20a5afccab6a";

    /// <summary>
    /// Trimming drops whitespace around the stored key, and a null setting stays null.
    /// </summary>
    public string? GetAccessKey()
    {
        return Settings.CoeFontSettings.Default.AccessKey?.Trim();
    }

    public string? GetSecretKey()
    {
        return Settings.CoeFontSettings.Default.SecretKey?.Trim();
    }
    public ValueTask<bool> ValidateLicenseAsync() => ValueTask.FromResult(true);
}
