namespace YukkuriMovieMaker.ItemEditor
{
    /// <summary>
    /// YMM4でのみ有効な（exoなどに出力されない）列挙値・プロパティであることを示す
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class YMM4OnlyAttribute : Attribute
    {
        /// <summary>
        /// YMM4でのみ有効かどうか
        /// </summary>
        public bool IsYMM4Only { get; } = true;
    }
}
