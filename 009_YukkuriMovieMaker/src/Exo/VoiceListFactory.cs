/*
 * Writes every voice item of every scene into a UTF-8 CSV voice list, one quoted row per item
 * after a localized header row. When an exo directory is given, it also copies each existing voice
 * file to the item's exo voice path and lists that path.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Exo
{
    public static class VoiceListFactory
    {
        public static void Create(string file, Scenes scenes, string? exoDirectory = null)
        {
            // FileMode.Create overwrites any existing list at this path.
            using var stream = new FileStream(file, FileMode.Create, FileAccess.ReadWrite);
            using var writer = new StreamWriter(stream, Encoding.UTF8);

            writer.WriteLine($"\"{Texts.VoiceListFrameHeader}\",\"{Texts.VoiceListTimeHeader}\",\"{Texts.VoiceListLayerHeader}\",\"{Texts.VoiceListCharacterHeader}\",\"{Texts.VoiceListLineHeader}\",\"{Texts.VoiceListPronounceHeader}\",\"{Texts.VoiceListFileHeader}\",\"{Texts.VoiceListSceneNameHeader}\",\"{Texts.VoiceListSceneIDHeader}\"");

            foreach (var scene in scenes.AllScenes)
            {
                // Embedded double quotes are doubled for CSV; a null name leaves the quoted field
                // empty.
                var sceneName = scene.Name?.Replace("\"", "\"\"");
                var sceneId = scene.ID;
                var videoInfo = scene.Timeline.VideoInfo;
                foreach (var item in scene.Timeline.Items.OfType<VoiceItem>())
                {
                    var time = videoInfo.GetTimeFrom(item.Frame);
                    // A blank or null exoDirectory leaves file2 null, so nothing is copied and the
                    // file column is written as an empty quoted field.
                    var file2 = string.IsNullOrWhiteSpace(exoDirectory) ? null : item.GetExoVoiceFilePath(exoDirectory);
                    // The voice is copied there: this list, the voice items' exo entries and the
                    // tachie lip sync all name that file.
                    if (file2 is not null && File.Exists(item.FilePath))
                        File.Copy(item.FilePath, file2, true);

                    // Fields follow the header's order: frame, time, layer, character, line,
                    // pronunciation, file, scene name, scene ID.
                    writer.WriteLine($"\"{item.Frame}\",\"{time}\",\"{item.Layer}\",\"{item.Character?.Name?.Replace("\"", "\"\"")}\",\"{item.Serif?.Replace("\"", "\"\"")}\",\"{item.Hatsuon?.Replace("\"", "\"\"")}\",\"{file2}\",\"{sceneName}\",\"{sceneId}\"");
                }
            }
        }
    }
}
