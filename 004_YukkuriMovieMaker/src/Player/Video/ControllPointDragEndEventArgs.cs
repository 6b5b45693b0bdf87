/*
 * Event data for the end of a control-point drag, carrying only the modifier keys held.
 */
using System.Windows.Input;

namespace YukkuriMovieMaker.Player.Video
{
    public class ControllPointDragEndEventArgs(ModifierKeys modifierKeys) : EventArgs
    {
        public ModifierKeys ModifierKeys { get; } = modifierKeys;
    }
}
