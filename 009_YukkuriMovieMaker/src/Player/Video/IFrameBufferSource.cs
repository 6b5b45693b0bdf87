using Vortice.Direct2D1;

namespace YukkuriMovieMaker.Player.Video
{
    /// <summary>
    /// A source that reads what the layers below it have drawn: TimelineSource hands it that
    /// picture as Input before updating it.
    /// </summary>
    interface IFrameBufferSource : ISource
    {
        ID2D1Image? Input { get; set; }
        System.Drawing.Size FrameSize { get; set; }
        bool ClearBackground { get; }
    }
}
