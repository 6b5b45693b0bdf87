/*
 * Turns one timeline video item into a single Direct2D image. It keeps one EffectedSourceOutput
 * per output of the item's video source, passes each the item's enabled effects followed by
 * inherited parent effects, and records all of them into a command list exposed as Output. Update
 * must run before Output, DrawDescription or GetZIndex are read; it refreshes the source first
 * because the effects stage reads its new outputs. When the item clips with the object above,
 * Output is an AlphaMask effect whose mask comes from SetAlphaMask.
 */
using System.Numerics;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video.Effects;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.Player.Video
{
    class EffectedItemSource : IDrawable, IDisposable
    {
        public ISource Source { get; }

        public DrawDescription DrawDescription { get; private set; }

        public List<TimeSourceAndEffectPair> ParentEffects { get; set; } = [];

        private readonly DisposeCollector disposer = new DisposeCollector();
        private readonly IGraphicsDevicesAndContext devices;
        private readonly IVideoItem item;
        private readonly List<EffectedSourceOutput> effectedSourceOutputs = [];
        private AlphaMask? alphaMaskEffect;
        private ID2D1CommandList? outputCommandList;
        private ID2D1Image? outputAlphaMaskEffect;
        private readonly ID2D1SolidColorBrush transparent;
        private bool disposedValue;

        public ID2D1Image Output { get; private set; }

        public EffectedItemSource(IGraphicsDevices devices, IVideoItem item, Scene scene)
        {
            // A private context per item means switching its target while recording affects only
            // this item.
            this.devices = devices.CreateContext();
            disposer.Collect(this.devices);
            this.item = item ?? throw new ArgumentNullException(nameof(item));
            Source = item.CreateVideoSource(this.devices, scene);
            disposer.Collect(Source);
            var transparentColor = new Color(0, 0, 0, 0);
            transparent = this.devices.DeviceContext.CreateSolidColorBrush(transparentColor);
            disposer.Collect(transparent);
        }

        public void Update(TimelineItemSourceDescription timelineItemSourceDescription)
        {
            UpdateSource(timelineItemSourceDescription);

            UpdateEffects(timelineItemSourceDescription);
        }

        /// <summary>
        /// Depth used for ordering: each output's origin goes through its flip about the center
        /// point, rotations in degrees (Y and X negated), translation, camera and a last matrix
        /// whose -0.001 puts z into w, and the largest Z wins; e.g. a translated z of 50 gives w =
        /// 1 - 0.05 = 0.95. With no outputs the result is 0.
        /// </summary>
        public float GetZIndex()
        {
            return effectedSourceOutputs.Select(x =>
            {
                var drawDescription = x.DrawDescription;

                var matrix = Matrix4x4.CreateScale((float)(drawDescription.Invert ? -1 : 1), 1, 1, new(drawDescription.CenterPoint.X, drawDescription.CenterPoint.Y, 0))
                                * Matrix4x4.CreateRotationZ(MathF.PI * drawDescription.Rotation.Z / 180)
                                * Matrix4x4.CreateRotationY(MathF.PI * -drawDescription.Rotation.Y / 180)
                                * Matrix4x4.CreateRotationX(MathF.PI * -drawDescription.Rotation.X / 180)
                                * Matrix4x4.CreateTranslation(drawDescription.Draw)
                                * drawDescription.Camera
                                * new Matrix4x4(
                                    1, 0, 0, 0,
                                    0, 1, 0, 0,
                                    0, 0, 1, -0.001f,
                                    0, 0, 0, 1
                                    );
                var p = new Vector3();
                var t = MatrixHelper.Transform(p, matrix);
                return t.Z;
            }).DefaultIfEmpty().Max();
        }

        void UpdateSource(TimelineItemSourceDescription timelineItemSourceDescription)
        {
            Source.Update(timelineItemSourceDescription);
        }

        void UpdateEffects(TimelineItemSourceDescription timelineItemSourceDescription)
        {
            var outputs = Source.Outputs.ToList();

            // Matches the list length to outputs: extras are removed from the end (copied to a
            // list first because the loop edits the list), new ones are appended, so existing
            // outputs keep their index.
            if (effectedSourceOutputs.Count != outputs.Count)
            {
                //余った分を破棄
                foreach (var o in effectedSourceOutputs.Skip(outputs.Count).ToList())
                {
                    o.Dispose();
                    disposer.Remove(o);
                    effectedSourceOutputs.Remove(o);
                }

                //増えた分生成
                while (effectedSourceOutputs.Count < outputs.Count)
                {
                    var eso = new EffectedSourceOutput(item, devices);
                    disposer.Collect(eso);
                    effectedSourceOutputs.Add(eso);
                }
            }

            // The item's own effects, with offsets 0, 0, precede parent effects; disabled pairs of
            // either kind are dropped.
            var effect = item.VideoEffects.Select(effect => new TimeSourceAndEffectPair(item, effect, 0, 0))
                .Concat(ParentEffects).Where(pair => pair.EffectItem.IsEnabled).ToList();

            for (int i = 0; i < outputs.Count; i++)
            {
                var o = outputs[i];

                effectedSourceOutputs[i].Update(i, outputs.Count, o, timelineItemSourceDescription, effect);
            }

            // A closed Direct2D command list cannot be recorded again, so each update discards the
            // old one and records a new one.
            if (outputCommandList != null)
            {
                disposer.RemoveAndDispose(ref outputCommandList);
            }

            if (outputAlphaMaskEffect != null)
            {
                disposer.RemoveAndDispose(ref outputAlphaMaskEffect);
            }

            var d2dC = devices.DeviceContext;
            outputCommandList = d2dC.CreateCommandList();
            disposer.Collect(outputCommandList);

            d2dC.Target = outputCommandList;

            d2dC.BeginDraw();

            // With no outputs a transparent 1×1 rectangle is recorded so the command list still
            // holds a drawing.
            if (effectedSourceOutputs.Count == 0)
            {
                d2dC.FillRectangle(new(0f, 0f, 1f, 1f), transparent);
            }

            foreach (var effectedSourceOutput in effectedSourceOutputs)
            {
                d2dC.DrawImage(effectedSourceOutput.Output);
            }

            d2dC.EndDraw();
            // Closing is required before the command list can be used as an image; the target is
            // then cleared.
            outputCommandList.Close();
            d2dC.Target = null;

            if (item.IsClippingWithObjectAbove)
            {
                // Created once and reused; its output is re-fetched because the previous one was
                // disposed above.
                if(alphaMaskEffect == null)
                {
                    alphaMaskEffect = new(d2dC);
                    disposer.Collect(alphaMaskEffect);
                }
                alphaMaskEffect.SetInput(0, outputCommandList, true);
                outputAlphaMaskEffect = alphaMaskEffect.Output;
                disposer.Collect(outputAlphaMaskEffect);
                Output = outputAlphaMaskEffect;
            }
            else
            {
                // Both inputs are detached before disposal so the effect no longer references the
                // command list or the mask.
                if(alphaMaskEffect != null)
                {
                    alphaMaskEffect.SetInput(0, null, true);
                    alphaMaskEffect.SetInput(1, null, true);
                    disposer.RemoveAndDispose(ref alphaMaskEffect);
                }
                Output = outputCommandList;
            }


            // The first output's description stands for the whole item; with no outputs a neutral
            // default is used.
            DrawDescription = effectedSourceOutputs.FirstOrDefault()?.DrawDescription ?? CreateEmptyDrawDescription();
        }

        static DrawDescription CreateEmptyDrawDescription()
        {
            return new DrawDescription(new(0, 0, 0), new(0, 0), new(1, 1), new(0, 0, 0), Matrix4x4.Identity, Vortice.Direct2D1.InterpolationMode.Cubic, 0, false,
                []);
        }

        /// <summary>
        /// Sets input 1 of the mask effect; does nothing while clipping is off, because
        /// alphaMaskEffect is then null.
        /// </summary>
        public void SetAlphaMask(ID2D1Image? mask)
        {
            alphaMaskEffect?.SetInput(1, mask, true);
        }

        /// <summary>
        /// Releases the collector whatever the disposing flag, after detaching both mask inputs.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // マネージド状態を破棄します (マネージド オブジェクト)
                alphaMaskEffect?.SetInput(0, null, true);
                alphaMaskEffect?.SetInput(1, null, true);

                disposer?.DisposeAndClear();

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // このコードを変更しないでください。クリーンアップ コードを 'Dispose(bool disposing)' メソッドに記述します
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

    }
}
