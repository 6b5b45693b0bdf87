/*
 * Extends a custom visibility attribute to build a WPF Binding from an item and its property
 * owner.
 */
using System.Windows.Data;

namespace YukkuriMovieMaker.ItemEditor;

public interface ICustomVisibilityAttribute2 : ICustomVisibilityAttribute
{
    Binding GetBinding(object item, object propertyOwner);
}
