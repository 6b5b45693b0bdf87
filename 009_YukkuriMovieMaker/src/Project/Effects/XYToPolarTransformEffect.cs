/*
 * Settings for a polar-coordinate transform: two animated ranges in pixels and two switches for
 * direction and rotation sync. CreateVideoEffect passes only this instance to the player-side
 * XYToPolarTransformEffect, without the graphics devices the other effects here receive. The exo
 * block writes the ranges as tracks and the switches as 1/0 values in param. The attribute marks
 * it as neither AviUtl-supported nor available as an effect item, and the class has no access
 * modifier, so it is internal.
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
    [VideoEffect(nameof(Texts.XYToPolarTransformEffectName), [VideoEffectCategories.Drawing], ["極座標変換", "polar coordinates"], isAviUtlSupported: false, isEffectItemSupported: false, ResourceType = typeof(Texts))]
    class XYToPolarTransformEffect : VideoEffectBase
    {
        public override string Label => Texts.XYToPolarTransformEffectName;

        [Display(GroupName = nameof(Texts.XYToPolarTransformEffectName), Name = nameof(Texts.XYToPolarTransformEffectXRangeName), Description = nameof(Texts.XYToPolarTransformEffectXRangeDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", 0, 500)]
        public Animation XRange { get; } = new Animation(500, 0, 100000);

        [Display(GroupName = nameof(Texts.XYToPolarTransformEffectName), Name = nameof(Texts.XYToPolarTransformEffectZRangeName), Description = nameof(Texts.XYToPolarTransformEffectZRangeDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", 0, 500)]
        public Animation ZRange { get; } = new Animation(500, 0, 100000);

        [Display(GroupName = nameof(Texts.XYToPolarTransformEffectName), Name = nameof(Texts.XYToPolarTransformEffectClockwiseName), Description = nameof(Texts.XYToPolarTransformEffectClockwiseDesc), ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsClockwise
        {
            get => isClockwise;
            set => Set(ref isClockwise, value);
        }
        /// <summary>
        /// Both switches start on.
        /// </summary>
        bool isClockwise = true;

        [Display(GroupName = nameof(Texts.XYToPolarTransformEffectName), Name = nameof(Texts.XYToPolarTransformEffectSyncRotationName), Description = nameof(Texts.XYToPolarTransformEffectSyncRotationDesc), ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsSyncRotation
        {
            get => isSyncRotation;
            set => Set(ref isSyncRotation, value);
        }
        bool isSyncRotation = true;

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            int fps = exoOutputDescription.VideoInfo.FPS;
            // A single $ raw string is enough here because the text holds no literal braces; each
            // switch is written as 1 or 0.
            yield return $"""
                _name=アニメーション効果
                _disable={(IsEnabled ? 0 : 1)}
                track0={XRange.ToExoString(keyFrameIndex, "F2", fps)}
                track1={ZRange.ToExoString(keyFrameIndex, "F2", fps)}
                name=極座標変換XY@YMM4-未実装
                param=local isClockwise={(IsClockwise ? 1 : 0)};local isSyncRotation={(IsSyncRotation ? 1 : 0)};

                """;
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            // The processor is built from this instance alone.
            return new Player.Video.Effects.XYToPolarTransformEffect(this);
        }

        /// <summary>
        /// Only the two ranges animate; the switches are plain properties and are not listed.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [XRange, ZRange];
    }
}
