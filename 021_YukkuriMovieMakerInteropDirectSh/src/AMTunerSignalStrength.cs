/*
 * Three signal states: -1 when no strength is available, 0 for no signal, 1 for signal present.
 */
namespace YukkuriMovieMaker.Interop.DirectShow
{
    public enum AMTunerSignalStrength
    {
        AmtunerHasnosignalstrength = -1,
        AmtunerNosignal = 0,
        AmtunerSignalpresent = 1,
    }
}
