/*
 * Holds three percentage sliders, Joy, Anger and Sadness, each from 0 to 100, for an A.I.VOICE
 * speaker with three styles, and copies them into a preset JSON object as fractions. Property
 * changes go through the base class's Set, and IsDefault reports whether every slider is still at
 * zero.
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
    class AIVOICEVoiceStyleJASParameter : UndoRedoable, IAIVOICEVoiceStyleParameter
    {
        [Display(Name = nameof(Texts.AIVOICEVoiceStyleJASParameterJoyName), Description = nameof(Texts.AIVOICEVoiceStyleJASParameterJoyDesc), Order = 1, ResourceType = typeof(Texts))]
        [Range(0, 100)]
        [DefaultValue(0.0)]
        [TextBoxSlider("F0", "%", 0, 100, Delay = -1)]
        public double Joy
        {
            get;
            set => Set(ref field, value);
        }

        [Display(Name = nameof(Texts.AIVOICEVoiceStyleJASParameterAngerName), Description = nameof(Texts.AIVOICEVoiceStyleJASParameterAngerDesc), Order = 1, ResourceType = typeof(Texts))]
        [Range(0, 100)]
        [DefaultValue(0.0)]
        [TextBoxSlider("F0", "%", 0, 100, Delay = -1)]
        public double Anger
        {
            get;
            set => Set(ref field, value);
        }

        [Display(Name = nameof(Texts.AIVOICEVoiceStyleJASParameterSadnessName), Description = nameof(Texts.AIVOICEVoiceStyleJASParameterSadnessDesc), Order = 1, ResourceType = typeof(Texts))]
        [Range(0, 100)]
        [DefaultValue(0.0)]
        [TextBoxSlider("F0", "%", 0, 100, Delay = -1)]
        public double Sadness
        {
            get;
            set => Set(ref field, value);
        }

        /// <summary>
        /// True only when all three values are exactly 0, which is their declared default.
        /// </summary>
        public bool IsDefault => Joy == 0 && Anger == 0 && Sadness == 0;

        /// <summary>
        /// Expects presetJobj to have a Styles array holding at least three objects, and overwrites
        /// both Name and Value of the first three entries in fixed order.
        /// </summary>
        public void ApplyTo(JObject presetJobj)
        {
            presetJobj["Styles"][0]["Name"] = "J";
            // Percent becomes a fraction, so a Joy of 40 is stored as 0.4.
            presetJobj["Styles"][0]["Value"] = (Joy / 100);

            presetJobj["Styles"][1]["Name"] = "A";
            presetJobj["Styles"][1]["Value"] = (Anger / 100);

            presetJobj["Styles"][2]["Name"] = "S";
            presetJobj["Styles"][2]["Value"] = (Sadness / 100);
        }
    }
}
