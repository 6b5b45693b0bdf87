/*
 * Wraps the "Outline" pixel-shader effect with a color, a thickness and an angular flag. The outer
 * class forwards these by index to EffectImpl. EffectImpl keeps them with the current input
 * rectangle in a constant buffer and uploads it to the shader when they change. The output is
 * grown by the thickness, rounded up, in each direction, and the input requested for any region is
 * padded by the same amount. This lets the drawn result extend past the original image bounds.
 */
using System.Runtime.InteropServices;
using System.Numerics;
using System.Windows;
using Vortice;
using Vortice.Direct2D1;
using static YukkuriMovieMaker.Player.Video.Effects.CustomEffects.Outline.EffectImpl;
using Vortice.Mathematics;

namespace YukkuriMovieMaker.Player.Video.Effects.CustomEffects
{
    internal sealed class Outline : D2D1CustomShaderEffectBase
    {
        public Outline(Commons.IGraphicsDevicesAndContext devices) : base(Create<EffectImpl>(devices))
        {
        }

        public Vector4 Color
        {
            get => GetVector4Value((int)Properties.Color);
            set => SetValue((int)Properties.Color, value);
        }

        public float Thickness
        {
            get => GetFloatValue((int)Properties.Thickness);
            set => SetValue((int)Properties.Thickness, value);
        }

        public bool IsAngular
        {
            get => GetBoolValue((int)Properties.IsAngular);
            set => SetValue((int)Properties.IsAngular, value);
        }

        [CustomEffect(1)]
        internal unsafe class EffectImpl : D2D1CustomShaderEffectImplBase<EffectImpl>
        {
            public enum Properties
            {
                Color,
                Thickness,
                IsAngular,
            }

            /// <summary>
            /// Shader-side layout: input bounds first, then color, thickness and the flag. This
            /// order must match the shader.
            /// </summary>
            [StructLayout(LayoutKind.Sequential)]
            private struct ConstantBuffer
            {
                public RawRect InputRect;
                public Vector4 Color;
                public float Thickness;
                public bool IsAngular;
            }

            private ConstantBuffer constants = new();

            public EffectImpl() : base(ShaderResourceUri.Get("Outline"))
            {
            }

            [CustomEffectProperty(PropertyType.Vector4, (int)Properties.Color)]
            public Vector4 Color
            {
                get => constants.Color;
                set
                {
                    constants.Color = value;
                    UpdateConstants();
                }
            }

            [CustomEffectProperty(PropertyType.Float, (int)Properties.Thickness)]
            public float Thickness
            {
                get => constants.Thickness;
                set
                {
                    // Clamped to 0..500, so the padding in both mappings is at most 500 pixels. A
                    // value of -3 becomes 0, which leaves the rectangles unpadded.
                    constants.Thickness = MathHelper.Clamp(value, 0, 500);
                    UpdateConstants();
                }
            }

            [CustomEffectProperty(PropertyType.Bool, (int)Properties.IsAngular)]
            public bool IsAngular
            {
                get => constants.IsAngular;
                set
                {
                    constants.IsAngular = value;
                    UpdateConstants();
                }
            }

            /// <summary>
            /// Requires exactly one input rectangle. Thickness 2.3 rounds up to 3, so input
            /// (0,0,100,50) gives output (-3,-3,103,53).
            /// </summary>
            public override void MapInputRectsToOutputRect(RawRect[] inputRects, RawRect[] inputOpaqueSubRects, out RawRect outputRect, out RawRect outputOpaqueSubRect)
            {
                if (inputRects.Length != 1)
                {
                    throw new ArgumentException("InputRects must be length of 1", nameof(inputRects));
                }
                inputRect = inputRects[0];
                outputRect = new(
                    inputRect.Left - (int)Math.Ceiling(Thickness),
                    inputRect.Top - (int)Math.Ceiling(Thickness),
                    inputRect.Right + (int)Math.Ceiling(Thickness),
                    inputRect.Bottom + (int)Math.Ceiling(Thickness));
                // No part of the output is reported as opaque.
                outputOpaqueSubRect = default;
                // Re-uploads only when the input rectangle differs from the copy already in the
                // buffer.
                if (!constants.InputRect.Equals(inputRect))
                {
                    constants.InputRect = inputRect;
                    UpdateConstants();
                }
            }

            /// <summary>
            /// The requested input is the output region grown by the same rounded-up thickness.
            /// With thickness 3, output (10,10,20,20) needs input (7,7,23,23).
            /// </summary>
            public override void MapOutputRectToInputRects(RawRect outputRect, RawRect[] inputRects)
            {
                inputRects[0] = new(
                    outputRect.Left - (int)Math.Ceiling(Thickness),
                    outputRect.Top - (int)Math.Ceiling(Thickness),
                    outputRect.Right + (int)Math.Ceiling(Thickness),
                    outputRect.Bottom + (int)Math.Ceiling(Thickness));
            }

            protected override void UpdateConstants()
            {
                drawInformation?.SetPixelShaderConstantBuffer(ref constants);
            }
        }
    }
}
