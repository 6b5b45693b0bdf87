/*
 * Gathers the commands of one undo step, merges each new command into an earlier one that accepts
 * it, and replays them all together. Undo walks the list backwards and Redo walks it forwards, and
 * in both directions every non-action command runs before any action command. DisplayName holds a
 * label for the step.
 */
namespace YukkuriMovieMaker.UndoRedo
{
    /// <summary>
    /// Undo/Redoを作成する差分コレクションクラス
    /// </summary>
    internal class UndoRedoCommandCollector
    {
        public void Add(IUndoRedoCommandBase command)
        {
            lock (commands)
            {
                if (command.IsEmpty)
                {
                    return;
                }

                // Only the first stored command whose CanConnect accepts the new one is used;
                // later candidates are not considered.
                var hasCollectableCommand = commands.FirstOrDefault(x => x.CanConnect(command));

                if (hasCollectableCommand is null)
                {
                    commands.Add(command);
                }
                else
                {
                    // The merged command is removed and, unless empty, re-added at the end, so it
                    // moves behind commands recorded after it. If the merge cancels out, for
                    // example a value changed from 1 to 2 and then back to 1, both commands are
                    // dropped.
                    commands.Remove(hasCollectableCommand);
                    var connectCommand = hasCollectableCommand.Connect(command);
                    if (connectCommand.IsEmpty == false)
                    {
                        commands.Add(connectCommand);
                    }
                }
            }
        }

        public bool IsEmpty => commands.Count == 0;

        public async Task UndoAsync()
        {
            foreach (var item in Enumerable.Reverse(commands).Where(x => x.IsAction is false))
            {
                // A command that implements neither the sync nor the async interface is skipped
                // here.
                if (item is IUndoRedoCommand command)
                {
                    command.Undo();
                }
                else if (item is IUndoRedoAsyncCommand asyncCommand)
                {
                    await asyncCommand.UndoAsync();
                }
            }

            foreach (var item in Enumerable.Reverse(commands).Where(x => x.IsAction is true))
            {
                if (item is IUndoRedoCommand command)
                {
                    command.Undo();
                }
                else if (item is IUndoRedoAsyncCommand asyncCommand)
                {
                    await asyncCommand.UndoAsync();
                }
            }
        }

        public async Task RedoAsync()
        {
            foreach (var item in commands.Where(x => x.IsAction is false))
            {
                if (item is IUndoRedoCommand command)
                {
                    command.Redo();
                }
                else if (item is IUndoRedoAsyncCommand asyncCommand)
                {
                    await asyncCommand.RedoAsync();
                }
            }

            foreach (var item in commands.Where(x => x.IsAction is true))
            {
                if (item is IUndoRedoCommand command)
                {
                    command.Redo();
                }
                else if (item is IUndoRedoAsyncCommand asyncCommand)
                {
                    await asyncCommand.RedoAsync();
                }
            }
        }

        public string DisplayName { get; set; } = string.Empty;

        private readonly List<IUndoRedoCommandBase> commands = [];
    }
}
