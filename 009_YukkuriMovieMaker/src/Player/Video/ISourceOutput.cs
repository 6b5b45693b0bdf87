using System.Numerics;
using Vortice.Direct2D1;

namespace YukkuriMovieMaker.Player.Video
{
    /// <summary>
    /// One picture of a source with where it is drawn and how its timing is shifted (e.g. a
    /// character of a text shown later than the item starts).
    /// </summary>
    public interface ISourceOutput : IDisposable
    {
        ID2D1Image? Output { get; }
        Vector2 Center { get; }
        Vector2 DrawingOffset { get; }
        TimeSpan TimeOffset { get; }
        TimeSpan DurationOffset { get; }
        IVideoEffectProcessor? DrawingEffect { get; }
    }
}
