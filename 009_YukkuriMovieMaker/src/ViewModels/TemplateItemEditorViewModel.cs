using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.ViewModels
{
    /// <summary>
    /// One template in the flat list of TemplateEditorViewModel.
    /// </summary>
    internal class TemplateItemEditorViewModel(ItemTemplate template) : Bindable
    {
        int sortOrder;

        public ItemTemplate Template { get; } = template;

        public string Name
        {
            get => Template.Name;
            set => Set(() => Template.Name, value);
        }

        public int SortOrder
        {
            get => sortOrder;
            set => Set(ref sortOrder, value);
        }
    }
}
