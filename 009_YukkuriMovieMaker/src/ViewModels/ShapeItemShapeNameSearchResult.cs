/*
 * Treats the display name of a shape item's shape type as searchable text. Names come from the
 * loaded shape plugins: GetName maps a type to the first plugin of exactly that type,
 * TryGetShapeType maps a name back to the first plugin with that name, and Replace goes from name
 * to replaced text to type.
 */
using System.Collections.Immutable;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Shape;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.ViewModels
{
    class ShapeItemShapeNameSearchResult : ISearchResult
    {
        private readonly ShapeItem item;
        private readonly SearchContext context;

        public IItem Item => item;

        /// <summary>
        /// Recomputed on each read, so it follows later changes of the shape type.
        /// </summary>
        public string HitText => GetName(item.ShapeType2);

        private ShapeItemShapeNameSearchResult(ShapeItem item, SearchContext context)
        {
            this.item = item;
            this.context = context;
        }

        public static bool TryMatch(ShapeItem item, SearchContext context, out ShapeItemShapeNameSearchResult result)
        {
            string name = GetName(item.ShapeType2);
            if (context.Match(name))
            {
                result = new ShapeItemShapeNameSearchResult(item, context);
                return true;
            }
            else
            {
                result = null;
                return false;
            }
        }

        static string GetName(Type type)
        {
            // First throws when no loaded shape plugin has exactly this type.
            return PluginLoader.ShapePlugins.First(x => x.GetType() == type).Name;
        }

        static bool TryGetShapeType(string name, out Type type)
        {
            foreach (IShapePlugin t in PluginLoader.ShapePlugins)
            {
                if (t.Name == name)
                {
                    type = t.GetType();
                    return true;
                }
            }

            type = null;
            return false;
        }

        public void Replace(string to)
        {
            string from = GetName(item.ShapeType2);
            string toValue = context.Replace(from, to);
            // If the replaced text equals no plugin's Name, the shape type stays as it was.
            if (!TryGetShapeType(toValue, out Type toType))
            {
                return;
            }
            item.ShapeType2 = toType;
        }
    }
}
