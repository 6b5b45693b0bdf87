/*
 * The attribute that puts a LicenseSummary on an item's property grid. SetBindings builds a
 * LicenseSummaryViewModel for a voice item or a character. ClearBindings disposes it so it stops
 * listening to that object's property changes.
 */
using System.Windows;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.ItemEditor.PropertyEditors
{
    public class LicenseSummaryAttribute : PropertyEditorAttribute
    {
        /// <summary>
        /// Passed to each view model so it shows only licenses whose SummaryLocation flags include
        /// this place.
        /// </summary>
        public VoiceLicenseDisplayLocation Location
        {
            get;
            set;
        }

        public LicenseSummaryAttribute(VoiceLicenseDisplayLocation location)
        {
            this.Location = location;
        }

        public override void ClearBindings(FrameworkElement control)
        {
            if (control is not LicenseSummary summary)
            {
                return;
            }

            // Disposing unhooks the view model from the item's and character's PropertyChanged
            // events before the control is reused.
            if (summary.DataContext is IDisposable disposable)
            {
                disposable.Dispose();
            }

            summary.DataContext = null;
        }

        public override FrameworkElement Create() => new LicenseSummary();

        public override void SetBindings(FrameworkElement control, object item, object? propertyOwner, System.Reflection.PropertyInfo propertyInfo)
        {
            if (control is not LicenseSummary summary)
            {
                return;
            }

            // The constructor is chosen by the item's type; for any other type the DataContext is
            // left unchanged.
            if (item is VoiceItem voice)
            {
                summary.DataContext = new LicenseSummaryViewModel(voice, Location);
            }
            else if (item is Character character)
            {
                summary.DataContext = new LicenseSummaryViewModel(character, Location);
            }
        }
    }
}
