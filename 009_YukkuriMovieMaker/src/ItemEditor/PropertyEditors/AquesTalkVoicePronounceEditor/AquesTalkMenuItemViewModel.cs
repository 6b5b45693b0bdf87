using System.Windows.Input;

namespace YukkuriMovieMaker.ItemEditor.PropertyEditors.AquesTalkVoicePronounceEditor
{
    /// <summary>
    /// One entry of the pronounce editor's menu: its header and the command it runs. Both null
    /// make a separator.
    /// </summary>
    class AquesTalkMenuItemViewModel
    {
        public string? Header { get; }
        public ICommand? Command { get; }

        public AquesTalkMenuItemViewModel(string? header, ICommand? command)
        {
            Header = header;
            Command = command;
        }
    }
}
