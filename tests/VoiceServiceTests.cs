/*
 * Checks that PhonemeDataArray2 reads a phoneme list through the object's own members: the test
 * builds a two-item list and reads back its length and second entry.
 */
using YukkuriMovieMaker.Interop.CeVIO;
using Xunit;

namespace YukkuriMovieMaker.Tests;

public class VoiceServiceTests
{
    /// <summary>
    /// The class implements no interface, so it can be read only through its member names.
    /// </summary>
    class PhonemeList
    {
        public class Item
        {
            public string Phoneme { get; init; } = "";
            public double StartTime { get; init; }
            public double EndTime { get; init; }
        }
        /// <summary>
        /// The second item ("o", 0.05 to 0.2) is the one checked below.
        /// </summary>
        public Item[] Items = [new() { Phoneme = "k", StartTime = 0, EndTime = 0.05 }, new() { Phoneme = "o", StartTime = 0.05, EndTime = 0.2 }];
        public int Length => Items.Length;
        public Item At(int index) => Items[index];
    }

    [Fact]
    public void CeVIOPhonemesAreReadByLateBinding()
    {
        // GetPhonemes hands the engine's array to PhonemeDataArray2, which reads it by member name.
        var phonemes = new PhonemeDataArray2(new PhonemeList());
        Assert.Equal(2, phonemes.Length);
        var second = phonemes.At(1);
        Assert.Equal(("o", 0.05, 0.2), (second.Phoneme, second.StartTime, second.EndTime));
    }
}
