using AvalonDock.Themes;
using System.Windows;

namespace YukkuriMovieMaker.Views.Dock.Theme
{
    /// <summary>
    /// An Aero.Normalized theme for AvalonDock
    /// </summary>
    public class DynamicAero2Theme : DictionaryTheme
    {
        /// <summary>Initializes a new instance of the <see cref="DynamicAero2Theme"/> class.</summary>
        public DynamicAero2Theme()
            : base(new ResourceDictionary() { Source = new Uri("/YukkuriMovieMaker;component/Views/Dock/Theme/Theme.xaml", UriKind.Relative) })
        { }
    }
}
