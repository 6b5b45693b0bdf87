namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// A video frame size offered in the video settings.
    /// </summary>
    public class FrameSizePreset(int width, int height)
    {
        public int Width { get; set; } = width;
        public int Height { get; set; } = height;
    }
}
