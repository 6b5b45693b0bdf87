/*
 * Defines a camera video effect that holds a mode choice and an animated field-of-view angle in
 * degrees. The label combines the angle at the first frame with the localized mode name. Rendering
 * is done by a processor that CreateVideoEffect builds from this instance, and the exo export
 * yields nothing.
 */
#nullable enable

using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.Resources.Localization;
using System.Collections.Generic;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.Player.Video.Effects;
using System.ComponentModel.DataAnnotations;

namespace YukkuriMovieMaker.Project.Effects
{
    [VideoEffect("CameraFovEffectName", ["YMM4Key_EffectCategoryCameraName"], ["カメラ", "camera", "視野角", "FOV"], ResourceType = typeof(Texts), IsAviUtlSupported = false)]
    class CameraFovEffect : VideoEffectBase
    {
        /// <summary>
        /// Shared starting angle for Fov; it is internal so other code in the assembly can use the
        /// same default.
        /// </summary>
        internal const double DefaultFovDegrees = 56.7380926;

        /// <summary>
        /// GetValue(0, 1, 30) samples frame 0 of a one-frame span, so the label shows the starting
        /// angle, not the current one. For example, the default prints as 56.7° followed by the
        /// mode name.
        /// </summary>
        public override string Label => $"{Texts.CameraFovEffectName} {Fov.GetValue(0, 1, 30):F1}° {(Mode == CameraFovMode.FixedCamera ? Texts.CameraFovModeFixedCameraName : Texts.CameraFovModePerspectiveName)}";

        [Display(GroupName = nameof(Texts.CameraFovEffectGroupName),
                 Name = nameof(Texts.CameraFovEffectModeName),
                 Description = nameof(Texts.CameraFovEffectModeDesc),
                 ResourceType = typeof(Texts),
                 Order = 190
             )]
        [EnumComboBox]
        public CameraFovMode Mode
        {
            get => mode;
            // Passing nameof(Label) as well raises a change for Label, whose text depends on Mode,
            // so views showing it refresh.
            set => Set(ref mode, value, nameof(Mode), nameof(Label));
        }
        /// <summary>
        /// Until set, the mode is the enum's zero value.
        /// </summary>
        CameraFovMode mode;

        [Display(GroupName = nameof(Texts.CameraFovEffectGroupName),
                 Name = nameof(Texts.CameraFovEffectFovName),
                 Description = nameof(Texts.CameraFovEffectFovDesc),
                 ResourceType = typeof(Texts),
                 Order = 200
             )]
        [AnimationSlider("F1", "°", 0, 179)]
        public Animation Fov { get; } = new Animation(DefaultFovDegrees, 0, 179.9);

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Effects.CameraFovEffect(this);
        }

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            return [];
        }

        protected override IEnumerable<IAnimatable> GetAnimatables()
            => [Fov];
    }
}
