using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.ViewModels
{
    // The members the other three parts call and nobody had written yet.
    partial class MainViewModel
    {
        MessageBoxResult ShowMessageBox(string message, string caption, MessageBoxButton button = MessageBoxButton.OK)
        {
            return MessageBoxViewModel.Show(message, caption, button);
        }

        IEnumerable<string> ShowOpenFileDialog(FileGroup group)
        {
            var file = OpenFileDialogViewModel.Show(group.CreateDialogFilter());
            if (string.IsNullOrEmpty(file))
                return [];
            group.AddRecentFile(file);
            return [file];
        }

        string? ShowSaveFileDialog(FileGroup group, string fileName, string? filter = null)
        {
            var file = SaveFileDialogViewModel.Show(filter ?? group.CreateDialogFilter(), fileName);
            if (!string.IsNullOrEmpty(file))
                group.AddRecentFile(file);
            return file;
        }

        static string? ShowSelectFolderDialog(DirectoryGroup group)
        {
            using var dialog = group.CreateFolderBrowserDialog();
            if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return null;
            group.DialogDirectory = dialog.SelectedPath;
            return dialog.SelectedPath;
        }

        /// <summary>
        /// The plainest set: the file commands of the main menu, the preview and the export.
        /// </summary>
        IEnumerable<CommandBinding> CreateCommandBindings()
        {
            yield return new CommandBinding(ApplicationCommands.New, (_, _) => CreateProject());
            yield return new CommandBinding(ApplicationCommands.Open, (_, _) => OpenProject());
            yield return new CommandBinding(ApplicationCommands.Save, (_, _) => SaveProject(model.ProjectFilePath));
            yield return new CommandBinding(ApplicationCommands.SaveAs, (_, _) => SaveProject());
            yield return new CommandBinding(ApplicationCommands.Close, (_, _) => Close());

            // Undo/redo, timeline editing, scenes and adding items reach the model through the
            // commands of CommandSettings (they carry the user's key gestures).
            var commands = CommandSettings.Default;
            int Layer() => Math.Max(0, model.Timeline.LayerSelection.MinSelectedLayer);
            (CommandType, Action)[] actions =
            [
                (CommandType.Undo, async () => await model.UndoAsync()),
                (CommandType.Redo, async () => await model.RedoAsync()),
                (CommandType.Cut, model.CutItems),
                (CommandType.Copy, model.CopyItems),
                (CommandType.Paste, async () => await model.PasteItemsAsync(model.Timeline.CurrentFrame, Layer())),
                (CommandType.Delete, model.DeleteItems),
                (CommandType.SelectAll, model.SelectAllItems),
                (CommandType.Group, model.GroupItems),
                (CommandType.Ungroup, model.UngroupItems),
                (CommandType.Lock, model.LockItems),
                (CommandType.Unlock, model.UnlockItems),
                (CommandType.SplitCurrentPosition, () => model.SplitSelectedAndGroupedItems(model.Timeline.CurrentFrame)),
                (CommandType.AlignHeadToAboveItem, model.AlignHeadToAboveItem),
                (CommandType.AlignTailToAboveItem, model.AlignTailToAboveItem),
                (CommandType.AddLayer, () => model.AddLayer(Layer())),
                (CommandType.DeleteLayer, () => model.DeleteLayer(Layer())),
                (CommandType.AddTextItem, () => model.AddTextItem(model.Timeline.CurrentFrame, Layer(), string.Empty)),
                (CommandType.CreateNewScene, model.CreateNewScene),
            ];
            foreach (var (type, action) in actions)
            {
                if (commands.GetCommand(type) is { } command)
                    yield return new CommandBinding(command, (_, _) => action());
            }

            // The export, the tool panes and the dialogs, each joined to its own command type.
            yield return new CommandBinding(commands[CommandType.OutputExo], (_, _) => OutputExoFile());
            yield return new CommandBinding(commands[CommandType.OpenScenarioFile], (_, _) => OpenScenarioFile());
            yield return new CommandBinding(commands[CommandType.OpenToolWindow], (_, e) => ShowTool(e.Parameter is OpenToolWindowCommandArgs a ? a.ViewModelType.FullName : (e.Parameter as IAreaViewModel)?.Id));
            yield return new CommandBinding(commands[CommandType.OpenCharacterEditorWindow], (_, _) => ShowTool(typeof(CharacterEditorViewModel).FullName));
            yield return new CommandBinding(commands[CommandType.OpenScenarioWindow], (_, _) => ShowTool(typeof(ScenarioEditorViewModel).FullName));
            yield return new CommandBinding(commands[CommandType.OpenResourceWindow], (_, _) => ShowTool(typeof(ResourceListViewModel).FullName));
            yield return new CommandBinding(commands[CommandType.OpenTemplateEditorWindow], (_, _) => ShowTool(typeof(TemplateEditorViewModel).FullName));
            yield return new CommandBinding(commands[CommandType.OpenSettingWindow], (_, _) => ShowTool(typeof(SettingsViewModel).FullName));
            yield return new CommandBinding(commands[CommandType.OpenSearchWindow], (_, _) => ShowTool(typeof(SearchViewModel).FullName));
            yield return new CommandBinding(commands[CommandType.OpenAboutWindow], (_, _) => ShowModal(new AboutViewModel()));
            yield return new CommandBinding(commands[CommandType.OpenFeedbackWindow], (_, _) => ShowModal(new FeedbackViewModel()));
            yield return new CommandBinding(commands[CommandType.OpenUpdaterWindow], (_, _) => ShowModal(new UpdaterViewModel()));
            // the preview (play/pause, seek) and the video export, started by their commands
            yield return new CommandBinding(CommandSettings.Default[CommandType.PlayPause]!, async (_, _) => await ((GetPreviewViewModelOfScene() ?? previewAreaViewModel.ViewModel as PreviewViewModel)?.TogglePlayAsync() ?? Task.CompletedTask));
            yield return new CommandBinding(CommandSettings.Default[CommandType.Seek]!, async (_, e) =>
            {
                if (e.Parameter is int frame) await Seek(frame);
                else if (e.Parameter is TimeSpan time) await Seek(model.Timeline.VideoInfo.GetFrameFrom(time));
            });
            yield return new CommandBinding(CommandSettings.Default[CommandType.OutputVideo]!, async (_, _) => await OutputMp4File());
            // the current frame of the preview, to an image file or the clipboard
            yield return new CommandBinding(CommandSettings.Default[CommandType.SaveThumbnail]!, (_, e) =>
            {
                if (previewAreaViewModel.ViewModel is PreviewViewModel preview && ShowSaveFileDialog(FileSettings.Default.Groups.Thumbnail, System.IO.Path.GetFileNameWithoutExtension(model.ProjectFilePath) ?? string.Empty) is { Length: > 0 } file)
                    preview.SaveImage(file, e.Parameter is ThumbnailExtension.PngAlpha);
            });
            yield return new CommandBinding(CommandSettings.Default[CommandType.SaveThumbnailToClipboard]!, (_, _) => (previewAreaViewModel.ViewModel as PreviewViewModel)?.SaveImageToClipboard());
        }

        void ShowTool(string? id)
        {
            if (AnchorableAreaViewModels.FirstOrDefault(x => x.Id == id) is not { } area)
                return;
            area.IsVisible = true;
            LayoutService.Show(area.Id);
        }

        /// <summary>
        /// Shows the scenario editor pane and opens the chosen .csv/.tsv/.txt in it.
        /// </summary>
        void OpenScenarioFile()
        {
            var file = OpenFileDialogViewModel.Show("*.csv;*.tsv;*.txt|*.csv;*.tsv;*.txt");
            var id = typeof(ScenarioEditorViewModel).FullName;
            if (string.IsNullOrEmpty(file) || AnchorableAreaViewModels.FirstOrDefault(x => x.Id == id) is not { } area)
                return;
            ShowTool(id);
            area.IsSelected = true;
            (area.ViewModel as ScenarioEditorViewModel)?.Open(file);
        }

        void ShowModal(INotifyPropertyChanged viewModel)
        {
            ModalViewModel.Value = viewModel;
            ModalViewModel.Value = null;
        }

        void RestoreLayout(string? layoutXml)
        {
            var sceneGuids = DocumentViewModels.Select(x => x.SceneId).ToArray();
            var anchorableIds = AnchorableAreaViewModels.Select(x => x.Id).ToArray();
            if (!LayoutService.TryLoadLayoutXml(layoutXml ?? string.Empty, sceneGuids, anchorableIds, out var visibilities))
                LayoutService.TryLoadLayoutXml(Views.Dock.DefaultLayout.Create(), sceneGuids, anchorableIds, out visibilities);
            foreach (var visibility in visibilities ?? [])
            {
                if (AnchorableAreaViewModels.FirstOrDefault(x => x.Id == visibility.ContentId) is IToolAreaViewModel tool)
                    tool.IsVisible = visibility.IsVisible;
            }
            LayoutService.UpdateLayout();
        }

        static (VideoInfo, TimelineVerticalLine) CreateVideoInfo()
        {
            var settings = YMMSettings.Default;
            return (new VideoInfo
            {
                Width = settings.DefaultVideoWidth,
                Height = settings.DefaultVideoHeight,
                FPS = settings.DefaultVideoFPS,
                Hz = settings.DefaultVideoHz,
            }, settings.DefaultTimelineVerticalLine.GetClone());
        }

        static void SaveVideoInfoToDefault(VideoInfo videoInfo, TimelineVerticalLine verticalLine)
        {
            var settings = YMMSettings.Default;
            settings.DefaultVideoWidth = videoInfo.Width;
            settings.DefaultVideoHeight = videoInfo.Height;
            settings.DefaultVideoFPS = videoInfo.FPS;
            settings.DefaultVideoHz = videoInfo.Hz;
            settings.DefaultTimelineVerticalLine = verticalLine.GetClone();
        }

        ScenePreviewToolAreaViewModel? CreateScenePreviewViewModel(Guid sceneId)
        {
            var timeline = model.Scenes.Timelines.FirstOrDefault(x => x.ID == sceneId);
            if (timeline is null)
                return null;
            var area = new ScenePreviewToolAreaViewModel(model.Scenes, timeline, model.UndoRedoManager, AsyncAwaitStatus);
            AnchorableAreaViewModels.Add(area);
            return area;
        }

        void ShowItemEditorIfItemSelected()
        {
            if (model.Timeline?.SelectedItems.Any() is true)
                LayoutService.Show(itemEditorAreaViewModel.Id);
        }

        async void DeleteSceneAsync(Guid sceneId)
        {
            var timeline = model.Scenes.Timelines.FirstOrDefault(x => x.ID == sceneId);
            if (timeline is null)
                return;
            await PausePreviewAsync();
            model.DeleteScene(timeline);
        }

        /// <summary>
        /// The preview pane of the current scene, when one is open.
        /// </summary>
        PreviewViewModel? GetPreviewViewModelOfScene()
        {
            return AnchorableAreaViewModels.OfType<ScenePreviewToolAreaViewModel>()
                .Where(x => x.SceneId == model.Timeline.ID && x.IsSelected)
                .Select(x => x.ViewModel)
                .OfType<PreviewViewModel>()
                .FirstOrDefault();
        }

        StatusBarViewModel? CreateStatusBarViewModel(Timeline? timeline) => timeline is null ? null : BuildStatusBarViewModel(timeline);

        IEnumerable<PreviewViewModel> AllPreviewViewModels() =>
            AnchorableAreaViewModels.Select(x => x.ViewModel).OfType<PreviewViewModel>();

        void UpdateAudioLevelMeterBindings()
        {
            foreach (var document in DocumentViewModels)
            {
                if (document.ViewModel is TimelineViewModel timeline)
                    UpdateAudioLevelMeterBinding(timeline);
            }
        }

        /// <summary>
        /// Plainest form: the level meter follows whichever view plays; nothing is rebound here.
        /// </summary>
        static void UpdateAudioLevelMeterBinding(TimelineViewModel timeline)
        {
        }

        async Task PausePreviewAsync()
        {
            foreach (var preview in AllPreviewViewModels())
            {
                if (preview.IsPlaying)
                    await preview.TogglePlayAsync();
            }
        }

        async Task StopPreviewPlayerThreadAsync()
        {
            foreach (var preview in AllPreviewViewModels())
                await preview.StopPlayerThreadAsync();
        }

        async Task RestartPreviewPlayerThreadAsync()
        {
            foreach (var preview in AllPreviewViewModels())
                await preview.RestartPlayerThreadAsync();
        }

        void MainViewModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
        }

        void Model_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(nameof(IsSaved));
            OnPropertyChanged(nameof(ActiveTimelineViewModel));
        }

        void Scenes_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(nameof(HasAnySceneOrSceneItems));
        }

        void Timeline_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Timeline.SelectedItems))
                ShowItemEditorIfItemSelected();
        }

        void UndoRedoManager_HistoryChanged(object? sender, EventArgs e)
        {
            OnPropertyChanged(nameof(IsEmptyProject));
            OnPropertyChanged(nameof(HasAnySceneOrSceneItems));
        }
    }
}
