using System.Collections.Immutable;
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.ItemEditor.PropertyEditors;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    /// <summary>
    /// Bends the image by a grid of HorizontalCount x VerticalCount handles; Points holds one
    /// offset per grid point, row by row. The grid editor changes a count first and then replaces
    /// Points, so the two disagree only for a moment. It has no AviUtl counterpart.
    /// </summary>
    [VideoEffect(nameof(Texts.MeshDeformationEffectName), [VideoEffectCategories.Drawing], ["mesh", "メッシュ", "deformation", "変形"], isAviUtlSupported: false, ResourceType = typeof(Texts))]
    public class MeshDeformationEffect : VideoEffectBase
    {
        public const int DefaultCount = 3;

        public override string Label => $"{Texts.MeshDeformationEffectName} {HorizontalCount}x{VerticalCount}";

        [Display(Name = nameof(Texts.MeshDeformationEffectHorizontalCountName), Description = nameof(Texts.MeshDeformationEffectHorizontalCountDesc), AutoGenerateField = false, ResourceType = typeof(Texts))]
        public int HorizontalCount { get => horizontalCount; set => Set(ref horizontalCount, value, nameof(HorizontalCount), nameof(Label)); }
        int horizontalCount = DefaultCount;

        [Display(Name = nameof(Texts.MeshDeformationEffectVerticalCountName), Description = nameof(Texts.MeshDeformationEffectVerticalCountDesc), AutoGenerateField = false, ResourceType = typeof(Texts))]
        public int VerticalCount { get => verticalCount; set => Set(ref verticalCount, value, nameof(VerticalCount), nameof(Label)); }
        int verticalCount = DefaultCount;

        [Display(GroupName = nameof(Texts.MeshDeformationEffectName), ResourceType = typeof(Texts))]
        [MeshDeformationEditor]
        public ImmutableList<MeshDeformationPoint> Points { get => points; set => Set(ref points, value); }
        ImmutableList<MeshDeformationPoint> points = Enumerable.Range(0, DefaultCount * DefaultCount).Select(_ => new MeshDeformationPoint()).ToImmutableList();

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription) => [];

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Effects.MeshDeformationEffectProcessor(devices, this);
        }

        protected override IEnumerable<IAnimatable> GetAnimatables() => Points;
    }

    /// <summary>One grid handle of <see cref="MeshDeformationEffect"/>: its offset in pixels and whether the editor has it selected.</summary>
    public class MeshDeformationPoint : Animatable
    {
        public Animation X { get; } = new Animation(0, -100000, 100000);
        public Animation Y { get; } = new Animation(0, -100000, 100000);

        public bool IsSelected { get => isSelected; set => Set(ref isSelected, value); }
        bool isSelected;

        protected override IEnumerable<IAnimatable> GetAnimatables() => [X, Y];
    }
}
