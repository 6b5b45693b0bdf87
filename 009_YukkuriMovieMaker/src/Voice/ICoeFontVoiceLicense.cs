/*
 * Voice license that also exposes an access key and a secret key.
 */
using YukkuriMovieMaker.Plugin.Voice;

namespace YukkuriMovieMaker.Voice
{
    internal interface ICoeFontVoiceLicense : IVoiceLicense
    {
        string GetAccessKey();
        string GetSecretKey();
    }
}
