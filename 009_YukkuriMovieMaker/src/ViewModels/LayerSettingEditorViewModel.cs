/*
 * Presents one layer's visibility, label, color and volume, read from and written to the index
 * collections of the timeline's LayerSettings. Each setter writes back only when the value
 * differs, then raises its own change notification. The view model listens to LayerSettings and
 * raises notifications for all four properties when its Items changes. Dispose removes that
 * subscription.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Media;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project;

namespace YukkuriMovieMaker.ViewModels
{
    public class LayerSettingEditorViewModel : Bindable, IDisposable
    {
        public bool IsVisible
        {
            // The layer index is used directly on each collection, so it must be valid for all
            // four of them.
            get => layerSettings.IsVisibles[layer];
            set
            {
                // Comparing first means assigning the current value writes nothing and raises no
                // notification.
                if (layerSettings.IsVisibles[layer] != value)
                {
                    layerSettings.IsVisibles[layer] = value;
                    OnPropertyChanged();
                }
            }
        }
        public string Label
        {
            get => layerSettings.Labels[layer];
            set
            {
                if (layerSettings.Labels[layer] != value)
                {
                    layerSettings.Labels[layer] = value;
                    OnPropertyChanged();
                }
            }
        }
        public Color Color
        {
            get => layerSettings.Colors[layer];
            set
            {
                if (layerSettings.Colors[layer] != value)
                {
                    layerSettings.Colors[layer] = value;
                    OnPropertyChanged();
                }
            }
        }
        public double Volume
        {
            get => layerSettings.Volumes[layer];
            set
            {
                if (layerSettings.Volumes[layer] != value)
                {
                    layerSettings.Volumes[layer] = value;
                    OnPropertyChanged();
                }
            }
        }

        public ICommand ClearColorCommand { get; }

        readonly LayerSettings layerSettings;
        readonly int layer;
        private readonly Timeline timeline;

        public LayerSettingEditorViewModel(Timeline timeline, int layer)
        {
            this.layer = layer;
            this.timeline = timeline;

            timeline.LayerSettings.PropertyChanged += LayerSettings_PropertyChanged;

            layerSettings = timeline.LayerSettings;
            // The command can always run and clears through the Color setter, so nothing is raised
            // when the color is already transparent.
            ClearColorCommand = new ActionCommand(
                _ => true,
                _ => Color = Colors.Transparent
                );
        }

        private void LayerSettings_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Only a change to Items is handled; other LayerSettings property names are ignored.
            if (e.PropertyName == nameof(LayerSettings.Items))
            {
                // After Items changes, raising all four names makes bindings read this layer's
                // values again from the collections.
                var list = new[]
                {
                    nameof(IsVisible),
                    nameof(Label),
                    nameof(Color),
                    nameof(Volume),
                };
                foreach (var item in list)
                {
                    OnPropertyChanged(item);
                }
            }
        }

        #region IDisposable Support
        private bool disposedValue;

        /// <summary>
        /// The disposedValue flag makes a second Dispose call do nothing; the event is only
        /// unhooked when disposing is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // This removes the handler that ties this view model to the LayerSettings
                    // event.
                    timeline.LayerSettings.PropertyChanged -= LayerSettings_PropertyChanged;
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
