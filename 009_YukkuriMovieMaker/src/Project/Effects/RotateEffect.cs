/*
 * Defines a plain, non-repeating rotation effect on VideoEffectBase, with three animated angles
 * and a 3D toggle marked YMM4Only. The exo text is built directly here instead of through a repeat
 * helper. It is one 回転 block with a disable flag and the three angles. GetAnimatables lists only
 * X, Y and Z, because there is no inherited repeat state to include.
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
    [VideoEffect("RotateEffectName", [VideoEffectCategories.Drawing], ["角度", "rotation", "rotate", "angle"],
        ResourceType = typeof(Texts))]
    public class RotateEffect : VideoEffectBase
    {
        /// <summary>
        /// Angles are sampled once with the fixed arguments 0, 1, 30 and shown with one decimal.
        /// </summary>
        public override string Label => $"{Texts.RotateEffectName} X{X.GetValue(0, 1, 30):F1}°, Y{Y.GetValue(0, 1, 30):F1}°, Z{Z.GetValue(0, 1, 30):F1}°";

        /// <summary>
        /// Defaults to false. Is3D is written only through Set and is never included in the exo
        /// block.
        /// </summary>
        private bool is3D;
        [Display(GroupName = nameof(Texts.Rotate3DGroupName), Name = nameof(Texts.RotateEffectIs3DName), Description = nameof(Texts.RotateEffectIs3DDesc), Order = 999, ResourceType = typeof(Texts))]
        [ToggleSlider]
        [ItemEditor.YMM4Only]
        public bool Is3D
        {
            get => is3D;
            set => Set(ref is3D, value);
        }

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            int fps = exoOutputDescription.VideoInfo.FPS;

            // Returns a one-element collection instead of yielding. Each line ends in CRLF.
            // _disable is 0 when IsEnabled is true and 1 otherwise. Angles use two decimals, which
            // is finer than the label.
            return
            [
                $"_name=回転\r\n" +
                $"_disable={(IsEnabled ? 0 : 1)}\r\n" +
                $"X={X.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"Y={Y.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"Z={Z.ToExoString(keyFrameIndex, "F2", fps)}\r\n",
            ];
        }

        public override Player.Video.IVideoEffectProcessor CreateVideoEffect(Commons.IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Effects.RotateEffect(devices, this);
        }

        /// <summary>
        /// Returns only the three angles, since VideoEffectBase contributes nothing here.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [X, Y, Z];

        [Display(GroupName = nameof(Texts.Rotate3DGroupName), Name = nameof(Texts.RotateEffectXName), Description = nameof(Texts.RotateEffectXDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "°", -360, 360)]
        public Animation X { get; } = new Animation(0, -100000, 100000, 0);

        [Display(GroupName = nameof(Texts.Rotate3DGroupName), Name = nameof(Texts.RotateEffectYName), Description = nameof(Texts.RotateEffectYDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "°", -360, 360)]
        public Animation Y { get; } = new Animation(0, -100000, 100000, 0);

        [Display(GroupName = nameof(Texts.Rotate3DGroupName), Name = nameof(Texts.RotateEffectZName), Description = nameof(Texts.RotateEffectZDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "°", -360, 360)]
        public Animation Z { get; } = new Animation(0, -100000, 100000, 0);
    }
}
