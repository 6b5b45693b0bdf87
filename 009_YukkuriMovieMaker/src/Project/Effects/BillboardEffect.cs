/*
 * Declares a camera-category video effect whose only setting is a billboard mode enum. Its label
 * joins the effect name with the localized name of the current mode. Rendering is delegated to a
 * player processor built from this settings object alone, and the effect has no animations and no
 * exo output.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects;

[VideoEffect(nameof(Texts.BillboardEffectName), [VideoEffectCategories.Camera], ["ビルボード", "billboard", "カメラ", "camera"], true, true, ResourceType = typeof(Texts), IsAviUtlSupported = false)]
internal class BillboardEffect : VideoEffectBase
{
    /// <summary>
    /// Any mode value other than Cylindrical falls back to the spherical caption, so the label
    /// always shows one of two mode names.
    /// </summary>
    public override string Label => $"{Texts.BillboardEffectName} {Mode switch
    {
        BillboardMode.Spherical => Texts.BillboardModeSphericalName,
        BillboardMode.Cylindrical => Texts.BillboardModeCylindricalName,
        _ => Texts.BillboardModeSphericalName,
    }}";

    [Display(GroupName = nameof(Texts.BillboardEffectGroupName), Name = nameof(Texts.BillboardEffectModeName), Description = nameof(Texts.BillboardEffectModeDesc), Order = 200, ResourceType = typeof(Texts))]
    [EnumComboBox]
    public BillboardMode Mode
    {
        get => mode;
        // Both Mode and Label are passed to Set because Label is computed from Mode; without the
        // second name, the displayed label would not refresh when the mode changes.
        set => Set(ref mode, value, nameof(Mode), nameof(Label));
    }

    public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
    {
        // The processor is given only this settings object.
        return new Player.Video.Effects.BillboardEffect(this);
    }

    public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
    {
        return [];
    }

    protected override IEnumerable<IAnimatable> GetAnimatables()
    {
        // Empty because Mode is a plain enum rather than an Animation, so there is nothing to
        // animate.
        return [];
    }

    /// <summary>
    /// New instances start in spherical mode.
    /// </summary>
    private BillboardMode mode = BillboardMode.Spherical;
}
