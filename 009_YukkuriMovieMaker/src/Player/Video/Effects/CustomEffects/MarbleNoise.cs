/*
 * Exposes a marble-pattern noise generator as a Direct2D custom effect built on the shared noise
 * base types. MarbleNoise passes the graphics devices and an effect instance created from
 * EffectImpl to the NoiseBase constructor. EffectImpl stores none of its own state. Its properties
 * exist to attach Direct2D property metadata, and their values live in EffectImplBase. The only
 * thing EffectImpl chooses itself is the string it passes to its base constructor.
 */
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Effects.CustomEffects
{
    internal class MarbleNoise : NoiseBase
    {
        /// <summary>
        /// Create&lt;EffectImpl&gt; builds the effect from the nested implementation type below, so
        /// the effect's property set is the one declared there.
        /// </summary>
        public MarbleNoise(IGraphicsDevicesAndContext devices) : base(devices, Create<EffectImpl>(devices))
        {

        }

        /// <summary>
        /// The attribute marks the class as a Direct2D custom effect implementation. The property
        /// attributes below give each property its index and data type when the effect is
        /// registered.
        /// </summary>
        [CustomEffect]
        class EffectImpl : EffectImplBase<EffectImpl>
        {
            /// <summary>
            /// Each override exists only to carry its attribute, because get and set pass straight
            /// through to the base. The index comes from Properties, and the declared PropertyType
            /// has to match the C# type: Float for float and Int32 for int.
            /// </summary>
            [CustomEffectProperty(PropertyType.Float, (int)Properties.X)]
            public override float X { get => base.X; set => base.X = value; }
            [CustomEffectProperty(PropertyType.Float, (int)Properties.Y)]
            public override float Y { get => base.Y; set => base.Y = value; }
            [CustomEffectProperty(PropertyType.Float, (int)Properties.Z)]
            public override float Z { get => base.Z; set => base.Z = value; }
            [CustomEffectProperty(PropertyType.Float, (int)Properties.Threshold)]
            public override float Threshold { get => base.Threshold; set => base.Threshold = value; }
            /// <summary>
            /// Levels is an integer, so it is declared Int32. Declaring it Float would mismatch the
            /// property's C# type.
            /// </summary>
            [CustomEffectProperty(PropertyType.Int32, (int)Properties.Levels)]
            public override int Levels { get => base.Levels; set => base.Levels = value; }
            [CustomEffectProperty(PropertyType.Float, (int)Properties.ScaleX)]
            public override float ScaleX { get => base.ScaleX; set => base.ScaleX = value; }
            [CustomEffectProperty(PropertyType.Float, (int)Properties.ScaleY)]
            public override float ScaleY { get => base.ScaleY; set => base.ScaleY = value; }
            [CustomEffectProperty(PropertyType.Float, (int)Properties.ScaleZ)]
            public override float ScaleZ { get => base.ScaleZ; set => base.ScaleZ = value; }
            [CustomEffectProperty(PropertyType.Float, (int)Properties.Strength)]
            public override float Strength { get => base.Strength; set => base.Strength = value; }
            [CustomEffectProperty(PropertyType.Int32, (int)Properties.Octaves)]
            public override int Octaves { get => base.Octaves; set => base.Octaves = value; }
            [CustomEffectProperty(PropertyType.Int32, (int)Properties.Seed)]
            public override int Seed { get => base.Seed; set => base.Seed = value; }
            [CustomEffectProperty(PropertyType.Float, (int)Properties.Angle)]
            public override float Angle { get => base.Angle; set => base.Angle = value; }
            [CustomEffectProperty(PropertyType.Float, (int)Properties.WarpStrength)]
            public override float WarpStrength { get => base.WarpStrength; set => base.WarpStrength = value; }
            [CustomEffectProperty(PropertyType.Float, (int)Properties.WarpScale)]
            public override float WarpScale { get => base.WarpScale; set => base.WarpScale = value; }
            /// <summary>
            /// The mode selectors are exposed as plain Int32 values. Any meaning of each number,
            /// and any range checking, is left to the base class.
            /// </summary>
            [CustomEffectProperty(PropertyType.Int32, (int)Properties.FractalMode)]
            public override int FractalMode { get => base.FractalMode; set => base.FractalMode = value; }
            [CustomEffectProperty(PropertyType.Int32, (int)Properties.DistanceMode)]
            public override int DistanceMode { get => base.DistanceMode; set => base.DistanceMode = value; }
            [CustomEffectProperty(PropertyType.Int32, (int)Properties.CellOutput)]
            public override int CellOutput { get => base.CellOutput; set => base.CellOutput = value; }
            [CustomEffectProperty(PropertyType.Float, (int)Properties.Lacunarity)]
            public override float Lacunarity { get => base.Lacunarity; set => base.Lacunarity = value; }
            [CustomEffectProperty(PropertyType.Float, (int)Properties.Gain)]
            public override float Gain { get => base.Gain; set => base.Gain = value; }
            [CustomEffectProperty(PropertyType.Float, (int)Properties.StripeInterval)]
            public override float StripeInterval { get => base.StripeInterval; set => base.StripeInterval = value; }
            [CustomEffectProperty(PropertyType.Float, (int)Properties.StripeWarpAmount)]
            public override float StripeWarpAmount { get => base.StripeWarpAmount; set => base.StripeWarpAmount = value; }
            [CustomEffectProperty(PropertyType.Float, (int)Properties.FlowAmount)]
            public override float FlowAmount { get => base.FlowAmount; set => base.FlowAmount = value; }

            /// <summary>
            /// The string passed here is the only setting in which this effect differs from other
            /// effects derived from EffectImplBase.
            /// </summary>
            public EffectImpl() : base("Marble")
            {
            }

        }
    }
}
