namespace YukkuriMovieMaker.Commons
{
    /// <summary>
    /// Marks the property whose editor the properties editor focuses first.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Property)]
    public class DefaultFocusAttribute : System.Attribute
    {
    }
}
