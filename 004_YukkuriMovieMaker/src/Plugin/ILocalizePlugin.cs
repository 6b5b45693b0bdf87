/*
 * A plug-in that is told through SetCulture which CultureInfo to use.
 */
using System.Globalization;

namespace YukkuriMovieMaker.Plugin;

public interface ILocalizePlugin : IPlugin
{
    void SetCulture(CultureInfo cultureInfo);
}
