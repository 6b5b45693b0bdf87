/*
 * Holds the settings of a noise generator effect: a noise type, a parameter set for that type, and
 * switches for color, alpha and a per-effect seed. Exo export is delegated to the parameter set,
 * which receives IsEnabled and a seed derived from IsUniqueSeed. CreateVideoEffect passes this
 * object to the player-side NoiseEffect processor. Unlike the other noise effects, it takes no
 * BeginEdit snapshot; EndEditAsync asks the factory for a matching parameter set on every edit.
 */
using System.ComponentModel.DataAnnotations;
using System.Reactive.Linq;
using System.Threading.Tasks;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Player.Video.Effects;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.Project.Effects.NoiseParameters;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    [VideoEffect("NoiseEffectName", [ "YMM4Key_EffectCategoryFilteringName" ], [ "noise", "砂嵐" ], ResourceType = typeof(Texts))]
    internal class NoiseEffect : VideoEffectBase
    {
        public override string Label => Texts.NoiseEffectName;

        /// <summary>
        /// Starts at the enum's zero value while the parameter starts as FractalNoiseParameter. The
        /// first EndEditAsync hands both to the factory.
        /// </summary>
        NoiseType noiseType;
        [Display(Order = 100, GroupName = nameof(Texts.NoiseGroupName), Name = nameof(Texts.NoiseEffectNoiseTypeName), Description = nameof(Texts.NoiseEffectNoiseTypeDesc), ResourceType = typeof(Texts))]
        [EnumComboBox(EnumComboBoxItemOrderRule.VALUE)]
        public NoiseType NoiseType { get => noiseType; set => Set(ref noiseType, value); }

        /// <summary>
        /// ノイズパラメーター
        /// </summary>
        NoiseParameterBase noiseParameter = new FractalNoiseParameter(null);
        [Display(Order = 100, GroupName = nameof(Texts.NoiseGroupName), AutoGenerateField = true, ResourceType = typeof(Texts))]
        public NoiseParameterBase NoiseParameter { get => noiseParameter; set => Set(ref noiseParameter, value); }

        bool isColor;
        [Display(Order = 1000, GroupName = nameof(Texts.NoiseGroupName), Name = nameof(Texts.BasicNoiseParameterBaseIsColorName), Description = nameof(Texts.BasicNoiseParameterBaseIsColorDesc), ResourceType = typeof(Texts))]
        [ToggleSlider]
        [YMM4Only]
        public bool IsColor { get => isColor; set => Set(ref isColor, value); }

        /// <summary>
        /// isAlpha defaults to true, while isColor and isUniqueSeed default to false.
        /// </summary>
        bool isAlpha = true;
        [Display(Order = 1000, GroupName = nameof(Texts.NoiseGroupName), Name = nameof(Texts.BasicNoiseParameterBaseIsAlphaName), Description = nameof(Texts.BasicNoiseParameterBaseIsAlphaDesc), ResourceType = typeof(Texts))]
        [ToggleSlider]
        [YMM4Only]
        public bool IsAlpha { get => isAlpha; set => Set(ref isAlpha, value); }

        /// <summary>
        /// Unlike IsColor and IsAlpha, this toggle is not marked YMM4Only, and it feeds the seed
        /// passed in exo export.
        /// </summary>
        bool isUniqueSeed;
        [Display(Order = 1000, GroupName = nameof(Texts.NoiseGroupName), Name = nameof(Texts.BasicNoiseParameterBaseIsUniqueSeedName), Description = nameof(Texts.BasicNoiseParameterBaseIsUniqueSeedDesc), ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsUniqueSeed { get => isUniqueSeed; set => Set(ref isUniqueSeed, value); }

        /// <summary>
        /// Only the noise parameter is animatable; the type and the three toggles are plain values.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [NoiseParameter];

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            // The seed is NoiseParameter's hash code when IsUniqueSeed is set, otherwise 0, and a
            // null parameter also yields 0. For example, with IsUniqueSeed off, every NoiseEffect
            // passes seed 0.
            return noiseParameter.CreateExoVideoFilters(keyFrameIndex, exoOutputDescription, IsEnabled, IsUniqueSeed ? NoiseParameter?.GetHashCode() ?? 0 : 0);
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Effects.NoiseEffect(devices, this);
        }

        public override async ValueTask EndEditAsync()
        {
            // Runs on every edit, whether or not the type changed, so the returned parameter
            // replaces NoiseParameter each time.
            NoiseParameter = NoiseParameterFactory.Default.CreateParameterIfNeed(noiseType, NoiseParameter);

            // Awaited after the parameter is reconciled, so the base class finishes with the new
            // object already set.
            await base.EndEditAsync();
        }
    }
}
