/*
 * Hosts the gradient mesh property editor and attaches it to whichever GradientMeshEditorViewModel
 * becomes its DataContext. It relays that view model's BeginEdit and EndEdit as the control's own
 * events, and disposes a view model once it is replaced. Two commands act on the shared
 * GradientMeshEditorSettings.Default rather than on the view model: one resizes the canvas from a
 * drag, the other resets the splitter offset.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.Views.Behaviors;

namespace YukkuriMovieMaker.ItemEditor.PropertyEditors;

/// <summary>
/// GradientMeshEditor.xaml の相互作用ロジック
/// </summary>
public partial class GradientMeshEditor : UserControl, IPropertyEditorControl2
{
    public static readonly DependencyProperty ResizeCanvasCommandProperty = DependencyProperty.Register(
        nameof(ResizeCanvasCommand), typeof(ICommand), typeof(GradientMeshEditor));
    public static readonly DependencyProperty ResetCanvasSplitterCommandProperty = DependencyProperty.Register(
        nameof(ResetCanvasSplitterCommand), typeof(ICommand), typeof(GradientMeshEditor));

    public ICommand ResizeCanvasCommand
    {
        get => (ICommand)GetValue(ResizeCanvasCommandProperty);
        set => SetValue(ResizeCanvasCommandProperty, value);
    }

    public ICommand ResetCanvasSplitterCommand
    {
        get => (ICommand)GetValue(ResetCanvasSplitterCommandProperty);
        set => SetValue(ResetCanvasSplitterCommandProperty, value);
    }

    public event EventHandler? BeginEdit;
    public event EventHandler? EndEdit;

    public GradientMeshEditor()
    {
        InitializeComponent();

        DataContextChanged += OnDataContextChanged;

        ResizeCanvasCommand = new ActionCommand(_ => true, arg =>
        {
            // Only drag gestures carry a delta; any other parameter leaves the settings untouched.
            if (arg is not DragBehavior.DragCommandParameter dragParameter) return;

            var settings = GradientMeshEditorSettings.Default;
            // The change is read back from the setting rather than taken straight from Delta.Y, so
            // the splitter offset moves by the height change the setting actually stored. With
            // height 300 and a drag of +20, height becomes 320 and the offset drops by 20.
            var oldHeight = settings.CanvasHeight;
            settings.CanvasHeight += dragParameter.Delta.Y;
            var newHeight = settings.CanvasHeight;
            var deltaHeight = newHeight - oldHeight;
            settings.SplitterOffset -= deltaHeight;
        });

        ResetCanvasSplitterCommand = new ActionCommand(_ => true, _ =>
        {
            GradientMeshEditorSettings.Default.ResetSplitterOffset();
        });
    }

    private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        // Handlers are detached before disposal so the old view model can no longer raise edit
        // events through this control. A null new value, as set when bindings are cleared, runs
        // only this branch.
        if (e.OldValue is GradientMeshEditorViewModel oldViewModel)
        {
            oldViewModel.BeginEdit -= OnBeginEdit;
            oldViewModel.EndEdit -= OnEndEdit;
            oldViewModel.Dispose();
        }

        if (e.NewValue is GradientMeshEditorViewModel newViewModel)
        {
            newViewModel.BeginEdit += OnBeginEdit;
            newViewModel.EndEdit += OnEndEdit;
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
        // Without a view model in DataContext, for instance before bindings are set, the editor
        // info is dropped.
        if (DataContext is GradientMeshEditorViewModel viewModel)
        {
            viewModel.SetEditorInfo(info);
        }
    }
}
