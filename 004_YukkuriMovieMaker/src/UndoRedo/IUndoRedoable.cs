/*
 * Exposes one nullable event, UndoRedoCommandCreated, carrying UndoRedoEventArgs.
 */
using System;

namespace YukkuriMovieMaker.UndoRedo
{
    public interface IUndoRedoable
    {
        event EventHandler<UndoRedoEventArgs>? UndoRedoCommandCreated;
    }
}
