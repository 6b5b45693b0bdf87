/*
 * Holds the single application-wide theme selection and swaps the theme resource dictionary in the
 * WPF application's merged dictionaries. Subscribers are notified through ThemeChanged after the
 * swap.
 */
using System.Windows;

namespace YukkuriMovieMaker.Plugin;

public class ThemeManager
{
    public static ThemeManager Instance { get; } = new ThemeManager();
    public string CurrentTheme { get; private set; } = "pack://application:,,,/YukkuriMovieMaker;component/Themes/NormalColor.xaml";

    /// <summary>
    /// Takes the last path segment up to its first dot, so .../Themes/NormalColor.xaml gives
    /// NormalColor.
    /// </summary>
    public string CurrentThemeName => CurrentTheme?.Split('/', '\\').LastOrDefault()?.Split('.').FirstOrDefault() ?? "NormalColor";
    public class ThemeChangedEventArgs : EventArgs
    {
        public ThemeChangedEventArgs(string theme)
        {
            Theme = theme;
        }

        public string Theme { get; }
    }

    public event EventHandler<ThemeChangedEventArgs>? ThemeChanged;

    private ThemeManager()
    {

    }

    public void LoadTheme(string uri)
    {
        CurrentTheme = uri;
        // Replaces the entry at index 1, so the application's merged dictionaries must already
        // hold at least two entries.
        Application.Current.Resources.MergedDictionaries[1] = new ResourceDictionary { Source = new Uri(uri, UriKind.Absolute) };
        ThemeChanged?.Invoke(this, new ThemeChangedEventArgs(uri));
    }
}
