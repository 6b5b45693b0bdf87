namespace YukkuriMovieMaker.Controls
{
    /// <summary>The order of an EnumComboBox's items: by value, by member name, by display name, or by Display.Order.</summary>
    public enum EnumComboBoxItemOrderRule
    {
        VALUE,
        ValueName,
        DisplayName,
        DisplayOrder,
    }

    /// <summary>How a FrameNumberEditor shows its value (Texts.FrameNumberEditorMode*).</summary>
    public enum FrameNumberEditorMode
    {
        Frame,
        Seconds,
        Time,
    }

    /// <summary>Whether a PopupButton's popup can be resized by the user.</summary>
    public enum PopupButtonResizeMode
    {
        None,
        Both,
    }
}
