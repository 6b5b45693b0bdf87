/*
 * Registers the double slide door transition under a localized name, and returns a new
 * DoubleSlideDoorTransitionParameter on every request.
 */
using YukkuriMovieMaker.Plugin.Transition;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Transition
{
    internal class DoubleSlideDoorTransitionPlugin : ITransitionPlugin
    {
        public string Name => Texts.DoubleSlideDoorTransitionPluginName;

        public ITransitionParameter CreateTransitionParameter()
        {
            return new DoubleSlideDoorTransitionParameter();
        }
    }
}
