/*
 * License for Koemotion voices that offers only a terms link: no summary or terms text, validation
 * always succeeds, and the terms always count as agreed, with assignments ignored.
 */
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin.Voice;

namespace YukkuriMovieMaker.Voice;
class KoemotionLicense : IVoiceLicense
{
    public VoiceLicenseDisplayLocation SummaryLocation => VoiceLicenseDisplayLocation.Both;

    public string? Summary => null;

    public ValueTask<bool> ValidateLicenseAsync()
    {
        return ValueTask.FromResult(true);
    }

    public bool IsTermsAgreed
    {
        get => true;
        set { }
    }

    public string? Terms => null;

    public string? TermsURL => "https://koemotion.rinna.co.jp/#:~:text=%E3%82%AA%E3%83%AA%E3%82%B8%E3%83%8A%E3%83%AB%E3%83%9C%E3%82%A4%E3%82%B9-,Koemotion%E5%88%A9%E7%94%A8%E8%A6%8F%E7%B4%84,-%EF%BC%91%EF%BC%8E%EF%BC%88%E6%A6%82%E8%A6%81%E3%81%A8";
}
