/*
 * Holds the settings of an auto-wah effect as Animation values: strength, a minimum and a maximum
 * frequency, Q, and attack and release times in seconds. CreateAudioEffect passes this object and
 * the clip duration to the player-side AutoWahEffect. The class is marked as a wet/dry effect
 * through IWetDryAudioEffect. The label is fixed, and no exo filter is produced.
 */
using NWaves.Operations;
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Audio.Effects;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects.Audio
{
    [AudioEffect(nameof(Texts.AutoWahEffectName), [nameof(Texts.AudioEffectCategoryName)], ["オートワウ", "auto wah"], true, IsAviUtlSupported = false, ResourceType = typeof(Texts))]
    internal class AutoWahEffect : AudioEffectBase, IWetDryAudioEffect
    {
        /// <summary>
        /// The ?? "" fallback keeps Label non-null if the resource string is missing.
        /// </summary>
        public override string Label => Texts.AutoWahEffectName ?? "";

        /// <summary>
        /// Strength defaults to 100 % on a 0 to 100 slider. The properties that follow all default
        /// inside their slider ranges: 30 Hz and 2000 Hz for the two frequencies, 0.5 for Q, and
        /// 0.01 s and 0.05 s for attack and release.
        /// </summary>
        [Display(GroupName = nameof(Texts.AutoWahEffectName), Name = nameof(Texts.AutoWahEffectStrengthName), Description = nameof(Texts.AutoWahEffectStrengthDesc), ResourceType = typeof(Texts), Order = 100)]
        [AnimationSlider("F1", "%", 0, 100)]
        /// <summary>
        /// 強さ
        /// </summary>
        public Animation Strength { get; } = new (100, 0, 100);

        /// <summary>
        /// 最小周波数
        /// </summary>
        [Display(GroupName = nameof(Texts.AutoWahEffectName), Name = nameof(Texts.AutoWahEffectMinFrequencyName), Description = nameof(Texts.AutoWahEffectMinFrequencyDesc), ResourceType = typeof(Texts), Order = 100)]
        [AnimationSlider("F0", "Hz", 0, 500)]
        public Animation MinFrequency { get; } = new(30, 0, 192000);

        /// <summary>
        /// 最大周波数
        /// </summary>
        [Display(GroupName = nameof(Texts.AutoWahEffectName), Name = nameof(Texts.AutoWahEffectMaxFrequencyName), Description = nameof(Texts.AutoWahEffectMaxFrequencyDesc), ResourceType = typeof(Texts), Order = 100)]
        [AnimationSlider("F0", "Hz", 0, 2000)]
        public Animation MaxFrequency { get; } = new(2000, 0, 192000);

        /// <summary>
        /// Q値
        /// </summary>
        [Display(GroupName = nameof(Texts.AutoWahEffectName), Name = nameof(Texts.AutoWahEffectQName), Description = nameof(Texts.AutoWahEffectQDesc), ResourceType = typeof(Texts), Order = 100)]
        [AnimationSlider("F2", "", 0, 10)]
        public Animation Q { get; } = new(0.5, 0, 1E+05);

        /// <summary>
        /// アタック時間
        /// </summary>
        [Display(GroupName = nameof(Texts.AutoWahEffectName), Name = nameof(Texts.AutoWahEffectAttackTimeName), Description = nameof(Texts.AutoWahEffectAttackTimeDesc), ResourceType = typeof(Texts), Order = 100)]
        [AnimationSlider("F2", "SecUnit", 0.01, 5, ResourceType = typeof(Texts))]
        public Animation Attack { get; } = new(0.01, 0.01, 5);

        /// <summary>
        /// 開放時間
        /// </summary>
        [Display(GroupName = nameof(Texts.AutoWahEffectName), Name = nameof(Texts.AutoWahEffectReleaseTimeName), Description = nameof(Texts.AutoWahEffectReleaseTimeDesc), ResourceType = typeof(Texts), Order = 100)]
        [AnimationSlider("F2", "SecUnit", 0.01, 5, ResourceType = typeof(Texts))]
        public Animation Release { get; } = new(0.05, 0.01, 5);

        public override IAudioEffectProcessor CreateAudioEffect(TimeSpan duration)
        {
            // The namespace prefix is needed because the bare name AutoWahEffect would resolve to
            // this settings class.
            return new Player.Audio.Effects.AutoWahEffect(this, duration);
        }

        public override IEnumerable<string> CreateExoAudioFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            //Exoに該当エフェクトがないため空の配列を返す
            return [];
        }
        /// <summary>
        /// Lists all six Animation properties, in the order they are declared.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [Strength, MinFrequency, MaxFrequency, Q, Attack, Release];
    }
}
