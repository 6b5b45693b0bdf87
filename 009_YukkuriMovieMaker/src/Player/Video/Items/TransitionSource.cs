/*
 * Builds one video output for a transition item from two timeline sources, one for the before side
 * and one for the after side. Each side runs through its own crop, its enabled effect chain and a
 * DrawingEffect, and both results feed a transition created from the item's parameter. Update
 * drives each frame: the two sides update in parallel, the transition is rebuilt only when the
 * parameter object changes, and the exposed SourceOutput is rebuilt only when the transition's
 * image changes. Every created object is registered with a DisposeCollector, so one Dispose
 * releases it all, and Outputs holds a null entry until the first Update.
 */
using System.Collections.Immutable;
using System.Numerics;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video.Effects;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Plugin.Transition;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.Settings;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;

namespace YukkuriMovieMaker.Player.Video.Items
{
    /// <summary>
    /// Provides a video source for rendering transition effects between two timeline sources, applying effects and
    /// transitions to produce a combined output stream.
    /// </summary>
    /// <remarks>TransitionSource composes two TimelineSource instances (before and after) and applies
    /// per-source effects as well as a transition effect, outputting a single ID2D1Image suitable for further
    /// rendering or compositing. Effect and transition instances are managed internally and are updated automatically
    /// when the underlying items change. This class is intended for use in timeline-based media pipelines where smooth
    /// transitions between scenes or items are required.
    /// </remarks>
    internal class TransitionSource : ISource
    {
        private readonly IGraphicsDevicesAndContext devices;
        private readonly TransitionItem transitionItem;
        private readonly DisposeCollector disposer = new();
        private readonly EffectedTimelineSource effectedBeforeTimelineSource;
        private readonly EffectedTimelineSource effectedAfterTimelineSource;

        private ITransitionParameter? parameter;
        private ITransitionSource? source;
        private ID2D1Image? currentOutput;
        private readonly IVideoEffectProcessor drawingEffect;
        private ISourceOutput? output;

        public IEnumerable<VideoController> Controllers => [];

        public IReadOnlyList<ISourceOutput> Outputs => [output!];

        public TransitionSource(IGraphicsDevices devices, Scene scene, TransitionItem transitionItem)
        {
            // This context serves the transition and the final drawing. The before and after sides
            // each get a separate context, so the two concurrent branches in Update never share
            // one.
            this.devices = devices.CreateContext();
            disposer.Collect(this.devices);
            this.transitionItem = transitionItem;

            var devicesBefore = devices.CreateContext();
            disposer.Collect(devicesBefore);
            var devicesAfter = devices.CreateContext();
            disposer.Collect(devicesAfter);

            // The boolean given to TransitionItemPicker is the only difference between the two
            // timeline sources: true builds the before side and false builds the after side.
            var beforeTimelineSource = new TimelineSource(devicesBefore, scene, new TransitionItemPicker(transitionItem, true));
            disposer.Collect(beforeTimelineSource);
            var afterTimelineSource = new TimelineSource(devicesAfter, scene, new TransitionItemPicker(transitionItem, false));
            disposer.Collect(afterTimelineSource);
            effectedBeforeTimelineSource = new(devicesBefore, beforeTimelineSource);
            disposer.Collect(effectedBeforeTimelineSource);
            effectedAfterTimelineSource = new(devicesAfter, afterTimelineSource);
            disposer.Collect(effectedAfterTimelineSource);
            // This one DrawingEffect is handed to every SourceOutput built in Update, so it
            // outlives each output that wraps it.
            this.drawingEffect = new DrawingEffect(this.devices);
            disposer.Collect(drawingEffect);
        }

