using System.Numerics;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    /// <summary>
    /// Draws Count copies of the input at random places within Range pixels of the centre, each
    /// turned by up to Rotation degrees; RandomMove (pixels per second) and RandomRotation (degrees
    /// per second) let every copy drift and spin in its own random direction over the item's time.
    /// The copies keep the same places from frame to frame (the random draws are seeded by the
    /// effect), and are laid out on the screen plane, or in 3D also scattered in depth.
    /// </summary>
    internal class RandomDuplicatorEffect : IVideoEffectProcessor
    {
        public ID2D1Image? Output { get; private set; }
        readonly DisposeCollector disposer = new();
        readonly IGraphicsDevicesAndContext devices;
        readonly Project.Effects.RandomDuplicatorEffect item;
        ID2D1Image? input;
        ID2D1CommandList? commandList;
        readonly AffineTransform2D centeringEffect;
        bool isInputChanged;
        int count;
        double range, rotation, move, spin, time;
        bool isThreeDimensional;
        float eye;
        AffineTransform2DInterpolationMode interpolationMode;

        public RandomDuplicatorEffect(IGraphicsDevicesAndContext devices, Project.Effects.RandomDuplicatorEffect item)
        {
            this.devices = devices;
            this.item = item;
            centeringEffect = new AffineTransform2D(devices.DeviceContext);
            disposer.Collect(centeringEffect);
            Output = centeringEffect.Output;
            disposer.Collect(Output);
        }

        public void SetInput(ID2D1Image input)
        {
            this.input = input;
            isInputChanged = true;
        }

        public DrawDescription Update(EffectDescription effectDescription)
        {
            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var fps = effectDescription.FPS;
            var count = (int)item.Count.GetValue(frame, length, fps);
            var range = item.Range.GetValue(frame, length, fps);
            var rotation = item.Rotation.GetValue(frame, length, fps);
            var move = item.RandomMove.GetValue(frame, length, fps);
            var spin = item.RandomRotation.GetValue(frame, length, fps);
            // The time only matters while the copies drift or spin.
            var time = move != 0 || spin != 0 ? effectDescription.ItemPosition.Time.TotalSeconds : 0;
            var isThreeDimensional = item.IsThreeDimensional;
            var eye = CameraFinalizer.GetEyeDistance(effectDescription.DrawDescription);
            var interpolationMode = effectDescription.DrawDescription.ZoomInterpolationMode.ToTransform2D();
            if (commandList is null || this.interpolationMode != interpolationMode)
            {
                centeringEffect.InterPolationMode = interpolationMode;
            }
            if (!isInputChanged && commandList is not null && this.count == count && this.range == range && this.rotation == rotation
                && this.move == move && this.spin == spin && this.time == time
                && this.isThreeDimensional == isThreeDimensional && this.eye == eye)
            {
                return effectDescription.DrawDescription;
            }

            var dc = devices.DeviceContext;
            if (commandList is not null)
            {
                disposer.RemoveAndDispose(ref commandList);
            }
            commandList = dc.CreateCommandList();
            disposer.Collect(commandList);
            dc.Target = commandList;

            dc.BeginDraw();
            dc.Clear();
            var random = new Random(item.GetHashCode());
            var copies = new List<(double z, Matrix3x2 transform)>(count);
            for (var i = 0; i < count; i++)
            {
                // Five draws per copy, always in this order, so a copy keeps its place when the
                // count changes.
                var distance = range * Math.Sqrt(random.NextDouble());
                var direction = random.NextDouble() * Math.PI * 2;
                var angle = rotation * (random.NextDouble() * 2 - 1);
                var driftDirection = random.NextDouble() * Math.PI * 2;
                var spinSign = random.NextDouble() < 0.5 ? -1 : 1;

                var x = distance * Math.Cos(direction) + move * time * Math.Cos(driftDirection);
                var y = distance * Math.Sin(direction) + move * time * Math.Sin(driftDirection);
                var degrees = angle + spin * time * spinSign;
                var transform = Matrix3x2.CreateRotation((float)(degrees * Math.PI / 180)) * Matrix3x2.CreateTranslation((float)x, (float)y);
                // In 3D a sixth draw puts the copy within Range in depth too, and it is drawn
                // smaller or larger by the eye's distance, as the drawing stage projects depth;
                // copies behind the eye are left out.
                var z = 0d;
                if (isThreeDimensional)
                {
                    z = range * (random.NextDouble() * 2 - 1);
                    if (eye + z <= 0)
                        continue;
                    transform *= Matrix3x2.CreateScale(float.IsFinite(eye) ? eye / (eye + (float)z) : 1f);
                }
                copies.Add((z, transform));
            }
            // The farthest copy is drawn first, so nearer ones cover it.
            foreach (var (_, transform) in copies.OrderByDescending(x => x.z))
            {
                dc.Transform = transform;
                dc.DrawImage(input);
            }
            dc.Transform = Matrix3x2.Identity;
            dc.EndDraw();
            dc.Target = null;

            commandList.Close();

            centeringEffect.SetInput(0, commandList, true);
            isInputChanged = false;
            this.count = count;
            this.range = range;
            this.rotation = rotation;
            this.move = move;
            this.spin = spin;
            this.time = time;
            this.isThreeDimensional = isThreeDimensional;
            this.eye = eye;
            this.interpolationMode = interpolationMode;
            return effectDescription.DrawDescription;
        }

        public void ClearInput()
        {
            centeringEffect.SetInput(0, null, true);
            if (commandList is not null)
            {
                disposer.RemoveAndDispose(ref commandList);
            }
        }

        #region IDisposable Support

        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                ClearInput();
                disposer?.Dispose();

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
