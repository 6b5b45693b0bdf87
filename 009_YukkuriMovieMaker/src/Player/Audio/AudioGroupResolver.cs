/*
 * Works out which visible group items act on each timeline item, and over which frame spans. The
 * constructor keeps the visible, non-empty groups as candidates. GetSegments computes a segment
 * list once per item and caches it. It walks up through layer ranges from the item to find
 * relevant groups, splits the item's span at their boundaries, and sorts the groups covering each
 * piece nearest first. Each piece then gets its direct groups and its first audio-composite group
 * (its bus). GetBusChildren reuses these cached segments to find the items routed into a bus.
 */
using System.Collections.Concurrent;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.Player.Audio
{
    /// <summary>
    /// タイムラインのグループ<see cref="GroupItem"/>/<see cref="IAudioItem"/>に対して、
    /// 目的のアイテムまでどのグループが関わっているかを判定します。
    /// </summary>
    internal class AudioGroupResolver
    {
        private readonly List<GroupItem> candidateGroups;
        /// <summary>
        /// Filled lazily by GetSegments. Under a race, ComputeSegments may run more than once for
        /// one item, but only one list is kept.
        /// </summary>
        private readonly ConcurrentDictionary<IItem, List<AudioGroupSegment>> segmentsCache = new();

        public AudioGroupResolver(IEnumerable<IItem> items,Func<int, bool> isLayerVisible)
        {
            // Hidden groups, groups on invisible layers and zero-length groups are dropped here
            // once, so no later query sees them.
            candidateGroups = items
                .OfType<GroupItem>()
                .Where(x => !x.IsHidden && isLayerVisible(x.Layer) && x.Length > 0)
                .ToList();
        }

        /// <summary>
        /// True when no candidate group composites audio or has an enabled audio effect, meaning no
        /// candidate can change any item's audio.
        /// </summary>
        public bool HasNoAudioGroups => !candidateGroups.Any(x => x.IsAudioComposite || x.AudioEffects.Any(e => e.IsEnabled));

        public List<AudioGroupSegment> GetSegments(IItem item)
        {
            return segmentsCache.GetOrAdd(item, ComputeSegments);
        }

        private List<AudioGroupSegment> ComputeSegments(IItem item)
        {
            var start = item.Frame;
            var end = item.Frame + item.Length;

            var groups = GetRelevantGroups(item);

            // The set keeps edges ordered and unique. For example, item 100..150 and group
            // 120..200 give edges {100,120,150}, which yield the pieces 100-120 and 120-150.
            var edges = new SortedSet<int>() { start, end };

            foreach (var group in groups)
            {
                if (start < group.Frame && group.Frame < end)
                {
                    edges.Add(group.Frame);
                }

                var groupEnd = group.Frame + group.Length;
                if (start < groupEnd && groupEnd < end)
                {
                    edges.Add(groupEnd);
                }
            }

            var segments = new List<AudioGroupSegment>();

            var edgeList = edges.ToList();
            for (var i = 0; i + 1 < edgeList.Count; i++)
            {
                var segmentStart = edgeList[i];
                var segmentEnd = edgeList[i + 1];

                // No edge falls inside a piece, so a group that contains the piece's first frame
                // covers the whole piece.
                var containingGroups = groups
                    .Where(g => g.Contains(segmentStart))
                    .ToList();

                // Highest layer first puts the group nearest the item first, because parents
                // always sit on lower layers than their children.
                var chain = GetParentsAndGrandparents(item, containingGroups)
                    .Distinct()
                    .OrderByDescending(x => x.Layer)
                    .ToList();

                // Groups nearer than the first audio-composite group apply directly. That
                // composite group becomes the bus, or null when there is none.
                var directGroups = chain.TakeWhile(x => !x.IsAudioComposite).ToList();
                var bus = chain.FirstOrDefault(x => x.IsAudioComposite);


                // When the bus and the ordered direct groups match the previous piece, the
                // previous piece is extended. An edge that changes nothing therefore leaves a
                // single segment.
                var lastSegment = segments.LastOrDefault();
                if (lastSegment is not null
                    && lastSegment.Owner == bus
                    && lastSegment.DirectGroups.SequenceEqual(directGroups))
                {
                    lastSegment.EndFrame = segmentEnd;
                }
                else
                {
                    segments.Add(new AudioGroupSegment
                    {
                        StartFrame = segmentStart,
                        EndFrame = segmentEnd,
                        DirectGroups = directGroups,
                        Owner = bus
                    });
                }
            }
            return segments;
        }

        /// <summary>
        /// <paramref name="item"/>に接続している可能性のあるグループ(重なっているグループ)を返します
        /// </summary>
        private List<GroupItem> GetRelevantGroups(IItem item)
        {
            // Only groups whose frame span overlaps the item's span are ever considered, even for
            // ancestors found later.
            var candidates = candidateGroups
                .Where(g => g.IntersectsWith(item.Frame, item.Length))
                .ToList();

            var result = new List<GroupItem>();
            var frontier = new List<IItem>() { item };

            // Breadth-first walk: each round takes the candidates that can parent any frontier
            // member. It removes them so each group is added once, then makes them the next
            // frontier. It stops when a round finds nothing.
            while (frontier.Count > 0 && candidates.Count > 0)
            {
                var parents = candidates
                    .Where(g => frontier.Any(f => CanBeParent(g, f)))
                    .ToList();

                if (parents.Count == 0)
                {
                    break;
                }

                candidates = candidates.Except(parents).ToList();
                result.AddRange(parents);
                frontier = new List<IItem>(parents);
            }

            return result;
        }

        /// <summary>
        /// Yields direct parents first, then their ancestors. Each level removes the groups just
        /// yielded from the list it passes down. Duplicates from different branches are removed by
        /// the caller's Distinct.
        /// </summary>
        private static IEnumerable<GroupItem> GetParentsAndGrandparents(IItem item, IReadOnlyList<GroupItem> groups)
        {
            var parents = GetParents(item, groups).ToList();
            foreach (var p in parents)
            {
                yield return p;
            }

            var grandParentGroups = groups.Except(parents).ToList();
            foreach (var g in parents.SelectMany(x => GetParentsAndGrandparents(x, grandParentGroups)))
            {
                yield return g;
            }
        }

        private static IEnumerable<GroupItem> GetParents(IItem item, IReadOnlyList<GroupItem> groups)
        {
            return groups.Where(g => CanBeParent(g, item));
        }

        /// <summary>
        /// The item's layer must lie in (group.Layer, group.Layer + GroupRange]. For example, Layer
        /// 2 with GroupRange 3 covers layers 3 to 5. A group-only group also needs a nonzero Group
        /// value equal to the item's.
        /// </summary>
        private static bool CanBeParent(GroupItem group, IItem item)
        {
            return group != item
                && (group.IsGroupOnly == false
                    || (group.Group != 0 && group.Group == item.Group))
                && group.Layer < item.Layer
                && item.Layer <= group.Layer + group.GroupRange;
        }


        /// <summary>
        /// <paramref name="bus"/>に読み込まれているアイテムを返します
        /// </summary>
        public List<IItem> GetBusChildren(GroupItem bus,IEnumerable<IItem> items, Func<int, bool> isLayerVisible)
        {
            // Keeps visible audio items and audio-composite groups that have at least one segment
            // owned by the bus, sorted by ascending layer.
            return
                items
                .Where(x => x is IAudioItem || x is GroupItem { IsAudioComposite: true })
                .Where(x => !x.IsHidden && isLayerVisible(x.Layer))
                .Where(x => GetSegments(x).Any(s => s.Owner == bus))
                .OrderBy(x => x.Layer)
                .ToList();
        }

    }
}
