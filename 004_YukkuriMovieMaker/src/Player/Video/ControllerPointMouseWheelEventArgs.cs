/*
 * Event data for a mouse wheel turned over a control point, carrying the wheel delta.
 */
namespace YukkuriMovieMaker.Player.Video
{
    public class ControllerPointMouseWheelEventArgs(double delta) : EventArgs
    {
        public double Delta { get; } = delta;
    }
}
