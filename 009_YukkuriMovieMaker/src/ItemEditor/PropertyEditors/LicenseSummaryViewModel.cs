/*
 * The view model behind LicenseSummary. It tracks a voice item's character, or a fixed character,
 * and exposes that character's speaker license when the license is marked for the target display
 * place. It watches the item's Character and the character's Voice and recomputes the license and
 * the detail command on each change. Dispose must be called to remove those handlers.
 */
using System.ComponentModel;
using System.Windows.Input;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.ViewModels;

namespace YukkuriMovieMaker.ItemEditor.PropertyEditors
{
    public class LicenseSummaryViewModel : Bindable, IDisposable
    {
        VoiceLicenseDisplayLocation targetLocation;
        /// <summary>
        /// The voice's current character is hooked too, so a change of voice on that character also
        /// updates the summary.
        /// </summary>
        public LicenseSummaryViewModel(VoiceItem voice, VoiceLicenseDisplayLocation targetLocation)
        {
            this.targetLocation = targetLocation;
            this.voiceItem = voice;
            this.character = voice.Character;
            if (this.voiceItem is not null)
            {
                this.voiceItem.PropertyChanged += Voice_PropertyChanged;
            }
            if (this.character is not null)
            {
                this.character.PropertyChanged += Character_PropertyChanged;
            }
            this.UpdateOverview();
        }
        public LicenseSummaryViewModel(Character character, VoiceLicenseDisplayLocation targetLocation)
        {
            this.targetLocation = targetLocation;
            this.voiceItem = null;
            this.character = character;
            if (this.character is not null)
            {
                this.character.PropertyChanged += Character_PropertyChanged;
            }
            this.UpdateOverview();
        }
        /// <summary>
        /// When the item switches characters, the handler moves from the old character to the new
        /// one. This keeps only the current character watched, which is also the one Dispose
        /// unhooks.
        /// </summary>
        private void Voice_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(VoiceItem.Character))
            {
                if (this.character is not null)
                {
                    this.character.PropertyChanged -= Character_PropertyChanged;
                }
                this.character = this.voiceItem!.Character;
                if (this.character is not null)
                {
                    this.character.PropertyChanged += Character_PropertyChanged;
                }
                this.UpdateOverview();
            }
        }
        private void Character_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Character.Voice))
            {
                this.UpdateOverview();
            }
        }
        VoiceItem? voiceItem;
        Character? character;

        /// <summary>
        /// True when no license is shown. The VoiceLicense setter also raises its change notice, so
        /// bindings to it stay current.
        /// </summary>
        public bool IsEmpty => VoiceLicense is null;
        IVoiceLicense? voiceLicense;
        public IVoiceLicense? VoiceLicense
        {
            get => voiceLicense;
            set => Set(ref voiceLicense, value, nameof(VoiceLicense), nameof(IsEmpty));
        }

        /// <summary>
        /// LicenseSummary opens a dialog whenever this becomes non-null.
        /// </summary>
        INotifyPropertyChanged? modalViewModel;
        public INotifyPropertyChanged? ModalViewModel
        {
            get => modalViewModel;
            set => Set(ref modalViewModel, value);
        }

        ICommand? openDetailCommand;
        public ICommand? OpenDetailCommand
        {
            get => openDetailCommand;
            set => Set(ref openDetailCommand, value);
        }
        /// <summary>
        /// Called from both constructors and both change handlers, so the license and command
        /// always reflect the current character's voice.
        /// </summary>
        void UpdateOverview()
        {
            var voiceLicense = this.character?.Voice?.Speaker?.License;
            // A license is kept only if its SummaryLocation flags include targetLocation;
            // otherwise the summary is empty.
            if (voiceLicense is not null && voiceLicense.SummaryLocation.HasFlag(this.targetLocation))
            {
                this.VoiceLicense = voiceLicense;
            }
            else
            {
                this.VoiceLicense = null;
            }
            // There is no command when neither Terms nor TermsURL is set, so links have nothing to
            // run. Inline Terms take precedence: they open a dialog, and only a license with just
            // a URL opens the URL.
            this.OpenDetailCommand = string.IsNullOrEmpty(this.VoiceLicense?.TermsURL) && string.IsNullOrEmpty(this.VoiceLicense?.Terms)
            ? null
            : new ActionCommand(_ => true, _ =>
            {
                if (!string.IsNullOrEmpty(this.VoiceLicense?.Terms))
                {
                    this.ModalViewModel = new VoiceLicenseDetailViewModel(this.VoiceLicense);
                    // Reset right away so the same terms can be opened again as a fresh change.
                    // The view ignores the null.
                    this.ModalViewModel = null;
                }
                else if (!string.IsNullOrEmpty(this.VoiceLicense?.TermsURL))
                {
                    MainModel.OpenURi(this.VoiceLicense.TermsURL);
                }
            });
        }

        #region IDisposable

        private bool disposedValue;

        /// <summary>
        /// Only the first call unhooks; later calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    if (this.voiceItem is not null)
                    {
                        this.voiceItem.PropertyChanged -= Voice_PropertyChanged;
                    }
                    if (this.character is not null)
                    {
                        this.character.PropertyChanged -= Character_PropertyChanged;
                    }
                }
                this.disposedValue = true;
            }
        }

        public void Dispose()
        {
            this.Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
