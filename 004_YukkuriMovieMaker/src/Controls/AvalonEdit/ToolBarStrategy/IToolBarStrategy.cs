using System.Collections.Generic;

namespace YukkuriMovieMaker.Controls.AvalonEdit.ToolBarStrategy;

/// <summary>Gives the tool bars (groups of buttons) shown above a code editor.</summary>
public interface IToolBarStrategy
{
    IEnumerable<ToolBarGroup> GetToolBarGroups();
}