        /// <summary>
        /// エフェクト・フレーム画像を更新します
        /// </summary>
        public void Update(TimelineItemSourceDescription timelineItemSourceDescription)
        {
            //エフェクトを更新
            Parallel.ForEach<(EffectedTimelineSource, ImmutableList<IVideoEffect>)>([
                new(effectedBeforeTimelineSource, transitionItem.BeforeVideoEffects),
                new(effectedAfterTimelineSource,transitionItem.AfterVideoEffects),
            ], pair =>
            {
                // Disabled effects are filtered out here. The filtered sequence is what
                // EffectedTimelineSource compares with its current chain, so toggling IsEnabled
                // rebuilds that chain.
                pair.Item1.Update(timelineItemSourceDescription, pair.Item2.Where(x => x.IsEnabled));
            });

            // This is a reference comparison: only a different parameter object triggers a
            // rebuild. The old transition is disposed first, and the new one receives the current
            // Output images of both effected sources.
            if (transitionItem.TransitionParameter != parameter)
            {
                if (source is not null)
                {
                    disposer.RemoveAndDispose(ref source);
                }
                parameter = transitionItem.TransitionParameter;
                source = parameter.CreateTransition(devices, effectedBeforeTimelineSource.Output, effectedAfterTimelineSource.Output);
                disposer.Collect(source);
            }

            source.Update(timelineItemSourceDescription);

            // This is also a reference comparison. If the transition keeps returning the same
            // image, the existing SourceOutput is reused. Otherwise the old one is disposed and a
            // new one wraps the new image.
            if (this.currentOutput != source.Output)
            {
                if (output is not null)
                {
                    disposer.RemoveAndDispose(ref output);
                }
                this.currentOutput = source.Output;
                output = new SourceOutput(currentOutput, drawingEffect, new(), new(), TimeSpan.Zero, TimeSpan.Zero, true);
                disposer.Collect(output);
            }
        }

        #region IDisposable Support

        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // This releases everything collected, including the transition and the
                // SourceOutput that are current at that moment.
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

        /// <summary>
        /// Passes its input straight through as Output and returns the draw description unchanged,
        /// so it has nothing to release.
        /// </summary>
        private class PassThroughDrawing : IVideoEffectProcessor
        {
            public ID2D1Image? Output { get; private set; }

            public void ClearInput()
            {
                Output = null;
            }

            public void Dispose()
            {
            }

            public void SetInput(ID2D1Image input)
            {
                Output = input;
            }

            public DrawDescription Update(EffectDescription effectDescription)
            {
                return effectDescription.DrawDescription;
            }
        }
        /// <summary>
        /// Pipeline for one side: the timeline image goes through Crop, then the effects in order,
        /// then a DrawingEffect. Output always reads the DrawingEffect, whatever the chain length.
        /// </summary>
        private class EffectedTimelineSource : IDisposable
        {
            private readonly DisposeCollector disposer = new();
            private readonly IGraphicsDevicesAndContext devices;
            private readonly TimelineSource timelineSource;
            /// <summary>
            /// Forces the crop rectangle to be set and the effect chain to be built on the first
            /// Update, even when the effect list is empty.
            /// </summary>
            private bool isFirst = true;
            private Size screenSize;
            private readonly Crop cropEffect;
            private readonly ID2D1Image cropOutput;
            private readonly List<(IVideoEffect, IVideoEffectProcessor)> effectAndProcessors = new();
            private readonly DrawingEffect drawingEffect;
            public ID2D1Image Output => drawingEffect.Output;

            public EffectedTimelineSource(IGraphicsDevicesAndContext devices, TimelineSource timelineSource)
            {
                this.devices = devices;
                this.timelineSource = timelineSource;
                cropEffect = new(devices.DeviceContext);
                disposer.Collect(cropEffect);
                this.cropOutput = cropEffect.Output;
                disposer.Collect(cropOutput);
                this.drawingEffect = new(devices);
                disposer.Collect(drawingEffect);
            }

