/*
 * A parameter type with no reachable constructor, so only null can stand for it.
 */
namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// 引数を取らないコマンドの引数の型（<see cref="ICommandId{TParameter}"/>で使用）<br/>
    /// インスタンスは作成できず、コマンドには常にnullが渡される
    /// </summary>
    public sealed class NoParameter
    {
        private NoParameter()
        {
        }
    }
}
