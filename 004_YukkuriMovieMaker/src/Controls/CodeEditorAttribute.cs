/*
 * Describes a code-editor property editor by its settings. Create builds a CodeEditor, and
 * SetBindings binds its Text to the item properties and copies every setting onto it. Strategy
 * types are instantiated through their parameterless constructors, and null leaves a feature off.
 * ClearBindings removes only the Text binding.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls.AvalonEdit.AutoCompletionStrategy;
using YukkuriMovieMaker.Controls.AvalonEdit.FoldingStrategy;
using YukkuriMovieMaker.Controls.AvalonEdit.ToolBarStrategy;

namespace YukkuriMovieMaker.Controls;

/// <summary>
/// コードエディタのプロパティエディタ属性
/// </summary>
public class CodeEditorAttribute : PropertyEditorAttribute2
{
    /// <summary>
    /// Brace folding is on by default; completion and toolbar are off until a type is set. Each
    /// type needs a parameterless constructor, and the cast throws if it doesn't implement the
    /// matching interface.
    /// </summary>
    public Type? FoldingStrategyType { get; set; } = typeof(BraceFoldingStrategy);
    public Type? AutoCompletionStrategyType { get; set; }
    public Type? ToolBarStrategyType { get; set; }

    public bool ShowLineNumbers { get; set; } = true;
    public ScrollBarVisibility HorizontalScrollBarVisibility { get; set; } = ScrollBarVisibility.Hidden;
    public ScrollBarVisibility VerticalScrollBarVisibility { get; set; } = ScrollBarVisibility.Hidden;
    /// <summary>
    /// Overrides the control's "C#" default; it may be a highlighting name or a URI containing
    /// {theme}.
    /// </summary>
    public string Language { get; set; } = "HLSL";
    public double MaxHeight { get; set; } = 500;

    public CodeEditorAttribute()
    {
        MinHeight = 100;
    }

    public override FrameworkElement Create()
    {
        return new CodeEditor();
    }

    public override void SetBindings(FrameworkElement control, ItemProperty[] itemProperties)
    {
        if (control is not CodeEditor editor)
        {
            // Only controls made by Create are accepted.
            throw new ArgumentException("control must be " + nameof(CodeEditor));
        }

        editor.SetBinding(CodeEditor.TextProperty, Views.Converters.ItemPropertiesBinding.Create2(itemProperties));
        editor.ShowLineNumbers = ShowLineNumbers;
        editor.HorizontalScrollBarVisibility = HorizontalScrollBarVisibility;
        editor.VerticalScrollBarVisibility = VerticalScrollBarVisibility;
        editor.CodeLanguage = Language;
        editor.MaxHeight = MaxHeight;
        // New strategy instances are created on each call, so editors never share strategy
        // objects.
        editor.FoldingStrategy = FoldingStrategyType is null
            ? null
            : (IFoldingStrategy?)Activator.CreateInstance(FoldingStrategyType);
        editor.AutoCompletionStrategy = AutoCompletionStrategyType is null
            ? null
            : (IAutoCompletionStrategy?)Activator.CreateInstance(AutoCompletionStrategyType);
        editor.ToolBarStrategy = ToolBarStrategyType is null
            ? null
            : (IToolBarStrategy?)Activator.CreateInstance(ToolBarStrategyType);
    }

    public override void ClearBindings(FrameworkElement control)
    {
        // The other settings stay on the control.
        BindingOperations.ClearBinding(control, CodeEditor.TextProperty);
    }
}
