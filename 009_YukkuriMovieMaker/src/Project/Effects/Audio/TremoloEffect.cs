/*
 * Describes a tremolo as four Animation settings (Strength, Frequency, Depth and Index) that the
 * player's processor of the same name reads from this object along with the clip duration. All
 * four are returned by GetAnimatables. The class takes part in wet/dry handling through
 * IWetDryAudioEffect and produces no exo filter lines.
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
    [AudioEffect(nameof(Texts.TremoloEffectName), [nameof(Texts.AudioEffectCategoryName)], [ "トレモロ", "tremolo" ], true, ResourceType = typeof(Texts), IsAviUtlSupported = false)]
    internal class TremoloEffect : AudioEffectBase, IWetDryAudioEffect
    {
        public override string Label => Texts.TremoloEffectName ?? "";

        [Display(GroupName = nameof(Texts.TremoloEffectName), Name = nameof(Texts.TremoloEffectStrengthName), Description = nameof(Texts.TremoloEffectStrengthDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 100)]
        public Animation Strength { get; } = new Animation(100, 0, 100);

        /// <summary>
        /// Starts at 10 Hz; the slider spans 0 to 20 Hz while the Animation is built with 0 and
        /// 192000 as its last two arguments.
        /// </summary>
        [Display(GroupName = nameof(Texts.TremoloEffectName), Name = nameof(Texts.TremoloEffectFrequencyName), Description = nameof(Texts.TremoloEffectFrequencyDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F2", "Hz", 0, 20)]
        public Animation Frequency { get; } = new Animation(10, 0, 192000);

        /// <summary>
        /// A percentage starting at 50, shown without decimals.
        /// </summary>
        [Display(GroupName = nameof(Texts.TremoloEffectName), Name = nameof(Texts.TremoloEffectDepthName), Description = nameof(Texts.TremoloEffectDepthDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F0", "%", 0, 100)]
        public Animation Depth { get; } = new Animation(50, 0, 100);

        /// <summary>
        /// Unitless and starting at 0.5; the slider covers 0 to 1 while the Animation is built with
        /// 0 and 10.
        /// </summary>
        [Display(GroupName = nameof(Texts.TremoloEffectName), Name = nameof(Texts.TremoloEffectIndexName), Description = nameof(Texts.TremoloEffectIndexDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F2", "", 0, 1)]
        public Animation Index { get; } = new Animation(0.5, 0, 10);

        public override IAudioEffectProcessor CreateAudioEffect(TimeSpan duration) => new Player.Audio.Effects.TremoloEffect(this, duration);

        public override IEnumerable<string> CreateExoAudioFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription) => [];

        protected override IEnumerable<IAnimatable> GetAnimatables() => [
            Strength,
            Frequency,
            Depth,
            Index,
        ];
    }
}
