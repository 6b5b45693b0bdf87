/*
 * Copies and pastes arrays of effects through the clipboard as YMM4 JSON stored under one key
 * given at construction, and reports whether the clipboard currently holds such data.
 */
using Newtonsoft.Json;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Json;
using static YukkuriMovieMaker.Commons.DataObjectFormatHandler;

namespace YukkuriMovieMaker.Controls
{
    internal class EffectClipboard<T>(YMM4JsonKeys key) : Bindable where T : class
    {
        YMM4JsonKeys YMM4JsonKey { get; } = key;

        /// <summary>
        /// Reads the clipboard on every access. Copy raises a change notification for it, since the
        /// clipboard content has just changed.
        /// </summary>
        public bool HasValue => FromClipboard().HasYMM4Json(YMM4JsonKey);

        public void Copy(T[] effects)
        {
            // Each effect is cloned through Json.GetClone before being written.
            CopyObjectToClipboardAsYMM4Json(YMM4JsonKey,
                effects.Select(x => Json.Json.GetClone(x)).ToArray());
            OnPropertyChanged(nameof(HasValue));
        }

        public IEnumerable<T> Paste()
        {
            (var isYmmeJson, var value) = FromClipboard().ReadYMM4Json<T[]>(YMM4JsonKey);
            if (isYmmeJson)
            {
                // YMM4 JSON is cloned element by element, and OfType drops any clone that is not a
                // T, including null. Other data is returned as read, or as an empty sequence when
                // nothing was read.
                return (value ?? []).Select(x => Json.Json.GetClone(x)).OfType<T>();
            }
            return value ?? [];
        }
    }
}
