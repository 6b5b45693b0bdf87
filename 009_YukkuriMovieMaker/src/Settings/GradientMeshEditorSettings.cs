/*
 * Keeps the gradient mesh editor's canvas height and splitter offset as internal settings with no
 * settings page. The setters clamp incoming values.
 */
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.Settings
{
    public class GradientMeshEditorSettings : SettingsBase<GradientMeshEditorSettings>
    {
        public const double DefaultCanvasHeight = 320;
        public const double MinimumCanvasHeight = 200;
        
        private double canvasHeight = DefaultCanvasHeight;
        private double splitterOffset;

        public override SettingsCategory Category => SettingsCategory.Internal;

        /// <summary>
        /// Name and SettingView throw because HasSettingView is false for this internal category.
        /// </summary>
        public override string Name => throw new NotSupportedException();

        public override bool HasSettingView => false;

        public override object SettingView => throw new NotSupportedException();

        public double CanvasHeight
        {
            get => canvasHeight;
            // NaN or infinity falls back to 320, and finite values below 200 are raised, so 150
            // becomes 200.
            set => Set(ref canvasHeight, double.IsFinite(value) ? Math.Max(value, MinimumCanvasHeight) : DefaultCanvasHeight);
        }

        public double SplitterOffset
        {
            get => splitterOffset;
            // Negative offsets become 0.
            set => Set(ref splitterOffset, Math.Max(value, 0));
        }

        public override void Initialize()
        {
            // Initialize resets only the splitter offset and leaves the canvas height as it is.
            ResetSplitterOffset();
        }

        public void ResetSplitterOffset()
        {
            SplitterOffset = 0;
        }
    }
}
