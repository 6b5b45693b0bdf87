namespace YukkuriMovieMaker.UndoRedo
{
    /// <summary>
    /// <see cref="IUndoRedoable"/>用の<see cref="EventArgs"/>
    /// </summary>
    public class UndoRedoEventArgs : EventArgs
    {
        /// <summary>
        /// <see cref="UndoRedoEventArgs"/>のインスタンスを生成する
        /// </summary>
        public UndoRedoEventArgs(IUndoRedoCommandBase command)
        {
            // The command is stored as given, with no null check.
            Command = command;
        }

        /// <summary>
        /// コマンド
        /// </summary>
        public IUndoRedoCommandBase Command { get; }
    }
}
