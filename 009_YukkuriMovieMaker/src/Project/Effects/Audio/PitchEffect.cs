/*
 * Lets a clip's pitch be set in one of three units while the stored value is a rate factor where 1
 * means unchanged. PitchEffect keeps the chosen unit in PitchType and the value in a separate
 * IPichValue object (PitchPercentages, PitchSemitones or PitchOctaves). It forwards that object's
 * changes to its own Label, and when an edit session ends with a different PitchType it swaps the
 * object for one of the new unit. The player's processor receives the whole effect, and
 * CreateExoAudioFilters yields nothing.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using System.Windows;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Project.Effects.Audio
{
    [AudioEffect(nameof(Texts.PitchEffectName), [ nameof(Texts.AudioEffectCategoryName)], [ "音程変更", "ピッチシフト", "pitch shift" ], true, ResourceType = typeof(Texts), IsAviUtlSupported = false)]
    internal class PitchEffect : AudioEffectBase
    {
        /// <summary>
        /// Shows the rate as a percentage whatever the unit: a PitchSemitones value of 12 semitones
        /// has Rate 2 and is labelled 200%.
        /// </summary>
        public override string Label => $"{Texts.PitchEffectName} {PitchValue.Rate * 100:F0}%";

        private TimeStretchAlgorithm algorithm;
        [Display(GroupName = nameof(Texts.PitchEffectName), Name = nameof(Texts.TimeStretchAlgorithm), Description = nameof(Texts.TimeStretchAlgorithm), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public TimeStretchAlgorithm Algorithm
        {
            get => algorithm;
            set => Set(ref algorithm, value);
        }

        private PitchType pitchType;
        [Display(GroupName = nameof(Texts.PitchEffectName), Name = nameof(Texts.PitchType), Description = nameof(Texts.PitchType), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public PitchType PitchType
        {
            get => pitchType;
            set => Set(ref pitchType, value);
        }

        private IPichValue pitchValue = new PitchPercentages();
        [Display(AutoGenerateField = true)]
        public IPichValue PitchValue
        {
            get => pitchValue;
            // Moves the PropertyChanged handler from the old object to the new one, and only when
            // Set reports a change; this way a replaced value object no longer refreshes Label and
            // the current one does.
            set
            {
                var old = pitchValue;
                if (Set(ref pitchValue, value))
                {
                    if (old is not null)
                    {
                        old.PropertyChanged -= OnPitchValuePropertyChanged;
                    }

                    if (pitchValue is not null)
                    {
                        pitchValue.PropertyChanged += OnPitchValuePropertyChanged;
                    }
                }
            }
        }

        /// <summary>
        /// The field initializer bypasses the PitchValue setter, so the constructor hooks the
        /// initial object's PropertyChanged by hand and also registers it with
        /// SubscribeChildUndoRedoable.
        /// </summary>
        public PitchEffect()
        {
            SubscribeChildUndoRedoable(PitchValue);
            if (PitchValue is not null)
            {
                PitchValue.PropertyChanged += OnPitchValuePropertyChanged;
            }
        }

        public override Player.Audio.Effects.IAudioEffectProcessor CreateAudioEffect(TimeSpan duration) => new Player.Audio.Effects.PitchEffect(this);

        public override IEnumerable<string> CreateExoAudioFilters(int keyFrameIndex, Exo.ExoOutputDescription exoOutputDescription) => [];

        /// <summary>
        /// Write-only setter taking a percentage: 150 becomes Rate 1.5 on whichever value object is
        /// current.
        /// </summary>
        [Obsolete("古いAPI")]
        public double Rate
        {
            set
            {
                PitchValue.Rate = value / 100;
            }
        }

        private void OnPitchValuePropertyChanged(object? sender, PropertyChangedEventArgs e) => OnPropertyChanged(nameof(Label));

        protected override IEnumerable<IAnimatable> GetAnimatables() => [];

        PitchType oldPitchType;

        /// <summary>
        /// Remembers the unit at the start of an edit so EndEditAsync can tell whether it was
        /// switched.
        /// </summary>
        public override void BeginEdit()
        {
            oldPitchType = PitchType;
            base.BeginEdit();
        }

        /// <summary>
        /// On a unit switch, a new value object of the new type is built with the old Rate, so the
        /// sound stays the same and only the shown number changes. For example, Rate 0.5 shown as
        /// 50% becomes -12 semitones or -1 octave. The swap happens before base.EndEditAsync runs,
        /// and an enum value outside the three cases throws InvalidEnumArgumentException.
        /// </summary>
        public override ValueTask EndEditAsync()
        {
            if (oldPitchType != PitchType)
            {
                PitchValue = PitchType switch
                {
                    PitchType.Percent => new PitchPercentages { Rate = PitchValue.Rate },
                    PitchType.Semitones => new PitchSemitones { Rate = PitchValue.Rate },
                    PitchType.Octaves => new PitchOctaves { Rate = PitchValue.Rate },
                    _ => throw new InvalidEnumArgumentException(),
                };
            }

            return base.EndEditAsync();
        }
    }

    public class PitchPercentages : UndoRedoable, IPichValue
    {
        double rate = 1;

        [Display(GroupName = nameof(Texts.PitchEffectName), Name = nameof(Texts.PitchEffectPitchName), Description = nameof(Texts.PitchEffectPitchDesc), ResourceType = typeof(Texts))]
        [TextBoxSlider("F2", "%", 0, 100)]
        [Range(0, 1600)]
        [System.ComponentModel.DefaultValue(100d)]
        public double Percent
        {
            // Percent has no field of its own and is Rate times 100; Set names both properties so
            // Percent refreshes when Rate is set. The Range of 0 to 1600 % means Rate 0 to 16.
            set => Rate = value / 100;
            get => Rate * 100;
        }

        public double Rate
        {
            get => rate;
            set => Set(ref rate, value, nameof(Rate), nameof(Percent));
        }
    }

    public class PitchSemitones : UndoRedoable, IPichValue
    {
        double rate = 1;

        [Display(GroupName = nameof(Texts.PitchEffectName), Name = nameof(Texts.PitchEffectSemitones), Description = nameof(Texts.PitchEffectSemitones), ResourceType = typeof(Texts))]
        [TextBoxSlider("F0", "", -12, 12)]
        [Range(-48, 48)]
        [System.ComponentModel.DefaultValue(0d)]
        public double Semitone
        {
            // Rate = 2^(s/12), so 12 gives 2, -12 gives 0.5 and 7 gives about 1.498; the getter
            // inverts this with 12·log2. The Range of ±48 semitones spans Rate 1/16 to 16, and a
            // Rate of 0 reads back as negative infinity.
            set => Rate = Math.Pow(2, value / 12);
            get => 12 * Math.Log2(Rate);
        }

        public double Rate
        {
            get => rate;
            set => Set(ref rate, value, nameof(Rate), nameof(Semitone));
        }
    }

    public class PitchOctaves : UndoRedoable, IPichValue
    {
        double rate = 1;

        [Display(GroupName = nameof(Texts.PitchEffectName), Name = nameof(Texts.PitchEffectOctaves), Description = nameof(Texts.PitchEffectOctaves), ResourceType = typeof(Texts))]
        [TextBoxSlider("F2", "", -1, 1)]
        [Range(-4, 4)]
        [System.ComponentModel.DefaultValue(0d)]
        public double Octave
        {
            // Rate = 2^octave, so -1 gives 0.5 and 4 gives 16; the getter's ln(Rate)/ln(2) is log2
            // and returns the number the setter took.
            set => Rate = Math.Pow(2, value);
            get => Math.Log(Rate) / Math.Log(2);
        }

        public double Rate
        {
            get => rate;
            set => Set(ref rate, value, nameof(Rate), nameof(Octave));
        }
    }
}
