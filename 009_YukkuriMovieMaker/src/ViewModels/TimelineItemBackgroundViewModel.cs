using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.ViewModels
{
    /// <summary>
    /// The background a group item lays over the layers it covers.
    /// </summary>
    public class TimelineItemBackgroundViewModel(Timeline timeline, GroupItem item) : IDisposable
    {
        public Timeline Timeline { get; } = timeline;
        public GroupItem Item { get; } = item;

        public void Dispose()
        {
        }
    }
}
