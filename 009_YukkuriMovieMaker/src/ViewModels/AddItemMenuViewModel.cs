/*
 * Builds a nested menu of item templates from ItemSettings.Default. Each directory item keeps the
 * templates whose path lies below its own path and whose group matches, or all groups for All.
 * Deeper templates become subdirectory items, and templates exactly one level down become
 * add-command items, both in natural order. Disposing a directory disposes its whole subtree.
 */
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.ViewModels
{
    internal class AddTemplateDirectoryMenuItemViewModel : AddTemplateMenuItemViewModel
    {
        /// <summary>
        /// The header is the last path segment, so an empty root path gives a null header.
        /// </summary>
        public AddTemplateDirectoryMenuItemViewModel(YukkuriMovieMaker.Settings.ItemTemplateGroup group, string[] path) : base(path.LastOrDefault(), CreateItems(group, path), AddTemplateCommandMode.Directory, true)
        {
        }
        static readonly NaturalComparer comparer = new NaturalComparer();

        private static IEnumerable<AddTemplateMenuItemViewModel> CreateItems(YukkuriMovieMaker.Settings.ItemTemplateGroup group, string[] path)
        {
            var templates = ItemSettings.Default.Templates.Where(x => group is ItemTemplateGroup.All || x.Group == group).Where(t =>
            {
                // A template must lie strictly deeper than this path; equal length is rejected.
                if (path.Length >= t.Path.Length)
                {
                    return false;
                }
                return t.Path.Take(path.Length).Zip(path).All(x => x.First == x.Second);
            });

            // Example: with path ["A"], a template path ["A","B","C"] contributes folder "B",
            // while ["A","x"] has length 2 and becomes a command here.
            var folders = templates.Where(t => path.Length + 1 < t.Path.Length).Select(x => x.Path[path.Length]).Distinct().OrderBy(x => x, comparer);
            var files = templates.Where(t => path.Length + 1 == t.Path.Length).OrderBy(x => x.Name, comparer);

            foreach (var folder in folders)
            {
                yield return new AddTemplateDirectoryMenuItemViewModel(group, [.. path, folder]);
            }

            foreach (var t in files)
            {
                yield return new AddTemplateCommandMenuItemViewModel(t, AddTemplateCommandMode.Add);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Child directories dispose their own children in turn.
                foreach (AddTemplateMenuItemViewModel item in Items)
                {
                    item.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
    internal class AddTemplateRegisterCommandMenuItemViewModel : AddTemplateMenuItemViewModel
    {
        public AddTemplateRegisterCommandMenuItemViewModel(string header, IEnumerable<AddTemplateMenuItemViewModel> items, AddTemplateCommandMode commandMode, YukkuriMovieMaker.Settings.ItemTemplateGroup group) : base(header, items, commandMode, true)
        {
            CommandParameter = group;
        }

        public YukkuriMovieMaker.Settings.ItemTemplateGroup CommandParameter { get; }
    }
}
