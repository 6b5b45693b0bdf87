/*
 * Picks a style by the container's type rather than the item's type. Keys are Type objects
 * themselves, and a key matches if it is the container's type or one of its bases.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace YukkuriMovieMaker.Views.Selectors
{
    class TargetTypeStyleSelector : StyleSelector
    {
        public ResourceDictionary Styles { get; } = [];

        public override Style? SelectStyle(object? item, DependencyObject? container)
        {
            Type targetType = container.GetType();
            // The first matching entry in enumeration order is returned. Otherwise the base
            // selector decides.
            foreach (System.Collections.DictionaryEntry e in Styles)
            {
                if (e.Key is Type type
                    && e.Value is Style style
                    && type.IsAssignableFrom(targetType))
                {
                    return style;
                }
            }
            return base.SelectStyle(item, container);
        }
    }
}
