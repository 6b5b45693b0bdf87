/*
 * Turns a flat list of menu items into top-level items and named groups, and then updates an
 * already bound collection to match. Build sorts by the order key, then places favorites in one of
 * two ways: lifted out to the front under Separate, or moved to the top of each bucket under
 * Float. Items with a group name are wrapped in ToolMenuGroup objects. Synchronize then edits an
 * existing ObservableCollection in place by reference. It reuses group objects that have the same
 * header, so bound submenus keep their identity while their children are moved, inserted or
 * trimmed.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace YukkuriMovieMaker.Controls
{
    internal class ToolMenuGroup
    {
        public ToolMenuGroup(string header, IReadOnlyList<object> children)
        {
            Header = header;
            MutableChildren = [.. children];
        }

        public string Header { get; }
        internal ObservableCollection<object> MutableChildren { get; }
        public IReadOnlyList<object> Children => MutableChildren;
    }

    internal static class ToolMenuGrouping
    {
        public static List<object> Build<T>(
            IEnumerable<T> source,
            Func<T, bool> isFavorite,
            Func<T, string?> getGroupName,
            Func<T, double> getOrderKey,
            FavoriteDisplayMode favoriteDisplayMode)
            where T : class
        {
            // OrderBy is a stable sort, so items with equal order keys keep their source order;
            // every later step preserves this order.
            var items = source.OrderBy(getOrderKey).ToList();
            var children = new List<object>();

            if (favoriteDisplayMode == FavoriteDisplayMode.Separate)
            {
                // Under Separate, favorites go first as flat entries whatever their group name,
                // and they are then removed from every group.
                children.AddRange(items.Where(isFavorite));
                items = [.. items.Where(x => !isFavorite(x))];
            }

            // These queries are deferred, so getGroupName runs again each time they are
            // enumerated; null, empty or whitespace names all count as ungrouped.
            var ungrouped = items.Where(x => string.IsNullOrWhiteSpace(getGroupName(x)));
            var grouped = items.Where(x => !string.IsNullOrWhiteSpace(getGroupName(x)));

            children.AddRange(FloatFavorites(ungrouped, isFavorite, favoriteDisplayMode));
            // GroupBy yields groups in the order of each group's first item, so groups appear in
            // the order of their lowest order key, after all ungrouped items.
            foreach (var group in grouped.GroupBy(getGroupName))
            {
                children.Add(new ToolMenuGroup(
                    group.Key!,
                    [.. FloatFavorites(group, isFavorite, favoriteDisplayMode)]));
            }

            return children;
        }

        internal static void Synchronize(ObservableCollection<object> target, IReadOnlyList<object> desired)
        {
            // ToDictionary throws if the target already holds two groups with the same header.
            var existingGroups = target
                .OfType<ToolMenuGroup>()
                .ToDictionary(x => x.Header);
            var synchronizedDesired = new List<object>(desired.Count);

            foreach (var item in desired)
            {
                if (item is ToolMenuGroup desiredGroup &&
                    existingGroups.TryGetValue(desiredGroup.Header, out var existingGroup))
                {
                    // The existing group object is kept and only its children are updated, so a
                    // view bound to it keeps its state.
                    SynchronizeItems(existingGroup.MutableChildren, desiredGroup.Children);
                    synchronizedDesired.Add(existingGroup);
                }
                else
                {
                    synchronizedDesired.Add(item);
                }
            }

            SynchronizeItems(target, synchronizedDesired);
        }

        private static void SynchronizeItems(ObservableCollection<object> target, IReadOnlyList<object> desired)
        {
            // After step i, target[0..i] matches desired[0..i] by reference. For example, target
            // [A,B,C] and desired [C,A]: C is moved from 2 to 0, giving [C,A,B]; A is already at
            // 1; then B is trimmed.
            for (int i = 0; i < desired.Count; i++)
            {
                var item = desired[i];
                // The search starts at i, so the prefix already in place is left alone; if desired
                // holds the same reference twice, the second one is inserted again.
                var existingIndex = IndexOfReference(target, item, i);
                if (existingIndex >= 0)
                {
                    target.Move(existingIndex, i);
                }
                else
                {
                    target.Insert(i, item);
                }
            }

            // Anything left past desired.Count was not matched by any desired item, so it is
            // removed from the end.
            while (target.Count > desired.Count)
            {
                target.RemoveAt(target.Count - 1);
            }
        }

        private static int IndexOfReference(IReadOnlyList<object> items, object target, int startIndex)
        {
            for (int i = startIndex; i < items.Count; i++)
            {
                // Reference equality is used instead of Equals, so an equal but distinct object
                // counts as new and is inserted.
                if (ReferenceEquals(items[i], target))
                {
                    return i;
                }
            }
            return -1;
        }

        private static IEnumerable<T> FloatFavorites<T>(
            IEnumerable<T> items,
            Func<T, bool> isFavorite,
            FavoriteDisplayMode favoriteDisplayMode)
            where T : class
        {
            // OrderByDescending on a bool puts true first and is stable. For example, a, b(fav), c
            // becomes b, a, c.
            return favoriteDisplayMode == FavoriteDisplayMode.Float
                ? items.OrderByDescending(isFavorite)
                : items;
        }
    }
}
