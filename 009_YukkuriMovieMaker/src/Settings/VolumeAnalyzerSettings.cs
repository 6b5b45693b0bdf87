/*
 * Holds the volume analyzer's mode and zoom as internal settings without a settings page. Zoom
 * starts at 100 and mode at 0, and neither setter checks the range of its value.
 */
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.Settings
{
    internal class VolumeAnalyzerSettings : SettingsBase<VolumeAnalyzerSettings>
    {
        public override SettingsCategory Category => SettingsCategory.Internal;

        public override string Name => throw new NotSupportedException();

        public override bool HasSettingView => false;

        public override object SettingView => throw new NotSupportedException();

        public int Mode
        {
            get => mode;
            set => Set(ref mode, value);
        }

        public double Zoom
        {
            get => zoom;
            set => Set(ref zoom, value);
        }
        private int mode;
        private double zoom = 100d;

        public override void Initialize()
        {
        }
    }
}
