/*
 * Wraps a pair of delegates as an undo/redo command that is flagged as an action, never reports
 * itself empty and never merges with another command; Undo and Redo just invoke the matching
 * delegate.
 */
using System;

namespace YukkuriMovieMaker.UndoRedo
{
    public class UndoRedoActionCommand : IUndoRedoCommand
    {
        public UndoRedoActionCommand(Action undo, Action redo)
        {
            this.undo = undo;
            this.redo = redo;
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

        public void Redo()
        {
            redo();
        }

        public void Undo()
        {
            undo();
        }

        private Action undo;
        private Action redo;
    }
}
