/*
 * Synchronous undo/redo command, the counterpart of the ValueTask-based interface.
 */
namespace YukkuriMovieMaker.UndoRedo
{
    /// <summary>
    /// Undo/Redoで実行されるコマンドのインターフェイスです。
    /// </summary>
    public interface IUndoRedoCommand : IUndoRedoCommandBase
    {
        void Undo();
        void Redo();
    }
}
