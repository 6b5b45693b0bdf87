using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.ViewModels;

/// <summary>
/// A menu entry that also carries an ItemTemplate.
/// </summary>
class AddTemplateCommandMenuItemViewModel : AddTemplateMenuItemViewModel
{
    /// <summary>
    /// The header is the template's own name, the last segment of its path.
    /// </summary>
    public AddTemplateCommandMenuItemViewModel(ItemTemplate template, AddTemplateCommandMode commandMode)
        : base(template.Path.LastOrDefault() ?? template.Name, [], commandMode)
    {
        Template = template;
    }

    public ItemTemplate Template { get; }
}
