/*
 * Chooses which timeline items and face items a transition draws at a frame, taking items only
 * from lower-numbered layers than the transition. When isBefore is set, both methods pin the frame
 * to the one just before the transition starts. Items are limited to the nearest compressing group
 * that encloses the transition, and children of other compressing groups are dropped.
 */
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.Player.Video;

internal class TransitionItemPicker : IItemPicker
{
    public TransitionItemPicker(TransitionItem transitionItem, bool isBefore)
    {
        this.transitionItem = transitionItem;
        this.isBefore = isBefore;
    }

    TransitionItem transitionItem;
    bool isBefore;

    public IEnumerable<IItem> PickItems(Timeline timeline, int frame)
    {
        if (isBefore)
        {
            // Ignores the caller's frame, e.g. a transition at frame 100 reads frame 99.
            frame = transitionItem.Frame - 1;
        }

        // Among compressing groups that count the transition as a child, the highest layer wins.
        var parentCompositeItem = timeline.Items
            .OfType<GroupItem>()
            .Where(x => x.Contains(frame)
                && !x.IsHidden
                && timeline.LayerSettings.IsVisibles[x.Layer])
            .Where(x => x.Layer < transitionItem.Layer)
            .Where(x => x.IsCompressFrame)
            .Where(x => IsCompositeChild(x, transitionItem))
            .OrderByDescending(x => x.Layer)
            .FirstOrDefault();

        var items = timeline.Items
            .Where(x => x.Contains(frame)
                && !x.IsHidden
                && timeline.LayerSettings.IsVisibles[x.Layer])
            .Where(x => x.Layer < transitionItem.Layer)
            .Where(x => parentCompositeItem == null || IsCompositeChild(parentCompositeItem, x))
            .ToList();

        var otherCompositeItems = items
            .OfType<GroupItem>()
            .Where(x => x.IsCompressFrame)
            .Where(x => x != parentCompositeItem)
            .ToList();

        // Drops items nested in another compressing group; those groups themselves remain unless
        // nested too.
        var removedItems = items
            .Where(item => otherCompositeItems.Any(composite => IsCompositeChild(composite, item)))
            .ToList();

        return items.Except(removedItems);

        static bool IsCompositeChild(GroupItem compositeItem, IItem item)
        {
            // Example: a group on layer 2 with GroupRange 3 covers layers 3 to 5, not its own
            // layer.
            var inRange = compositeItem.Layer < item.Layer && item.Layer <= compositeItem.Layer + compositeItem.GroupRange;
            if (!compositeItem.IsGroupOnly) return inRange;
            // Group-only groups also need a matching nonzero Group value.
            return compositeItem.Group != 0
                && compositeItem.Group == item.Group
                && inRange;
        }
    }

    public IEnumerable<IFaceItem> PickFaceItems(Timeline timeline, int frame)
    {
        if (isBefore)
        {
            frame = transitionItem.Frame - 1;
        }
        // Face items skip the layer and group filters; only presence at the frame and visibility
        // apply.
        return timeline.Items
            .OfType<IFaceItem>()
            .Where(x => x.Contains(frame)
                && !x.IsHidden
                && timeline.LayerSettings.IsVisibles[x.Layer]);
    }
}
