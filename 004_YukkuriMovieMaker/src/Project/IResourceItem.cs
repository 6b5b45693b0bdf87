/*
 * Item that reports, as a sequence, the TimelineResource entries it uses.
 */
namespace YukkuriMovieMaker.Project
{
    public interface IResourceItem
    {
        IEnumerable<TimelineResource> GetResources();
    }
}
