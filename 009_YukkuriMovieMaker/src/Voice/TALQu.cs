/*
 * Offers one voice for each model held in TALQuSettings.Default.Models, and lets that list be
 * refreshed. UpdateVoicesAsync awaits the settings' LoadModelsAsync, and IsVoicesCached reports
 * the settings flag IsUpdateModelListOnce. Both the voice list and its cache state therefore live
 * in the shared settings object rather than in the plugin. The parameter class holds the synthesis
 * settings for one voice: speed, intonation, input pitch, short and long pauses, voice pitch,
 * formant and a refine switch. Each is an undoable property written through Set. Attributes
 * declare its label, range, default and editor control.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Windows;
using System.Windows.Controls;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Voice
{
    internal class TALQuVoicePlugin : IVoicePlugin
    {
        public string Name => "TALQu3";

        /// <summary>
        /// Models is read when the property is fetched. Speaker objects are created lazily, and new
        /// ones are built on every enumeration, so after a reload a fresh enumeration reflects the
        /// current models.
        /// </summary>
        public IEnumerable<IVoiceSpeaker> Voices => TALQuSettings.Default.Models.Select(x => new TALQuVoiceSpeaker(x));

        public bool CanUpdateVoices => true;

        /// <summary>
        /// The cache state is not tracked here; it mirrors the settings flag IsUpdateModelListOnce.
        /// </summary>
        public bool IsVoicesCached => TALQuSettings.Default.IsUpdateModelListOnce;

        /// <summary>
        /// Any exception from LoadModelsAsync is rethrown to the caller through the awaited task.
        /// </summary>
        public async Task UpdateVoicesAsync()
        {
            await TALQuSettings.Default.LoadModelsAsync();
        }
    }
    /// <summary>
    /// The field initializers match each DefaultValue attribute below, so a new instance starts at
    /// the declared defaults.
    /// </summary>
    internal class TALQuVoiceParameter : UndoRedoable, IVoiceParameter
    {
        double speed = 100;
        double intonation = 1;
        double inputPitch = 1;
        double shortPause = 400;
        double longPause = 800;
        double voicePitch = 1;
        double voiceFormant = 1;
        bool refine;

        /// <summary>
        /// Speed is a whole-number percentage from 50 to 200, where 100 means normal speed.
        /// </summary>
        [Display(Name = nameof(Texts.TALQuVoiceParameterSpeedName), Description = nameof(Texts.TALQuVoiceParameterSpeedDesc), Order = 1, ResourceType = typeof(Texts))]
        [Range(50, 200)]
        [DefaultValue(100d)]
        [TextBoxSlider("F0", "%", 50, 200, Delay = -1)]
        public double Speed
        {
            get => speed;
            set => Set(ref speed, value);
        }

        /// <summary>
        /// Intonation ranges from 0 to 2 and is shown with three decimals; the default of 1 is the
        /// neutral value.
        /// </summary>
        [Display(Name = nameof(Texts.TALQuVoiceParameterIntonationName), Description = nameof(Texts.TALQuVoiceParameterIntonationDesc), Order = 1, ResourceType = typeof(Texts))]
        [Range(0, 2)]
        [DefaultValue(1d)]
        [TextBoxSlider("F3", "", 0, 2, Delay = -1)]
        public double Intonation
        {
            get => intonation;
            set => Set(ref intonation, value);
        }

        [Display(Name = nameof(Texts.TALQuVoiceParameterInputPitchName), Description = nameof(Texts.TALQuVoiceParameterInputPitchDesc), Order = 1, ResourceType = typeof(Texts))]
        [Range(0.5, 2)]
        [DefaultValue(1d)]
        [TextBoxSlider("F3", "", 0.5, 2, Delay = -1)]
        public double InputPitch
        {
            get => inputPitch;
            set => Set(ref inputPitch, value);
        }

        /// <summary>
        /// Pauses are in milliseconds. The unit label is looked up in Texts under the key
        /// MilliSecUnit, because ResourceType points there.
        /// </summary>
        [Display(Name = nameof(Texts.TALQuVoiceParameterShortPauseName), Description = nameof(Texts.TALQuVoiceParameterShortPauseDesc), Order = 1, ResourceType = typeof(Texts))]
        [Range(10, 800)]
        [DefaultValue(400d)]
        [TextBoxSlider("F0", "MilliSecUnit", 10, 800, Delay = -1, ResourceType = typeof(Resources.Localization.Texts))]
        public double ShortPause
        {
            get => shortPause;
            set => Set(ref shortPause, value);
        }

        /// <summary>
        /// The default long pause of 800 is twice the default short pause of 400.
        /// </summary>
        [Display(Name = nameof(Texts.TALQuVoiceParameterLongPauseName), Description = nameof(Texts.TALQuVoiceParameterLongPauseDesc), Order = 1, ResourceType = typeof(Texts))]
        [Range(100, 1600)]
        [DefaultValue(800d)]
        [TextBoxSlider("F0", "MilliSecUnit", 100, 1600, Delay = -1, ResourceType = typeof(Resources.Localization.Texts))]
        public double LongPause
        {
            get => longPause;
            set => Set(ref longPause, value);
        }

        /// <summary>
        /// VoicePitch and VoiceFormant are both multipliers from 0.5 to 2 with a default of 1.
        /// Pitch is shown with two decimals and formant with three.
        /// </summary>
        [Display(Name = nameof(Texts.TALQuVoiceParameterVoicePitchName), Description = nameof(Texts.TALQuVoiceParameterVoicePitchDesc), Order = 1, ResourceType = typeof(Texts))]
        [Range(0.5, 2)]
        [DefaultValue(1d)]
        [TextBoxSlider("F2", "", 0.5, 2, Delay = -1)]
        public double VoicePitch
        {
            get => voicePitch;
            set => Set(ref voicePitch, value);
        }

        [Display(Name = nameof(Texts.TALQuVoiceParameterVoiceFormantName), Description = nameof(Texts.TALQuVoiceParameterVoiceFormantDesc), Order = 1, ResourceType = typeof(Texts))]
        [Range(0.5, 2)]
        [DefaultValue(1d)]
        [TextBoxSlider("F3", "", 0.5, 2, Delay = -1)]
        public double VoiceFormant
        {
            get => voiceFormant;
            set => Set(ref voiceFormant, value);
        }

        /// <summary>
        /// Refine is off by default and is edited with a toggle instead of a slider.
        /// </summary>
        [Display(Name = nameof(Texts.TALQuVoiceParameterRefineName), Description = nameof(Texts.TALQuVoiceParameterRefineDesc), Order = 1, ResourceType = typeof(Texts))]
        [DefaultValue(false)]
        [ToggleSlider]
        public bool Refine
        {
            get => refine;
            set => Set(ref refine, value);
        }
    }
}
