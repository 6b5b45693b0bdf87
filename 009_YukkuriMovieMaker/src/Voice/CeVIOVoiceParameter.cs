/*
 * Holds per-voice synthesis settings as objects that report property changes, and turns them into
 * unsigned integer arrays. The abstract base stores four shared settings (speed, tone, alpha and
 * tone scale) and maps them onto a 0 to 100 scale in GetParameters. Each subclass supplies
 * GetComponents, an ordered array of per-component values. The numbered classes 2 to 5 form a
 * chain where each level adds one int slider and appends it after its parent's array. The named
 * voice classes only re-declare P1 to P5 to attach localized labels, while the common variant
 * holds a list of component objects and relays their changes.
 */
using System.Collections.Immutable;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Voice
{
    /// <summary>
    /// Each setter goes through Set with the backing field, and GetParameters reads the fields
    /// directly, so values change only through the properties but are read without them.
    /// </summary>
    abstract class CeVIOVoiceParameter : UndoRedoable, IVoiceParameter
    {
        /// <summary>
        /// Range admits 20 to 500 while the slider attributes span 20 to 200; GetParameters maps
        /// the whole 20 to 500 range, with 100 as its midpoint.
        /// </summary>
        [Display(Name = nameof(Texts.CeVIOVoiceParameterSpeedName), Description = nameof(Texts.CeVIOVoiceParameterSpeedDesc), Order = 1, ResourceType = typeof(Texts))]
        [Range(20d, 500d)]
        [DefaultValue(100d)]
        [TextBoxSlider("F0", "%", 20, 200, Delay = -1)]
        public double Speed { get => speed; set => Set(ref speed, value); }
        /// <summary>
        /// Starts at 100, matching DefaultValue, so a fresh instance maps to 50 in GetParameters.
        /// </summary>
        double speed = 100;


        /// <summary>
        /// Symmetric around 0, so the default lands exactly at the middle of the output scale.
        /// </summary>
        [Display(Name = nameof(Texts.CeVIOVoiceParameterToneName), Description = nameof(Texts.CeVIOVoiceParameterToneDesc), Order = 1, ResourceType = typeof(Texts))]
        [Range(-600d, 600d)]
        [DefaultValue(0d)]
        [TextBoxSlider("F0", "", -600, 600, Delay = -1)]
        public double Tone { get => tone; set => Set(ref tone, value); }
        double tone = 0;


        /// <summary>
        /// Same symmetric layout as Tone, over -100 to 100.
        /// </summary>
        [Display(Name = nameof(Texts.CeVIOVoiceParameterAlphaName), Description = nameof(Texts.CeVIOVoiceParameterAlphaDesc), Order = 1, ResourceType = typeof(Texts))]
        [Range(-100d, 100d)]
        [DefaultValue(0d)]
        [TextBoxSlider("F0", "", -100, 100, Delay = -1)]
        public double Alpha { get => alpha; set => Set(ref alpha, value); }
        double alpha = 0;

        /// <summary>
        /// Percentage where 100 is the default, so the default maps to 50.
        /// </summary>
        [Display(Name = nameof(Texts.CeVIOVoiceParameterToneScaleName), Description = nameof(Texts.CeVIOVoiceParameterToneScaleDesc), Order = 1, ResourceType = typeof(Texts))]
        [Range(0d, 200d)]
        [DefaultValue(100d)]
        [TextBoxSlider("F0", "%", 0, 200, Delay = -1)]
        public double ToneScale { get => toneScale; set => Set(ref toneScale, value); }
        double toneScale = 100;

        /// <summary>
        /// Each field maps linearly onto 0 to 100, and the cast to uint drops the fractional part.
        /// Speed uses two pieces so that 100 lands on 50: 20 to 100 fills 0 to 50, and 100 to 500
        /// fills 50 to 100. For example, speed 60 gives 40/80*50 = 25, and speed 300 gives
        /// 50+200/400*50 = 75. Tone 300 gives 900/1200*100 = 75, and alpha -100 gives 0. Speed 21
        /// gives 0.625, which truncates to 0. Results stay within 0 to 100 only while each field is
        /// inside its Range bounds.
        /// </summary>
        public virtual uint[] GetParameters()
        {
            // Order is fixed as speed, tone, alpha, tone scale; consumers index by position.
            return
            [
                (uint)(speed <= 100 ? (speed - 20) / 80 * 50 : 50 + (speed - 100) / 400 * 50),
                (uint)((tone + 600) / 1200 * 100),
                (uint)((alpha + 100) / 200 * 100),
                (uint)(toneScale / 200 * 100),
            ];
        }

        /// <summary>
        /// Each subclass returns its component values in a stable order; the length depends on the
        /// subclass.
        /// </summary>
        public abstract uint[] GetComponents();

    }
    /// <summary>
    /// Holds an arbitrary number of component entries instead of fixed P1 to P5 sliders, so its
    /// GetComponents length follows the list.
    /// </summary>
    class CeVIOCommonVoiceParameter : CeVIOVoiceParameter
    {
        [Display(AutoGenerateField = true)]
        public ImmutableList<CeVIOComponentParameter> Components
        {
            get => components;
            // The old list is captured before Set replaces the field so that handlers can be
            // detached from entries that left. Handlers are rewired only when Set returns true.
            // Entries present in both lists are untouched and keep exactly one subscription.
            // Except compares with default equality and yields distinct items, so an entry listed
            // twice is subscribed once.
            set
            {
                var old = components;
                if (Set(ref components, value))
                {
                    // Detaching first keeps removed entries from raising change notifications on
                    // this object.
                    foreach (var c in old.Except(components))
                    {
                        c.PropertyChanged -= AddedEmotion_PropertyChanged;
                    }
                    foreach (var c in components.Except(old))
                    {
                        c.PropertyChanged += AddedEmotion_PropertyChanged;
                    }
                }
            }
        }
        /// <summary>
        /// Starts empty rather than null so the first assignment can run Except against it.
        /// </summary>
        ImmutableList<CeVIOComponentParameter> components = ImmutableList<CeVIOComponentParameter>.Empty;

        /// <summary>
        /// Rebroadcasts a child's change under a dotted name. For example, a child raising "Value"
        /// appears here as "Components.Value", so listeners can tell it came from inside the list.
        /// </summary>
        private void AddedEmotion_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged($"{nameof(Components)}.{e.PropertyName}");
        }

        /// <summary>
        /// Yields one value per entry in list order, cast to uint; an empty list gives an empty
        /// array.
        /// </summary>
        public override uint[] GetComponents()
        {
            return [.. components.Select(c => (uint)c.Value)];
        }
    }

    /// <summary>
    /// Two integer components, P1 defaulting to 100 and P2 to 0. The properties are virtual so
    /// voice subclasses can add their own Display labels while storage stays here.
    /// </summary>
    class CeVIOVoiceParameter2 : CeVIOVoiceParameter
    {
        [Range(0, 100)]
        [DefaultValue(100d)]
        [TextBoxSlider("F0", "%", 0, 100, Delay = -1)]
        public virtual int P1 { get => p1; set => Set(ref p1, value); }
        /// <summary>
        /// Default of 100 matches DefaultValue, so a fresh instance reports [100, 0].
        /// </summary>
        private int p1 = 100;


        [Range(0, 100)]
        [DefaultValue(0d)]
        [TextBoxSlider("F0", "%", 0, 100, Delay = -1)]
        public virtual int P2{ get => p2; set => Set(ref p2, value); }
        int p2 = 0;

        /// <summary>
        /// Reads the backing fields, so overrides of P1 or P2 that only forward to base do not
        /// change what this returns.
        /// </summary>
        public override uint[] GetComponents()
        {
            return [(uint)p1, (uint)p2];
        }
    }
    /// <summary>
    /// Adds a third component after P1 and P2.
    /// </summary>
    class CeVIOVoiceParameter3 : CeVIOVoiceParameter2
    {
        [Range(0, 100)]
        [DefaultValue(0d)]
        [TextBoxSlider("F0", "%", 0, 100, Delay = -1)]
        public virtual int P3 { get => p3; set => Set(ref p3, value); }
        int p3 = 0;

        /// <summary>
        /// Builds on the parent's array rather than listing fields again, so the order P1, P2, P3
        /// follows the inheritance chain. For example, P1=100, P2=0 and P3=40 give [100, 0, 40].
        /// </summary>
        public override uint[] GetComponents()
        {
            return [.. base.GetComponents(), (uint)p3];
        }
    }
    /// <summary>
    /// Adds a fourth component after the first three.
    /// </summary>
    class CeVIOVoiceParameter4 : CeVIOVoiceParameter3
    {
        [Range(0, 100)]
        [DefaultValue(0d)]
        [TextBoxSlider("F0", "%", 0, 100, Delay = -1)]
        public virtual int P4 { get => p4; set => Set(ref p4, value); }
        int p4 = 0;

        /// <summary>
        /// Appends P4 to the three values from the parent, giving four entries.
        /// </summary>
        public override uint[] GetComponents()
        {
            return [.. base.GetComponents(), (uint)p4];
        }
    }
    /// <summary>
    /// Top of the numbered chain, with five components.
    /// </summary>
    class CeVIOVoiceParameter5 : CeVIOVoiceParameter4
    {
        [Range(0, 100)]
        [DefaultValue(0d)]
        [TextBoxSlider("F0", "%", 0, 100, Delay = -1)]
        public virtual int P5 { get => p5; set => Set(ref p5, value); }
        int p5 = 0;

        /// <summary>
        /// Appends P5 to the four values from the parent, giving five entries in P1 to P5 order.
        /// </summary>
        public override uint[] GetComponents()
        {
            return [.. base.GetComponents(), (uint)p5];
        }
    }

    /// <summary>
    /// Four components. Each override forwards to base, so storage, Set and change notification
    /// stay in the parent, and only the Display label is added. Order 10 places these sliders after
    /// the shared ones, which use Order 1.
    /// </summary>
    class CeVIOVoiceParameterSasara : CeVIOVoiceParameter4
    {
        [Display(Name = nameof(Texts.CeVIOVoiceParameterSasaraP1Name), Description = nameof(Texts.CeVIOVoiceParameterSasaraP1Desc), Order = 10, ResourceType = typeof(Texts))]
        public override int P1 { get => base.P1; set => base.P1 = value; }

        [Display(Name = nameof(Texts.CeVIOVoiceParameterSasaraP2Name), Description = nameof(Texts.CeVIOVoiceParameterSasaraP2Desc), Order = 10, ResourceType = typeof(Texts))]
        public override int P2 { get => base.P2; set => base.P2 = value; }

        [Display(Name = nameof(Texts.CeVIOVoiceParameterSasaraP3Name), Description = nameof(Texts.CeVIOVoiceParameterSasaraP3Desc), Order = 10, ResourceType = typeof(Texts))]
        public override int P3 { get => base.P3; set => base.P3 = value; }

        [Display(Name = nameof(Texts.CeVIOVoiceParameterSasaraP4Name), Description = nameof(Texts.CeVIOVoiceParameterSasaraP4Desc), Order = 10, ResourceType = typeof(Texts))]
        public override int P4 { get => base.P4; set => base.P4 = value; }
    }

    /// <summary>
    /// Two components, using the same forwarding pattern to add labels for P1 and P2.
    /// </summary>
    class CeVIOVoiceParameterTsuzumi : CeVIOVoiceParameter2
    {
        [Display(Name = nameof(Texts.CeVIOVoiceParameterTsuzumiP1Name), Description = nameof(Texts.CeVIOVoiceParameterTsuzumiP1Desc), Order = 10, ResourceType = typeof(Texts))]
        public override int P1 { get => base.P1; set => base.P1 = value; }

        [Display(Name = nameof(Texts.CeVIOVoiceParameterTsuzumiP2Name), Description = nameof(Texts.CeVIOVoiceParameterTsuzumiP2Desc), Order = 10, ResourceType = typeof(Texts))]
        public override int P2 { get => base.P2; set => base.P2 = value; }
    }

    /// <summary>
    /// Three components with labels for P1 to P3.
    /// </summary>
    class CeVIOVoiceParameterTakahashi : CeVIOVoiceParameter3
    {
        [Display(Name = nameof(Texts.CeVIOVoiceParameterTakahashiP1Name), Description = nameof(Texts.CeVIOVoiceParameterTakahashiP1Desc), Order = 10, ResourceType = typeof(Texts))]
        public override int P1 { get => base.P1; set => base.P1 = value; }

        [Display(Name = nameof(Texts.CeVIOVoiceParameterTakahashiP2Name), Description = nameof(Texts.CeVIOVoiceParameterTakahashiP2Desc), Order = 10, ResourceType = typeof(Texts))]
        public override int P2 { get => base.P2; set => base.P2 = value; }

        [Display(Name = nameof(Texts.CeVIOVoiceParameterTakahashiP3Name), Description = nameof(Texts.CeVIOVoiceParameterTakahashiP3Desc), Order = 10, ResourceType = typeof(Texts))]
        public override int P3 { get => base.P3; set => base.P3 = value; }
    }

    /// <summary>
    /// Four components with labels for P1 to P4.
    /// </summary>
    class CeVIOVoiceParameterIA : CeVIOVoiceParameter4
    {
        [Display(Name = nameof(Texts.CeVIOVoiceParameterIAP1Name), Description = nameof(Texts.CeVIOVoiceParameterIAP1Desc), Order = 10, ResourceType = typeof(Texts))]
        public override int P1 { get => base.P1; set => base.P1 = value; }

        [Display(Name = nameof(Texts.CeVIOVoiceParameterIAP2Name), Description = nameof(Texts.CeVIOVoiceParameterIAP2Desc), Order = 10, ResourceType = typeof(Texts))]
        public override int P2 { get => base.P2; set => base.P2 = value; }

        [Display(Name = nameof(Texts.CeVIOVoiceParameterIAP3Name), Description = nameof(Texts.CeVIOVoiceParameterIAP3Desc), Order = 10, ResourceType = typeof(Texts))]
        public override int P3 { get => base.P3; set => base.P3 = value; }

        [Display(Name = nameof(Texts.CeVIOVoiceParameterIAP4Name), Description = nameof(Texts.CeVIOVoiceParameterIAP4Desc), Order = 10, ResourceType = typeof(Texts))]
        public override int P4 { get => base.P4; set => base.P4 = value; }
    }

    /// <summary>
    /// Four components with labels for P1 to P4; the values and their order are inherited
    /// unchanged.
    /// </summary>
    class CeVIOVoiceParameterONE : CeVIOVoiceParameter4
    {
        [Display(Name = nameof(Texts.CeVIOVoiceParameterONEP1Name), Description = nameof(Texts.CeVIOVoiceParameterONEP1Desc), Order = 10, ResourceType = typeof(Texts))]
        public override int P1 { get => base.P1; set => base.P1 = value; }

        [Display(Name = nameof(Texts.CeVIOVoiceParameterONEP2Name), Description = nameof(Texts.CeVIOVoiceParameterONEP2Desc), Order = 10, ResourceType = typeof(Texts))]
        public override int P2 { get => base.P2; set => base.P2 = value; }

        [Display(Name = nameof(Texts.CeVIOVoiceParameterONEP3Name), Description = nameof(Texts.CeVIOVoiceParameterONEP3Desc), Order = 10, ResourceType = typeof(Texts))]
        public override int P3 { get => base.P3; set => base.P3 = value; }

        [Display(Name = nameof(Texts.CeVIOVoiceParameterONEP4Name), Description = nameof(Texts.CeVIOVoiceParameterONEP4Desc), Order = 10, ResourceType = typeof(Texts))]
        public override int P4 { get => base.P4; set => base.P4 = value; }
    }

    /// <summary>
    /// Four components with labels for P1 to P4.
    /// </summary>
    class CeVIOAIVoiceParameterIAONE : CeVIOVoiceParameter4
    {
        [Display(Name = nameof(Texts.CeVIOAIVoiceParameterIAONEP1Name), Description = nameof(Texts.CeVIOAIVoiceParameterIAONEP1Desc), Order = 10, ResourceType = typeof(Texts))]
        public override int P1 { get => base.P1; set => base.P1 = value; }

        [Display(Name = nameof(Texts.CeVIOAIVoiceParameterIAONEP2Name), Description = nameof(Texts.CeVIOAIVoiceParameterIAONEP2Desc), Order = 10, ResourceType = typeof(Texts))]
        public override int P2 { get => base.P2; set => base.P2 = value; }

        [Display(Name = nameof(Texts.CeVIOAIVoiceParameterIAONEP3Name), Description = nameof(Texts.CeVIOAIVoiceParameterIAONEP3Desc), Order = 10, ResourceType = typeof(Texts))]
        public override int P3 { get => base.P3; set => base.P3 = value; }

        [Display(Name = nameof(Texts.CeVIOAIVoiceParameterIAONEP4Name), Description = nameof(Texts.CeVIOAIVoiceParameterIAONEP4Desc), Order = 10, ResourceType = typeof(Texts))]
        public override int P4 { get => base.P4; set => base.P4 = value; }
    }

    /// <summary>
    /// Five components with labels for P1 to P5.
    /// </summary>
    class CeVIOAIVoiceParameterRikka : CeVIOVoiceParameter5
    {
        [Display(Name = nameof(Texts.CeVIOAIVoiceParameterRikkaP1Name), Description = nameof(Texts.CeVIOAIVoiceParameterRikkaP1Desc), Order = 10, ResourceType = typeof(Texts))]
        public override int P1 { get => base.P1; set => base.P1 = value; }

        [Display(Name = nameof(Texts.CeVIOAIVoiceParameterRikkaP2Name), Description = nameof(Texts.CeVIOAIVoiceParameterRikkaP2Desc), Order = 10, ResourceType = typeof(Texts))]
        public override int P2 { get => base.P2; set => base.P2 = value; }

        [Display(Name = nameof(Texts.CeVIOAIVoiceParameterRikkaP3Name), Description = nameof(Texts.CeVIOAIVoiceParameterRikkaP3Desc), Order = 10, ResourceType = typeof(Texts))]
        public override int P3 { get => base.P3; set => base.P3 = value; }

        [Display(Name = nameof(Texts.CeVIOAIVoiceParameterRikkaP4Name), Description = nameof(Texts.CeVIOAIVoiceParameterRikkaP4Desc), Order = 10, ResourceType = typeof(Texts))]
        public override int P4 { get => base.P4; set => base.P4 = value; }

        [Display(Name = nameof(Texts.CeVIOAIVoiceParameterRikkaP5Name), Description = nameof(Texts.CeVIOAIVoiceParameterRikkaP5Desc), Order = 10, ResourceType = typeof(Texts))]
        public override int P5 { get => base.P5; set => base.P5 = value; }
    }

    /// <summary>
    /// Five components with labels for P1 to P5.
    /// </summary>
    class CeVIOAIVoiceParameterMaki : CeVIOVoiceParameter5
    {
        [Display(Name = nameof(Texts.CeVIOAIVoiceParameterMakiP1Name), Description = nameof(Texts.CeVIOAIVoiceParameterMakiP1Desc), Order = 10, ResourceType = typeof(Texts))]
        public override int P1 { get => base.P1; set => base.P1 = value; }

        [Display(Name = nameof(Texts.CeVIOAIVoiceParameterMakiP2Name), Description = nameof(Texts.CeVIOAIVoiceParameterMakiP2Desc), Order = 10, ResourceType = typeof(Texts))]
        public override int P2 { get => base.P2; set => base.P2 = value; }

        [Display(Name = nameof(Texts.CeVIOAIVoiceParameterMakiP3Name), Description = nameof(Texts.CeVIOAIVoiceParameterMakiP3Desc), Order = 10, ResourceType = typeof(Texts))]
        public override int P3 { get => base.P3; set => base.P3 = value; }

        [Display(Name = nameof(Texts.CeVIOAIVoiceParameterMakiP4Name), Description = nameof(Texts.CeVIOAIVoiceParameterMakiP4Desc), Order = 10, ResourceType = typeof(Texts))]
        public override int P4 { get => base.P4; set => base.P4 = value; }

        [Display(Name = nameof(Texts.CeVIOAIVoiceParameterMakiP5Name), Description = nameof(Texts.CeVIOAIVoiceParameterMakiP5Desc), Order = 10, ResourceType = typeof(Texts))]
        public override int P5 { get => base.P5; set => base.P5 = value; }
    }

    /// <summary>
    /// Reuses the four labelled components of CeVIOVoiceParameterSasara without changes, as a
    /// distinct type.
    /// </summary>
    class CeVIOAIVoiceParameterSasara : CeVIOVoiceParameterSasara
    {
    }

    /// <summary>
    /// Reuses the five labelled components of CeVIOAIVoiceParameterRikka without changes, as a
    /// distinct type.
    /// </summary>
    class CeVIOAIVoiceParameterFeeChan : CeVIOAIVoiceParameterRikka
    {
    }

    /// <summary>
    /// Four components with labels for P1 to P4.
    /// </summary>
    class CeVIOAIVoiceParameterROSA : CeVIOVoiceParameter4
    {
        [Display(Name = nameof(Texts.CeVIOAIVoiceParameterROSAP1Name), Description = nameof(Texts.CeVIOAIVoiceParameterROSAP1Desc), Order = 10, ResourceType = typeof(Texts))]
        public override int P1 { get => base.P1; set => base.P1 = value; }

        [Display(Name = nameof(Texts.CeVIOAIVoiceParameterROSAP2Name), Description = nameof(Texts.CeVIOAIVoiceParameterROSAP2Desc), Order = 10, ResourceType = typeof(Texts))]
        public override int P2 { get => base.P2; set => base.P2 = value; }

        [Display(Name = nameof(Texts.CeVIOAIVoiceParameterROSAP3Name), Description = nameof(Texts.CeVIOAIVoiceParameterROSAP3Desc), Order = 10, ResourceType = typeof(Texts))]
        public override int P3 { get => base.P3; set => base.P3 = value; }

        [Display(Name = nameof(Texts.CeVIOAIVoiceParameterROSAP4Name), Description = nameof(Texts.CeVIOAIVoiceParameterROSAP4Desc), Order = 10, ResourceType = typeof(Texts))]
        public override int P4 { get => base.P4; set => base.P4 = value; }
    }

    /// <summary>
    /// Five components with labels for P1 to P5.
    /// </summary>
    class CeVIOAIVoiceParameterKarin : CeVIOVoiceParameter5
    {
        [Display(Name = nameof(Texts.CeVIOAIVoiceParameterKarinP1Name), Description = nameof(Texts.CeVIOAIVoiceParameterKarinP1Desc), Order = 10, ResourceType = typeof(Texts))]
        public override int P1 { get => base.P1; set => base.P1 = value; }

        [Display(Name = nameof(Texts.CeVIOAIVoiceParameterKarinP2Name), Description = nameof(Texts.CeVIOAIVoiceParameterKarinP2Desc), Order = 10, ResourceType = typeof(Texts))]
        public override int P2 { get => base.P2; set => base.P2 = value; }

        [Display(Name = nameof(Texts.CeVIOAIVoiceParameterKarinP3Name), Description = nameof(Texts.CeVIOAIVoiceParameterKarinP3Desc), Order = 10, ResourceType = typeof(Texts))]
        public override int P3 { get => base.P3; set => base.P3 = value; }

        [Display(Name = nameof(Texts.CeVIOAIVoiceParameterKarinP4Name), Description = nameof(Texts.CeVIOAIVoiceParameterKarinP4Desc), Order = 10, ResourceType = typeof(Texts))]
        public override int P4 { get => base.P4; set => base.P4 = value; }

        [Display(Name = nameof(Texts.CeVIOAIVoiceParameterKarinP5Name), Description = nameof(Texts.CeVIOAIVoiceParameterKarinP5Desc), Order = 10, ResourceType = typeof(Texts))]
        public override int P5 { get => base.P5; set => base.P5 = value; }
    }

    /// <summary>
    /// Five components with labels for P1 to P5. This is separate from the two-component
    /// CeVIOVoiceParameterTsuzumi, so the two produce arrays of different lengths.
    /// </summary>
    class CeVIOAIVoiceParameterTsuzumi : CeVIOVoiceParameter5
    {
        [Display(Name = nameof(Texts.CeVIOAIVoiceParameterTsuzumiP1Name), Description = nameof(Texts.CeVIOAIVoiceParameterTsuzumiP1Desc), Order = 10, ResourceType = typeof(Texts))]
        public override int P1 { get => base.P1; set => base.P1 = value; }

        [Display(Name = nameof(Texts.CeVIOAIVoiceParameterTsuzumiP2Name), Description = nameof(Texts.CeVIOAIVoiceParameterTsuzumiP2Desc), Order = 10, ResourceType = typeof(Texts))]
        public override int P2 { get => base.P2; set => base.P2 = value; }

        [Display(Name = nameof(Texts.CeVIOAIVoiceParameterTsuzumiP3Name), Description = nameof(Texts.CeVIOAIVoiceParameterTsuzumiP3Desc), Order = 10, ResourceType = typeof(Texts))]
        public override int P3 { get => base.P3; set => base.P3 = value; }

        [Display(Name = nameof(Texts.CeVIOAIVoiceParameterTsuzumiP4Name), Description = nameof(Texts.CeVIOAIVoiceParameterTsuzumiP4Desc), Order = 10, ResourceType = typeof(Texts))]
        public override int P4 { get => base.P4; set => base.P4 = value; }

        [Display(Name = nameof(Texts.CeVIOAIVoiceParameterTsuzumiP5Name), Description = nameof(Texts.CeVIOAIVoiceParameterTsuzumiP5Desc), Order = 10, ResourceType = typeof(Texts))]
        public override int P5 { get => base.P5; set => base.P5 = value; }
    }
}
