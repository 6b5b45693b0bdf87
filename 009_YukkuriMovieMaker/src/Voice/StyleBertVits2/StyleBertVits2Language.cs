/*
 * Languages for StyleBertVits2 speech: JP, EN, ZH; JP is 0, the default.
 */
namespace YukkuriMovieMaker.Voice.StyleBertVits2
{
    enum StyleBertVits2Language
    {
        JP,
        EN,
        ZH
    }
}
