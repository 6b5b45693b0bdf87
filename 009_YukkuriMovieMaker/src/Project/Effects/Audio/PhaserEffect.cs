/*
 * Describes a phaser as a project-side audio effect. Five Animation properties hold its settings,
 * and CreateAudioEffect hands this whole object plus the clip duration to the player's processor
 * of the same name, which reads those settings from it. GetAnimatables lists the same five
 * Animations, and Display attributes group them in the editor under the phaser name.
 * CreateExoAudioFilters returns an empty sequence, so no exo filter lines are produced.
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
    /// <summary>
    /// Registers the effect in the audio effect category with Japanese and English search terms;
    /// IsAviUtlSupported is false, in line with the empty exo output below.
    /// </summary>
    [AudioEffect(nameof(Texts.PhaserEffectName), [nameof(Texts.AudioEffectCategoryName)], [ "フェイザー", "phaser" ], true, ResourceType = typeof(Texts), IsAviUtlSupported = false)]
    internal class PhaserEffect : AudioEffectBase, IWetDryAudioEffect
    {
        public override string Label => Texts.PhaserEffectName ?? "";

        /// <summary>
        /// Strength is the one percentage setting here; Robot, Tremolo and TubeDistortion in this
        /// folder also pair IWetDryAudioEffect with a Strength Animation.
        /// </summary>
        [Display(GroupName = nameof(Texts.PhaserEffectName), Name = nameof(Texts.PhaserEffectStrengthName), Description = nameof(Texts.PhaserEffectStrengthDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 100)]
        public Animation Strength { get; } = new Animation(100, 0, 100);


        /// <summary>
        /// The slider shows 0 to 10 Hz, narrower than the 0 and 192000 passed to the Animation; the
        /// two corner frequencies below follow the same split.
        /// </summary>
        [Display(GroupName = nameof(Texts.PhaserEffectName), Name = nameof(Texts.PhaserEffectLfoFrequencyName), Description = nameof(Texts.PhaserEffectLfoFrequencyDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F2", "Hz", 0, 10)]
        public Animation LfoFrequency { get; } = new Animation(1, 0, 192000);

        [Display(GroupName = nameof(Texts.PhaserEffectName), Name = nameof(Texts.PhaserEffectMinFrequencyName), Description = nameof(Texts.PhaserEffectMinFrequencyDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F0", "Hz", 0, 500)]
        public Animation MinFrequency { get; } = new Animation(300, 0, 192000);

        [Display(GroupName = nameof(Texts.PhaserEffectName), Name = nameof(Texts.PhaserEffectMaxFrequencyName), Description = nameof(Texts.PhaserEffectMaxFrequencyDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F0", "Hz", 0, 2000)]
        public Animation MaxFrequency { get; } = new Animation(3000, 0, 192000);

        [Display(GroupName = nameof(Texts.PhaserEffectName), Name = nameof(Texts.PhaserEffectQName), Description = nameof(Texts.PhaserEffectQDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F2", "", 0, 10)]
        public Animation Q { get; } = new Animation(0.5, 0, 100000);

        /// <summary>
        /// Passes this object rather than extracted numbers, together with the clip duration.
        /// </summary>
        public override IAudioEffectProcessor CreateAudioEffect(TimeSpan duration) => new Player.Audio.Effects.PhaserEffect(this, duration);

        public override IEnumerable<string> CreateExoAudioFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription) => [];

        protected override IEnumerable<IAnimatable> GetAnimatables() => [
            Strength,
            LfoFrequency,
            MinFrequency,
            MaxFrequency,
            Q,
        ];
    }
}
