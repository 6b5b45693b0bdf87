/*
 * Holds the settings for an effect that makes an item follow a motion-tracking path. Path holds
 * the analysed rectangles. Smooth, IsReverce, IsFixedSize and IsReverseZoom control how the path
 * is applied, and the control-point group controls how handles appear while editing.
 * CreateVideoEffect gives the processor the whole object. No AviUtl filter is written and no
 * property is animatable, so the path reaches undo through the constructor's subscription.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.ItemEditor.PropertyEditors;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects;

/// <summary>
/// Moves (and optionally scales) the item to follow the rectangles of a motion-tracking analysis,
/// one per frame. This effect has no AviUtl output.
/// </summary>
[VideoEffect(nameof(Texts.MotionTrackingEffectName), [VideoEffectCategories.Layout], ["モーショントラッキング", "motion tracking", "追従"], ResourceType = typeof(Texts), IsAviUtlSupported = false)]
internal class MotionTrackingEffect : VideoEffectBase
{
    public override string Label => Texts.MotionTrackingEffectName;

    /// <summary>
    /// Path is get-only and created with the effect, so its data changes in place instead of being
    /// replaced. The custom editor and AutoGenerateField show its contents.
    /// </summary>
    [Display(GroupName = nameof(Texts.MotionTrackingEffectPathGroup), AutoGenerateField = true, Order = 100, ResourceType = typeof(Texts))]
    [MotionTrackingPathEditor]
    public MotionTrackingPreprocessedPath Path { get; } = new();

    /// <summary>
    /// Number of frames on each side averaged into the current rectangle.
    /// </summary>
    [Display(GroupName = nameof(Texts.MotionTrackingEffectPathGroup), Name = nameof(Texts.MotionTrackingEffectSmoothName), Description = nameof(Texts.MotionTrackingEffectSmoothDesc), Order = 200, ResourceType = typeof(Texts))]
    [TextBoxSlider("F0", "", 0, 30)]
    [Range(0, 1000)]
    public int Smooth { get => smooth; set => Set(ref smooth, value); }
    /// <summary>
    /// The default of 0 averages no neighbours. A value of 2 would take two frames before and two
    /// after the current one. Range allows up to 1000 although the slider stops at 30.
    /// </summary>
    int smooth;

    [Display(GroupName = nameof(Texts.MotionTrackingEffectPathGroup), Name = nameof(Texts.MotionTrackingEffectIsReverceName), Description = nameof(Texts.MotionTrackingEffectIsReverceDesc), Order = 300, ResourceType = typeof(Texts))]
    [ToggleSlider]
    public bool IsReverce { get => isReverce; set => Set(ref isReverce, value); }
    /// <summary>
    /// Off by default.
    /// </summary>
    bool isReverce;

    [Display(GroupName = nameof(Texts.MotionTrackingEffectPathGroup), Name = nameof(Texts.MotionTrackingEffectIsFixedSizeName), Description = nameof(Texts.MotionTrackingEffectIsFixedSizeDesc), Order = 400, ResourceType = typeof(Texts))]
    [ToggleSlider]
    public bool IsFixedSize { get => isFixedSize; set => Set(ref isFixedSize, value); }
    /// <summary>
    /// Off by default, so the item scales with the tracked rectangle unless this is turned on.
    /// </summary>
    bool isFixedSize;

    [Display(GroupName = nameof(Texts.MotionTrackingEffectPathGroup), Name = nameof(Texts.MotionTrackingEffectIsReverseZoomName), Description = nameof(Texts.MotionTrackingEffectIsReverseZoomDesc), Order = 500, ResourceType = typeof(Texts))]
    [ToggleSlider]
    public bool IsReverseZoom { get => isReverseZoom; set => Set(ref isReverseZoom, value); }
    /// <summary>
    /// Off by default.
    /// </summary>
    bool isReverseZoom;

    /// <summary>
    /// Seconds before and after the play position whose path points are shown as handles.
    /// </summary>
    [Display(GroupName = nameof(Texts.MotionTrackingEffectControlPointGroupName), Name = nameof(Texts.MotionTrackingEffectControlPointVisibleSecondsName), Description = nameof(Texts.MotionTrackingEffectControlPointVisibleSecondsDesc), Order = 600, ResourceType = typeof(Texts))]
    [TextBoxSlider("F1", "s", 0, 10)]
    [Range(0, 1000)]
    public double ControlPointVisibleSeconds { get => controlPointVisibleSeconds; set => Set(ref controlPointVisibleSeconds, value); }
    /// <summary>
    /// The default of one second on each side gives a two-second window, which is 61 frames at 30
    /// fps.
    /// </summary>
    double controlPointVisibleSeconds = 1;

    [Display(GroupName = nameof(Texts.MotionTrackingEffectControlPointGroupName), Name = nameof(Texts.MotionTrackingEffectIsOnlyCurrentFrameRectLineName), Description = nameof(Texts.MotionTrackingEffectIsOnlyCurrentFrameRectLineDesc), Order = 700, ResourceType = typeof(Texts))]
    [ToggleSlider]
    public bool IsOnlyCurrentFrameRectLine { get => isOnlyCurrentFrameRectLine; set => Set(ref isOnlyCurrentFrameRectLine, value); }
    /// <summary>
    /// On by default, so only the current frame's rectangle outline is drawn.
    /// </summary>
    bool isOnlyCurrentFrameRectLine = true;

    public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
    {
        // The processor receives the effect itself, so it can read changes to these settings
        // without a new processor.
        return new Player.Video.Effects.MotionTrackingEffectProcessor(devices, this);
    }

    public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
    {
        // No AviUtl filter exists for this effect, so nothing is written.
        return [];
    }

    public MotionTrackingEffect()
    {
        // The path is not animatable, so its rect edits reach undo through the child subscription.
        SubscribeChildUndoRedoable(Path);
    }

    /// <summary>
    /// Every setting here is a plain value or the path, so the animatable list is empty.
    /// </summary>
    protected override IEnumerable<IAnimatable> GetAnimatables() => [];
}
