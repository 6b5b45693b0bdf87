/*
 * Picks a data template by the item's runtime type, including base types and interfaces. Templates
 * whose key is a DataTemplateKey are matched; entries with any other key or value type are
 * skipped.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace YukkuriMovieMaker.Views.Selectors
{
    class DataTypeDataTemplateSelector : DataTemplateSelector
    {
        public ResourceDictionary Templates { get; } = [];

        public override DataTemplate? SelectTemplate(object? item, DependencyObject? container)
        {
            // A null item has no type to match, so no template is returned.
            if (item == null)
            {
                return null;
            }
            var itemType = item.GetType();
            // The first entry the enumeration yields that matches wins. If both a base type and a
            // derived type match, either one may be chosen.
            foreach (System.Collections.DictionaryEntry e in Templates)
            {
                if (e.Key is DataTemplateKey key
                    && key.DataType is Type type
                    && e.Value is DataTemplate template
                    && type.IsAssignableFrom(itemType))
                {
                    return template;
                }
            }
            // With no match, the decision falls back to the base selector.
            return base.SelectTemplate(item, container);
        }
    }
}
