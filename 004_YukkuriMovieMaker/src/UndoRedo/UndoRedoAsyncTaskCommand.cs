/*
 * Async counterpart of the delegate command: it stores two task factories and awaits a task from
 * the undo or redo factory on each call. It counts as an action, never reports empty and never
 * merges.
 */
namespace YukkuriMovieMaker.UndoRedo
{
    public class UndoRedoAsyncTaskCommand : IUndoRedoAsyncCommand
    {
        public UndoRedoAsyncTaskCommand(Func<Task> undoTaskFactory, Func<Task> redoTaskFactory)
        {
            this.undoTaskFactory = undoTaskFactory;
            this.redoTaskFactory = redoTaskFactory;
        }

        public bool IsAction => true;

        public bool IsEmpty => false;

        public bool CanConnect(IUndoRedoCommandBase command)
        {
            return false;
        }

        public IUndoRedoCommandBase Connect(IUndoRedoCommandBase command)
        {
            throw new NotSupportedException();
        }

        public async ValueTask RedoAsync()
        {
            // The factory is called here, so each redo starts new work instead of awaiting one
            // finished task.
            await redoTaskFactory();
        }

        public async ValueTask UndoAsync()
        {
            await undoTaskFactory();
        }

        private Func<Task> undoTaskFactory;
        private Func<Task> redoTaskFactory;
    }
}
