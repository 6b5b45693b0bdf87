/*
 * Audio query shape: observable accent phrases, pre-phoneme length, and settable kana text.
 */
using System.Collections.ObjectModel;

namespace YukkuriMovieMaker.Voice
{
    public interface IVOICEVOXAudioQuery
    {
        ObservableCollection<VOICEVOXAccentPhrase> AccentPhrases { get; }
        double PrePhonemeLength { get; }
        string Kana { get; set; }
    }
}
