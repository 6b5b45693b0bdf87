/*
 * Holds a narrator's name and emotion list and maps the name to a localized display name that is
 * read from Texts by reflection.
 */
using System.Reflection;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Voice;

internal class VOICEPEAKNarrator(string name, string[] emotions)
{
    public string Name { get; } = name;
    public string[] Emotions { get; } = emotions;
    public string GetLocalizedNarratorName()
    {
        // Splits on spaces and hyphens and capitalizes each part, so "my voice-x" gives
        // "VOICEPEAKMyVoiceXName". Split always yields at least one part, so Aggregate cannot
        // throw.
        var key = "VOICEPEAK" + Name.Split(' ', '-')
            .Select(x => x.Length switch
            {
                0 => x,
                1 => x[0].ToString().ToUpper(),
                _ => x[0].ToString().ToUpper() + x[1..],
            })
            .Aggregate((a, b) => a + b)
            + "Name";

        return (string?)typeof(Texts).GetProperty(key)?.GetValue(null) ?? Name;
    }
}
