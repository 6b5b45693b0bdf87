using System;

namespace YukkuriMovieMaker.Controls
{
    /// <summary>A seek asked for from the bezier editor; Position is a timeline time.</summary>
    public class BezierAnimationEditorSeekEventArgs(TimeSpan position) : EventArgs
    {
        public TimeSpan Position { get; } = position;
    }
}
