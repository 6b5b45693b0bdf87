/*
 * Switches eye and mouth animations on or off for one PSD item and sets the eye animation's offset
 * and interval. The animation is looked up in the shared settings on every read, not cached,
 * because each change swaps in a new immutable list. After each change, Save stores the settings
 * under the PSD path and raises notifications for all four bound properties.
 */
using System.Collections.Immutable;
using System.Linq;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin.FileSource.Psd;

namespace YukkuriMovieMaker.Plugin.Tachie.Psd
{
    /// <summary>
    /// Edits the eye and mouth animations keyed by the selected layer. An animation's layers are the
    /// selected layer followed by the layers after it in the same folder; every change is saved
    /// beside the PSD file.
    /// </summary>
    internal class PsdLayerAnimationEditorViewModel : Bindable
    {
        readonly string filePath;
        readonly PsdFileSettings settings;
        readonly YukkuriMovieMaker.Plugin.FileSource.Psd.PsdFolder root;
        readonly YukkuriMovieMaker.Plugin.FileSource.Psd.PsdItem item;

        public string LayerName => item.Name;

        /// <summary>
        /// An animation belongs to the item when its first layer id is the item's id; an animation
        /// with no layers matches no item.
        /// </summary>
        PsdEyeAnimation? EyeAnimation => settings.EyeAnimations.FirstOrDefault(x => !x.Layers.IsEmpty && x.Layers.First() == item.Id);
        PsdMouthAnimation? MouthAnimation => settings.MouthAnimations.FirstOrDefault(x => !x.Layers.IsEmpty && x.Layers.First() == item.Id);

        public bool HasEyeAnimation
        {
            get => EyeAnimation is not null;
            set
            {
                if (value == HasEyeAnimation)
                    return;
                // A new eye animation starts with offset 0 and interval 0.
                settings.EyeAnimations = value
                    ? settings.EyeAnimations.Add(new PsdEyeAnimation(GetLayers(), 0, 0))
                    : settings.EyeAnimations.Remove(EyeAnimation!);
                Save();
            }
        }

        public double EyeOffset
        {
            get => EyeAnimation?.Offset ?? 0;
            // With no eye animation present, UpdateEye returns without saving, so the value is
            // dropped.
            set => UpdateEye(x => new PsdEyeAnimation(x.Layers, value, x.Interval));
        }

        public double EyeInterval
        {
            get => EyeAnimation?.Interval ?? 0;
            set => UpdateEye(x => new PsdEyeAnimation(x.Layers, x.Offset, value));
        }

        public bool HasMouthAnimation
        {
            get => MouthAnimation is not null;
            set
            {
                if (value == HasMouthAnimation)
                    return;
                settings.MouthAnimations = value
                    ? settings.MouthAnimations.Add(new PsdMouthAnimation(GetLayers()))
                    : settings.MouthAnimations.Remove(MouthAnimation!);
                Save();
            }
        }

        public PsdLayerAnimationEditorViewModel(string filePath, PsdFileSettings settings, YukkuriMovieMaker.Plugin.FileSource.Psd.PsdFolder root, YukkuriMovieMaker.Plugin.FileSource.Psd.PsdItem item)
        {
            this.filePath = filePath;
            this.settings = settings;
            this.root = root;
            this.item = item;
        }

        void UpdateEye(System.Func<PsdEyeAnimation, PsdEyeAnimation> update)
        {
            var animation = EyeAnimation;
            if (animation is null)
                return;
            settings.EyeAnimations = settings.EyeAnimations.Replace(animation, update(animation));
            Save();
        }

        ImmutableList<string> GetLayers()
        {
            var folder = FindParent(root);
            // An item not found anywhere under root gets an animation of its own id alone.
            if (folder is null)
                return [item.Id];
            // For folder items [A, sub-folder F, B, C] and selected item B, the layers are B and
            // C. Selecting A gives A, B and C, because OfType drops F without searching inside it.
            return folder.Items.SkipWhile(x => x != item).OfType<PsdLayer>().Select(x => x.Id).ToImmutableList();
        }

        YukkuriMovieMaker.Plugin.FileSource.Psd.PsdFolder? FindParent(YukkuriMovieMaker.Plugin.FileSource.Psd.PsdFolder folder)
        {
            // The search is depth-first and returns the first folder holding the item directly.
            if (folder.Items.Contains(item))
                return folder;
            return folder.Items.OfType<YukkuriMovieMaker.Plugin.FileSource.Psd.PsdFolder>().Select(FindParent).FirstOrDefault(x => x is not null);
        }

        void Save()
        {
            settings.SaveFromPsdFilePath(filePath);
            // All four are raised because adding, removing or editing one animation can change any
            // of the getters.
            OnPropertyChanged(nameof(HasEyeAnimation));
            OnPropertyChanged(nameof(EyeOffset));
            OnPropertyChanged(nameof(EyeInterval));
            OnPropertyChanged(nameof(HasMouthAnimation));
        }
    }
}
