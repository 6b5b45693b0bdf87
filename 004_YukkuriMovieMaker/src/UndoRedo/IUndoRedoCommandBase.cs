namespace YukkuriMovieMaker.UndoRedo
{
    /// <summary>
    /// Shared by the sync and async command forms so both can be merged and stored together.
    /// </summary>
    public interface IUndoRedoCommandBase
    {
        /// <summary>
        /// Parameterと引数のIUndoRedoCommandBaseを1つにまとめることが出来ればtrueを返す
        /// </summary>
        bool CanConnect(IUndoRedoCommandBase command);
        /// <summary>
        /// Parameterと引数のIUndoRedoCommandBaseを1つにまとめる
        /// </summary>
        IUndoRedoCommandBase Connect(IUndoRedoCommandBase command);
        /// <summary>
        /// trueの場合は操作そのもので、falseの場合はUndoRedoの中間状態
        /// </summary>
        bool IsAction { get; }
        /// <summary>
        /// indexを調整するために渡したクラスか
        /// </summary>
        bool IsEmpty { get; }
    }
}
