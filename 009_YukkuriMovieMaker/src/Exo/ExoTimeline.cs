/*
 * Exports a timeline as an AviUtl exedit .exo file, plus a folder beside it that holds supporting
 * files. CreateExoFileAsync checks the configured AviUtl path and resolves item collisions. It
 * then turns every timeline item into ExoItems, compacts their layers, and writes them as
 * Shift-JIS text to the target path. Face items are never exported on their own: each tachie item
 * is combined with the same character's voice and face items through that character's tachie
 * plugin. Last, Lua scripts and a native DLL are copied from embedded resources into AviUtl's
 * script folder, and voice, caption and resource lists are written to the folder beside the .exo
 * file.
 */
using System.IO;
using System.Reflection;
using System.Text;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Tachie;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.Resources.Localization;
using IOPath = System.IO.Path;

namespace YukkuriMovieMaker.Exo
{
    class ExoTimeline
    {
        /// <summary>
        /// AviUtl counts as present only when the setting is non-empty and names an existing file;
        /// a directory path gives false.
        /// </summary>
        public static bool IsAviUtlExists()
            => !string.IsNullOrEmpty(Settings.YMMSettings.Default.AviUtlPath) && File.Exists(Settings.YMMSettings.Default.AviUtlPath);

        public static async Task CreateExoFileAsync(Timeline timeline, Scenes scenes, string exoFilePath)
        {
            if (!IsAviUtlExists())
            {
                throw new Exception(Texts.AviUtlMissingMessage);
            }
            // The aviUtl value goes into desc, and CreateScriptFile later takes its script folder
            // from it.
            if (!AviUtlDirectories.TryCreate(Settings.YMMSettings.Default.AviUtlPath, out var aviUtl))
            {
                throw new Exception(Texts.AviUtlExEditMissingMessage);
            }

            // Collisions are resolved before anything reads item layers, because LoadExoItemsAsync
            // and FixLayerOffset both work from those layers.
            timeline.ResolveAllItemsCollision();

            // desc hands this folder to every item's conversion, so it is created before any item
            // is loaded.
            var exoDirectoryPath = CreateExoDirectory(exoFilePath);
            var desc = new ExoOutputDescription(timeline.VideoInfo, exoDirectoryPath, aviUtl);
            var exoItems = await LoadExoItemsAsync(timeline, desc);
            FixLayerOffset(exoItems);
            // GetExoStrings is lazy, so the text is built only while WriteExoFile enumerates it.
            var exoText = GetExoStrings(exoItems, timeline.VideoInfo);
            WriteExoFile(exoFilePath, exoText);
            CreateScriptFile(timeline, desc);
            VoiceListFactory.Create(IOPath.Combine(exoDirectoryPath, "voices.csv"), scenes, exoDirectoryPath);
            CaptionFactory.Create(IOPath.Combine(exoDirectoryPath, "captions.sub"), new Scene(timeline, scenes, Array.Empty<Guid>()), VideoFileWriter.VideoFileWriterSettings.Default.IsIncludeCharacterNameInSubtitles);

            using var resource = new TimelineResourceList(scenes, null);
            resource.SaveResourceList(IOPath.Combine(exoDirectoryPath, Texts.ResourceListFileName));
            resource.SaveContentIdList(IOPath.Combine(exoDirectoryPath, Texts.ContentIdListFileName));
        }

        /// <summary>
        /// Example: "C:\out\movie .exo" gives parent "C:\out" and name "movie", with the trailing
        /// space trimmed, so the folder is "C:\out\movie". An existing folder is reused as it is.
        /// </summary>
        private static string CreateExoDirectory(string exoFilePath)
        {
            var parentDir = IOPath.GetDirectoryName(exoFilePath);
            var dirName = IOPath.GetFileNameWithoutExtension(exoFilePath).TrimEnd(' ');
            if (parentDir is null)
            {
                throw new ArgumentException(string.Format(Texts.CanNotGetDirectoryMessage, exoFilePath));
            }

            if (dirName is null)
            {
                throw new ArgumentException(string.Format(Texts.CanNotGetFileNameMessage, exoFilePath));
            }

            var exoDirectoryPath = IOPath.Combine(parentDir, dirName);

            try
            {
                if (!Directory.Exists(exoDirectoryPath))
                {
                    Directory.CreateDirectory(exoDirectoryPath);
                }
            }
            catch (Exception ex) when (ex is FileNotFoundException || ex is DirectoryNotFoundException)
            {
                throw new Exception(string.Format(Texts.FileCreationFailureMessage, exoDirectoryPath), ex);
            }

            return exoDirectoryPath;
        }

