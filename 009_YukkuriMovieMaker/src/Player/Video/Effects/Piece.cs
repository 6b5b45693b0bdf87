using System.Drawing;
using System.Numerics;
using Vortice;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    /// <summary>
    /// One fragment of the crash effects: a quadrilateral of the picture that is blown away from the
    /// impact point, turns about a random axis and falls. <see cref="Matrix"/> takes the fragment
    /// from its place in the picture to where it is after <c>time</c>; the shader
    /// <see cref="CustomEffects.Piece"/> cuts it out by <see cref="Points"/>.
    /// </summary>
    internal sealed class Piece
    {
        /// <summary>Pixels per second of a fragment thrown at speed 1 (100%).</summary>
        const float BaseSpeed = 1000f;
        /// <summary>Pixels per second squared of the fall at fall speed 1 (100%).</summary>
        const float BaseGravity = 2000f;

        public PointF[] Points { get; }
        public Matrix4x4 Matrix { get; }

        readonly Matrix4x4 camera;

        /// <param name="points">The four corners, clockwise from the top left.</param>
        /// <param name="time">Time since the break began.</param>
        /// <param name="center">The centre of the four corners.</param>
        /// <param name="position">The impact point the fragments fly away from.</param>
        /// <param name="radius">The distance of the picture's farthest corner from its origin; distances are measured against it.</param>
        /// <param name="random">Draws the fragment's own scatter; the caller seeds it so the fragments repeat from frame to frame.</param>
        /// <param name="size">The cell size the picture was cut with (the motion does not depend on it).</param>
        /// <param name="speed">Flying speed, 1 = 100%.</param>
        /// <param name="fallSpeed">Falling speed, 1 = 100%.</param>
        /// <param name="delay">How long (seconds at 1) a fragment at the far edge waits after one at the impact point.</param>
        /// <param name="impact">How much faster the fragments near the impact point fly.</param>
        /// <param name="randomRotate">Turns per second at most, 1 = 100%.</param>
        /// <param name="randomVector">How far the direction of flight is scattered.</param>
        /// <param name="camera">The camera of the item, used to drop fragments that flew behind the eye.</param>
        public Piece(PointF[] points, TimeSpan time, Vector3 center, Vector3 position, float radius, Random random, double size, double speed, double fallSpeed, double delay, double impact, double randomRotate, double randomVector, Matrix4x4 camera)
        {
            Points = points;
            this.camera = camera;

            // The draws are always made in the same order, so a fragment's scatter does not depend
            // on the time.
            var scatter = new Vector3((float)(random.NextDouble() * 2 - 1), (float)(random.NextDouble() * 2 - 1), (float)(random.NextDouble() * 2 - 1));
            var axis = new Vector3((float)(random.NextDouble() * 2 - 1), (float)(random.NextDouble() * 2 - 1), (float)(random.NextDouble() * 2 - 1));
            var turn = random.NextDouble() * 2 - 1;

            var away = center - position;
            var distance = away.Length();
            // 0 at the impact point, 1 at the farthest corner (and beyond it further out).
            var near = radius > 0 ? distance / radius : 0f;
            var direction = distance > 0 ? away / distance : Vector3.Zero;
            direction = direction + scatter * (float)randomVector;
            if (direction == Vector3.Zero) direction = -Vector3.UnitZ;

            // Fragments farther from the impact point start later.
            var t = (float)Math.Max(0, time.TotalSeconds - delay * near);

            var velocity = direction * (float)(speed * BaseSpeed * (1 + impact * Math.Max(0, 1 - near)));
            var moved = velocity * t + new Vector3(0, (float)(0.5 * BaseGravity * fallSpeed * t * t), 0);

            var angle = (float)(turn * randomRotate * 2 * Math.PI * t);
            var rotation = axis == Vector3.Zero ? Matrix4x4.Identity : Matrix4x4.CreateFromAxisAngle(Vector3.Normalize(axis), angle);

            Matrix = Matrix4x4.CreateTranslation(-center) * rotation * Matrix4x4.CreateTranslation(center + moved);
        }

        /// <summary>The box the fragment's corners cover after <see cref="Matrix"/> (perspective divided).</summary>
        public RawRectF GetTransformedRect()
        {
            float left = float.MaxValue, top = float.MaxValue, right = float.MinValue, bottom = float.MinValue;
            foreach (var p in Points)
            {
                var v = Project(p, Matrix);
                left = Math.Min(left, v.X);
                top = Math.Min(top, v.Y);
                right = Math.Max(right, v.X);
                bottom = Math.Max(bottom, v.Y);
            }
            return new RawRectF(left, top, right, bottom);
        }

        /// <summary>
        /// Whether any part of the fragment, placed as the item is drawn, falls on the screen (whose
        /// origin is its centre) and in front of the eye.
        /// </summary>
        public bool IsDisplayOnScreen(System.Drawing.Size screenSize, DrawDescription drawDescription)
        {
            var m = Matrix * DrawingEffect.CreateTransform(drawDescription with { Camera = camera });
            float left = float.MaxValue, top = float.MaxValue, right = float.MinValue, bottom = float.MinValue;
            foreach (var p in Points)
            {
                var v = Vector4.Transform(new Vector4(p.X, p.Y, 0, 1), m);
                if (v.W <= 0) return false;
                left = Math.Min(left, v.X / v.W);
                top = Math.Min(top, v.Y / v.W);
                right = Math.Max(right, v.X / v.W);
                bottom = Math.Max(bottom, v.Y / v.W);
            }
            return right >= -screenSize.Width / 2f && left <= screenSize.Width / 2f
                && bottom >= -screenSize.Height / 2f && top <= screenSize.Height / 2f;
        }

        static Vector2 Project(PointF p, Matrix4x4 m)
        {
            var v = Vector4.Transform(new Vector4(p.X, p.Y, 0, 1), m);
            return v.W != 0 ? new Vector2(v.X / v.W, v.Y / v.W) : new Vector2(v.X, v.Y);
        }
    }
}
