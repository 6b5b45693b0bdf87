/*
 * Stores an animatable opacity percentage and a flag that ignores the target item's own
 * transparency. Label shows both and refreshes when the flag changes. The exo export writes one
 * animation-effect block carrying the opacity track and the flag. Rendering is done by the
 * player-side OpacityEffect, which receives this object.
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
    [VideoEffect("OpacityEffectName", [ "YMM4Key_EffectCategoryDrawingName" ], [ "Opacity", "Alpha" ], ResourceType = typeof(Texts))]
    class OpacityEffect : VideoEffectBase
    {
        public override string Label
        {
            get
            {
                // Opacity is sampled with the fixed arguments 0, 1, 30, so the label shows one
                // value regardless of keyframes.
                var opacity = Opacity.GetValue(0, 1, 30);
                // The flag's name appears in full-width parentheses only when IsAbsolute is set,
                // and the percentage has no decimals. For example, 37.6 with IsAbsolute on becomes
                // the name, the bracketed flag name, then " 38%".
                return $"{Texts.OpacityEffectName}{(IsAbsolute ? "（" + Texts.OpacityEffectIsAbsoluteName + "）" : "")} {opacity:F0}%";
            }
        }

        /// <summary>
        /// ターゲットレイヤー（対象のアイテムの透明度）を無視して不透明度を設定するか
        /// </summary>
        bool isAbsolute;
        [Display(Order = 110, GroupName = nameof(Texts.OpacityGroupName), Name = nameof(Texts.OpacityEffectIsAbsoluteName), Description = nameof(Texts.OpacityEffectIsAbsoluteDesc), ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsAbsolute
        {
            get => isAbsolute;
            // nameof(Label) is passed to Set because the label text includes this flag.
            set => Set(ref isAbsolute, value, nameof(Label));
        }

        [Display(Order = 100, GroupName = nameof(Texts.OpacityGroupName), Name = nameof(Texts.OpacityEffectOpacityName), Description = nameof(Texts.OpacityEffectOpacityDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 100)]
        public Animation Opacity { get; } = new(100, 0, 100);

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            var fps = exoOutputDescription.VideoInfo.FPS;
            // _disable is the inverse of IsEnabled. track0 carries the opacity animation with two
            // decimals, and the flag is written as 0 or 1 in param.
            yield return $"_name=アニメーション効果\r\n" +
                $"_disable={(IsEnabled ? 0 : 1)}\r\n" +
                $"track0={Opacity.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"name=不透明度@YMM4-2\r\n" +
                $"param=" +
                $"local isAbsolute={(IsAbsolute ? 1 : 0)};" +
                $"\r\n";
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Effects.OpacityEffect(devices, this);
        }

        protected override IEnumerable<IAnimatable> GetAnimatables() => [Opacity];
    }
}
