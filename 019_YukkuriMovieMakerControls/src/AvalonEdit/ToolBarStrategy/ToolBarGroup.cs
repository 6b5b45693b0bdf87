/*
 * Holds one group of toolbar items and keeps the given sequence as is, without copying it.
 */
using System.Collections.Generic;

namespace YukkuriMovieMaker.Controls.AvalonEdit.ToolBarStrategy
{
    public class ToolBarGroup
    {
        public ToolBarGroup(IEnumerable<ToolBarItem> items)
        {
            Items = items;
        }

        public IEnumerable<ToolBarItem> Items { get; }
    }
}
