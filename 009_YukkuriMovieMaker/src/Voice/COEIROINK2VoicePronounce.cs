/*
 * Holds an editable COEIROINK v2 pronunciation as a list of accent phrases, one for each entry in
 * a prosody's Detail. The default constructor subscribes to changes in the list and in its
 * children. The prosody constructor calls it first, so the phrases it adds are also covered.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.ItemEditor.PropertyEditors;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Voice
{
    public class COEIROINK2VoicePronounce : UndoRedoable, IVoicePronounce, IEditable
    {
        [Display(Name = " ")]
        [COEIROINK2PronounceEditor(PropertyEditorSize = Commons.PropertyEditorSize.FullWidth)]
        public ObservableCollection<COEIROINK2AccentPhrase> AccentPhrases { get; } = [];


        public COEIROINK2VoicePronounce()
        {
            SubscribeObservableCollectionChangedAndChild(AccentPhrases);
        }

        public COEIROINK2VoicePronounce(COEIROINK2Prosody prosody)
            : this()
        {
            // Each mora array becomes one accent phrase, and the phrases keep the order of Detail.
            foreach (COEIROINK2Mora[] accentPhrase in prosody.Detail)
            {
                AccentPhrases.Add(new COEIROINK2AccentPhrase(accentPhrase));
            }
        }
        public void BeginEdit()
        {
        }

        /// <summary>
        /// Editing needs no teardown, so this returns a task that has already completed.
        /// </summary>
        public ValueTask EndEditAsync() => ValueTask.CompletedTask;
    }
}
