namespace YukkuriMovieMaker.ViewModels
{
    /// <summary>
    /// A drag of a timeline item (or of one of its edges): where on the item it began and how far
    /// the mouse has moved since, in timeline pixels.
    /// </summary>
    public class TimelineItemDragEventArgs(Point startPoint, Vector delta) : EventArgs
    {
        public Point StartPoint { get; } = startPoint;
        public Vector Delta { get; } = delta;
    }
}
