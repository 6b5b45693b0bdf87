/*
 * Each nonzero tuner mode is its own single bit (1, 2, 4, 8), and default is 0.
 */
namespace YukkuriMovieMaker.Interop.DirectShow
{
    public enum AMTunerModeType
    {
        AmtunerModeDefault = 0,
        AmtunerModeTv = 1,
        AmtunerModeFmRadio = 2,
        AmtunerModeAmRadio = 4,
        AmtunerModeDss = 8,
    }
}
