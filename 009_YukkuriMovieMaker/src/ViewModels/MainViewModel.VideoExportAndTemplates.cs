/*
 * Exports the open project to a video file through a writer plug-in, and handles the item template
 * commands: saving, adding as scenes, deleting, renaming, importing and exporting. Export stops
 * the preview player thread first and restarts it in a finally block. In between it runs the
 * settings dialog, the output path choice, an optional resource download and a progress dialog.
 * Dialogs are shown by assigning a view model to ModalViewModel and then clearing it, and their
 * results are read afterwards. The template commands resolve their targets through TemplatesOf and
 * change the shared ItemSettings and EffectSettings collections.
 */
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
        /// <summary>
        /// Runs the whole export from settings to a finished file. Every early return still reaches
        /// the finally block, so the preview player thread is restarted however the export ends.
        /// </summary>
        async Task OutputMp4File()
        {
            // The preview is paused and its player thread stopped before any dialog opens, so both
            // are idle for the whole export.
            await PausePreviewAsync();
            await StopPreviewPlayerThreadAsync();

            try
            {
                // An unsaved project gets the default name; otherwise the project file's name
                // without its extension is used, so "C:\work\intro.ymmp" suggests "intro".
                var fileName = string.IsNullOrWhiteSpace(model.ProjectFilePath)
                    ? Texts.DefaultMp4FileName
                    : Path.GetFileNameWithoutExtension(model.ProjectFilePath);

                var vm = new Mp4ConfigViewModel(fileName, model.Timeline, model.Scenes, model.UndoRedoManager);

                // The dialog's result is read straight after this pair of assignments, so
                // assigning here must return only once the dialog has closed.
                ModalViewModel.Value = vm;
                ModalViewModel.Value = null;

                // Nothing is written unless the settings dialog reported success and a writer
                // plug-in is selected.
                if (vm.Result.Value && vm.SelectedVideoFileWriterPlugin.Value is IVideoFileWriterPlugin plugin)
                {
                    // For an output mode that is neither file nor directory, file stays null and
                    // is passed on to the writer as null.
                    string? file = null;
                    // File and Fixed_File both need a save location; its extension is the
                    // plug-in's.
                    if (plugin.OutputPathMode is VideoFileWriterOutputPath.File or VideoFileWriterOutputPath.Fixed_File)
                    {
                        var fileExtention = plugin.GetFileExtention();
                        // The filter offers only the plug-in's extension; an extension of ".mp4"
                        // gives the pattern "*.mp4;". An empty result means the dialog was
                        // cancelled.
                        file = ShowSaveFileDialog(FileSettings.Default.Groups.MP4, fileName, $"{Texts.FileFileFilterName}|*{fileExtention};");
                        if (string.IsNullOrEmpty(file))
                            return;
                        // In Fixed_File mode the chosen path is forced to the plug-in's extension,
                        // so "movie.avi" becomes "movie.mp4" when the extension is ".mp4".
                        if (plugin.OutputPathMode is VideoFileWriterOutputPath.Fixed_File)
                            file = Path.ChangeExtension(file, fileExtention);
                    }

                    else if (plugin.OutputPathMode == VideoFileWriterOutputPath.Directory)
                    {
                        // In Directory mode the chosen folder path is what gets passed as file.
                        file = ShowSelectFolderDialog(FileSettings.Default.Groups.MP4Folder);
                        if (string.IsNullOrEmpty(file))
                            return;
                    }

                    // Some plug-ins need resources downloaded first. The user must confirm the
                    // download, and declining ends the export.
                    if (plugin.NeedDownloadResources())
                    {
                        if (ShowMessageBox(Texts.DownloadResourcesForMp4Message, Texts.ConfirmationDialogTitle, MessageBoxButton.OKCancel) != MessageBoxResult.OK)
                            return;

                        // The download is started before its progress dialog is shown, and
                        // Initialize binds the dialog to that running task.
                        var vmDownload = new ProgressViewModel(Texts.DownloadProgressWindowTitle, true);
                        var downloadTask = plugin.DownloadResources(vmDownload.ProgressMessage, vmDownload.CancellationToken);
                        vmDownload.Initialize(downloadTask);

                        ModalViewModel.Value = vmDownload;
                        ModalViewModel.Value = null;

                        // A cancelled download ends the export without any message.
                        if (downloadTask.IsCanceled)
                            return;

                        if (downloadTask.IsFaulted)
                        {
                            // A WarningException is logged and only its text is shown. Any other
                            // failure opens the feedback dialog with the exception.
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

                    // The write uses the same pattern: the task starts first, the progress dialog
                    // follows it, and the dialog's cancellation token is passed into the write.
                    var vm2 = new ProgressViewModel(Texts.OutputProgressWindowTitle, true);
                    // The Scene built from the current timeline and scene list is what the writer
                    // renders.
                    var task = CreateMp4FileAsync(plugin, file, new(model.Timeline, model.Scenes), vm2.ProgressMessage, vm2.CancellationToken);
                    vm2.Initialize(task);

                    ModalViewModel.Value = vm2;
                    ModalViewModel.Value = null;

                    // Failures are sorted by the inner exception. A WarningException shows its own
                    // text. A SharpGenException with one of the listed HResult values shows the
                    // failure message plus the explanation matched to that value. Anything else
                    // goes to the feedback dialog.
                    if (task.IsFaulted)
                    {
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
                            // A major version of 10 or later (Windows 10 and 11) gets the update
                            // message; below 10 gets the not-supported message.
                            if (Environment.OSVersion.Version.Major >= 10)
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
                        // Any task that did not fault reaches this branch, a cancelled one
                        // included, and it beeps only when the completion-sound setting is on.
                        if (YMMSettings.Default.IsPlaySoundOnCreateMp4FileCompleted)
                        {
                            SystemSounds.Beep.Play();
                        }
                    }
                }
            }
            finally
            {
                // This also runs if a dialog or the plug-in throws, so preview playback is never
                // left stopped.
                await RestartPreviewPlayerThreadAsync();
            }

        }

        /// <summary>
        /// The using declaration disposes the writer whether CreateFileAsync completes, is
        /// cancelled or throws.
        /// </summary>
        static async Task CreateMp4FileAsync(IVideoFileWriterPlugin plugin, string file, Scene scene, ProgressMessage progressMessage, CancellationToken token)
        {
            using var vfw = new YukkuriMovieMaker.VideoFileWriter.VideoFileWriter(scene, plugin, file);
            await vfw.CreateFileAsync(progressMessage, token);
        }

        public void CreateBackup()
        {
            model.CreateBackup();
        }

        /// <summary>
        /// Each invalid file-name character splits the name and the pieces are joined with "_". On
        /// Windows "a/b:c" becomes "a_b_c", and two invalid characters in a row give two
        /// underscores.
        /// </summary>
        static string EscapeFileName(string fileName)
        {
            return string.Join("_", fileName.Split(Path.GetInvalidFileNameChars()));
        }

        /// <summary>
        /// Matches everything from the first "/" to the end, so removing it from "Intro/Title/Red"
        /// leaves the top folder "Intro".
        /// </summary>
        [GeneratedRegex("/.*")]
        private static partial Regex RemoveTemplateNameRegex();

        /// <summary>
        /// Matches a trailing number in parentheses with at most one space before it, so "Name
        /// (12)" and "Name(3)" both reduce to "Name".
        /// </summary>
        [GeneratedRegex(" ?\\(\\d+\\)$")]
        private static partial Regex TemplateNumberingRegex();

        // The template files that import and export read and write (TemplateCatalog's zip).
        static string TemplateFileFilter => $"{Texts.YMM4TemplateFile}|*.ymmt;";

        /// <summary>
        /// The selected items, or the scene for the scene group, stored as a template under the name
        /// the naming dialog gives; a name in use is replaced once the user agrees.
        /// </summary>
        void SaveTemplate(ItemTemplateGroup group, Timeline? scene)
        {
            var templates = ItemSettings.Default.Templates;
            // The editor is given the existing template names. The using declaration disposes it
            // when this method returns.
            using var editor = new ItemTemplateEditorViewModel(Texts.TemplateEditorPlaceHolder, templates.Select(x => x.Name));
            editor.Group.Value = group;
            // A scene template suggests the scene's name. Item templates start with no name.
            editor.Name.Value = scene?.Name;
            ShowModal(editor);
            // A blank or whitespace result is treated as a cancelled dialog, and nothing is saved.
            if (string.IsNullOrWhiteSpace(editor.Result))
                return;
            var name = editor.Result.Trim();
            // Items are cloned, so later edits on the timeline do not change the template. A scene
            // template also keeps the scene's ID, which AddTemplateSceneAsync later uses to find
            // that scene.
            var template = scene is null
                ? new ItemTemplate(editor.Group.Value, name, model.Timeline.SelectedAndGroupedItems.Select(x => x.GetClone()), model.Timeline.VideoInfo)
                : new ItemTemplate(editor.Group.Value, name, scene.Items.Select(x => x.GetClone()), scene, scene.ID);
            // Names are compared exactly after trimming. If the user declines the overwrite, the
            // new template is dropped and the old one stays.
            if (templates.FirstOrDefault(x => x.Name == name) is { } old)
            {
                if (ShowMessageBox(Texts.OverwriteTemplateMessage, Texts.ConfirmationDialogTitle, MessageBoxButton.YesNo) != MessageBoxResult.Yes)
                    return;
                templates.Remove(old);
            }
            templates.Add(template);
        }

        /// <summary>
        /// A scene template becomes a new scene; when its scene is still in the project the user
        /// chooses to overwrite that scene (Yes) or to add another (No).
        /// </summary>
        async Task AddTemplateSceneAsync(ItemTemplate template)
        {
            var isOverwrite = false;
            // The scene is matched by ID, not by name, so a renamed copy still counts as the same
            // scene.
            if (model.Scenes.AllScenes.Any(x => x.ID == template.SceneId))
            {
                var result = ShowMessageBox(Texts.TemplateSceneExistsMessage, Texts.ConfirmationDialogTitle, MessageBoxButton.YesNoCancel);
                // Cancel adds nothing. If no scene matches, the template is always added as a new
                // scene.
                if (result == MessageBoxResult.Cancel)
                    return;
                isOverwrite = result == MessageBoxResult.Yes;
            }
            await model.AddTemplateSceneAsync(template, isOverwrite);
        }

        /// <summary>
        /// The templates a command names, else those selected in the template editor pane (else its
        /// current one).
        /// </summary>
        ItemTemplate[] TemplatesOf(object? parameter)
        {
            // A single template is wrapped in an array and a collection is copied. Only when the
            // parameter is neither does the template editor pane decide.
            if (parameter is ItemTemplate template)
                return [template];
            if (parameter is IEnumerable<ItemTemplate> templates)
                return [.. templates];
            // If no template editor pane is open, the result is empty and callers do nothing.
            if (AnchorableAreaViewModels.Select(x => x.ViewModel).OfType<TemplateEditorViewModel>().FirstOrDefault() is not { } editor)
                return [];
            var selected = editor.Templates.Where(x => x.IsSelected == true).Select(x => x.Template).ToArray();
            // Templates marked as selected take priority. The current template is used only when
            // none are marked.
            return selected.Length > 0 ? selected : editor.CurrentTemplate is { } current ? [current.Template] : [];
        }

        void DeleteTemplates(object? parameter)
        {
            var templates = TemplatesOf(parameter);
            if (templates.Length == 0)
                return;
            // The confirmation lists each template name on its own line, using the singular or
            // plural message to match the count.
            var message = templates.Length == 1 ? Texts.ConfirmDeleteTemplateMessage : Texts.ConfirmDeleteTemplatesMessage;
            if (ShowMessageBox($"{message}\r\n{string.Join("\r\n", templates.Select(x => x.Name))}", Texts.ConfirmationDialogTitle, MessageBoxButton.YesNo) != MessageBoxResult.Yes)
                return;
            foreach (var template in templates)
                ItemSettings.Default.Templates.Remove(template);
        }

        /// <summary>
        /// The new name is asked with the text dialog and set under the template editor's naming rules.
        /// </summary>
        void RenameTemplate(object? parameter)
        {
            // Only the first resolved template is renamed, even if several are selected.
            if (TemplatesOf(parameter).FirstOrDefault() is not { } template)
                return;
            // This item view model is created only for its naming command, so the new name goes
            // through the same checks as a rename in the editor pane. It is disposed on return.
            using var item = new TemplateEditorItemViewModel(template, TemplateEditorViewMode.List);
            var input = new InputTextViewModel(template.Name, false);
            ShowModal(input);
            var name = input.Text;
            // A name the command rejects leaves the template unchanged, and no message is shown.
            if (item.ChangeNameCommand.CanExecute(name))
                item.ChangeNameCommand.Execute(name);
        }

        /// <summary>
        /// Item and effect templates read from a template file; an item template whose name is in use
        /// is overwritten, added under the next free "name (n)", or skipped, as the user chooses.
        /// </summary>
        void ImportTemplates()
        {
            var file = OpenFileDialogViewModel.Show(TemplateFileFilter);
            if (string.IsNullOrEmpty(file))
                return;
            var catalog = TemplateCatalog.Load(file);
            var templates = ItemSettings.Default.Templates;
            // Only item templates are checked for duplicate names. Video and audio effect
            // templates below are appended without any check.
            foreach (var template in catalog.ItemTemplates)
            {
                if (templates.FirstOrDefault(x => x.Name == template.Name) is { } old)
                {
                    var selector = new OptionSelectorViewModel(Texts.ConfirmationDialogTitle, $"{Texts.TemplateImportDuplicateMessage}\r\n{template.Name}", 0,
                        Texts.TemplateImportOverwriteOption, Texts.TemplateImportOtherNameOption, Texts.TemplateImportSkipOption);
                    ShowModal(selector);
                    // Option 0 overwrites and option 1 renames. Any other result, including the
                    // skip option, leaves this template out.
                    if (selector.Result == 0)
                        templates.Remove(old);
                    else if (selector.Result == 1)
                        template.Name = NextTemplateName(template.Name);
                    else
                        continue;
                }
                templates.Add(template);
            }
            foreach (var template in catalog.VideoEffectTemplates)
                EffectSettings.Default.EffectTemplate.Add(template);
            foreach (var template in catalog.AudioEffectTemplates)
                EffectSettings.Default.AudioEffectTemplate.Add(template);
            // The success message is shown even if every item template was skipped.
            ShowMessageBox(Texts.TemplateImportSuccessMessage, Texts.ConfirmationDialogTitle);
        }

        /// <summary>
        /// "Name (n)" with the first n from 2 that no template uses; a numbering the name already has
        /// is replaced, so "Name (2)" gives "Name (3)".
        /// </summary>
        static string NextTemplateName(string name)
        {
            // For example, with "Name (2)" and "Name (3)" taken, importing "Name (2)" strips it to
            // "Name", tries 2 and then 3, and returns "Name (4)".
            var baseName = TemplateNumberingRegex().Replace(name, "");
            var names = ItemSettings.Default.Templates.Select(x => x.Name).ToHashSet();
            var i = 2;
            while (names.Contains($"{baseName} ({i})"))
                i++;
            return $"{baseName} ({i})";
        }

        /// <summary>
        /// The templates (those a command names, else the ones chosen in the selection dialog) saved
        /// to a template file, named after the first one's top folder.
        /// </summary>
        void ExportTemplates<T>(object? parameter, IEnumerable<T> all, Func<T, string> nameOf, Func<T[], TemplateCatalog> catalogOf)
        {
            T[] templates;
            // Templates passed with the command are exported as given, and the selection dialog is
            // not shown.
            if (parameter is IEnumerable<T> given)
            {
                templates = [.. given];
            }
            else
            {
                var selector = new SelectEffectTemplateViewModel(all.ToArray());
                ShowModal(selector);
                // A dialog closed without a selection leaves SelectedTemplates null. That gives an
                // empty array, and the export ends here.
                templates = [.. selector.SelectedTemplates?.OfType<T>() ?? []];
            }
            if (templates.Length == 0)
                return;
            // The suggested file name is the first template's top folder with invalid characters
            // escaped, so "Intro/Title" suggests "Intro".
            var file = ShowSaveFileDialog(FileSettings.Default.Groups.None, EscapeFileName(RemoveTemplateNameRegex().Replace(nameOf(templates[0]), "")), TemplateFileFilter);
            if (string.IsNullOrEmpty(file))
                return;
            catalogOf(templates).Save(file);
        }

        /// <summary>
        /// Finds the tool area whose Id equals the type's full name, then shows and activates it.
        /// Returns null when no such area exists.
        /// </summary>
        IToolAreaViewModel? GetAreaViewModel<T>()
        {
            return GetAreaViewModel(typeof(T));
        }

        IToolAreaViewModel? GetAreaViewModel(Type type)
        {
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
            // When the scene has no timeline editor preview, the main preview area is shown and
            // activated first, so there is a preview to seek.
            if (timelineEditor is null)
            {
                LayoutService.Show(previewAreaViewModel.Id);
                LayoutService.Activate(previewAreaViewModel.Id);
            }

            // プレビューを探して、シーク
            var preview = (PreviewViewModel?)previewAreaViewModel.ViewModel;

            // The main preview is sought only while its area is visible. A timeline editor preview
            // is sought as well.
            if (previewAreaViewModel.IsVisible && preview is not null)
            {
                await preview.SeekAsync(frame);
            }

            if (timelineEditor is not null)
            {
                await timelineEditor.SeekAsync(frame);
            }

            // With no preview of either kind, the frame is set on the timeline directly.
            if (preview is null && timelineEditor is null)
            {
                model.Timeline.CurrentFrame = frame;
            }

            var activeTimelineViewModel = ActiveTimelineViewModel;
            if (activeTimelineViewModel is not null)
            {
                // The playing state comes from the timeline editor preview first, then the main
                // preview, and is false when neither exists.
                activeTimelineViewModel.IsPlaying.Value = timelineEditor?.IsPlaying ?? preview?.IsPlaying ?? false;
            }
            StatusBarViewModel.Value.IsPlaying = timelineEditor?.IsPlaying ?? preview?.IsPlaying ?? false;
        }

        /// <summary>
        /// Both observations push their current value first, so the status bar starts with the
        /// present file path and saved state.
        /// </summary>
        StatusBarViewModel BuildStatusBarViewModel(Timeline x) => new(
            x,
            model.ObserveProperty(x => x.ProjectFilePath, isPushCurrentValueAtFirst: true),
            model.ObserveProperty(x => x.IsProjectFileSaved, isPushCurrentValueAtFirst: true)
        );

        /// <summary>
        /// Unhooks the model and scene-list handlers so the model no longer calls into this view
        /// model, then disposes everything collected in disposer.
        /// </summary>
        public void Dispose()
        {
            model.PropertyChanged -= Model_PropertyChanged;
            model.Scenes.PropertyChanged -= Scenes_PropertyChanged;
            disposer.Dispose();
        }
    }
}
