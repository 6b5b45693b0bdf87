using System.ComponentModel;
using System.IO;
using System.Media;
using System.Text.RegularExpressions;
using System.Windows;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using SharpGen.Runtime;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.FileWriter;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.ViewModels
{
    partial class MainViewModel : Bindable, IDisposable, IMainViewModel
    {
        async Task OutputMp4File()
        {
            // Preview playback is paused and its player thread stopped before export. These two
            // calls sit outside the try, so the finally restarts the thread only once both have
            // completed.
            await PausePreviewAsync();
            await StopPreviewPlayerThreadAsync();

            try
            {
                // A missing or whitespace-only project path falls back to the default name.
                // Otherwise "C:\work\intro.dat" suggests "intro".
                var fileName = string.IsNullOrWhiteSpace(model.ProjectFilePath)
                    ? Texts.DefaultMp4FileName
                    : Path.GetFileNameWithoutExtension(model.ProjectFilePath);

                var vm = new Mp4ConfigViewModel(fileName, model.Timeline, model.Scenes, model.UndoRedoManager);

                // Result is read right after this, so the assignment must return only once the
                // dialog has closed. Resetting to null clears the modal slot for the next dialog.
                ModalViewModel.Value = vm;
                ModalViewModel.Value = null;

                if (vm.Result.Value && vm.SelectedVideoFileWriterPlugin.Value is IVideoFileWriterPlugin plugin)
                {
                    string? file = null;
                    // Mended: Fixed_File also needs a save location (the MF writer got none); its
                    // extension is the plug-in's.
                    if (plugin.OutputPathMode is VideoFileWriterOutputPath.File or VideoFileWriterOutputPath.Fixed_File)
                    {
                        var fileExtention = plugin.GetFileExtention();
                        // A plugin extension of ".mp4" gives the filter "name|*.mp4;".
                        file = ShowSaveFileDialog(FileSettings.Default.Groups.MP4, fileName, $"{Texts.FileFileFilterName}|*{fileExtention};");
                        if (string.IsNullOrEmpty(file))
                            return;
                        if (plugin.OutputPathMode is VideoFileWriterOutputPath.Fixed_File)
                            file = Path.ChangeExtension(file, fileExtention);
                    }

                    else if (plugin.OutputPathMode == VideoFileWriterOutputPath.Directory)
                    {
                        // In directory mode the chosen folder path travels in the same variable as
                        // a file path would.
                        file = ShowSelectFolderDialog(FileSettings.Default.Groups.MP4Folder);
                        if (string.IsNullOrEmpty(file))
                            return;
                    }

                    // Resources are fetched only after the user confirms. Cancelling or failing
                    // the fetch ends the method without exporting.
                    if (plugin.NeedDownloadResources())
                    {
                        if (ShowMessageBox(Texts.DownloadResourcesForMp4Message, Texts.ConfirmationDialogTitle, MessageBoxButton.OKCancel) != MessageBoxResult.OK)
                            return;

                        var vmDownload = new ProgressViewModel(Texts.DownloadProgressWindowTitle, true);
                        var downloadTask = plugin.DownloadResources(vmDownload.ProgressMessage, vmDownload.CancellationToken);
                        // The task is handed over before the modal is shown, so the progress
                        // dialog can follow it and close when it ends.
                        vmDownload.Initialize(downloadTask);

                        ModalViewModel.Value = vmDownload;
                        ModalViewModel.Value = null;

                        if (downloadTask.IsCanceled)
                            return;

                        if (downloadTask.IsFaulted)
                        {
                            // A WarningException carries a message meant for the user, so it is
                            // shown as-is. Any other fault opens the feedback dialog.
                            if (downloadTask.Exception.InnerException is WarningException w)
                            {
                                Log.Default.Write(Texts.DownloadResourcesFailureMessage, downloadTask.Exception);
                                MessageBoxViewModel.Show(w.Message);
                                return;
                            }
                            ModalViewModel.Value = new FeedbackViewModel(downloadTask.Exception.InnerException!, Texts.DownloadResourcesFailureMessage);
                            ModalViewModel.Value = null;
                            return;
                        }
                    }

                    var vm2 = new ProgressViewModel(Texts.OutputProgressWindowTitle, true);
                    var task = CreateMp4FileAsync(plugin, file, new(model.Timeline, model.Scenes), vm2.ProgressMessage, vm2.CancellationToken);
                    vm2.Initialize(task);

                    ModalViewModel.Value = vm2;
                    ModalViewModel.Value = null;

                    if (task.IsFaulted)
                    {
                        // Faults arrive wrapped, and only the first inner exception is inspected.
                        var ex = task.Exception.InnerException!;
                        if (ex is WarningException w)
                        {
                            Log.Default.Write(Texts.OutputVideoFileFailedMessage, task.Exception);
                            ShowMessageBox(w.Message, Texts.ErrorDialogTitle);
                        }
                        else if (ex is SharpGenException wex && wex.HResult == unchecked((int)0x80070020))
                        {
                            Log.Default.Write(Texts.OutputVideoFileFailedMessage, task.Exception);
                            ShowMessageBox($"{Texts.OutputVideoFileFailedMessage}\r\n{Texts.OutputVideoUsedByAnothreProecssMessage}", Texts.ErrorDialogTitle);
                        }
                        else if (ex is SharpGenException wex2 && wex2.HResult == unchecked((int)0x80070070))
                        {
                            Log.Default.Write(Texts.OutputVideoFileFailedMessage, task.Exception);
                            ShowMessageBox($"{Texts.OutputVideoFileFailedMessage}\r\n{Texts.OutputVideoStorageCapacityMessage}", Texts.ErrorDialogTitle);
                        }
                        else if (ex is SharpGenException wex3 && wex3.HResult == unchecked((int)0x80070005))
                        {
                            Log.Default.Write(Texts.OutputVideoFileFailedMessage, task.Exception);
                            ShowMessageBox($"{Texts.OutputVideoFileFailedMessage}\r\n{Texts.OutputVideoAccessBlockedMessage}", Texts.ErrorDialogTitle);
                        }
                        else if (ex is SharpGenException wex4 && wex4.HResult == unchecked((int)0x80004002))
                        {
                            Log.Default.Write(Texts.OutputVideoFileFailedMessage, task.Exception);
                            // Only a major version above 10 gets the update message. Version 10
                            // and below get the not-supported message.
                            if (Environment.OSVersion.Version.Major > 10)
                            {
                                ShowMessageBox(Texts.OutputVideoNeedUpdateMessage, Texts.ErrorDialogTitle);
                            }
                            else
                            {
                                ShowMessageBox(Texts.OutputVideoNotSupportedOSMessage, Texts.ErrorDialogTitle);
                            }
                        }
                        else
                        {
                            ModalViewModel.Value = new FeedbackViewModel(ex, Texts.OutputVideoFileFailedMessage);
                            ModalViewModel.Value = null;
                        }
                    }
                    else
                    {
                        // The beep plays only on success and only when the setting is on.
                        if (YMMSettings.Default.IsPlaySoundOnCreateMp4FileCompleted)
                        {
                            SystemSounds.Beep.Play();
                        }
                    }
                }
            }
            finally
            {
                // This runs on every early return and on exceptions too, so preview playback
                // always comes back.
                await RestartPreviewPlayerThreadAsync();
            }

        }

        static async Task CreateMp4FileAsync(IVideoFileWriterPlugin plugin, string file, Scene scene, ProgressMessage progressMessage, CancellationToken token)
        {
            using var vfw = new YukkuriMovieMaker.VideoFileWriter.VideoFileWriter(scene, plugin, file);
            await vfw.CreateFileAsync(progressMessage, token);
        }

        public void CreateBackup()
        {
            model.CreateBackup();
        }

        static string EscapeFileName(string fileName)
        {
            // Each invalid character becomes "_", so "a:b?c" gives "a_b_c" and "a::b" gives
            // "a__b".
            return string.Join("_", fileName.Split(Path.GetInvalidFileNameChars()));
        }

        /// <summary>
        /// Everything from the first slash on is matched, so "Group/Item" reduces to "Group".
        /// </summary>
        [GeneratedRegex("/.*")]
        private static partial Regex RemoveTemplateNameRegex();

        /// <summary>
        /// This matches a trailing "(n)" with an optional leading space, as in "Name (2)".
        /// </summary>
        [GeneratedRegex(" ?\\(\\d+\\)$")]
        private static partial Regex TemplateNumberingRegex();

        IToolAreaViewModel? GetAreaViewModel<T>()
        {
            return GetAreaViewModel(typeof(T));
        }

        IToolAreaViewModel? GetAreaViewModel(Type type)
        {
            // Panes are keyed by the type's full name. When none matches, nothing is shown and
            // null is returned.
            var itemsTool = AnchorableAreaViewModels.FirstOrDefault(x => x.Id == type.FullName);
            if (itemsTool is not null)
            {
                LayoutService.Show(itemsTool.Id);
                LayoutService.Activate(itemsTool.Id);
            }

            return itemsTool;
        }

        async Task Seek(int frame)
        {
            // プレビュー以外にもシークさせる対策
            var timelineEditor = GetPreviewViewModelOfScene();
            // With no timeline preview, the preview pane is brought forward so the seek is
            // visible.
            if (timelineEditor is null)
            {
                LayoutService.Show(previewAreaViewModel.Id);
                LayoutService.Activate(previewAreaViewModel.Id);
            }

            // プレビューを探して、シーク
            var preview = (PreviewViewModel?)previewAreaViewModel.ViewModel;

            if (previewAreaViewModel.IsVisible && preview is not null)
            {
                await preview.SeekAsync(frame);
            }

            if (timelineEditor is not null)
            {
                await timelineEditor.SeekAsync(frame);
            }

            if (preview is null && timelineEditor is null)
            {
                // With neither view present, the frame is written to the model directly.
                model.Timeline.CurrentFrame = frame;
            }

            var activeTimelineViewModel = ActiveTimelineViewModel;
            if (activeTimelineViewModel is not null)
            {
                // The timeline editor's playing state takes precedence over the preview's.
                activeTimelineViewModel.IsPlaying.Value = timelineEditor?.IsPlaying ?? preview?.IsPlaying ?? false;
            }
            StatusBarViewModel.Value.IsPlaying = timelineEditor?.IsPlaying ?? preview?.IsPlaying ?? false;
        }

        /// <summary>
        /// The current path and saved state are pushed at subscription, so the status bar is filled
        /// immediately.
        /// </summary>
        StatusBarViewModel BuildStatusBarViewModel(Timeline x) => new(
            x,
            model.ObserveProperty(x => x.ProjectFilePath, isPushCurrentValueAtFirst: true),
            model.ObserveProperty(x => x.IsProjectFileSaved, isPushCurrentValueAtFirst: true)
        );

        public void Dispose()
        {
            // Handlers are detached before the disposer runs, so no change notification reaches
            // this instance during teardown.
            model.PropertyChanged -= Model_PropertyChanged;
            model.Scenes.PropertyChanged -= Scenes_PropertyChanged;
            disposer.Dispose();
        }
    }
}
