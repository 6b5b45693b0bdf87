/*
 * Defines the voice parameters and the plugin entry point for a speech program whose file path is
 * kept in settings. The parameter class holds six integer sliders in the range -100 to 100 and two
 * toggles, which start at 0 and false, and every change goes through Set from the undo/redo base
 * class. The plugin offers a single speaker only while the configured file exists, and it has no
 * voice list to refresh or cache.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Windows.Controls;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Voice
{
    class YomiteProgramVoiceParameter : UndoRedoable, IVoiceParameter
    {
        /// <summary>
        /// Each backing field starts at 0, which matches its DefaultValue attribute, so a new
        /// parameter begins with every slider centred.
        /// </summary>
        private int speed = 0;
        /// <summary>
        /// The slider shows whole numbers (format F0) across -100 to 100, the same bounds that
        /// Range declares.
        /// </summary>
        [Display(Name = nameof(Texts.YomiteProgramVoiceParameterSpeedName), Description = nameof(Texts.YomiteProgramVoiceParameterSpeedDesc), Order = 1, ResourceType = typeof(Texts))]
        [Range(-100, 100)]
        [DefaultValue(0d)]
        [TextBoxSlider("F0", "", -100, 100, Delay = -1)]
        public int Speed { get => speed; set => Set(ref speed, value); }

        private int accent = 0;
        [Display(Name = nameof(Texts.YomiteProgramVoiceParameterAccentName), Description = nameof(Texts.YomiteProgramVoiceParameterAccentDesc), Order = 1, ResourceType = typeof(Texts))]
        [Range(-100, 100)]
        [DefaultValue(0d)]
        [TextBoxSlider("F0", "", -100, 100, Delay = -1)]
        public int Accent { get => accent; set=> Set(ref accent, value); }

        private int noiseH = 0;
        [Display(Name = nameof(Texts.YomiteProgramVoiceParameterNoiseHName), Description = nameof(Texts.YomiteProgramVoiceParameterNoiseHDesc), Order = 1, ResourceType = typeof(Texts))]
        [Range(-100, 100)]
        [DefaultValue(0d)]
        [TextBoxSlider("F0", "", -100, 100, Delay = -1)]
        public int NoiseH { get => noiseH; set => Set(ref noiseH, value); }

        private int noiseW = 0;
        [Display(Name = nameof(Texts.YomiteProgramVoiceParameterNoiseWName), Description = nameof(Texts.YomiteProgramVoiceParameterNoiseWDesc), Order = 1, ResourceType = typeof(Texts))]
        [Range(-100, 100)]
        [DefaultValue(0d)]
        [TextBoxSlider("F0", "", -100, 100, Delay = -1)]
        public int NoiseW { get => noiseW; set => Set(ref noiseW, value); }

        private int frequency = 0;
        [Display(Name = nameof(Texts.YomiteProgramVoiceParameterFrequencyName), Description = nameof(Texts.YomiteProgramVoiceParameterFrequencyDesc), Order = 1, ResourceType = typeof(Texts))]
        [Range(-100, 100)]
        [DefaultValue(0d)]
        [TextBoxSlider("F0", "", -100, 100, Delay = -1)]
        public int Frequency { get => frequency; set => Set(ref frequency, value); }

        private int formant = 0;
        [Display(Name = nameof(Texts.YomiteProgramVoiceParameterFormantName), Description = nameof(Texts.YomiteProgramVoiceParameterFormantDesc), Order = 1, ResourceType = typeof(Texts))]
        [Range(-100, 100)]
        [DefaultValue(0d)]
        [TextBoxSlider("F0", "", -100, 100, Delay = -1)]
        public int Formant { get => formant; set => Set(ref formant, value); }

        /// <summary>
        /// The two toggles use a toggle slider rather than a numeric one and start switched off.
        /// </summary>
        private bool distortion = false;
        [Display(Name = nameof(Texts.YomiteProgramVoiceParameterDistortionName), Description = nameof(Texts.YomiteProgramVoiceParameterDistortionDesc), Order = 1, ResourceType = typeof(Texts))]
        [DefaultValue(false)]
        [ToggleSlider]
        public bool Distortion { get => distortion; set => Set(ref distortion, value); }

        private bool reverse = false;
        [Display(Name = nameof(Texts.YomiteProgramVoiceParameterReverseName), Description = nameof(Texts.YomiteProgramVoiceParameterReverseDesc), Order = 1, ResourceType = typeof(Texts))]
        [DefaultValue(false)]
        [ToggleSlider]
        public bool Reverse { get => reverse; set => Set(ref reverse, value); }
    }
    class YomiteProgramVoicePlugin : IVoicePlugin
    {
        public IEnumerable<IVoiceSpeaker> Voices
        {
            get
            {
                // The check runs on every read of Voices, so the speaker appears or disappears as
                // the configured file path changes, and each read creates a new speaker object.
                if (!File.Exists(YomiteProgramSettings.Default.RayFilePath))
                {
                    return Enumerable.Empty<IVoiceSpeaker>();
                }
                return [new YomiteProgramVoiceSpeaker()];
            }
        }
        /// <summary>
        /// Fixed display name for the plugin, returned as a literal rather than through the
        /// localized Texts resources.
        /// </summary>
        public string Name => "よみてプログラム";

        /// <summary>
        /// With no voice list to refresh, updating is an already-completed no-op and nothing is
        /// reported as cached.
        /// </summary>
        public bool CanUpdateVoices => false;

        public bool IsVoicesCached => false;

        public Task UpdateVoicesAsync()
        {
            return Task.CompletedTask;
        }
    }
}
