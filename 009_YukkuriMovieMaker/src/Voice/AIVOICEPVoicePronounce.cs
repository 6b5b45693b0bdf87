using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.Plugin.Voice;

namespace YukkuriMovieMaker.Voice
{
    /// <summary>
    /// Holds the lip-sync frames read back after synthesis. Assignments go through Set so they take
    /// part in undo and redo.
    /// </summary>
    internal class AIVOICEPVoicePronounce : UndoRedo.UndoRedoable, IVoicePronounce, IEditable
    {
        private LipSyncFrame[]? lipSyncFrames;

        public LipSyncFrame[]? LipSyncFrames { get => lipSyncFrames; set => Set(ref lipSyncFrames, value); }

        public void BeginEdit()
        {
        }

        public ValueTask EndEditAsync()
        {
            return ValueTask.CompletedTask;
        }
    }
}
