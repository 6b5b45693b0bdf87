using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Plugin;

/// <summary>
/// None uses an empty display name, so it shows no category heading.
/// </summary>
public enum SettingsCategory
{
    /// <summary>
    /// Empty name, so no category label is shown.
    /// </summary>
    [Display(Name = "")]
    None,
    [Display(Name = nameof(Texts.SettingsCategoryVoiceName), Description = nameof(Texts.SettingsCategoryVoiceDesc), ResourceType = typeof(Texts))]
    Voice,
    // The members below are the ones the settings classes name; they carry no display text (no
    // Texts key declares one), so the enum name is shown.
    General,
    Workspace,
    UI,
    Tool,
    CharacterVoice,
    VideoEffect,
    AudioEffect,
    VideoWriter,
    Plugins,
    Runtime,
    Other,
    Internal,
}
