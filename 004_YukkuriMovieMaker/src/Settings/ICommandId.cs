namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// コマンドID
    /// </summary>
    public interface ICommandId
    {
        /// <summary>
        /// ショートカットキーとボタンの名前空間で一意になるキー
        /// </summary>
        string Key { get; }
    }

    /// <summary>
    /// <typeparamref name="TParameter"/>を引数に取るコマンドのID
    /// </summary>
    /// <typeparam name="TParameter">コマンドの引数の型（必要ないときは<see cref="NoParameter"/>）</typeparam>
    public interface ICommandId<TParameter> : ICommandId
    {
    }
}
