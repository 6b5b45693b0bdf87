/*
 * Holds five integer voice settings for one AquesTalk10 speaker, each starting at 100. Attributes
 * on each property give its localized label, slider bounds, validation range and default. Every
 * setter goes through the inherited Set helper, so edits are reported the same way as the rest of
 * the undoable project state.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Voice
{
    public class AquesTalk10VoiceParameter : UndoRedoable, IVoiceParameter
    {
        /// <summary>
        /// Backing fields start at 100, which matches the DefaultValue on each property. If one of
        /// the two changes without the other, a fresh parameter no longer equals its reset value.
        /// </summary>
        private int spd = 100;
        private int pit = 100;
        private int acc = 100;
        private int lmd = 100;
        private int fsc = 100;

        /// <summary>
        /// For all five properties the slider bounds and the Range attribute agree: Spd 50–300, Pit
        /// 20–200, Acc and Lmd 0–200, Fsc 50–200. The format string F0 shows the number with no
        /// decimals.
        /// </summary>
        [Display(Name = nameof(Texts.AquesTalk10VoiceParameterSpdName), Description = nameof(Texts.AquesTalk10VoiceParameterSpdDesc), ResourceType = typeof(Texts), Order = 1)]
        [TextBoxSlider("F0", "", 50, 300, Delay = -1)]
        [Range(50, 300)]
        [System.ComponentModel.DefaultValue(100d)]
        public int Spd
        {
            get => spd;
            set => Set(ref spd, value);
        }

        [Display(Name = nameof(Texts.AquesTalk10VoiceParameterPitName), Description = nameof(Texts.AquesTalk10VoiceParameterPitDesc), ResourceType = typeof(Texts), Order = 1)]
        [TextBoxSlider("F0", "", 20, 200, Delay = -1)]
        [Range(20, 200)]
        [System.ComponentModel.DefaultValue(100d)]
        public int Pit
        {
            get => pit;
            set => Set(ref pit, value);
        }

        [Display(Name = nameof(Texts.AquesTalk10VoiceParameterAccName), Description = nameof(Texts.AquesTalk10VoiceParameterAccDesc), ResourceType = typeof(Texts), Order = 1)]
        [TextBoxSlider("F0", "", 0, 200, Delay = -1)]
        [Range(0, 200)]
        [System.ComponentModel.DefaultValue(100d)]
        public int Acc
        {
            get => acc;
            set => Set(ref acc, value);
        }

        [Display(Name = nameof(Texts.AquesTalk10VoiceParameterLmdName), Description = nameof(Texts.AquesTalk10VoiceParameterLmdDesc), ResourceType = typeof(Texts), Order = 1)]
        [TextBoxSlider("F0", "", 0, 200, Delay = -1)]
        [Range(0, 200)]
        [System.ComponentModel.DefaultValue(100d)]
        public int Lmd
        {
            get => lmd;
            set => Set(ref lmd, value);
        }

        [Display(Name = nameof(Texts.AquesTalk10VoiceParameterFscName), Description = nameof(Texts.AquesTalk10VoiceParameterFscDesc), ResourceType = typeof(Texts), Order = 1)]
        [TextBoxSlider("F0", "", 50, 200, Delay = -1)]
        [Range(50, 200)]
        [System.ComponentModel.DefaultValue(100d)]
        public int Fsc
        {
            get => fsc;
            set => Set(ref fsc, value);
        }
    }
}
