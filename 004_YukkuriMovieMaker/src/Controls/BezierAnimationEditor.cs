/*
 * Wraps a BezierAnimationEditorViewModel around the Bezier dependency property and keeps at most
 * one view model alive at a time. A new Bezier value, Loaded with no view model, and Unloaded all
 * go through SetViewModel, which unhooks and disposes the old view model before wiring up the
 * next. The control's current size and the editor info from the property grid are copied into each
 * new view model, and later size changes are forwarded as they arrive. Events the view model
 * raises are raised again with the control as sender, and a preset-name request is answered with a
 * modal dialog.
 */
using System.Windows;
using System.Windows.Controls;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Views.Behaviors;

namespace YukkuriMovieMaker.Controls
{
    /// <summary>
    /// Edits a BezierAnimation curve. The look comes from Themes/Generic.xaml, whose template binds
    /// to ViewModel; the control passes the view model's edit and seek events on.
    /// </summary>
    public class BezierAnimationEditor : Control, IPropertyEditorControl2
    {
        static BezierAnimationEditor()
        {
            // Points the default style key at this type so WPF takes the control's template from
            // the theme dictionary; without it the control gets no template of its own.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BezierAnimationEditor), new FrameworkPropertyMetadata(typeof(BezierAnimationEditor)));
        }

        public event EventHandler? BeginEdit;
        public event EventHandler? EndEdit;
        public event EventHandler<BezierAnimationEditorSeekEventArgs>? Seek;

        public static readonly DependencyProperty BezierProperty =
            DependencyProperty.Register(nameof(Bezier), typeof(BezierAnimation), typeof(BezierAnimationEditor), new PropertyMetadata(null, OnBezierChanged));
        public BezierAnimation? Bezier
        {
            get => (BezierAnimation?)GetValue(BezierProperty);
            set => SetValue(BezierProperty, value);
        }

        /// <summary>
        /// Read-only: only SetViewModel writes it, through the key, so template bindings can read
        /// the view model but cannot replace it.
        /// </summary>
        static readonly DependencyPropertyKey ViewModelPropertyKey =
            DependencyProperty.RegisterReadOnly(nameof(ViewModel), typeof(object), typeof(BezierAnimationEditor), new PropertyMetadata(null));
        public static readonly DependencyProperty ViewModelProperty = ViewModelPropertyKey.DependencyProperty;
        /// <summary>The editor's view model (internal type, so exposed as object for bindings).</summary>
        public object? ViewModel => GetValue(ViewModelProperty);

        /// <summary>
        /// Holds the same instance as the ViewModel property; SetViewModel always updates the two
        /// together.
        /// </summary>
        BezierAnimationEditorViewModel? viewModel;
        /// <summary>
        /// Kept so that a view model created later, on Loaded or for a new Bezier, still gets info
        /// that was handed in before it existed.
        /// </summary>
        IEditorInfo? editorInfo;

        public BezierAnimationEditor()
        {
            // e.NewSize is the whole control's size, used as the canvas size. Before a view model
            // exists, the size is dropped here, and SetViewModel reads ActualWidth and
            // ActualHeight instead.
            SizeChanged += (s, e) =>
            {
                if (viewModel is not null)
                    viewModel.CanvasSize = e.NewSize;
            };
            // Unloading disposes the view model and clears ViewModel; Loaded below builds a new
            // one from the same Bezier if the control is loaded again.
            Unloaded += (s, e) => SetViewModel(null);
            Loaded += (s, e) =>
            {
                // The null check stops Loaded from replacing a view model that OnBezierChanged
                // already built before the control was loaded.
                if (viewModel is null && Bezier is not null)
                    SetViewModel(new BezierAnimationEditorViewModel(Bezier));
            };
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // A right click keeps its place on the canvas, where the context menu's add command
            // then puts the new point.
            if (GetTemplateChild("PART_Canvas") is Canvas canvas)
            {
                canvas.MouseRightButtonDown += (s, e) =>
                {
                    var point = e.GetPosition(canvas);
                    // Both positions are the click point and the delta is default, so the command
                    // sees a zero-length drag at the point where the button went down.
                    viewModel?.SaveRightClickPointCommand.Execute(new DragBehavior.DragCommandParameter(point, point, default));
                };
            }
        }

        private static void OnBezierChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var editor = (BezierAnimationEditor)d;
            // Every change to Bezier throws away the old view model; a null value leaves the
            // editor with no view model.
            editor.SetViewModel(e.NewValue is BezierAnimation bezier ? new BezierAnimationEditorViewModel(bezier) : null);
        }

        private void SetViewModel(BezierAnimationEditorViewModel? newViewModel)
        {
            // The handlers are removed before Dispose, so the old view model can no longer raise
            // events through this control once it has been replaced.
            if (viewModel is not null)
            {
                viewModel.BeginEdit -= ViewModel_BeginEdit;
                viewModel.EndEdit -= ViewModel_EndEdit;
                viewModel.Seek -= ViewModel_Seek;
                viewModel.PresetSaving -= ViewModel_PresetSaving;
                viewModel.Dispose();
            }
            viewModel = newViewModel;
            if (viewModel is not null)
            {
                viewModel.BeginEdit += ViewModel_BeginEdit;
                viewModel.EndEdit += ViewModel_EndEdit;
                viewModel.Seek += ViewModel_Seek;
                viewModel.PresetSaving += ViewModel_PresetSaving;
                // A size of zero means layout has not run yet; in that case the SizeChanged
                // handler supplies the size later.
                if (ActualWidth > 0 && ActualHeight > 0)
                    viewModel.CanvasSize = new Size(ActualWidth, ActualHeight);
                if (editorInfo is not null)
                    viewModel.EditorInfo = editorInfo;
            }
            // Published last, after the events are hooked and the size and info are set, so
            // template bindings only ever see a prepared view model.
            SetValue(ViewModelPropertyKey, viewModel);
        }

        /// <summary>
        /// Works whether or not a view model exists yet: the info reaches the current view model
        /// and is kept for any later one.
        /// </summary>
        public void SetEditorInfo(IEditorInfo info)
        {
            editorInfo = info;
            if (viewModel is not null)
                viewModel.EditorInfo = info;
        }

        private void ViewModel_BeginEdit(object? sender, EventArgs e) => BeginEdit?.Invoke(this, e);
        private void ViewModel_EndEdit(object? sender, EventArgs e) => EndEdit?.Invoke(this, e);
        private void ViewModel_Seek(object? sender, BezierAnimationEditorSeekEventArgs e) => Seek?.Invoke(this, e);

        /// <summary>
        /// Answers through the same event args. If the dialog is confirmed, e.Name becomes the
        /// entered name; any other outcome sets e.IsCancel. ShowDialog blocks, so the view model
        /// reads the answer once this handler returns.
        /// </summary>
        private void ViewModel_PresetSaving(object? sender, BezierAnimationSavePresetEventArgs e)
        {
            var dialog = new BezierAnimationSavePresetDialog(e.Name) { Owner = Window.GetWindow(this) };
            if (dialog.ShowDialog() == true)
                e.Name = dialog.Result;
            else
                e.IsCancel = true;
        }
    }
}
