/*
 * Declares the settings of a jump animation effect: seven animated values split into the jump
 * itself, the landing and a move-to offset. The same values feed two outputs. CreateVideoEffect
 * hands this instance to the player-side processor of the same name. CreateExoVideoFilters writes
 * the values as three consecutive exo filter blocks, and GetAnimatables lists all seven Animation
 * properties.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Resources.Localization;
using VideoEffects = YukkuriMovieMaker.Player.Video.Effects;

namespace YukkuriMovieMaker.Project.Effects
{
#pragma warning disable CA1822
    [VideoEffect(nameof(Texts.JumpEffectName), [VideoEffectCategories.Animation], ["jump", "ジャンプ"], true)]
    class JumpEffect : VideoEffectBase
    {
        public override string Label => Texts.JumpEffectName;

        /// <summary>
        /// Yields three blocks in a fixed order: two settings blocks, then a drawing block with no
        /// tracks. The output's FPS goes to every ToExoString call along with the key frame index
        /// and the F2 format. Each block's _disable is 0 while the effect is enabled and 1
        /// otherwise, so all three are switched together.
        /// </summary>
        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            int frame = exoOutputDescription.VideoInfo.FPS;
            // The first settings block maps JumpHeight, Stretch and Period to track0, track1 and
            // track2. Moving a property to another index or block changes which track of which
            // named entry it lands in.
            yield return $"_name=アニメーション効果\r\n" +
                $"_disable={(IsEnabled ? 0 : 1)}\r\n" +
                $"track0={JumpHeight.ToExoString(keyFrameIndex, "F2", frame)}\r\n" +
                $"track1={Stretch.ToExoString(keyFrameIndex, "F2", frame)}\r\n" +
                $"track2={Period.ToExoString(keyFrameIndex, "F2", frame)}\r\n" +
                $"name=跳ねる（設定1）@YMM4\r\n" +
                $"param=\r\n";
            // The second settings block carries four values, the two landing values and the X, Y
            // offset, so it goes up to track3 where the first block stops at track2.
            yield return $"_name=アニメーション効果\r\n" +
                $"_disable={(IsEnabled ? 0 : 1)}\r\n" +
                $"track0={Distortion.ToExoString(keyFrameIndex, "F2", frame)}\r\n" +
                $"track1={Interval.ToExoString(keyFrameIndex, "F2", frame)}\r\n" +
                $"track2={X.ToExoString(keyFrameIndex, "F2", frame)}\r\n" +
                $"track3={Y.ToExoString(keyFrameIndex, "F2", frame)}\r\n" +
                $"name=跳ねる（設定2）@YMM4\r\n" +
                $"param=\r\n";
            // The drawing block carries only the enable flag and the entry name, with no track
            // values.
            yield return $"_name=アニメーション効果\r\n" +
                $"_disable={(IsEnabled ? 0 : 1)}\r\n" +
                $"name=跳ねる（描画）@YMM4\r\n" +
                $"param=\r\n";
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new VideoEffects.JumpEffect(devices, this);
        }

        /// <summary>
        /// Each Animation property declared below appears here, in declaration order.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [JumpHeight, Stretch, Period, Distortion, Interval, X, Y];

        [Display(GroupName = nameof(Texts.JumpGroupName), Name = nameof(Texts.JumpEffectJumpHeightName), Description = nameof(Texts.JumpEffectJumpHeightDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", 0, 500)]
        public Animation JumpHeight { get; } = new Animation(100, 0, 100000);

        [Display(GroupName = nameof(Texts.JumpGroupName), Name = nameof(Texts.JumpEffectStretchName), Description = nameof(Texts.JumpEffectStretchDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 30)]
        public Animation Stretch { get; } = new Animation(25, 0, 100000);

        [Display(GroupName = nameof(Texts.JumpGroupName), Name = nameof(Texts.JumpEffectPeriodName), Description = nameof(Texts.JumpEffectPeriodDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F2", "SecUnit", 0, 1, ResourceType = typeof(Texts))]
        public Animation Period { get; } = new Animation(0.5, 0, 100000);



        /// <summary>
        /// Distortion's Animation is built with 100 as its last argument, where the other
        /// non-negative jump values use 100000.
        /// </summary>
        [Display(GroupName = nameof(Texts.LandingGroupName), Name = nameof(Texts.JumpEffectDistortionName), Description = nameof(Texts.JumpEffectDistortionDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 30)]
        public Animation Distortion { get; } = new Animation(25, 0, 100);

        [Display(GroupName = nameof(Texts.LandingGroupName), Name = nameof(Texts.JumpEffectIntervalName), Description = nameof(Texts.JumpEffectIntervalDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F2", "SecUnit", 0, 1, ResourceType = typeof(Texts))]
        public Animation Interval { get; } = new Animation(0.3, 0, 100000);



        /// <summary>
        /// X and Y are the only jump values built with -100000 as a bound argument, matching
        /// sliders that run from -500 to 500 px.
        /// </summary>
        [Display(GroupName = nameof(Texts.MoveToGroupName), Name = nameof(Texts.JumpEffectXName), Description = nameof(Texts.JumpEffectXDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation X { get; } = new Animation(0, -100000, 100000);

        [Display(GroupName = nameof(Texts.MoveToGroupName), Name = nameof(Texts.JumpEffectYName), Description = nameof(Texts.JumpEffectYDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation Y { get; } = new Animation(0, -100000, 100000);
    }
}
