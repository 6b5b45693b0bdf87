/*
 * Saves and loads item, video-effect and audio-effect templates as a zip archive that holds one
 * catalog.json entry. Save records the target path inside the JSON. Load takes the directory of
 * that recorded path and the directory of the file being loaded, and passes both to
 * IFileItemEx.UpdateFilePath for every template.
 */
using System.IO;
using System.IO.Compression;
using YukkuriMovieMaker.Json;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Project
{
    class TemplateCatalog
    {
        /// <summary>
        /// The attribute makes Newtonsoft serialize this property even though its getter is
        /// private.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string FilePath { private get; set; } = null!;
        public List<ItemTemplate> ItemTemplates { get; } = new List<ItemTemplate>();
        public TemplateCatalog() { }
        public List<EffectTemplate<IVideoEffect>> VideoEffectTemplates { get; } = new List<EffectTemplate<IVideoEffect>>();
        public List<EffectTemplate<IAudioEffect>> AudioEffectTemplates { get; } = new List<EffectTemplate<IAudioEffect>>();

        /// <summary>
        /// Each of these constructors fills only one of the three lists.
        /// </summary>
        public TemplateCatalog(IEnumerable<ItemTemplate> itemTemplates)
        {
            ItemTemplates.AddRange(itemTemplates);
        }

        public TemplateCatalog(IEnumerable<EffectTemplate<IVideoEffect>> videoEffects)
        {
            VideoEffectTemplates.AddRange(videoEffects);
        }

        public TemplateCatalog(IEnumerable<EffectTemplate<IAudioEffect>> audioEffects)
        {
            AudioEffectTemplates.AddRange(audioEffects);
        }

        public void Save(string filePath)
        {
            // Set before serializing, so the path being written is the one stored in the JSON.
            FilePath = filePath;
            // FileMode.Create overwrites an existing file. The usings are disposed in reverse
            // order, so the writer and archive are flushed before the file closes.
            using var stream = new FileStream(filePath, FileMode.Create);
            using var archive = new ZipArchive(stream, ZipArchiveMode.Create, true);
            using var catalogStream = archive.CreateEntry("catalog.json").Open();
            using var writer = new StreamWriter(catalogStream);
            var json = Json.Json.GetJsonText(this);
            writer.Write(json);
        }

        public static TemplateCatalog Load(string filePath)
        {
            using var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
            using var archive = new ZipArchive(stream, ZipArchiveMode.Read, true);
            // A file without a catalog.json entry fails here when Open is called on the null
            // entry.
            using var catalogStream = archive.GetEntry("catalog.json")!.Open();
            using var reader = new StreamReader(catalogStream);
            var json = Json.Json.LoadFromText<TemplateCatalog>(reader.ReadToEnd());

            var oldRootPath = Path.GetDirectoryName(json.FilePath)!;
            var newRootPath = Path.GetDirectoryName(filePath)!;

            var itemTemplates = json.ItemTemplates;
            var videoTemplates = json.VideoEffectTemplates;
            var audioTemplates = json.AudioEffectTemplates;
            // All three template kinds go into one array so a single loop can rebase them, with
            // items first, then video, then audio.
            var allItems = new IFileItem[itemTemplates.Count + videoTemplates.Count + audioTemplates.Count];
            var index = 0;
            foreach (var item in itemTemplates)
            {
                allItems[index] = item;
                index++;
            }
            foreach (var item in videoTemplates)
            {
                allItems[index] = item;
                index++;
            }
            foreach (var item in audioTemplates)
            {
                allItems[index] = item;
                index++;
            }

            foreach (var item in allItems)
            {
                IFileItemEx.UpdateFilePath(item, oldRootPath, newRootPath);
            }

            // The returned catalog's FilePath still holds the path it was saved to, not filePath.
            return json;
        }
    }
}
