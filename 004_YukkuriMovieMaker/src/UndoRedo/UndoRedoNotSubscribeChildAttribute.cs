namespace YukkuriMovieMaker.UndoRedo
{
    /// <summary>
    /// 子要素のUndo/Redoを記録しないプロパティに付ける属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class UndoRedoNotSubscribeChildAttribute : Attribute
    {

    }
}
