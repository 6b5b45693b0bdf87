namespace YukkuriMovieMaker.Plugin
{
    /// <summary>
    /// A tool pane's view model that follows the shown timeline.
    /// </summary>
    public interface ITimelineToolViewModel
    {
        void SetTimelineToolInfo(TimelineToolInfo info);
    }
}
