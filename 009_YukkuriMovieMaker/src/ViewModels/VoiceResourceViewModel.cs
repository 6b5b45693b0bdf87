/*
 * Drives a dialog that asks the user to install or update a voice resource after showing its
 * terms. The download command runs the resource's DownloadAsync behind a progress modal. On
 * success it calls VoiceResourceManager.CompleteUpdate and closes the window, while closing
 * without a successful download calls CancelUpdate instead. Failures appear either as a message
 * box or as a feedback modal.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.ViewModels
{
    class VoiceResourceViewModel : Bindable
    {
        private readonly IVoiceResource resources;

        public string Title => resources.Name;
        /// <summary>
        /// An already downloaded resource gets the update-found wording, otherwise the
        /// install-needed wording; both are formatted with the resource name.
        /// </summary>
        public string Message => resources.IsDownloaded ? string.Format(Texts.VoiceResourceUpdateFoundMessage, resources.Name) : string.Format(Texts.VoiceResourceNeedInstallMessage, resources.Name);
        public string Terms => resources.Terms;
        /// <summary>
        /// The size suffix, in full-width parentheses, is added only when FileSize is not blank;
        /// concatenating null leaves the button text unchanged.
        /// </summary>
        public string AgreeButtonText => Texts.VoiceResourceAgreeAndInstallButtonContent + (string.IsNullOrWhiteSpace(resources.FileSize) ? null : $"（{resources.FileSize}）");

        public ActionCommand DownloadCommand { get; }
        public ActionCommand CloseCommand { get; }

        public ActionCommand OpenUriCommand { get; }

        public WindowCloseControlViewModel CloseControl { get; } = new();
        public MessageBoxViewModel MessageBoxViewModel { get; } = new();

        private INotifyPropertyChanged modalViewModel;
        public INotifyPropertyChanged ModalViewModel { get => modalViewModel; set => Set(ref modalViewModel, value); }

        public VoiceResourceViewModel(IVoiceResource resources)
        {
            this.resources = resources;
            // Shared by the Closed handler and the download command; it turns true only after a
            // successful download, so the close that follows does not cancel the update.
            bool isDownloaded = false;

            CloseControl.Closed += (sender, e) =>
            {
                if(!isDownloaded)
                {
                    VoiceResourceManager.CancelUpdate(resources);
                }
            };

            DownloadCommand = new ActionCommand(
                _ => true,
                _ =>
                {
                    var viewModel = new ProgressViewModel(Texts.DownloadProgressWindowTitle, false);
                    var task = resources.DownloadAsync(viewModel.ProgressMessage);
                    viewModel.Initialize(task);
                    ModalViewModel = viewModel;
                    // The task's state is read right after the modal is cleared; if the task were
                    // still running, IsFaulted would be false and the success branch would run.
                    ModalViewModel = null;
                    if(task.IsFaulted)
                    {
                        // A UserWarningException inside the aggregate is shown as text and ends
                        // the command; any other fault opens a FeedbackViewModel with the inner
                        // exception.
                        if (task.Exception?.InnerException is UserWarningException userWarning)
                        {
                            MessageBoxViewModel.Show($"{Texts.VoiceResourceDownloadFailedMessage}\r\n{userWarning.Message}", Texts.VoiceResourceDownloadFailedMessage, MessageBoxButton.OK, MessageBoxImage.None);
                            return;
                        }
                        ModalViewModel = new FeedbackViewModel(task.Exception.InnerException, Texts.VoiceResourceDownloadFailedMessage);
                        ModalViewModel = null;
                    }
                    else
                    {
                        // Set before TryClose, so the Closed handler skips CancelUpdate when the
                        // window closes.
                        isDownloaded = true;
                        VoiceResourceManager.CompleteUpdate(resources);
                        CloseControl.TryClose();
                    }
                });
            CloseCommand = new ActionCommand(
                _ => true,
                _ => CloseControl.TryClose());

            OpenUriCommand = new ActionCommand(
                _ => true,
                x =>
                {
                    // Parameters that are not strings are ignored.
                    if(x is not string url)
                    {
                        return;
                    }
                    try
                    {
                        Process.Start(new ProcessStartInfo
                        {
                            FileName = url,
                            UseShellExecute = true,
                            Verb = "open"
                        });
                    }
                    catch (System.ComponentModel.Win32Exception e) when (e.NativeErrorCode == 1155)
                    {
                        // Only a Win32Exception with that native error code reaches here, and
                        // other errors propagate. The URL is retried through the microsoft-edge:
                        // scheme unless it is not an absolute URI or is a file URI, in which case
                        // nothing happens.
                        if(!Uri.TryCreate(url, UriKind.Absolute, out var uri))
                        {
                            return;
                        }
                        if(uri.IsFile)
                        {
                            return;
                        }

                        Process.Start(new ProcessStartInfo
                        {
                            FileName = "microsoft-edge:" + url,
                            UseShellExecute = true,
                            Verb = "open"
                        });
                    }
                });
        }
    }
}
