/*
 * Caches, for one list of timeline items, which visible group items apply to each video item and
 * which video items each group contains. Visible groups are fixed at construction from non-hidden
 * groups on visible layers. GetParentGroups and GetChildren compute on first request and
 * afterwards return the same list instance, so changing a returned list changes later results.
 * GetChildren calls GetParentGroups and fills both caches.
 */
using System.Collections.Generic;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.Player.Video
{
    /// <summary>
    /// OutputFrame ごとのレイヤー走査で同じ GroupItem に対し IsComposite・GroupRange 計算が
    /// 繰り返されるのを防ぐため、Evaluator の Draw/Select 呼び出し中だけ存在する
    /// 使い捨てキャッシュ。
    /// </summary>
    internal class TimelineGroupResolver
    {
        private readonly IReadOnlyList<IItem> items;
        private readonly List<GroupItem> visibleGroups;
        private readonly Dictionary<IItem, List<GroupItem>> parentGroupsCache = [];
        private readonly Dictionary<GroupItem, List<IVideoItem>> childrenCache = [];

        public TimelineGroupResolver(IReadOnlyList<IItem> items, System.Func<int, bool> isLayerVisible)
        {
            this.items = items;
            visibleGroups = items
                .OfType<GroupItem>()
                .Where(x => !x.IsHidden && isLayerVisible(x.Layer))
                .ToList();
        }

        public List<GroupItem> GetParentGroups(IVideoItem item)
        {
            if (parentGroupsCache.TryGetValue(item, out var cached))
            {
                return cached;
            }
            var value = ComputeParentGroups(item);
            parentGroupsCache[item] = value;
            return value;
        }

        /// <summary>
        /// TimelineVideoSource.GetParentGroups 相当。
        /// </summary>
        private List<GroupItem> ComputeParentGroups(IItem item)
        {
            // Parents are ordered highest layer first, and the list stops before the first
            // compress-frame group, dropping it and every group after it in that order.
            return GetParentsAndGrandparents(item, visibleGroups)
                .Distinct()
                .OrderByDescending(x => x.Layer)
                .TakeWhile(x => !x.IsCompressFrame)
                .ToList();
        }

        /// <summary>
        /// TimelineVideoSource.GetParentsAndGrandparents 相当。
        /// </summary>
        private IEnumerable<GroupItem> GetParentsAndGrandparents(IItem item, IReadOnlyList<GroupItem> groups)
        {
            var parents = GetParents(item, groups).ToList();
            foreach (var parent in parents)
            {
                yield return parent;
            }

            // Parents already found are removed from the candidates before recursing, so each
            // deeper level searches fewer groups; a group reached through two parents is removed
            // later by Distinct.
            var grandParentGroups = groups.Except(parents).ToList();
            foreach (var parent in parents.SelectMany(x => GetParentsAndGrandparents(x, grandParentGroups)))
            {
                yield return parent;
            }
        }

        private static IEnumerable<GroupItem> GetParents(IItem item, IReadOnlyList<GroupItem> groups)
        {
            // An item falls under a group when its layer is above the group's and within
            // GroupRange, so a group on layer 2 with range 3 covers layers 3 to 5. A group-only
            // group also needs a nonzero Group equal to the item's.
            return groups
                .Where(x => !x.IsGroupOnly || (x.Group != 0 && x.Group == item.Group))
                .Where(g => g.Layer < item.Layer && item.Layer <= g.Layer + g.GroupRange);
        }

        /// <summary>
        /// TimelineVideoSource.GetChildren 相当。
        /// </summary>
        public List<IVideoItem> GetChildren(GroupItem group)
        {
            if (childrenCache.TryGetValue(group, out var cached))
            {
                return cached;
            }
            var value = items
                .OfType<IVideoItem>()
                .Where(x => x is not GroupItem { IsCompressFrame: true })
                .Where(x => GetParentGroups(x).Contains(group))
                .OrderBy(x => x.Layer)
                .ToList();
            childrenCache[group] = value;
            return value;
        }
    }
}