        private static async Task<IEnumerable<ExoItem>> LoadExoItemsAsync(
            Timeline timeline,
            ExoOutputDescription desc)
        {
            var result = new List<ExoItem>();
            // The offset is one above the highest layer among items that are not always-on-top.
            // Example: normal items on layers 0 to 4 give 5, so an always-on-top item on layer 2
            // ends on 7. With no such items the offset is 1.
            var alwaysOnTopItemLayerOffset = timeline.Items.Where(x => x is not IVideoItem { IsAlwaysOnTop: true }).Select(x => x.Layer).DefaultIfEmpty(0).Max() + 1;
            foreach (var item in timeline.Items)
            {
                if (item is TachieFaceItem)
                {
                    //フェイスアイテムは立ち絵アイテムと一緒に出力
                    continue;
                }
                if (item is TachieItem ti)
                {
                    //立ち絵はフェイスのエイリアスと一緒に出力
                    if (ti.Character?.TachieType is null)
                    {
                        // A tachie whose character has no tachie type is skipped entirely, and its
                        // voices and faces are not exported as tachie parts either.
                        continue;
                    }
                    var elements = CreateTachieAndFaceExoItems(timeline, ti, desc);
                    foreach (var element in elements)
                    {
                        // Every element the plugin returns for this tachie is shifted together, so
                        // its parts stay in their relative layer order.
                        if (ti.IsAlwaysOnTop)
                        {
                            element.Layer += alwaysOnTopItemLayerOffset;
                        }
                        result.Add(element);
                    }
                }
                else
                {
                    // Items are awaited one at a time, so the result keeps the order of
                    // timeline.Items.
                    await foreach (var element in item.GetExoItemsAsync(desc))
                    {
                        if (item is IVideoItem { IsAlwaysOnTop: true })
                        {
                            element.Layer += alwaysOnTopItemLayerOffset;
                        }
                        result.Add(element);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Cuts the tachie's span into segments that show the topmost voice of the same character.
        /// Frames become 1-based and inclusive: a segment at frame 10 with length 5 gives 11 to 15.
        /// A voice with group 0 gets its hash code as its group, which keeps it apart from other
        /// ungrouped voices. Gaps have a null item, so they get group 0 and no voice file path.
        /// </summary>
        private static IEnumerable<TachieVoiceItemExoDescription> GetVoiceDescriptions(Timeline timeline, TachieItem ti, string exoOutputFilesDirectory)
        {
            var voices = timeline.Items.OfType<VoiceItem>().Where(x => x.Character == ti.Character).ToList();
            return GetTopItems(voices, ti.Frame, ti.Length)
                .Select(x => new TachieVoiceItemExoDescription(new ExoItem(
                    x.frame + 1,
                    x.frame + x.length,
                    ti.Layer + 1,
                    0,
                    x.item?.Group is 0 ? x.item!.GetHashCode() : x.item?.Group ?? 0,
                    [],
                    false,
                    false
                ), x.item is VoiceItem voice ? voice.GetExoVoiceFilePath(exoOutputFilesDirectory) : null));
        }

        /// <summary>
        /// Voices and face items of the character compete by layer, so a face item on a higher
        /// layer hides a voice below it for the frames they share.
        /// </summary>
        private static IEnumerable<(int frame, int length, IItem? item)> GetTachieFaceItems(
            Timeline timeline, Character character, int frame, int length)
        {
            var items = timeline.Items.Where(x => 
                (x is VoiceItem voice && voice.Character == character) ||
                (x is TachieFaceItem face && face.Character == character))
                .ToList();
            return GetTopItems(items, frame, length);
        }

        /// <summary>
        /// Walks the range frame by frame and takes the highest-layer item at each frame. The
        /// segment ends where a higher-layer item starts inside the top item, or else where the top
        /// item ends. With no item at that frame, it ends where the next item starts or where the
        /// range ends. Example: range 0 with length 10, A on layer 1 covering 0 to 9, and B on
        /// layer 2 at frame 4 with length 2 give (0,4,A), (4,2,B) and (6,4,A).
        /// </summary>
        private static IEnumerable<(int frame, int length, IItem? item)> GetTopItems(
            IEnumerable<IItem> items, int frame, int length)
        {
            var targets = items.Where(x => x.IntersectsWith(frame, length)).ToList();
            var i = 0;
            while (i < length)
            {
                var currentFrame = frame + i;
                var topItem = targets.Where(x => x.Contains(currentFrame)).OrderByDescending(x => x.Layer).FirstOrDefault();
                var nextFrame = topItem != null
                    ? targets
                    .Where(x => topItem.Layer < x.Layer)
                    .Where(x => currentFrame < x.Frame && x.Frame < topItem.Frame + topItem.Length)
                    .Select(x => x.Frame)
                    .OrderBy(x => x)
                    .DefaultIfEmpty(topItem.Frame + topItem.Length)
                    .First()
                    : targets
                    .Where(x => currentFrame < x.Frame)
                    .Select(x => x.Frame)
                    .OrderBy(x => x)
                    .DefaultIfEmpty(frame + length)
                    .First();
                // The clamp keeps the last segment from running past the requested range.
                nextFrame = Math.Min(frame + length, nextFrame);
                var currentLength = nextFrame - currentFrame;
                yield return new(currentFrame, currentLength, topItem);
                i += currentLength;
            }
        }

        private static IEnumerable<ExoItem> CreateTachieAndFaceExoItems(Timeline timeline, TachieItem ti, ExoOutputDescription desc)
        {
            // First throws if no registered plugin matches the character's tachie type.
            var plugin = TachieSourceFactory.Plugins.First(x => x.GetType() == ti.Character!.TachieType);
            var fps = timeline.VideoInfo.FPS;
            // Each element gets an index, and that index is passed to every effect and parameter
            // formatter so they produce the values for that element.
            var tachieDescriptions = ExoItem.CreateExoItems(ti.Frame + 1, ti.Frame + ti.Length, ti.Layer + 1, ti.Group, ti.KeyFrames.Frames.ToArray(), ti.IsClippingWithObjectAbove).Select((exoItem, index) =>
            {
                var effects =
                    ti.VideoEffects
                       .SelectMany(effect => effect.CreateExoVideoFilters(index, desc));
                // The filter is added only when IsInverted is true, so its horizontal flip value
                // is always written as 1.
                var inverted = ti.IsInverted
                        ? new[]
                        {
                        $"_name=反転\r\n" +
                        $"上下反転=0\r\n" +
                        $"左右反転={(ti.IsInverted ? 1 : 0)}\r\n" +
                        $"輝度反転=0\r\n" +
                        $"色相反転=0\r\n" +
                        $"透明度反転=0\r\n",
                        }
                    : Enumerable.Empty<string>();
                // Filters are emitted in this order: item effects, inversion, then fade. Fade is
                // added only when either value is non-zero and is written with two decimals, so
                // 0.5 becomes 0.50.
                var others = effects
                    .Concat(inverted)
                    .Concat(ti.FadeIn != 0 || ti.FadeOut != 0
                        ? new[]
                        {
                        $"_name=フェード\r\n" +
                        $"イン={ti.FadeIn:F2}\r\n" +
                        $"アウト={ti.FadeOut:F2}\r\n",
                        }
                        : Enumerable.Empty<string>());
                // Blend values above 100 are written as 0.
                return new TachieItemExoDescription(
                    index,
                    exoItem,
                    ti.CharacterName,
                    ti.Character.TachieCharacterParameter,
                    ti.TachieItemParameter,
                    others,
                    $"_name=標準描画\r\n" +
                    $"X={ti.X.ToExoString(index, "F1", fps)}\r\n" +
                    $"Y={ti.Y.ToExoString(index, "F1", fps)}\r\n" +
                    $"Z=0.0\r\n" +
                    $"拡大率={ti.Zoom.ToExoString(index, "F2", fps)}\r\n" +
                    $"透明度={ti.Opacity.ToExoStringForOpacityToTransparency(index, "F2", fps)}\r\n" +
                    $"回転={ti.Rotation.ToExoString(index, "F2", fps)}\r\n" +
                    $"blend={((int)ti.Blend > 100 ? 0 : (int)ti.Blend)}\r\n"
                    );
            });
            var voices = GetVoiceDescriptions(timeline, ti, desc.ExoFilesDirectory);
            var faceDescriptions = GetTachieFaceItems(timeline, ti.Character, ti.Frame, ti.Length)
                .Select(x => 
                {
                    // The same group rule as voices applies here: a voice with group 0 takes its
                    // hash code, and gaps take 0.
                    var group = x.item is VoiceItem { Group: 0 } groupVoice ? groupVoice.GetHashCode() : x.item?.Group ?? 0;
                    // Gap segments have no item, so they are built with an empty keyframe list.
                    var ei = ExoItem.CreateExoItems(x.frame + 1, x.frame + x.length, ti.Layer + 1, group, x.item?.KeyFrames.Frames.ToArray() ?? [], false);
                    var result = new List<(IItem? Item, ExoItem ExoItem, int Index, ITachieFaceParameter? Parameter, IEnumerable<string> VideoEffects)>();
                    int index = 0;
                    foreach (var item in ei)
                    {
                        // The effect lambdas run lazily. Copying index here stops them from
                        // reading the value after later increments.
                        var currentIndex = index;
                        ITachieFaceParameter? faceParameter;
                        IEnumerable<string> effects;
                        if (x.item is VoiceItem voice)
                        {
                            faceParameter = voice.TachieFaceParameter;
                            effects = voice.TachieFaceEffects.SelectMany(a => a.CreateExoVideoFilters(currentIndex, desc));
                        }
                        else if (x.item is TachieFaceItem face)
                        {
                            faceParameter = face.TachieFaceParameter;
                            effects = face.TachieFaceEffects.SelectMany(a => a.CreateExoVideoFilters(currentIndex, desc));
                        }
                        else
                        {
                            faceParameter = null;
                            effects = [];
                        }
                        result.Add((x.item, item, index, faceParameter, effects));
                        index++;
                    }
                    return result;
                })
                .SelectMany(x => x)
                .Select(x => new TachieFaceItemExoDescription(x.Index, x.ExoItem, x.Parameter, x.VideoEffects));
            // The plugin receives the lazy sequences and merges tachie, face and voice
            // descriptions into the final items.
            return plugin.CreateExoItems(timeline.VideoInfo.FPS, tachieDescriptions, faceDescriptions, voices);
        }

        /// <summary>
        /// The first pass gives each base layer an offset equal to the sum of the largest SubLayer
        /// on each lower layer. Example: if layer 0's largest SubLayer is 2 and layer 1's is 1,
        /// then layers 0, 1 and 2 get offsets 0, 2 and 3.
        /// </summary>
        private static void FixLayerOffset(IEnumerable<ExoItem> exoItems)
        {
            //まだ重なってる部分を前の方にまとめる
            var layerOffset = 0;
            for (int layer = 0; layer <= exoItems.Select(x => x.Layer).DefaultIfEmpty(0).Max(); layer++)
            {
                foreach (var layerItem in exoItems.Where(x => x.Layer == layer))
                {
                    layerItem.SetLayerOffset(layerOffset);
                }
                layerOffset += exoItems.Where(x => x.Layer == layer).Select(x => x.SubLayer).DefaultIfEmpty(0).Max();
            }

            var maxLayer = exoItems.Select(x => x.Layer + x.LayerOffset + x.SubLayer).DefaultIfEmpty(0).Max();
            // Past 100 final layers, empty layers are closed up. Each empty layer from 1 upward
            // adds one more downward shift for every item above it.
            if (maxLayer > 100)
            {
                var emptyLayerOffset = 0;
                for (int layer = 1; layer <= maxLayer; layer++)
                {
                    // Items already shifted now sit at or below the current layer, so later
                    // iterations never move them again. Example: final layers 1, 3 and 101 become
                    // 1, 2 and 3.
                    if (!exoItems.Where(x => x.Layer + x.LayerOffset + x.SubLayer == layer).Any())
                    {
                        emptyLayerOffset--;
                    }
                    foreach (var layerItem in exoItems.Where(x => x.Layer + x.LayerOffset + x.SubLayer == layer))
                    {
                        layerItem.SetLayerOffset(layerItem.LayerOffset + emptyLayerOffset);
                    }
                }
            }
        }

        private static IEnumerable<string> GetExoStrings(IEnumerable<ExoItem> exoItems, VideoInfo videoInfo)
        {
            // The exedit header comes first, and items follow numbered from 0.
            yield return $"[exedit]\r\n" +
                         $"width={videoInfo.Width:F0}\r\n" +
                         $"height={videoInfo.Height:F0}\r\n" +
                         $"rate={videoInfo.FPS:F0}\r\n" +
                         "scale=1\r\n" +
                         $"audio_rate={videoInfo.Hz:F0}\r\n" +
                         $"audio_ch=2";
            var index = 0;
            foreach (var exoItem in exoItems)
            {
                yield return exoItem.GetExoItemString(index);
                index++;
            }
        }

        private static void WriteExoFile(string path, IEnumerable<string> exoText)
        {
            // Registering the code-page provider makes the shift-jis encoding available to
            // GetEncoding.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            // Text goes to a temporary file first and is then copied over the target, so a failure
            // while writing leaves the target path untouched.
            using var tempFile = new TemporaryFile("tmp");
            using (var fs = new FileStream(tempFile.FullName, FileMode.Create))
            using (var writer = new StreamWriter(fs, Encoding.GetEncoding("shift-jis")))
            {
                foreach (var line in exoText)
                {
                    writer.WriteLine(line);
                }
            }
            File.Copy(tempFile.FullName, path, true);
        }

        private static void CreateScriptFile(Timeline timeline, ExoOutputDescription desc)
        {
            var scriptDir = desc.AviUtl.Script;
            if (!Directory.Exists(scriptDir))
            {
                Directory.CreateDirectory(scriptDir);
            }
            // Each distinct tachie type is handled once, and only types with a script file write a
            // script.
            var types = timeline.Items
                .OfType<TachieItem>()
                .Select(x => x.Character?.TachieType)
                .Where(x => x != null)
                .Distinct();
            foreach (var type in types)
            {
                if (type != null && TachieSourceFactory.HasScriptFile(type))
                {
                    TachieSourceFactory.CreateScriptFile(type, scriptDir);
                }
            }
            CreateEasingAnimationScript(scriptDir);
            CreateYMM4AnimationScript(scriptDir);
        }

        private static void CreateYMM4AnimationScript(string scriptDir)
        {
            // The .anm.lua resources are saved with an .anm extension.
            CopyResource("@YMM4.anm.lua", IOPath.Combine(scriptDir, "@YMM4.anm"));
            CopyResource("@YMM4-2.anm.lua", IOPath.Combine(scriptDir, "@YMM4-2.anm"));
            CopyResource("ymm4native.dll", IOPath.Combine(scriptDir, "ymm4native.dll"));
        }

        private static void CreateEasingAnimationScript(string scriptDir)
        {
            var easeDir = IOPath.Combine(scriptDir, "YMM4");
            if (!Directory.Exists(easeDir))
            {
                Directory.CreateDirectory(easeDir);
            }

            foreach (var resourceName in new[]
            {
                "ease.lua",
                "easeinit.lua",
                "easeinitint.lua",
                "figures.lua",
                "登場退場.lua",
                "反復.lua",
                "ランダム.lua",
                "@YMM4イージング.tra",
            })
            {
                var path = IOPath.Combine(easeDir, resourceName);
                CopyResource(resourceName, path);
            }
        }

        /// <summary>
        /// Resources are looked up under the script prefix, and FileMode.Create overwrites any
        /// existing file at the path.
        /// </summary>
        static void CopyResource(string name, string path)
        {
            using var resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("YukkuriMovieMaker.Resources.script." + name)!;
            using var fs = new FileStream(path, FileMode.Create, FileAccess.Write);
            resourceStream.CopyTo(fs);
        }
    }
}
