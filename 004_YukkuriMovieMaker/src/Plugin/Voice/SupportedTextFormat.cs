/*
 * Lists the text formats a voice can accept, valued 0 (Text) through 8 (Pronounce).
 */
namespace YukkuriMovieMaker.Plugin.Voice
{
    public enum SupportedTextFormat
    {
        Text,
        English,
        Yukkuri,
        YukkuriLite,
        Custom,
        Kana,
        KanaLite,
        Japanese,
        Pronounce
    }
}
