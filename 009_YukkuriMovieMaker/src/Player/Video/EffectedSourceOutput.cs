/*
 * Runs a timeline item's source image through a chain of video effect processors and then through
 * the source's drawing effect, keeping the processors alive across frames. Each Update trims or
 * replaces processors to match the given effects and feeds each one the previous output. It also
 * threads a DrawDescription, built from the item's animated placement, opacity and fade, through
 * every processor's Update call. PreRenderOutput is the image that reaches the drawing effect, and
 * Output is the drawing effect's result.
 */
using System.Collections.Immutable;
using System.Numerics;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.Player.Video
{
    /// <summary>
    /// Names an effect together with the item whose position and length set its timing, and the
    /// effect's index and count within a group.
    /// </summary>
    internal record class TimeSourceAndEffectPair(IItem TimeSource, IVideoEffect EffectItem, int GroupIndex, int GroupCount);

    internal class EffectedSourceOutput : IDisposable
    {
        IVideoItem item;
        IGraphicsDevicesAndContext devices;
        private bool disposedValue;
        /// <summary>
        /// Holds one entry per effect from the last Update, in chain order, with the images each
        /// processor was last wired to.
        /// </summary>
        readonly List<TimeSourceAndEffectAndEffectResource> resources;
        public ID2D1Image? PreRenderOutput { get; private set; }
        public ID2D1Image? Output { get; private set; }
        public DrawDescription? DrawDescription { get; private set; }

        public EffectedSourceOutput(IVideoItem item, IGraphicsDevicesAndContext devices)
        {
            this.item = item;
            this.devices = devices;
            this.resources = [];
        }

        /// <summary>
        /// The drawing effect that last received SetInput, so a swapped drawing effect is rewired
        /// even when the image is unchanged.
        /// </summary>
        IVideoEffectProcessor? drawingEffect = null;
        public void Update(int inputIndex, int inputCount, ISourceOutput input, TimelineItemSourceDescription itemDesc, List<TimeSourceAndEffectPair> effects)
        {
            DrawDescription drawDesc = CreateDrawDescriotion(input, itemDesc);

            ID2D1Image prevOutput = input.Output;

            // Drops surplus processors from the end, clearing each input before disposal; with
            // three cached and one effect requested, indexes 2 then 1 are removed.
            while (effects.Count < resources.Count)
            {
                resources[resources.Count - 1].Effect.ClearInput();
                resources[resources.Count - 1].Effect.Dispose();
                resources.RemoveAt(resources.Count - 1);
            }

            for (int i = 0; i < effects.Count; i++)
            {
                // A cached processor is reused only when it was made from the very same effect
                // object; otherwise a new one is created and the old one at this index is
                // released.
                if (resources.Count <= i || resources[i].EffectItem != effects[i].EffectItem)
                {
                    if (resources.Count > i)
                    {
                        resources[i].Effect.ClearInput();
                        resources[i].Effect.Dispose();
                    }

                    IVideoEffectProcessor processor = effects[i].EffectItem.CreateVideoEffect(devices);
                    var effectInput = prevOutput;
                    processor.SetInput(prevOutput);

                    EffectDescription desc = CreateEffectDescription(itemDesc, effects[i].TimeSource, input.TimeOffset, input.DurationOffset, this.item, drawDesc, inputIndex, inputCount, effects[i].GroupIndex, effects[i].GroupCount);
                    // Each processor returns the DrawDescription handed to the next one, so
                    // placement changes accumulate down the chain.
                    drawDesc = processor.Update(desc);
                    prevOutput = processor.Output;

                    var resource = new TimeSourceAndEffectAndEffectResource(effects[i].TimeSource, effects[i].EffectItem, effects[i].GroupIndex, effects[i].GroupCount, processor, effectInput, prevOutput);

                    if (resources.Count <= i)
                    {
                        resources.Add(resource);
                    }
                    else
                    {
                        resources[i] = resource;
                    }
                }
                else
                {
                    IVideoEffectProcessor processor = resources[i].Effect;
                    var effectInput = resources[i].EffectInput;
                    // Rewires only when the upstream image differs from the recorded one, for
                    // example after an earlier effect was replaced.
                    if (resources[i].EffectInput != prevOutput)
                    {
                        processor.SetInput(prevOutput);
                        effectInput = prevOutput;
                    }

                    EffectDescription desc = CreateEffectDescription(itemDesc, effects[i].TimeSource, input.TimeOffset, input.DurationOffset, this.item, drawDesc, inputIndex, inputCount, effects[i].GroupIndex, effects[i].GroupCount);
                    drawDesc = processor.Update(desc);
                    prevOutput = processor.Output;

                    // Timing and group fields can change for the same effect, so they are
                    // refreshed along with both images.
                    resources[i] = resources[i] with
                    {
                        TimeSource = effects[i].TimeSource,
                        GroupIndex = effects[i].GroupIndex,
                        GroupCount = effects[i].GroupCount,
                        EffectInput = effectInput,
                        EffectOutput = prevOutput,
                    };
                }
            }

            // SetInput on the drawing effect happens only when the final effect image or the
            // drawing effect object changed since the last call.
            if (PreRenderOutput != prevOutput || drawingEffect != input.DrawingEffect)
            {
                drawingEffect = input.DrawingEffect;
                PreRenderOutput = prevOutput;
                input.DrawingEffect.SetInput(prevOutput);
            }

            // The drawing effect is timed by the item itself and gets a group index and count of
            // zero.
            DrawDescription = input.DrawingEffect.Update(CreateEffectDescription(itemDesc, this.item, input.TimeOffset, input.DurationOffset, this.item, drawDesc, inputIndex, inputCount, 0, 0));
            Output = input.DrawingEffect.Output;
        }

        /// <summary>
        /// Shifts position and duration by the source's time offset, then samples the item's
        /// animated values at that frame. A zero fade length counts as 1. Otherwise, with FadeIn 2
        /// s at 0.5 s in, fadeIn is 0.25, and the smaller of fade-in and fade-out scales the
        /// opacity percentage, so 80 becomes 0.2. The zoom percentage applies to both axes.
        /// </summary>
        private DrawDescription CreateDrawDescriotion(ISourceOutput input, TimelineItemSourceDescription desc)
        {
            var frameOffset = Commons.FrameTime.TimeToFrame(input.TimeOffset, desc.FPS);
            TimelineItemSourceDescription updatedDesc = new(desc, desc.ItemPosition.Frame + frameOffset, desc.ItemDuration.Frame + frameOffset, desc.Layer);
            
            var interpolationMode = (Vortice.Direct2D1.InterpolationMode)Settings.YMMSettings.Default.GetZoomMode();

            int frame = updatedDesc.ItemPosition.Frame;
            int length = updatedDesc.ItemDuration.Frame;
            int fps = updatedDesc.FPS;

            var time = updatedDesc.ItemPosition.Time;
            var totalTime = updatedDesc.ItemDuration.Time;

            var fadeIn = this.item.FadeIn == 0 ? 1 : Math.Min(1, time.TotalSeconds / this.item.FadeIn);
            var fadeOut = this.item.FadeOut == 0 ? 1 : Math.Min(1, (totalTime - time).TotalSeconds / this.item.FadeOut);

            var fade = Math.Min(fadeIn, fadeOut);

            return new DrawDescription(
                new Vector3((float)this.item.X.GetValue(frame, length, fps), (float)this.item.Y.GetValue(frame, length, fps), (float)this.item.Z.GetValue(frame, length, fps)) + new Vector3(input.DrawingOffset, 0),
                input.Center,
                new Vector2((float)this.item.Zoom.GetValue(frame, length, fps) / 100, (float)this.item.Zoom.GetValue(frame, length, fps) / 100),
                new Vector3(0, 0, (float)this.item.Rotation.GetValue(frame, length, fps)),
                Matrix4x4.Identity,
                interpolationMode,
                this.item.Opacity.GetValue(frame, length, fps) / 100 * fade,
                this.item.IsInverted,
                []
                );
        }

        /// <summary>
        /// Gives time local to timeSource: timeline frame 120 with a start at 100 and no offset
        /// yields position 20, and the length grows by both offset frame counts. The layer comes
        /// from effectTarget.
        /// </summary>
        private static EffectDescription CreateEffectDescription(TimelineSourceDescription timelineSourceDescription, IItem timeSource, TimeSpan timeOffset, TimeSpan durationOffset, IItem effectTarget, DrawDescription drawDescription, int inputIndex, int inputCount, int groupIndex, int groupCount)
        {         
            var frameOffset = Commons.FrameTime.TimeToFrame(timeOffset, timelineSourceDescription.FPS);
            var durationFrameOffset = Commons.FrameTime.TimeToFrame(durationOffset, timelineSourceDescription.FPS);

            var itemDesc = new TimelineItemSourceDescription(timelineSourceDescription,
                timelineSourceDescription.TimelinePosition.Frame - timeSource.Frame + frameOffset,
                timeSource.Length + frameOffset + durationFrameOffset,
                effectTarget.Layer);

            return new EffectDescription(itemDesc, drawDescription, inputIndex, inputCount, groupIndex, groupCount);
        }

        /// <summary>
        /// Clears each cached processor's input before disposing it and drops the final image
        /// reference; the drawing effect is not disposed here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                foreach (var resource in resources)
                {
                    resource.Effect.ClearInput();
                    resource.Effect.Dispose();
                }
                resources.Clear();

                Output = null;
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
