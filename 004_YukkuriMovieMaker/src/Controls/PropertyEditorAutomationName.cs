/*
 * Picks an accessibility name for an ItemProperty's editor from attributes on its reflected
 * property. It tries a DisplayAttribute first, then a CustomDisplayAttributeBase, and returns null
 * when neither is present.
 */
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.ItemEditor;

namespace YukkuriMovieMaker.Controls
{
    static class PropertyEditorAutomationName
    {
        internal static string? GetName(ItemProperty itemProperty)
        {
            var prop = itemProperty.PropertyInfo;
            var displayAttribute = prop.GetCustomAttribute<DisplayAttribute>();
            if (displayAttribute is not null)
            {
                return displayAttribute.GetName();
            }
            // The custom attribute is consulted only when no DisplayAttribute exists, and it is
            // given the property's owner object.
            var customDisplayAttribute = prop.GetCustomAttribute<CustomDisplayAttributeBase>();
            if (customDisplayAttribute is not null)
            {
                return customDisplayAttribute.GetName(itemProperty.PropertyOwner);
            }
            return null;
        }
    }
}
