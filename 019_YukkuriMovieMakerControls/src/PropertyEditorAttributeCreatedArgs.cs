using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Controls;

/// <summary>
/// PropertyEditorAttributeCreated
/// </summary>
/// <param name="attribute"></param>
public class PropertyEditorAttributeCreatedArgs(PropertyEditorAttribute attribute) : EventArgs
{
    /// <summary>
    /// PropertyEditorAttribute
    /// </summary>
    public PropertyEditorAttribute PropertyEditorAttribute { get; } = attribute;
}
