/*
 * Builds the double opening-door transition: a line through the screen centre at an adjustable
 * angle cuts one clip into two doors, which swing open in 3D on hinges at the screen edges to
 * reveal the other clip. GetPoints and GetDelta turn the angle into a half-screen polygon and a
 * slide or hinge direction. DoorResources masks an image with that polygon and passes it through
 * crop and 3D-transform effects. DoubleOpenDoorTransitionSource.Update rebuilds the doors only
 * when the polygon changes, then records the backdrop and both doors into a new command list that
 * becomes Output.
 */
using System.Numerics;
using Size = System.Drawing.Size;
using System.Windows.Media.Effects;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video;

namespace YukkuriMovieMaker.Transition
{
    /// <summary>
    /// One door. A white polygon recorded once into a command list is the alpha mask for the image
    /// given to SetInput, and the masked image then goes through Crop and Transform3D to Output.
    /// Build the door, call SetInput, then call Transform on each frame before drawing Output.
    /// </summary>
    internal class DoorResources : IDisposable
    {
        DisposeCollector disposer = new();

        public ID2D1Image Output { get; }
        readonly IGraphicsDevicesAndContext devices;
        readonly ID2D1PathGeometry geometry;
        readonly ID2D1SolidColorBrush whiteBrush;
        readonly ID2D1CommandList commandList;
        readonly AlphaMask maskEffect;
        readonly Crop cropEffect;
        readonly Transform3D transformEffect;
        /// <summary>
        /// The points are centred on the origin. With isLeft set, the same polygon is drawn rotated
        /// by pi, which reflects it through the centre, so a left and a right door built from one
        /// array cover the two opposite halves of the screen.
        /// </summary>
        public DoorResources(IGraphicsDevicesAndContext devices, Vector2[] points, bool isLeft)
        {
            this.devices = devices;
            var dc = devices.DeviceContext;
            geometry = devices.D2D.Factory.CreatePathGeometry();
            disposer.Collect(geometry);
            using (var sink = geometry.Open())
            {
                sink.BeginFigure(points[0], FigureBegin.Filled);
                sink.AddLines(points[1..]);
                sink.EndFigure(FigureEnd.Closed);
                sink.Close();
            }

            whiteBrush = dc.CreateSolidColorBrush(new(1, 1, 1, 1));
            disposer.Collect(whiteBrush);
            commandList = dc.CreateCommandList();
            disposer.Collect(commandList);
            // The shared device context's target and transform are restored after recording, so
            // later drawing is neither redirected nor rotated.
            dc.Target = commandList;
            dc.BeginDraw();
            dc.Clear(null);

            dc.Transform = isLeft ? Matrix3x2.CreateRotation(MathF.PI) : Matrix3x2.Identity;
            dc.FillGeometry(geometry, whiteBrush);

            dc.EndDraw();
            dc.Target = null;
            dc.Transform = Matrix3x2.Identity;
            commandList.Close();

            maskEffect = new AlphaMask(devices.DeviceContext);
            disposer.Collect(maskEffect);
            // Input 1 is the mask, so input 0 stays visible only inside the white polygon.
            maskEffect.SetInput(1, commandList, true);

            cropEffect = new Crop(devices.DeviceContext);
            disposer.Collect(cropEffect);

            transformEffect = new Transform3D(devices.DeviceContext);
            disposer.Collect(transformEffect);

            // Each intermediate output handle is released straight away because the SetInput links
            // keep the chain connected. Only the final output is kept, and the collector owns it.
            using (var maskOutput = maskEffect.Output)
                cropEffect.SetInput(0, maskOutput, true);
            using (var cropOutput = cropEffect.Output)
                transformEffect.SetInput(0, cropOutput, true);

            Output = transformEffect.Output;
            disposer.Collect(Output);
        }

        public void SetInput(ID2D1Image input)
        {
            maskEffect.SetInput(0, input, true);
        }

        /// <summary>
        /// Replaces the whole matrix on every call instead of composing with the previous one, so
        /// callers must pass the door's full pose for the frame.
        /// </summary>
        public void Transform(Matrix4x4 matrix)
        {
            transformEffect.TransformMatrix = matrix;
            SafeTransform3DHelper.Apply(devices.DeviceContext, cropEffect, Output);
        }

