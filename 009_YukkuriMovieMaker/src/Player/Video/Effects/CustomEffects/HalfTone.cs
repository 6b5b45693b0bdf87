/*
 * Wraps a single-input Direct2D pixel shader effect driven by a color, Distance, Size, Strength
 * and Mode. The outer class forwards typed properties by index to EffectImpl, which keeps them in
 * one ConstantBuffer and re-uploads that buffer on every change. Both rectangle-mapping methods
 * grow regions by amounts derived only from Distance, scaled by the square root of two.
 */
using Vortice;
using System.Numerics;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Effects.CustomEffects;
internal sealed class HalfTone : D2D1CustomShaderEffectBase
{
    public HalfTone(IGraphicsDevicesAndContext devices) : base(Create<EffectImpl>(devices))
    {
    }

    /// <summary>
    /// Each accessor uses the matching Properties value as its effect property index.
    /// </summary>
    public Vector4 Color { get => GetVector4Value((int)EffectImpl.Properties.Color); set => SetValue((int)EffectImpl.Properties.Color, value); }
    public float Distance { get => GetFloatValue((int)EffectImpl.Properties.Distance); set => SetValue((int)EffectImpl.Properties.Distance, value); }
    public float Size { get => GetFloatValue((int)EffectImpl.Properties.Size); set => SetValue((int)EffectImpl.Properties.Size, value); }
    public float Strength { get => GetFloatValue((int)EffectImpl.Properties.Strength); set => SetValue((int)EffectImpl.Properties.Strength, value); }
    public int Mode { get => GetIntValue((int)EffectImpl.Properties.Mode); set => SetValue((int)EffectImpl.Properties.Mode, value); }

    /// <summary>
    /// Declares one input; the forward mapping throws if Direct2D passes any other count.
    /// </summary>
    [CustomEffect(1)]
    private class EffectImpl : D2D1CustomShaderEffectImplBase<EffectImpl>
    {
        private ConstantBuffer constants;
        public EffectImpl() : base(ShaderResourceUri.Get("HalfTone"))
        {
        }

        [CustomEffectProperty(PropertyType.Vector4, (int)Properties.Color)]
        public Vector4 Color { get => constants.Color; set { constants.Color = value; UpdateConstants(); } }

        [CustomEffectProperty(PropertyType.Float, (int)Properties.Distance)]
        public float Distance { get => constants.Distance; set { constants.Distance = value; UpdateConstants(); } }

        [CustomEffectProperty(PropertyType.Float, (int)Properties.Size)]
        public float Size { get => constants.Size; set { constants.Size = value; UpdateConstants(); } }

        [CustomEffectProperty(PropertyType.Float, (int)Properties.Strength)]
        public float Strength { get => constants.Strength; set { constants.Strength = value; UpdateConstants(); } }

        [CustomEffectProperty(PropertyType.Int32, (int)Properties.Mode)]
        public int Mode { get => constants.Mode; set { constants.Mode = value; UpdateConstants(); } }

        public override void MapInputRectsToOutputRect(RawRect[] inputRects, RawRect[] inputOpaqueSubRects, out RawRect outputRect, out RawRect outputOpaqueSubRect)
        {
            // Rejects any input count other than one with ArgumentException.
            if (inputRects.Length != 1)
            {
                throw new ArgumentException("InputRects must be length of 1", nameof(inputRects));
            }
            inputRect = inputRects[0];

            // Grows each side by half of Distance times the square root of two, rounded up.
            // Distance 10 gives ceil(7.07) = 8.
            int distanceOffset = (int)Math.Ceiling(Distance / 2 * Math.Sqrt(2));
            // Each edge saturates at int.MinValue or int.MaxValue instead of wrapping around, so
            // an input with extreme bounds stays at the extremes.
            outputRect = new RawRect(
                inputRect.Left < int.MinValue + distanceOffset ? int.MinValue : (inputRect.Left - distanceOffset),
                inputRect.Top < int.MinValue + distanceOffset ? int.MinValue : (inputRect.Top - distanceOffset),
                int.MaxValue - distanceOffset < inputRect.Right ? int.MaxValue : (inputRect.Right + distanceOffset),
                int.MaxValue - distanceOffset < inputRect.Bottom ? int.MaxValue : (inputRect.Bottom + distanceOffset));

            // Left empty, so no part of the output is reported as opaque.
            outputOpaqueSubRect = new RawRect();
        }

        public override void MapOutputRectToInputRects(RawRect outputRect, RawRect[] inputRects)
        {
            // Requests a margin of Distance times the square root of two, rounded up. That is
            // twice the forward padding before rounding: Distance 10 gives ceil(14.14) = 15 on
            // every side.
            inputRects[0] = new RawRect(
                outputRect.Left - (int)Math.Ceiling(Distance * Math.Sqrt(2)),
                outputRect.Top - (int)Math.Ceiling(Distance * Math.Sqrt(2)),
                outputRect.Right + (int)Math.Ceiling(Distance * Math.Sqrt(2)),
                outputRect.Bottom + (int)Math.Ceiling(Distance * Math.Sqrt(2))
                );
        }

        protected override void UpdateConstants()
        {
            // Skipped while drawInformation is null; the value stays in constants.
            drawInformation?.SetPixelShaderConstantBuffer(ref constants);
        }

#pragma warning disable CS0649
        /// <summary>
        /// Passed by ref to the pixel shader, so field order and types fix the layout the shader
        /// reads.
        /// </summary>
        private struct ConstantBuffer
        {
            public Vector4 Color;
            public float Distance;
            public float Size;
            public float Strength;
            public int Mode;
        }
#pragma warning restore CS0649

        /// <summary>
        /// Values 0 to 4 in declaration order are the property indices used by the wrapper and the
        /// attributes.
        /// </summary>
        public enum Properties
        {
            Color,
            Distance,
            Size,
            Strength,
            Mode,
        }
    }
}
