/*
 * Defines a video effect that zooms an item to fit. It holds the zoom mode, the axes to act on,
 * two animated margins and a rotation toggle. It hands itself to a player-side processor, which
 * reads these settings while rendering. The same settings also build a display label and one exo
 * filter block for export. In that block the mode and target flags become 0/1 script parameters.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    [VideoEffect(nameof(Texts.AutomaticZoomEffectName), ["YMM4Key_EffectCategoryDrawingName"], ["Zoom"], ResourceType = typeof(Texts))]
    class AutomaticZoomEffect : VideoEffectBase
    {
        [Display(GroupName = nameof(Texts.AutomaticZoomGroupName), Name = nameof(Texts.AutomaticZoomEffectAutomaticZoomModeName), Description = nameof(Texts.AutomaticZoomEffectAutomaticZoomModeDesc), Order = 990, ResourceType = typeof(Texts))]
        [EnumComboBox]
        public AutomaticZoomMode AutomaticZoomMode
        {
            get => automaticZoomMode;
            // Label's text is built from this mode, so nameof(Label) is passed to Set along with
            // the new value.
            set => Set(ref automaticZoomMode, value, nameof(Label));
        }
        private AutomaticZoomMode automaticZoomMode = AutomaticZoomMode.DownOnly;

        [Display(GroupName = nameof(Texts.AutomaticZoomGroupName), Name = nameof(Texts.AutomaticZoomEffectAutomaticZoomTargetName), Description = nameof(Texts.AutomaticZoomEffectAutomaticZoomTargetDesc), Order = 990, ResourceType = typeof(Texts))]
        [EnumComboBox]
        public AutomaticZoomTarget AutomaticZoomTarget
        {
            get => automaticZoomTarget;
            set => Set(ref automaticZoomTarget, value);
        }
        private AutomaticZoomTarget automaticZoomTarget = AutomaticZoomTarget.WidthHeight;

        [Display(GroupName = nameof(Texts.AutomaticZoomGroupName), Name = nameof(Texts.AutomaticZoomEffectAutomaticZoomMarginTopName), Description = nameof(Texts.AutomaticZoomEffectAutomaticZoomMarginTopDesc), Order = 990, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -100, 100)]
        public Animation AutomaticZoomMarginTop { get; } = new Animation(0, -100000, 100000);

        [Display(GroupName = nameof(Texts.AutomaticZoomGroupName), Name = nameof(Texts.AutomaticZoomEffectAutomaticZoomMarginLeftName), Description = nameof(Texts.AutomaticZoomEffectAutomaticZoomMarginLeftDesc), Order = 990, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -100, 100)]
        public Animation AutomaticZoomMarginLeft { get; } = new Animation(0, -100000, 100000);

        private bool ignoreRotation;
        [Display(GroupName = nameof(Texts.AutomaticZoomGroupName), Name = nameof(Texts.AutomaticZoomEffectIgnoreRotationName), Description = nameof(Texts.AutomaticZoomEffectIgnoreRotationDesc), Order = 990, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IgnoreRotation
        {
            get => ignoreRotation;
            set => Set(ref ignoreRotation, value);
        }

        public override string Label
        {
            get
            {
                // Only the three listed modes have label text. Any other value, such as an
                // undefined cast integer, throws NotImplementedException with that value in its
                // message.
                var label = AutomaticZoomMode switch
                {
                    AutomaticZoomMode.UpDown => Texts.AutomaticZoomInAndOut,
                    AutomaticZoomMode.UpOnly => Texts.AutomaticZoomIn,
                    AutomaticZoomMode.DownOnly => Texts.AutomaticZoomOut,
                    _ => throw new NotImplementedException(string.Format(Texts.XXXIsNotImplementedExceptionMessage, AutomaticZoomMode))
                };
                // Both margins are sampled with the fixed arguments (0, 1, 30) rather than the
                // current frame. F0 then rounds them, so a top margin of 12.6 reads as 13px.
                label += $" {Texts.AutomaticZoomTopBottom}{AutomaticZoomMarginTop.GetValue(0, 1, 30):F0}px, {Texts.AutomaticZoomLeftRight}{AutomaticZoomMarginLeft.GetValue(0, 1, 30):F0}px";
                return label;
            }
        }

        /// <summary>
        /// Only the two margins are animatable. The mode, the target and the rotation toggle are
        /// plain values.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [AutomaticZoomMarginTop, AutomaticZoomMarginLeft];

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            // The processor is given this effect instance along with the devices, and takes its
            // settings from it.
            return new YukkuriMovieMaker.Player.Video.Effects.AutomaticZoomEffect(devices, this);
        }

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            // The export frame rate is passed to every ToExoString call together with
            // keyFrameIndex.
            var fps = exoOutputDescription.VideoInfo.FPS;
            // _disable is the inverse of IsEnabled, so an enabled effect writes 0. track0 and
            // track1 carry the top and left margins with two decimals, and check0 holds
            // IgnoreRotation as 0 or 1. Each param flag is 1 when HasFlag finds every bit of the
            // named value in the current setting. A combined value therefore writes 1 for both
            // parts only if its bits include both; for example, a target with the HeightOnly and
            // WidthOnly bits gives vertical=1 and horizontal=1.
            yield return $"_name=アニメーション効果\r\n" +
                $"_disable={(IsEnabled ? 0 : 1)}\r\n" +
                $"track0={AutomaticZoomMarginTop.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"track1={AutomaticZoomMarginLeft.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"check0={IgnoreRotation switch { false => 0, true => 1 }}\r\n" +
                $"name=画面内に収まるように拡大縮小@YMM4\r\n" +
                $"param=" +
                $"local vertical={(AutomaticZoomTarget.HasFlag(AutomaticZoomTarget.HeightOnly) ? 1 : 0)};" +
                $"local horizontal={(AutomaticZoomTarget.HasFlag(AutomaticZoomTarget.WidthOnly) ? 1 : 0)};" +
                $"local zoomUp={(AutomaticZoomMode.HasFlag(AutomaticZoomMode.UpOnly) ? 1 : 0)};" +
                $"local zoomDown={(AutomaticZoomMode.HasFlag(AutomaticZoomMode.DownOnly) ? 1 : 0)};" +
                $"\r\n";
        }
    }
}
