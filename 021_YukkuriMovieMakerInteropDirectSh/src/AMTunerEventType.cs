/*
 * Defines one tuner event code, AmtunerEventChanged, with value 1.
 */
namespace YukkuriMovieMaker.Interop.DirectShow
{
    public enum AMTunerEventType
    {
        AmtunerEventChanged = 1,
    }
}
