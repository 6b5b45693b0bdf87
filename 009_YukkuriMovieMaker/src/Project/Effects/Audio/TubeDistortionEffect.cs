/*
 * Describes a tube-distortion audio effect whose settings split into five Animations (Strength,
 * input and output gain in dB, Q and Dist) and two fixed doubles, Rh and Rl. CreateAudioEffect
 * gives the player's processor of the same name this object and the clip duration. GetAnimatables
 * returns only the five Animations, so Rh and Rl stay one number each across the clip. The effect
 * takes part in wet/dry handling through IWetDryAudioEffect and produces no exo filter lines.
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
    [AudioEffect(nameof(Texts.TubeDistortionEffectName), [nameof(Texts.AudioEffectCategoryName)], [ "チューブディストーション", "tube distortion" ], true, ResourceType = typeof(Texts), IsAviUtlSupported = false)]
    internal class TubeDistortionEffect : AudioEffectBase, IWetDryAudioEffect
    {
        public override string Label => Texts.TubeDistortionEffectName ?? "";

        [Display(GroupName = nameof(Texts.TubeDistortionEffectName), Name = nameof(Texts.TubeDistortionEffectStrengthName), Description = nameof(Texts.TubeDistortionEffectStrengthDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F0", "%", 0, 100)]
        public Animation Strength { get; } = new Animation(100, 0, 100);

        /// <summary>
        /// Starts at +12 dB, with the slider over -20 to 20 dB and the Animation built with -60 and
        /// 60.
        /// </summary>
        [Display(GroupName = nameof(Texts.TubeDistortionEffectName), Name = nameof(Texts.TubeDistortionEffectInputGainName), Description = nameof(Texts.TubeDistortionEffectInputGainDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F0", "dB", -20, 20)]
        public Animation InputGain { get; } = new Animation(12, -60, 60);

        /// <summary>
        /// Starts at -12 dB, the mirror of InputGain's default, so the two default gains sum to 0
        /// dB.
        /// </summary>
        [Display(GroupName = nameof(Texts.TubeDistortionEffectName), Name = nameof(Texts.TubeDistortionEffectOutputGainName), Description = nameof(Texts.TubeDistortionEffectOutputGainDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F0", "dB", -20, 20)]
        public Animation OutputGain { get; } = new Animation(-12, -60, 60);

        /// <summary>
        /// Starts at 0.5 with the same construction arguments as the phaser's Q.
        /// </summary>
        [Display(GroupName = nameof(Texts.TubeDistortionEffectName), Name = nameof(Texts.TubeDistortionEffectQName), Description = nameof(Texts.TubeDistortionEffectQDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F2", "", 0, 10)]
        public Animation Q { get; } = new Animation(0.5, 0, 100000);

        /// <summary>
        /// Starts at 5, with a 0 to 10 slider and 60 as the Animation's last construction argument.
        /// </summary>
        [Display(GroupName = nameof(Texts.TubeDistortionEffectName), Name = nameof(Texts.TubeDistortionEffectDistName), Description = nameof(Texts.TubeDistortionEffectDistDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F0", "", 0, 10)]
        public Animation Dist { get; } = new Animation(5, 0, 60);

        /// <summary>
        /// Rh and Rl are plain fields changed through Set, declared with a Range of 0 to 1 and
        /// shown to three decimals. Their Display order of 300 places them after the Animations at
        /// 100.
        /// </summary>
        double rh = 0.995;
        [Display(GroupName = nameof(Texts.TubeDistortionEffectName), Name = nameof(Texts.TubeDistortionEffectRhName), Description = nameof(Texts.TubeDistortionEffectRhDesc), Order = 300, ResourceType = typeof(Texts))]
        [TextBoxSlider("F3", "", 0, 1)]
        [Range(0, 1)]
        [System.ComponentModel.DefaultValue(0.995)]
        public double Rh
        {
            get => rh;
            set => Set(ref rh, value);
        }

        /// <summary>
        /// Starts at 0.5, well below Rh's 0.995 default.
        /// </summary>
        double rl = 0.5;
        [Display(GroupName = nameof(Texts.TubeDistortionEffectName), Name = nameof(Texts.TubeDistortionEffectRlName), Description = nameof(Texts.TubeDistortionEffectRlDesc), Order = 300, ResourceType = typeof(Texts))]
        [TextBoxSlider("F3", "", 0, 1)]
        [Range(0, 1)]
        [System.ComponentModel.DefaultValue(0.5)]
        public double Rl
        {
            get => rl;
            set => Set(ref rl, value);
        }

        public override IAudioEffectProcessor CreateAudioEffect(TimeSpan duration) => new Player.Audio.Effects.TubeDistortionEffect(this, duration);

        public override IEnumerable<string> CreateExoAudioFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription) => [];

        /// <summary>
        /// Rh and Rl are left out because they are not Animations.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [
            Strength,
            InputGain,
            OutputGain,
            Q,
            Dist,
        ];
    }
}
