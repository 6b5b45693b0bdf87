namespace YukkuriMovieMaker.UndoRedo
{
    /// <summary>
    /// Undo/Redoの差分を見たくないプロパティに記述すると、Undo/Redoで
    /// 設定が元に戻らなくなる属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class IgnoreUndoRedoAttribute : Attribute
    {
    }
}
