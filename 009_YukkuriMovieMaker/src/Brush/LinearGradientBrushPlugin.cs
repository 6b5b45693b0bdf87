/*
 * Registers the linear-gradient brush type: it provides a localized display name and creates a new
 * LinearGradientBrushParameter.
 */
using System.ComponentModel.DataAnnotations;
using System.Numerics;
using System.Windows.Media;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin.Brush;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Effects;

namespace YukkuriMovieMaker.Brush
{
    class LinearGradientBrushPlugin : IBrushPlugin
    {
        public string Name { get => Texts.LinearGradientBrushPluginName; }

        /// <summary>
        /// Each call returns a fresh parameter object, so brushes never share settings.
        /// </summary>
        public IBrushParameter CreateBrushParameter() => new LinearGradientBrushParameter { };
    }
}
