/*
 * Objects passed to Subscribe report the commands they create. Each command is either merged into
 * a matching pending command or added to the pending list, and Record closes that list into one
 * step at the end of the undo history, which clears the redo history. Undo and redo move whole
 * steps between the two histories. They replay the step's commands while isReplaying is set, so
 * changes made by the replay are not captured again. Capacity limits only the undo history.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.UndoRedo
{
    /// <summary>
    /// Collects the commands the subscribed objects create and keeps them as undo/redo history.
    /// Commands gather until <see cref="Record"/> closes them into one history step.
    /// </summary>
    public class UndoRedoManager : Bindable
    {
        /// <summary>
        /// Each entry is one step: the commands closed together by one Record, in the order they
        /// were added or merged.
        /// </summary>
        private readonly List<List<IUndoRedoCommandBase>> undoHistory = [];
        private readonly List<List<IUndoRedoCommandBase>> redoHistory = [];
        /// <summary>
        /// Collects commands until the next Record. Record hands this list to undoHistory and
        /// starts a new empty one, so pending is never shared with a step.
        /// </summary>
        private List<IUndoRedoCommandBase> pending = [];
        /// <summary>
        /// While true, commands reported by subscribed objects are dropped; undo and redo set it
        /// around their replay.
        /// </summary>
        private bool isReplaying;
        private int capacity = 100;

        public event EventHandler? HistoryChanged;
        public event EventHandler? Recorded;
        public event EventHandler? Undoed;
        public event EventHandler? Redoed;
        public event EventHandler? UndoRedoCommandCreated;

        /// <summary>
        /// The number of steps kept; the oldest steps are dropped beyond it.
        /// </summary>
        public int Capacity
        {
            get => capacity;
            set
            {
                // Trim runs only when the value actually changed, and the history event is raised
                // only when steps were dropped. For example, lowering the capacity from 100 to 40
                // with 60 steps stored drops the 20 oldest.
                if (Set(ref capacity, value) && Trim())
                    RaiseHistoryChanged();
            }
        }

        /// <summary>
        /// Pending commands count as undoable because UndoAsync records them first and then undoes
        /// them as the newest step.
        /// </summary>
        public bool IsUndoable => undoHistory.Count > 0 || pending.Count > 0;
        public bool IsRedoable => redoHistory.Count > 0;

        public void Subscribe(IUndoRedoable target)
        {
            // Removing the handler before adding it means subscribing the same object twice still
            // handles each of its commands once.
            target.UndoRedoCommandCreated -= Target_UndoRedoCommandCreated;
            target.UndoRedoCommandCreated += Target_UndoRedoCommandCreated;
        }

        private void Target_UndoRedoCommandCreated(object? sender, UndoRedoEventArgs e)
        {
            // Commands marked empty are discarded; they would change nothing on undo.
            if (isReplaying || e.Command.IsEmpty)
                return;
            lock (pending)
            {
                // Only the first pending command that accepts the new one is merged into; if none
                // accepts it, the new command is appended.
                var connectable = pending.FirstOrDefault(x => x.CanConnect(e.Command));
                if (connectable is null)
                {
                    pending.Add(e.Command);
                }
                else
                {
                    // The merged command replaces the old one at the end of the list, which
                    // changes where it falls in replay order. If the merge result is empty, both
                    // commands disappear from the step.
                    pending.Remove(connectable);
                    var connected = connectable.Connect(e.Command);
                    if (!connected.IsEmpty)
                        pending.Add(connected);
                }
            }
            // Raised for every accepted command, merged or not, but not for ignored ones.
            UndoRedoCommandCreated?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Closes the commands gathered since the last call into one history step.
        /// </summary>
        public void Record()
        {
            // With nothing pending, no step is added, the redo history is kept and no events are
            // raised.
            if (pending.Count == 0)
                return;
            undoHistory.Add(pending);
            pending = [];
            // A new step makes the redone future invalid, so redo is no longer possible after any
            // fresh edit.
            redoHistory.Clear();
            Trim();
            Recorded?.Invoke(this, EventArgs.Empty);
            RaiseHistoryChanged();
        }

        public async Task UndoAsync()
        {
            // Closes any pending commands first, so edits not yet recorded are undone as their own
            // step before older steps.
            Record();
            if (undoHistory.Count == 0)
                return;
            var step = undoHistory[^1];
            undoHistory.RemoveAt(undoHistory.Count - 1);
            isReplaying = true;
            try
            {
                // State changes newest first, then actions newest first.
                foreach (var command in Enumerable.Reverse(step).Where(x => !x.IsAction))
                    await UndoAsync(command);
                foreach (var command in Enumerable.Reverse(step).Where(x => x.IsAction))
                    await UndoAsync(command);
            }
            finally
            {
                isReplaying = false;
            }
            // The step moves to the redo history only after every command has been replayed.
            redoHistory.Add(step);
            Undoed?.Invoke(this, EventArgs.Empty);
            RaiseHistoryChanged();
        }

        public async Task RedoAsync()
        {
            if (redoHistory.Count == 0)
                return;
            // Unlike UndoAsync, redo does not record first; pending commands stay pending.
            var step = redoHistory[^1];
            redoHistory.RemoveAt(redoHistory.Count - 1);
            isReplaying = true;
            try
            {
                // Replays in recorded order, state changes before actions: the reverse of the undo
                // order.
                foreach (var command in step.Where(x => !x.IsAction))
                    await RedoAsync(command);
                foreach (var command in step.Where(x => x.IsAction))
                    await RedoAsync(command);
            }
            finally
            {
                isReplaying = false;
            }
            undoHistory.Add(step);
            Redoed?.Invoke(this, EventArgs.Empty);
            RaiseHistoryChanged();
        }

        public void Clear()
        {
            undoHistory.Clear();
            redoHistory.Clear();
            pending = [];
            RaiseHistoryChanged();
        }

        /// <summary>
        /// Synchronous commands are undone directly and asynchronous ones awaited; a command
        /// implementing neither interface is skipped.
        /// </summary>
        private static async ValueTask UndoAsync(IUndoRedoCommandBase command)
        {
            if (command is IUndoRedoCommand sync)
                sync.Undo();
            else if (command is IUndoRedoAsyncCommand async)
                await async.UndoAsync();
        }

        private static async ValueTask RedoAsync(IUndoRedoCommandBase command)
        {
            if (command is IUndoRedoCommand sync)
                sync.Redo();
            else if (command is IUndoRedoAsyncCommand async)
                await async.RedoAsync();
        }

        private bool Trim()
        {
            // Math.Max treats a negative capacity as zero, which drops every step. For example,
            // 103 steps with capacity 100 removes the 3 oldest from the front.
            var over = undoHistory.Count - Math.Max(capacity, 0);
            if (over <= 0)
                return false;
            undoHistory.RemoveRange(0, over);
            return true;
        }

        private void RaiseHistoryChanged()
        {
            // Both flags may have changed, so both notifications are sent before the general
            // event.
            OnPropertyChanged(nameof(IsUndoable));
            OnPropertyChanged(nameof(IsRedoable));
            HistoryChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
