/*
 * Holds the settings of a shape drawn from an SVG file: an animatable Zoom and a file path. The
 * path feeds the exo sections, the SVGShapeSource used for rendering, and the file and resource
 * listings of IFileItem, where ReplaceFile can point it at another file. Zoom and the path are
 * saved to and loaded from a SharedDataStore through a nested record.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin.Shape;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Shape
{
    class SVGShapeParameter : ShapeParameterBase, IFileItem
    {
        [Display(Name = nameof(Texts.SVGShapeParameterZoomName), Description = nameof(Texts.SVGShapeParameterZoomDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 1000)]
        public Animation Zoom { get; } = new Animation(100, 0.1, 100000, 0);

        public SVGShapeParameter(Project.SharedDataStore? store = null) : base(store)
        {
        }

        public SVGShapeParameter() : this(null)
        {
        }

        /// <summary>
        /// Backing field for FilePath; it stays null until a file is chosen.
        /// </summary>
        private string? filePath;
        [Display(Name = nameof(Texts.SVGShapeParameterFilePathName), Description = nameof(Texts.SVGShapeParameterFilePathDesc), ResourceType = typeof(Texts))]
        [FileSelector(FileGroupType.Font, CustomFilterName = "SVG", CustomFilterValue = "*.svg")]
        public string? FilePath
        {
            get => filePath;
            set => Set(ref filePath, value);
        }

        /// <summary>
        /// Emits one mask effect with Zoom sampled at keyFrameIndex and the file path. Backslashes
        /// in the path are doubled, and a null path gives an empty value.
        /// </summary>
        public override IEnumerable<string> CreateMaskExoFilter(int keyFrameIndex, ExoOutputDescription desc, ShapeMaskExoOutputDescription shapeMaskParameters)
        {
            var fps = desc.VideoInfo.FPS;
            var filterParams = new List<string>
            {
                $"""
                _name=アニメーション効果
                track0={Zoom.ToExoString(keyFrameIndex, "F2", fps)}
                name=SVG（マスク）@YMM4
                param={
                    $"""
                    local file={FilePath?.Replace(@"\", @"\\")}

                    """}
                """
            };
            return filterParams;
        }

        /// <summary>
        /// A text entry followed by one effect that carries Zoom at keyFrameIndex and the file
        /// path, escaped the same way as in the mask output.
        /// </summary>
        public override IEnumerable<string> CreateShapeItemExoFilter(int keyFrameIndex, ExoOutputDescription desc)
        {
            var fps = desc.VideoInfo.FPS;
            var filterParams = new List<string>
            {
                $"""
                _name=テキスト
                text=text: {ExoHelper.GetExoHexString("SVG")}
                """,
                $"""
                _name=アニメーション効果
                track0={Zoom.ToExoString(keyFrameIndex, "F2", fps)}
                name=SVG@YMM4
                param={
                    $"""
                    local file={FilePath?.Replace(@"\", @"\\")}

                    """}
                """
            };
            return filterParams;
        }

        public override YukkuriMovieMaker.Player.Video.IShapeSource? CreateShapeSource(IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Items.ShapeGeometry.SVGShapeSource(devices, this);
        }

        /// <summary>
        /// Only Zoom is listed; the path is a plain string, not an animation.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables()
        {
            return [Zoom];
        }

        /// <summary>
        /// Without a stored record, both the path and Zoom keep their current values.
        /// </summary>
        protected override void LoadSharedData(SharedDataStore store)
        {
            var shared = store.Load<SVGShapeParameterSharedData>();
            if (shared == null) return;

            shared.CopyTo(this);
        }

        /// <summary>
        /// Stores a new record built from the current path and Zoom.
        /// </summary>
        protected override void SaveSharedData(SharedDataStore store)
        {
            var shared = new SVGShapeParameterSharedData(this);
            store.Save(shared);
        }

        /// <summary>
        /// Yields the current path as the only entry.
        /// </summary>
        public IEnumerable<string> GetFiles()
        {
            yield return FilePath;
        }

        /// <summary>
        /// Uses an exact, case-sensitive string match; any other path is left unchanged.
        /// </summary>
        public void ReplaceFile(string from, string to)
        {
            if (FilePath == from)
                FilePath = to;
        }

        /// <summary>
        /// Yields a resource only when the path parses as an image resource; otherwise the sequence
        /// is empty.
        /// </summary>
        public IEnumerable<Project.TimelineResource> GetResources()
        {
            if (Project.TimelineResource.TryParseFromPath(FilePath, Project.TimelineResourceType.Image, out var resource))
                yield return resource;
        }

        /// <summary>
        /// Store record for the path and Zoom. Zoom has its own instance and is filled through
        /// CopyFrom when the record is made and when it is applied.
        /// </summary>
        class SVGShapeParameterSharedData
        {
            public string? FilePath { get; }

            public Animation Zoom { get; } = new Animation(100, 0, 100000, 0);

            public SVGShapeParameterSharedData(SVGShapeParameter parameter)
            {
                this.FilePath = parameter.FilePath;
                this.Zoom.CopyFrom(parameter.Zoom);
            }

            public void CopyTo(SVGShapeParameter parameter)
            {
                parameter.FilePath = this.FilePath;
                parameter.Zoom.CopyFrom(this.Zoom);
            }
        }
    }
}
