/*
 * Wraps one TimelineVerticalLine in a bindable view model that exposes the line passed to its
 * constructor, read-only.
 */
using YukkuriMovieMaker.Project;

namespace YukkuriMovieMaker.ViewModels
{
    class TimelineVerticalLineSettingsViewModel : Commons.Bindable
    {
        public TimelineVerticalLineSettingsViewModel(TimelineVerticalLine verticalLine)
        {
            VerticalLine = verticalLine;
        }
        public TimelineVerticalLine VerticalLine { get; }
    }
}
