/*
 * Wraps a timeline resource list item for binding, passing edits straight through to the item and
 * turning its content id into text and back.
 */
using System.ComponentModel.DataAnnotations;
using System.Linq;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project;

namespace YukkuriMovieMaker.ViewModels;

class ResourceListItemViewModel : Bindable
{
    public ResourceListItemViewModel(TimelineResourceListItem item)
    {
        Resource = item;
    }
    public TimelineResourceListItem Resource { get; }
    /// <summary>
    /// Looks up the Display attribute on the enum field named by the type's value; First throws if
    /// that field has no such attribute.
    /// </summary>
    public string ResourceType => Resource.Default.Type.GetType().GetField(Resource.Default.Type.ToString()).GetCustomAttributes(typeof(DisplayAttribute), false).OfType<DisplayAttribute>().First().GetName();
    public string Name
    {
        get => Resource.Name;
        set => Set(() => Resource.Name, value);
    }
    public string Author
    {
        get => Resource.Author;
        set => Set(() => Resource.Author, value);
    }
    public string ContentId
    {
        // A missing content id reads as null.
        get => Resource.ContentId is null ? null : Resource.ContentId.Id;
        // Text that TryParse rejects, including null, clears the stored id to null.
        set => Set(() => Resource.ContentId, Commons.ContentId.TryParse(value, out var contentId) ? contentId : null);
    }
    public string Note
    {
        get => Resource.Note;
        set => Set(() => Resource.Note, value);

    }
}
