/*
 * Immutable value record of one gradient mesh point's position, color and four optional handle
 * vectors, compared by value.
 */
using System.Numerics;
using System.Windows.Media;

namespace YukkuriMovieMaker.Brush
{
    readonly record struct GradientMeshPointSnapshot(
        Vector2 Position,
        Color Color)
    {
        /// <summary>
        /// Handles sit outside the constructor, so each defaults to null until set by an
        /// initializer or a with-expression.
        /// </summary>
        public Vector2? LeftHandle { get; init; }
        public Vector2? RightHandle { get; init; }
        public Vector2? UpHandle { get; init; }
        public Vector2? DownHandle { get; init; }
    }
}
