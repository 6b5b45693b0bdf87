/*
 * Defines the volume audio effect: one animated percentage, edited on a 0 to 100 slider with one
 * decimal. The audio processing is created in the player namespace.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Audio.Effects;
using YukkuriMovieMaker.Plugin.Effects;

namespace YukkuriMovieMaker.Project.Effects.Audio
{
    [AudioEffect("VolumeEffectName", ["AudioEffectCategoryBasicName"], ["音量", "Volume"], true, IsAviUtlSupported = false, ResourceType = typeof(Resources.Localization.Texts))]
    class VolumeEffect : AudioEffectBase
    {
        /// <summary>
        /// The label embeds the current volume, read through Volume.GetValue(0, 1, 30), followed by
        /// a percent sign.
        /// </summary>
        public override string Label => $"{Resources.Localization.Texts.VolumeEffectName} {Volume.GetValue(0, 1, 30)}%";
        /// <summary>
        /// Unlike the vibrato and wah-wah settings, this property sits in the general audio group
        /// at order 105.
        /// </summary>
        [Display(GroupName = nameof(Resources.Localization.Texts.AudioGroupName), Name = nameof(Resources.Localization.Texts.AudioItemVolumeName), Description = nameof(Resources.Localization.Texts.AudioItemVolumeDesc), Order = 105, ResourceType = typeof(Resources.Localization.Texts))]
        [AnimationSlider("F1", "%", 0, 100)]
        public Animation Volume { get; } = new Animation(100, 0, 10000);

        public override IAudioEffectProcessor CreateAudioEffect(TimeSpan duration)
        {
            return new Player.Audio.Effects.VolumeEffect(this, duration);
        }

        /// <summary>
        /// Produces no exo filters, so volume is not exported to AviUtl.
        /// </summary>
        public override IEnumerable<string> CreateExoAudioFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            return [];
        }

        protected override IEnumerable<IAnimatable> GetAnimatables()
            => [Volume];
    }
}
