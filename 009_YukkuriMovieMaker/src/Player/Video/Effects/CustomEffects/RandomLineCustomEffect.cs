/*
 * Outer properties reach EffectImpl by property index. EffectImpl clamps each value, stores it in
 * a 32-byte constant buffer and re-sends the whole buffer after every change. CalculateAxisRange
 * computes the pair a caller passes to AxisOrigin and AxisSize from the input bounds, the line
 * direction and the screen size. The output area is the clamped input rect, with no opaque part.
 */
using System;
using System.Numerics;
using Vortice;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video.Effects;

namespace YukkuriMovieMaker.Player.Video.Effects.CustomEffects;

/// <summary>
/// Wraps a one-input Direct2D pixel shader that shows or hides its input in random lines laid along
/// an axis range (AxisOrigin, AxisSize) in the input's coordinates.
/// Property values are forwarded to the shader constant buffer by index.
/// </summary>
sealed class RandomLineCustomEffect(IGraphicsDevicesAndContext devices)
    : D2D1CustomShaderEffectBase(Create<RandomLineCustomEffect.EffectImpl>(devices))
{
    /// <summary>
    /// Each wrapper reads and writes through the property index, so values pass the inner setters'
    /// clamps: Progress, Randomness and ThresholdScale are kept in 0 to 1, and Lines and AxisSize
    /// at 1 or more.
    /// </summary>
    public float Progress
    {
        get => GetFloatValue((int)EffectImpl.Properties.Progress);
        set => SetValue((int)EffectImpl.Properties.Progress, value);
    }

    public float Lines
    {
        get => GetFloatValue((int)EffectImpl.Properties.Lines);
        set => SetValue((int)EffectImpl.Properties.Lines, value);
    }

    public float Randomness
    {
        get => GetFloatValue((int)EffectImpl.Properties.Randomness);
        set => SetValue((int)EffectImpl.Properties.Randomness, value);
    }

    /// <summary>
    /// A float, forwarded unclamped.
    /// </summary>
    public float Seed
    {
        get => GetFloatValue((int)EffectImpl.Properties.Seed);
        set => SetValue((int)EffectImpl.Properties.Seed, value);
    }

    public float AxisOrigin
    {
        get => GetFloatValue((int)EffectImpl.Properties.AxisOrigin);
        set => SetValue((int)EffectImpl.Properties.AxisOrigin, value);
    }

    public float AxisSize
    {
        get => GetFloatValue((int)EffectImpl.Properties.AxisSize);
        set => SetValue((int)EffectImpl.Properties.AxisSize, value);
    }

    /// <summary>
    /// Uses the Bool property type; the buffer holds it as an int.
    /// </summary>
    public bool IsVertical
    {
        get => GetBoolValue((int)EffectImpl.Properties.IsVertical);
        set => SetValue((int)EffectImpl.Properties.IsVertical, value);
    }

    public float ThresholdScale
    {
        get => GetFloatValue((int)EffectImpl.Properties.ThresholdScale);
        set => SetValue((int)EffectImpl.Properties.ThresholdScale, value);
    }

    /// <summary>
    /// False when the shader could not be loaded; the processors then pass the input through.
    /// </summary>
    public bool IsEnabled => NativePointer != nint.Zero;

    /// <summary>
    /// The range the lines are spread over: along X for vertical lines, along Y otherwise; the
    /// union of the input bounds and the screen (centred on the origin), so lines keep their
    /// screen spacing whatever the image size.
    /// </summary>
    public static (float Origin, float Size) CalculateAxisRange(RawRect bounds, bool isVertical, System.Drawing.Size screenSize)
        => CalculateAxisRange(new RawRectF(bounds.Left, bounds.Top, bounds.Right, bounds.Bottom), isVertical, screenSize);

    /// <summary>
    /// For example, vertical with bounds Left -100, Right 2000 and a 1920-wide screen: half is 960,
    /// origin is min(-100, -960) = -960, and size is max(2000, 960) + 960 = 2960.
    /// </summary>
    public static (float Origin, float Size) CalculateAxisRange(RawRectF bounds, bool isVertical, System.Drawing.Size screenSize)
    {
        var (min, max, half) = isVertical
            ? (bounds.Left, bounds.Right, screenSize.Width / 2f)
            : (bounds.Top, bounds.Bottom, screenSize.Height / 2f);
        // The origin is at most -half, so a small image still gets the full screen range.
        var origin = Math.Min(min, -half);
        // The size is at least 1, matching the AxisSize setter's floor. For example, a zero-size
        // screen and a degenerate rect at 0 give (0, 1).
        return (origin, Math.Max(Math.Max(max, half) - origin, 1));
    }

    /// <summary>
    /// One input. There is no MapOutputRectToInputRects override, so the base decides which input
    /// area is requested.
    /// </summary>
    [CustomEffect(1)]
    sealed class EffectImpl : D2D1CustomShaderEffectImplBase<EffectImpl>
    {
        /// <summary>
        /// Both the outer wrappers and the registration attributes take their indices from this
        /// enum.
        /// </summary>
        public enum Properties
        {
            Progress,
            Lines,
            Randomness,
            Seed,
            AxisOrigin,
            AxisSize,
            IsVertical,
            ThresholdScale,
        }

        [CustomEffectProperty(PropertyType.Float, (int)Properties.Progress)]
        public float Progress
        {
            get => constants.Progress;
            set
            {
                // Values outside 0 to 1 are pinned; for example, 1.5 is kept as 1.
                constants.Progress = Math.Clamp(value, 0, 1);
                UpdateConstants();
            }
        }

        [CustomEffectProperty(PropertyType.Float, (int)Properties.Lines)]
        public float Lines
        {
            get => constants.Lines;
            set
            {
                // Lines below 1, such as 0 or a negative count, become 1.
                constants.Lines = Math.Max(value, 1);
                UpdateConstants();
            }
        }

        [CustomEffectProperty(PropertyType.Float, (int)Properties.Randomness)]
        public float Randomness
        {
            get => constants.Randomness;
            set
            {
                constants.Randomness = Math.Clamp(value, 0, 1);
                UpdateConstants();
            }
        }

        [CustomEffectProperty(PropertyType.Float, (int)Properties.Seed)]
        public float Seed
        {
            get => constants.Seed;
            set
            {
                // Stored as given, with no range.
                constants.Seed = value;
                UpdateConstants();
            }
        }

        [CustomEffectProperty(PropertyType.Float, (int)Properties.AxisOrigin)]
        public float AxisOrigin
        {
            get => constants.AxisOrigin;
            set
            {
                // Any value is accepted, including the negative origins CalculateAxisRange
                // returns.
                constants.AxisOrigin = value;
                UpdateConstants();
            }
        }

        [CustomEffectProperty(PropertyType.Float, (int)Properties.AxisSize)]
        public float AxisSize
        {
            get => constants.AxisSize;
            set
            {
                constants.AxisSize = Math.Max(value, 1);
                UpdateConstants();
            }
        }

        [CustomEffectProperty(PropertyType.Bool, (int)Properties.IsVertical)]
        public bool IsVertical
        {
            get => constants.IsVertical != 0;
            set
            {
                // Kept as 1 or 0; the getter treats any nonzero value as true.
                constants.IsVertical = value ? 1 : 0;
                UpdateConstants();
            }
        }

        [CustomEffectProperty(PropertyType.Float, (int)Properties.ThresholdScale)]
        public float ThresholdScale
        {
            get => constants.ThresholdScale;
            set
            {
                constants.ThresholdScale = Math.Clamp(value, 0, 1);
                UpdateConstants();
            }
        }

        /// <summary>
        /// Lines, AxisSize and ThresholdScale start at 1, so the buffer is already within the
        /// setters' ranges before any property is set; the other fields start at 0.
        /// </summary>
        private ConstantBuffer constants = new()
        {
            Lines = 1,
            AxisSize = 1,
            ThresholdScale = 1
        };

        public EffectImpl() : base(ShaderResourceUri.Get("RandomLine")) { }

        protected override void UpdateConstants()
        {
            // Sends the whole struct on each change; nothing is sent while drawInformation is
            // null.
            drawInformation?.SetPixelShaderConstantBuffer(ref constants);
        }

        public override void MapInputRectsToOutputRect(RawRect[] inputRects, RawRect[] inputOpaqueSubRects, out RawRect outputRect, out RawRect outputOpaqueSubRect)
        {
            // The result of ClampInputRect is kept in inputRect and returned unchanged as the
            // output, so the effect neither grows nor shrinks the image.
            inputRect = ClampInputRect(inputRects[0]);
            outputRect = inputRect;
            // default is an empty rect, so no part of the output is declared opaque.
            outputOpaqueSubRect = default;
        }

        /// <summary>
        /// Copied to the shader as raw bytes: eight 4-byte fields in this order, 32 bytes in all,
        /// which must match the shader's constant buffer.
        /// </summary>
        private struct ConstantBuffer
        {
            public float Progress;
            public float Lines;
            public float Randomness;
            public float Seed;
            public float AxisOrigin;
            public float AxisSize;
            public int IsVertical;
            public float ThresholdScale;
        }
    }
}
