using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Voice;
/// <summary>
/// Settings for the command-line voice: an executable and its argument template.
/// </summary>
class CommandLineVoiceParameter : UndoRedoable, IVoiceParameter
{
    private string path;
    /// <summary>
    /// Default template quotes both placeholders, so text or a file path with spaces stays one
    /// argument each.
    /// </summary>
    private string args = "\"$text\" \"$file\"";

    [Display(Name = nameof(Texts.CommandLineVoiceParameterPathName), ResourceType = typeof(Texts), Description = nameof(Texts.CommandLineVoiceParameterPathDesc))]
    [FileSelector(Settings.FileGroupType.None, FileType = Settings.FileType.Exe)]
    public string Path
    {
        get => path;
        set => Set(ref path, value);
    }

    [Display(Name = nameof(Texts.CommandLineVoiceParameterArgsName), ResourceType = typeof(Texts), Description = nameof(Texts.CommandLineVoiceParameterArgsDesc))]
    [TextEditor(AcceptsReturn = false, UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.LostFocus)]
    public string Args
    {
        get => args;
        set => Set(ref args, value);
    }
}
