/*
 * Combinable file-kind bit flags; Video, Audio and Image are aliases of the Japanese-named bits.
 */
using System;

namespace YukkuriMovieMaker.Settings
{
    [Flags]
    public enum FileType
    {
        None = 0,
        動画 = 1,
        音声 = 2,
        画像 = 4,
        Video = 動画,
        Audio = 音声,
        Image = 画像,
        Exe = 8,
        Object_Shape = 16,
        Resource = 32,
    }
}
