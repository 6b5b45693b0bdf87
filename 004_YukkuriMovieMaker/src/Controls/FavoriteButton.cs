/*
 * Toggle button whose look comes from the default style keyed to its own type, registered in the
 * static constructor.
 */
using System.Windows;
using System.Windows.Controls.Primitives;

namespace YukkuriMovieMaker.Controls
{
    /// <summary>
    /// お気に入りボタン
    /// </summary>
    public class FavoriteButton : ToggleButton
    {
        static FavoriteButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FavoriteButton), new FrameworkPropertyMetadata(typeof(FavoriteButton)));
        }
    }
}
