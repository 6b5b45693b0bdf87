/*
 * Extends a property editor control so it can be handed an IEditorInfo.
 */
namespace YukkuriMovieMaker.Commons;

public interface IPropertyEditorControl2 : IPropertyEditorControl
{
    void SetEditorInfo(IEditorInfo info);
}
