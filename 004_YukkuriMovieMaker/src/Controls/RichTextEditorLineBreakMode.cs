using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Controls
{
    /// <summary>Which key breaks the line in the rich text editor; the other one submits.</summary>
    public enum RichTextEditorLineBreakMode
    {
        [Display(Name = nameof(Texts.RichTextEditorLineBreakModeEnterName), Description = nameof(Texts.RichTextEditorLineBreakModeEnterDesc), ResourceType = typeof(Texts))]
        Enter,
        [Display(Name = nameof(Texts.RichTextEditorLineBreakModeShiftEnterName), Description = nameof(Texts.RichTextEditorLineBreakModeShiftEnterDesc), ResourceType = typeof(Texts))]
        ShiftEnter,
        // 019's TextEditor names the same two modes after the Return key.
        Return = Enter,
        ShiftReturn = ShiftEnter,
    }
}
