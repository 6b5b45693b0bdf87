using System.Numerics;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    /// <summary>
    /// Adds X, Y and Z rotation (degrees) to the drawing (only Z unless 3D).
    /// </summary>
    class RotateEffect : VideoEffectProcessorBase
    {
        readonly Project.Effects.RotateEffect item;

        public RotateEffect(IGraphicsDevicesAndContext devices, Project.Effects.RotateEffect item) : base(devices)
        {
            this.item = item;
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var fps = effectDescription.FPS;
            var desc = effectDescription.DrawDescription;
            var rotation = new Vector3((float)item.X.GetValue(frame, length, fps), (float)item.Y.GetValue(frame, length, fps), (float)item.Z.GetValue(frame, length, fps));
            // As in the in/out rotation, X and Y turn the picture only in 3D, else it turns about
            // Z alone.
            if (!item.Is3D)
                rotation = new Vector3(0, 0, rotation.Z);
            return desc with { Rotation = desc.Rotation + rotation };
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
