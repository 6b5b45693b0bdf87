namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// How the timeline copies items to the clipboard. No caller reads a member yet.
    /// </summary>
    public class TimelineClipboardConfig
    {
    }
}
