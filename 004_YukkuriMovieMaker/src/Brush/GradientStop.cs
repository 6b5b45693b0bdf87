/*
 * Defines a gradient stop whose offset and color assignments go through the inherited Set, and an
 * equality comparer that treats two stops as equal when their offset and color match. Clone builds
 * a fresh stop from the same two values.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Media;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Brush
{
    public class GradientStop : UndoRedoable
    {
        double offset;
        public double Offset
        {
            get => offset;
            set => Set(ref offset, value);
        }
        /// <summary>
        /// Starts transparent, so a stop made with the parameterless constructor draws nothing
        /// until given a color.
        /// </summary>
        Color color = Colors.Transparent;
        public Color Color
        {
            get => color;
            set => Set(ref color, value);
        }

        public GradientStop() { }

        public GradientStop(double position, Color color)
        {
            Offset = position;
            Color = color;
        }

        public GradientStop Clone()
        {
            return new GradientStop(Offset, Color);
        }
    }

    public class GradientStopComparer : IEqualityComparer<GradientStop>
    {
        public bool Equals(GradientStop? x, GradientStop? y)
        {
            // Reference equality covers the same-instance case and the both-null case.
            if(x == y)
            {
                return true;
            }
            if(x == null || y == null)
            {
                return false;
            }
            return x.Offset == y.Offset && x.Color == y.Color;
        }

        public int GetHashCode([DisallowNull] GradientStop obj)
        {
            // Combines the same two values that Equals compares, so stops that compare equal get
            // the same hash.
            return obj.Offset.GetHashCode() ^ obj.Color.GetHashCode();
        }
    }
}
