/*
 * Renders a flip: the before and after images sit on the two faces of a panel that turns half a
 * revolution in 3D, with perspective, and darken as they turn edge-on. Update works out the eased
 * progress and the three animated values for the current frame and returns early if none of them
 * changed. Otherwise it builds a matrix and a brightness for each visible face, passes them to two
 * FlipResources and records the faces into a new command list that becomes Output. Output stays
 * null until the first Update, and Dispose frees the resources and the command list through the
 * shared DisposeCollector.
 */
using System.Numerics;
using System.Drawing;
using Size = System.Drawing.Size;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Player.Video.Effects;

namespace YukkuriMovieMaker.Transition
{
    class FlipTransitionSource : ITransitionSource
    {
        IGraphicsDevicesAndContext devices;
        ID2D1Image before;
        ID2D1Image after;
        /// <summary>
        /// Read live on every Update, so edits to the parameter take effect on the next frame.
        /// </summary>
        FlipTransitionParameter parameter;

        // Camera radius starts just outside the visible edge band. A wider
        // angle uses a longer radius, keeping the panel scale nearly uniform.
        const float MinFov = 0f;
        const float MaxFov = 179.9f;
        const float MinDistanceRatio = 1.02f;
        /// <summary>
        /// With a 1920-wide horizontal flip, halfEdge is 960, so the camera distance is kept
        /// between 979.2 and 1,920,000.
        /// </summary>
        const float MaxDistanceRatio = 2000f;

        // The two space edges are divided by w. Keep every quad corner at least
        // 8 screen pixels from the edge plane so the projection stays linear.
        const float MinEdgeBandPixels = 8f;
        /// <summary>
        /// At most 15 degrees either side of edge-on is skipped, however small the screen is.
        /// </summary>
        const float MaxEdgeGuard = MathF.PI / 12f;

        private readonly DisposeCollector disposer = new();
        /// <summary>
        /// Rebuilt whenever an input changes. Earlier lists are disposed through the collector.
        /// </summary>
        private ID2D1CommandList? commandList;

        private FlipResources? beforeResources;
        private FlipResources? afterResources;

        /// <summary>
        /// Values used for the last recorded command list. The early-return check in Update
        /// compares against them.
        /// </summary>
        private float rate;
        private float fov;
        private float fit;
        private float shadow;
        private FlipDirection direction;
        private Size screenSize;

        public FlipTransitionSource(IGraphicsDevicesAndContext devices, ID2D1Image before, ID2D1Image after, FlipTransitionParameter parameter)
        {
            this.devices = devices;
            this.before = before;
            this.after = after;
            this.parameter = parameter;
        }
        public ID2D1Image Output => commandList!;

