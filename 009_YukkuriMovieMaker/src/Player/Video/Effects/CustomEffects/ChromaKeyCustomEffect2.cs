/*
 * Each public property reads or writes through Direct2D by index into EffectImpl, whose setters
 * clamp where needed, store into the ConstantBuffer struct and send the whole struct to the pixel
 * shader. MapInputRectsToOutputRect makes the output the same rectangle as the clamped input, so
 * keying never grows or moves the image.
 */
using System.Numerics;
using Vortice;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Effects.CustomEffects;

/// <summary>
/// Wraps a one-input Direct2D pixel shader that keys out pixels near KeyColor: Threshold and
/// Smoothness (0..1) set the keyed range and its soft edge, Despill (0..1) removes the key colour
/// from the kept edges, IsInvert keeps the keyed pixels instead, and DistanceMode selects how the
/// colour distance is measured (the ChromakeyDistanceMode value).
/// Property values are forwarded to the shader constant buffer by index.
/// </summary>
sealed class ChromaKeyCustomEffect2(IGraphicsDevicesAndContext devices)
    : D2D1CustomShaderEffectBase(Create<ChromaKeyCustomEffect2.EffectImpl>(devices))
{
    /// <summary>
    /// KeyColor is passed through unclamped, unlike the three float settings.
    /// </summary>
    public Vector4 KeyColor
    {
        get => GetVector4Value((int)EffectImpl.Properties.KeyColor);
        set => SetValue((int)EffectImpl.Properties.KeyColor, value);
    }

    public float Threshold
    {
        get => GetFloatValue((int)EffectImpl.Properties.Threshold);
        set => SetValue((int)EffectImpl.Properties.Threshold, value);
    }

    public float Smoothness
    {
        get => GetFloatValue((int)EffectImpl.Properties.Smoothness);
        set => SetValue((int)EffectImpl.Properties.Smoothness, value);
    }

    public float Despill
    {
        get => GetFloatValue((int)EffectImpl.Properties.Despill);
        set => SetValue((int)EffectImpl.Properties.Despill, value);
    }

    /// <summary>
    /// IsInvert crosses Direct2D as a bool but is kept as an int in the constant buffer.
    /// </summary>
    public bool IsInvert
    {
        get => GetBoolValue((int)EffectImpl.Properties.IsInvert);
        set => SetValue((int)EffectImpl.Properties.IsInvert, value);
    }

    /// <summary>
    /// DistanceMode is not range-checked anywhere in this class; any int reaches the shader.
    /// </summary>
    public int DistanceMode
    {
        get => GetIntValue((int)EffectImpl.Properties.DistanceMode);
        set => SetValue((int)EffectImpl.Properties.DistanceMode, value);
    }

    /// <summary>
    /// False when the shader could not be loaded; the processor then passes the input through.
    /// </summary>
    public bool IsEnabled => NativePointer != nint.Zero;

    [CustomEffect(1)]
    sealed class EffectImpl : D2D1CustomShaderEffectImplBase<EffectImpl>
    {
        public enum Properties
        {
            KeyColor,
            Threshold,
            Smoothness,
            Despill,
            IsInvert,
            DistanceMode,
        }

        [CustomEffectProperty(PropertyType.Vector4, (int)Properties.KeyColor)]
        public Vector4 KeyColor
        {
            get => constants.KeyColor;
            set
            {
                constants.KeyColor = value;
                UpdateConstants();
            }
        }

        [CustomEffectProperty(PropertyType.Float, (int)Properties.Threshold)]
        public float Threshold
        {
            get => constants.Threshold;
            set
            {
                // Out-of-range values are clamped before storing, so the getter reads back the
                // clamped value: setting 1.5 yields 1, setting -0.2 yields 0.
                constants.Threshold = Math.Clamp(value, 0, 1);
                UpdateConstants();
            }
        }

        [CustomEffectProperty(PropertyType.Float, (int)Properties.Smoothness)]
        public float Smoothness
        {
            get => constants.Smoothness;
            set
            {
                constants.Smoothness = Math.Clamp(value, 0, 1);
                UpdateConstants();
            }
        }

        [CustomEffectProperty(PropertyType.Float, (int)Properties.Despill)]
        public float Despill
        {
            get => constants.Despill;
            set
            {
                constants.Despill = Math.Clamp(value, 0, 1);
                UpdateConstants();
            }
        }

        [CustomEffectProperty(PropertyType.Bool, (int)Properties.IsInvert)]
        public bool IsInvert
        {
            get => constants.IsInvert != 0;
            set
            {
                // The buffer stores the flag as an int, 1 for true and 0 for false, and the getter
                // treats any nonzero value as true.
                constants.IsInvert = value ? 1 : 0;
                UpdateConstants();
            }
        }

        [CustomEffectProperty(PropertyType.Int32, (int)Properties.DistanceMode)]
        public int DistanceMode
        {
            get => constants.DistanceMode;
            set
            {
                constants.DistanceMode = value;
                UpdateConstants();
            }
        }

        /// <summary>
        /// Holds every parameter; each setter sends the whole struct, not just the field it
        /// changed.
        /// </summary>
        private ConstantBuffer constants;

        public EffectImpl() : base(ShaderResourceUri.Get("ChromaKey2")) { }

        protected override void UpdateConstants()
        {
            drawInformation?.SetPixelShaderConstantBuffer(ref constants);
        }

        public override void MapInputRectsToOutputRect(RawRect[] inputRects, RawRect[] inputOpaqueSubRects, out RawRect outputRect, out RawRect outputOpaqueSubRect)
        {
            // Stores the clamped input rectangle in inputRect and returns it as the output;
            // outputOpaqueSubRect is left empty, so no part of the output is declared opaque.
            inputRect = ClampInputRect(inputRects[0]);
            outputRect = inputRect;
            outputOpaqueSubRect = default;
        }

        /// <summary>
        /// Field order and types set the byte layout the ChromaKey2 shader reads: a 16-byte colour,
        /// three floats and two ints, 36 bytes in all.
        /// </summary>
        private struct ConstantBuffer
        {
            public Vector4 KeyColor;
            public float Threshold;
            public float Smoothness;
            public float Despill;
            public int IsInvert;
            public int DistanceMode;
        }
    }
}
