/*
 * Wraps one mesh deformation point for the editor, exposing its grid indices, a formatted position
 * and a selection flag kept on the point itself. It tracks only the first animation value of each
 * of X and Y, listens to their change events and the point's own, and re-raises them as change
 * notifications for Position and IsSelected. Dispose removes those three subscriptions.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using YukkuriMovieMaker.Project.Effects;

namespace YukkuriMovieMaker.ItemEditor.PropertyEditors
{
    internal class MeshDeformationEditorPointViewModel : Commons.Bindable, IDisposable
    {
        public MeshDeformationPoint Model { get; }
        public int HorizontalIndex { get; }
        public int VerticalIndex { get; }

        private readonly Commons.AnimationValue x;
        private readonly Commons.AnimationValue y;
        public string Position
        {
            // Rounds to whole pixels with F0; for example, 12.6 and -3.2 give "13px, -3px".
            get => $"{x.Value:F0}px, {y.Value:F0}px";
        }

        public bool IsSelected
        {
            get => Model.IsSelected;
            // The flag is stored on the model, and the model's change event comes back here
            // through Model_PropertyChanged.
            set => Set(() => Model.IsSelected, value);
        }
        public ICommand SelectCommand { get; }

        public MeshDeformationEditorPointViewModel(MeshDeformationPoint delta, int horizontalIndex, int verticalIndex, ICommand selectCommand)
        {
            Model = delta;
            HorizontalIndex = horizontalIndex;
            VerticalIndex = verticalIndex;
            // First throws if Values is empty, so each coordinate needs at least one value.
            x = delta.X.Values.First();
            y = delta.Y.Values.First();

            SelectCommand = selectCommand;

            x.PropertyChanged += XY_PropertyChanged;
            y.PropertyChanged += XY_PropertyChanged;
            Model.PropertyChanged += Model_PropertyChanged;
        }

        private void Model_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Only the IsSelected name is forwarded; other changes on the model are ignored.
            if (e.PropertyName == nameof(IsSelected))
            {
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        private void XY_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Any property change on either coordinate value refreshes the Position text.
            OnPropertyChanged(nameof(Position));
        }

        #region IDisposable

        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            // Makes repeated Dispose calls do nothing.
            if (!disposedValue)
            {
                if (disposing)
                {
                    x.PropertyChanged -= XY_PropertyChanged;
                    y.PropertyChanged -= XY_PropertyChanged;
                    Model.PropertyChanged -= Model_PropertyChanged;
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
