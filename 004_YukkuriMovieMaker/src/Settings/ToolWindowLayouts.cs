namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// The saved window of one tool (its view model type).
    /// </summary>
    public class ToolWindowLayout
    {
        public WindowState WindowState { get; } = new(400, 400);
    }

    /// <summary>
    /// The saved windows of the tools, keyed by their view model type's full name; a tool not seen
    /// yet gets a fresh layout.
    /// </summary>
    public class ToolWindowLayouts
    {
        public Dictionary<string, ToolWindowLayout> Layouts { get; } = [];

        public ToolWindowLayout this[Type type]
        {
            get
            {
                var key = type.FullName ?? type.Name;
                if (!Layouts.TryGetValue(key, out var layout))
                    Layouts[key] = layout = new ToolWindowLayout();
                return layout;
            }
        }
    }
}
