/*
 * Bit flags for the streams a writer handles; Both is 0b11, which is 3.
 */
namespace YukkuriMovieMaker.Plugin.FileWriter;

[Flags]
public enum VideoFileWriterSupportedStreams
{
    None,
    Audio = 0b1,
    Video = 0b10,
    Both = Audio | Video,
}