            public void Update(TimelineItemSourceDescription desc, IEnumerable<IVideoEffect> effects)
            {
                timelineSource.Update(desc.TimelinePosition.Time, desc.Usage);

                // The input is set again on every frame because the timeline source's Output image
                // can differ after its Update.
                cropEffect.SetInput(0, timelineSource.Output, true);
                var screenSize = desc.ScreenSize;
                if (isFirst || this.screenSize != screenSize)
                {
                    // The rectangle is centered on the origin. For a 1920x1080 screen it is (-960,
                    // -540, 960, 540).
                    cropEffect.Rectangle = new System.Numerics.Vector4(-screenSize.Width / 2f, -screenSize.Height / 2f, screenSize.Width / 2f, screenSize.Height / 2f);
                }

                // SequenceEqual compares effect instances in order. The same effects in the same
                // order keep the existing processors. Any added, removed, reordered or newly
                // enabled effect rebuilds the whole chain.
                if (!isFirst && effectAndProcessors.Select(static x => x.Item1).SequenceEqual(effects))
                {
                    //エフェクトの入力が変わっていなければ、エフェクトを新たに作らずにやり過ごす
                }
                else
                {
                    //エフェクトを作る
                    foreach (var p in effectAndProcessors.Select(x => x.Item2))
                    {
                        // The input is cleared before disposal so the processor drops its
                        // reference to the previous image.
                        p.ClearInput();
                        p.Dispose();
                    }
                    effectAndProcessors.Clear();
                    foreach (var effect in effects)
                    {
                        var processor = effect.CreateVideoEffect(devices);
                        disposer.Collect(processor);
                        effectAndProcessors.Add(new(effect, processor));
                    }
                    for (int i = 0; i < effectAndProcessors.Count; i++)
                    {
                        // The processors are chained in list order. With effects A and B, A reads
                        // the crop output and B reads A's output, and the DrawingEffect then gets
                        // B's output. With no effects, the crop output goes to the DrawingEffect
                        // directly.
                        var input = (i != 0) ? effectAndProcessors[i - 1].Item2.Output! : cropOutput;

                        effectAndProcessors[i].Item2.SetInput(input);
                    }
                    var currentOutput = effectAndProcessors.Count == 0 ? cropOutput : effectAndProcessors.Last().Item2.Output!;
                    drawingEffect.SetInput(currentOutput);
                }

                // The first description uses unit scale, an identity matrix and the zoom
                // interpolation mode from the settings, so the image enters the chain
                // untransformed.
                var drawDescription = new EffectDescription(
                    desc,
                    new DrawDescription(
                        default,
                        default,
                        new Vector2(1f, 1f),
                        default,
                        Matrix4x4.Identity,
                        (Vortice.Direct2D1.InterpolationMode)YMMSettings.Default.GetZoomMode(),
                        1d,
                        false,
                        ImmutableList<VideoEffectController>.Empty),
                    0, 1, 0, 0);//エフェクト前の座標はそのまま。
                // Each processor returns a DrawDescription that becomes the input of the next one.
                // Position and scale changes therefore accumulate, and the final result reaches
                // the DrawingEffect.
                foreach (var item in effectAndProcessors)
                {
                    var drawDesc = item.Item2.Update(drawDescription);
                    drawDescription = new EffectDescription(desc, drawDesc, 0, 1, 0, 0);
                }
                drawingEffect.Update(drawDescription);
                // These values are stored only after a full pass, so the next frame compares
                // against what was actually applied.
                isFirst = false;
                this.screenSize = screenSize;
            }

            #region IDisposable Support

            private bool disposedValue = false;

            protected virtual void Dispose(bool disposing)
            {
                if (!disposedValue)
                {
                    // Every input is detached before the collector disposes the effects and
                    // images, so no effect still points at an image that is being released.
                    cropEffect.SetInput(0, null, true);
                    foreach (var effect in effectAndProcessors)
                    {
                        effect.Item2.ClearInput();
                    }
                    drawingEffect.ClearInput();
                    disposer.Dispose();

                    disposedValue = true;
                }
            }


            /// <summary>
            /// This is an explicit interface implementation, so it runs only through an IDisposable
            /// reference, which is how the outer DisposeCollector holds this object.
            /// </summary>
            void IDisposable.Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            #endregion
        }
    }
}
