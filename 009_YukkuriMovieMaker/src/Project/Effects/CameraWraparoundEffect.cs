/*
 * Stores the settings of a camera effect described by X, Y, Z offsets, a Radius and three
 * rotations. The label calls RotationY the horizontal angle and RotationX the vertical one. The
 * Animation properties feed the property editor through their attributes, reach the base class
 * through GetAnimatables, and are read by the player-side processor that CreateVideoEffect builds
 * from this instance. Nothing is written for AviUtl export.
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
    [VideoEffect(nameof(Texts.CameraWraparoundEffectName), [VideoEffectCategories.Camera], ["カメラ", "camera"], true, true, ResourceType = typeof(Texts), IsAviUtlSupported = false)]
    internal class CameraWraparoundEffect : VideoEffectBase
    {
        /// <summary>
        /// Only the three angles appear: horizontal (RotationY), vertical (RotationX) and Z. X, Y,
        /// Z and Radius are left out, so changing them does not alter the label text.
        /// </summary>
        public override string Label => $"{Texts.CameraWraparoundEffectName} {Texts.CameraWraparoundEffectHorizontal}{RotationY.GetValue(0, 1, 30):F0}°, {Texts.CameraWraparoundEffectVertical}{RotationX.GetValue(0, 1, 30):F0}°, {Texts.CameraWraparoundEffectRotationZName}{RotationZ.GetValue(0, 1, 30):F0}°";

        /// <summary>
        /// Returns an empty sequence, so the exo export gets no filter lines for this effect.
        /// </summary>
        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            return [];
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            // The processor is built from this settings object alone.
            return new Player.Video.Effects.CameraWraparoundEffect(this);
        }

        /// <summary>
        /// All seven animations are listed, including the four that the label does not show.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [X, Y, Z, Radius, RotationX, RotationY, RotationZ];

        /// <summary>
        /// The slider spans -500 to 500 px, which is narrower than the -100000 and 100000 passed to
        /// the Animation constructor.
        /// </summary>
        [Display(GroupName = nameof(Texts.CameraWraparoundEffectGroupName), Name = nameof(Texts.CameraWraparoundEffectXName), Description = nameof(Texts.CameraWraparoundEffectXDesc), Order = 200, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation X { get; } = new Animation(0, -100000, 100000, 0);
        [Display(GroupName = nameof(Texts.CameraWraparoundEffectGroupName), Name = nameof(Texts.CameraWraparoundEffectYName), Description = nameof(Texts.CameraWraparoundEffectYDesc), Order = 200, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation Y { get; } = new Animation(0, -100000, 100000, 0);
        [Display(GroupName = nameof(Texts.CameraWraparoundEffectGroupName), Name = nameof(Texts.CameraWraparoundEffectZName), Description = nameof(Texts.CameraWraparoundEffectZDesc), Order = 200, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation Z { get; } = new Animation(0, -100000, 100000, 0);
        /// <summary>
        /// Radius defaults to 1000 px while the offsets default to 0. Its slider uses the same -500
        /// to 500 px span, even though the default lies outside it.
        /// </summary>
        [Display(GroupName = nameof(Texts.CameraWraparoundEffectGroupName), Name = nameof(Texts.CameraWraparoundEffectRadiusName), Description = nameof(Texts.CameraWraparoundEffectRadiusDesc), Order = 200, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation Radius { get; } = new Animation(1000, -100000, 100000, 0);
        /// <summary>
        /// Declared before RotationX, but the label prints it first as the horizontal angle, and
        /// GetAnimatables lists RotationX first.
        /// </summary>
        [Display(GroupName = nameof(Texts.CameraWraparoundEffectGroupName), Name = nameof(Texts.CameraWraparoundEffectRotationYName), Description = nameof(Texts.CameraWraparoundEffectRotationYDesc), Order = 200, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "°", -360, 360)]
        public Animation RotationY { get; } = new Animation(0, -100000, 100000, 0);
        [Display(GroupName = nameof(Texts.CameraWraparoundEffectGroupName), Name = nameof(Texts.CameraWraparoundEffectRotationXName), Description = nameof(Texts.CameraWraparoundEffectRotationXDesc), Order = 200, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "°", -360, 360)]
        public Animation RotationX { get; } = new Animation(0, -100000, 100000, 0);
        [Display(GroupName = nameof(Texts.CameraWraparoundEffectGroupName), Name = nameof(Texts.CameraWraparoundEffectRotationZName), Description = nameof(Texts.CameraWraparoundEffectRotationZDesc), Order = 200, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "°", -360, 360)]
        public Animation RotationZ { get; } = new Animation(0, -100000, 100000, 0);
    }
}
