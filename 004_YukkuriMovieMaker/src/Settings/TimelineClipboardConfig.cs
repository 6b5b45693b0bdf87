namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// How the timeline copies items to the clipboard; it holds no setting of its own.
    /// </summary>
    public class TimelineClipboardConfig
    {
    }
}
