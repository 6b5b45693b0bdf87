/*
 * GPU use setting for a VOICEVOX engine, with explicit values 0 to 2. Each Display name is a key
 * looked up in Texts.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Voice
{
    public enum VOICEVOXEngineUseGpu
    {
        [Display(Name = "Auto", ResourceType = typeof(Texts))]
        Auto = 0,
        [Display(Name = "Enable", ResourceType = typeof(Texts))]
        Enabled = 1,
        [Display(Name = "Disable", ResourceType = typeof(Texts))]
        Disabled = 2,
    }
}
