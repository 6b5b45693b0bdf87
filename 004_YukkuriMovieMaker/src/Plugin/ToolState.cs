namespace YukkuriMovieMaker.Plugin
{
    /// <summary>
    /// What a tool view model saves with <see cref="IToolViewModel.SaveState"/> and gets back in
    /// <see cref="IToolViewModel.LoadState"/>: its own data, kept as text.
    /// </summary>
    public class ToolState
    {
        public string? SavedState { get; set; }
    }
}
