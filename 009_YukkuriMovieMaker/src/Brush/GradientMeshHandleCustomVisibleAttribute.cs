/*
 * Lets a property attribute show an editor control only while another named boolean property on
 * the owner is true. It binds to that property's path on the owner through a
 * BooleanToVisibilityConverter.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using YukkuriMovieMaker.ItemEditor;

namespace YukkuriMovieMaker.Brush
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    internal sealed class GradientMeshHandleCustomVisibleAttribute : Attribute, ICustomVisibilityAttribute, ICustomVisibilityAttribute2
    {
        private readonly string customPropertyName;

        public GradientMeshHandleCustomVisibleAttribute(string customPropertyName)
        {
            this.customPropertyName = customPropertyName;
        }
        /// <summary>
        /// The one-argument form uses the owner as both item and source, so both interface versions
        /// bind the same way.
        /// </summary>
        public Binding GetBinding(object propertyOwner) => GetBinding(propertyOwner, propertyOwner);

        public Binding GetBinding(object item, object propertyOwner)
        {
            return new Binding(customPropertyName) { Converter = new BooleanToVisibilityConverter(), Source = propertyOwner };
        }
    }
}