        /// <summary>
        /// angle is in radians in [0, pi), and angle2 is the angle of the screen diagonal (about
        /// 0.51 for 1920x1080). Below angle2 the cut line crosses the left and right edges, up to
        /// angle3 it crosses the top and bottom edges, and beyond that the left and right edges
        /// again. At angle 0 on 1920x1080 the result is (960,0),(960,540),(-960,540),(-960,0), the
        /// bottom half. At pi/2 the huge tangent puts the cut at x≈0, giving the right half.
        /// </summary>
        public static Vector2[] GetPoints(float angle, Size screen)
        {
            var angle2 = MathF.Atan(screen.Height / (float)screen.Width);
            var angle3 = float.Pi - angle2;
            if (angle < angle2)
                return [
                    new(screen.Width / 2f, -MathF.Tan(angle) * screen.Width / 2),
                    new(screen.Width / 2f, screen.Height / 2f),
                    new(-screen.Width / 2f, screen.Height / 2f),
                    new(-screen.Width / 2f, MathF.Tan(angle) * screen.Width / 2),
                    ];
            else if (angle < angle3)
                return [new(screen.Height / 2f / MathF.Tan(angle), -screen.Height / 2f),
                    new(screen.Width / 2f, -screen.Height / 2f),
                    new(screen.Width / 2f, screen.Height / 2f),
                    new(-screen.Height / 2f / MathF.Tan(angle), screen.Height / 2f)];
            else
                return [new(-screen.Width / 2f, MathF.Tan(angle) * screen.Width / 2),
                    new(-screen.Width / 2f, -screen.Height / 2f),
                    new(screen.Width / 2f, -screen.Height / 2f),
                    new(screen.Width / 2f, -MathF.Tan(angle) * screen.Width / 2)];
        }

        /// <summary>
        /// Returns the shift along a single axis that moves the non-rotated half completely past a
        /// screen edge. At angle 0 on 1920x1080 it is (0,540): the bottom half spans y 0..540 and
        /// moving it down 540 clears the frame. For steep angles the shift is horizontal; past
        /// angle3 it is vertical and negative, which moves the half upward.
        /// </summary>
        public static Vector2 GetDelta(float angle, Size screen)
        {
            var angle2 = MathF.Atan(screen.Height / (float)screen.Width);
            var angle3 = float.Pi - angle2;
            if (angle < angle2)
                return new(0, MathF.Tan(angle) * screen.Width / 2 + screen.Height / 2f);
            else if (angle < MathF.PI / 2f)
                return new(screen.Width / 2f + screen.Height / 2f / MathF.Tan(angle), 0f);
            else if (angle < angle3)
                return new(screen.Width / 2f - screen.Height / 2f / MathF.Tan(angle), 0f);
            else
                return new(0, MathF.Tan(angle) * screen.Width / 2 - screen.Height / 2f);
        }

        #region IDisposable Support
        bool disposedValue = false;

        /// <summary>
        /// The effect inputs are cleared before the collector disposes the effects, so the chain
        /// lets go of the caller's image and the mask list first.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                maskEffect?.SetInput(0, null, true);
                maskEffect?.SetInput(1, null, true);
                transformEffect?.SetInput(0, null, true);
                disposer.Dispose();
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // このコードを変更しないでください。クリーンアップ コードを上の Dispose(bool disposing) に記述します。
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }

    /// <summary>
    /// The Before target's clip, or the After target's clip, becomes the doors, and the other clip
    /// is drawn behind them. The fields rate, points, delta and target record the last drawn state
    /// for the skip check.
    /// </summary>
    class DoubleOpenDoorTransitionSource : ITransitionSource
    {
        IGraphicsDevicesAndContext devices;
        ID2D1Image before;
        ID2D1Image after;
        DoubleOpenDoorTransitionParameter item;
        readonly DisposeCollector disposer;
        ID2D1CommandList commandList;
        float rate;
        Vector2[] points;
        Vector2 delta;
        TransitionTarget target;
        DoorResources left;
        DoorResources right;

        public DoubleOpenDoorTransitionSource(IGraphicsDevicesAndContext devices, ID2D1Image before, ID2D1Image after, DoubleOpenDoorTransitionParameter item)
        {
            this.devices = devices;
            this.before = before;
            this.after = after;
            this.item = item;
            disposer = new DisposeCollector();
            points = [];
        }

        public ID2D1Image Output => commandList;

