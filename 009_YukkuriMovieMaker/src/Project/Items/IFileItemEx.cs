/*
 * Moves an item's missing file paths from an old base folder to a new one, resolving each path
 * relative to the old base against the new base.
 */
using System.IO;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Project.Items
{
    internal static class IFileItemEx
    {

        public static void UpdateFilePath(this IFileItem item, string oldBasePath, string newBasePath)
        {
            if (item == null || string.IsNullOrWhiteSpace(oldBasePath) || string.IsNullOrWhiteSpace(newBasePath)) { return; }

            foreach (var (oldFile, newFile) in item.GetFiles()
                .Distinct()
                .Where(file=>!string.IsNullOrWhiteSpace(file))
                .Where(file=> File.Exists(file) == false)
                .Select(file => {
                    try
                    {
                        // The trailing backslash makes the base a folder, so its last segment
                        // stays in the relative path; a literal % becomes %25 so the Uri does not
                        // read it as an escape. For example, old base C:\a, file C:\a\img\x.png
                        // and new base D:\b give D:\b\img\x.png.
                        var perPath = new Uri((oldBasePath + "\\").Replace("%", "%25"));
                        var path = new Uri(file.Replace("%", "%25"));
                        var relPath = perPath.MakeRelativeUri(path);
                        var newPath = new Uri(new Uri((newBasePath + "\\").Replace("%", "%25")), relPath);

                        return (file, newPath.LocalPath.Replace("%20", " ").Replace("%25", "%"));
                    }
                    catch (UriFormatException)
                    {
                        // Null pairs from paths that cannot be parsed are filtered out below.
                        return (null, null);
                    }
                }).Where(pair => pair.Item1 is not null && pair.Item2 is not null && pair.Item1 != pair.Item2 && File.Exists(pair.Item2)) )
            {
                // Reached only for missing files whose rebased path differs from the old one and
                // exists on disk.
                item.ReplaceFile(oldFile, newFile);
            }
        }
    }
}
