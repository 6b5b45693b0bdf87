/*
 * Project lifecycle commands for the main view model: create a new project, close the current one,
 * open a project file, save, and export the timeline to an AviUtl exo file. Creating, closing and
 * opening each first run the same unsaved-changes prompt loop. They then capture the current
 * docking layout, replace the model's project, and restore a layout. Each dialog or progress view
 * is shown by assigning a view model to ModalViewModel.Value and then setting it back to null, and
 * the code reads that dialog's outcome right after. Exo export runs as a task behind a progress
 * view, and its failures are sorted into user messages or a feedback view.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using Reactive.Bindings;
using System.Collections.Immutable;
using System.ComponentModel;
using System.IO;
using System.Media;
using System.Windows;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.Update;
using static YukkuriMovieMaker.Commons.SafeShowDialogEx;

namespace YukkuriMovieMaker.ViewModels
{
    partial class MainViewModel : Bindable, IDisposable, IMainViewModel
    {
        public void CreateProject()
        {
            // The loop repeats while the project still reports unsaved changes, so a Yes whose
            // save does not succeed brings the prompt back. Cancel aborts the whole command, and
            // No leaves the loop without saving.
            while (!model.IsProjectFileSaved)
            {
                var result = ShowMessageBox(Texts.ProjectFileNotSavedMessage, Texts.ConfirmationDialogTitle, MessageBoxButton.YesNoCancel);
                if (result == MessageBoxResult.Cancel)
                {
                    return;
                }
                if (result == MessageBoxResult.No)
                {
                    break;
                }
                if (result == MessageBoxResult.Yes)
                {
                    // When the project has no path yet, SaveProject opens a save dialog, and
                    // cancelling it leaves the project unsaved, so the loop asks again.
                    SaveProject(model.ProjectFilePath);
                }
            }

            // The live layout is captured before the project is replaced, so that it can be put
            // back afterwards; the stored default layout is used when none can be read.
            if (!LayoutService.TryGetLayoutXml(out var layoutXml))
            {
                layoutXml = Settings.YMMSettings.Default.DockingLayout;
            }

            // The video info is built here and passed to the editor below, which can change it
            // before it is used.
            var (videoInfo, verticalLine) = CreateVideoInfo();

            var vm = new VideoInfoEditorViewModel(videoInfo);
            ModalViewModel.Value = vm;
            ModalViewModel.Value = null;
            // Anything other than an explicit true, including null, cancels creation without
            // touching the current project or the saved defaults.
            if (vm.DialogResult != true)
            {
                return;
            }

            // The edited settings become the defaults for later projects before the new project is
            // built from them.
            SaveVideoInfoToDefault(videoInfo, verticalLine);
            model.CreateNewProject(videoInfo, verticalLine);

            RestoreLayout(layoutXml);
        }
        /// <summary>
        /// Replaces the current project with a fresh one built from the default video info, without
        /// showing the video settings editor.
        /// </summary>
        void CloseProject()
        {
            while (!model.IsProjectFileSaved)
            {
                var result = ShowMessageBox(Texts.ProjectFileNotSavedMessage, Texts.ConfirmationDialogTitle, MessageBoxButton.YesNoCancel);
                if (result == MessageBoxResult.Cancel)
                {
                    return;
                }
                if (result == MessageBoxResult.No)
                {
                    // Choosing No here backs up the unsaved project before it is discarded.
                    model.CreateBackup();
                    break;
                }
                if (result == MessageBoxResult.Yes)
                {
                    SaveProject(model.ProjectFilePath);
                }
            }

            if (!LayoutService.TryGetLayoutXml(out var layoutXml))
            {
                layoutXml = Settings.YMMSettings.Default.DockingLayout;
            }

            var (videoInfo, verticalLine) = CreateVideoInfo();

            // The current project is replaced by a new, empty one rather than left with no
            // project.
            model.CreateNewProject(videoInfo, verticalLine);

            RestoreLayout(layoutXml);
        }
        /// <summary>
        /// Window closing is handed to WindowCloseControlView.TryClose.
        /// </summary>
        public void Close()
        {
            WindowCloseControlView.TryClose();
        }
        public void OpenProject(string? file = null)
        {
            // The lock lets only one open sequence, with all its dialogs and loading steps, run at
            // a time.
            lock (openProjectLocker)
            {
                while (!model.IsProjectFileSaved)
                {
                    var result = ShowMessageBox(Texts.ProjectFileNotSavedMessage, Texts.ConfirmationDialogTitle, MessageBoxButton.YesNoCancel);
                    if (result == MessageBoxResult.Cancel)
                    {
                        return;
                    }
                    if (result == MessageBoxResult.No)
                    {
                        model.CreateBackup();
                        break;
                    }
                    if (result == MessageBoxResult.Yes)
                    {
                        SaveProject(model.ProjectFilePath);
                    }
                }

                // With no path given, the first file picked in the open dialog is used; an empty
                // pick ends the command at the next check.
                if (string.IsNullOrEmpty(file))
                {
                    file = ShowOpenFileDialog(FileSettings.Default.Groups.Project).FirstOrDefault();
                }
                // A path that does not exist returns silently, with the current project already
                // saved or discarded by the loop above.
                if (string.IsNullOrEmpty(file) || !File.Exists(file))
                {
                    return;
                }

                if (!LayoutService.TryGetLayoutXml(out var layoutXml))
                {
                    layoutXml = Settings.YMMSettings.Default.DockingLayout;
                }

                // The load task is created before the progress view shows it, and its state is
                // checked only after that modal step.
                var progressViewModel = new ProgressViewModel(Texts.LoadProjectFileProgressTitle, false);
                var loadTask = model.LoadProjectFile(file);
                progressViewModel.Initialize(loadTask);

                ModalViewModel.Value = progressViewModel;
                ModalViewModel.Value = null;
                // Failures are matched on the first inner exception. NotSupportedException, JSON
                // or BrokenProjectException, and UnauthorizedAccessException each get a dedicated
                // message, and anything else opens the feedback view with the full exception.
                if (loadTask.IsFaulted)
                {
                    var ex = loadTask.Exception!.InnerException;
                    if (ex is NotSupportedException)
                    {
                        ShowMessageBox(Texts.CanNotOpenYMM3ProjectFileMessage, Texts.LoadProjectFileFailedDialogTitle, MessageBoxButton.OK);
                        return;
                    }
                    else if (ex is JsonException or BrokenProjectException)
                    {
                        // These cases are logged as well as shown; the NotSupportedException case
                        // only shows its message.
                        Log.Default.Write(Texts.LoadProjectFileFailedMessage, loadTask.Exception);
                        ShowMessageBox(string.Format(Texts.ProjectFileBrokenMessage, file, ex.Message), Texts.LoadProjectFileFailedDialogTitle, MessageBoxButton.OK);
                        return;
                    }
                    else if (ex is UnauthorizedAccessException)
                    {
                        Log.Default.Write(Texts.LoadProjectFileFailedMessage, loadTask.Exception);
                        ShowMessageBox(Texts.ProjectFileAccessBlockedMessage + ex.Message, Texts.LoadProjectFileFailedDialogTitle, MessageBoxButton.OK);
                        return;
                    }
                    ModalViewModel.Value = new FeedbackViewModel(loadTask.Exception, Texts.LoadProjectFileFailedMessage);
                    ModalViewModel.Value = null;
                    return;
                }
                // The loaded project is first converted from the older timeline form and then has
                // its file paths rewritten against the opened file's location, before any
                // migration.
                var project = loadTask.Result;
                project.LoadOldTimeline();
                project.ReplaceFilePath(file);

                // The dialog is offered only when the project's characters differ from the current
                // settings. The choice is stored back into CharacterSettings, so it becomes the
                // preselected option next time.
                if (project.HasDifferentSettingCharacter())
                {
                    var optionSelectorViewModel = OptionSelectorViewModel.FromEnum<CharacterLoadMode>(Texts.ConfirmationDialogTitle, Texts.ContainChangedCharacterMessage, CharacterSettings.Default.CharacterLoadMode);
                    ModalViewModel.Value = optionSelectorViewModel;
                    ModalViewModel.Value = null;
                    CharacterSettings.Default.CharacterLoadMode = (CharacterLoadMode)optionSelectorViewModel.Result;
                }
                // Migration runs with the stored load mode whether or not the dialog was shown.
                project.Migrate(CharacterSettings.Default.CharacterLoadMode);

                // Collects each distinct voice used by voice items whose pronunciation is not a
                // custom voice; items without a character or voice are dropped by the second
                // OfType.
                var voices = project.Timelines
                    .SelectMany(x => x.Items)
                    .OfType<VoiceItem>()
                    .Where(x => !VoiceItem.IsCustomVoice(x.Hatsuon))
                    .Select(x => x?.Character?.Voice)
                    .OfType<VoiceDescription>()
                    .Distinct()
                    .ToList();
                // Each distinct license not yet agreed to is shown once, one after another.
                foreach (var license in voices.Select(x => x.Speaker.License).OfType<IVoiceLicense>().Distinct().Where(x => !x.IsTermsAgreed))
                {
                    var detail = new VoiceLicenseDetailViewModel(license);
                    ModalViewModel.Value = detail;
                    ModalViewModel.Value = null;
                }

                // The update check runs only for distinct resources that are not downloaded at
                // this point.
                var notDownloaded = voices.Select(x => x.Speaker.Resource).OfType<IVoiceResource>().Distinct().Where(x => !x.IsDownloaded).ToList();
                if (notDownloaded.Count != 0)
                {
                    var progressViewModel2 = new ProgressViewModel(Texts.CheckingResourcesWindowTitle, false);
                    // All update checks run at the same time, and each result is paired with its
                    // resource.
                    var task2 = Task.WhenAll(notDownloaded.Select(async x => (x, await VoiceResourceManager.HasUpdateAsync(x))));
                    progressViewModel2.Initialize(task2);
                    ModalViewModel.Value = progressViewModel2;
                    ModalViewModel.Value = null;

                    // IsDownloaded is read again after the checks, so a resource is offered if it
                    // has an update or is still missing.
                    foreach (var item in task2.Result.Where(x => x.Item2 || !x.Item1.IsDownloaded).Select(x => x.Item1))
                    {
                        ModalViewModel.Value = new VoiceResourceViewModel(item);
                        ModalViewModel.Value = null;
                    }
                }


                // Only after licenses and resources are handled is the project actually opened
                // into the model, with progress text reported through the progress view.
                var progressViewModel3 = new ProgressViewModel(Texts.LoadProjectFileProgressTitle, false);
                var task3 = model.OpenProjectAsync(file, project, progressViewModel3.ProgressMessage);
                progressViewModel3.Initialize(task3);

                ModalViewModel.Value = progressViewModel3;
                ModalViewModel.Value = null;
                if (task3.IsFaulted)
                {
                    ModalViewModel.Value = new FeedbackViewModel(task3.Exception, Texts.LoadProjectFileFailedMessage);
                    ModalViewModel.Value = null;
                    return;
                }

                // A layout saved in the project takes priority; otherwise the layout captured
                // before loading is restored.
                var layout = string.IsNullOrEmpty(project.LayoutXml) ? layoutXml : project.LayoutXml;
                RestoreLayout(layout);
            }
        }
        /// <summary>
        /// Saves to the given path, or asks for one when it is null or empty.
        /// </summary>
        public void SaveProject(string? file = null)
        {
            if (string.IsNullOrEmpty(file))
            {
                // The dialog suggests the current project's file name, or the default name when
                // the project has no path yet.
                file = ShowSaveFileDialog(FileSettings.Default.Groups.Project, string.IsNullOrWhiteSpace(model.ProjectFilePath) ? Texts.DefaultProjectFileName : Path.GetFileNameWithoutExtension(model.ProjectFilePath));
            }
            if (string.IsNullOrEmpty(file))
            {
                return;
            }

            // Only access and I/O errors are handled here, by logging and a message. Other
            // exceptions propagate to the caller, including the unsaved-changes loops above.
            try
            {
                //プロジェクトファイル保存
                model.SaveProject(file);
            }
            catch (UnauthorizedAccessException e)
            {
                Log.Default.Write(Texts.SaveProjectFileFailedMessage, e);
                ShowMessageBox(string.Format(Texts.SaveProjectFileAccessBlockedMessage, file, e.Message), Texts.SaveProjectFileFailedDialogTitle, MessageBoxButton.OK);
            }
            catch (IOException e)
            {
                Log.Default.Write(Texts.SaveProjectFileFailedMessage, e);
                ShowMessageBox(string.Format(Texts.SaveFileFailedMessage, file, e.Message), Texts.SaveProjectFileFailedDialogTitle, MessageBoxButton.OK);
            }
        }

        void OutputExoFile()
        {
            // For example, a project at "C:\work\demo.ymmp" suggests "demo" as the exo file name.
            var fileName = string.IsNullOrWhiteSpace(model.ProjectFilePath) ? Texts.DefaultExoFileName : Path.GetFileNameWithoutExtension(model.ProjectFilePath);
            var file = ShowSaveFileDialog(FileSettings.Default.Groups.Exo, fileName);
            if (string.IsNullOrEmpty(file))
            {
                return;
            }

            var progressViewModel = new ProgressViewModel(Texts.ExoOutputProgressTitle, false);
            var task = CreateExoFileAsync(file, progressViewModel.ProgressMessage);
            progressViewModel.Initialize(task);
            ModalViewModel.Value = progressViewModel;
            ModalViewModel.Value = null;
            // An early return inside CreateExoFileAsync, such as declining to pick aviutl.exe,
            // does not fault the task, so it passes this check too.
            if (task.IsFaulted)
            {
                var ex = task.Exception!.InnerException!;
                // These native error codes from starting a process are reported with the
                // cannot-execute-AviUtl message.
                if (ex is System.ComponentModel.Win32Exception win32Exception && win32Exception.NativeErrorCode is 193 or 216 or 740)
                {
                    Log.Default.Write(Texts.ExoOutputFailedMessage, task.Exception);
                    ShowMessageBox(Texts.CanNotExecuteAviUtlMessage + "\r\n" + win32Exception.Message, Texts.ErrorDialogTitle, MessageBoxButton.OK);

                }
                else if (ex is (FileNotFoundException or DirectoryNotFoundException or UnauthorizedAccessException))
                {
                    Log.Default.Write(Texts.ExoOutputFailedMessage, task.Exception);
                    ShowMessageBox(Texts.ExoOutputFailedMessage + "\r\n" + Texts.DirectoryAccessBlockedMessage + "\r\n" + ex.Message, Texts.ErrorDialogTitle, MessageBoxButton.OK);
                }
                else if (ex is IOException { HResult: -2147024864 or -2147023504 } ioe)
                {
                    Log.Default.Write(Texts.ExoOutputFailedMessage, task.Exception);
                    ShowMessageBox(Texts.ExoOutputFailedMessage + "\r\n" + ioe.Message, Texts.ErrorDialogTitle, MessageBoxButton.OK);
                }
                else
                {
                    ModalViewModel.Value = new FeedbackViewModel(task.Exception, Texts.ExoOutputFailedMessage);
                    ModalViewModel.Value = null;
                }
                return;
            }
            // The beep is optional and played only when the export task did not fault.
            if (YMMSettings.Default.IsPlaySoundOnCreateExoFileCompleted)
            {
                SystemSounds.Beep.Play();
            }
        }

        /// <summary>
        /// Writes the exo file and a companion folder next to it, then optionally opens the result
        /// in AviUtl, reporting progress throughout.
        /// </summary>
        async Task CreateExoFileAsync(string file, ProgressMessage progressMessage)
        {
            // The companion folder sits beside the exo file and is named after it with trailing
            // spaces trimmed. For example, "D:\out\clip .exo" gives "D:\out\clip".
            var dir = Path.Combine(Path.GetDirectoryName(file)!, Path.GetFileNameWithoutExtension(file).TrimEnd(' '));
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            // The watcher watches that folder and reports each created or changed file name as
            // progress while output is written.
            using (var watcher = new FileSystemWatcher(dir))
            {
                watcher.EnableRaisingEvents = true;
                watcher.Created += (s, a) => progressMessage.Report(-1, Texts.OutputtingFilesProgressMessage + "\r\n" + a.Name);
                watcher.Changed += (s, a) => progressMessage.Report(-1, Texts.OutputtingFilesProgressMessage + "\r\n" + a.Name);

                // When AviUtl cannot be found, the user is asked to pick aviutl.exe, and the
                // choice is saved in settings. Cancelling shows a failure message and ends the
                // export without writing anything.
                if (!ExoTimeline.IsAviUtlExists())
                {
                    MessageBoxViewModel.Show(Texts.SelectAviUtlMessage);
                    var d = new OpenFileDialog()
                    {
                        Filter = "aviutl.exe|aviutl.exe",
                    };
                    var result = d.SafeShowDialog(null);
                    if (result == true)
                    {
                        Settings.YMMSettings.Default.AviUtlPath = d.FileName;
                    }
                    else
                    {
                        MessageBoxViewModel.Show(Texts.OutputAviUtlScriptFailedMessage);
                        return;
                    }
                }
                // The export stops with a message when the directories cannot be resolved from the
                // saved AviUtl path.
                if (!AviUtlDirectories.TryCreate(Settings.YMMSettings.Default.AviUtlPath, out var dirs))
                {
                    MessageBoxViewModel.Show(Texts.ExeditNotFoundMessage);
                    return;
                }

                await ExoTimeline.CreateExoFileAsync(model.Timeline, model.Scenes, file);
                // Events are switched off once writing finishes, before the watcher is disposed at
                // the end of the using block.
                watcher.EnableRaisingEvents = false;
            }

            // The launch step needs a configured path that exists on disk and the run-after-output
            // setting. AviUtl is started only if it is not already running.
            if (!string.IsNullOrEmpty(Settings.YMMSettings.Default.AviUtlPath) && File.Exists(Settings.YMMSettings.Default.AviUtlPath) && Settings.YMMSettings.Default.RunAviUtlAfterExoOutput)
            {
                progressMessage.Report(-1, Texts.LaunchAviUtlProgressMessage);
                if (!AviUtlControler.IsRunning())
                {
                    AviUtlControler.Run(Settings.YMMSettings.Default.AviUtlPath);
                }
                // When the wait returns a zero handle, the exo file is written but not opened.
                var hwnd = await AviUtlControler.WaitExEditAsync(10000);
                if (hwnd != IntPtr.Zero)
                {
                    progressMessage.Report(-1, Texts.OpeningExoFileProgressMessage);
                    // Custom tracks are preloaded only when some timeline item has keyframes, and
                    // before the file is dropped onto the window.
                    if (model.Timeline.Items.Any(x => !x.KeyFrames.Frames.IsEmpty))
                    {
                        await AviUtlControler.PreloadCustomTracks(hwnd, model.Timeline.VideoInfo);
                    }
                    await AviUtlControler.DropFileAsync(hwnd, file);
                }
            }
            // The completion report is made in every case that reaches this point, whether or not
            // AviUtl was launched.
            progressMessage.Report(1, Texts.CompletedMessage);
        }
    }
}
