/*
 * Reports each video effect on an item whose attribute name matches the search, one result per
 * effect. Replace maps the hit name through the context, builds a new effect of the type with that
 * name, and swaps it in at the old effect's position.
 */
using System.Collections.Immutable;
using System.Reflection;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.ViewModels
{
    class VideoItemEffectNameSearchResult : ISearchResult
    {
        private readonly IVideoItem item;
        private readonly SearchContext context;
        private readonly IVideoEffect effect;

        public IItem Item => item;

        public string HitText => GetName(effect);

        private VideoItemEffectNameSearchResult(IVideoItem item, SearchContext context, IVideoEffect effect)
        {
            this.item = item;
            this.context = context;
            this.effect = effect;
        }

        public static bool TryMatches(IVideoItem item, SearchContext context, out VideoItemEffectNameSearchResult[] results)
        {
            // Each result keeps a reference to its effect object, which Replace later looks up
            // again in the item's list.
            results = item.VideoEffects.Where(effect => context.Match(GetName(effect))).Select(effect => new VideoItemEffectNameSearchResult(item, context, effect)).ToArray();
            return results.Length > 0;
        }

        static string GetName(IVideoEffect effect)
        {
            return GetName(effect.GetType());
        }

        private static string GetName(Type type)
        {
            // Types without VideoEffectAttribute yield null here, and calling GetName on it
            // throws.
            return type.GetCustomAttribute<VideoEffectAttribute>().GetName();
        }

        private bool TryGetEffect(string name, out IVideoEffect effect)
        {
            //名前からエフェクトのタイプを取得
            foreach (Type effectType in PluginAssemblyLoader.Assemblies.SelectMany(x => x.GetTypes()).Where(type => !type.IsInterface && !type.IsAbstract && type.GetInterfaces().Contains(typeof(IVideoEffect))).Where(type =>
            {
                var attr = type.GetCustomAttribute<VideoEffectAttribute>();
                // For an EffectItem only types flagged IsEffectItemSupported pass; for any other
                // item every attributed type passes.
                return attr is not null && (item is not EffectItem || attr.IsEffectItemSupported == item is EffectItem);
            }))
            {
                if (GetName(effectType) == name)
                {
                    // Needs a public parameterless constructor; the replacement is a fresh
                    // instance and takes over no values from the old effect.
                    effect = (IVideoEffect)Activator.CreateInstance(effectType);
                    return true;
                }
            }

            effect = null;
            return false;
        }

        public void Replace(string to)
        {
            string fromName = GetName(effect);
            string toName = context.Replace(fromName, to);

            if (!TryGetEffect(toName, out IVideoEffect toEffect))
            {
                return;
            }

            // The effect may have been removed from the item since the search; then nothing is
            // replaced.
            int index = item.VideoEffects.IndexOf(effect);
            if (index < 0)
            {
                return;
            }

            // Assigns a new list built by removal and insertion, so the position is kept; e.g.
            // replacing B at index 1 in [A, B, C] with X gives [A, X, C].
            item.VideoEffects = item.VideoEffects.Remove(effect).Insert(index, toEffect);
        }
    }
}
