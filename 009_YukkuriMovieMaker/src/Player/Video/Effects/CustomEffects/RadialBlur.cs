/*
 * Wraps a Direct2D custom pixel-shader effect, loaded from the compiled RadialBlur shader, that
 * blurs the image along lines running out from a centre point. The outer class exposes Blur, X, Y
 * and IsHardBorder by passing each one to the inner EffectImpl through the index of its Properties
 * entry. EffectImpl keeps Blur, X and Y in a constant-buffer struct and pushes that struct to the
 * shader after every change. IsHardBorder stays on the C# side and only changes the rectangle
 * mapping. The two Map methods tell Direct2D how far the blur enlarges the output and which input
 * pixels each output region reads.
 */
using System;
using System.Linq;
using System.Numerics;
using Vortice;
using Vortice.Direct2D1;
using Vortice.DXGI;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video;

namespace YukkuriMovieMaker.Player.Video.Effects.CustomEffects
{
    internal sealed class RadialBlur : D2D1CustomShaderEffectBase
    {
        public RadialBlur(IGraphicsDevicesAndContext devices) : base(Create<EffectImpl>(devices))
        {
        }

        public float Blur
        {
            get => GetFloatValue((int)EffectImpl.Properties.Blur);
            set => SetValue((int)EffectImpl.Properties.Blur, value);
        }
        public float X
        {
            get => GetFloatValue((int)EffectImpl.Properties.X);
            set => SetValue((int)EffectImpl.Properties.X, value);
        }
        public float Y
        {
            get => GetFloatValue((int)EffectImpl.Properties.Y);
            set => SetValue((int)EffectImpl.Properties.Y, value);
        }
        public bool IsHardBorder
        {
            get => GetBoolValue((int)EffectImpl.Properties.IsHardBorder);
            set => SetValue((int)EffectImpl.Properties.IsHardBorder, value);
        }

        [CustomEffect(1)]
        class EffectImpl : D2D1CustomShaderEffectImplBase<EffectImpl>
        {
            /// <summary>
            /// Each member, cast to int, is the property index used both by the wrapper's
            /// GetFloatValue/SetValue calls and by the CustomEffectProperty attributes below.
            /// </summary>
            public enum Properties
            {
                Blur,
                X,
                Y,
                IsHardBorder,
            }

            [CustomEffectProperty(PropertyType.Float, (int)Properties.Blur)]
            public float Blur
            {
                get => constants.Blur;
                set
                {
                    constants.Blur = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Float, (int)Properties.X)]
            public float X
            {
                get => constants.X;
                set
                {
                    constants.X = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Float, (int)Properties.Y)]
            public float Y
            {
                get => constants.Y;
                set
                {
                    constants.Y = value;
                    UpdateConstants();
                }
            }
            /// <summary>
            /// Not part of ConstantBuffer, so changing it sends nothing to the shader; it only
            /// switches off the scaling in GetOutputPoint.
            /// </summary>
            [CustomEffectProperty(PropertyType.Bool, (int)Properties.IsHardBorder)]
            public bool IsHardBorder { get; set; }

            ConstantBuffer constants = new ConstantBuffer();
            public EffectImpl() : base(ShaderResourceUri.Get("RadialBlur"))
            {
            }

            protected override void UpdateConstants()
            {
                // While drawInformation is null the new value stays only in constants; otherwise
                // the whole struct is copied to the pixel shader.
                drawInformation?.SetPixelShaderConstantBuffer(ref constants);
            }

            /// <summary>
            /// The struct reaches the shader as raw bytes, so field order and types must line up
            /// with the shader's constant buffer.
            /// </summary>
            struct ConstantBuffer
            {
                public float Blur;
                public float X;
                public float Y;
            }

            /// <summary>
            /// Output bounds are the box around the input corners plus their pushed-out copies.
            /// Example: with Blur 50 and centre (0,0), corner (100,0) maps to (200,0), so the box
            /// reaches x=200.
            /// </summary>
            public override void MapInputRectsToOutputRect(RawRect[] inputRects, RawRect[] inputOpaqueSubRects, out RawRect outputRect, out RawRect outputOpaqueSubRect)
            {
                var i = inputRects[0];
                var points = new Vector2[]
                {
                    GetOutputPoint(new Vector2(i.Left, i.Top)),
                    GetOutputPoint(new Vector2(i.Right, i.Top)),
                    GetOutputPoint(new Vector2(i.Left, i.Bottom)),
                    GetOutputPoint(new Vector2(i.Right, i.Bottom)),

                    new Vector2(i.Left, i.Top),
                    new Vector2(i.Right, i.Top),
                    new Vector2(i.Left, i.Bottom),
                    new Vector2(i.Right, i.Bottom),
                };
                outputRect = new RawRect((int)points.Min(v => v.X), (int)points.Min(v => v.Y), (int)points.Max(v => v.X), (int)points.Max(v => v.Y));
                outputOpaqueSubRect = default;
            }
            Vector2 GetOutputPoint(Vector2 input)
            {
                // With a hard border the image is not enlarged, so the output box equals the input
                // box.
                if (IsHardBorder) return input;
                var center = new Vector2(X, Y);
                return (input - center) * 100 / (100 - Blur) + center;
            }

            public override void MapOutputRectToInputRects(RawRect outputRect, RawRect[] inputRects)
            {
                var rs = new RawRect[]
                {
                    GetInputRect(new Vector2(outputRect.Left, outputRect.Top)),
                    GetInputRect(new Vector2(outputRect.Right, outputRect.Top)),
                    GetInputRect(new Vector2(outputRect.Left, outputRect.Bottom)),
                    GetInputRect(new Vector2(outputRect.Right, outputRect.Bottom)),
                };
                // The required input is the union of the four corner rectangles.
                inputRects[0] = new RawRect(rs.Min(r => r.Left), rs.Min(r => r.Top), rs.Max(r => r.Right), rs.Max(r => r.Bottom));
            }
            /// <summary>
            /// Each output point reads back toward the centre by Blur percent of its distance, with
            /// that step capped at 4000 pixels. Example: Blur 50, centre (0,0) and output (200,0)
            /// give v=(100,0) and the rect (99,-1,201,1), which is one pixel wider on every side.
            /// </summary>
            RawRect GetInputRect(Vector2 output)
            {
                var center = new Vector2(X, Y);
                var v = ClampVector((output - center) * Blur / 100, 4000);
                var p1 = output - v;
                var p2 = output;
                return new RawRect((int)(Math.Min(p1.X, p2.X) - 1), (int)(Math.Min(p1.Y, p2.Y) - 1), (int)(Math.Max(p1.X, p2.X) + 1), (int)(Math.Max(p1.Y, p2.Y) + 1));
            }
            static Vector2 ClampVector(Vector2 v, int length)
            {
                var l = v.Length();
                // A zero vector returns here, so the division below never gets a zero length;
                // (5000,0) clamped to 4000 becomes (4000,0).
                if (l <= length) return v;
                return v * length / l;
            }
        }
    }
}