        public void Update(TimelineItemSourceDescription desc)
        {
            int frame = desc.ItemPosition.Frame;
            int length = desc.ItemDuration.Frame;
            int fps = desc.FPS;
            var screenSize = desc.ScreenSize;

            var target = item.Target;
            var rate = (float)Easing.GetValue(item.EasingType, item.EasingMode, (float)frame / length);
            // The angle is converted from degrees to radians, negated and shifted by pi/2, then
            // folded into [0, pi). C# % keeps the sign of the dividend, so a negative result gets
            // pi added. An Angle of 0 gives pi/2 (a vertical seam), 90 gives 0 (a horizontal
            // seam), and 120 gives -pi/6, which becomes 5pi/6.
            var angle = (float)-item.Angle.GetValue(frame, length, fps) / 180f * MathF.PI + MathF.PI / 2f;
            angle %= MathF.PI;
            if (angle < 0)
                angle += MathF.PI;
            var points = DoorResources.GetPoints(angle, screenSize);
            // GetDelta returns a vector along one axis with a positive x, so after normalising it
            // is (0,1), (1,0) or (0,-1). This picks which rotation is active and its direction.
            var delta = Vector2.Normalize(DoorResources.GetDelta(angle, screenSize));

            // The stored rate is already inverted for the After target, so the new rate is
            // inverted the same way before comparing. If nothing changed, the previous list is
            // reused.
            if (commandList is not null && this.target == target && this.rate == (target == TransitionTarget.Before ? rate : 1 - rate)
                && this.points.SequenceEqual(points) && this.delta == delta)
                return;

            // The masks depend only on the polygon, so the doors are rebuilt only on the first
            // call or after the points change.
            if (commandList is null || !this.points.SequenceEqual(points))
            {
                if (left is not null)
                    disposer.RemoveAndDispose(ref left);
                if (right is not null)
                    disposer.RemoveAndDispose(ref right);

                left = new DoorResources(devices, points, true);
                right = new DoorResources(devices, points, false);
                disposer.Collect(left);
                disposer.Collect(right);
            }

            ID2D1Image a, b;
            // With After, the doors carry the incoming clip and rate is flipped, so the doors
            // start open and close over the outgoing clip.
            if (target == TransitionTarget.Before)
            {
                a = before;
                b = after;
            }
            else
            {
                a = after;
                b = before;
                rate = 1 - rate;
            }

            if (commandList is null || !this.points.SequenceEqual(points) || this.target != target)
            {
                left.SetInput(a);
                right.SetInput(a);
            }

            var dc = devices.DeviceContext;

            // A closed command list can't be recorded into again, so every redraw makes a new one.
            if (commandList is not null)
                disposer.RemoveAndDispose(ref commandList);
            commandList = dc.CreateCommandList();
            disposer.Collect(commandList);
            dc.Target = commandList;
            dc.BeginDraw();
            dc.Clear(null);
            dc.DrawImage(b, InterpolationMode.Linear, CompositeMode.SourceOver);
            // Only one component of delta is nonzero, so one of the two rotations is zero. The
            // door turns about its own screen edge, centred at (-W/2·dx, -H/2·dy), by up to 90°
            // and is edge-on at rate 1. The last matrix sets w = 1 - 0.001z, which adds
            // perspective.
            left.Transform(Matrix4x4.CreateRotationY(-MathF.PI / 2 * rate * delta.X, new(-screenSize.Width / 2f * delta.X, -screenSize.Height / 2f * delta.Y, 0f)) *
                Matrix4x4.CreateRotationX(MathF.PI / 2 * rate * delta.Y,//横だと角度浅い時に過剰に変形してカクっとなる 変形が過剰になるのは右方向しかない
                                            new(-screenSize.Width / 2f * delta.X, -screenSize.Height / 2f * delta.Y, 0f)) *
                new Matrix4x4(1, 0, 0, 0,
                            0, 1, 0, 0,
                            0, 0, 1, -0.001F,
                            0, 0, 0, 1));
            dc.DrawImage(left.Output, InterpolationMode.Linear, CompositeMode.SourceOver);

            // This mirrors the left door: the centre is on the opposite edge and both angles are
            // negated, so the doors swing apart.
            right.Transform(Matrix4x4.CreateRotationY(MathF.PI / 2 * rate * delta.X, new(screenSize.Width / 2f * delta.X, screenSize.Height / 2f * delta.Y, 0f)) *
                Matrix4x4.CreateRotationX(-MathF.PI / 2 * rate * delta.Y,
                                            new(screenSize.Width / 2f * delta.X, screenSize.Height / 2f * delta.Y, 0f))
                * new Matrix4x4(1, 0, 0, 0,
                            0, 1, 0, 0,
                            0, 0, 1, -0.001F,
                            0, 0, 0, 1));
            dc.DrawImage(right.Output, InterpolationMode.Linear, CompositeMode.SourceOver);
            dc.EndDraw();
            dc.Transform = Matrix3x2.Identity;
            dc.Target = null;
            commandList.Close();
            // The state is saved only after a complete redraw, so the next skip check compares
            // against what Output shows.
            this.target = target;
            this.rate = rate;
            this.points = points;
            this.delta = delta;
        }

        #region IDisposable Support
        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposer.Dispose();
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // このコードを変更しないでください。クリーンアップ コードを上の Dispose(bool disposing) に記述します。
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
