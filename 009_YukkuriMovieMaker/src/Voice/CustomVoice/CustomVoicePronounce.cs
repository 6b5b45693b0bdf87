/*
 * Holds lip-sync frames for a custom voice as an undoable property; beginning and ending an edit
 * do nothing and finish immediately.
 */
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Voice.CustomVoice
{
    public class CustomVoicePronounce : UndoRedo.UndoRedoable, IVoicePronounce, IEditable
    {
        private LipSyncFrame[] lipSyncFrames;

        /// <summary>
        /// Only replacing the whole array goes through Set; changing elements of the existing array
        /// does not.
        /// </summary>
        public LipSyncFrame[] LipSyncFrames { get => lipSyncFrames; set => Set(ref lipSyncFrames, value); }

        public void BeginEdit()
        {
        }

        public ValueTask EndEditAsync()
        {
            return ValueTask.CompletedTask;
        }
    }
}
