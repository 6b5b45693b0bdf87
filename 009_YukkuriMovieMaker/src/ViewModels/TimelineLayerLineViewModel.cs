/*
 * Keeps one layer's row of the timeline in step with the view, turning the shared viewport, the
 * layer height setting, the timeline's layer settings and selection, and the hovered layer index
 * into bindable properties. Each source is subscribed once in the constructor, and every
 * subscription goes into one disposer, which Dispose releases.
 */
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Media;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.ViewModels
{
    public class TimelineLayerLineViewModel : Bindable, IFastCanvasItemsControlViewModel, IDisposable
    {
        public double Left { get => left; private set => Set(ref left, value); }
        private double left;

        public double Top { get => top; private set => Set(ref top, value); }
        private double top;

        public double Width { get => width; private set => Set(ref width, value); }
        private double width;

        public double Height { get => height; private set => Set(ref height, value); }
        private double height;

        public bool IsHidden { get => isHidden; private set => Set(ref isHidden, value); }
        private bool isHidden;

        public bool IsSelected { get => isSelected; private set => Set(ref isSelected, value); }
        private bool isSelected;

        public bool IsMouseOver { get => isMouseOver; private set => Set(ref isMouseOver, value); }
        private bool isMouseOver;

        public IReadOnlyReactiveProperty<Color> Color { get; }

        private readonly System.Reactive.Disposables.CompositeDisposable disposer = new();

        public TimelineLayerLineViewModel(int layer, IReadOnlyReactiveProperty<Rect> viewport, Project.Timeline timeline, ReactiveProperty<int> mouseOveredLayerIndex)
        {
            // Left and Width copy the viewport, so the row spans whatever part of the timeline is
            // visible horizontally.
            viewport.Select(x => x.Left).Subscribe(x => Left = x).AddTo(disposer);

            // Top is layer height times layer index; with a height of 40, layer 3 sits at 120.
            YukkuriMovieMaker.Settings.YMMSettings.Default.ObserveProperty(x => x.LayerHeight)
                .Select(x => x * layer)
                .Subscribe(x => Top = x)
                .AddTo(disposer);

            viewport.Select(x => x.Width).Subscribe(x => Width = x).AddTo(disposer);

            YukkuriMovieMaker.Settings.YMMSettings.Default.ObserveProperty(x => x.LayerHeight)
                .Select(x => x)
                .Subscribe(x => Height = x)
                .AddTo(disposer);

            // Any property change on the layer settings re-reads this layer's visibility,
            // whichever property changed.
            timeline.LayerSettings.PropertyChangedAsObservable()
                .Select(p => !timeline.LayerSettings.IsVisibles[layer])
                .Subscribe(x => IsHidden = x)
                .AddTo(disposer);
            timeline.LayerSelection.PropertyChangedAsObservable()
               .Select(p => timeline.LayerSelection[layer])
               .Subscribe(x => IsSelected = x)
               .AddTo(disposer);


            // These two sources only report later changes, so their current values are set here.
            IsHidden = !timeline.LayerSettings.IsVisibles[layer];
            IsSelected = timeline.LayerSelection[layer];

            // Color picks this layer's entry from Colors each time the Colors property is reported
            // changed.
            Color = timeline.LayerSettings.ObserveProperty(x => x.Colors).Select(x => x[layer]).ToReadOnlyReactivePropertySlim().AddTo(disposer);
            // Only the row whose index equals the hovered index reports IsMouseOver as true.
            mouseOveredLayerIndex.Select(x => x == layer).Subscribe(x => IsMouseOver = x).AddTo(disposer);
        }

        public void Dispose()
        {
            disposer.Dispose();
        }
    }
}
