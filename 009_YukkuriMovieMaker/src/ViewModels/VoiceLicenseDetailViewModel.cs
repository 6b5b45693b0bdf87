using System.Windows.Input;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin.Voice;

namespace YukkuriMovieMaker.ViewModels
{
    /// <summary>
    /// Details screen for one voice licence, where the user accepts or declines its terms.
    /// </summary>
    class VoiceLicenseDetailViewModel : Bindable
    {
        public IVoiceLicense License { get; }
        public ICommand AgreeCommand { get; }
        public ICommand DisagreeCommand { get; }

        bool? dialogResult;
        /// <summary>
        /// Set by Agree (true) or Disagree (false); the modal host closes the dialog on its change.
        /// </summary>
        public bool? DialogResult { get => dialogResult; private set => Set(ref dialogResult, value); }

        public VoiceLicenseDetailViewModel(IVoiceLicense license)
        {
            License = license;

            // Both commands can always run; they only set the agreement flag on the shown licence
            // and save nothing else, then close the dialog.
            AgreeCommand = new ActionCommand(
                _ => true,
                _ => { License.IsTermsAgreed = true; DialogResult = true; }
            );

            DisagreeCommand = new ActionCommand(
                _ => true,
                _ => { License.IsTermsAgreed = false; DialogResult = false; }
            );
        }
    }
}
