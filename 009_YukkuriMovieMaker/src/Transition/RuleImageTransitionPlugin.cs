/*
 * Registers the rule image transition under its localized name. On each request it returns a new
 * RuleImageTransitionParameter, so every created transition gets its own parameter object.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin.Transition;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;
using Rect = Vortice.Mathematics.Rect;
using Size = Vortice.Mathematics.Size;

namespace YukkuriMovieMaker.Transition
{
    internal class RuleImageTransitionPlugin : ITransitionPlugin
    {
        public string Name => Texts.RuleImageTransitionPluginName;

        public ITransitionParameter CreateTransitionParameter()
        {
            return new RuleImageTransitionParameter();
        }
    }
}
