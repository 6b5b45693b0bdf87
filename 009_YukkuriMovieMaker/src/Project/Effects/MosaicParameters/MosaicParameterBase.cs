/*
 * Defines the mosaic parameter types and the factory that maps each `MosaicType` to its concrete
 * class. A caller first asks a parameter for a Direct2D effect with `CreateEffect`, which yields
 * null when the effect reports it is not enabled. For each frame it then pushes the animated size
 * into that effect through `SetParameterTo`. `GetParameterHash` folds the current animation values
 * into a `HashCode`, and `CreateExoVideoFilters` renders the same settings as exo filter text.
 * Animated values are shared through a `SharedDataStore` handed to the constructors.
 */
using System.ComponentModel.DataAnnotations;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Video.Effects.CustomEffects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects.MosaicParameters
{
    /// <summary>
    /// Root of the mosaic parameter hierarchy; subclasses decide which effect class to build and
    /// which exo section to emit, while the shared-data plumbing comes from `SharedParameterBase`.
    /// </summary>
    public abstract class MosaicParameterBase : SharedParameterBase
    {
        /// <summary>
        /// The store may be null, as the parameterless constructor below passes null.
        /// </summary>
        protected MosaicParameterBase(SharedDataStore? sharedData) : base(sharedData)
        {
        }
        /// <summary>
        /// Chains to the store-taking constructor with null; being marked obsolete, direct calls
        /// from code produce a compiler warning.
        /// </summary>
        [Obsolete("JsonSerializer用")]
        public MosaicParameterBase() : this(null) { }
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
        public abstract void SetParameterTo(ID2D1Effect effect, int frame, int length, int fps);

        /// <summary>
        /// Adds the value of each `Animation` returned by `GetAnimatables` at the given frame, in
        /// enumeration order, so two frames whose animated values are all equal give equal hash
        /// states. Animatables that are not `Animation` are skipped by `OfType` and never affect
        /// the result.
        /// </summary>
        public virtual HashCode GetParameterHash(int frame, int length, int fps)
        {
            var hashCode = new HashCode();
            // For a size-only mosaic this loop runs once: a size of 10 at frame 0 and at frame 30
            // adds the same value both times.
            foreach (var animation in GetAnimatables().OfType<Animation>())
            {
                hashCode.Add(animation.GetValue(frame, length, fps));
            }

            // Returns the `HashCode` struct itself rather than an int, so callers can keep adding
            // values to it before calling `ToHashCode`.
            return hashCode;
        }

        /// <summary>
        /// Exo出力 ビデオ用フィルタ効果を作成する。
        /// </summary>
        /// <param name="keyFrameIndex"></param>
        /// <param name="exoOutputDescription"></param>
        /// <param name="isEnabled"></param>
        /// <returns></returns>
        public abstract IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription, bool isEnabled);
    }

    /// <summary>
    /// モザイクファクトリ
    /// </summary>
    internal class MosaicParameterFactory : ParameterFactoryBase<MosaicType, MosaicParameterBase>
    {
        /// <summary>
        /// A single shared instance, created once when the type is initialized.
        /// </summary>
        public static MosaicParameterFactory Default { get; } = new MosaicParameterFactory();
        /// <summary>
        /// Builds a new dictionary on each call with six entries, one per mosaic shape; a
        /// `MosaicType` that is absent here has no concrete class to map to.
        /// </summary>
        protected override Dictionary<MosaicType, Type> GetParameterTypes()
        {
            return new Dictionary<MosaicType, Type>()
            {
                { MosaicType.Rectangle, typeof(RectangleMosaicParameter) },
                { MosaicType.Circle, typeof(CircleMosaicParameter) },
                { MosaicType.Triangle, typeof(TriangleMosaicParameter) },
                { MosaicType.Hexagon, typeof(HexagonMosaicParameter) },
                { MosaicType.Delaunay, typeof(DelaunayMosaicParameter) },
                { MosaicType.Voronoi, typeof(VoronoiMosaicParameter) },
            };
        }
    }

    /// <summary>
    /// 長方形タイプモザイク
    /// </summary>
    internal class RectangleMosaicParameter : SizeMosaicParameterBase
    {
        /// <summary>
        /// Has no override of `CreateExoVideoFilters`, so exo output uses the plain mosaic section
        /// from `SizeMosaicParameterBase` rather than the animation-effect section written by the
        /// other shapes.
        /// </summary>
        public RectangleMosaicParameter(SharedDataStore? store) : base(store) { }
        [Obsolete("JsonSerializer用")]
        public RectangleMosaicParameter() : this(null) { }

        /// <summary>
        /// Constructs the rectangle mosaic effect; if it reports `IsEnabled` false it is disposed
        /// here and null is returned, so the caller must handle a missing effect.
        /// </summary>
        public override ID2D1Effect? CreateEffect(IGraphicsDevicesAndContext devices)
        {
            var effect = new Player.Video.Effects.CustomEffects.Mosaic(devices);
            if (!effect.IsEnabled)
            {
                effect?.Dispose();
                return null;
            }
            return effect;
        }

        /// <summary>
        /// Expects the effect produced by this class's `CreateEffect`.
        /// </summary>
        public override void SetParameterTo(ID2D1Effect effect, int frame, int length, int fps)
        {
            // A null effect is ignored silently rather than rejected.
            if (effect is null) return;
            // Any other effect type throws `ArgumentException`, with the actual runtime type
            // included in the message.
            if (effect is not Player.Video.Effects.CustomEffects.Mosaic castedEffect) throw new ArgumentException($"{nameof(effect)}は{typeof(Player.Video.Effects.CustomEffects.Mosaic)}である必要があります。現在の型：{effect?.GetType()}");
            // Evaluates the size animation at this frame (given the clip length and fps) and
            // narrows it to float for the effect property.
            castedEffect.Size = (float)Size.GetValue(frame, length, fps);
        }
    }

    /// <summary>
    /// 円形タイプモザイク
    /// </summary>
    internal class CircleMosaicParameter : SizeMosaicParameterBase
    {
        public CircleMosaicParameter(SharedDataStore? store) : base(store) { }
        [Obsolete("JsonSerializer用")]
        public CircleMosaicParameter() : this(null) { }

        /// <summary>
        /// Same enable check as the rectangle case: a disabled circle effect is disposed and null
        /// is returned.
        /// </summary>
        public override ID2D1Effect? CreateEffect(IGraphicsDevicesAndContext devices)
        {
            var effect = new CircleMosaic(devices);
            if (!effect.IsEnabled)
            {
                effect?.Dispose();
                return null;
            }
            return effect;
        }

        public override void SetParameterTo(ID2D1Effect effect, int frame, int length, int fps)
        {
            if (effect is null) return;
            // Rejects effects that are not `CircleMosaic`, such as one created by another mosaic
            // shape after the type was switched.
            if (effect is not CircleMosaic castedEffect) throw new ArgumentException($"{nameof(effect)}は{typeof(CircleMosaic)}である必要があります。現在の型：{effect?.GetType()}");
            castedEffect.Size = (float)Size.GetValue(frame, length, fps);
        }

        /// <summary>
        /// Emits one animation-effect section: `_disable` is 0 when enabled and 1 otherwise, and
        /// `track0` carries the size with two decimals, so `isEnabled` false yields the line
        /// `_disable=1`.
        /// </summary>
        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription, bool isEnabled)
        {
            int fps = exoOutputDescription.VideoInfo.FPS;
            // Each line ends in CRLF, and `param=` is written with an empty value.
            yield return "_name=アニメーション効果\r\n" +
                   $"_disable={(isEnabled ? 0 : 1)}\r\n" +
                    $"track0={Size.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    "name=円形モザイク@YMM4-未実装\r\n" +
                    "param=" +
                    "\r\n";
        }
    }


    /// <summary>
    /// 三角形タイプモザイク
    /// </summary>
    internal class TriangleMosaicParameter : SizeMosaicParameterBase
    {
        public TriangleMosaicParameter(SharedDataStore? store) : base(store) { }
        [Obsolete("JsonSerializer用")]
        public TriangleMosaicParameter() : this(null) { }

        /// <summary>
        /// Disabled triangle effects are disposed and reported as null.
        /// </summary>
        public override ID2D1Effect? CreateEffect(IGraphicsDevicesAndContext devices)
        {
            var effect = new TriangleMosaic(devices);
            if (!effect.IsEnabled)
            {
                effect?.Dispose();
                return null;
            }
            return effect;
        }

        public override void SetParameterTo(ID2D1Effect effect, int frame, int length, int fps)
        {
            if (effect is null) return;
            // Only a `TriangleMosaic` is accepted; other types throw.
            if (effect is not TriangleMosaic castedEffect) throw new ArgumentException($"{nameof(effect)}は{typeof(TriangleMosaic)}である必要があります。現在の型：{effect?.GetType()}");
            castedEffect.Size = (float)Size.GetValue(frame, length, fps);
        }

        /// <summary>
        /// Same section layout as the circle case; only the `name` line differs.
        /// </summary>
        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription, bool isEnabled)
        {
            int fps = exoOutputDescription.VideoInfo.FPS;
            yield return "_name=アニメーション効果\r\n" +
                   $"_disable={(isEnabled ? 0 : 1)}\r\n" +
                    $"track0={Size.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    "name=三角形モザイク@YMM4-未実装\r\n" +
                    "param=" +
                    "\r\n";
        }
    }

    /// <summary>
    /// ボロノイタイプモザイク
    /// </summary>
    internal class VoronoiMosaicParameter : SizeMosaicParameterBase
    {
        public VoronoiMosaicParameter(SharedDataStore? store) : base(store) { }
        [Obsolete("JsonSerializer用")]
        public VoronoiMosaicParameter() : this(null) { }

        /// <summary>
        /// Disabled effects are disposed before any seed is assigned.
        /// </summary>
        public override ID2D1Effect? CreateEffect(IGraphicsDevicesAndContext devices)
        {
            var effect = new VoronoiMosaic(devices);
            if (!effect.IsEnabled)
            {
                effect?.Dispose();
                return null;
            }
            // Seeds the cell layout from this parameter object's `GetHashCode`, so the seed is
            // fixed when the effect is created and is not reset by `SetParameterTo`.
            effect.Seed = GetHashCode();
            return effect;
        }

        public override void SetParameterTo(ID2D1Effect effect, int frame, int length, int fps)
        {
            if (effect is null) return;
            if (effect is not VoronoiMosaic castedEffect) throw new ArgumentException($"{nameof(effect)}は{typeof(VoronoiMosaic)}である必要があります。現在の型：{effect?.GetType()}");
            // Only the size is updated per frame; the seed set at creation stays as it was.
            castedEffect.Size = (float)Size.GetValue(frame, length, fps);
        }

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription, bool isEnabled)
        {
            int fps = exoOutputDescription.VideoInfo.FPS;
            yield return "_name=アニメーション効果\r\n" +
                   $"_disable={(isEnabled ? 0 : 1)}\r\n" +
                    $"track0={Size.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    "name=ボロノイ分割モザイク@YMM4-未実装\r\n" +
                    "param=" +
                    "\r\n";
        }
    }

    /// <summary>
    /// ドロネー三角形分割タイプモザイク
    /// </summary>
    internal class DelaunayMosaicParameter : SizeMosaicParameterBase
    {
        public DelaunayMosaicParameter(SharedDataStore? store) : base(store) { }
        [Obsolete("JsonSerializer用")]
        public DelaunayMosaicParameter() : this(null) { }

        /// <summary>
        /// Mirrors the Voronoi case, including the seed taken from `GetHashCode` after the enable
        /// check.
        /// </summary>
        public override ID2D1Effect? CreateEffect(IGraphicsDevicesAndContext devices)
        {
            var effect = new DelaunayMosaic(devices);
            if (!effect.IsEnabled)
            {
                effect?.Dispose();
                return null;
            }
            effect.Seed = GetHashCode();
            return effect;
        }

        public override void SetParameterTo(ID2D1Effect effect, int frame, int length, int fps)
        {
            if (effect is null) return;
            // Only a `DelaunayMosaic` is accepted; other types throw.
            if (effect is not DelaunayMosaic castedEffect) throw new ArgumentException($"{nameof(effect)}は{typeof(DelaunayMosaic)}である必要があります。現在の型：{effect?.GetType()}");
            castedEffect.Size = (float)Size.GetValue(frame, length, fps);
        }

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription, bool isEnabled)
        {
            int fps = exoOutputDescription.VideoInfo.FPS;
            yield return "_name=アニメーション効果\r\n" +
                   $"_disable={(isEnabled ? 0 : 1)}\r\n" +
                    $"track0={Size.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    "name=ドロネー三角形分割モザイク@YMM4-未実装\r\n" +
                    "param=" +
                    "\r\n";
        }
    }

    /// <summary>
    /// 六角形タイプモザイク
    /// </summary>
    internal class HexagonMosaicParameter : SizeMosaicParameterBase
    {
        public HexagonMosaicParameter(SharedDataStore? store) : base(store) { }
        [Obsolete("JsonSerializer用")]
        public HexagonMosaicParameter() : this(null) { }

        /// <summary>
        /// Unlike the Voronoi and Delaunay shapes, no seed is assigned.
        /// </summary>
        public override ID2D1Effect? CreateEffect(IGraphicsDevicesAndContext devices)
        {
            var effect = new HexagonMosaic(devices);
            if (!effect.IsEnabled)
            {
                effect?.Dispose();
                return null;
            }
            return effect;
        }

        public override void SetParameterTo(ID2D1Effect effect, int frame, int length, int fps)
        {
            if (effect is null) return;
            // Only a `HexagonMosaic` is accepted; other types throw.
            if (effect is not HexagonMosaic castedEffect) throw new ArgumentException($"{nameof(effect)}は{typeof(HexagonMosaic)}である必要があります。現在の型：{effect?.GetType()}");
            castedEffect.Size = (float)Size.GetValue(frame, length, fps);
        }

        /// <summary>
        /// Same section layout as the circle case, with its own `name` line.
        /// </summary>
        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription, bool isEnabled)
        {
            int fps = exoOutputDescription.VideoInfo.FPS;
            yield return "_name=アニメーション効果\r\n" +
                   $"_disable={(isEnabled ? 0 : 1)}\r\n" +
                    $"track0={Size.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    "name=六角形モザイク@YMM4-未実装\r\n" +
                    "param=" +
                    "\r\n";
        }
    }
}
