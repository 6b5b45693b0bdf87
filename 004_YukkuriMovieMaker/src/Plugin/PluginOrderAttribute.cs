/*
 * Gives a plugin class a sort key: lower Order values come first in PluginLoader.Plugins, and
 * unmarked classes come last.
 */
namespace YukkuriMovieMaker.Plugin
{
    [AttributeUsage(AttributeTargets.Class)]
    public class PluginOrderAttribute : Attribute		
    {
        public PluginOrderAttribute(int order)
        {
            Order = order;
        }
      
        public int Order
        {
            get;
        }
    }
}
