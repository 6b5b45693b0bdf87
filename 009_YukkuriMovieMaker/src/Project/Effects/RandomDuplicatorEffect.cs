/*
 * Holds the settings of a random-layout duplicator: a copy count, a range in pixels, a rotation in
 * degrees, two random values with per-second unit labels, and a three-dimensional toggle. The
 * attribute sets both IsAviUtlSupported and IsEffectItemSupported to false. Exo export splits the
 * settings over two blocks, a settings block followed by a drawing block. CreateVideoEffect passes
 * the devices and this instance to the renderer class of the same name.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Player.Video.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    [VideoEffect("RandomDuplicatorEffectName", ["YMM4Key_EffectCategoryLayoutName"],
        ["ランダム配置", "random arrangement", "random layout", "random duplicator"],
        IsAviUtlSupported = false, IsEffectItemSupported = false, ResourceType = typeof(Texts))]
    class RandomDuplicatorEffect : VideoEffectBase
    {
        public override string Label => Texts.RandomDuplicatorEffectName;

        [Display(GroupName = nameof(Texts.RandomDuplicatorGroupName), Name = nameof(Texts.RandomDuplicatorEffectIsThreeDimensionalName), Description = nameof(Texts.RandomDuplicatorEffectIsThreeDimensionalDesc), Order = 100, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsThreeDimensional
        {
            get => isThreeDimensional;
            set => Set(ref isThreeDimensional, value);
        }
        /// <summary>
        /// No initializer, so the toggle starts false.
        /// </summary>
        bool isThreeDimensional;

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            var fps = exoOutputDescription.VideoInfo.FPS;
            // The first block carries Count, Range and Rotation as tracks 0 to 2, each with two
            // decimals. Its param is a nested raw string holding a single local assignment.
            yield return $"""
_name=アニメーション効果
_disable={(IsEnabled ? 0 : 1)}
track0={Count.ToExoString(keyFrameIndex, "F2", fps)}
track1={Range.ToExoString(keyFrameIndex, "F2", fps)}
track2={Rotation.ToExoString(keyFrameIndex, "F2", fps)}
name=ランダム配置（設定）@YMM4-2
param={$"""
local is3D=false;
"""}

""";
            // The second block reuses track0 and track1 for RandomMove and RandomRotation and
            // writes an empty param. Both blocks come from one iterator, so callers receive them
            // in this order, settings first.
            yield return $"""
_name=アニメーション効果
_disable={(IsEnabled ? 0 : 1)}
track0={RandomMove.ToExoString(keyFrameIndex, "F2", fps)}
track1={RandomRotation.ToExoString(keyFrameIndex, "F2", fps)}
name=ランダム配置（描画）@YMM4-2
param={""}

""";
        }
        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new YukkuriMovieMaker.Player.Video.Effects.RandomDuplicatorEffect(devices, this);
        }

        /// <summary>
        /// Lists all five Animation properties in the order they are declared and exported.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [Count, Range, Rotation, RandomMove, RandomRotation];

        [Display(GroupName = nameof(Texts.RandomDuplicatorGroupName), Name = nameof(Texts.RandomDuplicatorEffectCountName), Description = nameof(Texts.RandomDuplicatorEffectCountDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F0", nameof(Texts.UnitCount), 1, 50, ResourceType = typeof(Texts))]
        public Animation Count { get; } = new(1, 1, 100000);

        [Display(GroupName = nameof(Texts.RandomDuplicatorGroupName), Name = nameof(Texts.RandomDuplicatorEffectRangeName), Description = nameof(Texts.RandomDuplicatorEffectRangeDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", 0, 500)]
        public Animation Range { get; } = new(500, 0, 100000);

        [Display(GroupName = nameof(Texts.RandomDuplicatorGroupName), Name = nameof(Texts.RandomDuplicatorEffectIsRotationName), Description = nameof(Texts.RandomDuplicatorEffectIsRotationDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "°", 0, 360)]
        public Animation Rotation { get; } = new(0, 0, 100000);

        [Display(GroupName = nameof(Texts.RandomDuplicatorRandomGroupName), Name = nameof(Texts.RandomDuplicatorEffectRandomMoveName), Description = nameof(Texts.RandomDuplicatorEffectRandomMoveDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", nameof(Texts.UnitPixelPerSec), 0, 500, ResourceType = typeof(Texts))]
        public Animation RandomMove { get; } = new(0, 0, 100000);

        [Display(GroupName = nameof(Texts.RandomDuplicatorRandomGroupName), Name = nameof(Texts.RandomDuplicatorEffectRandomRotationName), Description = nameof(Texts.RandomDuplicatorEffectRandomRotationDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", nameof(Texts.UnitDegreePerSec), 0, 360, ResourceType = typeof(Texts))]
        public Animation RandomRotation { get; } = new(0, 0, 100000);
    }
}
