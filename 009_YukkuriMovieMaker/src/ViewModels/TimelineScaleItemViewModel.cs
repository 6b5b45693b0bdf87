/*
 * Holds one mark of the timeline scale as reactive values: its x position, two size flags, and a
 * time.
 */
using System.ComponentModel;
using Reactive.Bindings;

namespace YukkuriMovieMaker.ViewModels
{
    public class TimelineScaleItemViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Handlers are discarded and never raised; bindings follow the reactive properties
        /// instead.
        /// </summary>
        public event PropertyChangedEventHandler? PropertyChanged { add { } remove { } }

        public IReactiveProperty<double> X { get; } = new ReactivePropertySlim<double>(0);
        public IReactiveProperty<bool> IsLarge { get; } = new ReactivePropertySlim<bool>(false);
        public IReactiveProperty<bool> IsMiddle { get; } = new ReactivePropertySlim<bool>(false);
        public IReactiveProperty<TimeSpan> TimeSpan { get; } = new ReactivePropertySlim<TimeSpan>(System.TimeSpan.Zero);
    }
}
