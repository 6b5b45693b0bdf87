/*
 * Marks the plugin class that GetPrimaryPlugin returns for its kind.
 */
namespace YukkuriMovieMaker.Plugin
{
    [AttributeUsage(AttributeTargets.Class)]
    public class PrimaryPluginAttribute : Attribute		
    {
        public PrimaryPluginAttribute()
        {
        }
    }
}
