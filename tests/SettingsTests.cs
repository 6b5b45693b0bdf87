/*
 * Checks that CoeFontSpeaker.ID accepts a bare id or a page URL, trimming spaces and taking the id
 * from the URL path without its query.
 */
using Xunit;
using YukkuriMovieMaker.Settings.Sharing.CoeFont;

namespace YukkuriMovieMaker.Tests;

public class SettingsTests
{
    [Theory]
    [InlineData("46a81787-af54-4a91-8c5b-3b597066294e", "46a81787-af54-4a91-8c5b-3b597066294e")]
    [InlineData(" https://coefont.cloud/coefonts/cbe4e152-40a5-4c0d-91cd-2fc27d60e6bd/?ref=x ", "cbe4e152-40a5-4c0d-91cd-2fc27d60e6bd")]
    public void CoeFontSpeakerIdComesFromIdOrPageUrl(string idOrUrl, string expected)
    {
        var speaker = new CoeFontSpeaker { IdOrUrl = idOrUrl };
        Assert.Equal(expected, speaker.ID);
    }
}
