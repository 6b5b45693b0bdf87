namespace YukkuriMovieMaker.Generator
{
    /// <summary>
    /// Marks a localization class whose properties are generated from its resources.
    /// </summary>
    /// <remarks>
    /// A partial class may carry the attribute on more than one of its parts, so it may be applied more than once.
    /// </remarks>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public class AutoGenLocalizerAttribute : Attribute
    {
    }
}
