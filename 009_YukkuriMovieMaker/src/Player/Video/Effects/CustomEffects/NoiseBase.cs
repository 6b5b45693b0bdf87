/*
 * Shared base for noise effects whose native effect pointer and shader come from the caller. The
 * wrapper owns a Flood effect, and Initialize connects that effect's output as input 0, which
 * gives the effect an input image. Because the constructor does not make this connection,
 * Initialize must be called after construction. Its properties forward by index, through the
 * protected Properties enum, to EffectImplBase. EffectImplBase keeps every value in one 22-field
 * constant buffer and uploads the whole buffer after each change. On teardown the wrapper detaches
 * the flood input and disposes the flood effect.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;

namespace YukkuriMovieMaker.Player.Video.Effects.CustomEffects
{
    internal class NoiseBase : D2D1CustomShaderEffectBase
    {
        /// <summary>
        /// Flood effect created on the same device context. Its output becomes input 0, and this
        /// class owns and disposes it. Its color is not set here.
        /// </summary>
        private readonly Flood whiteEffect;

        /// <summary>
        /// ptr is the already-created native effect, handed to the base wrapper; the flood effect
        /// is created here but not yet attached.
        /// </summary>
        public NoiseBase(Commons.IGraphicsDevicesAndContext devices, nint ptr) : base(ptr)
        {
            whiteEffect = new(devices.DeviceContext);
        }

        /// <summary>
        /// Connects the flood output as input 0. Direct2D keeps its own reference to an input set
        /// this way, so the local Output wrapper can be released when the using block ends.
        /// </summary>
        public void Initialize()
        {
            using (var whiteOutput = whiteEffect.Output)
            {
                SetInput(0, whiteOutput);
            }
        }

        /// <summary>
        /// Indices 0 to 21, in the same order as the ConstantBuffer fields and used as the
        /// CustomEffectProperty indices. WarpStrength, WarpScale, FractalMode, DistanceMode,
        /// CellOutput, Lacunarity and Gain have no wrapper property here; because the enum is
        /// protected, subclasses can address them.
        /// </summary>
        protected enum Properties
        {
            X, Y, Z, Threshold, ScaleX, ScaleY, ScaleZ, Strength, Octaves, Seed, Levels, Angle,
            WarpStrength, WarpScale, FractalMode, DistanceMode, CellOutput, Lacunarity, Gain, StripeInterval, StripeWarpAmount, FlowAmount
        }

        public float X
        {
            get => GetFloatValue((int)Properties.X);
            set => SetValue((int)Properties.X, value);
        }
        public float Y
        {
            get => GetFloatValue((int)Properties.Y);
            set => SetValue((int)Properties.Y, value);
        }
        public float Z
        {
            get => GetFloatValue((int)Properties.Z);
            set => SetValue((int)Properties.Z, value);
        }
        public float Threshold
        {
            get => GetFloatValue((int)Properties.Threshold);
            set => SetValue((int)Properties.Threshold, value);
        }
        /// <summary>
        /// Levels, Octaves and Seed travel as 32-bit integers, matching their Int32 registration in
        /// EffectImplBase.
        /// </summary>
        public int Levels
        {
            get => GetIntValue((int)Properties.Levels);
            set => SetValue((int)Properties.Levels, value);
        }
        public float ScaleX
        {
            get => GetFloatValue((int)Properties.ScaleX);
            set => SetValue((int)Properties.ScaleX, value);
        }
        public float ScaleY
        {
            get => GetFloatValue((int)Properties.ScaleY);
            set => SetValue((int)Properties.ScaleY, value);
        }
        public float ScaleZ
        {
            get => GetFloatValue((int)Properties.ScaleZ);
            set => SetValue((int)Properties.ScaleZ, value);
        }
        public float Strength
        {
            get => GetFloatValue((int)Properties.Strength);
            set => SetValue((int)Properties.Strength, value);
        }
        public int Octaves
        {
            get => GetIntValue((int)Properties.Octaves);
            set => SetValue((int)Properties.Octaves, value);
        }
        public int Seed
        {
            get => GetIntValue((int)Properties.Seed);
            set => SetValue((int)Properties.Seed, value);
        }
        public float Angle
        {
            get => GetFloatValue((int)Properties.Angle);
            set => SetValue((int)Properties.Angle, value);
        }
        public float StripeInterval
        {
            get => GetFloatValue((int)Properties.StripeInterval);
            set => SetValue((int)Properties.StripeInterval, value);
        }
        public float StripeWarpAmount
        {
            get => GetFloatValue((int)Properties.StripeWarpAmount);
            set => SetValue((int)Properties.StripeWarpAmount, value);
        }
        public float FlowAmount
        {
            get => GetFloatValue((int)Properties.FlowAmount);
            set => SetValue((int)Properties.FlowAmount, value);
        }

        /// <summary>
        /// Detaches input 0 before disposing the flood effect, so this effect no longer holds its
        /// output. The base then releases the native effect.
        /// </summary>
        protected override void DisposeCore(nint nativePointer, bool disposing)
        {
            SetInput(0, null);
            whiteEffect.Dispose();
            base.DisposeCore(nativePointer, disposing);
        }

        /// <summary>
        /// The primary constructor resolves shaderName through ShaderResourceUri.Get, so each
        /// subclass only supplies a shader name. Every property is virtual, so a subclass can
        /// override a setter. The constants field is protected, so subclasses can read and change
        /// it directly.
        /// </summary>
        protected abstract class EffectImplBase<U>(string shaderName) : D2D1CustomShaderEffectImplBase<EffectImplBase<U>>(ShaderResourceUri.Get(shaderName)) where U : EffectImplBase<U>
        {
            /// <summary>
            /// Every field is four bytes, so the 22 fields make an 88-byte buffer. The field order
            /// must match both the shader's constant buffer and the Properties enum.
            /// </summary>
            [StructLayout(LayoutKind.Sequential)]
            protected struct ConstantBuffer
            {
                public float X, Y, Z, Threshold, ScaleX, ScaleY, ScaleZ, Strength;
                public int Octaves, Seed, Levels;
                public float Angle;
                public float WarpStrength, WarpScale;
                public int FractalMode, DistanceMode, CellOutput;
                public float Lacunarity, Gain, StripeInterval, StripeWarpAmount, FlowAmount;
            }

            protected ConstantBuffer constants = new();

            [CustomEffectProperty(PropertyType.Float, (int)Properties.X)]
            public virtual float X
            {
                get => constants.X;
                // Each setter writes its field and re-uploads the entire buffer; while
                // drawInformation is null the upload is skipped and the value stays in constants
                // until a later call.
                set
                {
                    constants.X = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Float, (int)Properties.Y)]
            public virtual float Y
            {
                get => constants.Y;
                set
                {
                    constants.Y = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Float, (int)Properties.Z)]
            public virtual float Z
            {
                get => constants.Z;
                set
                {
                    constants.Z = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Float, (int)Properties.Threshold)]
            public virtual float Threshold
            {
                get => constants.Threshold;
                set
                {
                    constants.Threshold = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Int32, (int)Properties.Levels)]
            public virtual int Levels
            {
                get => constants.Levels;
                set
                {
                    constants.Levels = value;
                    UpdateConstants();
                }
            }

            [CustomEffectProperty(PropertyType.Float, (int)Properties.ScaleX)]
            public virtual float ScaleX
            {
                get => constants.ScaleX;
                set
                {
                    constants.ScaleX = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Float, (int)Properties.ScaleY)]
            public virtual float ScaleY
            {
                get => constants.ScaleY;
                set
                {
                    constants.ScaleY = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Float, (int)Properties.ScaleZ)]
            public virtual float ScaleZ
            {
                get => constants.ScaleZ;
                set
                {
                    constants.ScaleZ = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Float, (int)Properties.Strength)]
            public virtual float Strength
            {
                get => constants.Strength;
                set
                {
                    constants.Strength = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Int32, (int)Properties.Octaves)]
            public virtual int Octaves
            {
                get => constants.Octaves;
                set
                {
                    constants.Octaves = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Int32, (int)Properties.Seed)]
            public virtual int Seed
            {
                get => constants.Seed;
                set
                {
                    constants.Seed = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Float, (int)Properties.Angle)]
            public virtual float Angle
            {
                get => constants.Angle;
                set
                {
                    constants.Angle = value;
                    UpdateConstants();
                }
            }

            /// <summary>
            /// These properties use the same pattern in a one-line form. They are registered here
            /// even though the outer wrapper has no property for them.
            /// </summary>
            [CustomEffectProperty(PropertyType.Float, (int)Properties.WarpStrength)]
            public virtual float WarpStrength { get => constants.WarpStrength; set { constants.WarpStrength = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Float, (int)Properties.WarpScale)]
            public virtual float WarpScale { get => constants.WarpScale; set { constants.WarpScale = value; UpdateConstants(); } }
            /// <summary>
            /// FractalMode, DistanceMode and CellOutput are integers passed to the shader
            /// unchanged; nothing on this side checks their range.
            /// </summary>
            [CustomEffectProperty(PropertyType.Int32, (int)Properties.FractalMode)]
            public virtual int FractalMode { get => constants.FractalMode; set { constants.FractalMode = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Int32, (int)Properties.DistanceMode)]
            public virtual int DistanceMode { get => constants.DistanceMode; set { constants.DistanceMode = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Int32, (int)Properties.CellOutput)]
            public virtual int CellOutput { get => constants.CellOutput; set { constants.CellOutput = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Float, (int)Properties.Lacunarity)]
            public virtual float Lacunarity { get => constants.Lacunarity; set { constants.Lacunarity = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Float, (int)Properties.Gain)]
            public virtual float Gain { get => constants.Gain; set { constants.Gain = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Float, (int)Properties.StripeInterval)]
            public virtual float StripeInterval { get => constants.StripeInterval; set { constants.StripeInterval = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Float, (int)Properties.StripeWarpAmount)]
            public virtual float StripeWarpAmount { get => constants.StripeWarpAmount; set { constants.StripeWarpAmount = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Float, (int)Properties.FlowAmount)]
            public virtual float FlowAmount { get => constants.FlowAmount; set { constants.FlowAmount = value; UpdateConstants(); } }

            /// <summary>
            /// Sends the whole struct by reference; every setter calls this.
            /// </summary>
            protected override void UpdateConstants()
            {
                drawInformation?.SetPixelShaderConstantBuffer(ref constants);
            }
        }
    }
}
