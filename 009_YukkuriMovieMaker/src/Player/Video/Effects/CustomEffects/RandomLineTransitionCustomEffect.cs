/*
 * Direct2D custom pixel-shader effect with two inputs, loaded from the "RandomLineTransition"
 * shader resource. The outer class exposes typed properties that pass values by index to
 * EffectImpl. EffectImpl's setters clamp each value, store it in a constant buffer and push the
 * whole buffer to the pixel shader. The output area is the bounding union of both input
 * rectangles.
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

sealed class RandomLineTransitionCustomEffect(IGraphicsDevicesAndContext devices)
    : D2D1CustomShaderEffectBase(Create<RandomLineTransitionCustomEffect.EffectImpl>(devices))
{
    /// <summary>
    /// Wrapper accessors address values by the integer of EffectImpl.Properties, the same index the
    /// CustomEffectProperty attributes use, so the enum links both sides.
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

    public float Seed
    {
        get => GetFloatValue((int)EffectImpl.Properties.Seed);
        set => SetValue((int)EffectImpl.Properties.Seed, value);
    }

    public float ScreenWidth
    {
        get => GetFloatValue((int)EffectImpl.Properties.ScreenWidth);
        set => SetValue((int)EffectImpl.Properties.ScreenWidth, value);
    }

    public float ScreenHeight
    {
        get => GetFloatValue((int)EffectImpl.Properties.ScreenHeight);
        set => SetValue((int)EffectImpl.Properties.ScreenHeight, value);
    }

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

    [CustomEffect(2)]
    sealed class EffectImpl : D2D1CustomShaderEffectImplBase<EffectImpl>
    {
        public enum Properties
        {
            Progress,
            Lines,
            Randomness,
            Seed,
            ScreenWidth,
            ScreenHeight,
            IsVertical,
            ThresholdScale,
        }

        [CustomEffectProperty(PropertyType.Float, (int)Properties.Progress)]
        public float Progress
        {
            get => constants.Progress;
            set
            {
                // Clamped to 0..1, so 1.3 is stored as 1; Randomness and ThresholdScale are
                // clamped the same way.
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
                // Kept at least 1, so 0 becomes 1.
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
                // Seed is the only float passed through unchanged.
                constants.Seed = value;
                UpdateConstants();
            }
        }

        [CustomEffectProperty(PropertyType.Float, (int)Properties.ScreenWidth)]
        public float ScreenWidth
        {
            get => constants.ScreenWidth;
            set
            {
                // Both screen sizes are kept at least 1, like Lines.
                constants.ScreenWidth = Math.Max(value, 1);
                UpdateConstants();
            }
        }

        [CustomEffectProperty(PropertyType.Float, (int)Properties.ScreenHeight)]
        public float ScreenHeight
        {
            get => constants.ScreenHeight;
            set
            {
                constants.ScreenHeight = Math.Max(value, 1);
                UpdateConstants();
            }
        }

        [CustomEffectProperty(PropertyType.Bool, (int)Properties.IsVertical)]
        public bool IsVertical
        {
            get => constants.IsVertical != 0;
            set
            {
                // Stored as an int so that every buffer field stays a 4-byte scalar.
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
        /// Starting values sit at the setters' lower bounds, so the buffer is valid before any
        /// property is set; Progress, Randomness and Seed start at 0.
        /// </summary>
        private ConstantBuffer constants = new()
        {
            Lines = 1,
            ScreenWidth = 1,
            ScreenHeight = 1,
            ThresholdScale = 1
        };

        public EffectImpl() : base(ShaderResourceUri.Get("RandomLineTransition")) { }

        protected override void UpdateConstants()
        {
            // While drawInformation is null the push is skipped, but the values stay in the field.
            drawInformation?.SetPixelShaderConstantBuffer(ref constants);
        }

        public override void MapInputRectsToOutputRect(RawRect[] inputRects, RawRect[] inputOpaqueSubRects, out RawRect outputRect, out RawRect outputOpaqueSubRect)
        {
            // Both input rectangles are clamped, and their union is clamped again and stored in
            // inputRect. For example, (0,0,100,100) and (50,20,200,80) give (0,0,200,100) before
            // the final clamp.
            var from = ClampInputRect(inputRects[0]);
            var to = ClampInputRect(inputRects[1]);

            inputRect = ClampInputRect(new RawRect(
                Math.Min(from.Left, to.Left),
                Math.Min(from.Top, to.Top),
                Math.Max(from.Right, to.Right),
                Math.Max(from.Bottom, to.Bottom)));
            outputRect = inputRect;
            // An empty opaque subrect means no part of the output is declared opaque.
            outputOpaqueSubRect = default;
        }

        /// <summary>
        /// Field order and types define the layout the pixel shader reads: eight 4-byte fields, 32
        /// bytes. Reordering them changes what the shader sees.
        /// </summary>
        private struct ConstantBuffer
        {
            public float Progress;
            public float Lines;
            public float Randomness;
            public float Seed;
            public float ScreenWidth;
            public float ScreenHeight;
            public int IsVertical;
            public float ThresholdScale;
        }
    }
}
