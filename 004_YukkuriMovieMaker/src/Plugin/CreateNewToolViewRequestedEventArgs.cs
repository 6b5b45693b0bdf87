/*
 * Passes a tool state to handlers, which may set a new view model for it.
 */
namespace YukkuriMovieMaker.Plugin
{
    public class CreateNewToolViewRequestedEventArgs(ToolState state) : EventArgs
    {
        public ToolState State { get; } = state;
        public object? ResultNewToolViewModel { get; set; }
    }
}
