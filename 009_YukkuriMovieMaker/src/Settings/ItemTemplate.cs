/*
 * Holds a saved group of timeline items together with the scene's video size, frame rate, Hz,
 * scene name, vertical line and layer settings. The timeline-based constructor reads these values
 * from a Timeline, and the other constructor takes them from a VideoInfo alone. CreateItemsAsync
 * then turns the stored items into fresh clones for insertion. Along the way it shifts them to
 * start at frame 0 and layer 0, and rebinds characters that are missing from the current character
 * settings. If the stored FPS differs from the target, it also converts their timing to that frame
 * rate. File and resource queries are forwarded to the stored items.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.Settings
{
    public class ItemTemplate : ValidatableBindable, IFileItem, IResourceItem
    {
        string name = null!;
        public string Name { get => name; set => Set(ref name, value); }

        /// <summary>
        /// Splits Name on '/', trims spaces and drops blank segments, so "A / B//C " gives ["A",
        /// "B", "C"].
        /// </summary>
        public string[] Path => Name.Split('/').Select(x => x.Trim(' ')).Where(x => !string.IsNullOrWhiteSpace(x)).ToArray();

        ItemTemplateGroup group;
        public ItemTemplateGroup Group { get => group; set => Set(ref group, value); }

        int layer;
        public int Layer { get => layer; set => Set(ref layer, value); }

        /// <summary>
        /// Starts with no key but with the Control modifier set.
        /// </summary>
        KeyGestureEx keyGesture = new(Key.None, ModifierKeys.Control);
        [Newtonsoft.Json.JsonConverter(typeof(KeyGestureExJsonConverter))]
        public KeyGestureEx KeyGesture { get => keyGesture; set => Set(ref keyGesture, value); }

        /// <summary>
        /// JsonProperty lets Newtonsoft.Json fill these private setters when deserializing, while
        /// other code can only set them through a constructor.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int? FPS { get; private set; }

        [Newtonsoft.Json.JsonProperty]
        public int? Width { get; private set; }

        [Newtonsoft.Json.JsonProperty]
        public int? Height { get; private set; }

        [Newtonsoft.Json.JsonProperty]
        public int? Hz { get; private set; }

        public ObservableCollection<IItem> Items { get; } = [];

        [Newtonsoft.Json.JsonProperty]
        public Guid SceneId { get; private set; }

        [Newtonsoft.Json.JsonProperty]
        public string? SceneName { get; private set; }

        [Newtonsoft.Json.JsonProperty]
        public TimelineVerticalLine? VerticalLine { get; private set; }

        [Newtonsoft.Json.JsonProperty]
        public LayerSettings? LayerSettings { get; private set; }

        public ItemTemplate()
        {
        }

        /// <summary>
        /// Sets SceneName, VerticalLine and LayerSettings from arguments that may be null, and
        /// leaves Items empty.
        /// </summary>
        public ItemTemplate(string name, string? sceneName, VideoInfo info, TimelineVerticalLine? verticalLine, LayerSettings? layerSettings, Guid sceneId)
        {
            Name = name;
            SceneName = sceneName;
            Width = info.Width;
            Height = info.Height;
            FPS = info.FPS;
            Hz = info.Hz;
            SceneId = sceneId;
            VerticalLine = verticalLine?.GetClone();
            LayerSettings = Json.Json.GetClone(layerSettings);
        }

        /// <summary>
        /// Calls the base constructor with no scene name, vertical line or layer settings, and
        /// SceneId defaults to Guid.Empty.
        /// </summary>
        public ItemTemplate(ItemTemplateGroup group, string name, IEnumerable<IItem> items, VideoInfo info, Guid sceneId = default)
            : this(name, null, info, null, null, sceneId)
        {
            Group = group;
            foreach (var item in items)
            {
                Items.Add(item);
            }
        }

        public ItemTemplate(ItemTemplateGroup group, string name, IEnumerable<IItem> items, Timeline timeline, Guid sceneId)
            : this(name, timeline.Name, timeline.VideoInfo, timeline.VerticalLine, timeline.LayerSettings, sceneId)
        {
            Group = group;
            foreach (var item in items)
            {
                Items.Add(item);
            }
        }

        public async Task<IEnumerable<IItem>> CreateItemsAsync(int targetFps)
        {
            // Works on clones so the stored Items are never changed by the shifting, rebinding or
            // frame-rate conversion below.
            var items = new List<IItem>();
            foreach (var item in Items)
            {
                items.Add(item.GetClone());
            }

            // DefaultIfEmpty(0) keeps Min from throwing on an empty template. Items at frames 120
            // and 150 on layers 3 and 5 become frames 0 and 30 on layers 0 and 2.
            var minFrame = items.Select(x => x.Frame).DefaultIfEmpty(0).Min();
            var minLayer = items.Select(x => x.Layer).DefaultIfEmpty(0).Min();
            foreach (var item in items)
            {
                item.Frame -= minFrame;
                item.Layer -= minLayer;
            }

            var voiceItems = items.OfType<VoiceItem>();
            var tachieItems = items.OfType<TachieItem>();
            var faceItems = items.OfType<TachieFaceItem>();

            foreach (var item in voiceItems)
            {
                // A character not in the current settings is replaced by one with the same
                // CharacterName, or else by the first character.
                if (!Plugin.SettingsBase<CharacterSettings>.Default.Characters.Contains(item.Character))
                {
                    item.Character = Plugin.SettingsBase<CharacterSettings>.Default.Characters.Where(x => x.Name == item.CharacterName).FirstOrDefault()
                        ?? Plugin.SettingsBase<CharacterSettings>.Default.Characters.First();
                    // If the parameter type differs from the new character's default, the face
                    // parameter is reset to match it.
                    if (item.TachieFaceParameter?.GetType() != item.Character.TachieDefaultFaceParameter?.GetType())
                    {
                        item.ResetFaceParameter();
                    }
                    // Passes the old voice parameter through the new speaker's migration and then
                    // regenerates the voice file, awaiting each item in turn.
                    item.VoiceParameter = item.Character?.Voice?.Speaker.MigrateParameter(item.VoiceParameter);
                    await item.CreateVoiceFileAsync();
                }
            }
            foreach (var item in tachieItems)
            {
                if (!Plugin.SettingsBase<CharacterSettings>.Default.Characters.Contains(item.Character))
                {
                    item.Character = Plugin.SettingsBase<CharacterSettings>.Default.Characters.Where(x => x.Name == item.CharacterName).FirstOrDefault()
                        ?? Plugin.SettingsBase<CharacterSettings>.Default.Characters.First();
                    if (item.TachieItemParameter?.GetType() != item.Character.TachieDefaultItemParameter?.GetType())
                    {
                        item.ResetTachieParameter();
                    }
                }
            }
            foreach (var item in faceItems)
            {
                if (!Plugin.SettingsBase<CharacterSettings>.Default.Characters.Contains(item.Character))
                {
                    item.Character = Plugin.SettingsBase<CharacterSettings>.Default.Characters.Where(x => x.Name == item.CharacterName).FirstOrDefault()
                        ?? Plugin.SettingsBase<CharacterSettings>.Default.Characters.First();
                    if (item.TachieFaceParameter?.GetType() != item.Character.TachieDefaultFaceParameter?.GetType())
                    {
                        item.ResetFaceParameter();
                    }
                }
            }

            // A null FPS means no frame rate was stored, so frame values stay as they are.
            if (FPS is not null)
            {
                if (FPS.Value != targetFps)
                {
                    // A temporary Timeline at the template's FPS is used only to run
                    // ChangeFrameRate, and its converted items then replace the list.
                    var t = new Timeline
                    {
                        VideoInfo = { FPS = FPS.Value },
                        Items = [.. items],
                    };
                    t.ChangeFrameRate(FPS.Value, targetFps);
                    items = [.. t.Items];
                }
            }

            return items;
        }

        public IEnumerable<string> GetFiles()
        {
            // Only items that implement IFileItem contribute files, and the others are skipped.
            return Items.OfType<IFileItem>().SelectMany(item => item.GetFiles());
        }

        public void ReplaceFile(string from, string to)
        {
            foreach (var item in Items.OfType<IFileItem>())
            {
                item.ReplaceFile(from, to);
            }
        }

        public IEnumerable<TimelineResource> GetResources()
        {
            return Items.OfType<IResourceItem>().SelectMany(item => item.GetResources());
        }
    }
}
