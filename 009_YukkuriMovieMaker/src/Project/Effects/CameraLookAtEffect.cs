/*
 * Holds the editor-side settings of a camera effect that places the camera at X, Y, Z, aims it at
 * a LookAt point, and adds a RotationZ angle. The seven Animation properties get their editor
 * controls from their Display and AnimationSlider attributes. GetAnimatables hands them to the
 * base class, and CreateVideoEffect builds the player-side processor around this instance. The
 * effect writes no AviUtl exo output.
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
    /// <summary>
    /// Registers the effect in the Camera category with Japanese and English search keywords, and
    /// sets IsAviUtlSupported to false.
    /// </summary>
    [VideoEffect(nameof(Texts.CameraLookAtEffectName), [VideoEffectCategories.Camera], ["カメラ", "camera"], true, true, ResourceType = typeof(Texts), IsAviUtlSupported = false)]
    internal class CameraLookAtEffect : VideoEffectBase
    {
        /// <summary>
        /// Each value is sampled with the fixed arguments (0, 1, 30) and printed with no decimals,
        /// so the label shows one static number per axis rather than the value at the playhead. For
        /// example, an X of 12.6 prints as X13px.
        /// </summary>
        public override string Label => $"{Texts.CameraLookAtEffectName} " +
            $"X{X.GetValue(0, 1, 30):F0}px, " +
            $"Y{Y.GetValue(0, 1, 30):F0}px, " +
            $"Z{Z.GetValue(0, 1, 30):F0}px, {Texts.CameraLookAtEffectLookAt} " +
            $"X{LookAtX.GetValue(0, 1, 30):F0}px, " +
            $"Y{LookAtY.GetValue(0, 1, 30):F0}px, " +
            $"Z{LookAtZ.GetValue(0, 1, 30):F0}px,{Texts.CameraLookAtEffectRotationZName}{RotationZ.GetValue(0, 1, 30):F0}°";

        /// <summary>
        /// Returns an empty sequence, so exporting this effect adds no filter lines.
        /// </summary>
        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            return [];
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            // The processor is handed this settings object rather than individual values; devices
            // is not passed on.
            return new Player.Video.Effects.CameraLookAtEffect(this);
        }

        /// <summary>
        /// Any Animation property added to this class has to be added to this list too, or the base
        /// class will not receive it.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [X, Y, Z, LookAtX, LookAtY, LookAtZ, RotationZ];

        /// <summary>
        /// The slider spans -500 to 500 px, which is narrower than the -100000 and 100000 passed to
        /// the Animation constructor.
        /// </summary>
        [Display(GroupName = nameof(Texts.CameraLookAtEffectGroupName), Name = nameof(Texts.CameraLookAtEffectXName), Description = nameof(Texts.CameraLookAtEffectXDesc), Order = 200, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation X { get; } = new Animation(0, -100000, 100000, 0);
        [Display(GroupName = nameof(Texts.CameraLookAtEffectGroupName), Name = nameof(Texts.CameraLookAtEffectYName), Description = nameof(Texts.CameraLookAtEffectYDesc), Order = 200, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation Y { get; } = new Animation(0, -100000, 100000, 0);
        [Display(GroupName = nameof(Texts.CameraLookAtEffectGroupName), Name = nameof(Texts.CameraLookAtEffectZName), Description = nameof(Texts.CameraLookAtEffectZDesc), Order = 200, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation Z { get; } = new Animation(0, -100000, 100000, 0);
        [Display(GroupName = nameof(Texts.CameraLookAtEffectGroupName), Name = nameof(Texts.CameraLookAtEffectLookAtXName), Description = nameof(Texts.CameraLookAtEffectLookAtXDesc), Order = 200, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation LookAtX { get; } = new Animation(0, -100000, 100000, 0);
        [Display(GroupName = nameof(Texts.CameraLookAtEffectGroupName), Name = nameof(Texts.CameraLookAtEffectLookAtYName), Description = nameof(Texts.CameraLookAtEffectLookAtYDesc), Order = 200, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation LookAtY { get; } = new Animation(0, -100000, 100000, 0);
        /// <summary>
        /// LookAtZ starts at 1000 while every other position starts at 0, so by default the target
        /// sits 1000 px from the camera along Z instead of at the same point.
        /// </summary>
        [Display(GroupName = nameof(Texts.CameraLookAtEffectGroupName), Name = nameof(Texts.CameraLookAtEffectLookAtZName), Description = nameof(Texts.CameraLookAtEffectLookAtZDesc), Order = 200, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation LookAtZ { get; } = new Animation(1000, -100000, 100000, 0);
        /// <summary>
        /// RotationZ uses a degree slider from -360 to 360, while the other six properties use
        /// pixels.
        /// </summary>
        [Display(GroupName = nameof(Texts.CameraLookAtEffectGroupName), Name = nameof(Texts.CameraLookAtEffectRotationZName), Description = nameof(Texts.CameraLookAtEffectRotationZDesc), Order = 200, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "°", -360, 360)]
        public Animation RotationZ { get; } = new Animation(0, -100000, 100000, 0);
    }
}
