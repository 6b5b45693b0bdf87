/*
 * Defines one audio event code, UdioEventChanged, with value 1.
 */
namespace YukkuriMovieMaker.Interop.DirectShow
{
    public enum AMTVAudioEventType
    {
        UdioEventChanged = 1,
    }
}
