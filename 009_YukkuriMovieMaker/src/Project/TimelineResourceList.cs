/*
 * Gathers the resources used by timeline items into an observable list with one entry per type and
 * name, and writes that list out as tab-separated text or as space-separated content ids. Each
 * entry keeps its source resource and editable name, author, content id and note, and the text
 * output reads those edited values.
 */
using System.Collections.ObjectModel;
using System.Text;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Project
{
    /// <summary>
    /// The resources (files, fonts, plug-ins, content ids) that the items of every scene use, one entry per resource.
    /// </summary>
    public class TimelineResourceList : IDisposable
    {
        public ObservableCollection<TimelineResourceListItem> Items { get; } = [];

        /// <summary>
        /// Takes the resources of every item, in every timeline of the scenes, that implements
        /// IResourceItem.
        /// </summary>
        public TimelineResourceList(Scenes scenes, UndoRedoManager? undoRedoManager)
            : this(scenes.Timelines.SelectMany(x => x.Items).OfType<IResourceItem>().SelectMany(x => x.GetResources()))
        {
        }

        public TimelineResourceList(IEnumerable<TimelineResource> resources)
        {
            // Entries with the same type and name collapse into the first one seen, so two items
            // using one font file give a single entry.
            foreach (var resource in resources.DistinctBy(x => (x.Type, x.Name)))
                Items.Add(new TimelineResourceListItem(resource));
        }

        /// <summary>
        /// One line per resource: type, name, author, content id and note, separated by tabs.
        /// </summary>
        public string ToResourceListText()
        {
            var sb = new StringBuilder();
            foreach (var item in Items)
                sb.AppendLine(string.Join("\t", item.Default.Type, item.Name, item.Author, item.ContentId?.Id ?? "", item.Note));
            return sb.ToString();
        }

        /// <summary>
        /// The content ids of all resources, each once, space separated.
        /// </summary>
        public string ToContentIdListText() => string.Join(" ", Items.Select(x => x.ContentId?.Id).OfType<string>().Distinct());

        public void SaveResourceList(string path) => File.WriteAllText(path, ToResourceListText());

        public void SaveContentIdList(string path) => File.WriteAllText(path, ToContentIdListText());

        public void Dispose()
        {
            Items.Clear();
        }
    }

    public class TimelineResourceListItem : Bindable
    {
        /// <summary>
        /// The resource as found; the name and content id start from it, while author and note
        /// start empty.
        /// </summary>
        public TimelineResource Default { get; }

        string name;
        public string Name { get => name; set => Set(ref name, value); }

        string author = "";
        public string Author { get => author; set => Set(ref author, value); }

        ContentId? contentId;
        public ContentId? ContentId { get => contentId; set => Set(ref contentId, value); }

        string note = "";
        public string Note { get => note; set => Set(ref note, value); }

        public TimelineResourceListItem(TimelineResource resource)
        {
            Default = resource;
            name = resource.Name;
            ContentId.TryParse(resource.ContentId, out contentId);
        }
    }
}
