/*
 * Configures a robot-voice audio effect from two fixed settings and one animated wet/dry Strength.
 * It hands the whole object, with the clip duration, to the player's processor of the same name.
 * FftSize and HopSize are plain values with Range limits and defaults, so only Strength appears in
 * GetAnimatables, and no exo filter lines are produced.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Audio.Effects;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects.Audio
{
    [AudioEffect(nameof(Texts.RobotEffectName), [nameof(Texts.AudioEffectCategoryName)], [ "ロボット化", "robotize" ], true, ResourceType = typeof(Texts), IsAviUtlSupported = false)]
    internal class RobotEffect : AudioEffectBase, IWetDryAudioEffect
    {
        public override string Label => Texts.RobotEffectName ?? "";

        /// <summary>
        /// An int limited to 8 through 12 with a default of 10; the slider shows it with no
        /// decimals and no unit.
        /// </summary>
        [Display(GroupName = nameof(Texts.RobotEffectName), Name = nameof(Texts.RobotEffectFftSizeName), Description = nameof(Texts.RobotEffectFftSizeDesc), Order = 300, ResourceType = typeof(Texts))]
        [TextBoxSlider("F0", "", 8, 12)]
        [Range(8, 12)]
        [System.ComponentModel.DefaultValue(10d)]
        public int FftSize
        {
            get => fftSize;
            set => Set(ref fftSize, value);
        }
        int fftSize = 10;

        /// <summary>
        /// Given as a percentage from 0 to 100; the field starts at 0, matching the declared
        /// default.
        /// </summary>
        [Display(GroupName = nameof(Texts.RobotEffectName), Name = nameof(Texts.RobotEffectHopSizeName), Description = nameof(Texts.RobotEffectHopSizeDesc), Order = 300, ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "%", 0, 100)]
        [Range(0, 100)]
        [System.ComponentModel.DefaultValue(0d)]
        public double HopSize
        {
            get => hopSize;
            set => Set(ref hopSize, value);
        }
        double hopSize;

        /// <summary>
        /// Ordered at 105, ahead of the two settings at 300, and labelled with the shared wet/dry
        /// strength texts rather than robot-specific ones.
        /// </summary>
        [Display(GroupName = nameof(Texts.RobotEffectName), Name = nameof(Texts.WetDryFilterStrengthName), Description = nameof(Texts.WetDryFilterStrengthDesc), Order = 105, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 100)]
        public Animation Strength { get; } = new Animation(100, 0, 100);

        public override IAudioEffectProcessor CreateAudioEffect(TimeSpan duration) => new Player.Audio.Effects.RobotEffect(this, duration);

        public override IEnumerable<string> CreateExoAudioFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription) => [];

        protected override IEnumerable<IAnimatable> GetAnimatables() => [
            Strength,
        ];
    }
}
