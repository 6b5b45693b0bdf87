/*
 * Renders the swap transition. The before and after images each pass through their own
 * SwapResources, are placed with a translation followed by a perspective matrix, and are drawn
 * into a command list in depth order. Update works out the eased progress, the axis of motion, the
 * radius in pixels and the camera distance. If these and the orbit and direction are unchanged, it
 * keeps the previous list. The pair of SwapResources is created on the first rebuild and then
 * reused. FullCircle moves the two images around a shared circle on opposite sides, and the other
 * orbit swaps them along a half circle.
 */
using System.Numerics;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Player.Video.Effects;

namespace YukkuriMovieMaker.Transition
{
    class SwapTransitionSource : ITransitionSource
    {
        IGraphicsDevicesAndContext devices;
        ID2D1Image beforeImage;
        ID2D1Image afterImage;
        SwapTransitionParameter parameter;
        readonly DisposeCollector disposer;

        ID2D1CommandList? commandList;
        SwapResources? beforeResources;
        SwapResources? afterResources;
        float rate;
        float radius;
        float distance;
        SwapDirection direction;
        SwapOrbit orbit;

        public SwapTransitionSource(IGraphicsDevicesAndContext devices, ID2D1Image before, ID2D1Image after, SwapTransitionParameter swapTransitionParameter)
        {
            this.devices = devices;
            beforeImage = before;
            afterImage = after;
            parameter = swapTransitionParameter;
            disposer = new DisposeCollector();
        }

        public ID2D1Image Output => commandList!;

        public void Update(TimelineItemSourceDescription desc)
        {
            var f = desc.ItemPosition.Frame;
            var l = desc.ItemDuration.Frame;
            var fps = desc.FPS;
            var size = desc.ScreenSize;

            var d = parameter.Direction;
            var o = parameter.Orbit;
            // Only the full-circle orbit clamps this to 0..1; the half orbit uses it as it is.
            var rate = (float)Easing.GetValue(parameter.EasingType, parameter.EasingMode, f / (float)l);
            var axis = GetAxis(d);
            var r = (float)parameter.Radius.GetValue(f, l, fps);
            if (float.IsNaN(r)) r = (float)SwapTransitionParameter.DefaultRadiusPercent;
            // Example: a radius of 100 percent with a horizontal axis on a 1920-pixel-wide screen
            // gives 1920/2 = 960 pixels.
            var radius = MathF.Max(0, r) / 100
                       * (axis.X != 0 ? size.Width : size.Height)
                       / 2;
            var distance = CameraFovEffect.CalculatePerspectiveDistance(parameter.Fov.GetValue(f, l, fps), size.Height);

            if (commandList is not null
                && this.rate == rate
                && this.radius == radius
                && this.distance == distance
                && this.direction == d
                && this.orbit == o)
            {
                return;
            }

            // Both wrappers are created and wired to their images once, on the first rebuild.
            if (beforeResources == null || afterResources == null)
            {
                beforeResources = new SwapResources(devices);
                disposer.Collect(beforeResources);
                afterResources = new SwapResources(devices);
                disposer.Collect(afterResources);

                beforeResources.SetInput(beforeImage);
                afterResources.SetInput(afterImage);
            }

            float trans;
            float zbefore;
            float zafter;

            if (o == SwapOrbit.FullCircle)
            {
                var rate2 = Math.Clamp(rate, 0f, 1f);
                // The circle radius is kept below 0.9 times the camera distance. Since the
                // perspective w is 1 - z/distance, this keeps w above 0.1.
                var rf = MathF.Min(radius / 2, distance * 0.9f);

                // The ends are set to exactly zero so that the images lie flat with no offset at
                // the start and the end.
                if (rate2 is 0 or 1)
                {
                    trans = 0;
                    zbefore = 0;
                }
                else
                {
                    // At rate 0.25, trans equals rf and the before image is rf toward the camera.
                    // At rate 0.5, trans is 2rf and z is about 0.
                    var theta = 2 * float.Pi * rate2;
                    trans = rf * (1 - MathF.Cos(theta));
                    zbefore = rf * MathF.Sin(theta);
                }

                // The after image sits mirrored in depth, on the opposite side of the circle.
                zafter = -zbefore;
            }
            else
            {
                // At rate 0, after is 2r behind; at 0.5, both are r behind and offset by r; at 1,
                // before is 2r behind and after is flat at 0.
                var theta = float.Pi * rate;
                trans = radius * MathF.Sin(theta);
                zbefore = -radius * (1 - MathF.Cos(theta));
                zafter = -radius * (1 + MathF.Cos(theta));
            }

            // The after image moves along the axis in the opposite direction from the before
            // image.
            var before = -trans;
            var m = CreatePerspective(distance);

            // Under row-vector multiplication the translation comes first and the perspective is
            // applied to the moved image.
            beforeResources.Transform(
                  Matrix4x4.CreateTranslation(axis.X * trans, axis.Y * trans, zbefore)
                * m
            );
            afterResources.Transform(
                   Matrix4x4.CreateTranslation(axis.X * before, axis.Y * before, zafter)
                 * m
            );

            var dc = devices.DeviceContext;
            if (commandList is not null)
            {
                disposer.RemoveAndDispose(ref commandList);
            }
            commandList = dc.CreateCommandList();
            disposer.Collect(commandList);
            dc.Target = commandList;
            dc.BeginDraw();
            dc.Clear(null);
            // A larger z is nearer the camera, so that image is drawn last. When the depths are
            // equal, the before image stays on top only while rate is below 0.5.
            if (zbefore > zafter || (zbefore == zafter && rate < 0.5f))
            {
                dc.DrawImage(afterResources.Output);
                dc.DrawImage(beforeResources.Output);
            }
            else
            {
                dc.DrawImage(beforeResources.Output);
                dc.DrawImage(afterResources.Output);
            }
            dc.EndDraw();
            dc.Target = null;
            commandList.Close();

            // These values are saved only after a full rebuild, for the cache check.
            direction = d;
            orbit = o;
            this.rate = rate;
            this.radius = radius;
            this.distance = distance;
        }

        static Matrix4x4 CreatePerspective(float distance)
        {
            // For a point at depth z, w becomes 1 - z/distance, so a positive z enlarges the image
            // and a negative z shrinks it.
            return new Matrix4x4(
                1, 0, 0, 0,
                0, 1, 0, 0,
                0, 0, 1, -1 / distance,
                0, 0, 0, 1);
        }

        /// <summary>
        /// Left, Up and Down map to their unit vectors, and any other value maps to +X.
        /// </summary>
        static Vector2 GetAxis(SwapDirection direction)
        {
            return direction switch
            {
                SwapDirection.Left => new Vector2(-1, 0),
                SwapDirection.Up => new Vector2(0, -1),
                SwapDirection.Down => new Vector2(0, 1),
                _ => new Vector2(1, 0)
            };
        }

        #region IDisposable Support
        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // The inputs are detached before the disposer releases the wrappers and the
                // command list.
                beforeResources?.SetInput(null!);
                afterResources?.SetInput(null!);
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
