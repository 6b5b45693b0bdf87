/*
 * Renders the before image and the after image as two adjacent faces of a cube that turns a
 * quarter turn. Update eases the progress, clamps the animated inputs, and returns early when
 * nothing has changed. Otherwise it creates the two face resources once, computes each face's
 * rotation, pull-back, perspective and brightness, and records a new command list that draws the
 * visible faces far to near. Output is that command list, which is null until the first Update and
 * is replaced on each change. The collector owns both face resources and the current command list.
 */
using System;
using System.Numerics;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Player.Video.Effects;

namespace YukkuriMovieMaker.Transition
{
    class CubeRotationTransitionSource : ITransitionSource
    {
        private IGraphicsDevicesAndContext devices;
        private ID2D1Image before;
        private ID2D1Image after;
        private CubeRotationTransitionParameter parameter;

        private const float MinFov = 0;
        private const float MaxFov = 179.9f;
        private const float MinDistanceRatio = 1f;
        private const float MaxDistanceRatio = 2000f;
        private readonly DisposeCollector disposer;
        private ID2D1CommandList commandList;
        private CubeRotationResources beforeResources;
        private CubeRotationResources afterResources;
        private float rate;
        private float fov;
        private float fit;
        private float shadow;
        private CubeRotationDirection direction;
        private System.Drawing.Size screenSize;

        public CubeRotationTransitionSource(IGraphicsDevicesAndContext devices, ID2D1Image before, ID2D1Image after, CubeRotationTransitionParameter parameter)
        {
            this.devices = devices;
            this.before = before;
            this.after = after;
            this.parameter = parameter;
            disposer = new();
        }
        public ID2D1Image Output => commandList;

        public void Update(TimelineItemSourceDescription desc)
        {
            var frame = desc.ItemPosition.Frame;
            var length = desc.ItemDuration.Frame;
            var fps = desc.FPS;
            var screenSize = desc.ScreenSize;
            var direction = parameter.Direction;
            // A NaN ratio or easing result falls back to 0, and every result is kept within 0–1.
            var progress = Clamp(Easing.GetValue(parameter.EasingType, parameter.EasingMode, (float)frame / length), 0, 1, 0);
            var fov = Clamp(parameter.Fov.GetValue(frame, length, fps), MinFov, MaxFov, (float)CubeRotationTransitionParameter.DefaultFov);
            var fit = Clamp(parameter.Fit.GetValue(frame, length, fps) / 100, 0, 1, 1);
            var shadow = Clamp(parameter.Shadow.GetValue(frame, length, fps) / 100, 0, 1, .5f);
            // A null command list means nothing has been drawn yet, so the first call never
            // returns here.
            if (commandList is not null && this.rate == progress && this.fov == fov && this.fit == fit && this.shadow == shadow && this.direction == direction && this.screenSize == screenSize)
            {
                return;
            }

            if (beforeResources is null || afterResources is null)
            {
                beforeResources = new(devices);
                disposer.Collect(beforeResources);
                afterResources = new(devices);
                disposer.Collect(afterResources);

                beforeResources.SetInput(before);
                afterResources.SetInput(after);
            }

            var horizontalRotation = direction is CubeRotationDirection.Left or CubeRotationDirection.Right;
            var halfWidth = Math.Max(screenSize.Width, 1f) / 2;
            var halfHeight = Math.Max(screenSize.Height, 1f) / 2;
            var halfEdge = horizontalRotation ? halfWidth : halfHeight;
            // Clamps the distance to between 1 and 2000 times the half-edge. For example, a
            // 1920-wide horizontal turn allows 960 to 1,920,000.
            var distance = Math.Clamp(CameraFovEffect.CalculatePerspectiveDistance(fov, screenSize.Height), halfEdge * MinDistanceRatio, halfEdge * MaxDistanceRatio);
            var quarter = MathF.PI / 2;
            // Right and Down turn by a positive angle, and Left and Up turn by a negative angle.
            var directionSign = direction is CubeRotationDirection.Right or CubeRotationDirection.Down ? 1 : -1;
            // For Right at progress 0.5, from is π/4 and to is -π/4. The after face starts a
            // quarter turn away and reaches 0 when progress is 1.
            var from = directionSign * quarter * progress;
            var to = from - directionSign * quarter;

            // Fitは見かけの面サイズ（単一面のpull-back量）だけに適用し、四隅まで同じ量で引き込む。
            var scale = fit * Math.Min(GetPullBack(GetFaceMatrix(from, 0, halfEdge, horizontalRotation), halfWidth, halfHeight, distance), GetPullBack(GetFaceMatrix(to, 0, halfEdge, horizontalRotation), halfWidth, halfHeight, distance));
            // A row-vector perspective with the camera at z = distance. It divides by w = 1 -
            // z/distance, so points at z = 0 keep their size and points farther back shrink.
            var projection = new Matrix4x4(1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, -1 / distance, 0, 0, 0, 1);
            // Faces that are edge-on or turned away are neither updated nor drawn. At a quarter
            // turn, cos is 0 and the test fails.
            var beforeVisible = IsFrontFacing(from, halfEdge, distance, scale);
            var afterVisible = IsFrontFacing(to, halfEdge, distance, scale);
            if (beforeVisible)
            {
                beforeResources.Update(GetFaceMatrix(from, scale, halfEdge, horizontalRotation) * projection, GetBrightness(from, shadow));
            }

            if (afterVisible)
            {
                afterResources.Update(GetFaceMatrix(to, scale, halfEdge, horizontalRotation) * projection, GetBrightness(to, shadow));
            }

            var dc = devices.DeviceContext;

            if (commandList is not null)
            {
                // A closed command list cannot be recorded again, so the old one is disposed and a
                // new one is made.
                disposer.RemoveAndDispose(ref commandList);
            }

            commandList = dc.CreateCommandList();
            disposer.Collect(commandList);

            dc.Target = commandList;
            dc.BeginDraw();
            // Clears to transparent, so anything outside the faces shows nothing.
            dc.Clear(null);

            // The face with the smaller cosine is turned further away, so it is drawn first and
            // the nearer face lands on top. At an exact tie, the after face is drawn first.
            var beforeFirst = MathF.Cos(from) < MathF.Cos(to);
            if (beforeFirst)
            {
                if (beforeVisible)
                {
                    dc.DrawImage(beforeResources.Output, InterpolationMode.Linear, CompositeMode.SourceOver);
                }

                if (afterVisible)
                {
                    dc.DrawImage(afterResources.Output, InterpolationMode.Linear, CompositeMode.SourceOver);
                }
            }
            else
            {
                if (afterVisible)
                {
                    dc.DrawImage(afterResources.Output, InterpolationMode.Linear, CompositeMode.SourceOver);
                }

                if (beforeVisible)
                {
                    dc.DrawImage(beforeResources.Output, InterpolationMode.Linear, CompositeMode.SourceOver);
                }
            }

            dc.EndDraw();
            // The target is unbound before Close, so the device context no longer points at the
            // finished list.
            dc.Target = null;
            commandList.Close();

            this.direction = direction;
            this.rate = progress;
            this.fov = fov;
            this.fit = fit;
            this.shadow = shadow;
            this.screenSize = screenSize;
        }

