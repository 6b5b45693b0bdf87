/*
 * Stores the speed and engine-version choice for an AquesTalk1 speaker, and each change passes
 * through the inherited Set helper. An instance can be built empty, taking the field defaults, or
 * from a generic VoiceParameter, in which case only the speed carries over.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json;
using System.Text.Json.Serialization;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Voice
{
    internal sealed class AquesTalk1VoiceParameter : UndoRedoable, IVoiceParameter
    {
        private int speed = 100;
        /// <summary>
        /// This field is left unassigned, so a new instance starts at the enum's zero value.
        /// </summary>
        private AquesTalk1EngineVersion engineVersion;

        [Display(Name = nameof(Texts.VoiceParameterSpeedName), Description = nameof(Texts.VoiceParameterSpeedDesc), ResourceType = typeof(Texts), Order = 1)]
        [TextBoxSlider("F0", "％", 50, 200, Delay = -1)]
        [Range(50, 300)]
        [System.ComponentModel.DefaultValue(100d)]
        public int Speed
        {
            get => speed;
            set => Set(ref speed, value);
        }

        [Display(Name = nameof(Texts.AquesTalk1VoiceParameterEngineVersionName), Description = nameof(Texts.AquesTalk1VoiceParameterEngineVersionDesc), ResourceType = typeof(Texts), Order = 2)]
        [EnumComboBox()]
        public AquesTalk1EngineVersion EngineVersion
        {
            set => Set(ref engineVersion, value);
            get => engineVersion;
        }

        public AquesTalk1VoiceParameter()
        {

        }

        /// <summary>
        /// Copies Speed through the property setter. EngineVersion keeps its zero value because the
        /// source has no such field.
        /// </summary>
        public AquesTalk1VoiceParameter(VoiceParameter voiceParameter)
        {
            Speed = voiceParameter.Speed;
        }
    }
}
