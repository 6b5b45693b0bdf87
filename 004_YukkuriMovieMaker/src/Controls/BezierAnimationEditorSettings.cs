using System.Collections.Immutable;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Controls
{
    /// <summary>
    /// Settings of the bezier curve editor: its popup size, zoom in percent and the saved presets.
    /// </summary>
    public class BezierAnimationEditorSettings : Bindable
    {
        public EditorSize EditorSize { get; } = new EditorSize();

        double zoom = 100;
        public double Zoom { get => zoom; set => Set(ref zoom, value); }

        ImmutableList<BezierAnimationPreset> presets = [];
        public ImmutableList<BezierAnimationPreset> Presets { get => presets; set => Set(ref presets, value); }
    }
}
