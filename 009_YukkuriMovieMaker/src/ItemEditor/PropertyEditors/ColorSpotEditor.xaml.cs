/*
 * Code-behind for an editor control that passes its view model's BeginEdit and EndEdit events on
 * as its own, with itself as the sender. It also exposes two commands that act on the shared
 * ColorSpotEditorSettings: one resizes the canvas by drag distance and one resets the splitter
 * offset. When the DataContext is replaced, the old view model is unsubscribed and disposed, so
 * the control owns whatever view model it is given.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.Views.Behaviors;

namespace YukkuriMovieMaker.ItemEditor.PropertyEditors;
public partial class ColorSpotEditor : UserControl, IPropertyEditorControl2
{
    public event EventHandler? BeginEdit;
    public event EventHandler? EndEdit;

    public static readonly DependencyProperty ResizeCanvasCommandProperty =
        DependencyProperty.Register(nameof(ResizeCanvasCommand), typeof(ICommand), typeof(ColorSpotEditor), new(null));
    public ICommand ResizeCanvasCommand
    {
        get => (ICommand)GetValue(ResizeCanvasCommandProperty);
        set => SetValue(ResizeCanvasCommandProperty, value);
    }

    public static readonly DependencyProperty ResetCanvasSplitterCommandProperty =
        DependencyProperty.Register(nameof(ResetCanvasSplitterCommand), typeof(ICommand), typeof(ColorSpotEditor), new(null));
    public ICommand ResetCanvasSplitterCommand
    {
        get => (ICommand)GetValue(ResetCanvasSplitterCommandProperty);
        set => SetValue(ResetCanvasSplitterCommandProperty, value);
    }

    public ColorSpotEditor()
    {
        InitializeComponent();

        DataContextChanged += OnDataContextChanged;

        ResizeCanvasCommand = new ActionCommand(
            _ => true,
            arg =>
            {
                // Only drag parameters are handled; any other argument is ignored.
                if (arg is not DragBehavior.DragCommandParameter p)
                {
                    return;
                }

                var s = SettingsBase<ColorSpotEditorSettings>.Default;
                var old = s.CanvasHeight;
                s.CanvasHeight += p.Delta.Y;
                // The change is measured after the assignment, so if the setting's setter limits
                // the height, only the change actually applied is passed on. Example: height 200,
                // drag +30 gives 230, so delta is 30 and the splitter offset drops by 30.
                var delta = s.CanvasHeight - old;
                s.SplitterOffset -= delta;
            });

        ResetCanvasSplitterCommand = new ActionCommand(
            _ => true,
            _ =>
            {
                SettingsBase<ColorSpotEditorSettings>.Default.ResetSplitterOffset();
            });
    }

    private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (e.OldValue is ColorSpotEditorViewModel old)
        {
            // Unsubscribing before Dispose stops the discarded view model from raising edit events
            // through this control.
            old.BeginEdit -= OnBeginEdit;
            old.EndEdit -= OnEndEdit;
            old.Dispose();
        }
        if (e.NewValue is ColorSpotEditorViewModel vm)
        {
            vm.BeginEdit += OnBeginEdit;
            vm.EndEdit += OnEndEdit;
        }
    }

    private void OnBeginEdit(object? sender, EventArgs e)
    {
        BeginEdit?.Invoke(this, EventArgs.Empty);
    }

    private void OnEndEdit(object? sender, EventArgs e)
    {
        EndEdit?.Invoke(this, EventArgs.Empty);
    }

    public void SetEditorInfo(IEditorInfo info)
    {
        // This does nothing until a ColorSpotEditorViewModel has been set as the DataContext.
        if (DataContext is ColorSpotEditorViewModel vm)
        {
            vm.SetEditorInfo(info);
        }
    }
}
