/*
 * Eases a mosaic cell size from the item's Value at its in and out edges down to 1 through
 * GetEasingValue, and passes it to the Mosaic shader. CreateEffect builds the shader once. When
 * the shader is not enabled, no shader is kept, Update only tracks the size, and the input passes
 * through.
 */
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    /// <summary>
    /// Comes in from, and goes out to, a mosaic of Value pixel cells; cells of 1 pixel leave the
    /// picture as it is.
    /// </summary>
    class InOutMosaicEffect : InOutEffectBase<Project.Effects.InOutMosaicEffect>
    {
        CustomEffects.Mosaic? mosaic;
        bool isFirst = true;
        float size;

        public InOutMosaicEffect(IGraphicsDevicesAndContext devices, Project.Effects.InOutMosaicEffect item) : base(devices, item)
        {
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            // Sizes below 1 are raised to 1. For example, Value 20 with an eased value of 0.5
            // gives 20 + (1 − 20) × 0.5 = 10.5.
            var size = (float)Math.Max(1, GetEasingValue(effectDescription, item.Value, 1));
            // The shader is written only on the first update or when the size has changed since
            // the last one.
            if (mosaic is not null && (isFirst || this.size != size))
                mosaic.Size = size;
            isFirst = false;
            this.size = size;
            return effectDescription.DrawDescription;
        }

        protected override ID2D1Image? CreateEffect(IGraphicsDevicesAndContext devices)
        {
            mosaic = new CustomEffects.Mosaic(devices);
            // Without the shader the picture passes through unchanged.
            if (!mosaic.IsEnabled)
            {
                mosaic.Dispose();
                mosaic = null;
                return null;
            }
            disposer.Collect(mosaic);
            var output = mosaic.Output;
            disposer.Collect(output);
            return output;
        }

        protected override void setInput(ID2D1Image? input)
        {
            mosaic?.SetInput(0, input, true);
        }

        protected override void ClearEffectChain()
        {
            mosaic?.SetInput(0, null, true);
        }
    }
}
