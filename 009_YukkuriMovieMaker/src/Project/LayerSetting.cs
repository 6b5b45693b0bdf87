/*
 * Holds one layer's label, color, visibility and volume as an immutable record, defaulting to no
 * label, transparent, shown and volume 100.
 */
using System.Windows.Media;

namespace YukkuriMovieMaker.Project
{
    /// <summary>
    /// レイヤー設定
    /// </summary>
    /// <param name="Layer">レイヤー番号</param>
    /// <param name="Label">ラベル</param>
    /// <param name="Color">色</param>
    /// <param name="IsHidden">非表示か</param>
    /// <param name="Volume">音量。100が100%</param>
    public record LayerSetting(int Layer, string? Label, Color Color, bool IsHidden, double Volume)
    {
        /// <summary>
        /// Ignores Layer, so new LayerSetting(5) is empty, while Volume 80 makes it non-empty.
        /// </summary>
        public bool IsEmpty() => Label is null && Color == Colors.Transparent && !IsHidden && Volume == 100;

        public LayerSetting(int Layer) : this(Layer, null, Colors.Transparent, false, 100)
        {
        }

        /// <summary>
        /// Layer 0 with the same defaults, so IsEmpty returns true.
        /// </summary>
        public LayerSetting() : this(0, null, Colors.Transparent, false, 100)
        {
        }
    }
}