        /// <summary>
        /// NaN is replaced with the fallback before clamping, because Math.Clamp would pass NaN
        /// through unchanged.
        /// </summary>
        private static float Clamp(double value, float min, float max, float fallback)
        {
            var valueAsFloat = (float)value;
            return Math.Clamp(float.IsNaN(valueAsFloat) ? fallback : valueAsFloat, min, max);
        }

        /// <summary>
        /// Moves the face forward by halfEdge, rotates it about the origin, and moves it back, so
        /// the cube center sits at z = -halfEdge and a face with no rotation lies on z = 0.
        /// pullBack then shifts the face along z.
        /// </summary>
        private static Matrix4x4 GetFaceMatrix(float angle, float pullBack, float halfEdge, bool isHorizontal)
            => Matrix4x4.CreateTranslation(0, 0, halfEdge)
            * (isHorizontal ? Matrix4x4.CreateRotationY(angle) : Matrix4x4.CreateRotationX(angle))
            * Matrix4x4.CreateTranslation(0, 0, -halfEdge + pullBack);

        /// <summary>
        /// For each of the four corners, computes the z shift that would put the projected corner
        /// exactly on the screen border. It keeps the smallest of these and 0. With no rotation,
        /// every corner has rayScale 1 and z 0, so the result is 0.
        /// </summary>
        private static float GetPullBack(Matrix4x4 face, float halfWidth, float halfHeight, float distance)
        {
            var scale = 0f;
            for (var i = 0; i < 4; i++)
            {
                var vertex = Vector3.Transform(new Vector3((i & 1) == 0 ? -halfWidth : halfWidth, (i & 2) == 0 ? -halfHeight : halfHeight, 0), face);
                var rayScale = MathF.Max(MathF.Abs(vertex.X) / halfWidth, MathF.Abs(vertex.Y) / halfHeight);
                scale = MathF.Min(scale, distance * (1 - rayScale) - vertex.Z);
            }

            return scale;
        }

        private static bool IsFrontFacing(float angle, float halfEdge, float distance, float pullBack)
            => MathF.Cos(angle) * (distance + halfEdge - pullBack) > halfEdge;

        /// <summary>
        /// Full brightness when the face points at the camera, falling to 1 - shadow when edge-on.
        /// For example, with shadow 0.5 at 60 degrees the result is 0.75.
        /// </summary>
        private static float GetBrightness(float angle, float shadow)
            => 1f - shadow * (1 - MathF.Abs(MathF.Cos(angle)));

        #region IDisposable Support
        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // beforeResources/afterResourcesはdisposerに回収されているため、ここで個別に破棄しない。
                disposer.Dispose();
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
