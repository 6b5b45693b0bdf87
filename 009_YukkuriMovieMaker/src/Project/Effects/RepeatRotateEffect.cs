/*
 * Defines a repeating rotation effect on RepeatEffectBase, with three animated angles X, Y and Z
 * and a 3D toggle. The angles are appended after the base animatables and are emitted as three exo
 * parameters through GetExoFilter. Rendering is delegated to a player-side processor that receives
 * this instance. Only Z has a non-zero default, so a freshly added effect swings around one axis.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    [VideoEffect("RepeatRotateEffectName", [VideoEffectCategories.Animation], ["揺れ", "3D回転", "角度", "rotate", "rotation", "angle"],
        ResourceType = typeof(Texts))]
    class RepeatRotateEffect : RepeatEffectBase
    {
        /// <summary>
        /// Each angle and Span is sampled once with the fixed arguments 0, 1, 30. The angles are
        /// shown as whole degrees and Span with two decimals.
        /// </summary>
        public override string Label => $"{Texts.RepeatRotateEffectName} X{X.GetValue(0, 1, 30):F0}°, Y{Y.GetValue(0, 1, 30):F0}°, Z{Z.GetValue(0, 1, 30):F0}°, {Span.GetValue(0, 1, 30):F2}秒";

        /// <summary>
        /// Starts false. The flag is kept only here and in the processor that reads this instance;
        /// it is not exported to exo.
        /// </summary>
        private bool is3D = false;
        [Display(GroupName = nameof(Texts.RepeatGroupName), Name = nameof(Texts.RepeatRotateEffectIs3DName), Description = nameof(Texts.RepeatRotateEffectIs3DDesc), Order = 600, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool Is3D
        {
            get => is3D;
            // Writes go through the base class's Set helper instead of assigning the field
            // directly.
            set => Set(ref is3D, value);
        }

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            int fps = exoOutputDescription.VideoInfo.FPS;

            // Parameter order is X, Y, Z, each with one decimal at the output frame rate.
            // Reordering this list changes which value lands in which exo slot.
            yield return GetExoFilter(keyFrameIndex, exoOutputDescription, "反復回転", [
                X.ToExoString(keyFrameIndex, "F1", fps),
                Y.ToExoString(keyFrameIndex, "F1", fps),
                Z.ToExoString(keyFrameIndex, "F1", fps),
            ]);
        }

        public override Player.Video.IVideoEffectProcessor CreateVideoEffect(Commons.IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Effects.RepeatRotateEffect(devices, this);
        }

        /// <summary>
        /// X, Y and Z are appended after the base animatables, keeping the shared repeat values
        /// first.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [.. base.GetAnimatables(), X, Y, Z];

        [Display(GroupName = nameof(Texts.RepeatGroupName), Name = nameof(Texts.RepeatRotateEffectXName), Description = nameof(Texts.RepeatRotateEffectXDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "°", -360, 360)]
        public Animation X { get; } = new Animation(0, -100000, 100000, 0);

        [Display(GroupName = nameof(Texts.RepeatGroupName), Name = nameof(Texts.RepeatRotateEffectYName), Description = nameof(Texts.RepeatRotateEffectYDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "°", -360, 360)]
        public Animation Y { get; } = new Animation(0, -100000, 100000, 0);

        [Display(GroupName = nameof(Texts.RepeatGroupName), Name = nameof(Texts.RepeatRotateEffectZName), Description = nameof(Texts.RepeatRotateEffectZDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "°", -360, 360)]
        public Animation Z { get; } = new Animation(30, -100000, 100000, 0);
    }
}
