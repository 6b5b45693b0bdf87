/*
 * Holds the settings of a PSD-based shape item: a PSD file path, a list of enabled layer names,
 * and a separate path string for those layers. Each value is exposed as a property whose setter
 * goes through the base Set helper. CreateShapeSource hands this object to a PsdShapeSource. Both
 * exo filter methods return nothing, matching the plugin's report that exo output is unsupported.
 * The three values are copied to and from a SharedDataStore through a nested snapshot class. The
 * file path is also reported for file listing and renaming, and as an image timeline resource.
 */
using System.Collections.Immutable;
using System.ComponentModel.DataAnnotations;

using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Plugin.Shape;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Plugin.Tachie.Psd
{
    public class PsdShapeParameter : ShapeParameterBase, IFileItem, IResourceItem
    {
        private string filePath;

        /// <summary>
        /// Starts as an empty list rather than null, so the SequenceEqual check in the EnableLayers
        /// setter always has a list on its left side.
        /// </summary>
        private ImmutableList<string> enableLayers = ImmutableList.Create<string>();

        private string enableLayersFilePath;

        public PsdShapeParameter(SharedDataStore? sharedData = null)
            : base(sharedData)
        {
        }

        [Display(Name ="PsdShapeParameterFilePathName", Description = "PsdShapeParameterFilePathDesc", Order = 1, ResourceType= typeof(Texts))]
        [FileSelector(FileGroupType.Custom, CustomFilterName = "Psd", CustomFilterValue = "*.psd", FileGroup = FileGroupType.Object, FileType = FileType.Object_Shape)]
        public string FilePath
        {
            get { return filePath; }
            set { Set(ref filePath, value); }
        }

        /// <summary>
        /// 表示するレイヤー
        /// </summary>
        [Display(Name = "PsdTachieFaceParameterEnableLayersName", Description = "PsdTachieFaceParameterEnableLayersDesc", Order = 3, ResourceType = typeof(Texts))]
        [PsdLayerEditor(PropertyEditorSize = PropertyEditorSize.Large)]
        public ImmutableList<string> EnableLayers
        {
            get => enableLayers;
            set
            {
                // This compares contents, not references. A new list with the same strings in the
                // same order skips Set entirely, while any change in order or count goes through.
                if(!enableLayers.SequenceEqual(value))
                    Set(ref enableLayers, value);
            }
        }

        public string? EnableLayersFilePath
        {
            get => enableLayersFilePath;
            set => Set(ref enableLayersFilePath, value);
        }

        /// <summary>
        /// Returns no exo filter lines, which agrees with PsdShapePlugin reporting
        /// IsExoMaskSupported as false.
        /// </summary>
        public override IEnumerable<string> CreateMaskExoFilter(int keyFrameIndex, ExoOutputDescription desc, ShapeMaskExoOutputDescription shapeMaskParameters)
            => Array.Empty<string>();

        public override IEnumerable<string> CreateShapeItemExoFilter(int keyFrameIndex, ExoOutputDescription desc)
            => Array.Empty<string>();

        /// <summary>
        /// The source receives this parameter object itself, not a snapshot of its values.
        /// </summary>
        public override IShapeSource CreateShapeSource(IGraphicsDevicesAndContext devices)
            => new PsdShapeSource(devices, this);

        /// <summary>
        /// No child animatables are returned, so none of these properties are keyframed.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => Array.Empty<IAnimatable>();
        protected override void LoadSharedData(SharedDataStore store)
        {
            // If Load yields null, the null-conditional call leaves the current property values
            // untouched.
            var data = store.Load<PsdShapeParameterDataStore>();
            data?.ApplyTo(this);
        }

        protected override void SaveSharedData(SharedDataStore store)
        {
            store.Save(new PsdShapeParameterDataStore(this));
        }

        // IFileItem
        public IEnumerable<string> GetFiles()
        {
            // A null path yields nothing, but an empty string is still yielded.
            if (FilePath != null)
                yield return FilePath;
        }
        public void ReplaceFile(string from, string to)
        {
            // String == is an ordinal comparison, so a path that differs only in letter case is
            // not replaced.
            if (FilePath == from)
                FilePath = to;
        }

        public IEnumerable<TimelineResource> GetResources()
        {
            // The path is typed as an Image resource here, while the character parameter uses
            // ImageView.
            if (TimelineResource.TryParseFromPath(FilePath, TimelineResourceType.Image, out var resource))
                yield return resource;
        }

        /// <summary>
        /// Snapshot of the three settings kept in the shared data store. The constructor copies
        /// them out, and ApplyTo writes them back.
        /// </summary>
        private class PsdShapeParameterDataStore
        {
            public PsdShapeParameterDataStore(PsdShapeParameter parameter)
            {
                FilePath = parameter.FilePath;
                // The list is immutable, so storing this same reference in the snapshot cannot be
                // changed through the parameter later.
                EnableLayers = parameter.enableLayers;
                EnableLayersFilePath = parameter.EnableLayersFilePath;
            }
            public string FilePath { get; }
            public ImmutableList<string> EnableLayers { get; }
            public string? EnableLayersFilePath { get; }

            /// <summary>
            /// Assigns through the public setters, so EnableLayers still applies its content
            /// comparison when the snapshot is restored.
            /// </summary>
            public void ApplyTo(PsdShapeParameter parameter)
            {
                parameter.FilePath = FilePath;
                parameter.EnableLayers = EnableLayers;
                parameter.EnableLayersFilePath = EnableLayersFilePath;
            }
        }
    }
}
