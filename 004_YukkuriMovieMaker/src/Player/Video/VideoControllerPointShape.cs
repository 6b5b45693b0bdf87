/*
 * Shapes a video controller point can be drawn with, including None.
 */
namespace YukkuriMovieMaker.Player.Video;

public enum VideoControllerPointShape
{
    None,
    Circle,
    SmallCircle,
    Point,
    Diamond
}
