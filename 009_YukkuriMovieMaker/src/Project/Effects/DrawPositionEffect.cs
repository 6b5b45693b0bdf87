/*
 * Defines a video effect that offsets drawing position by three animated values, X, Y and Z, in
 * pixels. Each value is an Animation clamped to -100000..100000, while the editor slider spans
 * -500..500. Rendering is delegated to a player-side processor of the same name that receives this
 * object. Exo export writes the three values as a coordinate filter.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    [VideoEffect("DrawPositionEffectName", ["YMM4Key_EffectCategoryDrawingName"], ["X", "Y", "Z"], ResourceType = typeof(Texts))]
    internal class DrawPositionEffect : VideoEffectBase
    {
        /// <summary>
        /// The label evaluates each axis with GetValue(0, 1, 30) and formats it with F0, so an X of
        /// 12.6 shows as X13px.
        /// </summary>
        public override string Label => $"{Texts.DrawPositionEffectName} X{X.GetValue(0, 1, 30):F0}px, Y{Y.GetValue(0, 1, 30):F0}px, Z{Z.GetValue(0, 1, 30):F0}px";

        [Display(GroupName = nameof(Texts.DrawGroupName), Name = nameof(Texts.DrawPositionEffectXName), Description = nameof(Texts.DrawPositionEffectXDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation X { get; } = new Animation(0, -100000, 100000);

        [Display(GroupName = nameof(Texts.DrawGroupName), Name = nameof(Texts.DrawPositionEffectYName), Description = nameof(Texts.DrawPositionEffectYDesc), Order = 110, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation Y { get; } = new Animation(0, -100000, 100000);

        [Display(GroupName = nameof(Texts.DrawGroupName), Name = nameof(Texts.DrawPositionEffectZName), Description = nameof(Texts.DrawPositionEffectZDesc), Order = 110, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation Z { get; } = new Animation(0, -100000, 100000);

        /// <summary>
        /// Emits one section. Each axis goes through ToExoString with the current key frame index,
        /// one decimal place and the export fps, so keyframed values are written in exo form rather
        /// than as a single number.
        /// </summary>
        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            var fps = exoOutputDescription.VideoInfo.FPS;
            yield return
                $"_name=座標\r\n" +
                $"_disable={(IsEnabled ? 0 : 1)}\r\n" +
                $"X={X.ToExoString(keyFrameIndex, "F1", fps)}\r\n" +
                $"Y={Y.ToExoString(keyFrameIndex, "F1", fps)}\r\n" +
                $"Z={Z.ToExoString(keyFrameIndex, "F1", fps)}\r\n";
        }

        public override Player.Video.IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Effects.DrawPositionEffect(devices, this);
        }

        /// <summary>
        /// Lists all three axes so they are handled as this effect's animatables.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [X, Y, Z];
    }
}
