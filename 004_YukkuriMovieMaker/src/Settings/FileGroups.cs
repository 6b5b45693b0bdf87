/*
 * Builds one FileGroup for each kind of file dialog, all sharing the same FileExtensions, so edits
 * to that list change every extension-based filter. All lists these groups for lookup by type and
 * for pruning deleted recent files; MP4Folder, a DirectoryGroup, and the custom groups are not in
 * it. GetCustomGroup adds per-key groups on demand next to the fixed ones.
 */
using System.IO;
using Newtonsoft.Json;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Settings
{
    public class FileGroups
    {
        public FileGroup None { get; }

        public FileGroup VideoItem { get; }
        public FileGroup AudioItem { get; }
        public FileGroup ImageItem { get; }

        public FileGroup Project { get; }

        public FileGroup MP4 { get; }
        public DirectoryGroup MP4Folder { get; }

        public FileGroup Exo { get; }

        public FileGroup Transition { get; }
        public FileGroup TachieParts { get; }

        public FileGroup Texture { get; }

        public FileGroup Thumbnail { get; }

        public FileGroup Subtitle { get; }

        public FileGroup PixelShaderSource { get; }

        [JsonIgnore]
        public IEnumerable<FileGroup> All => [
                None,
                VideoItem,
                AudioItem,
                ImageItem,
                Project,
                MP4,
                Exo,
                Transition,
                TachieParts,
                Texture,
                Thumbnail,
                Subtitle,
                PixelShaderSource,
            ];

        [JsonIgnore]
        public FileItemGroup FileItems { get; }
        readonly FileExtensions extensions;

        /// <summary>
        /// Groups that file selectors name by their own key (CustomFileGroupKey), made on first use.
        /// Not saved: a FileGroup read back from JSON would lack the extension list.
        /// </summary>
        [JsonIgnore]
        public Dictionary<string, FileGroup> CustomGroups { get; } = [];

        public FileGroups(FileExtensions extensions)
        {
            this.extensions = extensions;
            None = new(FileGroupType.None, FileType.None, extensions);
            VideoItem = new(FileGroupType.VideoItem, FileType.動画, extensions);
            AudioItem = new(FileGroupType.AudioItem, FileType.音声, extensions);
            ImageItem = new(FileGroupType.ImageItem, FileType.画像, extensions);
            Project = new(FileGroupType.Project, FileType.None, extensions, Texts.FileDialogProjectFilterName + "|*.ymmp;");
            MP4 = new(FileGroupType.MP4, FileType.None, extensions, Texts.FileDialogMp4FilterName + "|*.mp4;");
            MP4Folder = new();
            Exo = new(FileGroupType.Exo, FileType.None, extensions, Texts.FileDialogExoFilterName + "|*.exo;");
            Transition = new(FileGroupType.Transition, FileType.画像, extensions, presetFiles: GetTransitionPresets());
            TachieParts = new(FileGroupType.TachieParts, FileType.動画 | FileType.画像, extensions);
            Texture = new(FileGroupType.Texture, FileType.動画 | FileType.画像, extensions);

            // This filter lists PNG twice under two names, then JPEG with both of its extensions.
            Thumbnail = new(FileGroupType.Thumbnail, FileType.画像, extensions, "PNG|*.png;|" + Texts.PngWithAlphaName + "|*.png|JPEG|*.jpg;*.jpeg;");

            // Bundles the video, audio and image item groups, so those three must be created
            // before this line.
            FileItems = new([
                VideoItem,
                AudioItem,
                ImageItem
                ]);

            // Each subtitle extension X becomes "*X;" and the pieces are joined directly;
            // Aggregate needs at least one extension.
            Subtitle = new(FileGroupType.Subtitle, FileType.None, extensions, Texts.SubtitleFile + "|" + SubtitleFile.GetExtensions().Select(x => "*" + x + ";").Aggregate((a, b) => a + b));
            PixelShaderSource = new FileGroup(FileGroupType.PixelShaderSource, FileType.None, extensions,  Texts.FileDialogPixelShaderSourceFilterName + "|*.hlsl;*.fx;");
        }

        private static IEnumerable<string> GetTransitionPresets()
        {
            // The query is deferred, so the resource and user directories are rescanned every time
            // PresetFiles is enumerated; a missing directory gives nothing, a failing one is
            // logged and skipped, and only .png files in any letter case are kept.
            return new[]
            {
                Path.Combine(AppDirectories.ResourceDirectory, "Transition"),
                Path.Combine(AppDirectories.UserDirectory, "transition"),
            }
            .SelectMany(dir =>
            {
                try
                {
                    return Directory.Exists(dir) ? Directory.GetFiles(dir) : [];
                }
                catch (Exception ex)
                {
                    Log.Default.Write(Texts.GetDefaultTransitionFilesFailedMessage, ex);
                    return [];
                }
            })
            .Where(file => Path.GetExtension(file).Equals(".png", StringComparison.OrdinalIgnoreCase));
        }

        public FileGroup? GetGroup(FileGroupType type)
        {
            // Returns null for a type no group in All carries; asking for FileGroupType.None
            // returns the None group, never a custom group, though those share that type.
            return All.Where(x => x.FileGroupType == type).FirstOrDefault();
        }

        public FileGroup GetCustomGroup(string key)
        {
            // The first call for a key creates a group of type None with the shared extensions;
            // later calls for the same key return that same instance.
            if (!CustomGroups.TryGetValue(key, out var group))
                CustomGroups[key] = group = new(FileGroupType.None, FileType.None, extensions);
            return group;
        }

        public void RemoveDeletedFiles()
        {
            // Groups outside All, including the custom groups, keep their deleted files here.
            foreach (var group in All)
            {
                group.RemoveDeletedFiles();
            }
        }
    }
}
