/*
 * Event data that carries the PropertyEditorAttribute given to its constructor, exposed read-only.
 */
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Controls
{
    public class PropertyEditorAttributeCreatedArgs(PropertyEditorAttribute attribute) : EventArgs
    {
        public PropertyEditorAttribute PropertyEditorAttribute { get; } = attribute;
    }
}