        public void Update(TimelineItemSourceDescription desc)
        {
            var timelineItemSourcePosition = desc.ItemPosition.Frame;
            var timelineItemSourceLength = desc.ItemDuration.Frame;
            var timelineItemSourceFPS = desc.FPS;
            var screenSize = desc.ScreenSize;
            var direction = parameter.Direction;

            // Progress is position divided by length. On a zero-length item this divides by zero,
            // so a NaN result becomes 0 and every result is clamped to 0..1.
            var rate = (float)Easing.GetValue(parameter.EasingType, parameter.EasingMode, (float)timelineItemSourcePosition / timelineItemSourceLength);
            if (float.IsNaN(rate)) rate = 0;
            rate = Math.Clamp(rate, 0, 1);

            // Clamp replaces NaN with the given default and keeps each value inside its range. Fit
            // and shadow become fractions here.
            var fov = Clamp(parameter.Fov.GetValue(timelineItemSourcePosition, timelineItemSourceLength, timelineItemSourceFPS), MinFov, MaxFov, (float)FlipTransitionParameter.DefaultFov);
            var fit = Clamp(parameter.Fit.GetValue(timelineItemSourcePosition, timelineItemSourceLength, timelineItemSourceFPS) / 100, 0, 1, 1);
            var shadow = Clamp(parameter.Shadow.GetValue(timelineItemSourcePosition, timelineItemSourceLength, timelineItemSourceFPS) / 100, 0, 1, 0.5f);

            // Exact float comparison. Any change at all, including screen size, records a new
            // command list.
            if (commandList is not null &&
                this.rate == rate &&
                this.fov == fov &&
                this.fit == fit &&
                this.shadow == shadow &&
                this.direction == direction &&
                this.screenSize == screenSize)
            {
                return;
            }

            // Both sides are created together on the first render. Their inputs are set only once,
            // because before and after are fixed for the life of this source.
            if (beforeResources is null || afterResources is null)
            {
                beforeResources = new(devices);
                disposer.Collect(beforeResources);

                afterResources = new(devices);
                disposer.Collect(afterResources);

                beforeResources.SetInput(before);
                afterResources.SetInput(after);
            }

            var isHorizontal = direction is FlipDirection.Left or FlipDirection.Right;
            // The minimum of 1 keeps a zero-sized screen from causing division by zero later.
            var halfWidth = MathF.Max(screenSize.Width, 1) * 0.5f;
            var halfHeight = MathF.Max(screenSize.Height, 1) * 0.5f;
            var halfEdge = isHorizontal ? halfWidth : halfHeight;
            // The perspective distance comes from the FOV and the screen height. It is then
            // clamped relative to the half edge along the flip axis, so the turning edge never
            // reaches the camera.
            var distance = Math.Clamp(
                CameraFovEffect.CalculatePerspectiveDistance(fov, screenSize.Height),
                halfEdge * MinDistanceRatio,
                halfEdge * MaxDistanceRatio);
            // Left and Up turn the panel the other way by negating every angle.
            var spinDirection = direction is FlipDirection.Left or FlipDirection.Up ? -1 : 1;
            // For a 1920 edge, this is 8/1920, about 0.0042, so the skipped band is about 0.24
            // degrees. For an 8-pixel edge the ratio is 1, and Asin gives 90 degrees, which the
            // 15-degree cap then limits.
            var visibleEdgeCoverage = MathF.Min(1, MinEdgeBandPixels / (2 * halfEdge));
            var maxAngle = MathF.Min(MathF.Asin(visibleEdgeCoverage), MaxEdgeGuard);
            var duringFlip = MathF.PI / 2;
            var angle = MathF.PI * rate;
            // Angles inside the band around 90 degrees snap to its nearer edge. At rate 0.5 the
            // angle is not below 90 degrees, so it moves past the band and the after face shows.
            if (MathF.Abs(angle - duringFlip) < maxAngle)
            {
                angle = angle < duringFlip
                    ? duringFlip - maxAngle
                    : duringFlip + maxAngle;
            }

            var beforeAngle = spinDirection * angle;
            // The after face trails by half a turn. At rate 0 it faces away (cos = -1), and at
            // rate 1 its angle is 0.
            var afterAngle = beforeAngle - spinDirection * MathF.PI;

            // Move back so that the whole panel contains the requested FOV.
            // The render transform center is the origin after target scaling.
            var pullBack = fit * GetPullBack(
                GetPanelMatrix(beforeAngle, 0, isHorizontal),
                halfWidth,
                halfHeight,
                distance);

            // In System.Numerics row-vector form this gives w = 1 - z/distance. Points at z = 0
            // keep their size, and points closer to the camera grow.
            var viewAndProjection = new Matrix4x4(
                1, 0, 0, 0,
                0, 1, 0, 0,
                0, 0, 1, -1 / distance,
                0, 0, 0, 1
            );

            // A face turned away from the camera is neither updated nor drawn, which also keeps
            // its mirrored image hidden.
            var beforeFrontFacing = IsFrontFacing(beforeAngle);
            var afterFrontFacing = IsFrontFacing(afterAngle);

            if (beforeFrontFacing)
            {
                beforeResources.Update(GetPanelMatrix(beforeAngle, pullBack, isHorizontal) * viewAndProjection, GetBrightness(beforeAngle, shadow));
            }

            if (afterFrontFacing)
            {
                afterResources.Update(GetPanelMatrix(afterAngle, pullBack, isHorizontal) * viewAndProjection, GetBrightness(afterAngle, shadow));
            }

            var dc = devices.DeviceContext;
            if (commandList != null)
            {
                disposer.RemoveAndDispose(ref commandList);
            }
            commandList = dc.CreateCommandList();
            disposer.Collect(commandList);
            dc.Target = commandList;
            dc.BeginDraw();
            // Clears to transparent, so only the panel faces show in the output.
            dc.Clear(null);

            if (beforeFrontFacing)
            {
                dc.DrawImage(beforeResources.Output);
            }

            if (afterFrontFacing)
            {
                dc.DrawImage(afterResources.Output);
            }

            dc.EndDraw();
            dc.Target = null;
            // The list must be closed before it can serve as Output.
            commandList.Close();

            // The cache is stored only after recording succeeds, so a failure leads to a retry on
            // the next call.
            this.direction = direction;
            this.rate = rate;
            this.fov = fov;
            this.fit = fit;
            this.shadow = shadow;
            this.screenSize = screenSize;
        }

