using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// A sound level meter: whether it shows, and its scale and marks in dB (the range shown, the
    /// warning and danger levels, and the target level with its lower bound).
    /// </summary>
    public class SoundLevelMeterSettings : Bindable
    {
        public SoundLevelMeterSettings() : this(true, 0, -60, -6, -18, -6, -18)
        {
        }

        public SoundLevelMeterSettings(bool isEnabled, double maximum, double minimum, double danger, double warning, double target, double targetLower)
        {
            this.isEnabled = isEnabled;
            Maximum = maximum;
            Minimum = minimum;
            Danger = danger;
            Warning = warning;
            Target = target;
            TargetLower = targetLower;
        }

        bool isEnabled;
        public bool IsEnabled { get => isEnabled; set => Set(ref isEnabled, value); }

        public double Maximum { get; set; }
        public double Minimum { get; set; }
        public double Danger { get; set; }
        public double Warning { get; set; }
        public double Target { get; set; }
        public double TargetLower { get; set; }
    }
}
