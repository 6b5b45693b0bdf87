/*
 * Two VOICEVOX resource formats, base64 or url; base64 is 0, the default.
 */
namespace YukkuriMovieMaker.Voice
{
    enum VOICEVOXResourceFormat
    {
        base64,
        url
    }
}
