/*
 * Applies a per-channel linear curve, out = slope times in plus intercept, with the Direct2D
 * colour matrix in straight alpha mode and clamped output. All eight values are animations in
 * percent read at the current frame; Update builds the matrix from them and writes it to the
 * effect only when it changed. CreateEffect must have run before Update, since the effect is
 * reached through a null-forgiving reference.
 */
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    /// <summary>
    /// Per-channel linear transfer on straight (unpremultiplied) colour: out = slope% * in + intercept%,
    /// done with the Direct2D colour matrix.
    /// </summary>
    public class LinearTransferEffect : VideoEffectProcessorBase
    {
        readonly Project.Effects.LinearTransferEffect item;
        ColorMatrix? effect;
        /// <summary>
        /// Makes the first Update write the matrix even if it equals the default of the matrix
        /// field.
        /// </summary>
        bool isFirst = true;
        Matrix5x4 matrix;

        public LinearTransferEffect(IGraphicsDevicesAndContext devices, Project.Effects.LinearTransferEffect item) : base(devices)
        {
            this.item = item;
        }

        protected override ID2D1Image CreateEffect(IGraphicsDevicesAndContext devices)
        {
            // Straight mode applies the matrix to unpremultiplied colour; ClampOutput keeps each
            // result within 0..1.
            effect = new ColorMatrix(devices.DeviceContext) { AlphaMode = ColorMatrixAlphaMode.Straight, ClampOutput = true };
            disposer.Collect(effect);
            var output = effect.Output;
            disposer.Collect(output);
            return output;
        }

        protected override void setInput(ID2D1Image? input)
        {
            effect?.SetInput(0, input, true);
        }

        protected override void ClearEffectChain()
        {
            SetInput(null);
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var fps = effectDescription.FPS;
            // Turns percent into a factor, 100 into 1; RedSlope 50 with RedYIntercept 10 maps a
            // red of 0.8 to 0.5.
            float Get(Animation a) => (float)(a.GetValue(frame, length, fps) / 100);
            // Rows 1-4 scale R, G, B, A; row 5 adds the intercepts.
            var matrix = new Matrix5x4(
                Get(item.RedSlope), 0, 0, 0,
                0, Get(item.GreenSlope), 0, 0,
                0, 0, Get(item.BlueSlope), 0,
                0, 0, 0, Get(item.AlphaSlope),
                Get(item.RedYIntercept), Get(item.GreenYIntercept), Get(item.BlueYIntercept), Get(item.AlphaYIntercept));
            // The matrix is compared by value, and an unchanged one is not written again.
            if (isFirst || !this.matrix.Equals(matrix))
                effect!.Matrix = matrix;
            isFirst = false;
            this.matrix = matrix;
            return effectDescription.DrawDescription;
        }
    }
}