        static float Clamp(double value, float min, float max, float fallback)
        {
            var result = (float)value;
            // NaN falls back to the given default before clamping. Infinities clamp to the bounds.
            return Math.Clamp(float.IsNaN(result) ? fallback : result, min, max);
        }

        static Matrix4x4 GetPanelMatrix(float angle, float depth, bool isHorizontal)
        {
            var rotation = isHorizontal
                ? Matrix4x4.CreateRotationY(angle)
                : Matrix4x4.CreateRotationX(angle);

            // Turns the panel first, then moves it along z. In row-vector order this places the
            // rotated panel at the given depth.
            return rotation * Matrix4x4.CreateTranslation(0, 0, depth);
        }

        /// <summary>
        /// For a corner at depth p, the projected extent is coverage / (1 - (v.Z + p)/distance).
        /// Keeping that at or below 1 needs p ≤ distance·(1 - coverage) - v.Z. The smallest bound
        /// over all corners, capped at 0, is returned, so the panel only ever moves away from the
        /// camera. With the panel flat, coverage is 1 and v.Z is 0, which gives 0.
        /// </summary>
        static float GetPullBack(Matrix4x4 panel, float halfWidth, float halfHeight, float distance)
        {
            var result = 0f;
            for (var i = 0; i < 4; i++)
            {
                // Input quad coordinates are already in global screen space.
                var corner = new Vector3(
                    (i & 1) == 0 ? -halfWidth : halfWidth,
                    (i & 2) == 0 ? -halfHeight : halfHeight,
                    0);

                var v = Vector3.Transform(corner, panel);
                var coverage = MathF.Max(
                    MathF.Abs(v.X) / halfWidth,
                    MathF.Abs(v.Y) / halfHeight);

                result = MathF.Min(result, distance * (1 - coverage) - v.Z);
            }

            return result;
        }

        static bool IsFrontFacing(float angle)
        {
            // Exactly 90 degrees counts as facing away. The band Update skips keeps angles from
            // landing there.
            return MathF.Cos(angle) > 0;
        }

        static float GetBrightness(float angle, float shadow)
        {
            // With shadow 0.5 at 60 degrees, cos is 0.5 and brightness is 1 - 0.5·0.5 = 0.75. Flat
            // faces stay at 1.
            return 1 - shadow * (1 - MathF.Abs(MathF.Cos(angle)));
        }

        #region IDisposable

        bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            // A second call does nothing. The before and after images are not disposed here.
            if (!disposedValue)
            {
                disposer.Dispose();
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // このコードを変更しないでください。クリーンアップ コードを 'Dispose(bool disposing)' メソッドに記述します
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
