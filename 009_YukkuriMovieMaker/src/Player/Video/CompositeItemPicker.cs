/*
 * Chooses which timeline items are drawn at a frame, optionally scoped to one group item.
 * PickItems clamps the frame to the group's last frame and gathers visible items through
 * PickItemsByCompositeItem. It then removes whatever any compressed-frame group among those items
 * would pick, and drops items on layers below a remaining transition item. PickFaceItems uses the
 * same clamp but filters face items only by frame, hidden state and layer visibility.
 */
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.Player.Video
{
    class CompositeItemPicker : IItemPicker
    {
        /// <summary>
        /// When this is null, no frame clamp applies and the whole timeline is considered.
        /// </summary>
        private GroupItem? compositeItem;
        
        public CompositeItemPicker(GroupItem? groupItem)
        {
            compositeItem = groupItem;
        }

        public CompositeItemPicker() : this(null) { }

        public IEnumerable<YukkuriMovieMaker.Project.Items.IItem> PickItems(Timeline timeline, int frame)
        {
            if (compositeItem != null)
            {
                // Holds the group's last frame once playback passes its end; for example, Frame
                // 100 and Length 30 cap the frame at 129.
                frame = Math.Min(frame, compositeItem.Frame + compositeItem.Length - 1);
            }
            var childItems = PickItemsByCompositeItem(timeline.Items, compositeItem, timeline.LayerSettings, frame)
                .ToList();

            //IsCompressFrameがtrueな場合、自フレームに関係なく先に配置する
            IEnumerable<IItem> beforeItems = childItems
                .OfType<GroupItem>().Where(x => x.IsCompressFrame)
                .SelectMany(x => PickItemsByCompositeItem(childItems, x, timeline.LayerSettings, frame));

            //childItemsからComposite対象となるアイテムを除き、childTransitionItemsとする
            var childTransitionItems = childItems.Except(beforeItems).OfType<TransitionItem>().ToList();

            //childItemsからIsCompressFrame対象のアイテムを除き、childTransitionItemsよりも上位レイヤーにあるitemsを返します
            return childItems.Except(beforeItems).Where(item => !childTransitionItems.Any(transition => item.Layer < transition.Layer));
        }

        public IEnumerable<IFaceItem> PickFaceItems(Timeline timeline, int frame)
        {
            if (compositeItem != null)
            {
                frame = Math.Min(frame, compositeItem.Frame + compositeItem.Length - 1);
            }
            return timeline.Items.OfType<IFaceItem>()
                .Where(x => x.Contains(frame)
                    && !x.IsHidden
                    && timeline.LayerSettings.IsVisibles[x.Layer]);
        }

        internal static IEnumerable<YukkuriMovieMaker.Project.Items.IItem> PickItemsByCompositeItem(IEnumerable<YukkuriMovieMaker.Project.Items.IItem> items, GroupItem? compositeItem, YukkuriMovieMaker.Project.LayerSettings layerSettings, int frame)
        {
            // Only a compressing group narrows the set further: with IsGroupOnly it also needs a
            // shared nonzero Group, and layers must lie in Layer+1 through Layer+GroupRange, so
            // Layer 2 with GroupRange 3 admits layers 3 to 5.
            if (compositeItem != null && compositeItem.IsCompressFrame)
            {
                //自分が所属しているグループ(=自分自身のitem)を除く
                return items.Where(x => x.Contains(frame) && !x.IsHidden && layerSettings.IsVisibles[x.Layer])
                    .Where(x => !compositeItem.IsGroupOnly || (compositeItem.Group != 0 && compositeItem.Group == x.Group))
                    //自分よりも下位で、GroupRange範囲のitemのみ描画する
                    .Where(x => compositeItem.Layer < x.Layer && !(x.Layer > compositeItem.Layer + compositeItem.GroupRange));
            }
            // Otherwise every item covering the frame that is not hidden and sits on a visible
            // layer is returned, whatever its layer or group.
            return items.Where(x => x.Contains(frame) && !x.IsHidden && layerSettings.IsVisibles[x.Layer]);
        }
    }
}
