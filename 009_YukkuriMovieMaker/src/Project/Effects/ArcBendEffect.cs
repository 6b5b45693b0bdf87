/*
 * Declares a drawing-category video effect that has three animatable parameters: bend angle, axis
 * angle and anchor. Rendering is handed to a player-side processor that receives the graphics
 * devices and this settings object. The effect is marked as not supported for AviUtl, and its exo
 * export writes no filter lines.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    [VideoEffect(nameof(Texts.ArcBendEffectName), [VideoEffectCategories.Drawing], ["湾曲", "曲げ", "bend", "arc"], true, true, IsAviUtlSupported = false, ResourceType = typeof(Texts))]
    internal class ArcBendEffect : VideoEffectBase
    {
        public override string Label => Texts.ArcBendEffectName;

        /// <summary>
        /// Returns an empty sequence for every key frame, so this effect adds nothing to exo
        /// output.
        /// </summary>
        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            return [];
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            // Each call builds a new processor that reads its parameters from this instance.
            return new Player.Video.Effects.ArcBendEffect(devices, this);
        }

        protected override IEnumerable<IAnimatable> GetAnimatables()
        {
            // The base class only learns about animations listed here, so a new Animation property
            // must be added to this list as well.
            return [BendAngle, AxisAngle, Anchor];
        }

        [Display(GroupName = nameof(Texts.ArcBendGroupName), Name = nameof(Texts.ArcBendEffectBendAngleName), Description = nameof(Texts.ArcBendEffectBendAngleDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "°", -360, 360)]
        public Animation BendAngle { get; } = new Animation(0, -100000, 100000);

        [Display(GroupName = nameof(Texts.ArcBendGroupName), Name = nameof(Texts.ArcBendEffectAxisAngleName), Description = nameof(Texts.ArcBendEffectAxisAngleDesc), Order = 200, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "°", -360, 360)]
        public Animation AxisAngle { get; } = new Animation(0, -100000, 100000);

        [Display(GroupName = nameof(Texts.ArcBendGroupName), Name = nameof(Texts.ArcBendEffectAnchorName), Description = nameof(Texts.ArcBendEffectAnchorDesc), Order = 300, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 100)]
        public Animation Anchor { get; } = new Animation(50, 0, 100);
    }
}
