namespace YukkuriMovieMaker.Player.Video
{
    /// <summary>
    /// What an item draws: updated once per frame, it hands its pictures on as outputs, and offers
    /// the controllers the preview lets the user drag.
    /// </summary>
    public interface ISource : IDisposable
    {
        IEnumerable<VideoController> Controllers { get; }
        IReadOnlyList<ISourceOutput> Outputs { get; }
        void Update(TimelineItemSourceDescription desc);
    }
}
