/*
 * Drives an update window. InitializeAsync fetches the available versions from a fixed endpoint
 * into Versions and preselects the first one. UpdateAsync then checks the selected version,
 * downloads and applies it through Updater into the temporary directory, and shuts the application
 * down on success. IsBusy, Message and Progress are bindable status shared by both flows, and
 * progress events from the updater are throttled before they reach these bindings.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.Update;

namespace YukkuriMovieMaker.ViewModels
{
    class UpdaterViewModel : Bindable
    {
        /// <summary>
        /// The version list fetch and the Updater created in UpdateAsync both use this endpoint, so
        /// changing it affects both.
        /// </summary>
        private readonly string url = "https://updates.example/Install/YukkuriMovieMaker_v4/versionlist2.php";

        private Version version;
        private string message;
        private double progress;
        private bool isBusy;

        public ObservableCollection<Version> Versions { get; } = [];

        public Version Version
        {
            get => version;
            set => Set(ref version, value);
        }

        public string Message
        {
            get => message;
            set => Set(ref message, value);
        }

        public double Progress
        {
            get => progress;
            set => Set(ref progress, value);
        }

        public bool IsBusy
        {
            get => isBusy;
            set => Set(ref isBusy, value);
        }

        public ActionCommand InitializeCommand { get; }
        public ActionCommand UpdateCommand { get; }
        public UpdaterViewModel()
        {
            InitializeCommand = new(
                _ => true,
                async _ => await InitializeAsync());
            // The update command is disabled while IsBusy is set, and it passes an empty reboot
            // argument to UpdateAsync.
            UpdateCommand = new(
                _ => !IsBusy,
                async _ => await UpdateAsync(string.Empty));
        }

        public async Task InitializeAsync()
        {
            IsBusy = true;
            // A negative Progress marks work of unknown length while the list is fetched. The
            // finally block resets it to 0 whether the fetch succeeded or threw.
            Progress = -1;
            Message = Texts.UpdaterGetVersionListMessage;

            try
            {
                foreach (var v in await Updater.GetVersionListAsync(url))
                {
                    Versions.Add(v);
                }

                // FirstOrDefault leaves Version null when the list is empty, and UpdateAsync then
                // reports that as no selection.
                Version = Versions.FirstOrDefault();
                Message = Texts.UpdaterSelectVersionMessage;
            }
            catch (Exception ex)
            {
                Message = $"{Texts.UpdaterGetVersionListFailedMessage}\r\n---\r\n{ex}";
            }
            finally
            {
                Progress = 0;
                IsBusy = false;
            }
        }

        public async Task<bool> UpdateAsync(string rebootArg)
        {
            IsBusy = true;

            try
            {
                if (Version is null)
                {
                    Message = Texts.UpdaterVersionNotSelecterMessage;
                    return false;
                }

                // Refuses to reinstall the version that the default settings record as the current
                // one.
                if (Version == SettingsBase<YMMSettings>.Default.Version)
                {
                    Message = Texts.UpdaterVersionAlreadyInstalledMessage;
                    return false;
                }

                Progress = -1;
                Message = Texts.UpdaterGettinfUpdateInfoMessage;

                var updater = new Updater(url);
                // Asks the server whether the selected version is available before any download
                // starts.
                if (!await updater.HasUpdateToAsync(Version))
                {
                    Message = string.Format(Texts.UpdaterVersionNotFoundMessage, Version);
                    return false;
                }

                var progress = new ProgressMessage();
                // Progress events reach Message and Progress through the throttled handler below.
                progress.PropertyChanged += Progress_PropertyChanged;
                await updater.UpdateAsync(AppDirectories.TemporaryDirectory, rebootArg, progress);

                // The final status is set directly here because the throttle may have dropped the
                // updater's last message or rate change.
                Message = Texts.CompletedMessage;
                Progress = 1;
                IsBusy = false;
                System.Windows.Application.Current.Shutdown();
                return true;
            }
            catch (Exception ex)
            {
                Message = $"{Texts.UpdaterDownloadFailedMessage}\r\n------------\r\n{ex}";
                Progress = 0;
                return false;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Separate timestamps let message updates and rate updates be throttled independently.
        /// </summary>
        DateTime dateTime_Message = DateTime.Now;
        DateTime dateTime_Rate = DateTime.Now;
        private void Progress_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (sender is not ProgressMessage progress)
            {
                return;
            }
            if (e.PropertyName == nameof(ProgressMessage.Message))
            {
                // 1000 / 30 is integer division, so an update arriving within 33 ms of the last
                // applied one is dropped. This caps each property at about 30 updates per second.
                if (dateTime_Message + TimeSpan.FromMilliseconds(1000 / 30) > DateTime.Now)
                {
                    return;
                }
                dateTime_Message = DateTime.Now;
                Message = progress.Message;
            }
            else if (e.PropertyName == nameof(ProgressMessage.Rate))
            {
                if (dateTime_Rate + TimeSpan.FromMilliseconds(1000 / 30) > DateTime.Now)
                {
                    return;
                }
                dateTime_Rate = DateTime.Now;
                Progress = progress.Rate;
            }
        }
    }
}
