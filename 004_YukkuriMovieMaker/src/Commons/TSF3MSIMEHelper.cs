/*
 * Returns true only when both TSF checks report true, with the CA1416 platform warning suppressed
 * around the call.
 */
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Windows;

namespace YukkuriMovieMaker.Commons
{
    public static class TSF3MSIMEHelper
    {
        public static bool IsTSF3MSIME()
        {
#pragma warning disable CA1416
           return TSF.IsTSF3MSIME() && TSF.IsMSIME();
#pragma warning restore CA1416
        }
    }
}
