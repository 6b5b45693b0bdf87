using System.Windows;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Voice;

namespace YukkuriMovieMaker.ItemEditor.PropertyEditors
{
    /// <summary>
    /// Edits the accent phrases of a VOICEVOX audio query: each phrase shows its accent position
    /// above a grid of its moras (text, lengths, pitch).
    /// </summary>
    public class VOICEVOXAudioQueryEditorAttribute : PropertyEditorAttribute2
    {
        public override FrameworkElement Create() => new AccentPhrasesEditor(nameof(VOICEVOXAccentPhrase.Accent));

        public override void SetBindings(FrameworkElement control, ItemProperty[] itemProperties)
        {
            ((AccentPhrasesEditor)control).SetPhrases(itemProperties, $"{itemProperties[0].PropertyInfo.Name}.{nameof(IVOICEVOXAudioQuery.AccentPhrases)}");
        }

        public override void ClearBindings(FrameworkElement control)
        {
            ((AccentPhrasesEditor)control).ClearPhrases();
        }
    }
}
