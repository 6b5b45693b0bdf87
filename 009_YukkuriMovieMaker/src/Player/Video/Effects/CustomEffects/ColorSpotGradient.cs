/*
 * Wraps a Direct2D custom pixel shader whose parameters are set through write-only properties.
 * These forward by index to the inner effect's registered properties. The inner effect clamps each
 * value into a fixed header struct and keeps a 2048-byte spot blob. Every change repacks the
 * header and blob into one 2096-byte pixel-shader constant buffer. While draw information is
 * absent, changes are only stored in the fields.
 */
using System.Numerics;
using System.Runtime.InteropServices;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Effects.CustomEffects;

internal sealed class ColorSpotGradient(IGraphicsDevicesAndContext devices)
    : D2D1CustomShaderEffectBase(D2D1CustomShaderEffectBase.Create<EffectImpl>(devices))
{
    public int SpotCount { set => SetValue((int)EffectImpl.Properties.SpotCount, value); }
    public float Exponent { set => SetValue((int)EffectImpl.Properties.Exponent, value); }
    public float InvReferenceLength { set => SetValue((int)EffectImpl.Properties.InvReferenceLength, value); }
    public byte[] SpotData { set => SetValue((int)EffectImpl.Properties.SpotData, value); }

    public Matrix3x2 InverseTransform
    {
        set
        {
            // The matrix is sent as two rows of three floats (M11, M21, M31, then M12, M22, M32),
            // the same order the inner TransformData setter reads back into the header.
            var bytes = new byte[EffectImpl.TransformByteSize];
            var span = MemoryMarshal.Cast<byte, float>(bytes.AsSpan());
            span[0] = value.M11;
            span[1] = value.M21;
            span[2] = value.M31;
            span[3] = value.M12;
            span[4] = value.M22;
            span[5] = value.M32;
            SetValue((int)EffectImpl.Properties.TransformData, bytes);
        }
    }

    [CustomEffect(1)]
    private sealed class EffectImpl : D2D1CustomShaderEffectImplBase<EffectImpl>
    {
        public const int TransformByteSize = 24;
        private const int HeaderByteSize = 48;
        /// <summary>
        /// The 48 header bytes are the twelve 4-byte fields of ConstantBuffer, followed by the
        /// 2048-byte spot blob.
        /// </summary>
        private const int ConstantBufferByteSize = 2096;

        private ConstantBuffer constants;
        private readonly byte[] spotData = new byte[2048];

        [CustomEffectProperty(PropertyType.Int32, (int)Properties.SpotCount)]
        public int SpotCount
        {
            get => constants.SpotCount;
            set
            {
                // Capped at 64, and negative counts become 0.
                constants.SpotCount = Math.Clamp(value, 0, 64);
                UpdateConstants();
            }
        }

        [CustomEffectProperty(PropertyType.Float, (int)Properties.Exponent)]
        public float Exponent
        {
            get => constants.Exponent;
            set
            {
                // Non-finite input falls back to the 2.4 default; other values are held to 1–10,
                // so 0.5 becomes 1.
                constants.Exponent = float.IsFinite(value) ? Math.Clamp(value, 1f, 10f) : 2.4f;
                UpdateConstants();
            }
        }

        [CustomEffectProperty(PropertyType.Float, (int)Properties.InvReferenceLength)]
        public float InvReferenceLength
        {
            get => constants.InvReferenceLength;
            set
            {
                // Zero, negative or non-finite values become 1, and larger values are capped at 1,
                // so 5 becomes 1 while 0.02 stays 0.02.
                constants.InvReferenceLength = float.IsFinite(value) && value > 0
                    ? Math.Min(value, 1f)
                    : 1f;
                UpdateConstants();
            }
        }

        [CustomEffectProperty(PropertyType.Blob, (int)Properties.TransformData)]
        public byte[] TransformData
        {
            get
            {
                var bytes = new byte[TransformByteSize];
                var span = MemoryMarshal.Cast<byte, float>(bytes.AsSpan());
                span[0] = constants.M11;
                span[1] = constants.M21;
                span[2] = constants.M31;
                span[3] = constants.M12;
                span[4] = constants.M22;
                span[5] = constants.M32;
                return bytes;
            }
            set
            {
                // Null blobs and blobs shorter than 24 bytes are ignored and keep the previous
                // transform; bytes past the first 24 are not read.
                if (value is null || value.Length < TransformByteSize)
                {
                    return;
                }

                var span = MemoryMarshal.Cast<byte, float>(value.AsSpan(0, TransformByteSize));
                constants.M11 = span[0];
                constants.M21 = span[1];
                constants.M31 = span[2];
                constants.M12 = span[3];
                constants.M22 = span[4];
                constants.M32 = span[5];
                UpdateConstants();
            }
        }

        [CustomEffectProperty(PropertyType.Blob, (int)Properties.SpotData)]
        public byte[] SpotData
        {
            // Returns the live internal array rather than a copy.
            get => spotData;
            set
            {
                // Clearing first means a null or short blob leaves the remaining bytes zero;
                // anything past 2048 bytes is dropped.
                Array.Clear(spotData);
                if (value is not null)
                {
                    Array.Copy(value, spotData, Math.Min(value.Length, spotData.Length));
                }
                UpdateConstants();
            }
        }

        public EffectImpl() : base(ShaderResourceUri.Get("ColorSpotGradient"))
        {
            // The defaults give an identity transform. Epsilon is set only here and has no
            // property.
            constants.Exponent = 2.4f;
            constants.Epsilon = 0.005f;
            constants.InvReferenceLength = 0.01f;
            constants.M11 = 1f;
            constants.M22 = 1f;
        }

        protected override void UpdateConstants()
        {
            if (drawInformation is null)
            {
                return;
            }

            Span<byte> data = stackalloc byte[ConstantBufferByteSize];
            MemoryMarshal.Write(data, in constants);
            // Spot bytes start right after the struct, so HeaderByteSize must equal the struct's
            // size.
            spotData.CopyTo(data[HeaderByteSize..]);
            drawInformation.SetPixelShaderConstantBuffer(data.ToArray());
        }

        private struct ConstantBuffer
        {
            public int SpotCount;
            public float Exponent;
            public float Epsilon;
            public float InvReferenceLength;
            public float M11;
            public float M21;
            public float M31;
            /// <summary>
            /// Padding fills each three-float row out to a 16-byte HLSL constant register. This
            /// puts the second row at byte 32: four scalars take 16 bytes, then M11, M21, M31 and
            /// Pad0 take 16 more.
            /// </summary>
            public float Pad0;
            public float M12;
            public float M22;
            public float M32;
            public float Pad1;
        }

        public enum Properties : int
        {
            SpotCount,
            Exponent,
            InvReferenceLength,
            TransformData,
            SpotData,
        }
    }
}
