using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin.Voice;

namespace YukkuriMovieMaker.Voice
{
    /// <summary>
    /// A program registered in the command-line voice settings: it is run with Args, where $text,
    /// $file and $param are replaced (CommandLineVoiceProcessStartInfoFactory), and writes the voice file.
    /// </summary>
    public class CommandLineVoiceCommand : Bindable
    {
        string id = Guid.NewGuid().ToString("N");
        public string Id { get => id; set => Set(ref id, value); }

        string name = "";
        public string Name { get => name; set => Set(ref name, value); }

        SupportedTextFormat format = SupportedTextFormat.Text;
        public SupportedTextFormat Format { get => format; set => Set(ref format, value); }

        string path = "";
        public string Path { get => path; set => Set(ref path, value); }

        string args = "\"$text\" \"$file\"";
        public string Args { get => args; set => Set(ref args, value); }
    }
}
