using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.ViewModels;

/// <summary>
/// A menu entry that also carries an ItemTemplate.
/// </summary>
class AddTemplateCommandMenuItemViewModel : AddTemplateMenuItemViewModel
{
    public ItemTemplate Template { get; }
}
