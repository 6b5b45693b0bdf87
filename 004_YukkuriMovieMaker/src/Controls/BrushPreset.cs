/*
 * Stores a named brush preset with a favourite flag, raising change notifications through Bindable
 * for each property. The parameterless constructor leaves an empty name and a new Brush, while the
 * two-argument one and CreateBrush pass the brush through GetClone and fall back to a new Brush
 * when that gives null, so neither stores nor returns a null brush.
 */
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Json;
using YukkuriMovieMaker.Plugin.Brush;

namespace YukkuriMovieMaker.Controls
{
    /// <summary>
    /// ブラシプリセット
    /// </summary>
    public class BrushPreset : Bindable
    {
        private string name = string.Empty;
        private bool isFavorite = false;
        /// <summary>
        /// Set here so BrushData is non-null even when the parameterless constructor is used for
        /// serialization.
        /// </summary>
        private Plugin.Brush.Brush brushData = new();

        /// <summary>
        /// プリセット名
        /// </summary>
        public string Name
        {
            get => name;
            set => Set(ref name, value);
        }

        /// <summary>
        /// お気に入り
        /// </summary>
        public bool IsFavorite
        {
            get => isFavorite;
            set => Set(ref isFavorite, value);
        }

        /// <summary>
        /// ブラシデータ
        /// </summary>
        public Plugin.Brush.Brush BrushData
        {
            get => brushData;
            set => Set(ref brushData, value);
        }

        /// <summary>
        /// デフォルトコンストラクタ（シリアライズ用）
        /// </summary>
        public BrushPreset()
        {
        }

        /// <summary>
        /// プリセットを作成
        /// </summary>
        /// <param name="name">プリセット名</param>
        /// <param name="brush">ブラシの状態</param>
        public BrushPreset(string name, Plugin.Brush.Brush brush)
        {
            Name = name;
            BrushData = brush.GetClone() ?? new Plugin.Brush.Brush();
        }

        /// <summary>
        /// クローンを作成
        /// </summary>
        /// <returns>ブラシのクローン</returns>
        public Plugin.Brush.Brush CreateBrush()
        {
            // Each call returns GetClone's result, or a new Brush when that is null.
            return BrushData.GetClone() ?? new Plugin.Brush.Brush();
        }
    }
}
