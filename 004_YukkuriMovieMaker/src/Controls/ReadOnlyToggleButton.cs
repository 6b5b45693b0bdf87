/*
 * ToggleButton whose clicks never flip its checked state, because OnToggle is overridden to do
 * nothing.
 */
using System.Windows.Controls.Primitives;

namespace YukkuriMovieMaker.Controls
{
    public class ReadOnlyToggleButton : ToggleButton
    {
        protected override void OnToggle()
        {
            //何もしない
        }
    }
}
