/*
 * Exposes a single-input Direct2D pixel-shader effect, loaded from the "Monocolorization" shader
 * resource, with a color, a strength and a brightness flag. The outer class forwards each property
 * through the effect's indexed property system, with the Properties enum as the index. The inner
 * EffectImpl receives those values through the matching CustomEffectProperty attributes, stores
 * them in a constant buffer and pushes that buffer to the shader. The output covers the same
 * rectangle as the input, so the image neither grows nor shrinks.
 */
using System.Numerics;
using System.Runtime.InteropServices;
using System.Windows;
using Vortice;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using static YukkuriMovieMaker.Player.Video.Effects.CustomEffects.Monocolorization.EffectImpl;

namespace YukkuriMovieMaker.Player.Video.Effects.CustomEffects
{
    internal sealed class Monocolorization : D2D1CustomShaderEffectBase
    {
        /// <summary>
        /// The native effect is built from the nested EffectImpl type, so the properties it accepts
        /// are the ones declared there.
        /// </summary>
        public Monocolorization(Commons.IGraphicsDevicesAndContext devices) : base(Create<EffectImpl>(devices))
        {
        }

        public Vector4 Color
        {
            get => GetVector4Value((int)Properties.Color);
            set => SetValue((int)Properties.Color, value);
        }
        public float Strength
        {
            get => GetFloatValue((int)Properties.Strength);
            set => SetValue((int)Properties.Strength, value);
        }
        public bool KeepBrightness
        {
            get => GetBoolValue((int)Properties.KeepBrightness);
            set => SetValue((int)Properties.KeepBrightness, value);
        }

        [CustomEffect(1)]
        internal unsafe class EffectImpl : D2D1CustomShaderEffectImplBase<EffectImpl>
        {
            /// <summary>
            /// These values are the property indices used by both the outer getters and setters and
            /// the CustomEffectProperty attributes; reordering them changes which value lands in
            /// which field.
            /// </summary>
            public enum Properties
            {
                Color,
                Strength,
                KeepBrightness,
            }

            public EffectImpl() : base(ShaderResourceUri.Get("Monocolorization"))
            {
            }

            /// <summary>
            /// Handed to the pixel shader as its constant buffer, so the field order and types must
            /// match the layout the shader declares.
            /// </summary>
            [StructLayout(LayoutKind.Sequential)]
            private struct ConstantBuffer
            {
                public Vector4 Color;
                public float Strength;
                public bool KeepBrightness;
            }

            private ConstantBuffer constants = new();

            [CustomEffectProperty(PropertyType.Vector4, (int)Properties.Color)]
            public Vector4 Color
            {
                get => constants.Color;
                // Every setter stores the value and re-uploads the whole buffer; while
                // drawInformation is null the upload is skipped and the value waits in constants.
                set
                {
                    constants.Color = value;
                    UpdateConstants();
                }
            }

            [CustomEffectProperty(PropertyType.Float, (int)Properties.Strength)]
            public float Strength
            {
                get => constants.Strength;
                set
                {
                    constants.Strength = value;
                    UpdateConstants();
                }
            }

            [CustomEffectProperty(PropertyType.Bool, (int)Properties.KeepBrightness)]
            public bool KeepBrightness
            {
                get => constants.KeepBrightness;
                set
                {
                    constants.KeepBrightness = value;
                    UpdateConstants();
                }
            }

            /// <summary>
            /// Throws unless there is exactly one input rectangle, records it in inputRect and
            /// reports the same rectangle as the output.
            /// </summary>
            public override void MapInputRectsToOutputRect(RawRect[] inputRects, RawRect[] inputOpaqueSubRects, out RawRect outputRect, out RawRect outputOpaqueSubRect)
            {
                if (inputRects.Length != 1)
                {
                    throw new ArgumentException("InputRects must be length of 1", nameof(inputRects));
                }
                inputRect = inputRects[0];
                outputRect = inputRects[0];
                // An empty opaque rectangle claims that no part of the output is known to be
                // opaque.
                outputOpaqueSubRect = default;
            }

            /// <summary>
            /// A requested output region needs only the same region of the input.
            /// </summary>
            public override void MapOutputRectToInputRects(RawRect outputRect, RawRect[] inputRects)
            {
                inputRects[0] = outputRect;
            }

            protected override void UpdateConstants()
            {
                drawInformation?.SetPixelShaderConstantBuffer(ref constants);
            }
        }
    }
}
