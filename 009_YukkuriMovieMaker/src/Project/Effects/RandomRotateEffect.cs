/*
 * Defines a random-rotation video effect with per-axis angle animations X, Y and Z and an Is3D
 * switch, on top of RandomEffectBase. The editor label shows all three angles and the inherited
 * Span. The exo output carries only the three angles. The runtime processor,
 * Player.Video.Effects.RandomRotateEffect, receives this instance and so can read Is3D too.
 * GetAnimatables appends X, Y and Z to the base list.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    [VideoEffect(nameof(Texts.RandomRotateEffectName), ["YMM4Key_EffectCategoryAnimationName"], ["random rotate", "震え", "rotation", "angle", "角度"], true, true, ResourceType = typeof(Texts))]
    internal class RandomRotateEffect : RandomEffectBase
    {
        /// <summary>
        /// All values are read with the fixed arguments (0, 1, 30) and rounded to whole degrees.
        /// </summary>
        public override string Label => $"{Texts.RandomRotateEffectName} X{X.GetValue(0, 1, 30):F0}°, Y{Y.GetValue(0, 1, 30):F0}°, Z{Z.GetValue(0, 1, 30):F0}°, {Span.GetValue(0, 1, 30):F2}秒";

        /// <summary>
        /// Is3D is a plain bool routed through Set rather than an Animation, so it is not in
        /// GetAnimatables and is not written to the exo filter. Only the processor built from this
        /// instance can read it.
        /// </summary>
        private bool is3D = false;
        [Display(GroupName = nameof(Texts.RandomGroupName), Name = nameof(Texts.RandomRotateEffectIs3DName), Description = nameof(Texts.RandomRotateEffectIs3DDesc), Order = 200, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool Is3D { get => is3D; set => Set(ref is3D, value); }

        [Display(GroupName = nameof(Texts.RandomGroupName), Name = nameof(Texts.RandomRotateEffectXName), Description = nameof(Texts.RandomRotateEffectXDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "°", 0, 360)]
        public Animation X { get; } = new Animation(0, 0, 100000);

        [Display(GroupName = nameof(Texts.RandomGroupName), Name = nameof(Texts.RandomRotateEffectYName), Description = nameof(Texts.RandomRotateEffectYDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "°", 0, 360)]
        public Animation Y { get; } = new Animation(0, 0, 100000);

        [Display(GroupName = nameof(Texts.RandomGroupName), Name = nameof(Texts.RandomRotateEffectZName), Description = nameof(Texts.RandomRotateEffectZDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "°", 0, 360)]
        public Animation Z { get; } = new Animation(30, 0, 100000);

        protected override IEnumerable<IAnimatable> GetAnimatables() => base.GetAnimatables().Concat([X, Y, Z]);

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            var fps = exoOutputDescription.VideoInfo.FPS;
            // The angles are passed in X, Y, Z order with one decimal place; their order decides
            // their position in the filter text.
            yield return GetExoFilter(keyFrameIndex, "ランダム回転", fps,
                X.ToExoString(keyFrameIndex, "F1", fps),
                Y.ToExoString(keyFrameIndex, "F1", fps),
                Z.ToExoString(keyFrameIndex, "F1", fps));
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Effects.RandomRotateEffect(devices, this);
        }
    }
}
