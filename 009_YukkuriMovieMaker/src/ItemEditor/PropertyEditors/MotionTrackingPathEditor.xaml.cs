/*
 * Edits a motion-tracking path by using a MotionTrackingPathEditorViewModel, built from the Path
 * and EditorInfo dependency properties, as its DataContext. Setting Path unhooks the current view
 * model and builds a fresh one that keeps the current EditorInfo. Setting EditorInfo updates an
 * existing view model, or builds one from the current Path when none exists yet. The view model's
 * BeginEdit and EndEdit are re-raised from this control, and a change of its ModalViewModel opens
 * a dialog.
 */
using System;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Shapes;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Effects;
using YukkuriMovieMaker.Views.Behaviors;

namespace YukkuriMovieMaker.ItemEditor.PropertyEditors
{
    public partial class MotionTrackingPathEditor : UserControl, IPropertyEditorControl2
    {
        public static readonly DependencyProperty EditorInfoProperty =
            DependencyProperty.Register(
                nameof(EditorInfo),
                typeof(IEditorInfo),
                typeof(MotionTrackingPathEditor),
                new PropertyMetadata(null, (s, a) =>
                {
                    if (s is not MotionTrackingPathEditor editor) return;
                    var info = (IEditorInfo)a.NewValue;

                    // Whichever of EditorInfo and Path is set first creates the view model; a
                    // later EditorInfo change only updates it in place.
                    if (editor.DataContext is MotionTrackingPathEditorViewModel vm)
                    {
                        vm.EditorInfo = info;
                    }
                    else
                    {
                        // Path may still be null here when EditorInfo arrives first; if Path is
                        // set later, its callback replaces this view model.
                        vm = new MotionTrackingPathEditorViewModel(editor.Path)
                        {
                            EditorInfo = info,
                        };
                        editor.SubscribeVM(vm);
                        editor.DataContext = vm;
                    }
                }
                ));

        public static readonly DependencyProperty PathProperty =
            DependencyProperty.Register(
                nameof(PathProperty),
                typeof(MotionTrackingPreprocessedPath),
                typeof(MotionTrackingPathEditor),
                new PropertyMetadata(null, (s, a) =>
                {
                    if (s is not MotionTrackingPathEditor editor) return;
                    // Unhooking the old view model stops its events from reaching this control
                    // once it is no longer the DataContext.
                    if (editor.DataContext is MotionTrackingPathEditorViewModel oldvm)
                    {
                        editor.UnsubscribeVM(oldvm);
                    }
                    // EditorInfo is carried over so that a path change does not lose the editor
                    // context already supplied.
                    var vm = new MotionTrackingPathEditorViewModel((MotionTrackingPreprocessedPath)a.NewValue)
                    {
                        EditorInfo = editor.EditorInfo,
                    };
                    editor.SubscribeVM(vm);
                    editor.DataContext = vm;
                }
                ));

        public IEditorInfo EditorInfo { get => (IEditorInfo)GetValue(EditorInfoProperty); set => SetValue(EditorInfoProperty, value); }
        public MotionTrackingPreprocessedPath Path { get => (MotionTrackingPreprocessedPath)GetValue(PathProperty); set => SetValue(PathProperty, value); }

        public event EventHandler BeginEdit;
        public event EventHandler EndEdit;

        public MotionTrackingPathEditor()
        {
            InitializeComponent();
        }

        public void SetEditorInfo(IEditorInfo info)
        {
            EditorInfo = info;
        }
        /// <summary>
        /// SubscribeVM and UnsubscribeVM must stay symmetric: each handler added here is removed
        /// there when Path replaces the view model.
        /// </summary>
        private void SubscribeVM(MotionTrackingPathEditorViewModel vm)
        {
            vm.BeginEdit += Editor_BeginEdit;
            vm.EndEdit += Editor_EndEdit;
            vm.PropertyChanged += VM_PropertyChanged;
        }

        private void UnsubscribeVM(MotionTrackingPathEditorViewModel vm)
        {
            vm.BeginEdit -= Editor_BeginEdit;
            vm.EndEdit -= Editor_EndEdit;
            vm.PropertyChanged -= VM_PropertyChanged;
        }

        /// <summary>
        /// The analyzer set in ModalViewModel is shown as a dialog over this editor's window until it closes.
        /// </summary>
        void VM_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(MotionTrackingPathEditorViewModel.ModalViewModel) && sender is MotionTrackingPathEditorViewModel vm)
                Views.MainView.ShowModal(Window.GetWindow(this), vm.ModalViewModel);
        }

        void Editor_BeginEdit(object sender, EventArgs e)
        {
            // Re-raised with this control as sender, so listeners see the editor rather than its
            // view model.
            BeginEdit?.Invoke(this, e);
        }

        void Editor_EndEdit(object sender, EventArgs e)
        {
            EndEdit?.Invoke(this, e);
        }

    }
}
