/*
 * Acts as an editable pronunciation object whose only state is a placeholder. The custom editor
 * attached to EditorDummy does the editing, and RaiseChanged lets outside code signal that
 * something changed.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.ItemEditor.PropertyEditors.AquesTalkVoicePronounceEditor;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Voice
{
    internal class AquesTalkVoicePronounce : UndoRedoable, IVoicePronounce, IEditable
    {
        private object dummy = new ();

        [JsonIgnore]
        public object Dummy
        {
            get => this.dummy;
            set => Set(ref this.dummy, value);
        }

        /// <summary>
        /// A new object is never reference-equal to the old one, so Set receives a value that
        /// differs from the stored one.
        /// </summary>
        public void RaiseChanged()
        {
            this.Dummy = new();
        }

        public void BeginEdit()
        {

        }

        public ValueTask EndEditAsync() => ValueTask.CompletedTask;

        [JsonIgnore]
        [Display(Name = " ")]
        [AquesTalkPronounceEditor]
        public object EditorDummy { get; } = new();
    }
}
