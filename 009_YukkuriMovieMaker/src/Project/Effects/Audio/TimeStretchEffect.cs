/*
 * Sets a playback rate in percent together with a time-stretch algorithm choice. Unlike
 * PlaybackRateEffect, it passes the whole object to the player's processor, so the algorithm
 * travels with the rate. Both values are plain properties, so GetAnimatables is empty, and Label
 * shows the rounded rate, e.g. 33.3 as 33%.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Audio.Effects;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects.Audio
{
    [AudioEffect(nameof(Texts.TimeStretchEffectName), [nameof(Texts.AudioEffectCategoryName)], ["倍速", "再生速度", "再生レート", "再生倍率", "タイムストレッチ", "time stretch", "playback rate", "playback speed", "pitch", "音程" ], true, ResourceType = typeof(Texts), IsAviUtlSupported = false)]
    internal class TimeStretchEffect : AudioEffectBase
    {
        public override string Label => $"{Texts.TimeStretchEffectName} {Rate:F0}%";

        /// <summary>
        /// Uses the same enum as PitchEffect.Algorithm, shown as a combo box of its values.
        /// </summary>
        TimeStretchAlgorithm algorithm;
        [Display(GroupName = nameof(Texts.TimeStretchEffectName), Name = nameof(Texts.TimeStretchAlgorithm), Description = nameof(Texts.TimeStretchAlgorithm), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public TimeStretchAlgorithm Algorithm
        {
            get => algorithm;
            set => Set(ref algorithm, value);
        }

        /// <summary>
        /// The Range is 10 to 10000 percent, while the slider covers only 10 to 100, so faster
        /// rates must be typed in.
        /// </summary>
        double rate = 100;
        [Display(GroupName = nameof(Texts.TimeStretchEffectName), Name = nameof(Texts.TimeStretchEffectPlaybackRateName), Description = nameof(Texts.TimeStretchEffectPlaybackRateDesc), Order = 300, ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "%", 10, 100)]
        [Range(10, 10000)]
        [System.ComponentModel.DefaultValue(100d)]
        public double Rate
        {
            get => rate;
            set => Set(ref rate, value, nameof(Rate), nameof(Label));
        }

        public override IAudioEffectProcessor CreateAudioEffect(TimeSpan duration) => new Player.Audio.Effects.TimeStretchEffect(this);

        public override IEnumerable<string> CreateExoAudioFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription) => [];

        protected override IEnumerable<IAnimatable> GetAnimatables() => [];
    }
}
