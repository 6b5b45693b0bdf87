/*
 * Makes an item hop over and over. Time is cut into cycles of Period plus Interval seconds: in the
 * first part the item rises on a parabola and stretches, in the rest it rests and squashes, and
 * across cycles it drifts by X, Y for each jump done. All values are animations read at the
 * current frame, and the width shrinks as the height grows, by one over the square root of the
 * height scale.
 */
using System.Numerics;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    /// <summary>
    /// Repeated jumps: each jump lasts Period seconds and rises JumpHeight pixels, stretched by
    /// Stretch percent in the air; between jumps it rests Interval seconds, squashed by Distortion
    /// percent on landing. X and Y are travelled during each jump.
    /// </summary>
    class JumpEffect : VideoEffectProcessorBase
    {
        readonly Project.Effects.JumpEffect item;

        public JumpEffect(IGraphicsDevicesAndContext devices, Project.Effects.JumpEffect item) : base(devices)
        {
            this.item = item;
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var fps = effectDescription.FPS;
            var desc = effectDescription.DrawDescription;

            var period = item.Period.GetValue(frame, length, fps);
            var interval = item.Interval.GetValue(frame, length, fps);
            var cycle = period + interval;
            // A period that is not positive, or a cycle that is not positive, leaves the item as
            // it is, which also keeps the divisions below from dividing by zero.
            if (period <= 0 || cycle <= 0)
                return desc;

            var time = effectDescription.ItemPosition.Time.TotalSeconds;
            // count is the number of whole cycles done; period 0.4, interval 0.6 and time 2.3 give
            // count 2 and inCycle 0.3, inside a jump.
            var count = Math.Floor(time / cycle);
            var inCycle = time - count * cycle;

            double height = 0, stretch = 0, squash = 0, travelled;
            if (inCycle < period)
            {
                var t = inCycle / period;
                // 4t(1-t) is 0 at take-off and landing and 1 at t 0.5, so the peak is JumpHeight;
                // at t 0.75 it is 0.75 of it.
                height = item.JumpHeight.GetValue(frame, length, fps) * 4 * t * (1 - t);
                // A triangle peaking at mid-jump: Stretch 20 gives 1.2 times the height at t 0.5
                // and none at take-off or landing.
                stretch = item.Stretch.GetValue(frame, length, fps) / 100 * (1 - Math.Abs(2 * t - 1));
                // The drift grows through each jump, so the item travels while in the air.
                travelled = count + t;
            }
            else
            {
                // With no interval the rest takes no time; s runs 0 to 1, so the squash peaks
                // halfway through the rest.
                var s = interval > 0 ? (inCycle - period) / interval : 0;
                squash = item.Distortion.GetValue(frame, length, fps) / 100 * Math.Sin(Math.PI * s);
                travelled = count + 1;
            }

            // Height is subtracted from Y so the item rises as Y gets smaller.
            var offset = new Vector3(
                (float)(item.X.GetValue(frame, length, fps) * travelled),
                (float)(item.Y.GetValue(frame, length, fps) * travelled - height),
                0);
            var zoomY = (float)Math.Max(0, (1 + stretch) * (1 - squash));
            // The floor of 0.01 keeps the width finite when the squash flattens the height to 0.
            var zoomX = (float)(1 / Math.Max(0.01, Math.Sqrt(zoomY)));
            return desc with
            {
                Draw = desc.Draw + offset,
                Zoom = desc.Zoom * new Vector2(zoomX, zoomY),
            };
        }

        protected override void ClearEffectChain()
        {
        }

        protected override ID2D1Image? CreateEffect(IGraphicsDevicesAndContext devices)
        {
            return null;
        }

        protected override void setInput(ID2D1Image? input)
        {
        }
    }
}
