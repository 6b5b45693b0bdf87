/*
 * Declares one method returning a bounds quad as Vector2 points.
 */
using System.Numerics;

namespace YukkuriMovieMaker.Player.Video
{
    internal interface IBoundsQuadProvider
    {
        Vector2[] GetBoundsQuad();
    }
}
