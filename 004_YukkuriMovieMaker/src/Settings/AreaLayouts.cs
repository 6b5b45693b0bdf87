/*
 * Groups three areas (preview, timeline and item editor), each built with its own default size,
 * order, dock side and window state. LoadPreset first returns every area to docked and then
 * applies the preset's Order and Dock values. Only the Reset preset restores width and height.
 * ResetWindowState forwards to each area in turn.
 */
using System.Windows.Controls;

namespace YukkuriMovieMaker.Settings
{
    public class AreaLayouts
    {
        /// <summary>
        /// For example, Preview defaults to width 480, height 296, order 2 and docked top, with its
        /// window state built from 480 and 324.
        /// </summary>
        public AreaLayout Preview { get; } = new(480, 296, 2, Dock.Top, new(480, 324));
        public AreaLayout Timeline { get; } = new(300, 300, 1, Dock.Bottom, new(700, 300));
        public AreaLayout ItemEditor { get; } = new(300, 300, 0, Dock.Right, new(300, 600));

        public void LoadPreset(AreaLayoutPresets preset)
        {
            // Windowed flags are cleared for every preset value, including one that no case below
            // matches.
            Preview.IsWindowed = false;
            Timeline.IsWindowed = false;
            ItemEditor.IsWindowed = false;
            switch (preset)
            {
                case AreaLayoutPresets.Reset:
                    Preview.ResetLayout();
                    Timeline.ResetLayout();
                    ItemEditor.ResetLayout();
                    break;
                // The named presets change only Order and Dock. Width, Height and Preview.Dock
                // keep their current values, and Preview always gets order 2.
                case AreaLayoutPresets.RightItemBottomTimeline:
                    ItemEditor.Order = 0;
                    Timeline.Order = 1;
                    Preview.Order = 2;
                    ItemEditor.Dock = Dock.Right;
                    Timeline.Dock = Dock.Bottom;
                    break;
                // This uses the same orders as the preceding case. Only ItemEditor's dock side
                // changes, to Left.
                case AreaLayoutPresets.LeftItemBottmTimeline:
                    ItemEditor.Order = 0;
                    Timeline.Order = 1;
                    ItemEditor.Dock = Dock.Left;
                    Timeline.Dock= Dock.Bottom;
                    Preview.Order = 2;
                    break;
                // Here the timeline takes order 0 and the item editor takes 1, reversing the two
                // preceding presets.
                case AreaLayoutPresets.BottomTimelineRightItem:
                    Timeline.Order = 0;
                    ItemEditor.Order = 1;
                    Preview.Order = 2;
                    ItemEditor.Dock = Dock.Right;
                    Timeline.Dock = Dock.Bottom;
                    break;
                case AreaLayoutPresets.BottomTimelineLeftItem:
                    Timeline.Order = 0;
                    ItemEditor.Order = 1;
                    Preview.Order = 2;
                    ItemEditor.Dock = Dock.Left;
                    Timeline.Dock= Dock.Bottom;
                    break;
            }
        }

        public void ResetWindowState()
        {
            // The areas are visited in a fixed order: preview, timeline, then item editor.
            foreach (AreaLayout layout in new[] { Preview, Timeline, ItemEditor })
            {
                layout.ResetWindowState();
            }
        }
    }
}
