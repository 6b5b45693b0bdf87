/*
 * A class-level attribute carrying a display name and an icon location, from which GetIcon builds
 * an icon. It returns null under a XAML designer, a Viewbox showing the name's first letter when
 * no icon is given, or otherwise an entry looked up in a resource dictionary.
 */
using System;
using System.Windows.Controls;
using System.ComponentModel;

namespace YukkuriMovieMaker.Commons
{
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public class ItemAttribute : System.Attribute
    {
        public ItemAttribute(string name, string iconResource, string iconKey)
        {
            Name = name;
            IconResource = iconResource;
            IconKey = iconKey;
        }
        public string Name { get; set; }
        public string IconResource { get; set; }
        public string IconKey { get; set; }

        public object? GetIcon()
        {
            // The default value of the design-mode property is true only inside a designer, so
            // icon creation is skipped there.
            if ((bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(System.Windows.DependencyObject)).DefaultValue)
            {
                return null;
            }

            if (string.IsNullOrEmpty(IconResource)
                || string.IsNullOrEmpty(IconKey))
            {
                // Name must be non-empty here, since its first character becomes the icon text.
                var vbox = new Viewbox
                {
                    Child = new TextBlock
                    {
                        Text = Name[0].ToString()
                    }
                };
                return vbox;
            }
            // new Uri(string) needs an absolute URI, so IconResource must be one; a fresh
            // dictionary is loaded on every call and IconKey indexes into it.
            var r = new System.Windows.ResourceDictionary
            {
                Source = new Uri(IconResource)
            };
            return r[IconKey];
        }
    }
}
