/*
 * Declares a per-channel linear colour transfer with a slope and a y-intercept for each of red,
 * green, blue and alpha, eight Animation values in all. CreateVideoEffect passes this instance to
 * the player-side LinearTransferEffect, and GetAnimatables lists all eight. CreateExoVideoFilters
 * still writes the values as two exo blocks of four tracks each, red and green in the first and
 * blue and alpha in the second, even though the attribute sets IsAviUtlSupported to false.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;
using VideoEffects = YukkuriMovieMaker.Player.Video.Effects;

namespace YukkuriMovieMaker.Project.Effects
{
#pragma warning disable CA1822

    [VideoEffect(nameof(Texts.LinearTransferEffectName), [VideoEffectCategories.Filtering], ["線形色変換", "linear transfer"], IsAviUtlSupported = false)]
    public class LinearTransferEffect : VideoEffectBase
    {
        /// <summary>
        /// Texts.LinearTransferEffectName is a resource lookup, and the ?? turns a null result into
        /// an empty string, so Label itself never returns null.
        /// </summary>
        public override string Label => Texts.LinearTransferEffectName ?? "";

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new VideoEffects.LinearTransferEffect(devices, this);
        }

        /// <summary>
        /// Every slider here is labelled in % and spans -100 to 100, while each Animation is built
        /// with -100000 and 100000. Slopes start at 100 and intercepts at 0.
        /// </summary>
        [Display(GroupName = nameof(Texts.LinearTransferEffectName), Name = nameof(Texts.LinearTransferEffectRedYInterceptName),
            Description = nameof(Texts.LinearTransferEffectRedYInterceptDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", -100, 100)]
        public Animation RedYIntercept { get; } = new Animation(0, -100000, 100000);
        [Display(GroupName = nameof(Texts.LinearTransferEffectName), Name = nameof(Texts.LinearTransferEffectRedSlopeName),
            Description = nameof(Texts.LinearTransferEffectRedSlopeDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", -100, 100)]
        public Animation RedSlope { get; } = new Animation(100, -100000, 100000);
        [Display(GroupName = nameof(Texts.LinearTransferEffectName), Name = nameof(Texts.LinearTransferEffectGreenYInterceptName),
            Description = nameof(Texts.LinearTransferEffectGreenYInterceptDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", -100, 100)]
        public Animation GreenYIntercept { get; } = new Animation(0, -100000, 100000);
        [Display(GroupName = nameof(Texts.LinearTransferEffectName), Name = nameof(Texts.LinearTransferEffectGreenSlopeName),
            Description = nameof(Texts.LinearTransferEffectGreenSlopeDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", -100, 100)]
        public Animation GreenSlope { get; } = new Animation(100, -100000, 100000);
        [Display(GroupName = nameof(Texts.LinearTransferEffectName), Name = nameof(Texts.LinearTransferEffectBlueYInterceptName),
            Description = nameof(Texts.LinearTransferEffectBlueYInterceptDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", -100, 100)]
        public Animation BlueYIntercept { get; } = new Animation(0, -100000, 100000);
        [Display(GroupName = nameof(Texts.LinearTransferEffectName), Name = nameof(Texts.LinearTransferEffectBlueSlopeName),
            Description = nameof(Texts.LinearTransferEffectBlueSlopeDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", -100, 100)]
        public Animation BlueSlope { get; } = new Animation(100, -100000, 100000);
        [Display(GroupName = nameof(Texts.LinearTransferEffectName), Name = nameof(Texts.LinearTransferEffectAlphaYInterceptName),
            Description = nameof(Texts.LinearTransferEffectAlphaYInterceptDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", -100, 100)]
        public Animation AlphaYIntercept { get; } = new Animation(0, -100000, 100000);
        [Display(GroupName = nameof(Texts.LinearTransferEffectName), Name = nameof(Texts.LinearTransferEffectAlphaSlopeName),
            Description = nameof(Texts.LinearTransferEffectAlphaSlopeDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", -100, 100)]
        public Animation AlphaSlope { get; } = new Animation(100, -100000, 100000);

        /// <summary>
        /// Lists the eight values pairwise by channel, intercept before slope, as they are
        /// declared. The exo output below uses the opposite order within each pair.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [
            RedYIntercept ,
            RedSlope ,
            GreenYIntercept ,
            GreenSlope ,
            BlueYIntercept ,
            BlueSlope ,
            AlphaYIntercept ,
            AlphaSlope ,
        ];

        /// <summary>
        /// Each block carries four tracks because it holds two channels with two values each. The
        /// frame rate from the output description goes to every ToExoString call with the F2
        /// format.
        /// </summary>
        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            int frame = exoOutputDescription.VideoInfo.FPS;
            // In each channel pair the slope takes the even track and the intercept the next odd
            // one: here RedSlope is track0, RedYIntercept track1, GreenSlope track2 and
            // GreenYIntercept track3.
            yield return $"_name=アニメーション効果\r\n" +
                $"_disable={(IsEnabled ? 0 : 1)}\r\n" +
                $"track0={RedSlope.ToExoString(keyFrameIndex, "F2", frame)}\r\n" +
                $"track1={RedYIntercept.ToExoString(keyFrameIndex, "F2", frame)}\r\n" +
                $"track2={GreenSlope.ToExoString(keyFrameIndex, "F2", frame)}\r\n" +
                $"track3={GreenYIntercept.ToExoString(keyFrameIndex, "F2", frame)}\r\n" +
                $"name=線形色変換RG@YMM4-未実装\r\n" +
                $"param=\r\n";
            // Same layout for blue and alpha: BlueSlope track0, BlueYIntercept track1, AlphaSlope
            // track2, AlphaYIntercept track3. Both blocks write the same _disable flag, 0 when
            // enabled and 1 otherwise, so they are switched on and off together.
            yield return $"_name=アニメーション効果\r\n" +
                $"_disable={(IsEnabled ? 0 : 1)}\r\n" +
                $"track0={BlueSlope.ToExoString(keyFrameIndex, "F2", frame)}\r\n" +
                $"track1={BlueYIntercept.ToExoString(keyFrameIndex, "F2", frame)}\r\n" +
                $"track2={AlphaSlope.ToExoString(keyFrameIndex, "F2", frame)}\r\n" +
                $"track3={AlphaYIntercept.ToExoString(keyFrameIndex, "F2", frame)}\r\n" +
                $"name=線形色変換BA@YMM4-未実装\r\n" +
                $"param=\r\n";
        }
    }
}
