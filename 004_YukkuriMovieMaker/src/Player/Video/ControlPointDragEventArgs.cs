/*
 * Event data for one drag step on a control point: the movement vector and the modifier keys held
 * at that moment.
 */
using System.Numerics;
using System.Windows.Input;

namespace YukkuriMovieMaker.Player.Video
{
    public class ControlPointDragEventArgs(Vector3 delta, ModifierKeys modifierKeys) : EventArgs
    {
        public Vector3 Delta { get; } = delta;
        public ModifierKeys ModifierKeys { get; } = modifierKeys;
    }
}
