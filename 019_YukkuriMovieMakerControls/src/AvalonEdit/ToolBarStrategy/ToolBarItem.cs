/*
 * Immutable description of one toolbar button: its tooltip text, an icon object and the command it
 * runs.
 */
namespace YukkuriMovieMaker.Controls.AvalonEdit.ToolBarStrategy
{
    public class ToolBarItem
    {
        public ToolBarItem(string toolTip, object icon, System.Windows.Input.ICommand command)
        {
            ToolTip = toolTip;
            Icon = icon;
            Command = command;
        }

        public string ToolTip { get; }
        public object Icon { get; }
        public System.Windows.Input.ICommand Command { get; }
    }
}
