/*
 * Four direction values, Left to Down, numbered 0 to 3.
 */
namespace YukkuriMovieMaker.Brush
{
    internal enum GradientMeshHandleDirection
    {
        Left,
        Right,
        Up,
        Down,
    }
}
