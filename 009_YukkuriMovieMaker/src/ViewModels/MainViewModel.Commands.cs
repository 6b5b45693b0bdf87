/*
 * Turns the editor's command types into WPF CommandBindings. One table pairs each type with an
 * action on the model, settings or panes, a second gives optional can-execute checks, and local
 * functions turn the untyped command parameter into a frame and layer. The other methods are the
 * helpers those actions share: file, folder and modal dialogs, showing tool panes, driving the
 * preview players, restoring the docking layout, and keeping one document tab per scene. Actions
 * that change the timeline themselves call UndoRedoManager.Record. The event handlers at the end
 * refresh bound properties and resync the tabs.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.ViewModels.CommandParameter;
using YukkuriMovieMaker.Views.Behaviors;

namespace YukkuriMovieMaker.ViewModels
{
    // Helpers the other parts call: dialogs, the command bindings, tools, scenes and previews.
    partial class MainViewModel
    {
        /// <summary>
        /// Returns the button the user pressed; the buttons default to a single OK.
        /// </summary>
        MessageBoxResult ShowMessageBox(string message, string caption, MessageBoxButton button = MessageBoxButton.OK)
        {
            return MessageBoxViewModel.Show(message, caption, button);
        }

        /// <summary>
        /// Returns zero or one path, never null, so callers can loop over it. A chosen file is
        /// added to the group's recent files before it is returned.
        /// </summary>
        IEnumerable<string> ShowOpenFileDialog(FileGroup group)
        {
            var file = OpenFileDialogViewModel.Show(group.CreateDialogFilter());
            if (string.IsNullOrEmpty(file))
                return [];
            group.AddRecentFile(file);
            return [file];
        }

        /// <summary>
        /// A filter passed in replaces the group's own. A cancelled dialog returns null or empty,
        /// which callers test with { Length: &gt; 0 }; only a chosen file goes into the recent
        /// list.
        /// </summary>
        string? ShowSaveFileDialog(FileGroup group, string fileName, string? filter = null)
        {
            var file = SaveFileDialogViewModel.Show(filter ?? group.CreateDialogFilter(), fileName);
            if (!string.IsNullOrEmpty(file))
                group.AddRecentFile(file);
            return file;
        }

        /// <summary>
        /// The dialog is disposed on every path. On OK the chosen folder becomes the group's
        /// DialogDirectory; on any other result nothing changes and null is returned.
        /// </summary>
        static string? ShowSelectFolderDialog(DirectoryGroup group)
        {
            using var dialog = group.CreateFolderBrowserDialog();
            if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return null;
            group.DialogDirectory = dialog.SelectedPath;
            return dialog.SelectedPath;
        }

        /// <summary>
        /// The commands of CommandSettings (they carry the user's key gestures) joined to the model.
        /// The parameter takes the forms the command's CommandId declares: an Add*CommandParameter
        /// gives frame and layer (frame -1: the current frame), an int a layer (or frame), a Point a
        /// place on the timeline; none means the current frame and the selected layer, and items
        /// from files ask with the open-file dialog.
        /// </summary>
        IEnumerable<CommandBinding> CreateCommandBindings()
        {
            // The method is an iterator, so nothing here runs until the caller enumerates the
            // result. The tables below are then built once per enumeration, reading the settings
            // as they are at that moment.
            var commands = Plugin.SettingsBase<CommandSettings>.Default;
            var groups = FileSettings.Default.Groups;
            // Any negative frame means the playhead. For example, Frame(-1) at playhead 300 gives
            // 300, and Frame(120) gives 120.
            int Frame(int frame = -1) => frame < 0 ? model.Timeline.CurrentFrame : frame;
            // A negative minimum selected layer is raised to 0, so items then go to the top layer.
            int Layer() => Math.Max(0, model.Timeline.LayerSelection.MinSelectedLayer);
            // An int parameter is the layer itself; anything else falls back to the selected
            // layer.
            int LayerOf(object? p) => p is int layer ? layer : Layer();
            (int Frame, int Layer) At(Point p) => ((int)(p.X / YMMSettings.Default.TimelineZoom * 100), (int)(p.Y / YMMSettings.Default.LayerHeight));
            // Cursor is the shown timeline's cursor point, or (0, 0) without one, which At turns
            // into frame 0, layer 0. At divides x by the zoom as a percentage and y by the layer
            // height. For example, zoom 200 and x = 600 give frame 300, and height 50 and y = 130
            // give layer 2.
            Point Cursor() => ActiveTimelineViewModel?.TimelineCursorPosition.Value ?? default;
            (int Frame, int Layer) Place(object? p) => p switch
            {
                AddItemCommandParameter x => (Frame(x.Frame), x.Layer),
                AddFileItemCommandParameter x => (Frame(x.Frame), x.Layer),
                AddVoiceItemCommandParameter x => (Frame(x.Frame), x.Layer),
                AddCharacterItemCommandParameter x => (Frame(x.Frame), x.Layer),
                AddTemplateItemCommandParameter x => (Frame(x.Frame), x.Layer),
                Point x => At(x),
                _ => (Frame(), Layer()),
            };
            // Place is resolved before the dialog opens. Each add returns a length that moves
            // frame on, so several files would line up end to end: items of 90 and 60 frames
            // starting at 0 land at 0 and 90.
            void AddFromDialog(object? p, FileGroup group, Func<int, int, string, int> add)
            {
                var (frame, layer) = Place(p);
                foreach (var file in ShowOpenFileDialog(group))
                    frame += add(frame, layer, file);
            }
            // Runs fire-and-forget from the binding. Files are added one at a time, each awaited,
            // and frame moves on by the Length of each result. Accepted parameters are an
            // Add*Files parameter, a path, a list of paths or a recent-file entry; anything else
            // adds nothing.
            async void AddFiles(object? p)
            {
                var (frame, layer) = Place(p);
                IEnumerable<string> files = p switch
                {
                    AddFileItemCommandParameter x => x.Files,
                    string x => [x],
                    IEnumerable<string> x => x,
                    FileItemGroup.GroupedFile x => [x.FilePath],
                    _ => [],
                };
                foreach (var file in files)
                    frame += (await model.AddItemFromFileAsync(frame, layer, file, FileType.None)).Length;
            }
            // Nothing is added without a character, whether given or current. The serif is the
            // parameter's, a plain string, or else the shown timeline's serif box. That box's
            // decorations are used only when the parameter is null, so a string parameter adds
            // undecorated text.
            async void AddVoice(object? p)
            {
                var character = (p as AddVoiceItemCommandParameter)?.Character ?? CharacterSettings.Default.CurrentCharacter;
                if (character is null)
                    return;
                var (frame, layer) = Place(p);
                var serif = p switch { AddVoiceItemCommandParameter x => x.Serif, string x => x, _ => ActiveTimelineViewModel?.Serif.Value ?? string.Empty };
                var decorations = (p as AddVoiceItemCommandParameter)?.Decorations ?? (p is null ? ActiveTimelineViewModel?.Decorations.Value : null) ?? [];
                await model.AddVoiceItemAsync(frame, layer, character, serif, decorations);
            }
            // Scene-timeline templates go through AddTemplateSceneAsync and leave frame where it
            // is. Other templates advance frame by what AddTemplateItemAsync returns, so several
            // of them lie end to end.
            async void AddTemplates(object? p)
            {
                var (frame, layer) = Place(p);
                IEnumerable<ItemTemplate> templates = p switch
                {
                    AddTemplateItemCommandParameter x => [x.Template],
                    ItemTemplate x => [x],
                    IEnumerable<ItemTemplate> x => x,
                    _ => [],
                };
                foreach (var template in templates)
                {
                    if (template.Group == ItemTemplateGroup.SceneTimeline)
                        await AddTemplateSceneAsync(template);
                    else
                        frame += await model.AddTemplateItemAsync(frame, layer, template);
                }
            }
            // Subtitle files: the parameter names the file, or the dialog asks; the progress dialog shows while it reads.
            void ImportSubtitle(object? p, string title, Func<string, ProgressMessage, Task<int>> import)
            {
                // A string parameter skips the dialog, and an empty string returns here without
                // asking. A cancelled dialog also returns.
                var file = p as string ?? ShowOpenFileDialog(groups.Subtitle).FirstOrDefault();
                if (string.IsNullOrEmpty(file))
                    return;
                var progressViewModel = new ProgressViewModel(title, false);
                // The import task is started before the dialog is shown, and the progress dialog
                // is given that task to follow.
                progressViewModel.Initialize(import(file, progressViewModel.ProgressMessage));
                ModalViewModel.Value = progressViewModel;
                ModalViewModel.Value = null;
            }
            // IndexOf gives -1 when the current timeline is not listed, so a move of 1 then
            // selects the first scene. Any index outside the list does nothing, so there is no
            // wrap-around.
            void SelectScene(int move)
            {
                var index = model.Scenes.Timelines.IndexOf(model.Timeline) + move;
                if (index >= 0 && index < model.Scenes.Timelines.Count)
                    model.SelectScene(model.Scenes.Timelines[index]);
            }
            void MoveScene(int move)
            {
                var index = model.Scenes.Timelines.IndexOf(model.Timeline);
                // Unlike SelectScene, a missing current scene does nothing. For example, with 3
                // scenes, current at 2 and a move of 1, the target 3 is refused.
                if (index >= 0 && index + move >= 0 && index + move < model.Scenes.Timelines.Count)
                {
                    // The list is rebuilt with the scene taken out and put back at index + move,
                    // and assigned as a whole. The document tab in the layout moves by the same
                    // amount, and Record then closes the change into one undo step.
                    model.Scenes.Timelines = model.Scenes.Timelines.RemoveAt(index).Insert(index + move, model.Timeline);
                    LayoutService.MoveDocument(model.Timeline.ID.ToString(), move);
                    model.UndoRedoManager.Record();
                }
            }
            // The text dialog (it closes only through its OK button, with a non-empty text).
            string Ask(string text)
            {
                var input = new InputTextViewModel(text, false);
                ShowModal(input);
                // Read after ShowModal returns, once the dialog has closed. Callers pass the
                // current value (a name, a length) and use the result as it comes back.
                return input.Text;
            }
            // The gap to close: at a point, or just before the item that follows it.
            (int Frame, int Layer)? SpaceOf(object? p) => p switch { Point x => At(x), IItem x => (x.Frame - 1, x.Layer), _ => null };
            // The selected preview pane of the current scene wins over the main preview area. With
            // neither holding a PreviewViewModel the result is null, and the play, stop and
            // clipboard actions then do nothing.
            PreviewViewModel? Preview() => GetPreviewViewModelOfScene() ?? previewAreaViewModel.ViewModel as PreviewViewModel;
            // An int is a frame; a double (seconds) and a TimeSpan are multiplied by the frame
            // rate and truncated, so 2.5 s at 30 fps is frame 75. A drag seeks to the point where
            // it ended, converted with At; any other parameter does nothing.
            Task SeekTo(object? p) => p switch
            {
                int frame => Seek(frame),
                double seconds => Seek((int)(seconds * model.Timeline.VideoInfo.FPS)),
                TimeSpan time => Seek((int)(time.TotalSeconds * model.Timeline.VideoInfo.FPS)),
                DragBehavior.DragCommandParameter drag => Seek(At(drag.DragFrom + drag.Delta).Frame),
                _ => Task.CompletedTask,
            };
            // The in-layer selections start from a point on the timeline, or from the selected item.
            (int Frame, int Layer)? InLayer(object? p) => p is Point x ? At(x) : model.Timeline.SelectedItem is { } item ? (item.Frame, item.Layer) : null;
            // The step of the layer and toolbar heights (no setting gives one).
            const int SizeStep = 4;
            // The table below pairs each command type with its action, and each entry tests the
            // untyped parameter for the forms it accepts. Entries that edit timeline state
            // directly, rather than through a model method, call Record themselves so the edit
            // becomes one undo step. Async entries are async void lambdas, so the binding returns
            // before they finish and their failures are not seen by the caller.
            var settings = YMMSettings.Default;

            (CommandType, Action<object?>)[] actions =
            [
                (CommandType.CreateProject, _ => CreateProject()),
                (CommandType.OpenProject, p => OpenProject(p switch { string file => file, string[] files => files.FirstOrDefault(), _ => null })),
                (CommandType.CloseProject, _ => CloseProject()),
                (CommandType.SaveProject, _ => SaveProject(model.ProjectFilePath)),
                (CommandType.SaveProjectAs, _ => SaveProject()),
                (CommandType.CloseWindow, _ => Close()),
                (CommandType.CreateNewWindow, _ => ((App)Application.Current).CreateNewWindow()),
                (CommandType.Exit, _ => Close()),
                (CommandType.OutputExo, _ => OutputExoFile()),
                (CommandType.OutputVideo, async _ => await OutputMp4File()),
                (CommandType.Undo, async _ => await model.UndoAsync()),
                (CommandType.Redo, async _ => await model.RedoAsync()),
                (CommandType.Cut, _ => model.CutItems()),
                (CommandType.Copy, _ => model.CopyItems()),
                (CommandType.Paste, async p => { var (frame, layer) = Place(p); await model.PasteItemsAsync(frame, layer); }),
                (CommandType.Delete, _ => model.DeleteItems()),
                (CommandType.Clone, _ => model.CloneItems()),
                (CommandType.DeleteAndMoveAll, _ => model.DeleteAndMoveAll()),
                (CommandType.DeleteAndMoveLayer, _ => model.DeleteAndMove()),
                (CommandType.DeleteItemSpace, p => { if (SpaceOf(p) is { } x) model.DeleteItemSpace(x.Layer, x.Frame); }),
                (CommandType.DeleteTimelineSpace, p => model.DeleteTimelineSpace(p is int frame ? frame : Frame())),
                (CommandType.AddTimelineSpace, _ => { var space = new AddSpaceViewModel(Texts.CommandTypeAddTimelineSpaceName, model.Timeline.VideoInfo); ShowModal(space); if (space.DialogResult is true) { model.Timeline.AddSpace(space.Frame); model.UndoRedoManager.Record(); } }),
                (CommandType.DeleteAllLayerSpaces, p => model.DeleteAllLayerSpaces(Place(p).Layer)),
                (CommandType.DeleteAllTimelineSpaces, _ => model.DeleteAllTimelineSpaces()),
                (CommandType.DeleteIsolatedRanges, _ => model.DeleteIsolatedRanges()),
                (CommandType.AlignItemsLeft, _ => model.AlignItemsLeft()),
                (CommandType.AlignItemsRight, _ => model.AlignItemsRight()),
                (CommandType.AlignItemsCenter, _ => model.AlignItemsCenter()),
                (CommandType.AlignItemsHorizontal, _ => model.AlignItemsHorizontal()),
                (CommandType.AlignItemsVertical, _ => model.AlignItemsVertical()),
                (CommandType.AlignPositionAndLengthToAboveItem, _ => model.AlignPositionAndLengthToAboveItem()),
                (CommandType.AlignPositionAndLengthToBelowItem, _ => model.AlignPositionAndLengthToBelowItem()),
                (CommandType.AlignHeadToAboveItem, _ => model.AlignHeadToAboveItem()),
                (CommandType.AlignTailToAboveItem, _ => model.AlignTailToAboveItem()),
                (CommandType.AlignHeadToBelowItem, _ => model.AlignHeadToBelowItem()),
                (CommandType.AlignTailToBelowItem, _ => model.AlignTailToBelowItem()),
                (CommandType.MoveSelectedItemsToLeftFrame, _ => model.MoveSelectedItemsToLeftFrame()),
                (CommandType.MoveSelectedItemsToRightFrame, _ => model.MoveSelectedItemsToRightFrame()),
                (CommandType.MoveSelectedItemsToUpLayer, _ => model.MoveSelectedItemsToUpLayer()),
                (CommandType.MoveSelectedItemsToDownLayer, _ => model.MoveSelectedItemsToDownLayer()),
                (CommandType.MoveSelectedItemsToPreviousSecond, _ => model.MoveSelectedItemsToPreviousSecond()),
                (CommandType.MoveSelectedItemsToNextSecond, _ => model.MoveSelectedItemsToNextSecond()),
                (CommandType.SelectAll, _ => model.SelectAllItems()),
                (CommandType.SelectRightItems, _ => model.SelectRightItems()),
                (CommandType.SelectLeftItems, _ => model.SelectLeftItems()),
                (CommandType.SelectRightItemsOfSelectedItems, _ => model.SelectRightItemsOfSelectedItems()),
                (CommandType.SelectLeftItemsOfSelectedItems, _ => model.SelectLeftItemsOfSelectedItems()),
                (CommandType.SelectRightItemsInLayer, p => { if (InLayer(p) is { } x) model.Timeline.SelectRightItemsInLayer(x.Layer, x.Frame); }),
                (CommandType.SelectLeftItemsInLayer, p => { if (InLayer(p) is { } x) model.Timeline.SelectLeftItemsInLayer(x.Layer, x.Frame); }),
                (CommandType.SelectItem, p => { if (p is IItem item) model.Timeline.SelectItem(item); else if (p is IEnumerable<IItem> items) model.Timeline.SelectItems(items); }),
                (CommandType.SelectUpItem, _ => ActiveTimelineViewModel?.SelectUpItem()),
                (CommandType.SelectDownItem, _ => ActiveTimelineViewModel?.SelectDownItem()),
                (CommandType.SelectLeftItem, _ => ActiveTimelineViewModel?.SelectLeftItem()),
                (CommandType.SelectRightItem, _ => ActiveTimelineViewModel?.SelectRightItem()),
                (CommandType.Group, _ => model.GroupItems()),
                (CommandType.Ungroup, _ => model.UngroupItems()),
                (CommandType.Lock, _ => model.LockItems()),
                (CommandType.Unlock, _ => model.UnlockItems()),
                (CommandType.EnableWaveform, _ => model.EnableItemsWaveforms()),
                (CommandType.DisableWaveform, _ => model.DisableItemsWaveform()),
                (CommandType.EnableClipping, _ => model.EnableItemsClipping()),
                (CommandType.DisableClipping, _ => model.DisableItemsClipping()),
                (CommandType.EnableVisibility, _ => model.EnableItemsVisibility()),
                (CommandType.DisableVisibility, _ => model.DisableItemsVisibility()),
                (CommandType.ToggleGroup, _ => { if (model.CanGroupItems) model.GroupItems(); else model.UngroupItems(); }),
                (CommandType.ToggleLock, _ => { if (model.CanLockItems) model.LockItems(); else model.UnlockItems(); }),
                (CommandType.ToggleWaveform, _ => { if (model.CanEnableItemsWaveform) model.EnableItemsWaveforms(); else model.DisableItemsWaveform(); }),
                (CommandType.ToggleClipping, _ => { if (model.CanEnableItemsClipping) model.EnableItemsClipping(); else model.DisableItemsClipping(); }),
                (CommandType.ToggleVisibility, _ => { if (model.CanEnableItemsVisibility()) model.EnableItemsVisibility(); else model.DisableItemsVisibility(); }),
                (CommandType.ResetItemLength, _ => { foreach (var item in model.Timeline.SelectedAndGroupedItems) item.ResetLength(model.Timeline.VideoInfo); model.UndoRedoManager.Record(); }),
                (CommandType.ChangeItemLength, _ => { if (int.TryParse(Ask((model.Timeline.SelectedItem?.Length ?? 0).ToString()), out var length)) model.ArrangeSelectedAndGroupedItemsLength(length); }),
                (CommandType.SplitCurrentPosition, _ => model.SplitSelectedAndGroupedItems(Frame())),
                (CommandType.SplitCursorPosition, p => model.SplitSelectedAndGroupedItems(Place(p).Frame)),
                (CommandType.SplitCursorPositionItems, p => model.SplitPositionItems(Place(p).Frame)),
                (CommandType.SplitCurrentPositionItems, _ => model.SplitCurrentPositionItems()),
                (CommandType.CopyCurrentPositionItems, _ => model.CopyCurrentPositionItems()),
                (CommandType.CutCurrentPositionItems, _ => model.CutCurrentPositionItems()),
                (CommandType.DeleteCurrentPositionItems, _ => model.DeleteCurrentPositionItems()),
                (CommandType.SelectCurrentPositionItems, _ => model.SelectCurrentPositionItems()),
                (CommandType.SetToDefaultItem, _ => model.SetToDefault()),
                (CommandType.SetToCharacterVoice, _ => model.SetToDefaultForVoiceParameter()),
                (CommandType.SetToCharacterJimaku, _ => model.SetToDefaultForJimakuParameter()),
                (CommandType.SetToCharacterFace, _ => model.SetToDefaultForFaceParameter()),
                // The voice item's "set to default" menu (SetToDefaultItemCommandButtonForVoiceItemAttribute), in its order.
                (CommandType.VoiceDefault, _ => model.SetToDefaultForVoiceParameter()),
                (CommandType.VoiceUseDefault, _ => model.SetToDefaultForJimakuParameter()),
                (CommandType.VoiceUseDefaultWithoutPhono, _ => model.SetToDefaultForFaceParameter()),
                (CommandType.AddKeyFrame, p => model.AddKeyFrame(Place(p).Frame)),
                (CommandType.RemoveKeyFrame, p => model.RemoveKeyFrame(Place(p).Frame)),
                (CommandType.AddKeyFrameAtCurrentFrame, _ => model.AddKeyFrame(Frame())),
                (CommandType.RemoveKeyFrameAtCurrentFrame, _ => model.RemoveKeyFrame(Frame())),
                (CommandType.AddKeyFrameAtCursorPosition, _ => model.AddKeyFrame(At(Cursor()).Frame)),
                (CommandType.RemoveKeyFrameAtCursorPosition, _ => model.RemoveKeyFrame(At(Cursor()).Frame)),
                (CommandType.DistributeKeyFramesEvenly, _ => model.DistributeKeyFramesEvenly()),
                (CommandType.SplitAtKeyFrame, p => model.SplitAtKeyFrame(Place(p).Frame)),
                (CommandType.SplitAtAllKeyFrames, _ => model.SplitAtAllKeyFrames()),
                (CommandType.AddSymmetricKeyFrames, p => { if (p is Point point) model.AddSymmetricKeyFrame(At(point).Layer, At(point).Frame); else model.AddSymmetricKeyFrames(); }),
                (CommandType.RemoveAllKeyFrames, _ => model.RemoveAllKeyFrames()),
                (CommandType.CutLayer, p => model.CutLayer(LayerOf(p))),
                (CommandType.CopyLayer, p => model.CopyLayer(LayerOf(p))),
                (CommandType.PasteLayer, async p => await model.PasteLayerAsync(LayerOf(p))),
                (CommandType.SelectLayerItems, p => model.SelectLayerItems(LayerOf(p))),
                (CommandType.AddLayer, p => model.AddLayer(LayerOf(p))),
                (CommandType.DeleteLayer, p => model.DeleteLayer(LayerOf(p))),
                (CommandType.MoveUpLayer, _ => model.MoveLayer(-1)),
                (CommandType.MoveDownLayer, _ => model.MoveLayer(1)),
                (CommandType.ToggleLayerVisibility, p => model.ToggleLayerVisibility(LayerOf(p))),
                (CommandType.DisableOtherLayers, p => model.DisableOtherLayers(LayerOf(p))),
                (CommandType.EnableAllLayers, _ => model.EnableAllLayers()),
                (CommandType.ResetAllLayerSettings, _ => { model.Timeline.LayerSettings.Items = []; model.UndoRedoManager.Record(); }),
                (CommandType.OpenLayerSettingEditorWindow, p => { ShowModal(new LayerSettingEditorViewModel(model.Timeline, LayerOf(p))); model.UndoRedoManager.Record(); }),
                (CommandType.CreateNewCharacter, _ => MainModel.CreateCharacter()),
                (CommandType.CloneCurrentCharacter, _ => MainModel.CloneCharacter()),
                (CommandType.DeleteCharacter, _ => MainModel.DeleteCharacter()),
                (CommandType.LoadCharacterFromProject, _ => { foreach (var file in ShowOpenFileDialog(groups.Project)) model.LoadCharacterFrom(file); }),
                (CommandType.AddFileItem, AddFiles),
                (CommandType.AddVoiceItem, AddVoice),
                (CommandType.ChangeVoiceMode, _ => settings.AddVoiceMode = settings.AddVoiceMode is AddVoiceMode.Add ? AddVoiceMode.AddAndSeek : AddVoiceMode.Add),
                (CommandType.AddTextItem, p => model.AddTextItem(Place(p).Frame, Place(p).Layer, string.Empty)),
                (CommandType.AddVideoItem, p => AddFromDialog(p, groups.VideoItem, model.AddVideoItem)),
                (CommandType.AddAudioItem, p => AddFromDialog(p, groups.AudioItem, model.AddAudioItem)),
                (CommandType.AddImageItem, p => AddFromDialog(p, groups.ImageItem, model.AddImageItem)),
                (CommandType.AddShapeItem, p => model.AddShapeItem(Place(p).Frame, Place(p).Layer)),
                (CommandType.AddEffectItem, p => model.AddEffectItem(Place(p).Frame, Place(p).Layer)),
                (CommandType.AddTransitionItem, p => model.AddTransitionItem(Place(p).Frame, Place(p).Layer)),
                (CommandType.AddFrameBufferItem, p => model.AddFrameBufferItem(Place(p).Frame, Place(p).Layer)),
                (CommandType.AddGroupItem, p => model.AddGroupItem(Place(p).Frame, Place(p).Layer)),
                (CommandType.AddSceneItem, p => model.AddSceneItem(Place(p).Frame, Place(p).Layer)),
                (CommandType.AddTachieItem, p => model.AddTachieItem(Place(p).Frame, Place(p).Layer, p is AddCharacterItemCommandParameter x ? x.Character : CharacterSettings.Default.CurrentCharacter)),
                (CommandType.AddFaceItem, p => model.AddFaceItem(Place(p).Frame, Place(p).Layer, p is AddCharacterItemCommandParameter x ? x.Character : CharacterSettings.Default.CurrentCharacter)),
                (CommandType.AddTemplateItem, AddTemplates),
                (CommandType.SaveTemplate, p => SaveTemplate(p as ItemTemplateGroup? ?? ItemTemplateGroup.None, p is ItemTemplateGroup.SceneTimeline ? model.Timeline : null)),
                (CommandType.SaveSceneAsTemplate, p => SaveTemplate(ItemTemplateGroup.SceneTimeline, model.Scenes.Timelines.FirstOrDefault(x => x.ID == (p as Guid? ?? model.Timeline.ID)))),
                (CommandType.DeleteTemplate, DeleteTemplates),
                (CommandType.RenameTemplate, RenameTemplate),
                (CommandType.ImportTemplate, _ => ImportTemplates()),
                (CommandType.ExportItemTemplate, p => ExportTemplates(p, ItemSettings.Default.Templates, x => x.Name, x => new TemplateCatalog(x))),
                (CommandType.ExportVideoEffectTemplate, p => ExportTemplates(p, EffectSettings.Default.EffectTemplate, x => x.Name, x => new TemplateCatalog(x))),
                (CommandType.ExportAudioEffectTemplate, p => ExportTemplates(p, EffectSettings.Default.AudioEffectTemplate, x => x.Name, x => new TemplateCatalog(x))),
                // The template menus of the shown timeline open by key.
                (CommandType.OpenTemplateMenu, _ => { if (ActiveTimelineViewModel is { } t) t.IsTemplateMenuOpened = true; }),
                (CommandType.OpenVoiceTemplateMenu, _ => { if (ActiveTimelineViewModel is { } t) t.IsVoiceTemplateMenuOpened = true; }),
                (CommandType.OpenTextTemplateMenu, _ => { if (ActiveTimelineViewModel is { } t) t.IsTextTemplateMenuOpened = true; }),
                (CommandType.OpenVideoTemplateMenu, _ => { if (ActiveTimelineViewModel is { } t) t.IsVideoTemplateMenuOpened = true; }),
                (CommandType.OpenAudioTemplateMenu, _ => { if (ActiveTimelineViewModel is { } t) t.IsAudioTemplateMenuOpened = true; }),
                (CommandType.OpenImageTemplateMenu, _ => { if (ActiveTimelineViewModel is { } t) t.IsImageTemplateMenuOpened = true; }),
                (CommandType.OpenShapeTemplateMenu, _ => { if (ActiveTimelineViewModel is { } t) t.IsShapeTemplateMenuOpened = true; }),
                (CommandType.OpenEffectTemplateMenu, _ => { if (ActiveTimelineViewModel is { } t) t.IsEffectTemplateMenuOpened = true; }),
                (CommandType.OpenFrameBufferTemplateMenu, _ => { if (ActiveTimelineViewModel is { } t) t.IsFrameBufferTemplateMenuOpened = true; }),
                (CommandType.OpenGroupTemplateMenu, _ => { if (ActiveTimelineViewModel is { } t) t.IsGroupTemplateMenuOpened = true; }),
                (CommandType.OpenTachieTemplateMenu, _ => { if (ActiveTimelineViewModel is { } t) t.IsTachieTemplateMenuOpened = true; }),
                (CommandType.OpenFaceTemplateMenu, _ => { if (ActiveTimelineViewModel is { } t) t.IsFaceTemplateMenuOpened = true; }),
                (CommandType.AddYMM4Json, p => { if (p is IItem[] items) model.AddItems(Frame(), Layer(), items); else if (p is IVideoEffect[] videoEffects) model.PasteVideoEffects(videoEffects); else if (p is IAudioEffect[] audioEffects) model.PasteAudioEffects(audioEffects); }),
                (CommandType.SeparateVoiceTextToTextItem, _ => model.SeparateSelectedVoiceTextToTextItem()),
                (CommandType.CreateFaceItemFromVoiceItem, _ => model.CreateFaceItemFromSelectedVoiceItem()),
                (CommandType.ImportSubtitleFile, p => ImportSubtitle(p, Texts.CommandTypeImportSubtitleFileAsTextItemName, model.AddTextItemsFromSubtitleFileAsync)),
                (CommandType.ImportSubtitleFileAsVoiceItem, p => ImportSubtitle(p, Texts.CommandTypeImportSubtitleFileAsVoiceItemName, model.AddVoiceItemsFromSubtitleFileAsync)),
                (CommandType.CreateNewScene, _ => model.CreateNewScene()),
                (CommandType.DeleteScene, p => DeleteSceneAsync(p is Guid id ? id : model.Timeline.ID)),
                (CommandType.SelectNextScene, _ => SelectScene(1)),
                (CommandType.SelectPreviousScene, _ => SelectScene(-1)),
                (CommandType.MoveSceneLeft, _ => MoveScene(-1)),
                (CommandType.MoveSceneRight, _ => MoveScene(1)),
                (CommandType.RenameScene, p => { if (model.Scenes.Timelines.FirstOrDefault(x => x.ID == (p as Guid? ?? model.Timeline.ID)) is { } timeline) { timeline.Name = Ask(timeline.Name); model.UndoRedoManager.Record(); } }),
                (CommandType.OpenScenePreviewWindow, p => { var id = p as Guid? ?? model.Timeline.ID; if ((AnchorableAreaViewModels.OfType<ScenePreviewToolAreaViewModel>().FirstOrDefault(x => x.SceneId == id) ?? CreateScenePreviewViewModel(id)) is { } area) { ShowTool(area.Id); LayoutService.Activate(area.Id); } }),
                (CommandType.Seek, async p => await SeekTo(p)),
                (CommandType.SeekWithoutSnap, async p => await SeekTo(p)),
                (CommandType.MoveTimelineCursor, async p => await SeekTo(p)),
                (CommandType.SeekToNextFrame, async _ => await Seek(Frame() + 1)),
                (CommandType.SeekToPreviousFrame, async _ => await Seek(Math.Max(0, Frame() - 1))),
                (CommandType.SeekToStart, async _ => await Seek(0)),
                (CommandType.SeekToEnd, async _ => await Seek(model.Timeline.Length)),
                (CommandType.SeekToNextSecond, async _ => await Seek(Frame() + model.Timeline.VideoInfo.FPS)),
                (CommandType.SeekToPreviousSecond, async _ => await Seek(Math.Max(0, Frame() - model.Timeline.VideoInfo.FPS))),
                (CommandType.SeekToNextEditPoint, async _ => { if (model.Timeline.GetNextEditPoint(Frame()) is { } frame) await Seek(frame); }),
                (CommandType.SeekToPrevEditPoint, async _ => { if (model.Timeline.GetPrevEditPoint(Frame()) is { } frame) await Seek(frame); }),
                (CommandType.PlayPause, async _ => { if (Preview() is { } preview) await preview.TogglePlayAsync(); }),
                (CommandType.Stop, async _ => { if (Preview() is { } preview) await preview.StopAsync(); }),
                (CommandType.ToggleRepeat, _ => settings.IsRepeatPlayEnabled = !settings.IsRepeatPlayEnabled),
                // The rate is an index the preview plays at (index + 1) × 25 %: 3 is 100 %, 0 the slowest.
                (CommandType.PlaybackRateUp, _ => settings.PlaybackRate++),
                (CommandType.PlaybackRateDown, _ => settings.PlaybackRate = Math.Max(0, settings.PlaybackRate - 1)),
                (CommandType.PlaybackRateReset, _ => settings.PlaybackRate = 3),
                // A value given (or its name) is set; none steps on from the shown one, after Never back to OnSelected.
                (CommandType.SwitchControlPointVisibility, p => settings.ControlPointVisibility = p switch
                {
                    ControlPointVisibility x => x,
                    string x when Enum.TryParse<ControlPointVisibility>(x, out var visibility) => visibility,
                    _ => settings.GetControlPointVisibility() is ControlPointVisibility.Never ? ControlPointVisibility.OnSelected : settings.GetControlPointVisibility() + 1,
                }),
                (CommandType.SaveThumbnailToClipboard, _ => Preview()?.SaveImageToClipboard()),
                (CommandType.GenerateScenarioLineByAI, async p => await GenerateScenarioLineAsync(p as SerifInputRowViewModel, Preview())),
                (CommandType.MoveToHigherLayer, _ => ActiveTimelineViewModel?.ScrollToHigherLayer()),
                (CommandType.MoveToLowerLayer, _ => ActiveTimelineViewModel?.ScrollToLowerLayer()),
                // Zoom steps as the wheel over the scale does, within the setting's range (0.01 to 4000).
                (CommandType.ZoomInTimeline, _ => settings.TimelineZoom = Math.Min(4000, settings.TimelineZoom * 9 / 8)),
                (CommandType.ZoomOutTimeline, _ => settings.TimelineZoom = Math.Max(0.01, settings.TimelineZoom * 7 / 8)),
                (CommandType.SizeUpLayer, _ => settings.LayerHeight += SizeStep),
                (CommandType.SizeDownLayer, _ => settings.LayerHeight = Math.Max(SizeStep, settings.LayerHeight - SizeStep)),
                (CommandType.SizeUpToolBar, _ => settings.ToolBarHeight += SizeStep),
                (CommandType.SizeDownToolBar, _ => settings.ToolBarHeight = Math.Max(SizeStep, settings.ToolBarHeight - SizeStep)),
                (CommandType.ResetUIScale, _ => settings.UIScale = 100),
                (CommandType.TogglePeakMeterVisibility, _ => settings.PeakMeterSettings.IsEnabled = !settings.PeakMeterSettings.IsEnabled),
                (CommandType.ToggleLoudnessMeterVisibility, _ => settings.LoudnessMeterSettings.IsEnabled = !settings.LoudnessMeterSettings.IsEnabled),
                (CommandType.FocusToDefaultPropertyEditor, _ => (itemEditorAreaViewModel.ViewModel as ItemEditorViewModel)?.FocusToDefaultPropertyEditor()),
                (CommandType.OpenToolWindow, p => { if (p is OpenToolWindowCommandArgs args) args.ViewModel = GetAreaViewModel(args.ViewModelType)?.ViewModel; else if (p is IAreaViewModel area) ShowTool(area.Id); }),
                (CommandType.ScrollToItem, p => { if ((p as IItem ?? (p as IEnumerable<IItem>)?.FirstOrDefault()) is { } item) ActiveTimelineViewModel?.ScrollToItem(item); }),
                (CommandType.ResetLayout, _ => RestoreLayout(Views.Dock.DefaultLayout.Create())),
                (CommandType.ResetAllWindowStates, _ => { if (LayoutService.TryGetLayoutXml(out var xml)) RestoreLayout(Views.Dock.LayoutService.ResetWindowState(xml!, [.. DocumentViewModels.Select(x => x.SceneId)], [.. AnchorableAreaViewModels.Select(x => x.Id)])); }),
                (CommandType.SaveLayoutPreset, _ => { if (LayoutService.TryGetLayoutXml(out var xml)) settings.DockingLayoutPresets = settings.DockingLayoutPresets.Add(new DockingLayoutPreset(Ask(string.Empty), xml!)); }),
                (CommandType.LoadLayoutPreset, p => { if (p is DockingLayoutPreset preset) RestoreLayout(preset.LayoutXml); }),
                (CommandType.DeleteLayoutPreset, p => { if (p is DockingLayoutPreset preset) settings.DockingLayoutPresets = settings.DockingLayoutPresets.Remove(preset); }),
                (CommandType.RenameLayoutPreset, p => { if (p is DockingLayoutPreset preset) preset.Name = Ask(preset.Name); }),
                (CommandType.ReloadPlayer, async _ => { await StopPreviewPlayerThreadAsync(); await RestartPreviewPlayerThreadAsync(); }),
                (CommandType.OpenUri, p => { if (((p as Uri)?.AbsoluteUri ?? p as string) is { } uri) MainModel.OpenURi(uri); }),
                (CommandType.OpenApplicationDirectory, _ => MainModel.OpenURi(AppDirectories.AppDirectory)),
                (CommandType.OpenUserDirectory, _ => MainModel.OpenURi(AppDirectories.UserDirectory)),
                (CommandType.OpenPluginDirectory, _ => MainModel.OpenURi(AppDirectories.PluginDirectory)),
                (CommandType.OpenTemporaryDirectory, _ => MainModel.OpenURi(AppDirectories.TemporaryDirectory)),
                // A desktop shortcut to the editor; the parameter is its argument (a ProcessCommands name or none).
                (CommandType.CreateAppShortcut, p => MainModel.CreateAppShortcut(string.IsNullOrEmpty(p as string) ? Texts.YukkuriMovieMaker : $"{Texts.YukkuriMovieMaker} {p}", p as string ?? string.Empty)),
                (CommandType.ExportLogFile, _ => { if (ShowSaveFileDialog(groups.None, Texts.DefaultLogFileName, $"{Texts.LogFile}|*.log") is { Length: > 0 } file) Log.Default.Export(file); }),
                (CommandType.RemoveRecentFile, p => { if (p is FileItemGroup.GroupedFile x) x.Group.RemoveRecentFile(x.Group.RecentFiles.FirstOrDefault(r => r.Path == x.FilePath)); }),
                (CommandType.RemoveRecentProject, p => groups.Project.RemoveRecentFile(p as RecentFile)),
                (CommandType.EnableVerticalLine, _ => { model.Timeline.VerticalLine.IsEnabled = true; model.UndoRedoManager.Record(); }),
                (CommandType.DisableVerticalLine, _ => { model.Timeline.VerticalLine.IsEnabled = false; model.UndoRedoManager.Record(); }),
                (CommandType.ToggleVerticalLine, _ => { model.Timeline.VerticalLine.IsEnabled = !model.Timeline.VerticalLine.IsEnabled; model.UndoRedoManager.Record(); }),
                (CommandType.OpenVerticalLineSettingsWindow, _ => { ShowModal(new TimelineVerticalLineSettingsViewModel(model.Timeline.VerticalLine)); model.UndoRedoManager.Record(); }),
                // The dialog edits the timeline's VideoInfo in place; a new frame rate rescales the items to it.
                (CommandType.OpenVideoInfoEditorWindow, _ => { var info = model.Timeline.VideoInfo; var fps = info.FPS; ShowModal(new VideoInfoEditorViewModel(info)); if (info.FPS != fps) model.Timeline.ChangeFrameRate(fps, info.FPS); model.UndoRedoManager.Record(); }),
                (CommandType.ScrollToFrame, p => ActiveTimelineViewModel?.ScrollFrame(p is TimeSpan time ? (int)(time.TotalSeconds * model.Timeline.VideoInfo.FPS) : p as int? ?? Frame())),
            ];
            // The model's own checks decide whether a command can run (several methods throw otherwise).
            var can = new Dictionary<CommandType, Func<object?, bool>>
            {
                [CommandType.Undo] = _ => model.CanUndo,
                [CommandType.Redo] = _ => model.CanRedo,
                [CommandType.Cut] = _ => model.CanEditSelectedAndGroupedItems,
                [CommandType.Copy] = _ => model.CanEditSelectedAndGroupedItems,
                [CommandType.Delete] = _ => model.CanEditSelectedAndGroupedItems,
                [CommandType.Clone] = _ => model.CanEditSelectedAndGroupedItems,
                [CommandType.DeleteItemSpace] = p => SpaceOf(p) is { } x && model.CanDeleteItemSpace(x.Layer, x.Frame),
                [CommandType.DeleteTimelineSpace] = p => model.CanDeleteTimelineSpace(p is int frame ? frame : Frame()),
                [CommandType.DeleteAllLayerSpaces] = p => model.CanDeleteAllLayerSpaces(Place(p).Layer),
                [CommandType.DeleteAllTimelineSpaces] = _ => model.CanDeleteAllTimelineSpaces(),
                [CommandType.DeleteIsolatedRanges] = _ => model.CanDeleteIsolatedRanges(),
                [CommandType.AlignPositionAndLengthToAboveItem] = _ => model.CanAlignPositionAndLengthToAboveItem(),
                [CommandType.AlignPositionAndLengthToBelowItem] = _ => model.CanAlignPositionAndLengthToBelowItem(),
                [CommandType.AlignHeadToAboveItem] = _ => model.CanAlignHeadToAboveItem(),
                [CommandType.AlignTailToAboveItem] = _ => model.CanAlignTailToAboveItem(),
                [CommandType.AlignHeadToBelowItem] = _ => model.CanAlignHeadToBelowItem(),
                [CommandType.AlignTailToBelowItem] = _ => model.CanAlignTailToBelowItem(),
                [CommandType.MoveSelectedItemsToLeftFrame] = _ => model.CanMoveSelectedItemsToLeftFrame(),
                [CommandType.MoveSelectedItemsToRightFrame] = _ => model.CanMoveSelectedItemsToRightFrame(),
                [CommandType.MoveSelectedItemsToUpLayer] = _ => model.CanMoveSelectedItemsToUpLayer(),
                [CommandType.MoveSelectedItemsToDownLayer] = _ => model.CanMoveSelectedItemsToDownLayer(),
                [CommandType.MoveSelectedItemsToPreviousSecond] = _ => model.CanMoveSelectedItemsToPreviousSecond(),
                [CommandType.MoveSelectedItemsToNextSecond] = _ => model.CanMoveSelectedItemsToNextSecond(),
                [CommandType.SelectAll] = _ => model.CanSelectAllItems,
                [CommandType.Group] = _ => model.CanGroupItems,
                [CommandType.Ungroup] = _ => model.CanUngroupItems,
                [CommandType.Lock] = _ => model.CanLockItems,
                [CommandType.Unlock] = _ => model.CanUnlockItems,
                [CommandType.EnableWaveform] = _ => model.CanEnableItemsWaveform,
                [CommandType.DisableWaveform] = _ => model.CanDisableItemsWaveform,
                [CommandType.EnableClipping] = _ => model.CanEnableItemsClipping,
                [CommandType.DisableClipping] = _ => model.CanDisableItemsClipping,
                [CommandType.EnableVisibility] = _ => model.CanEnableItemsVisibility(),
                [CommandType.DisableVisibility] = _ => model.CanDisableItemsVisibility(),
                [CommandType.ToggleGroup] = _ => model.CanGroupItems || model.CanUngroupItems,
                [CommandType.ToggleLock] = _ => model.CanLockItems || model.CanUnlockItems,
                [CommandType.ToggleWaveform] = _ => model.CanEnableItemsWaveform || model.CanDisableItemsWaveform,
                [CommandType.ToggleClipping] = _ => model.CanEnableItemsClipping || model.CanDisableItemsClipping,
                [CommandType.ToggleVisibility] = _ => model.CanEnableItemsVisibility() || model.CanDisableItemsVisibility(),
                [CommandType.ChangeItemLength] = _ => model.CanEditSelectedAndGroupedItems,
                [CommandType.ResetItemLength] = _ => model.CanEditSelectedAndGroupedItems,
                [CommandType.MoveSceneLeft] = _ => model.Scenes.Timelines.IndexOf(model.Timeline) > 0,
                [CommandType.MoveSceneRight] = _ => model.Scenes.Timelines.IndexOf(model.Timeline) is var i && i >= 0 && i < model.Scenes.Timelines.Count - 1,
                [CommandType.SplitCurrentPosition] = _ => model.CanSplitSelectedAndGroupedItems(Frame()),
                [CommandType.SplitCursorPosition] = p => model.CanSplitSelectedAndGroupedItems(Place(p).Frame),
                [CommandType.SplitCursorPositionItems] = p => model.CanSplitPositionItems(Place(p).Frame),
                [CommandType.SplitCurrentPositionItems] = _ => model.CanSplitCurrentPositionItems(),
                [CommandType.CopyCurrentPositionItems] = _ => model.HasCurrentPositionItems(),
                [CommandType.CutCurrentPositionItems] = _ => model.HasCurrentPositionItems(),
                [CommandType.DeleteCurrentPositionItems] = _ => model.HasCurrentPositionItems(),
                [CommandType.SelectCurrentPositionItems] = _ => model.HasCurrentPositionItems(),
                [CommandType.SetToDefaultItem] = _ => model.CanSetToDefault,
                [CommandType.AddKeyFrame] = p => model.CanAddKeyFrame(Place(p).Frame),
                [CommandType.RemoveKeyFrame] = p => model.CanRemoveKeyFrame(Place(p).Frame),
                [CommandType.AddKeyFrameAtCurrentFrame] = _ => model.CanAddKeyFrame(Frame()),
                [CommandType.RemoveKeyFrameAtCurrentFrame] = _ => model.CanRemoveKeyFrame(Frame()),
                [CommandType.AddKeyFrameAtCursorPosition] = _ => model.CanAddKeyFrame(At(Cursor()).Frame),
                [CommandType.RemoveKeyFrameAtCursorPosition] = _ => model.CanRemoveKeyFrame(At(Cursor()).Frame),
                [CommandType.DistributeKeyFramesEvenly] = _ => model.CanDistributeKeyFramesEvenly(),
                [CommandType.SplitAtKeyFrame] = _ => model.CanSplitAtKeyFrame(),
                [CommandType.SplitAtAllKeyFrames] = _ => model.CanSplitAtAllKeyFrames(),
                [CommandType.AddSymmetricKeyFrames] = p => p is Point point ? model.CanAddSymmetricKeyFrame(At(point).Layer, At(point).Frame) : model.CanAddSymmetricKeyFrames(),
                [CommandType.RemoveAllKeyFrames] = _ => model.CanRemoveAllKeyFrames(),
                [CommandType.SaveTemplate] = p => p is ItemTemplateGroup.SceneTimeline || model.Timeline.SelectedAndGroupedItems.Any(),
                [CommandType.SeparateVoiceTextToTextItem] = _ => model.CanSeparateSelectedVoiceTextToTextItem,
                [CommandType.CreateFaceItemFromVoiceItem] = _ => model.CanCreateFaceItemFromSelectedVoiceItem,
            };
            // Only command types for which CommandSettings has a command get a binding; other
            // table entries are skipped. A type missing from can is always executable: Paste, for
            // example, has no check, while Undo follows model.CanUndo.
            foreach (var (type, action) in actions)
            {
                // Each lambda captures its own type and action. The check receives the same event
                // parameter that execution will get, so parameter-dependent checks such as
                // DeleteItemSpace judge the exact place the action will use.
                if (commands.GetCommand(type) is { } command)
                    yield return new CommandBinding(command, (_, e) => action(e.Parameter), (_, e) => e.CanExecute = !can.TryGetValue(type, out var check) || check(e.Parameter));
            }

            // The current character steps as in the scenario rows; characters and item templates
            // with a key of their own select the character or add the template (these are why the
            // bindings are rebuilt when their gestures change).
            var characters = CharacterSettings.Default;
            // All three are disabled while there are no characters. ChangeCharacter uses the
            // looping lookup; the other two use the plain next and previous lookups.
            yield return CommandRegistry.CreateBinding(Commands.ChangeCharacter, () => characters.CurrentCharacter = characters.GetNextCharacterLoop(characters.CurrentCharacter), () => characters.Characters.Count > 0);
            yield return CommandRegistry.CreateBinding(Commands.ChangeNextCharacter, () => characters.CurrentCharacter = characters.GetNextCharacter(characters.CurrentCharacter), () => characters.Characters.Count > 0);
            yield return CommandRegistry.CreateBinding(Commands.ChangePreviousCharacter, () => characters.CurrentCharacter = characters.GetPrevCharacter(characters.CurrentCharacter), () => characters.Characters.Count > 0);
            // Characters whose gesture key is Key.None get no command. Each other character gets a
            // RoutedUICommand named after it, carrying its own gesture.
            foreach (var character in characters.Characters.Where(x => x.KeyGesture.Key != Key.None))
            {
                var command = new RoutedUICommand(character.Name, character.Name, typeof(MainViewModel), [character.KeyGesture]);
                // Each binding captures its own character, so every key selects the character it
                // belongs to.
                yield return new CommandBinding(command, (_, _) => characters.CurrentCharacter = character);
            }
            // The same for item templates: the key adds the template at the playhead on the
            // selected layer, both read at the moment the key is pressed.
            foreach (var template in ItemSettings.Default.Templates.Where(x => x.KeyGesture.Key != Key.None))
            {
                var command = new RoutedUICommand(template.Name, template.Name, typeof(MainViewModel), [template.KeyGesture]);
                // Fire-and-forget; a second press can start another add before the first finishes.
                yield return new CommandBinding(command, async (_, _) => await model.AddTemplateItemAsync(Frame(), Layer(), template));
            }

            // The tool panes, the dialogs and saving the current frame, each joined to its own command type.
            yield return new CommandBinding(commands[CommandType.OpenScenarioFile], (_, _) => OpenScenarioFile());
            // Tool panes are found by the full type name of their view model, which is the Id that
            // ShowTool looks for; a pane missing from AnchorableAreaViewModels makes the command
            // do nothing. These bindings have no can-execute check.
            yield return new CommandBinding(commands[CommandType.OpenCharacterEditorWindow], (_, _) => ShowTool(typeof(CharacterEditorViewModel).FullName));
            yield return new CommandBinding(commands[CommandType.OpenScenarioWindow], (_, _) => ShowTool(typeof(ScenarioEditorViewModel).FullName));
            yield return new CommandBinding(commands[CommandType.OpenResourceWindow], (_, _) => ShowTool(typeof(ResourceListViewModel).FullName));
            yield return new CommandBinding(commands[CommandType.OpenTemplateEditorWindow], (_, _) => ShowTool(typeof(TemplateEditorViewModel).FullName));
            yield return new CommandBinding(commands[CommandType.OpenSettingWindow], (_, _) => ShowTool(typeof(SettingsViewModel).FullName));
            yield return new CommandBinding(commands[CommandType.OpenSearchWindow], (_, _) => ShowTool(typeof(SearchViewModel).FullName));
            // The replace command opens the same search pane as the search command.
            yield return new CommandBinding(commands[CommandType.OpenReplaceWindow], (_, _) => ShowTool(typeof(SearchViewModel).FullName));
            yield return new CommandBinding(commands[CommandType.OpenDictionaryWindow], (_, _) => ShowTool(typeof(UserDictionaryToolViewModel).FullName));
            // The about, feedback and updater dialogs are created anew on each call and shown
            // modally.
            yield return new CommandBinding(commands[CommandType.OpenAboutWindow], (_, _) => ShowModal(new AboutViewModel()));
            yield return new CommandBinding(commands[CommandType.OpenFeedbackWindow], (_, _) => ShowModal(new FeedbackViewModel()));
            yield return new CommandBinding(commands[CommandType.OpenUpdaterWindow], (_, _) => ShowModal(new UpdaterViewModel()));
            // The command comes from the settings indexer with the null-forgiving operator, and no
            // can-execute check is attached.
            yield return new CommandBinding(CommandSettings.Default[CommandType.SaveThumbnail]!, (_, e) =>
            {
                // The parameter's extension comes first, then the setting's; the name carries it
                // and, when the setting asks for it, a timestamp.
                var extension = e.Parameter as ThumbnailExtension? ?? YMMSettings.Default.ThumbnailExtension2;
                // A null project path gives null here, so an unsaved project starts with an empty
                // name. For example, a project file named demo.ymmp saved as PNG without a
                // timestamp gives demo.png.
                var name = System.IO.Path.GetFileNameWithoutExtension(model.ProjectFilePath) ?? string.Empty;
                if (YMMSettings.Default.IsThumbnailFileNameWithTimestampEnabled)
                    name += DateTime.Now.ToString("_yyyyMMdd_HHmmss");
                // Only Jpeg gives .jpg; every other extension, PngAlpha included, gives .png.
                name += extension is ThumbnailExtension.Jpeg ? ".jpg" : ".png";
                // Uses the main preview area, not the scene preview panes. A cancelled dialog
                // saves nothing, and only PngAlpha asks SaveImage to keep transparency.
                if (previewAreaViewModel.ViewModel is PreviewViewModel preview && ShowSaveFileDialog(FileSettings.Default.Groups.Thumbnail, name) is { Length: > 0 } file)
                    preview.SaveImage(file, extension is ThumbnailExtension.PngAlpha);
            });
        }

        void ShowTool(string? id)
        {
            // An id that matches no pane, null included, does nothing.
            if (AnchorableAreaViewModels.FirstOrDefault(x => x.Id == id) is not { } area)
                return;
            // The pane is marked visible before the layout shows and activates it.
            area.IsVisible = true;
            LayoutService.Show(area.Id);
            LayoutService.Activate(area.Id);
        }

        /// <summary>
        /// Shows the scenario editor pane and opens the chosen .csv/.tsv/.txt in it, once the editor
        /// has asked about its unsaved lines.
        /// </summary>
        void OpenScenarioFile()
        {
            var id = typeof(ScenarioEditorViewModel).FullName;
            if (AnchorableAreaViewModels.FirstOrDefault(x => x.Id == id) is not { } area)
                return;
            // Selected first, so the pane's editor exists to ask about the lines it keeps.
            ShowTool(id);
            area.IsSelected = true;
            // A false from ConfirmSaved stops here, before the file dialog is shown.
            if (area.ViewModel is not ScenarioEditorViewModel editor || !editor.ConfirmSaved())
                return;
            // Only .csv, .tsv and .txt files are offered.
            var file = OpenFileDialogViewModel.Show("*.csv;*.tsv;*.txt|*.csv;*.tsv;*.txt");
            if (string.IsNullOrEmpty(file))
                return;
            editor.Open(file);
        }

        /// <summary>
        /// Fills the serif box (the given input row's, else the shown timeline's) with the line that
        /// the text completion plug-in writes after the voice lines up to the current frame, sending
        /// the preview's frame with them.
        /// </summary>
        async Task GenerateScenarioLineAsync(SerifInputRowViewModel? row, PreviewViewModel? preview)
        {
            // IsAITextGenerating also acts as a guard: a second request while one is running
            // returns at once. It is cleared in finally, so a failed request does not block later
            // ones.
            if (ActiveTimelineViewModel is not { } timeline || timeline.IsAITextGenerating.Value)
                return;
            // The lines are gathered before the flag is set: voice items starting at or before the
            // current frame, in time order and by layer within a frame, as (character name, serif)
            // pairs. For example, items at frame 0 on layers 2 and 1 and one at frame 90 give
            // layer 1, then layer 2, then frame 90.
            var lines = model.Timeline.Items.OfType<VoiceItem>().Where(x => x.Frame <= model.Timeline.CurrentFrame).OrderBy(x => x.Frame).ThenBy(x => x.Layer).Select(x => (x.CharacterName, x.Serif)).ToList();
            timeline.IsAITextGenerating.Value = true;
            try
            {
                // The frame bitmap is disposed when the try block ends; without a preview, null is
                // sent instead.
                using var frame = preview?.GetBitmap(false);
                var line = await Plugin.TextCompletion.TextCompletionService.GenerateLineAsync(lines, frame);
                // The row's serif box is filled when a row was given, otherwise the timeline's.
                if (row is not null)
                    row.Serif.Value = line;
                else
                    timeline.Serif.Value = line;
            }
            catch (Exception e)
            {
                // A failure is logged and shown to the user; the serif box keeps its previous
                // text.
                Log.Default.Write("failed to generate a line", e);
                MessageBoxViewModel.Show($"{Texts.AITextGeneratorFailedMessage}\r\n{e.Message}");
            }
            finally
            {
                timeline.IsAITextGenerating.Value = false;
            }
        }

        void ShowModal(INotifyPropertyChanged viewModel)
        {
            // Callers read the dialog's result right after this returns, so setting the value is
            // relied on to return only once the dialog has closed. Clearing it afterwards readies
            // the property for the next dialog.
            ModalViewModel.Value = viewModel;
            ModalViewModel.Value = null;
        }

        void RestoreLayout(string? layoutXml)
        {
            // Both id lists are snapshots taken before loading, so the layout is matched against
            // the tabs and panes that exist now.
            var sceneGuids = DocumentViewModels.Select(x => x.SceneId).ToArray();
            var anchorableIds = AnchorableAreaViewModels.Select(x => x.Id).ToArray();
            // A null layout is tried as an empty string. If loading fails, the default layout is
            // loaded instead, and that second result is not checked.
            if (!LayoutService.TryLoadLayoutXml(layoutXml ?? string.Empty, sceneGuids, anchorableIds, out var visibilities))
                LayoutService.TryLoadLayoutXml(Views.Dock.DefaultLayout.Create(), sceneGuids, anchorableIds, out visibilities);
            // visibilities may be null when loading fails, hence the empty fallback. Only reported
            // ids that belong to tool panes are applied; other ids are ignored.
            foreach (var visibility in visibilities ?? [])
            {
                if (AnchorableAreaViewModels.FirstOrDefault(x => x.Id == visibility.ContentId) is IToolAreaViewModel tool)
                    tool.IsVisible = visibility.IsVisible;
            }
            // Runs after the visibility flags are set.
            LayoutService.UpdateLayout();
        }

        static (VideoInfo, TimelineVerticalLine) CreateVideoInfo()
        {
            var settings = YMMSettings.Default;
            // Pairs a VideoInfo built from the default width, height, frame rate and sample rate
            // with the result of GetClone on the default vertical line.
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
            // The reverse of CreateVideoInfo: the same four values and GetClone of the line are
            // written back as the defaults.
            settings.DefaultVideoWidth = videoInfo.Width;
            settings.DefaultVideoHeight = videoInfo.Height;
            settings.DefaultVideoFPS = videoInfo.FPS;
            settings.DefaultVideoHz = videoInfo.Hz;
            settings.DefaultTimelineVerticalLine = verticalLine.GetClone();
        }

        ScenePreviewToolAreaViewModel? CreateScenePreviewViewModel(Guid sceneId)
        {
            // Returns null when no scene has this id.
            var timeline = model.Scenes.Timelines.FirstOrDefault(x => x.ID == sceneId);
            if (timeline is null)
                return null;
            // No existing pane is looked up here; OpenScenePreviewWindow searches for one before
            // calling this. The new pane shares the model's scenes and undo manager and is added
            // to the tool areas.
            var area = new ScenePreviewToolAreaViewModel(model.Scenes, timeline, model.UndoRedoManager, AsyncAwaitStatus);
            AnchorableAreaViewModels.Add(area);
            return area;
        }

        void ShowItemEditorIfItemSelected()
        {
            // False both when the timeline is null and when nothing is selected. This only shows
            // the editor; it never hides it.
            if (model.Timeline?.SelectedItems.Any() is true)
                LayoutService.Show(itemEditorAreaViewModel.Id);
        }

        /// <summary>
        /// async void, so callers do not wait for it. Unknown ids do nothing.
        /// </summary>
        async void DeleteSceneAsync(Guid sceneId)
        {
            var timeline = model.Scenes.Timelines.FirstOrDefault(x => x.ID == sceneId);
            if (timeline is null)
                return;
            // Every playing preview is paused, each awaited, before the scene is removed.
            await PausePreviewAsync();
            model.DeleteScene(timeline);
        }

        /// <summary>
        /// The preview pane of the current scene, when one is open.
        /// </summary>
        PreviewViewModel? GetPreviewViewModelOfScene()
        {
            // Only panes with IsSelected set count, so an unselected pane of the current scene is
            // passed over and Preview falls back to the main preview.
            return AnchorableAreaViewModels.OfType<ScenePreviewToolAreaViewModel>()
                .Where(x => x.SceneId == model.Timeline.ID && x.IsSelected)
                .Select(x => x.ViewModel)
                .OfType<PreviewViewModel>()
                .FirstOrDefault();
        }

        /// <summary>
        /// No timeline gives no status bar.
        /// </summary>
        StatusBarViewModel? CreateStatusBarViewModel(Timeline? timeline) => timeline is null ? null : BuildStatusBarViewModel(timeline);

        /// <summary>
        /// Every tool area whose view model is a PreviewViewModel; the pausing, stopping and
        /// restarting below go through this list.
        /// </summary>
        IEnumerable<PreviewViewModel> AllPreviewViewModels() =>
            AnchorableAreaViewModels.Select(x => x.ViewModel).OfType<PreviewViewModel>();

        void UpdateAudioLevelMeterBindings()
        {
            // Only tabs holding a TimelineViewModel are updated.
            foreach (var document in DocumentViewModels)
            {
                if (document.ViewModel is TimelineViewModel timeline)
                    UpdateAudioLevelMeterBinding(timeline);
            }
        }

        /// <summary>
        /// The timeline shows the level meter of the player that plays its scene: the scene's own
        /// preview pane while it is shown, else the main preview while its scene is the current one.
        /// </summary>
        void UpdateAudioLevelMeterBinding(TimelineViewModel timeline)
        {
            // The scene's own selected preview pane comes first. The main preview is used only
            // when its current scene is this timeline's scene; otherwise there is no player.
            var preview = AnchorableAreaViewModels.OfType<ScenePreviewToolAreaViewModel>()
                .Where(x => x.SceneId == timeline.ID && x.IsSelected)
                .Select(x => x.ViewModel)
                .OfType<PreviewViewModel>()
                .FirstOrDefault()
                ?? (model.Timeline?.ID == timeline.ID ? previewAreaViewModel.ViewModel as PreviewViewModel : null);
            // With no player, the meter is set to null through the null-forgiving operator,
            // clearing it.
            timeline.LevelMeter.Value = preview?.LevelMeter!;
        }

        async Task PausePreviewAsync()
        {
            // Only playing previews are toggled, so paused ones stay paused; each toggle is
            // awaited in turn.
            foreach (var preview in AllPreviewViewModels())
            {
                if (preview.IsPlaying)
                    await preview.TogglePlayAsync();
            }
        }

        /// <summary>
        /// ReloadPlayer awaits this for every preview before any restart begins.
        /// </summary>
        async Task StopPreviewPlayerThreadAsync()
        {
            foreach (var preview in AllPreviewViewModels())
                await preview.StopPlayerThreadAsync();
        }

        /// <summary>
        /// Restarts every preview's player thread, one after another.
        /// </summary>
        async Task RestartPreviewPlayerThreadAsync()
        {
            foreach (var preview in AllPreviewViewModels())
                await preview.RestartPlayerThreadAsync();
        }

        void MainViewModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Any model property change refreshes both properties, whichever property changed.
        /// </summary>
        void Model_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(nameof(IsSaved));
            OnPropertyChanged(nameof(ActiveTimelineViewModel));
        }

        void Scenes_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // This refreshes on every change of the scenes; the tabs are resynced only when the
            // change names Timelines.
            OnPropertyChanged(nameof(HasAnySceneOrSceneItems));
            if (e.PropertyName == nameof(Scenes.Timelines))
                SyncDocumentViewModels();
        }

        /// <summary>
        /// One document tab per scene: the tabs of scenes gone (deleted, or a new or opened project's
        /// old scenes) are removed and disposed, and each new scene gets a tab.
        /// </summary>
        void SyncDocumentViewModels()
        {
            // AllScenes is listed once so both passes use the same snapshot. The first pass copies
            // the tabs to remove with ToList because it removes them from DocumentViewModels while
            // going through them.
            var scenes = model.Scenes.AllScenes.ToList();
            foreach (var document in DocumentViewModels.Where(d => !scenes.Any(s => s.ID == d.SceneId)).ToList())
            {
                DocumentViewModels.Remove(document);
                // Removed from the collection first and then from the disposer.
                disposer.Remove(document);
            }
            // Matched by scene ID, so a scene that already has a tab gets no second one.
            foreach (var scene in scenes.Where(s => !DocumentViewModels.Any(d => d.SceneId == s.ID)))
            {
                var document = new DocumentAreaViewModel(model, scene);
                // The new tab is registered with the disposer before it is added to the
                // collection.
                disposer.Add(document);
                DocumentViewModels.Add(document);
            }
        }

        void Timeline_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Only a change of the selection shows the item editor.
            if (e.PropertyName == nameof(Timeline.SelectedItems))
                ShowItemEditorIfItemSelected();
        }

        void UndoRedoManager_HistoryChanged(object? sender, EventArgs e)
        {
            // Any change to the undo history re-evaluates both project-state properties.
            OnPropertyChanged(nameof(IsEmptyProject));
            OnPropertyChanged(nameof(HasAnySceneOrSceneItems));
        }
    }
}
