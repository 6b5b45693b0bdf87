/*
 * Holds a single Joy percentage from 0 to 100 for an A.I.VOICE speaker with one style, and writes
 * it into a preset's Styles array.
 */
using Newtonsoft.Json.Linq;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Voice
{
    class AIVOICEVoiceStyleJParameter : UndoRedoable, IAIVOICEVoiceStyleParameter
    {
        [Display(Name = nameof(Texts.AIVOICEVoiceStyleJParameterJoyName), Description = nameof(Texts.AIVOICEVoiceStyleJParameterJoyDesc), Order = 1, ResourceType = typeof(Texts))]
        [Range(0, 100)]
        [DefaultValue(0.0)]
        [TextBoxSlider("F0", "%", 0, 100, Delay = -1)]
        public double Joy
        {
            get;
            set => Set(ref field, value);
        }

        public bool IsDefault => Joy == 0;

        public void ApplyTo(JObject presetJobj)
        {
            presetJobj["Styles"][0]["Name"] = "J";
            // Divides by 100, so a Joy of 25 is stored as 0.25; the preset must already hold a
            // Styles array with at least one object.
            presetJobj["Styles"][0]["Value"] = (Joy / 100);
        }
    }
}
