using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// The state of one main window: its window, panel and tool layouts and the project it has open
    /// (with the backup to offer when it was not closed cleanly).
    /// </summary>
    public class MainWindowState(WindowState windowState, AreaLayouts areaLayouts, ToolWindowLayouts toolWindowLayouts) : Bindable
    {
        public WindowState WindowState { get; } = windowState;
        public AreaLayouts AreaLayouts { get; } = areaLayouts;
        public ToolWindowLayouts ToolWindowLayouts { get; } = toolWindowLayouts;

        string? projectPath;
        public string? ProjectPath { get => projectPath; set => Set(ref projectPath, value); }

        string? backupPath;
        public string? BackupPath { get => backupPath; set => Set(ref backupPath, value); }
    }
}
