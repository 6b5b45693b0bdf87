/*
 * Wraps a Direct2D custom pixel-shader effect, loaded from the compiled Transition shader, that is
 * driven by Rate, Tolerance and Reverse. The outer class passes each property to EffectImpl by its
 * Properties index. EffectImpl stores all three in a constant buffer and pushes that buffer to the
 * shader after every change. No rectangle-mapping overrides are given here, so the output bounds
 * come from the base implementation.
 */
using System;
using System.Numerics;
using Vortice;
using Vortice.Direct2D1;
using Vortice.DXGI;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video;

namespace YukkuriMovieMaker.Player.Video.Effects.CustomEffects
{
    internal sealed class Transition : D2D1CustomShaderEffectBase
    {
        public Transition(IGraphicsDevicesAndContext devices) : base(Create<EffectImpl>(devices))
        {
        }

        public float Rate
        {
            get => GetFloatValue((int)EffectImpl.Properties.Rate);
            set => SetValue((int)EffectImpl.Properties.Rate, value);
        }
        public float Tolerance
        {
            get => GetFloatValue((int)EffectImpl.Properties.Tolerance);
            set => SetValue((int)EffectImpl.Properties.Tolerance, value);
        }
        public bool Reverse
        {
            get => GetBoolValue((int)EffectImpl.Properties.Reverse);
            set => SetValue((int)EffectImpl.Properties.Reverse, value);
        }

        [CustomEffect(1)]
        class EffectImpl : D2D1CustomShaderEffectImplBase<EffectImpl>
        {
            public enum Properties
            {
                Rate,
                Tolerance,
                Reverse,
            }

            [CustomEffectProperty(PropertyType.Float, (int)Properties.Rate)]
            public float Rate
            {
                get => constants.Rate;
                set
                {
                    // Rate is clamped to 0..1 before it is stored, so setting 1.5 stores and reads
                    // back 1, and -0.2 becomes 0.
                    constants.Rate = MathHelper.Clamp(value, 0, 1);
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Float, (int)Properties.Tolerance)]
            public float Tolerance
            {
                get => constants.Tolerance;
                set
                {
                    // Tolerance uses the same 0..1 clamp.
                    constants.Tolerance = MathHelper.Clamp(value, 0, 1);
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Bool, (int)Properties.Reverse)]
            public bool Reverse
            {
                get => constants.Reverse;
                set
                {
                    constants.Reverse = value;
                    UpdateConstants();
                }
            }

            ConstantBuffer constants = new ConstantBuffer();
            public EffectImpl() : base(ShaderResourceUri.Get("Transition"))
            {
            }

            protected override void UpdateConstants()
            {
                // Nothing is sent while drawInformation is null, and the value waits in constants.
                drawInformation?.SetPixelShaderConstantBuffer(ref constants);
            }

            /// <summary>
            /// The struct is handed to the shader as raw bytes, so field order and types must match
            /// the shader's constant buffer.
            /// </summary>
            struct ConstantBuffer
            {
                public float Rate;
                public float Tolerance;
                public bool Reverse;
            }
        }
    }
}
