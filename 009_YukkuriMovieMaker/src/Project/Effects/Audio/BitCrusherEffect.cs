/*
 * Holds the settings of a bit crusher: a plain integer bit depth and an animated strength. It
 * marks the effect as wet/dry and passes this object with the clip duration to the player-side
 * BitCrusherEffect; no exo filter is produced.
 */
using NWaves.Operations;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Audio.Effects;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects.Audio
{
    [AudioEffect(nameof(Texts.BitCrusherEffectName), [nameof(Texts.AudioEffectCategoryName)], ["低音質課", "bit Crusher"], true, IsAviUtlSupported = false, ResourceType = typeof(Texts))]
    internal class BitCrusherEffect : AudioEffectBase, IWetDryAudioEffect
    {
        /// <summary>
        /// Shows the depth, so the default of 4 reads as the effect name followed by "4bit"; the
        /// BitDepth setter notifies Label so this text refreshes.
        /// </summary>
        public override string Label => $"{Texts.BitCrusherEffectName} {BitDepth}bit";

        /// <summary>
        /// Range allows 1 to 32 while the slider shows 0 to 8; the field default of 4 matches
        /// DefaultValue.
        /// </summary>
        [Display(GroupName = nameof(Texts.BitCrusherEffectName), Name = nameof(Texts.BitCrusherEffectBitDepthName), Description = nameof(Texts.BitCrusherEffectBitDepthDesc), ResourceType = typeof(Texts), Order = 300)]
        [TextBoxSlider("F0", "bit", 0, 8)]
        [Range(1d, 32d)]
        [DefaultValue(4d)]
        /// <summary>
        /// 深度
        /// </summary>
        public int BitDepth
        {
            get => bitDepth;
            set => Set(ref bitDepth, value, nameof(BitDepth), nameof(Label));
        }
        private int bitDepth = 4;

        [Display(GroupName = nameof(Texts.BitCrusherEffectName), Name = nameof(Texts.WetDryFilterStrengthName), Description = nameof(Texts.WetDryFilterStrengthDesc), ResourceType = typeof(Texts), Order = 105)]
        [AnimationSlider("F1", "%", 0, 100)]
        /// <summary>
        /// 強さ
        /// </summary>
        public Animation Strength { get; } = new Animation(100, 0, 100);

        public override IAudioEffectProcessor CreateAudioEffect(TimeSpan duration)
        {
            return new Player.Audio.Effects.BitCrusherEffect(this, duration);
        }

        public override IEnumerable<string> CreateExoAudioFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            //Exoに該当エフェクトがないため空の配列を返す
            return [];
        }
        /// <summary>
        /// Only Strength is animated; BitDepth is a plain int and is not listed.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [Strength];

    }
}
