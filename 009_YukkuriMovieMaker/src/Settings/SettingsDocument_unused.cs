/*
 * Holds per-kind template items and timeline colours for the editor's settings. DefaultItems keeps
 * one serialized template per item kind, and Initialize must run after deserialization so that
 * missing templates are created, lengths are set on first use, and file paths follow a moved
 * application folder. SetToDefault replaces one template with a copy of a given item. ItemColors
 * is a separate bindable set of one colour per item kind.
 */
using Newtonsoft.Json;
using System.Windows.Media;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.UndoRedo;
using YukkuriMovieMaker.Commons;
using System.Linq;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// Template items are serialized through private setters, which JsonProperty lets
    /// Newtonsoft.Json fill on load. Each setter goes through Set, so replacing a template goes
    /// through the same change path as other undoable edits.
    /// </summary>
    public class DefaultItems : UndoRedoable
    {
        /// <summary>
        /// Persisted flag marking that the one-time length reset in Initialize has already run, so
        /// later loads keep user-chosen lengths.
        /// </summary>
        [JsonProperty]
        public bool HasDefaultLength { get; private set; } = false;

        [JsonProperty]
        public TextItem TextItem { get => textItem; private set => Set(ref textItem, value); }
        [JsonProperty]
        public VideoItem VideoItem { get => videoItem; private set => Set(ref videoItem, value); }
        [JsonProperty]
        public AudioItem AudioItem { get => audioItem; private set => Set(ref audioItem, value); }
        [JsonProperty]
        public ImageItem ImageItem { get => imageItem; private set => Set(ref imageItem, value); }
        [JsonProperty]
        public ShapeItem ShapeItem { get => shapeItem; private set => Set(ref shapeItem, value); }
        [JsonProperty]
        public EffectItem EffectItem { get => effectItem; private set => Set(ref effectItem, value); }
        [JsonProperty]
        public FrameBufferItem FrameBufferItem { get => frameBufferItem; private set => Set(ref frameBufferItem, value); }
        [JsonProperty]
        public GroupItem GroupItem { get => groupItem; private set => Set(ref groupItem, value); }
        [JsonProperty]
        public TransitionItem TransitionItem { get => transitionItem; private set => Set(ref transitionItem, value); }
        [JsonProperty]
        public SceneItem SceneItem { get => sceneItem; private set => Set(ref sceneItem, value); }

        private TextItem textItem;
        private VideoItem videoItem;
        private AudioItem audioItem;
        private ImageItem imageItem;
        private ShapeItem shapeItem;
        private EffectItem effectItem;
        private FrameBufferItem frameBufferItem;
        private GroupItem groupItem;
        private TransitionItem transitionItem;
        private SceneItem sceneItem;

        /// <summary>
        /// Lengths for voice, tachie and tachie-face items are kept as plain numbers here instead
        /// of template items, each starting at 300.
        /// </summary>
        public int VoiceItemLength { get => voiceItemLength; set => Set(ref voiceItemLength, value); }
        private int voiceItemLength = 300;
        public int TachieItemLength { get => tachieItemLength; set => Set(ref tachieItemLength, value); }
        private int tachieItemLength = 300;
        public int TachieFaceItemLength { get => tachieFaceItemLength; set => Set(ref tachieFaceItemLength, value); }
        private int tachieFaceItemLength = 300;

        public DefaultItems()
        {
            SubscribeChildUndoRedoable(
            [
                TextItem,
                VideoItem,
                AudioItem,
                ImageItem,
                ShapeItem,
                EffectItem,
                FrameBufferItem,
                GroupItem,
                TransitionItem,
                SceneItem,
            ]);
        }

        /// <summary>
        /// Application folder that the stored template file paths were last resolved against;
        /// Initialize compares it with the current folder to decide whether paths must be
        /// rewritten.
        /// </summary>
        [JsonProperty(PropertyName = "CurrentBasePath")]
        private string currentBasePath;

        /// <summary>
        /// Expected to be called after construction or loading, before the templates are read,
        /// since until then any template can still be null.
        /// </summary>
        public void Initialize()
        {
            // Only templates that are still null are created, so ones loaded from settings are
            // kept as they are.
            TextItem ??= new() { Length = 300 };
            VideoItem ??= new() { Length = 300 };
            AudioItem ??= new() { Length = 300 };
            ImageItem ??= new() { Length = 300 };
            ShapeItem ??= new() { Length = 300 };
            EffectItem ??= new() { Length = 300 };
            FrameBufferItem ??= new() { Length = 300 };
            GroupItem ??= new() { Length = 300 };
            TransitionItem ??= new() { Length = 300 };
            SceneItem ??= new() { Length = 300 };

            // Snapshot taken after the null checks, so every entry is a real instance for the two
            // passes below.
            var items = new IItem[]
            {
                TextItem,
                VideoItem,
                AudioItem,
                ImageItem,
                ShapeItem,
                EffectItem,
                FrameBufferItem,
                GroupItem,
                TransitionItem,
                SceneItem,
            };
            // Runs at most once per settings file: the flag is saved with the templates, so after
            // the first run lengths edited by the user are no longer forced back to 300.
            if (!HasDefaultLength)
            {
                HasDefaultLength = true;
                foreach (var item in items)
                {
                    item.Length = 300;
                }
            }
            // If the settings were saved under another application folder, each template that
            // refers to a file gets its path moved from the old base to the new one. The new
            // folder is then recorded so the rewrite does not repeat on the next load.
            if (currentBasePath != AppDirectories.AppDirectory)
            {
                foreach (var item in items.OfType<IFileItem>())
                {
                    item.UpdateFilePath(currentBasePath, AppDirectories.AppDirectory);
                }
                currentBasePath = AppDirectories.AppDirectory;
            }
        }

        /// <summary>
        /// Stores a clone rather than the item itself, so later edits to the item on the timeline
        /// do not change the template. Items of any kind not listed in the switch are ignored and
        /// no template changes.
        /// </summary>
        public void SetToDefault(IItem item)
        {
            switch (item)
            {
                case TextItem i:
                    TextItem = (TextItem)i.GetClone();
                    break;
                case VideoItem i:
                    VideoItem = (VideoItem)i.GetClone();
                    break;
                case AudioItem i:
                    AudioItem = (AudioItem)i.GetClone();
                    break;
                case ImageItem i:
                    ImageItem = (ImageItem)i.GetClone();
                    break;
                case ShapeItem i:
                    ShapeItem = (ShapeItem)i.GetClone();
                    break;
                case EffectItem i:
                    EffectItem = (EffectItem)i.GetClone();
                    break;
                case FrameBufferItem i:
                    FrameBufferItem = (FrameBufferItem)i.GetClone();
                    break;
                case GroupItem i:
                    GroupItem = (GroupItem)i.GetClone();
                    break;
                case TransitionItem i:
                    TransitionItem = (TransitionItem)i.GetClone();
                    break;
                case SceneItem i:
                    SceneItem = (SceneItem)i.GetClone();
                    break;
            }
        }
    }

    /// <summary>
    /// Colour per item kind, raised through Set so bound views update when a colour changes.
    /// </summary>
    public class ItemColors : Bindable
    {
        public Color TextItem { get => textItem; set => Set(ref textItem, value); }
        public Color VideoItem { get => videoItem; set => Set(ref videoItem, value); }
        public Color AudioItem { get => audioItem; set => Set(ref audioItem, value); }
        public Color ImageItem { get => imageItem; set => Set(ref imageItem, value); }
        public Color ShapeItem { get => shapeItem; set => Set(ref shapeItem, value); }
        public Color EffectItem { get => effectItem; set => Set(ref effectItem, value); }
        public Color FrameBufferItem { get => frameBufferItem; set => Set(ref frameBufferItem, value); }
        public Color GroupItem { get => groupItem; set => Set(ref groupItem, value); }
        public Color TransitionItem { get => transitionItem; set => Set(ref transitionItem, value); }
        public Color SceneItem { get => sceneItem; set => Set(ref sceneItem, value); }

        /// <summary>
        /// Starting colours before any user change; several kinds share the same blue value, audio
        /// uses a red value, and effect and transition share the same green value.
        /// </summary>
        private Color textItem = Color.FromRgb(0, 0, 213);
        private Color videoItem = Color.FromRgb(0, 0, 213);
        private Color audioItem = Color.FromRgb(213, 0, 0);
        private Color imageItem = Color.FromRgb(0, 0, 213);
        private Color shapeItem = Color.FromRgb(0, 0, 213);
        private Color effectItem = Color.FromRgb(0, 255, 0);
        private Color frameBufferItem = Color.FromRgb(0, 0, 213);
        private Color groupItem = Color.FromRgb(0, 220, 200);
        private Color transitionItem = Color.FromRgb(0, 255, 0);
        private Color sceneItem = Color.FromRgb(0, 0, 213);
    }
}
