/*
 * Backs the motion tracking path editor: its command opens an analyzer on the given path, then
 * copies the analyzer's tracking rectangles back onto that path, raising BeginEdit before and
 * EndEdit after the write.
 */
using System;
using System.ComponentModel;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project.Effects;
using YukkuriMovieMaker.UndoRedo;
using System.Windows.Input;

namespace YukkuriMovieMaker.ItemEditor.PropertyEditors
{
    internal class MotionTrackingPathEditorViewModel : UndoRedoable, IPropertyEditorControl
    {
        public IEditorInfo? EditorInfo { get; set; }

        public MotionTrackingPreprocessedPath Path { get; }

        private INotifyPropertyChanged? modalViewModel = null;
        public INotifyPropertyChanged? ModalViewModel
        {
            get => modalViewModel;
            set => Set(ref modalViewModel, value);
        }

        public event EventHandler? BeginEdit;
        public event EventHandler? EndEdit;

        public ICommand OpenAnalyzerCommand { get; }

        public MotionTrackingPathEditorViewModel(MotionTrackingPreprocessedPath path)
        {
            Path = path;
            OpenAnalyzerCommand = new ActionCommand(_ => true, _ =>
            {
                // IsEditing stays true only while the analyzer is in use, and is reset before the
                // edit events fire.
                path.IsEditing = true;
                // EditorInfo must be set before the command runs; the analyzer is disposed only
                // after its rectangles are copied.
                using (var vm = new MotionTrackingAnalyzerViewModel(EditorInfo!, path))
                {
                    ModalViewModel = vm;
                    ModalViewModel = null;
                    path.IsEditing = false;
                    BeginEdit?.Invoke(this, EventArgs.Empty);
                    path.Rects = vm.TrackingRects;
                    EndEdit?.Invoke(this, EventArgs.Empty);
                }
            });
        }
    }
}
