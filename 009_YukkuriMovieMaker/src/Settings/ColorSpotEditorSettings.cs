/*
 * Holds layout values for the color spot editor and clamps each one on assignment. It exposes no
 * settings view, so Name and SettingView throw NotSupportedException.
 */
namespace YukkuriMovieMaker.Settings;

using System;
using YukkuriMovieMaker.Plugin;

public class ColorSpotEditorSettings : SettingsBase<ColorSpotEditorSettings>
{
    public const double DefaultCanvasHeight = 280;
    public const double MinimumCanvasHeight = 160;

    private double canvasHeight = DefaultCanvasHeight;
    private double splitterOffset;

    public override SettingsCategory Category => default;

    public override string Name => throw new NotSupportedException();

    public override bool HasSettingView => false;

    public override object SettingView => throw new NotSupportedException();

    public double CanvasHeight
    {
        get => canvasHeight;
        // Non-finite input such as NaN resets the height to 280. Finite values below 160 are
        // raised to it, so 100 becomes 160.
        set => Set(ref canvasHeight, double.IsFinite(value) ? Math.Max(value, MinimumCanvasHeight) : DefaultCanvasHeight);
    }

    public double SplitterOffset
    {
        get => splitterOffset;
        // Negative offsets clamp to 0, so -5 is stored as 0.
        set => Set(ref splitterOffset, Math.Max(value, 0));
    }

    /// <summary>
    /// Only the splitter offset is reset here; CanvasHeight keeps its value.
    /// </summary>
    public override void Initialize()
    {
        ResetSplitterOffset();
    }

    public void ResetSplitterOffset()
    {
        SplitterOffset = 0;
    }
}
