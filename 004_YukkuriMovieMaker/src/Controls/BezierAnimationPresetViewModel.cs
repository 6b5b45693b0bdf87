/*
 * Wraps an optional BezierAnimationPreset for a preset list, where a null preset stands for the
 * custom entry. Name falls back to the localized Custom text, and the preset's Name changes are
 * re-raised as this view model's own so bound views refresh. Dispose must be called to detach that
 * handler from the preset.
 */
using System;
using System.ComponentModel;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Controls
{
    internal class BezierAnimationPresetViewModel : Bindable, IDisposable
    {
        /// <summary>
        /// 生成元のプリセット
        /// カスタムならnull
        /// </summary>
        public BezierAnimationPreset? Preset { get; }

        public string Name => Preset?.Name ?? Resources.Localization.Texts.Custom;
        public bool IsCustom => this.Preset == null;

        public BezierAnimationPresetViewModel(BezierAnimationPreset? preset)
        {
            Preset = preset;
            if (this.Preset != null)
            {
                this.Preset.PropertyChanged += Preset_PropertyChanged;
            }
        }

        private void Preset_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(this.Preset.Name):
                    this.OnPropertyChanged(nameof(Name));
                    break;
            }
        }

        /// <summary>
        /// Gives null for the custom entry, otherwise whatever the preset's Create returns.
        /// </summary>
        public BezierAnimation? Create()
        {
            return this.Preset?.Create();
        }

        #region IDisposable Support

        private bool disposedValue = false; // 重複する呼び出しを検出するには

        /// <summary>
        /// Only the preset handler needs removing; a custom entry subscribed to nothing, and
        /// disposedValue makes repeat calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (Preset is not null)
                    {
                        Preset.PropertyChanged -= Preset_PropertyChanged;
                    }
                }
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
