/*
 * Holds Joy and Sadness percentages from 0 to 100 for an A.I.VOICE speaker with two styles, and
 * writes them as fractions into a preset's Styles array. Edits pass through the base class's Set.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Voice
{
    class AIVOICEVoiceStyleJSParameter : UndoRedoable, IAIVOICEVoiceStyleParameter
    {
        [Display(Name = nameof(Texts.AIVOICEVoiceStyleJSParameterJoyName), Description = nameof(Texts.AIVOICEVoiceStyleJSParameterJoyDesc), Order = 1, ResourceType = typeof(Texts))]
        [Range(0, 100)]
        [DefaultValue(0.0)]
        [TextBoxSlider("F0", "%", 0, 100, Delay = -1)]
        public double Joy
        {
            get;
            set => Set(ref field, value);
        }

        [Display(Name = nameof(Texts.AIVOICEVoiceStyleJSParameterSadnessName), Description = nameof(Texts.AIVOICEVoiceStyleJSParameterSadnessDesc), Order = 1, ResourceType = typeof(Texts))]
        [Range(0, 100)]
        [DefaultValue(0.0)]
        [TextBoxSlider("F0", "%", 0, 100, Delay = -1)]
        public double Sadness
        {
            get;
            set => Set(ref field, value);
        }

        /// <summary>
        /// True only while both sliders remain at their default of 0.
        /// </summary>
        public bool IsDefault => Joy == 0 && Sadness == 0;

        /// <summary>
        /// Needs a Styles array of at least two objects; index 0 receives Joy under the name J, and
        /// index 1 receives Sadness under S.
        /// </summary>
        public void ApplyTo(Newtonsoft.Json.Linq.JObject presetJobj)
        {
            presetJobj["Styles"][0]["Name"] = "J";
            presetJobj["Styles"][0]["Value"] = (Joy / 100);

            presetJobj["Styles"][1]["Name"] = "S";
            // A Sadness of 70 becomes 0.7.
            presetJobj["Styles"][1]["Value"] = (Sadness / 100);
        }
    }
}
