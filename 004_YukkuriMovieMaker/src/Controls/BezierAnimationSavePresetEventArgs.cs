/*
 * Event data for saving a preset: cancel flag and name, defaulting to Untitled.
 */
namespace YukkuriMovieMaker.Controls
{
    internal class BezierAnimationSavePresetEventArgs : EventArgs
    {
        public bool IsCancel { get; set; } = false;
        public string Name { get; set; } = Resources.Localization.Texts.Untitled;
    }
}
