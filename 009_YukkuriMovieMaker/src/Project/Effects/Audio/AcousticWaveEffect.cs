/*
 * Describes an acoustic wave audio effect as editable settings: a wave type, a tone, and animated
 * amplitude, strength and frequency, shown in the editor through the Display and slider
 * attributes. CreateAudioEffect passes this object and the clip duration to the player-side class
 * of the same name in Player.Audio.Effects. Label is built from Tone, and for the Bleep tone also
 * from Frequency, so the Type and Tone setters raise a change notice for Label as well. The
 * Frequency row's visibility is bound to Tone through CustomToneOnlyAttribute, and no exo filter
 * is produced.
 */
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using System.Windows.Data;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.Player.Audio.Effects;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects.Audio
{
    [AudioEffect(nameof(Texts.AcousticWaveEffectName), [nameof(Texts.AudioEffectCategoryName)], ["音波", "Acoustic wave effect"], true, IsAviUtlSupported = false, ResourceType = typeof(Texts))]
    internal class AcousticWaveEffect : AudioEffectBase
    {
        [Display(GroupName = nameof(Texts.AcousticWaveEffectName), Name = nameof(Texts.AcousticWaveTypeName), Description = nameof(Texts.AcousticWaveTypeDesc), ResourceType = typeof(Texts), Order = 105)]
        [EnumComboBox]
        /// <summary>
        /// 種類
        /// </summary>
        public AcousticWaveType Type
        {
            get => type;
            // Passing nameof(Label) as well makes any view bound to Label refresh when the type
            // changes.
            set => Set(ref type, value, nameof(Type), nameof(Label));
        }
        private AcousticWaveType type;

        [Display(GroupName = nameof(Texts.AcousticWaveEffectName), Name = nameof(Texts.AcousticWaveToneName), Description = nameof(Texts.AcousticWaveToneDesc), ResourceType = typeof(Texts), Order = 105)]
        [EnumComboBox]
        /// <summary>
        /// 音
        /// </summary>
        public AcousticWaveTone Tone
        {
            get => tone;
            set => Set(ref tone, value, nameof(Tone), nameof(Label));
        }
        /// <summary>
        /// Bleep is the default, so a new effect's label shows a frequency rather than a tone name.
        /// </summary>
        private AcousticWaveTone tone = AcousticWaveTone.Bleep;

        public override string Label => Texts.AcousticWaveEffectName + " " + GetLabel();

        private string GetLabel()
        {
            if (Tone == AcousticWaveTone.Bleep)
            {
                // Samples Frequency with the arguments (0, 1, 30) and formats it with one decimal
                // place, so a value of 440 reads "440.0Hz".
                return $"{Frequency.GetValue(0, 1, 30):F1}Hz";
            }
            else
            {
                // Other tones are named by reflection: the enum field named by Tone is looked up
                // and its DisplayAttribute name is returned, localized through that attribute's
                // resource type if one is set. Every non-Bleep member needs that attribute with a
                // name, or this line throws.
                return typeof(AcousticWaveTone).GetField(Tone.ToString())!.GetCustomAttribute<DisplayAttribute>()!.GetName()!;
            }
        }

        [Display(GroupName = nameof(Texts.AcousticWaveEffectName), Name = nameof(Texts.AcousticWaveAmplitudeName), Description = nameof(Texts.AcousticWaveAmplitudeDesc), ResourceType = typeof(Texts), Order = 105)]
        [AnimationSlider("F1", "%", 0, 100)]
        /// <summary>
        /// 振幅
        /// </summary>
        public Animation Amplitude { get; } = new Animation(50, 0, 10000);

        [Display(GroupName = nameof(Texts.AcousticWaveEffectName), Name = nameof(Texts.AcousticWaveStrengthName), Description = nameof(Texts.AcousticWaveStrengthDesc), ResourceType = typeof(Texts), Order = 105)]
        [AnimationSlider("F1", "%", 0, 100)]
        /// <summary>
        /// 強さ
        /// </summary>
        public Animation Strength { get; } = new (100, 0, 100);

        /// <summary>
        /// CustomToneOnly ties this row's visibility to Tone; the slider covers 20 to 1000 Hz.
        /// </summary>
        [Display(GroupName = nameof(Texts.AcousticWaveEffectName), Name = nameof(Texts.AcousticWaveFrequencyName), Description = nameof(Texts.AcousticWaveFrequencyDesc), ResourceType = typeof(Texts), Order = 105)]
        [AnimationSlider("F1", "Hz", 20, 1000)]
        [CustomToneOnly]
        /// <summary>
        /// 周波数
        /// </summary>
        public Animation Frequency { get; } = new Animation(1000, 20, 20000);

        public override IAudioEffectProcessor CreateAudioEffect(TimeSpan duration)
        {
            // The namespace prefix is needed because the bare name AcousticWaveEffect would
            // resolve to this settings class.
            return new Player.Audio.Effects.AcousticWaveEffect(this, duration);
        }

        public override IEnumerable<string> CreateExoAudioFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            //Exoに該当エフェクトがないため空の配列を返す
            return [];
        }

        /// <summary>
        /// Only the three Animation properties are listed; Type and Tone are plain enum values.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [Amplitude, Strength, Frequency];
    }

    [AttributeUsage(AttributeTargets.Property)]
    class CustomToneOnlyAttribute : Attribute, ICustomVisibilityAttribute
    {
        /// <summary>
        /// Each call builds a new binding on the given item's Tone property, converted by
        /// IsCustomToneConverter; nameof keeps the path in step if Tone is renamed.
        /// </summary>
        public Binding GetBinding(object item) => new Binding()
        {
            Source = item,
            Path = new(nameof(AcousticWaveEffect.Tone)),
            Converter = new IsCustomToneConverter()
        };
    }
}
