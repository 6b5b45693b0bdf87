/*
 * Axes a drag-scroll behavior allows; Both (3) equals XOnly | YOnly.
 */
using System;

namespace YukkuriMovieMaker.Views.Behaviors
{
    [Flags]
    public enum DragAndScrollBehaviorMode
    {
        None,
        XOnly,
        YOnly,
        Both,
    }
}
