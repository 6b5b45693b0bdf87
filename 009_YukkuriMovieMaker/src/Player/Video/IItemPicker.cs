using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.Player.Video
{
    /// <summary>
    /// Chooses which items of a timeline a TimelineSource draws at one frame (the whole timeline,
    /// a group's children, or the side of a transition).
    /// </summary>
    interface IItemPicker
    {
        IEnumerable<IItem> PickItems(Timeline timeline, int frame);
        IEnumerable<IFaceItem> PickFaceItems(Timeline timeline, int frame);
    }
}
