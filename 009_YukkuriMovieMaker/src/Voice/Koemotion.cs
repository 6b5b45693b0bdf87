/*
 * Offers a single voice when an API key is stored in KoemotionSettings, and holds the per-voice
 * settings for it as undoable properties. The speaker list is worked out afresh from the settings
 * each time it is enumerated. The plugin reports that it cannot update its voices, so there is no
 * refresh step. Each parameter property writes through Set from UndoRedoable. Its attributes
 * supply the label, allowed range, default value and slider used to edit it.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Net.Http;
using System.Text.Json;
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
    internal class KoemotionVoicePlugin : IVoicePlugin
    {
        public string Name => "Koemotion";

        /// <summary>
        /// This is an iterator, so the key is checked each time the sequence is enumerated, not
        /// when the property is read. A null or empty key gives an empty sequence; any other key
        /// gives exactly one speaker.
        /// </summary>
        IEnumerable<IVoiceSpeaker> IVoicePlugin.Voices
        {
            get
            {
                if (!string.IsNullOrEmpty(KoemotionSettings.Default.Koemotion.APIKey))
                {
                    yield return new KoemotionVoiceSpeaker();
                }
            }
        }

        /// <summary>
        /// The available voices depend only on the API key, so UpdateVoicesAsync below has nothing
        /// to load and returns an already-completed task.
        /// </summary>
        public bool CanUpdateVoices => false;

        public bool IsVoicesCached => false;

        public Task UpdateVoicesAsync()
        {
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// The field initializers match each property's DefaultValue attribute (0, 0, 100 and Talk), so
    /// a new instance starts at the declared defaults.
    /// </summary>
    internal class KoemotionVoiceParameter : UndoRedoable, IVoiceParameter
    {
        double speed = 100;
        KoemotionStyle style = KoemotionStyle.Talk;
        double speakerX = 0;
        double speakerY = 0;

        /// <summary>
        /// SpeakerX and SpeakerY both take -10 to 10, shown with one decimal. These bounds are
        /// declared only through the attributes; the setter passes any value on to Set.
        /// </summary>
        [Display(Name = nameof(Texts.KoemotionVoiceParameterSpeakerXName), Description = nameof(Texts.KoemotionVoiceParameterSpeakerXDesc), Order = 1, ResourceType = typeof(Texts))]
        [Range(-10, 10)]
        [DefaultValue(0d)]
        [TextBoxSlider("F1", "", -10, 10, Delay = -1)]
        public double SpeakerX
        {
            get => speakerX;
            set
            {
                Set(ref speakerX, value);
            }
        }

        [Display(Name = nameof(Texts.KoemotionVoiceParameterSpeakerYName), Description = nameof(Texts.KoemotionVoiceParameterSpeakerYDesc), Order = 1, ResourceType = typeof(Texts))]
        [Range(-10, 10)]
        [DefaultValue(0d)]
        [TextBoxSlider("F1", "", -10, 10, Delay = -1)]
        public double SpeakerY
        {
            get => speakerY;
            set
            {
                Set(ref speakerY, value);
            }
        }

        /// <summary>
        /// Speed is a percentage, where the default of 100 means normal speed.
        /// </summary>
        [Display(Name = nameof(Texts.KoemotionVoiceParameterSpeedName), Description = nameof(Texts.KoemotionVoiceParameterSpeedDesc), Order = 1, ResourceType = typeof(Texts))]
        [Range(50, 400)]
        [DefaultValue(100d)]
        [TextBoxSlider("F1", "%", 0, 400, Delay = -1)]
        public double Speed
        {
            get => speed;
            set => Set(ref speed, value);
        }

        [Display(Name = nameof(Texts.KoemotionVoiceParameterStyleName), Description = nameof(Texts.KoemotionVoiceParameterStyleDesc), Order = 1, ResourceType = typeof(Texts))]
        [DefaultValue(KoemotionStyle.Talk)]
        [EnumComboBox]
        public KoemotionStyle Style
        {
            get => style;
            set => Set(ref style, value);
        }
    }
}
