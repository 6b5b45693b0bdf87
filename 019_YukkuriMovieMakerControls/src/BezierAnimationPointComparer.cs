/*
 * Compares Bezier animation points by value on the anchor and both control points; the editor uses
 * it to test whether the curve equals a saved preset.
 */
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Controls
{
    internal class BezierAnimationPointComparer : IEqualityComparer<BezierAnimationPoint?>
    {
        public bool Equals(BezierAnimationPoint? x, BezierAnimationPoint? y)
        {
            if(x is null && y is not null)
            {
                return false;
            }
            if (x is not null && y is null)
            {
                return false;
            }
            if(x!.Point.Equals(y!.Point) && 
                x.ControlPoint1.Equals(y.ControlPoint1) && 
                x.ControlPoint2.Equals(y.ControlPoint2))
            {
                return true;
            }
            return false;
        }

        public int GetHashCode([DisallowNull] BezierAnimationPoint obj)
        {
            // Hashes the same three values that Equals compares, so equal points get equal hashes.
            return HashCode.Combine(obj.Point, obj.ControlPoint1, obj.ControlPoint2);
        }
    }
}
