/*
 * Wraps a single animated pan value and hands the instance and the clip duration to the
 * player-side PanEffect. No exo output is written.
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
    /// <summary>
    /// パン
    /// </summary>
    [AudioEffect("PanEffectName", ["AudioEffectCategoryBasicName"], ["パン", "Pan"], true, IsAviUtlSupported = false, ResourceType = typeof(Texts))]
    internal class PanEffect : AudioEffectBase
    {
        /// <summary>
        /// Falls back to an empty string if the resource text is null.
        /// </summary>
        public override string Label => Texts.PanEffectName ?? "";

        public override IAudioEffectProcessor CreateAudioEffect(TimeSpan duration) => new Player.Audio.Effects.PanEffect(this, duration);

        public override IEnumerable<string> CreateExoAudioFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            return [];
        }

        protected override IEnumerable<IAnimatable> GetAnimatables() => [Pan];

        /// <summary>
        /// The Display attribute reuses the audio item's pan group and texts rather than names of
        /// its own. The value runs from -100 to 100 and defaults to 0.
        /// </summary>
        [Display(GroupName = nameof(Texts.AudioGroupName), Name = nameof(Texts.AudioItemPanName), Description = nameof(Texts.AudioItemPanDesc), Order = 105, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "", -100, 100)]
        public Animation Pan { get; } = new Animation(0, -100, 100);
    }
}
