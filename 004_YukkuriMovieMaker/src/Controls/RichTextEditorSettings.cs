/*
 * Holds three rich text editor preferences that raise change notification through Bindable.Set. By
 * default the font family is shown, styled pasting from other apps is off, and Enter breaks the
 * line.
 */
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Controls
{
    /// <summary>Settings of the rich text editor, kept in ControlSettings.</summary>
    public class RichTextEditorSettings : Bindable
    {
        bool isFontFamilyVisible = true;
        public bool IsFontFamilyVisible { get => isFontFamilyVisible; set => Set(ref isFontFamilyVisible, value); }

        bool allowStyledPastingFromOtherApps;
        public bool AllowStyledPastingFromOtherApps { get => allowStyledPastingFromOtherApps; set => Set(ref allowStyledPastingFromOtherApps, value); }

        /// <summary>
        /// Return and ShiftReturn share their values with Enter and ShiftEnter, so comparing
        /// against either name gives the same result.
        /// </summary>
        RichTextEditorLineBreakMode lineBreakMode = RichTextEditorLineBreakMode.Enter;
        public RichTextEditorLineBreakMode LineBreakMode { get => lineBreakMode; set => Set(ref lineBreakMode, value); }
    }
}
