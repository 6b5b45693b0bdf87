/*
 * Event data for the start of a control-point drag, carrying only the modifier keys held.
 */
using System.Windows.Input;

namespace YukkuriMovieMaker.Player.Video
{
    public class ControllPointDragStartEventArgs(ModifierKeys modifierKeys) : EventArgs
    {
        public ModifierKeys ModifierKeys { get; } = modifierKeys;
    }
}
