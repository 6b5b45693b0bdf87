/*
 * Defines the noise parameter types: one abstract base, eight concrete noise kinds and a factory
 * mapping each `NoiseType` to its class. Each concrete class builds its Direct2D effect, returns
 * null when the effect reports it is not enabled, and otherwise calls `Initialize` on it before
 * handing it out. The per-frame `SetParameterTo` and the exo output both take a seed from the
 * caller. The concrete classes route exo output to an inherited overload, tagged with their own
 * `NoiseType`. `BasicNoiseParameterData` is the snapshot of the fourteen animated values that is
 * moved through a `SharedDataStore`.
 */
using System.ComponentModel.DataAnnotations;
using System.Windows.Controls;
using System.Xml.Linq;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Video.Effects.CustomEffects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects.NoiseParameters
{
    /// <summary>
    /// ノイズの各種エフェクトのパラメータ。
    /// </summary>
    public abstract class NoiseParameterBase : SharedParameterBase
    {
        /// <summary>
        /// The shared store defaults to null, so subclasses may call this constructor without one.
        /// </summary>
        protected NoiseParameterBase(SharedDataStore? sharedData = null) : base(sharedData)
        {
        }

        /// <summary>
        /// エフェクトを作成して返す。
        /// </summary>
        /// <param name="devices"></param>
        /// <returns></returns>
        public abstract ID2D1Effect? CreateEffect(IGraphicsDevicesAndContext devices);

        /// <summary>
        /// エフェクトにパラメータを設定する。
        /// </summary>
        /// <param name="effect"></param>
        /// <param name="frame"></param>
        /// <param name="length"></param>
        /// <param name="fps"></param>
        /// <param name="seed"></param>
        public abstract void SetParameterTo(ID2D1Effect effect, int frame, int length, int fps, int seed);

        /// <summary>
        /// Adds the value of each `Animation` at the frame, in `GetAnimatables` order;
        /// non-animation settings such as an enum `OutputMode` are never added by this loop, so
        /// changing only them leaves the hash unchanged.
        /// </summary>
        public virtual HashCode GetParameterHash(int frame, int length, int fps)
        {
            var hashCode = new HashCode();
            foreach (var animation in GetAnimatables().OfType<Animation>())
            {
                hashCode.Add(animation.GetValue(frame, length, fps));
            }

            // Returned as a `HashCode` struct, so callers can add further values such as the seed
            // before finishing it.
            return hashCode;
        }

        /// <summary>
        /// Exo出力 ビデオ用フィルタ効果を作成する。
        /// </summary>
        /// <param name="keyFrameIndex"></param>
        /// <param name="exoOutputDescription"></param>
        /// <param name="isEnabled"></param>
        /// <param name="seed"></param>
        /// <returns></returns>
        public abstract IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription, bool isEnabled, int seed);
    }

    /// <summary>
    /// 基本構造共用プロパティ
    /// </summary>
    internal class BasicNoiseParameterData
    {
        /// <summary>
        /// Fourteen animations are copied in the constructor below; a property added here but not
        /// copied there keeps its construction-time value in every snapshot.
        /// </summary>
        public Animation Strength { get; } = new Animation(100, 0, 200, 0);
        public Animation Threshold { get; } = new Animation(0, 0, 100, 0);
        public Animation Levels { get; } = new Animation(256, 2, 256, 0);
        public Animation Octaves { get; } = new Animation(8, 1, 32, 0);
        public Animation X { get; } = new Animation(0, -100000, 100000, 0);
        public Animation Y { get; } = new Animation(0, -100000, 100000, 0);
        public Animation Z { get; } = new Animation(0, -100000, 100000, 0);
        public Animation SpeedX { get; } = new Animation(0, -100000, 100000, 0);
        public Animation SpeedY { get; } = new Animation(0, -100000, 100000, 0);
        /// <summary>
        /// `SpeedZ` is built with 0 as its second argument, where `SpeedX` and `SpeedY` use
        /// -100000.
        /// </summary>
        public Animation SpeedZ { get; } = new Animation(0, 0, 100000, 0);
        public Animation ScaleX { get; } = new Animation(100, 0, 100000, 0);
        public Animation ScaleY { get; } = new Animation(100, 0, 100000, 0);
        public Animation ScaleZ { get; } = new Animation(100, 0, 100000, 0);
        public Animation Angle { get; } = new Animation(0, -100000, 100000, 0);

        /// <summary>
        /// Copies each animation from the live parameter, so later edits to the parameter do not
        /// change this snapshot.
        /// </summary>
        public BasicNoiseParameterData(BasicNoiseParameterBase parameter)
        {
            Strength.CopyFrom(parameter.Strength);
            Threshold.CopyFrom(parameter.Threshold);
            Levels.CopyFrom(parameter.Levels);
            Octaves.CopyFrom(parameter.Octaves);
            X.CopyFrom(parameter.X);
            Y.CopyFrom(parameter.Y);
            Z.CopyFrom(parameter.Z);
            SpeedX.CopyFrom(parameter.SpeedX);
            SpeedY.CopyFrom(parameter.SpeedY);
            SpeedZ.CopyFrom(parameter.SpeedZ);
            ScaleX.CopyFrom(parameter.ScaleX);
            ScaleY.CopyFrom(parameter.ScaleY);
            ScaleZ.CopyFrom(parameter.ScaleZ);
            Angle.CopyFrom(parameter.Angle);
        }
    }

    /// <summary>
    /// ブロックノイズ
    /// </summary>
    internal class BlockNoiseParameter : BasicNoiseParameterBase
    {
        public BlockNoiseParameter(SharedDataStore? store) : base(store) { }
        [Obsolete("JsonSerializer用")]
        public BlockNoiseParameter() : this(null) { }

        public override ID2D1Effect? CreateEffect(IGraphicsDevicesAndContext devices)
        {
            // The enable check comes first, so a disabled effect is disposed without ever being
            // initialized.
            var effect = new BlockNoise(devices);
            if (!effect.IsEnabled)
            {
                effect?.Dispose();
                return null;
            }
            // `Initialize` runs only on an effect that is about to be returned.
            effect.Initialize();
            return effect;
        }

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription, bool isEnabled, int seed)
        {
            // Forwards to the inherited overload, which receives `NoiseType.Block` as its type tag
            // along with the seed.
            return CreateExoVideoFilters(keyFrameIndex, exoOutputDescription, isEnabled, NoiseType.Block, seed);
        }
    }

    /// <summary>
    /// セルラー
    /// </summary>
    internal class CellularNoiseParameter : BasicNoiseParameterBase
    {
        public CellularNoiseParameter(SharedDataStore? store) : base(store) { }
        [Obsolete("JsonSerializer用")]
        public CellularNoiseParameter() : this(null) { }

        /// <summary>Which cell value the noise outputs; no localized label exists, so the editor shows the property name.</summary>
        [Display(Order = 200)]
        [EnumComboBox]
        public CellularOutputMode OutputMode { get => outputMode; set => Set(ref outputMode, value); }
        /// <summary>
        /// Holds the enum's default value until set; `Set` assigns it, and the snapshot class above
        /// does not copy it.
        /// </summary>
        CellularOutputMode outputMode;

        /// <summary>
        /// Same enable-then-initialize order as the block noise.
        /// </summary>
        public override ID2D1Effect? CreateEffect(IGraphicsDevicesAndContext devices)
        {
            var effect = new CellularNoise(devices);
            if (!effect.IsEnabled)
            {
                effect?.Dispose();
                return null;
            }
            effect.Initialize();
            return effect;
        }

        /// <summary>
        /// Tagged as `NoiseType.Cellular`; `OutputMode` is not passed to the inherited overload
        /// here.
        /// </summary>
        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription, bool isEnabled, int seed)
        {
            return CreateExoVideoFilters(keyFrameIndex, exoOutputDescription, isEnabled, NoiseType.Cellular, seed);
        }
    }

    /// <summary>
    /// カールノイズ
    /// </summary>
    internal class CurlNoiseParameter : BasicNoiseParameterBase
    {
        public CurlNoiseParameter(SharedDataStore? store) : base(store) { }
        [Obsolete("JsonSerializer用")]
        public CurlNoiseParameter() : this(null) { }

        /// <summary>
        /// Disabled curl effects are disposed and reported as null; enabled ones are initialized
        /// before return.
        /// </summary>
        public override ID2D1Effect? CreateEffect(IGraphicsDevicesAndContext devices)
        {
            var effect = new CurlNoise(devices);
            if (!effect.IsEnabled)
            {
                effect?.Dispose();
                return null;
            }
            effect.Initialize();
            return effect;
        }

        /// <summary>
        /// Forwards with `NoiseType.Curl`.
        /// </summary>
        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription, bool isEnabled, int seed)
        {
            return CreateExoVideoFilters(keyFrameIndex, exoOutputDescription, isEnabled, NoiseType.Curl, seed);
        }
    }

    /// <summary>
    /// フラクタルノイズ
    /// </summary>
    internal class FractalNoiseParameter : BasicNoiseParameterBase
    {
        public FractalNoiseParameter(SharedDataStore? store) : base(store) { }
        [Obsolete("JsonSerializer用")]
        public FractalNoiseParameter() : this(null) { }

        /// <summary>
        /// Disabled fractal effects are disposed and reported as null; enabled ones are initialized
        /// before return.
        /// </summary>
        public override ID2D1Effect? CreateEffect(IGraphicsDevicesAndContext devices)
        {
            var effect = new FractalNoise(devices);
            if (!effect.IsEnabled)
            {
                effect?.Dispose();
                return null;
            }
            effect.Initialize();
            return effect;
        }

        /// <summary>
        /// Forwards with `NoiseType.Fractal`.
        /// </summary>
        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription, bool isEnabled, int seed)
        {
            return CreateExoVideoFilters(keyFrameIndex, exoOutputDescription, isEnabled, NoiseType.Fractal, seed);
        }
    }

    /// <summary>
    /// ノイズファクトリ
    /// </summary>
    internal class NoiseParameterFactory : ParameterFactoryBase<NoiseType, NoiseParameterBase>
    {
        /// <summary>
        /// A single shared instance, created once when the type is initialized.
        /// </summary>
        public static NoiseParameterFactory Default { get; } = new NoiseParameterFactory();
        /// <summary>
        /// Builds a new dictionary on each call with eight entries, one per noise kind.
        /// </summary>
        protected override Dictionary<NoiseType, Type> GetParameterTypes()
        {
            return new Dictionary<NoiseType, Type>()
            {
                { NoiseType.Fractal, typeof(FractalNoiseParameter) },
                { NoiseType.Random, typeof(RandomNoiseParameter) },
                { NoiseType.Block, typeof(BlockNoiseParameter) },
                { NoiseType.Perlin, typeof(PerlinNoiseParameter) },
                { NoiseType.Cellular, typeof(CellularNoiseParameter) },
                { NoiseType.Voronoi, typeof(VoronoiNoiseParameter) },
                { NoiseType.Simplex, typeof(SimplexNoiseParameter) },
                { NoiseType.Curl, typeof(CurlNoiseParameter) },
            };
        }
    }

    /// <summary>
    /// パーリンノイズ
    /// </summary>
    internal class PerlinNoiseParameter : BasicNoiseParameterBase
    {
        public PerlinNoiseParameter(SharedDataStore? store) : base(store) { }
        [Obsolete("JsonSerializer用")]
        public PerlinNoiseParameter() : this(null) { }

        /// <summary>
        /// Disabled Perlin effects are disposed and reported as null; enabled ones are initialized
        /// before return.
        /// </summary>
        public override ID2D1Effect? CreateEffect(IGraphicsDevicesAndContext devices)
        {
            var effect = new PerlinNoise(devices);
            if (!effect.IsEnabled)
            {
                effect?.Dispose();
                return null;
            }
            effect.Initialize();
            return effect;
        }

        /// <summary>
        /// Forwards with `NoiseType.Perlin`.
        /// </summary>
        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription, bool isEnabled, int seed)
        {
            return CreateExoVideoFilters(keyFrameIndex, exoOutputDescription, isEnabled, NoiseType.Perlin, seed);
        }
    }

    /// <summary>
    /// ランダムノイズ
    /// </summary>
    public class RandomNoiseParameter : BasicNoiseParameterBase
    {
        /// <summary>
        /// Declared public, unlike the other concrete noise parameters here.
        /// </summary>
        public RandomNoiseParameter(SharedDataStore? store) : base(store) { }
        [Obsolete("JsonSerializer用")]
        public RandomNoiseParameter() : this(null) { }

        /// <summary>
        /// Disabled random-noise effects are disposed and reported as null; enabled ones are
        /// initialized before return.
        /// </summary>
        public override ID2D1Effect? CreateEffect(IGraphicsDevicesAndContext devices)
        {
            var effect = new RandomNoise(devices);
            if (!effect.IsEnabled)
            {
                effect?.Dispose();
                return null;
            }
            effect.Initialize();
            return effect;
        }

        /// <summary>
        /// Forwards with `NoiseType.Random`.
        /// </summary>
        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription, bool isEnabled, int seed)
        {
            return CreateExoVideoFilters(keyFrameIndex, exoOutputDescription, isEnabled, NoiseType.Random, seed);
        }
    }

    /// <summary>
    /// シンプレックスノイズ
    /// </summary>
    internal class SimplexNoiseParameter : BasicNoiseParameterBase
    {
        public SimplexNoiseParameter(SharedDataStore? store) : base(store) { }
        [Obsolete("JsonSerializer用")]
        public SimplexNoiseParameter() : this(null) { }

        /// <summary>
        /// Disabled simplex effects are disposed and reported as null; enabled ones are initialized
        /// before return.
        /// </summary>
        public override ID2D1Effect? CreateEffect(IGraphicsDevicesAndContext devices)
        {
            var effect = new SimplexNoise(devices);
            if (!effect.IsEnabled)
            {
                effect?.Dispose();
                return null;
            }
            effect.Initialize();
            return effect;
        }

        /// <summary>
        /// Forwards with `NoiseType.Simplex`.
        /// </summary>
        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription, bool isEnabled, int seed)
        {
            return CreateExoVideoFilters(keyFrameIndex, exoOutputDescription, isEnabled, NoiseType.Simplex, seed);
        }
    }

    /// <summary>
    /// ボロノイノイズ
    /// </summary>
    internal class VoronoiNoiseParameter : BasicNoiseParameterBase
    {
        public VoronoiNoiseParameter(SharedDataStore? store) : base(store) { }
        [Obsolete("JsonSerializer用")]
        public VoronoiNoiseParameter() : this(null) { }

        /// <summary>Which cell value the noise outputs; no localized label exists, so the editor shows the property name.</summary>
        [Display(Order = 200)]
        [EnumComboBox]
        public VoronoiOutputMode OutputMode { get => outputMode; set => Set(ref outputMode, value); }
        /// <summary>
        /// Starts at the enum's default value; like the cellular mode, it is not part of the shared
        /// snapshot.
        /// </summary>
        VoronoiOutputMode outputMode;

        /// <summary>
        /// Disabled Voronoi effects are disposed and reported as null; enabled ones are initialized
        /// before return.
        /// </summary>
        public override ID2D1Effect? CreateEffect(IGraphicsDevicesAndContext devices)
        {
            var effect = new VoronoiNoise(devices);
            if (!effect.IsEnabled)
            {
                effect?.Dispose();
                return null;
            }
            effect.Initialize();
            return effect;
        }

        /// <summary>
        /// Forwards with `NoiseType.Voronoi`; the output mode is not included.
        /// </summary>
        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription, bool isEnabled, int seed)
        {
            return CreateExoVideoFilters(keyFrameIndex, exoOutputDescription, isEnabled, NoiseType.Voronoi, seed);
        }
    }
}
