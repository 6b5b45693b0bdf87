/*
 * Holds the settings for a distortion audio effect and builds its player-side processor from them.
 * A clipping mode chosen from a combo box sits beside three animated values: strength in percent,
 * and input and output gain in dB. CreateAudioEffect passes this object and the clip duration to
 * Player.Audio.Effects.DistortionEffect.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player;
using YukkuriMovieMaker.Player.Audio.Effects;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects.Audio
{
    [AudioEffect(nameof(Texts.DistortionEffectName), [nameof(Texts.AudioEffectCategoryName)], ["ディストーション", "distortion", "音割れ", "sound cracking"], true, ResourceType = typeof(Texts), IsAviUtlSupported = false)]
    internal class DistortionEffect : AudioEffectBase, IWetDryAudioEffect
    {
        /// <summary>
        /// Backing field for Mode. Its initializer must agree with the DefaultValue attribute on
        /// Mode, and both are SoftClipping.
        /// </summary>
        private DistortionMode mode = DistortionMode.SoftClipping;

        public override string Label => Texts.DistortionEffectName;

        [Display(GroupName = nameof(Texts.DistortionEffectName), Name = nameof(Texts.DistortionEffectModeName), Description = nameof(Texts.DistortionEffectModeDesc), Order = 100, ResourceType = typeof(Texts))]
        [EnumComboBox]
        [DefaultValue(DistortionMode.SoftClipping)]
        public DistortionMode Mode { get => mode; set => Set(ref mode, value); }

        [Display(GroupName = nameof(Texts.DistortionEffectName), Name = nameof(Texts.DistortionEffectStrengthName), Description = nameof(Texts.DistortionEffectStrengthDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F0", "%", 0, 100)]
        public Animation Strength { get; } = new(100, 0, 100);

        /// <summary>
        /// The defaults of +12 dB in and −12 dB out are equal and opposite, so the two gains
        /// together add 12 − 12 = 0 dB. Both may range from −60 to 60 dB, though the slider shows
        /// −20 to 20.
        /// </summary>
        [Display(GroupName = nameof(Texts.DistortionEffectName), Name = nameof(Texts.DistortionEffectInputGainName), Description = nameof(Texts.DistortionEffectInputGainDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F0", "dB", -20, 20)]
        public Animation InputGain { get; } = new(12, -60, 60);

        [Display(GroupName = nameof(Texts.DistortionEffectName), Name = nameof(Texts.DistortionEffectOutputGainName), Description = nameof(Texts.DistortionEffectOutputGainDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F0", "dB", -20, 20)]
        public Animation OutputGain { get; } = new(-12, -60, 60);

        public override IAudioEffectProcessor CreateAudioEffect(TimeSpan duration)
        {
            return new Player.Audio.Effects.DistortionEffect(this,duration);
        }
        public override IEnumerable<string> CreateExoAudioFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            return [];
        }

        /// <summary>
        /// Mode is a plain enum property, not an Animation, so it is left out of this list. Only
        /// Strength, InputGain and OutputGain are animatable.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [Strength, InputGain, OutputGain];
    }
}
