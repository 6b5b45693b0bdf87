using System.Windows;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.ItemEditor.PropertyEditors
{
    /// <summary>
    /// Edits the COEIROINK v2 accent phrases: each phrase is a grid of its moras (phoneme, hiragana,
    /// accent).
    /// </summary>
    public class COEIROINK2PronounceEditorAttribute : PropertyEditorAttribute2
    {
        public override FrameworkElement Create() => new AccentPhrasesEditor(null);

        public override void SetBindings(FrameworkElement control, ItemProperty[] itemProperties)
        {
            ((AccentPhrasesEditor)control).SetPhrases(itemProperties, itemProperties[0].PropertyInfo.Name);
        }

        public override void ClearBindings(FrameworkElement control)
        {
            ((AccentPhrasesEditor)control).ClearPhrases();
        }
    }
}
