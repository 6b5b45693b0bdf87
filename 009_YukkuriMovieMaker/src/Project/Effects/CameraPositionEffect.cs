/*
 * Holds the animated settings of a camera effect that offsets the camera by X, Y, Z and turns it
 * by X, Y, Z rotation angles. The editor builds its controls from the attributes on the six
 * Animation properties. GetAnimatables hands them to the base class, and CreateVideoEffect wraps
 * this instance in the player-side processor. The effect writes no AviUtl exo output.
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
    [VideoEffect(nameof(Texts.CameraPositionEffectName), [VideoEffectCategories.Camera], ["カメラ", "camera"], true, true, ResourceType = typeof(Texts), IsAviUtlSupported = false)]
    internal class CameraPositionEffect : VideoEffectBase
    {
        /// <summary>
        /// The three rotations are printed as bare degree values in X, Y, Z order with no axis
        /// names. Each is sampled with the fixed arguments (0, 1, 30) and rounded to a whole
        /// number.
        /// </summary>
        public override string Label => $"{Texts.CameraPositionEffectName} " +
            $"X{X.GetValue(0, 1, 30):F0}px, " +
            $"Y{Y.GetValue(0, 1, 30):F0}px, " +
            $"Z{Z.GetValue(0, 1, 30):F0}px, {RotationX.GetValue(0, 1, 30):F0}°, {RotationY.GetValue(0, 1, 30):F0}°, {RotationZ.GetValue(0, 1, 30):F0}°";

        /// <summary>
        /// Yields nothing, so an exo export contains no block for this effect.
        /// </summary>
        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            return [];
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            // The processor receives this object itself; the devices argument is not passed on.
            return new Player.Video.Effects.CameraPositionEffect(this);
        }

        /// <summary>
        /// Lists X, Y, Z and then RotationX, RotationY, RotationZ, which is not the declaration
        /// order below, where RotationY comes before RotationX.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [X, Y, Z, RotationX, RotationY, RotationZ];

        /// <summary>
        /// The slider spans -500 to 500 px, which is narrower than the -100000 and 100000 given to
        /// the Animation constructor.
        /// </summary>
        [Display(GroupName = nameof(Texts.CameraPositionEffectGroupName), Name = nameof(Texts.CameraPositionEffectXName), Description = nameof(Texts.CameraPositionEffectXDesc), Order = 200, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation X { get; } = new Animation(0, -100000, 100000, 0);
        [Display(GroupName = nameof(Texts.CameraPositionEffectGroupName), Name = nameof(Texts.CameraPositionEffectYName), Description = nameof(Texts.CameraPositionEffectYDesc), Order = 200, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation Y { get; } = new Animation(0, -100000, 100000, 0);
        [Display(GroupName = nameof(Texts.CameraPositionEffectGroupName), Name = nameof(Texts.CameraPositionEffectZName), Description = nameof(Texts.CameraPositionEffectZDesc), Order = 200, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation Z { get; } = new Animation(0, -100000, 100000, 0);
        /// <summary>
        /// Takes degrees, with a slider from -360 to 360.
        /// </summary>
        [Display(GroupName = nameof(Texts.CameraPositionEffectGroupName), Name = nameof(Texts.CameraPositionEffectRotationYName), Description = nameof(Texts.CameraPositionEffectRotationYDesc), Order = 200, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "°", -360, 360)]
        public Animation RotationY { get; } = new Animation(0, -100000, 100000, 0);
        [Display(GroupName = nameof(Texts.CameraPositionEffectGroupName), Name = nameof(Texts.CameraPositionEffectRotationXName), Description = nameof(Texts.CameraPositionEffectRotationXDesc), Order = 200, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "°", -360, 360)]
        public Animation RotationX { get; } = new Animation(0, -100000, 100000, 0);
        [Display(GroupName = nameof(Texts.CameraPositionEffectGroupName), Name = nameof(Texts.CameraPositionEffectRotationZName), Description = nameof(Texts.CameraPositionEffectRotationZDesc), Order = 200, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "°", -360, 360)]
        public Animation RotationZ { get; } = new Animation(0, -100000, 100000, 0);
    }
}
