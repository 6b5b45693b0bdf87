/*
 * Holds two negative subchannel values: -2 for no tune and -1 for default.
 */
namespace YukkuriMovieMaker.Interop.DirectShow
{
    public enum AMTunerSubChannel
    {
        AmtunerSubchanNoTune = -2,
        AmtunerSubchanDefault = -1,
    }
}
