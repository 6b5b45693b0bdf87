/*
 * Converts effect category names between stored keys and displayed text, and parses and formats
 * comma-separated category lists for effect templates. The keys for a category definition type are
 * the values of its public static string fields plus three common keys. A key beginning with the
 * global prefix is displayed as the matching property of Texts. Any other text passes through
 * unchanged in both directions.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Runtime.InteropServices;
using System.Reflection;
using YukkuriMovieMaker.Resources.Localization;
using static YukkuriMovieMaker.Resources.Localization.Texts;

namespace YukkuriMovieMaker.Controls
{
    public static class EffectTypeGrouping
    {
        public static string ResolveCategoryName(string category, System.Type categoryDefinitionType)
        {
            return GetStandardCategoryKeys(categoryDefinitionType).Contains(category)
                ? GetKeyText(category)
                : category;
        }
        public static string ToCategoryKey(string name, System.Type categoryDefinitionType)
        {
            // Works in the opposite direction to ResolveCategoryName: it returns the first
            // standard key whose display text equals name, otherwise name itself.
            return GetStandardCategoryKeys(categoryDefinitionType).FirstOrDefault(key => GetKeyText(key) == name) ?? name;
        }
        internal static ImmutableArray<string> GetStandardCategoryKeys(System.Type categoryDefinitionType)
        {
            // The reflection runs once per type, and its result is cached in standardCategoryKeys.
            return standardCategoryKeys.GetOrAdd(categoryDefinitionType, type => ImmutableCollectionsMarshal.AsImmutableArray(type.GetFields(BindingFlags.Public | BindingFlags.Static)
                .Select(field => field.GetValue(null))
                .OfType<string>()
                .Concat(commonCategoryKeys).ToArray()));
        }
        private static string GetKeyText(string key)
        {
            // Example: "YMM4Key_EffectEtcGroupName" reads Texts.EffectEtcGroupName. A key without
            // the prefix, or one with no such string property, is returned as it is.
            return key.StartsWith(GlobalKeyPrefix, System.StringComparison.Ordinal)
                && typeof(Texts).GetProperty(key[GlobalKeyPrefix.Length..])?.GetValue(null) is string text
                ? text
                : key;
        }
        #region テンプレートカテゴリ
        public static string[] ResolveTemplateCategories(string[] categories, System.Type categoryDefinitionType)
        {
            var resolved = categories
                .Where(x => !string.IsNullOrWhiteSpace(x))
                .Select(x => ResolveCategoryName(x, categoryDefinitionType))
                .ToArray();
            // An empty or all-blank list resolves to the single template group name.
            return resolved.Length == 0 ? [EffectTemplateGroupName] : resolved;
        }
        public static string[] ParseTemplateCategoryText(string text, System.Type categoryDefinitionType)
        {
            string[] categories = SplitCategories(text);
            // A list holding only the template group name parses to an empty array. That name is
            // the default ResolveTemplateCategories supplies.
            bool isHiddenCategoryOnly = categories.Length > 0 && new[] { EffectTemplateGroupName }.ToHashSet().SetEquals(categories);
            return categories.Length == 0 || isHiddenCategoryOnly ? [] : [.. categories.Select(x => ToCategoryKey(x, categoryDefinitionType))];
        }
        public static string[] SplitCategories(string text)
        {
            return text is null
                ? []
                : [.. text.Split(separators, System.StringSplitOptions.TrimEntries | System.StringSplitOptions.RemoveEmptyEntries).Distinct()];
        }
        public static string JoinCategories(IEnumerable<string> categories)
        {
            return string.Join(", ", categories);
        }
        public static string[] WithPluginCategory(string[] categories, bool isUserEffect)
        {
            // For a user effect, the plugin category name is placed first exactly once. Otherwise
            // the same array is returned unchanged.
            return !isUserEffect
                ? categories
                : new List<string> { PluginEffectCategoryName }.Concat(categories.Where(category => category != PluginEffectCategoryName)).ToArray();
        }
        private static readonly char[] separators = ['、', ','];
        private static readonly string[] commonCategoryKeys = ["YMM4Key_EffectEtcGroupName", "YMM4Key_EffectTemplateGroupName", "YMM4Key_PluginEffectCategoryName"];
        private static readonly ConcurrentDictionary<System.Type, ImmutableArray<string>> standardCategoryKeys = new();
        internal const string GlobalKeyPrefix = "YMM4Key_";
        #endregion
    }
}
