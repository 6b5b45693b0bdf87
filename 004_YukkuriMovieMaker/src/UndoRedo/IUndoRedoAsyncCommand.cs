/*
 * Async undo/redo command; both methods return ValueTask, which is awaited once.
 */
using System.Threading.Tasks;

namespace YukkuriMovieMaker.UndoRedo
{
    /// <summary>
    /// Undo/Redoで実行されるコマンドのインターフェイスです。
    /// </summary>
    public interface IUndoRedoAsyncCommand : IUndoRedoCommandBase
    {
        ValueTask UndoAsync();
        ValueTask RedoAsync();
    }
}
