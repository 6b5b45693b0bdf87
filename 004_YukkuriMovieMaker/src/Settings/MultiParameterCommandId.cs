namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// 複数の引数の型を受け付けるコマンドIDの基底<br/>
    /// 派生するrecordで、受け付ける型ごとに<see cref="ICommandId{TParameter}"/>を実装してください。
    /// </summary>
    /// <param name="Type">コマンドの種類</param>
    public abstract record MultiParameterCommandId(CommandType Type) : ICommandId
    {
        /// <summary>
        /// The key is the enum member name, as for <see cref="CommandId{TParameter}"/>.
        /// </summary>
        public string Key => Type.ToString();
    }
}
