using System.Numerics;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    /// <summary>
    /// Jumps in to, and out from, the item's place over EffectTimeSeconds, with the jumps of
    /// <see cref="JumpEffect"/> (Period, Interval, JumpHeight, Stretch, Distortion). The entry starts
    /// X, Y away and lands on the place; the exit leaves it by X, Y the other way. A reversed side
    /// plays mirrored, so the default (in forward, out reversed) leaves the way it came.
    /// </summary>
    class InOutJumpEffect : VideoEffectProcessorBase
    {
        readonly Project.Effects.InOutJumpEffect item;

        public InOutJumpEffect(IGraphicsDevicesAndContext devices, Project.Effects.InOutJumpEffect item) : base(devices)
        {
            this.item = item;
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            var desc = effectDescription.DrawDescription;
            var effectTime = item.EffectTimeSeconds;
            if (effectTime <= 0)
                return desc;

            var time = effectDescription.ItemPosition.Time.TotalSeconds;
            var duration = effectDescription.ItemDuration.Time.TotalSeconds;

            // Local time in the window and how far along the path (from the start point) the item
            // is; the in side holds the first half when the windows overlap.
            double local, along;
            bool reverse;
            if (item.IsInEffect && time < effectTime && effectDescription.ItemPosition.Frame * 2 < effectDescription.ItemDuration.Frame)
            {
                local = time;
                // 1 at the start point, 0 on the item's place.
                along = 1 - time / effectTime;
                reverse = item.IsInReverse;
            }
            else if (item.IsOutEffect && duration - time < effectTime)
            {
                local = time - (duration - effectTime);
                // 0 on the item's place, 1 at the end point; the forward exit goes the other way.
                along = -local / effectTime;
                reverse = item.IsOutReverse;
            }
            else
            {
                return desc;
            }
            if (reverse)
                along = -along;

            var period = item.Period;
            var interval = item.Interval;
            var cycle = period + interval;

            double height = 0, stretch = 0, squash = 0;
            if (period > 0 && cycle > 0)
            {
                var inCycle = local - Math.Floor(local / cycle) * cycle;
                if (inCycle < period)
                {
                    var t = inCycle / period;
                    height = item.JumpHeight * 4 * t * (1 - t);
                    stretch = item.Stretch / 100 * (1 - Math.Abs(2 * t - 1));
                }
                else
                {
                    var s = interval > 0 ? (inCycle - period) / interval : 0;
                    squash = item.Distortion / 100 * Math.Sin(Math.PI * s);
                }
            }

            var offset = new Vector3((float)(item.X * along), (float)(item.Y * along - height), 0);
            var zoomY = (float)Math.Max(0, (1 + stretch) * (1 - squash));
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
