/*
 * Describes one entry in an effect selector: its id, display text, categories, keywords and flags,
 * plus a favorite state kept in the shared EffectSettings favorites by Id. Subclasses supply
 * CreateEffects to build the effects the entry stands for.
 */
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Controls
{
    public abstract class EffectSelectorItemBase<T>(string display, IEnumerable<string> categories, IEnumerable<string> keywords, string id, bool isAviUtlSupported, bool isUserEffect)
    {
        public string Id { get; } = id;

        public string Display { get; private set; } = display;

        /// <summary>
        /// Reads and writes the shared favorites collection under a lock on that collection. Adding
        /// checks first so an Id is stored at most once, and removing happens only when it is
        /// present.
        /// </summary>
        public bool IsFavorite
        {
            get
            {
                lock (EffectSettings.Default.FavoriteEffects)
                {
                    return EffectSettings.Default.FavoriteEffects.Contains(Id);
                }
            }
            set
            {
                lock (EffectSettings.Default.FavoriteEffects)
                {
                    if (value)
                    {
                        if (!EffectSettings.Default.FavoriteEffects.Contains(Id))
                        {
                            EffectSettings.Default.FavoriteEffects.Add(Id);
                        }
                    }
                    else
                    {
                        if (EffectSettings.Default.FavoriteEffects.Contains(Id))
                        {
                            EffectSettings.Default.FavoriteEffects.Remove(Id);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// AviUtl互換
        /// </summary>
        public bool IsAviUtlSupported { get; private set; } = isAviUtlSupported;

        /// <summary>
        /// カテゴリ
        /// </summary>
        public List<string> Categories { get; private set; } = [.. categories];

        public List<string> Keywords { get; private set; } = [.. keywords];

        public bool IsUserEffect { get; } = isUserEffect;

        /// <summary>
        /// Builds the effects for this entry. Each subclass decides what this produces.
        /// </summary>
        public abstract IEnumerable<T> CreateEffects();
    }
}
