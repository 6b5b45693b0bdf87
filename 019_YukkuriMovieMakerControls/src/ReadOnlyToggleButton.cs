/*
 * Toggle button whose empty OnToggle makes clicks leave IsChecked unchanged, so only code or
 * bindings set it.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace YukkuriMovieMaker.Controls;

/// <summary>
/// ReadOnlyToggleButton
/// </summary>
public class ReadOnlyToggleButton : ToggleButton
{
    protected override void OnToggle()
    {

    }
}
