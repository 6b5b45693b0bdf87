/*
 * Shows the tracker's report of live objects, plus a running total with its change since the
 * previous refresh; the constructor and the button both call the same update.
 */
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.Settings
{
    public partial class DeveloperModeSettingsView : UserControl
    {
        public DeveloperModeSettingsView()
        {
            InitializeComponent();

            UpdateLivingObjects();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            UpdateLivingObjects();
        }

        /// <summary>
        /// Starts at zero, so the first delta equals the first total.
        /// </summary>
        private int prevTotalCount = 0;

        private void UpdateLivingObjects()
        {
            var ignoreKnownBenign = SettingsBase<DeveloperModeSettings>.Default.IgnoreKnownBenign;
            var report = ObjectTrackerEx.ReportActiveObjects(ignoreKnownBenign);

            livingTextBox.Text = report;

            // Takes counts only from the text after the count header; without that header the
            // match is empty and the total is zero.
            var countPart = CountPartRegex().Match(report).Value;

            int totalCount =
                CounterRegex().Matches(countPart)
                .ToList()
                .Select(x => x.Groups[1].Value)
                .Select(int.Parse)
                .DefaultIfEmpty(0)
                .Sum();
            int totalCountDelta = totalCount - prevTotalCount;
            prevTotalCount = totalCount;

            // For example, a total of 12 after 10 shows "12 (+2)", and an unchanged total shows
            // "±0".
            livingCounterLabel.Content = $"{totalCount} ({totalCountDelta:+#;-#;±0})";
        }

        [GeneratedRegex(@"Count per Type:.*", RegexOptions.Singleline)]
        private static partial Regex CountPartRegex();

        [GeneratedRegex(@"[a-zA-Z0-9_]+ : ([0-9]+)")]
        private static partial Regex CounterRegex();
    }
}
