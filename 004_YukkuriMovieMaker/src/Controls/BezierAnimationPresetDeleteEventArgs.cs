/*
 * Carries the name of a preset to delete and a cancel flag.
 */
namespace YukkuriMovieMaker.Controls
{
    public class BezierAnimationPresetDeleteEventArgs(string name) : EventArgs
    {
        public string Name { get; } = name;
        public bool IsCancel { get; set; } = false;
    }
}
