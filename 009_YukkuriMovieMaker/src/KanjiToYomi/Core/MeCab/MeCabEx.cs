/*
 * Pulls one comma-separated field out of a MeCab node's feature string, treating commas inside
 * double quotes as part of the field.
 */
using NMeCab;

namespace YukkuriMovieMaker.KanjiToYomi.Core.MeCab
{
    static class MeCabEx
    {
        /// <summary>
        /// Returns the field at the zero-based index with its quotes kept, or null for an empty
        /// feature or an index past the last field. Example: for 名詞,"a,b",x index 1 gives "a,b",
        /// and an empty field between two commas gives an empty string.
        /// </summary>
        public static string? GetFeatureItem(this MeCabNode node, int index) 
        {
            if(string.IsNullOrEmpty(node.Feature))
            {
                return null;
            }
            int feature_index = 0;
            int start = 0;
            int length = 0;
            bool flag = false;
            var feature = node.Feature.AsSpan();
            for (int i = 0; i < feature.Length; i++)
            {
                length++;

                if (feature[i] == '"')
                {
                    flag = !flag;
                }

                if (!flag && feature[i] == ',')
                {
                    if (feature_index == index)
                    {
                        return new string(feature.Slice(start, length - 1 ));
                    }
                    else
                    {
                        feature_index++;
                        start = i + 1;
                        length = 0;
                    }
                }

                // The last field has no closing comma, so it is taken when the final character is
                // reached.
                if (i == feature.Length - 1 && feature_index == index)
                {
                    return new string(feature.Slice(start, length));
                }
            }

            return null;
        }
    }
}
