/*
 * Orders the loaded transition plugins so the none and switch plugins come first, and finds a
 * loaded plugin by its exact runtime type.
 */
using System.Runtime.CompilerServices;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Transition;

namespace YukkuriMovieMaker.Transition
{
    public class TransitionFactory
    {
        public static IEnumerable<ITransitionPlugin> OrderdPlugins
        {
            get
            {
                // OrderBy is stable, so plugins keyed 100 keep their loader order after None (0)
                // and Switch (1).
                return PluginLoader.TransitionPlugins.OrderBy(x =>
                {
                    switch (x)
                    {
                        case NoneTransitionPlugin:
                            return 0;
                        case SwitchTransitionPlugin:
                            return 1;
                        default:
                            return 100;
                    }
                });
            }
        }
        public static ITransitionPlugin GetPlugin(Type type)
        {
            // This throws InvalidOperationException when no loaded plugin has exactly this type,
            // and subclasses do not match.
            return PluginLoader.TransitionPlugins.First(x => x.GetType() == type);
        }
    }
}
