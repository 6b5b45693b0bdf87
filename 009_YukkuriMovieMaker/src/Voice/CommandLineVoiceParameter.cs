using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Voice;
/// <summary>
/// Settings for the command-line voice: the text put in place of $param in the registered
/// command's arguments. Path and Args are the legacy per-character program and argument template,
/// kept only so CommandLineSettings.MigrateLegacyCharacterParameters can move them into a command.
/// </summary>
class CommandLineVoiceParameter : UndoRedoable, IVoiceParameter
{
    private string path;
    /// <summary>
    /// Default template quotes both placeholders, so text or a file path with spaces stays one
    /// argument each.
    /// </summary>
    private string args = "\"$text\" \"$file\"";
    private string additionalArgument = "";

    public string Path
    {
        get => path;
        set => Set(ref path, value);
    }

    public string Args
    {
        get => args;
        set => Set(ref args, value);
    }

    [Display(Name = "$param")]
    [TextEditor(AcceptsReturn = false, UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.LostFocus)]
    public string AdditionalArgument
    {
        get => additionalArgument;
        set => Set(ref additionalArgument, value);
    }
}
