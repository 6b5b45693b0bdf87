/*
 * Shifts an item's draw position by an animated X, Y, Z offset without touching the pixels.
 * CreateEffect returns no image, so setInput and ClearEffectChain have nothing to do, and Update
 * only rewrites the description.
 */
using System.Numerics;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    /// <summary>
    /// Moves the drawing position by X, Y and Z.
    /// </summary>
    class DrawPositionEffect : VideoEffectProcessorBase
    {
        readonly Project.Effects.DrawPositionEffect item;

        public DrawPositionEffect(IGraphicsDevicesAndContext devices, Project.Effects.DrawPositionEffect item) : base(devices)
        {
            this.item = item;
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var fps = effectDescription.FPS;
            var desc = effectDescription.DrawDescription;
            // Each axis is evaluated at the current frame within the item's duration and narrowed
            // from double to float.
            var offset = new Vector3((float)item.X.GetValue(frame, length, fps), (float)item.Y.GetValue(frame, length, fps), (float)item.Z.GetValue(frame, length, fps));
            // The offset is added to the incoming Draw rather than replacing it, so stacked
            // position effects add up: (10,0,0) plus (5,-3,0) gives (15,-3,0).
            return desc with { Draw = desc.Draw + offset };
        }

        protected override void ClearEffectChain()
        {
        }

        /// <summary>
        /// Only the draw description changes, so there is no image chain.
        /// </summary>
        protected override ID2D1Image? CreateEffect(IGraphicsDevicesAndContext devices)
        {
            return null;
        }

        protected override void setInput(ID2D1Image? input)
        {
        }
    }
}
