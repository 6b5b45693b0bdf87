/*
 * Lays out count copies of an image on a circle. For each copy it builds a transform, maps the
 * four corners of the input rectangle through it, and grows one shared bounding box. The result
 * bundles the matrices and corners of every copy with the union bounds. Its flag is true only when
 * the input bounds, every transformed corner and the union are all finite. The calculation uses no
 * GPU state, so equal inputs always give equal layouts.
 */
using System;
using System.Numerics;
using System.Runtime.CompilerServices;
using Vortice;

namespace YukkuriMovieMaker.Player.Video.Effects.CustomEffects
{
    /// <summary>
    /// 円形複製の行列、角座標、範囲計算
    /// GPU非依存で、同じ入力から同じ角座標と最終範囲を生成する
    /// </summary>
    internal static class CircularDuplicatorLayoutCalculator
    {
        public static CircularDuplicatorLayout Calculate(int count, double radius, double rate, bool isSync, RawRectF inputBounds)
        {
            // A zero or negative count gives no items, zero bounds and CanUseCustom false.
            if (count <= 0)
            {
                return new CircularDuplicatorLayout([], inputBounds, 0, 0, 0, 0, false);
            }

            var items = new CircularDuplicatorLayoutItem[count];
            var minX = float.PositiveInfinity;
            var minY = float.PositiveInfinity;
            var maxX = float.NegativeInfinity;
            var maxY = float.NegativeInfinity;
            var canUseCustom = AreFinite(inputBounds);
            var inputLeftTop = new Vector2(inputBounds.Left, inputBounds.Top);
            var inputRightTop = new Vector2(inputBounds.Right, inputBounds.Top);
            var inputRightBottom = new Vector2(inputBounds.Right, inputBounds.Bottom);
            var inputLeftBottom = new Vector2(inputBounds.Left, inputBounds.Bottom);

            for (var copyIndex = 0; copyIndex < count; copyIndex++)
            {
                var matrix = CalculateMatrix(copyIndex, count, radius, rate, isSync);
                var leftTop = Vector2.Transform(inputLeftTop, matrix);
                var rightTop = Vector2.Transform(inputRightTop, matrix);
                var rightBottom = Vector2.Transform(inputRightBottom, matrix);
                var leftBottom = Vector2.Transform(inputLeftBottom, matrix);

                minX = MathF.Min(minX, MathF.Min(MathF.Min(leftTop.X, rightTop.X), MathF.Min(rightBottom.X, leftBottom.X)));
                minY = MathF.Min(minY, MathF.Min(MathF.Min(leftTop.Y, rightTop.Y), MathF.Min(rightBottom.Y, leftBottom.Y)));
                maxX = MathF.Max(maxX, MathF.Max(MathF.Max(leftTop.X, rightTop.X), MathF.Max(rightBottom.X, leftBottom.X)));
                maxY = MathF.Max(maxY, MathF.Max(MathF.Max(leftTop.Y, rightTop.Y), MathF.Max(rightBottom.Y, leftBottom.Y)));
                // The flag stays true only while every corner seen so far is finite.
                canUseCustom = canUseCustom &&
                    AreFinite(leftTop) &&
                    AreFinite(rightTop) &&
                    AreFinite(rightBottom) &&
                    AreFinite(leftBottom);

                items[copyIndex] = new CircularDuplicatorLayoutItem(copyIndex, matrix, leftTop, rightTop, rightBottom, leftBottom);
            }

            canUseCustom = canUseCustom &&
                float.IsFinite(minX) &&
                float.IsFinite(minY) &&
                float.IsFinite(maxX) &&
                float.IsFinite(maxY);
            return new CircularDuplicatorLayout(items, inputBounds, minX, minY, maxX, maxY, canUseCustom);
        }

        /// <summary>
        /// theta = 2π·(rate/100)·(copyIndex/count − (count−1)/(2·count)), which centres the copies
        /// on angle 0: count 4 at rate 100 gives −3π/4, −π/4, π/4 and 3π/4, and rate 50 halves each
        /// angle.
        /// </summary>
        public static Matrix3x2 CalculateMatrix(int copyIndex, int count, double radius, double rate, bool isSync)
        {
            var theta = (float)(2 * Math.PI * (rate / 100 * copyIndex / count - rate / 100 * (count - 1) / count / 2));
            var matrix = Matrix3x2.Identity;
            // Matrix3x2 products apply left to right, so without isSync the copy first turns by
            // −theta, which the final rotation cancels: the copy keeps its orientation and only
            // moves. With isSync it turns by theta along with its place on the circle.
            if (!isSync)
            {
                matrix *= Matrix3x2.CreateRotation(-theta);
            }
            // Shift by radius toward negative y, then rotate about the origin by theta, so the
            // image origin ends at (0, −radius) rotated by theta.
            return matrix *
                (Matrix3x2.CreateTranslation(0, (float)-radius) *
                Matrix3x2.CreateRotation(theta));
        }

        private static bool AreFinite(RawRectF bounds)
        {
            return float.IsFinite(bounds.Left) &&
                float.IsFinite(bounds.Top) &&
                float.IsFinite(bounds.Right) &&
                float.IsFinite(bounds.Bottom);
        }

        private static bool AreFinite(Vector2 point)
        {
            return float.IsFinite(point.X) && float.IsFinite(point.Y);
        }
    }

    /// <summary>
    /// Immutable result of Calculate; Left, Top, Right and Bottom hold the union of the transformed
    /// corners of all copies, or zeros when there are no copies.
    /// </summary>
    internal sealed class CircularDuplicatorLayout
    {
        public CircularDuplicatorLayout(
            CircularDuplicatorLayoutItem[] items,
            RawRectF inputBounds,
            float left,
            float top,
            float right,
            float bottom,
            bool canUseCustom)
        {
            Items = items;
            InputBounds = inputBounds;
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
            CanUseCustom = canUseCustom;
        }

        public CircularDuplicatorLayoutItem[] Items { get; }
        public RawRectF InputBounds { get; }
        public float Left { get; }
        public float Top { get; }
        public float Right { get; }
        public float Bottom { get; }
        public bool CanUseCustom { get; }
    }

    /// <summary>
    /// One copy: its index, its transform, and the corners of the input rectangle after that
    /// transform.
    /// </summary>
    internal readonly record struct CircularDuplicatorLayoutItem(
        int CopyIndex,
        Matrix3x2 Matrix,
        Vector2 LeftTop,
        Vector2 RightTop,
        Vector2 RightBottom,
        Vector2 LeftBottom);
}
