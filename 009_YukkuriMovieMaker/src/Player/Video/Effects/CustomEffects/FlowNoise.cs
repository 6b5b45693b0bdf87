/*
 * Defines a noise-generating effect on top of the shared NoiseBase and EffectImplBase types. The
 * wrapper's constructor creates the inner EffectImpl on the same devices and hands it to
 * NoiseBase. EffectImpl adds no state or logic of its own. Each property only forwards to the base
 * implementation and is overridden so it can carry a CustomEffectProperty attribute. That
 * attribute registers the property with Direct2D under an index from the Properties enumeration
 * and a declared type, so indexed values set through the wrapper reach these overrides and then
 * the base.
 */
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Effects.CustomEffects
{
    /// <summary>
    /// The same devices object goes to both NoiseBase and Create, so the wrapper and its
    /// implementation use one set of devices.
    /// </summary>
    internal class FlowNoise(IGraphicsDevicesAndContext devices) : NoiseBase(devices, Create<EffectImpl>(devices))
    {
        [CustomEffect(1)]
        private class EffectImpl : EffectImplBase<EffectImpl>
        {
            /// <summary>
            /// The name string is handed to EffectImplBase, which decides how it becomes the shader
            /// this effect runs.
            /// </summary>
            public EffectImpl() : base("FlowNoise")
            {
            }

            /// <summary>
            /// The attribute's PropertyType must agree with the member's C# type, here Float with
            /// float. Its index must not repeat, so the wrapper's index lookups land on the right
            /// member.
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
            /// Levels is an int, so it is registered as Int32 rather than Float, and the same
            /// pairing applies to Octaves, Seed and the mode properties.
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
            /// FractalMode, DistanceMode and CellOutput are passed on as raw integers with no check
            /// here, so any limits come from the base setters.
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
            /// <summary>
            /// Dropping an attribute would leave the value settable from C# but unreachable through
            /// its property index.
            /// </summary>
            [CustomEffectProperty(PropertyType.Float, (int)Properties.FlowAmount)]
            public override float FlowAmount { get => base.FlowAmount; set => base.FlowAmount = value; }
        }
    }
}
