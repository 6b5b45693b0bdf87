/*
 * Builds a WPF resource dictionary that maps each tool's view model type to its view.
 */
using System.Windows;

namespace YukkuriMovieMaker.Plugin;

public static partial class ToolManager
{
    private static ResourceDictionary? resourceDictionary;
    /// <summary>
    /// Built on first access and then cached, so tools that appear later are not added.
    /// </summary>
    public static ResourceDictionary ResourceDictionary => resourceDictionary ??= CreateResourceDictionary();
    private static ResourceDictionary CreateResourceDictionary()
    {
        ResourceDictionary resourceDictionary = [];
        foreach (IToolPlugin tool in Tools)
        {
            // A DataTemplate keyed by the view model type lets WPF pick the tool's view
            // implicitly.
            DataTemplate template = new(tool.ViewModelType)
            {
                VisualTree = new FrameworkElementFactory(tool.ViewType)
            };
            resourceDictionary.Add(template.DataTemplateKey, template);
        }
        return resourceDictionary;
    }
}
