using System.Collections.Immutable;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.ViewModels
{
    /// <summary>
    /// One category of file-source plug-ins in the plug-in loader settings: its title and the
    /// plug-ins in their saved order, shown by name (a type no loaded plug-in has shows its full name).
    /// </summary>
    internal class PluginLoaderPluginCategoryViewModel(string title, Func<ImmutableList<string>> getPluginTypeNames) : Bindable
    {
        public string Title { get; } = title;

        public IEnumerable<string> Plugins => getPluginTypeNames()
            .Select(typeName => PluginLoader.UserPlugins.FirstOrDefault(x => x.GetType().FullName == typeName)?.Name ?? typeName);
    }
}
