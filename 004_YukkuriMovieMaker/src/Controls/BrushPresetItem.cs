/*
 * View model for one entry in a brush preset list, where a null Preset means the custom entry.
 * Name and IsFavorite are read from the preset, and the preset's changes to either are re-raised
 * as this item's own so bound views stay current. Dispose detaches that handler and does its work
 * only once.
 */
using System.ComponentModel;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Controls
{
    /// <summary>
    /// ブラシプリセットのViewModel
    /// </summary>
    public class BrushPresetItem : Bindable, IDisposable
    {
        private bool disposed;

        /// <summary>
        /// プリセット（カスタムの場合はnull）
        /// </summary>
        public BrushPreset? Preset { get; }

        /// <summary>
        /// 表示名
        /// </summary>
        public string Name => Preset?.Name ?? Resources.Localization.Texts.Custom;

        /// <summary>
        /// カスタムかどうか
        /// </summary>
        public bool IsCustom => Preset == null;

        /// <summary>
        /// お気に入り
        /// </summary>
        public bool IsFavorite
        {
            get => Preset?.IsFavorite ?? false;
            // Writes go to the preset and are dropped for the custom entry, whose IsFavorite
            // always reads false.
            set
            {
                if (Preset != null)
                {
                    Preset.IsFavorite = value;
                    OnPropertyChanged();
                }
            }
        }

        public BrushPresetItem(BrushPreset? preset)
        {
            Preset = preset;
            if (Preset != null)
            {
                Preset.PropertyChanged += Preset_PropertyChanged;
            }
        }

        /// <summary>
        /// Maps the preset's property names onto this item's: a Name change refreshes Name, an
        /// IsFavorite change refreshes IsFavorite, and other changes are ignored.
        /// </summary>
        private void Preset_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(BrushPreset.Name))
            {
                OnPropertyChanged(nameof(Name));
            }
            if (e.PropertyName == nameof(BrushPreset.IsFavorite))
            {
                OnPropertyChanged(nameof(IsFavorite));
            }
        }

        public void Dispose()
        {
            // The disposed flag keeps a second call from unsubscribing again.
            if (disposed)
                return;

            disposed = true;

            if (Preset != null)
            {
                Preset.PropertyChanged -= Preset_PropertyChanged;
            }
        }
    }
}
