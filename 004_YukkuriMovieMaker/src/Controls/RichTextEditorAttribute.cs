/*
 * Binds a RichTextEditor's Text to the edited properties. For each named sibling property found on
 * the owners, it also binds decorations, font or colour. Decorations are bound across every owner
 * that has the property, just as Text is. Font and colour are read one way from the first such
 * owner only. A name that is unset or not found leaves that editor property unbound.
 */
using System.Linq;
using System.Windows;
using System.Windows.Data;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Views.Converters;

namespace YukkuriMovieMaker.Controls
{
    /// <summary>
    /// Edits a text property with a RichTextEditor. The decorations, the font and the text colour
    /// are read from sibling properties of the same owner, named here.
    /// </summary>
    public class RichTextEditorAttribute : PropertyEditorAttribute2
    {
        public string? DecorationPropertyName { get; set; }
        public string? FontPropertyName { get; set; }
        public string? ForegroundPropertyName { get; set; }

        public RichTextEditorAttribute()
        {
            // Set in the constructor, so any value given in the attribute's declaration is applied
            // afterwards and wins.
            PropertyEditorSize = PropertyEditorSize.FullWidth;
        }

        public override FrameworkElement Create()
        {
            return new RichTextEditor();
        }

        public override void SetBindings(FrameworkElement control, ItemProperty[] itemProperties)
        {
            var editor = (RichTextEditor)control;
            editor.SetBinding(RichTextEditor.TextProperty, ItemPropertiesBinding.Create2(itemProperties));
            // The Length check skips the binding when no owner has the named property.
            if (Siblings(itemProperties, DecorationPropertyName) is { Length: > 0 } decorations)
                editor.SetBinding(RichTextEditor.DecorationsProperty, ItemPropertiesBinding.Create2(decorations));
            // Only fonts[0] is used: with several items selected, the first owner that has the
            // property supplies the font. OneWay means the editor never writes the font back.
            if (Siblings(itemProperties, FontPropertyName) is { Length: > 0 } fonts)
                editor.SetBinding(RichTextEditor.TextFontProperty, new Binding(fonts[0].PropertyInfo.Name) { Source = fonts[0].PropertyOwner, Mode = BindingMode.OneWay });
            if (Siblings(itemProperties, ForegroundPropertyName) is { Length: > 0 } colors)
                editor.SetBinding(RichTextEditor.FontColorProperty, new Binding(colors[0].PropertyInfo.Name) { Source = colors[0].PropertyOwner, Mode = BindingMode.OneWay });
        }

        public override void ClearBindings(FrameworkElement control)
        {
            // Clears all four properties even if SetBindings skipped some; clearing a property
            // with no binding does nothing.
            BindingOperations.ClearBinding(control, RichTextEditor.TextProperty);
            BindingOperations.ClearBinding(control, RichTextEditor.DecorationsProperty);
            BindingOperations.ClearBinding(control, RichTextEditor.TextFontProperty);
            BindingOperations.ClearBinding(control, RichTextEditor.FontColorProperty);
        }

        /// <summary>
        /// Looks the name up by reflection on each owner's runtime type and keeps only the owners
        /// that have it, each paired with its own Item. With mixed owners, the result can therefore
        /// be shorter than itemProperties.
        /// </summary>
        static ItemProperty[] Siblings(ItemProperty[] itemProperties, string? name)
        {
            if (string.IsNullOrEmpty(name))
                return [];
            return itemProperties
                .Select(x => (x, info: x.PropertyOwner.GetType().GetProperty(name)))
                .Where(x => x.info is not null)
                .Select(x => new ItemProperty(x.x.Item, x.x.PropertyOwner, x.info!))
                .ToArray();
        }
    }
}
