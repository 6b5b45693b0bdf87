using Reactive.Bindings;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.ViewModels
{
    /// <summary>
    /// The gap on a layer between two neighbouring items; LeftItem is null for the gap before the
    /// first item of the layer.
    /// </summary>
    public class TimelineItemSpaceViewModel(IItem? leftItem, IItem rightItem, IReadOnlyReactiveProperty<Rect> viewport) : IDisposable
    {
        public IItem? LeftItem { get; } = leftItem;
        public IItem RightItem { get; } = rightItem;
        public IReadOnlyReactiveProperty<Rect> Viewport { get; } = viewport;

        public void Dispose()
        {
        }
    }
}
