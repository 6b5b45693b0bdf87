/*
 * Defines the program's catalogue of command identifiers as static read-only fields of one
 * abstract class, each pairing a CommandType value with the parameter type the command is declared
 * to take. Commands with a single parameter shape use CommandId<T>. Here T is NoParameter for
 * commands issued without an argument, or a concrete type such as Point, int, string or bool.
 * Commands that accept several argument shapes get a nested sealed record that derives from
 * MultiParameterCommandId and implements ICommandId<T> once per accepted type; the matching field
 * holds one instance of it. Fields are initialised once, in declaration order, and no initializer
 * reads another field, so reordering them changes nothing.
 */
using AvalonDock.Layout;
using System;
using System.Collections.Generic;
using System.Windows;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.ViewModels;
using YukkuriMovieMaker.Views;
using YukkuriMovieMaker.Views.Behaviors;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// Declared abstract so it cannot be instantiated. It only contains the static identifiers and
    /// the nested record types, which callers reach as Commands.Paste or Commands.PasteCommandId.
    /// Every field is static readonly, so its reference is fixed after type initialisation and
    /// cannot be reassigned.
    /// </summary>
    public abstract class Commands
    {
        /// <summary>
        /// Target-typed new picks the constructor from the field's declared type. Changing the
        /// generic argument on the left therefore changes both the constructed type and the
        /// parameter the command is declared with. The CommandType argument is what ties the field
        /// to a command.
        /// </summary>
        public static readonly CommandId<NoParameter> Cut = new(CommandType.Cut);
        public static readonly CommandId<NoParameter> Copy = new(CommandType.Copy);
        /// <summary>
        /// Unlike Cut and Copy, Paste is not a CommandId&lt;NoParameter&gt;. PasteCommandId
        /// implements ICommandId for both NoParameter and AddItemCommandParameter, so this one
        /// field fits where a no-argument command is expected and where one taking an
        /// AddItemCommandParameter is expected.
        /// </summary>
        public static readonly PasteCommandId Paste = new();
        public static readonly CommandId<NoParameter> Delete = new(CommandType.Delete);
        public static readonly CommandId<NoParameter> Clone = new(CommandType.Clone);
        #region 間を詰める / さらに前へ詰める

        /// <summary>
        /// The two DeleteAndMove ids take no argument. The other ids in this region carry their own
        /// parameter shapes: DeleteTimelineSpace accepts either nothing or an int, and
        /// DeleteAllLayerSpaces needs a Point.
        /// </summary>
        public static readonly CommandId<NoParameter> DeleteAndMoveAll = new(CommandType.DeleteAndMoveAll);
        public static readonly CommandId<NoParameter> DeleteAndMoveLayer = new(CommandType.DeleteAndMoveLayer);
        /// <summary>
        /// Uses DeleteTimelineSpaceCommandId rather than CommandId&lt;T&gt; because the record is
        /// declared for two parameter types, NoParameter and int, so a caller may issue it bare or
        /// with an integer.
        /// </summary>
        public static readonly DeleteTimelineSpaceCommandId DeleteTimelineSpace = new();
        /// <summary>
        /// Typed on System.Windows.Point, so issuing it requires a coordinate. The
        /// DeleteAllTimelineSpaces id just below takes nothing.
        /// </summary>
        public static readonly CommandId<Point> DeleteAllLayerSpaces = new(CommandType.DeleteAllLayerSpaces);
        /// <summary>
        /// すべてのタイムラインスペースを削除して右側のアイテムをすべて詰める
        /// </summary>
        public static readonly CommandId<NoParameter> DeleteAllTimelineSpaces = new(CommandType.DeleteAllTimelineSpaces);
        public static readonly CommandId<NoParameter> DeleteIsolatedRanges = new(CommandType.DeleteIsolatedRanges);
        #endregion

        #region アイテムの長さ

        /// <summary>
        /// Both item-length ids are CommandId&lt;NoParameter&gt;, so the identifier declares no
        /// argument through which a length value could be passed.
        /// </summary>
        public static readonly CommandId<NoParameter> ChangeItemLength = new(CommandType.ChangeItemLength);
        public static readonly CommandId<NoParameter> ResetItemLength = new(CommandType.ResetItemLength);
        #endregion

        #region アイテムをそろえる
        /// <summary>
        /// All the alignment ids are parameterless. Each alignment, including the Above/Below and
        /// Head/Tail variants, has its own CommandType value instead of one command with an
        /// argument that selects the mode.
        /// </summary>
        public static readonly CommandId<NoParameter> AlignItemsLeft = new(CommandType.AlignItemsLeft);
        public static readonly CommandId<NoParameter> AlignItemsRight = new(CommandType.AlignItemsRight);
        public static readonly CommandId<NoParameter> AlignItemsCenter = new(CommandType.AlignItemsCenter);
        public static readonly CommandId<NoParameter> AlignItemsHorizontal = new(CommandType.AlignItemsHorizontal);
        public static readonly CommandId<NoParameter> AlignItemsVertical = new(CommandType.AlignItemsVertical);
        public static readonly CommandId<NoParameter> AlignPositionAndLengthToAboveItem = new(CommandType.AlignPositionAndLengthToAboveItem);
        public static readonly CommandId<NoParameter> AlignPositionAndLengthToBelowItem = new(CommandType.AlignPositionAndLengthToBelowItem);
        public static readonly CommandId<NoParameter> AlignHeadToAboveItem = new(CommandType.AlignHeadToAboveItem);
        public static readonly CommandId<NoParameter> AlignTailToAboveItem = new(CommandType.AlignTailToAboveItem);
        public static readonly CommandId<NoParameter> AlignHeadToBelowItem = new(CommandType.AlignHeadToBelowItem);
        public static readonly CommandId<NoParameter> AlignTailToBelowItem = new(CommandType.AlignTailToBelowItem);
        #endregion

        #region アイテムを移動
        /// <summary>
        /// Movement ids are split by direction and by unit, frame, layer or second, into separate
        /// NoParameter commands. A binding chooses the direction by choosing the field, not by
        /// passing an offset.
        /// </summary>
        public static readonly CommandId<NoParameter> MoveSelectedItemsToLeftFrame = new(CommandType.MoveSelectedItemsToLeftFrame);
        public static readonly CommandId<NoParameter> MoveSelectedItemsToRightFrame = new(CommandType.MoveSelectedItemsToRightFrame);
        public static readonly CommandId<NoParameter> MoveSelectedItemsToUpLayer = new(CommandType.MoveSelectedItemsToUpLayer);
        public static readonly CommandId<NoParameter> MoveSelectedItemsToDownLayer = new(CommandType.MoveSelectedItemsToDownLayer);
        public static readonly CommandId<NoParameter> MoveSelectedItemsToPreviousSecond = new(CommandType.MoveSelectedItemsToPreviousSecond);
        public static readonly CommandId<NoParameter> MoveSelectedItemsToNextSecond = new(CommandType.MoveSelectedItemsToNextSecond);
        #endregion

        #region アイテムを選択
        /// <summary>
        /// すべて選択する。
        /// </summary>
        public static readonly CommandId<NoParameter> SelectAll = new(CommandType.SelectAll);
        /// <summary>
        /// 選択しているアイテムの位置より右にあるアイテムを選択する。
        /// </summary>
        public static readonly CommandId<NoParameter> SelectRightItems = new(CommandType.SelectRightItems);
        /// <summary>
        /// 選択しているアイテムの位置より左にあるアイテムを選択する。
        /// </summary>
        public static readonly CommandId<NoParameter> SelectLeftItems = new(CommandType.SelectLeftItems);
        /// <summary>
        /// 選択しているアイテムより右にあるアイテムを選択する。
        /// </summary>
        public static readonly CommandId<NoParameter> SelectRightItemsOfSelectedItems = new(CommandType.SelectRightItemsOfSelectedItems);
        /// <summary>
        /// 選択しているアイテムより左にあるアイテムを選択する。
        /// </summary>
        public static readonly CommandId<NoParameter> SelectLeftItemsOfSelectedItems = new(CommandType.SelectLeftItemsOfSelectedItems);
        /// <summary>
        /// 指定した座標のレイヤーにある指定した時間より右にあるアイテムを選択する。
        /// </summary>
        public static readonly CommandId<Point> SelectRightItemsInLayer = new(CommandType.SelectRightItemsInLayer);
        /// <summary>
        /// 指定した座標のレイヤーにある指定した時間より左にあるアイテムを選択する。
        /// </summary>
        public static readonly CommandId<Point> SelectLeftItemsInLayer = new(CommandType.SelectLeftItemsInLayer);
        /// <summary>
        /// These four directional selection ids take no parameter. By contrast,
        /// SelectRightItemsInLayer and SelectLeftItemsInLayer above are typed on Point.
        /// </summary>
        public static readonly CommandId<NoParameter> SelectUpItem = new(CommandType.SelectUpItem);
        public static readonly CommandId<NoParameter> SelectDownItem = new(CommandType.SelectDownItem);
        public static readonly CommandId<NoParameter> SelectLeftItem = new(CommandType.SelectLeftItem);
        public static readonly CommandId<NoParameter> SelectRightItem = new(CommandType.SelectRightItem);
        #endregion

        #region グループ化

        /// <summary>
        /// Group, Ungroup and ToggleGroup set the pattern repeated by the Lock, Waveform, Clipping,
        /// Visibility and vertical-line ids: an explicit-on id, an explicit-off id and a toggle id,
        /// each with its own CommandType. A binding that must force one state uses the explicit id
        /// rather than the toggle.
        /// </summary>
        public static readonly CommandId<NoParameter> Group = new(CommandType.Group);
        public static readonly CommandId<NoParameter> Ungroup = new(CommandType.Ungroup);
        public static readonly CommandId<NoParameter> ToggleGroup = new(CommandType.ToggleGroup);
        #endregion

        #region タイムラインロック

        public static readonly CommandId<NoParameter> Lock = new(CommandType.Lock);
        public static readonly CommandId<NoParameter> Unlock = new(CommandType.Unlock);
        public static readonly CommandId<NoParameter> ToggleLock = new(CommandType.ToggleLock);
        #endregion

        #region 波形表示
        public static readonly CommandId<NoParameter> EnableWaveform = new(CommandType.EnableWaveform);
        public static readonly CommandId<NoParameter> DisableWaveform = new(CommandType.DisableWaveform);
        public static readonly CommandId<NoParameter> ToggleWaveform = new(CommandType.ToggleWaveform);
        #endregion

        #region アイテムをクリッピング
        /// <summary>
        /// Declared toggle-first, unlike the neighbouring triples. The order has no effect because
        /// none of the initializers depends on another.
        /// </summary>
        public static readonly CommandId<NoParameter> ToggleClipping = new(CommandType.ToggleClipping);
        public static readonly CommandId<NoParameter> EnableClipping = new(CommandType.EnableClipping);
        public static readonly CommandId<NoParameter> DisableClipping = new(CommandType.DisableClipping);
        #endregion

        #region アイテムを表示・非表示
        public static readonly CommandId<NoParameter> EnableVisibility = new(CommandType.EnableVisibility);
        public static readonly CommandId<NoParameter> DisableVisibility = new(CommandType.DisableVisibility);
        public static readonly CommandId<NoParameter> ToggleVisibility = new(CommandType.ToggleVisibility);
        #endregion

        #region 分割
        /// <summary>
        /// This region mixes parameter types. The CurrentPosition ids take nothing, while
        /// SplitCursorPosition and SplitCursorPositionItems are typed on Point, so callers must
        /// supply a coordinate for the Cursor variants.
        /// </summary>
        public static readonly CommandId<NoParameter> SplitCurrentPosition = new(CommandType.SplitCurrentPosition);
        public static readonly CommandId<Point> SplitCursorPosition = new(CommandType.SplitCursorPosition);
        public static readonly CommandId<Point> SplitCursorPositionItems = new(CommandType.SplitCursorPositionItems);
        public static readonly CommandId<NoParameter> SplitCurrentPositionItems = new(CommandType.SplitCurrentPositionItems);
        /// <summary>
        /// The CurrentPositionItems copy, cut, delete and select ids are separate parameterless
        /// commands, each with its own CommandType, distinct from the general Cut, Copy, Delete and
        /// SelectAll ids at the top of the class.
        /// </summary>
        public static readonly CommandId<NoParameter> CopyCurrentPositionItems = new(CommandType.CopyCurrentPositionItems);
        public static readonly CommandId<NoParameter> CutCurrentPositionItems = new(CommandType.CutCurrentPositionItems);
        public static readonly CommandId<NoParameter> DeleteCurrentPositionItems = new(CommandType.DeleteCurrentPositionItems);
        public static readonly CommandId<NoParameter> SelectCurrentPositionItems = new(CommandType.SelectCurrentPositionItems);
        #endregion

        #region キャラクタのみ適用
        /// <summary>
        /// All four of these ids are parameterless and differ only in CommandType.
        /// </summary>
        public static readonly CommandId<NoParameter> SetToDefaultItem = new(CommandType.SetToDefaultItem);
        public static readonly CommandId<NoParameter> SetToCharacterVoice = new(CommandType.SetToCharacterVoice);
        public static readonly CommandId<NoParameter> SetToCharacterJimaku = new(CommandType.SetToCharacterJimaku);
        public static readonly CommandId<NoParameter> SetToCharacterFace = new(CommandType.SetToCharacterFace);
        #endregion

        #region プロジェクト関連メニュー
        /// <summary>
        /// Undo and Redo sit with the project ids and, like every id here except OpenProject, take
        /// no argument.
        /// </summary>
        public static readonly CommandId<NoParameter> Undo = new(CommandType.Undo);
        public static readonly CommandId<NoParameter> Redo = new(CommandType.Redo);
        public static readonly CommandId<NoParameter> CreateProject = new(CommandType.CreateProject);
        /// <summary>
        /// OpenProjectCommandId accepts NoParameter, a single string or a string array. One
        /// identifier therefore covers the no-argument case as well as callers that already hold
        /// one string or several.
        /// </summary>
        public static readonly OpenProjectCommandId OpenProject = new();
        public static readonly CommandId<NoParameter> CloseProject = new(CommandType.CloseProject);
        public static readonly CommandId<NoParameter> SaveProject = new(CommandType.SaveProject);
        public static readonly CommandId<NoParameter> SaveProjectAs = new(CommandType.SaveProjectAs);
        public static readonly CommandId<NoParameter> OpenScenarioFile = new(CommandType.OpenScenarioFile);
        #endregion

        #region
        public static readonly CommandId<NoParameter> OutputExo = new(CommandType.OutputExo);
        #endregion

        #region レンダリング関連
        public static readonly CommandId<NoParameter> OutputVideo = new(CommandType.OutputVideo);
        #endregion

        #region プレビュー関連

        /// <summary>
        /// Most preview ids are parameterless. Seek, SeekWithoutSnap, SwitchControlPointVisibility,
        /// SaveThumbnail and SaveThumbnailToClipboard use records so they can also be typed for
        /// arguments.
        /// </summary>
        public static readonly CommandId<NoParameter> ReloadPlayer = new(CommandType.ReloadPlayer);

        public static readonly CommandId<NoParameter> PlayPause = new(CommandType.PlayPause);
        public static readonly CommandId<NoParameter> Stop = new(CommandType.Stop);
        /// <summary>
        /// SeekCommandId accepts an int, a double, a TimeSpan or a
        /// DragBehavior.DragCommandParameter. Unlike most records here it does not list
        /// NoParameter, so it is not typed for a bare invocation.
        /// </summary>
        public static readonly SeekCommandId Seek = new();
        /// <summary>
        /// Declared with exactly the same four parameter types as Seek but a different CommandType,
        /// so the two remain distinct commands. Nothing links their interface lists: a type added
        /// to one is not added to the other.
        /// </summary>
        public static readonly SeekWithoutSnapCommandId SeekWithoutSnap = new();
        /// <summary>
        /// Seeking by frame, to the start or end, by edit point and by second uses separate
        /// parameterless ids rather than arguments to Seek.
        /// </summary>
        public static readonly CommandId<NoParameter> SeekToNextFrame = new(CommandType.SeekToNextFrame);
        public static readonly CommandId<NoParameter> SeekToPreviousFrame = new(CommandType.SeekToPreviousFrame);
        public static readonly CommandId<NoParameter> SeekToStart = new(CommandType.SeekToStart);
        public static readonly CommandId<NoParameter> SeekToEnd = new(CommandType.SeekToEnd);
        public static readonly CommandId<NoParameter> SeekToNextEditPoint = new(CommandType.SeekToNextEditPoint);
        public static readonly CommandId<NoParameter> SeekToPrevEditPoint = new(CommandType.SeekToPrevEditPoint);
        public static readonly CommandId<NoParameter> SeekToNextSecond = new(CommandType.SeekToNextSecond);
        public static readonly CommandId<NoParameter> SeekToPreviousSecond = new(CommandType.SeekToPreviousSecond);
        /// <summary>
        /// Accepts NoParameter, a string or a ControlPointVisibility value, so it can be issued
        /// bare or with either kind of argument.
        /// </summary>
        public static readonly SwitchControlPointVisibilityCommandId SwitchControlPointVisibility = new();
        public static readonly CommandId<NoParameter> ToggleRepeat = new(CommandType.ToggleRepeat);
        /// <summary>
        /// The three playback-rate ids are parameterless. Reset, down and up are distinct
        /// CommandType values rather than one command that takes a rate.
        /// </summary>
        public static readonly CommandId<NoParameter> PlaybackRateReset = new(CommandType.PlaybackRateReset);
        public static readonly CommandId<NoParameter> PlaybackRateDown = new(CommandType.PlaybackRateDown);
        public static readonly CommandId<NoParameter> PlaybackRateUp = new(CommandType.PlaybackRateUp);
        /// <summary>
        /// The two thumbnail ids each accept NoParameter or a ThumbnailExtension. They share these
        /// parameter types but have separate records and CommandType values.
        /// </summary>
        public static readonly SaveThumbnailCommandId SaveThumbnail = new();
        public static readonly SaveThumbnailToClipboardCommandId SaveThumbnailToClipboard = new();

        #endregion

        #region 
        /// <summary>
        /// Every id in this unnamed region is parameterless and, apart from FitPreviewZoom, comes
        /// as an up/down or in/out pair of separate CommandType values.
        /// </summary>
        public static readonly CommandId<NoParameter> SizeUpToolBar = new(CommandType.SizeUpToolBar);
        public static readonly CommandId<NoParameter> SizeDownToolBar = new(CommandType.SizeDownToolBar);
        /// <summary>
        /// These are different ids from MoveUpLayer and MoveDownLayer further down, which are typed
        /// on int.
        /// </summary>
        public static readonly CommandId<NoParameter> MoveToHigherLayer = new(CommandType.MoveToHigherLayer);
        public static readonly CommandId<NoParameter> MoveToLowerLayer = new(CommandType.MoveToLowerLayer);
        public static readonly CommandId<NoParameter> ZoomInTimeline = new(CommandType.ZoomInTimeline);
        public static readonly CommandId<NoParameter> ZoomOutTimeline = new(CommandType.ZoomOutTimeline);
        public static readonly CommandId<NoParameter> ZoomInPreview = new(CommandType.ZoomInPreview);
        public static readonly CommandId<NoParameter> ZoomOutPreview = new(CommandType.ZoomOutPreview);
        public static readonly CommandId<NoParameter> FitPreviewZoom = new(CommandType.FitPreviewZoom);
        public static readonly CommandId<NoParameter> SizeUpLayer = new(CommandType.SizeUpLayer);
        public static readonly CommandId<NoParameter> SizeDownLayer = new(CommandType.SizeDownLayer);
        #endregion

        #region
        public static readonly CommandId<NoParameter> ChangeVoiceMode = new(CommandType.ChangeVoiceMode);
        #endregion

        #region レイヤーを編集

        /// <summary>
        /// Most layer-editing ids are CommandId&lt;int&gt;, so each invocation must carry an int.
        /// ResetAllLayerSettings, the two meter toggles and EnableAllLayers are the exceptions and
        /// take nothing.
        /// </summary>
        public static readonly CommandId<int> CutLayer = new(CommandType.CutLayer);
        public static readonly CommandId<int> CopyLayer = new(CommandType.CopyLayer);
        public static readonly CommandId<int> PasteLayer = new(CommandType.PasteLayer);
        public static readonly CommandId<int> SelectLayerItems = new(CommandType.SelectLayerItems);
        public static readonly CommandId<int> AddLayer = new(CommandType.AddLayer);
        public static readonly CommandId<int> DeleteLayer = new(CommandType.DeleteLayer);
        public static readonly CommandId<int> MoveUpLayer = new(CommandType.MoveUpLayer);
        public static readonly CommandId<int> MoveDownLayer = new(CommandType.MoveDownLayer);
        public static readonly CommandId<int> ToggleLayerVisibility = new(CommandType.ToggleLayerVisibility);
        public static readonly CommandId<NoParameter> ResetAllLayerSettings = new(CommandType.ResetAllLayerSettings);
        public static readonly CommandId<NoParameter> TogglePeakMeterVisibility = new(CommandType.TogglePeakMeterVisibility);
        public static readonly CommandId<NoParameter> ToggleLoudnessMeterVisibility = new(CommandType.ToggleLoudnessMeterVisibility);
        /// <summary>
        /// DisableOtherLayers takes an int while its counterpart EnableAllLayers takes none, so the
        /// pair is not symmetric in its parameter.
        /// </summary>
        public static readonly CommandId<int> DisableOtherLayers = new(CommandType.DisableOtherLayers);
        public static readonly CommandId<NoParameter> EnableAllLayers = new(CommandType.EnableAllLayers);
        #endregion

        #region キャラクタを編集
        /// <summary>
        /// Every character-editing id is parameterless. Previous and Next are separate ids rather
        /// than one command with a direction argument.
        /// </summary>
        public static readonly CommandId<NoParameter> ChangeCharacter = new(CommandType.ChangeCharacter);
        public static readonly CommandId<NoParameter> ChangePreviousCharacter = new(CommandType.ChangePreviousCharacter);
        public static readonly CommandId<NoParameter> ChangeNextCharacter = new(CommandType.ChangeNextCharacter);
        public static readonly CommandId<NoParameter> CreateNewCharacter = new(CommandType.CreateNewCharacter);
        public static readonly CommandId<NoParameter> CloneCurrentCharacter = new(CommandType.CloneCurrentCharacter);
        public static readonly CommandId<NoParameter> LoadCharacterFromProject = new(CommandType.LoadCharacterFromProject);
        public static readonly CommandId<NoParameter> ExportCharacters = new(CommandType.ExportCharacters);
        public static readonly CommandId<NoParameter> DeleteCharacter = new(CommandType.DeleteCharacter);
        #endregion

        #region
        /// <summary>
        /// This unnamed region holds ids with mixed parameter types. CreateAppShortcut takes a
        /// string, RegisterYMMPAssociation a bool and OpenToolWindow an OpenToolWindowCommandArgs,
        /// while OpenUri and OpenLayerSettingEditorWindow have records.
        /// </summary>
        public static readonly CommandId<NoParameter> CloseWindow = new(CommandType.CloseWindow);
        public static readonly CommandId<NoParameter> Exit = new(CommandType.Exit);
        public static readonly CommandId<string> CreateAppShortcut = new(CommandType.CreateAppShortcut);
        /// <summary>
        /// OpenUriCommandId accepts a string or a System.Uri and lists no NoParameter, so it is
        /// only typed for calls that carry one of those two.
        /// </summary>
        public static readonly OpenUriCommandId OpenUri = new();
        /// <summary>
        /// Typed on bool, so the caller supplies the value with each invocation. The toggle regions
        /// instead use separate on and off ids.
        /// </summary>
        public static readonly CommandId<bool> RegisterYMMPAssociation = new(CommandType.RegisterYMMPAssociation);
        public static readonly CommandId<NoParameter> OpenApplicationDirectory = new(CommandType.OpenApplicationDirectory);
        public static readonly CommandId<NoParameter> OpenUserDirectory = new(CommandType.OpenUserDirectory);
        public static readonly CommandId<NoParameter> OpenPluginDirectory = new(CommandType.OpenPluginDirectory);
        public static readonly CommandId<NoParameter> OpenTemporaryDirectory = new(CommandType.OpenTemporaryDirectory);
        /// <summary>
        /// The only id typed on OpenToolWindowCommandArgs. The window-specific Open ids that follow
        /// take nothing, apart from OpenLayerSettingEditorWindow.
        /// </summary>
        public static readonly CommandId<OpenToolWindowCommandArgs> OpenToolWindow = new(CommandType.OpenToolWindow);
        public static readonly CommandId<NoParameter> OpenCharacterEditorWindow = new(CommandType.OpenCharacterEditorWindow);
        public static readonly CommandId<NoParameter> OpenScenarioWindow = new(CommandType.OpenScenarioWindow);
        public static readonly CommandId<NoParameter> OpenResourceWindow = new(CommandType.OpenResourceWindow);
        public static readonly CommandId<NoParameter> OpenDictionaryWindow = new(CommandType.OpenDictionaryWindow);
        public static readonly CommandId<NoParameter> OpenVideoInfoEditorWindow = new(CommandType.OpenVideoInfoEditorWindow);
        public static readonly CommandId<NoParameter> OpenVerticalLineSettingsWindow = new(CommandType.OpenVerticalLineSettingsWindow);
        /// <summary>
        /// Accepts NoParameter or an int, so the caller may issue it bare or with an integer
        /// argument.
        /// </summary>
        public static readonly OpenLayerSettingEditorWindowCommandId OpenLayerSettingEditorWindow = new();
        public static readonly CommandId<NoParameter> OpenTemplateEditorWindow = new(CommandType.OpenTemplateEditorWindow);
        public static readonly CommandId<NoParameter> OpenAboutWindow = new(CommandType.OpenAboutWindow);
        public static readonly CommandId<NoParameter> OpenSettingWindow = new(CommandType.OpenSettingWindow);
        public static readonly CommandId<NoParameter> OpenFeedbackWindow = new(CommandType.OpenFeedbackWindow);
        public static readonly CommandId<NoParameter> OpenUpdaterWindow = new(CommandType.OpenUpdaterWindow);
        public static readonly CommandId<NoParameter> OpenSearchWindow = new(CommandType.OpenSearchWindow);
        public static readonly CommandId<NoParameter> OpenReplaceWindow = new(CommandType.OpenReplaceWindow);
        /// <summary>
        /// Repeats the enable, disable and toggle pattern with three separate CommandType values.
        /// </summary>
        public static readonly CommandId<NoParameter> EnableVerticalLine = new(CommandType.EnableVerticalLine);
        public static readonly CommandId<NoParameter> DisableVerticalLine = new(CommandType.DisableVerticalLine);
        public static readonly CommandId<NoParameter> ToggleVerticalLine = new(CommandType.ToggleVerticalLine);
        #endregion

        #region アイテムを追加
        /// <summary>
        /// AddTimelineSpace is parameterless. Every other add id in this region has its own record.
        /// </summary>
        public static readonly CommandId<NoParameter> AddTimelineSpace = new(CommandType.AddTimelineSpace);
        /// <summary>
        /// AddFileItemCommandId accepts an AddFileItemCommandParameter, a single string, an
        /// IEnumerable&lt;string&gt; or a FileItemGroup.GroupedFile, and has no NoParameter form.
        /// Its GroupedFile form shares that type with RemoveRecentFile below.
        /// </summary>
        public static readonly AddFileItemCommandId AddFileItem = new();
        /// <summary>
        /// The records from AddTextItem through AddSceneItem all accept exactly NoParameter or
        /// AddItemCommandParameter, the same pair Paste accepts. Each still has a distinct record
        /// type and CommandType.
        /// </summary>
        public static readonly AddTextItemCommandId AddTextItem = new();
        public static readonly AddVideoItemCommandId AddVideoItem = new();
        public static readonly AddAudioItemCommandId AddAudioItem = new();
        public static readonly AddImageItemCommandId AddImageItem = new();
        public static readonly AddShapeItemCommandId AddShapeItem = new();
        public static readonly AddEffectItemCommandId AddEffectItem = new();
        public static readonly AddTransitionItemCommandId AddTransitionItem = new();
        public static readonly AddFrameBufferItemCommandId AddFrameBufferItem = new();
        public static readonly AddGroupItemCommandId AddGroupItem = new();
        public static readonly AddSceneItemCommandId AddSceneItem = new();
        #endregion

        #region アイテムにテンプレートをインポート / エクスポート
        /// <summary>
        /// ImportTemplate is parameterless. The two export ids accept either nothing or a sequence
        /// of effect templates.
        /// </summary>
        public static readonly CommandId<NoParameter> ImportTemplate = new(CommandType.ImportTemplate);
        /// <summary>
        /// Typed for IEnumerable&lt;EffectTemplate&lt;IVideoEffect&gt;&gt;. Its counterpart below
        /// is declared for IAudioEffect templates instead, which is why both effect interfaces from
        /// Plugin.Effects are imported.
        /// </summary>
        public static readonly ExportVideoEffectTemplateCommandId ExportVideoEffectTemplate = new();
        public static readonly ExportAudioEffectTemplateCommandId ExportAudioEffectTemplate = new();
        #endregion

        #region 履歴
        /// <summary>
        /// The two history ids take different types: RemoveRecentFile takes a
        /// FileItemGroup.GroupedFile and RemoveRecentProject takes a RecentFile.
        /// </summary>
        public static readonly CommandId<FileItemGroup.GroupedFile> RemoveRecentFile = new(CommandType.RemoveRecentFile);
        public static readonly CommandId<RecentFile> RemoveRecentProject = new(CommandType.RemoveRecentProject);
        #endregion
        #region TTS
        public static readonly CommandId<NoParameter> SeparateVoiceTextToTextItem = new(CommandType.SeparateVoiceTextToTextItem);
        public static readonly CommandId<NoParameter> CreateFaceItemFromVoiceItem = new(CommandType.CreateFaceItemFromVoiceItem);
        public static readonly CommandId<NoParameter> MonotonizeSelectedAquesTalkVoice = new(CommandType.MonotonizeSelectedAquesTalkVoice);
        #endregion

        #region 字幕ファイル
        /// <summary>
        /// Both subtitle-import records accept NoParameter or a string and differ only in
        /// CommandType.
        /// </summary>
        public static readonly ImportSubtitleFileCommandId ImportSubtitleFile = new();
        public static readonly ImportSubtitleFileAsVoiceItemCommandId ImportSubtitleFileAsVoiceItem = new();
        #endregion

        #region キーフレーム
        /// <summary>
        /// AddKeyFrame and RemoveKeyFrame take a Point, while the AtCurrentFrame and
        /// AtCursorPosition variants take nothing.
        /// </summary>
        public static readonly CommandId<Point> AddKeyFrame = new(CommandType.AddKeyFrame);
        public static readonly CommandId<Point> RemoveKeyFrame = new(CommandType.RemoveKeyFrame);
        public static readonly CommandId<NoParameter> AddKeyFrameAtCurrentFrame = new(CommandType.AddKeyFrameAtCurrentFrame);
        public static readonly CommandId<NoParameter> RemoveKeyFrameAtCurrentFrame = new(CommandType.RemoveKeyFrameAtCurrentFrame);
        public static readonly CommandId<NoParameter> AddKeyFrameAtCursorPosition = new(CommandType.AddKeyFrameAtCursorPosition);
        public static readonly CommandId<NoParameter> RemoveKeyFrameAtCursorPosition = new(CommandType.RemoveKeyFrameAtCursorPosition);
        public static readonly CommandId<NoParameter> DistributeKeyFramesEvenly = new(CommandType.DistributeKeyFramesEvenly);
        /// <summary>
        /// SplitAtKeyFrame and AddSymmetricKeyFrames each accept NoParameter or a Point, so they
        /// cover both parameter shapes used elsewhere in this region.
        /// </summary>
        public static readonly SplitAtKeyFrameCommandId SplitAtKeyFrame = new();
        public static readonly CommandId<NoParameter> SplitAtAllKeyFrames = new(CommandType.SplitAtAllKeyFrames);
        public static readonly AddSymmetricKeyFramesCommandId AddSymmetricKeyFrames = new();
        public static readonly CommandId<NoParameter> RemoveAllKeyFrames = new(CommandType.RemoveAllKeyFrames);
        #endregion

        #region ウィンドウ状態
        /// <summary>
        /// Typed on AreaLayoutPresets. The preset ids at the end of the class use
        /// DockingLayoutPreset, a different type.
        /// </summary>
        public static readonly CommandId<AreaLayoutPresets> LoadAreaLayoutPreset = new(CommandType.LoadAreaLayoutPreset);
        public static readonly CommandId<NoParameter> ResetAllWindowStates = new(CommandType.ResetAllWindowStates);
        public static readonly CommandId<NoParameter> ResetUIScale = new(CommandType.ResetUIScale);
        public static readonly CommandId<NoParameter> ResetLayout = new(CommandType.ResetLayout);
        #endregion

        #region ターゲット移動
        public static readonly CommandId<NoParameter> FocusToDefaultPropertyEditor = new(CommandType.FocusToDefaultPropertyEditor);
        #endregion

        #region テンプレートメニューを表示
        /// <summary>
        /// Each template menu has its own parameterless id rather than one id taking a menu kind.
        /// OpenTemplateMenu is separate from the type-specific ones.
        /// </summary>
        public static readonly CommandId<NoParameter> OpenTemplateMenu = new(CommandType.OpenTemplateMenu);
        public static readonly CommandId<NoParameter> OpenVoiceTemplateMenu = new(CommandType.OpenVoiceTemplateMenu);
        public static readonly CommandId<NoParameter> OpenTextTemplateMenu = new(CommandType.OpenTextTemplateMenu);
        public static readonly CommandId<NoParameter> OpenVideoTemplateMenu = new(CommandType.OpenVideoTemplateMenu);
        public static readonly CommandId<NoParameter> OpenAudioTemplateMenu = new(CommandType.OpenAudioTemplateMenu);
        public static readonly CommandId<NoParameter> OpenImageTemplateMenu = new(CommandType.OpenImageTemplateMenu);
        public static readonly CommandId<NoParameter> OpenShapeTemplateMenu = new(CommandType.OpenShapeTemplateMenu);
        public static readonly CommandId<NoParameter> OpenEffectTemplateMenu = new(CommandType.OpenEffectTemplateMenu);
        public static readonly CommandId<NoParameter> OpenFrameBufferTemplateMenu = new(CommandType.OpenFrameBufferTemplateMenu);
        public static readonly CommandId<NoParameter> OpenGroupTemplateMenu = new(CommandType.OpenGroupTemplateMenu);
        public static readonly CommandId<NoParameter> OpenTachieTemplateMenu = new(CommandType.OpenTachieTemplateMenu);
        public static readonly CommandId<NoParameter> OpenFaceTemplateMenu = new(CommandType.OpenFaceTemplateMenu);
        #endregion

        #region
        /// <summary>
        /// ScrollToFrameCommandId accepts a TimeSpan or an int and has no NoParameter form.
        /// </summary>
        public static readonly ScrollToFrameCommandId ScrollToFrame = new();
        #endregion

        /// <summary>
        /// Declared outside any region; its placement has no effect on behaviour.
        /// </summary>
        public static readonly CommandId<NoParameter> CreateNewWindow = new(CommandType.CreateNewWindow);

        #region シーン関連
        /// <summary>
        /// CreateNewScene accepts nothing or a LayoutDocumentPane. Delete, Rename,
        /// OpenScenePreviewWindow and SaveSceneAsTemplate accept nothing or a Guid, and moving or
        /// selecting scenes is parameterless.
        /// </summary>
        public static readonly CreateNewSceneCommandId CreateNewScene = new();
        public static readonly DeleteSceneCommandId DeleteScene = new();
        public static readonly RenameSceneCommandId RenameScene = new();
        public static readonly CommandId<NoParameter> MoveSceneLeft = new(CommandType.MoveSceneLeft);
        public static readonly CommandId<NoParameter> MoveSceneRight = new(CommandType.MoveSceneRight);
        public static readonly CommandId<NoParameter> SelectNextScene = new(CommandType.SelectNextScene);
        public static readonly CommandId<NoParameter> SelectPreviousScene = new(CommandType.SelectPreviousScene);
        public static readonly OpenScenePreviewWindowCommandId OpenScenePreviewWindow = new();
        public static readonly SaveSceneAsTemplateCommandId SaveSceneAsTemplate = new();
        #endregion

        #region ログファイル関連
        public static readonly CommandId<NoParameter> ExportLogFile = new(CommandType.ExportLogFile);
        #endregion

        #region プリセット関連
        /// <summary>
        /// SaveLayoutPreset takes nothing, while the load, delete and rename ids each take a
        /// DockingLayoutPreset.
        /// </summary>
        public static readonly CommandId<NoParameter> SaveLayoutPreset = new(CommandType.SaveLayoutPreset);
        public static readonly CommandId<DockingLayoutPreset> LoadLayoutPreset = new(CommandType.LoadLayoutPreset);
        public static readonly CommandId<DockingLayoutPreset> DeleteLayoutPreset = new(CommandType.DeleteLayoutPreset);
        public static readonly CommandId<DockingLayoutPreset> RenameLayoutPreset = new(CommandType.RenameLayoutPreset);
        #endregion
        /// <summary>
        /// Each record passes its CommandType to the MultiParameterCommandId base constructor
        /// through an empty primary constructor. Every instance of a given record therefore carries
        /// the same command type, and the matching field simply holds one instance. C# records can
        /// only inherit from records, so MultiParameterCommandId is itself a record. Sealing fixes
        /// each interface list, so adding a parameter type means adding an interface here.
        /// </summary>
        public sealed record PasteCommandId() : MultiParameterCommandId(CommandType.Paste), ICommandId<NoParameter>, ICommandId<AddItemCommandParameter>;
        /// <summary>
        /// These two interfaces, NoParameter and int, are what let the DeleteTimelineSpace field be
        /// used both without an argument and with an integer.
        /// </summary>
        public sealed record DeleteTimelineSpaceCommandId() : MultiParameterCommandId(CommandType.DeleteTimelineSpace), ICommandId<NoParameter>, ICommandId<int>;
        public sealed record OpenProjectCommandId() : MultiParameterCommandId(CommandType.OpenProject), ICommandId<NoParameter>, ICommandId<string>, ICommandId<string[]>;
        /// <summary>
        /// Implementing ICommandId&lt;T&gt; for several T values lets the one Seek id convert
        /// implicitly to ICommandId&lt;int&gt;, ICommandId&lt;double&gt;,
        /// ICommandId&lt;TimeSpan&gt; or ICommandId&lt;DragBehavior.DragCommandParameter&gt;. For
        /// example, a variable of type ICommandId&lt;TimeSpan&gt; can be assigned Commands.Seek
        /// directly.
        /// </summary>
        public sealed record SeekCommandId() : MultiParameterCommandId(CommandType.Seek), ICommandId<int>, ICommandId<double>, ICommandId<TimeSpan>, ICommandId<DragBehavior.DragCommandParameter>;
        /// <summary>
        /// Duplicates the interface list of SeekCommandId above; the two lists are maintained
        /// separately.
        /// </summary>
        public sealed record SeekWithoutSnapCommandId() : MultiParameterCommandId(CommandType.SeekWithoutSnap), ICommandId<int>, ICommandId<double>, ICommandId<TimeSpan>, ICommandId<DragBehavior.DragCommandParameter>;
        public sealed record SwitchControlPointVisibilityCommandId() : MultiParameterCommandId(CommandType.SwitchControlPointVisibility), ICommandId<NoParameter>, ICommandId<string>, ICommandId<ControlPointVisibility>;
        /// <summary>
        /// These two thumbnail records have identical interface lists and differ only in
        /// CommandType.
        /// </summary>
        public sealed record SaveThumbnailCommandId() : MultiParameterCommandId(CommandType.SaveThumbnail), ICommandId<NoParameter>, ICommandId<ThumbnailExtension>;
        public sealed record SaveThumbnailToClipboardCommandId() : MultiParameterCommandId(CommandType.SaveThumbnailToClipboard), ICommandId<NoParameter>, ICommandId<ThumbnailExtension>;
        public sealed record OpenUriCommandId() : MultiParameterCommandId(CommandType.OpenUri), ICommandId<string>, ICommandId<Uri>;
        public sealed record OpenLayerSettingEditorWindowCommandId() : MultiParameterCommandId(CommandType.OpenLayerSettingEditorWindow), ICommandId<NoParameter>, ICommandId<int>;
        /// <summary>
        /// One of three records with four accepted types, and none of the four is NoParameter.
        /// </summary>
        public sealed record AddFileItemCommandId() : MultiParameterCommandId(CommandType.AddFileItem), ICommandId<AddFileItemCommandParameter>, ICommandId<string>, ICommandId<IEnumerable<string>>, ICommandId<FileItemGroup.GroupedFile>;
        public sealed record AddTextItemCommandId() : MultiParameterCommandId(CommandType.AddTextItem), ICommandId<NoParameter>, ICommandId<AddItemCommandParameter>;
        public sealed record AddVideoItemCommandId() : MultiParameterCommandId(CommandType.AddVideoItem), ICommandId<NoParameter>, ICommandId<AddItemCommandParameter>;
        public sealed record AddAudioItemCommandId() : MultiParameterCommandId(CommandType.AddAudioItem), ICommandId<NoParameter>, ICommandId<AddItemCommandParameter>;
        public sealed record AddImageItemCommandId() : MultiParameterCommandId(CommandType.AddImageItem), ICommandId<NoParameter>, ICommandId<AddItemCommandParameter>;
        public sealed record AddShapeItemCommandId() : MultiParameterCommandId(CommandType.AddShapeItem), ICommandId<NoParameter>, ICommandId<AddItemCommandParameter>;
        public sealed record AddEffectItemCommandId() : MultiParameterCommandId(CommandType.AddEffectItem), ICommandId<NoParameter>, ICommandId<AddItemCommandParameter>;
        public sealed record AddTransitionItemCommandId() : MultiParameterCommandId(CommandType.AddTransitionItem), ICommandId<NoParameter>, ICommandId<AddItemCommandParameter>;
        public sealed record AddFrameBufferItemCommandId() : MultiParameterCommandId(CommandType.AddFrameBufferItem), ICommandId<NoParameter>, ICommandId<AddItemCommandParameter>;
        public sealed record AddGroupItemCommandId() : MultiParameterCommandId(CommandType.AddGroupItem), ICommandId<NoParameter>, ICommandId<AddItemCommandParameter>;
        public sealed record AddSceneItemCommandId() : MultiParameterCommandId(CommandType.AddSceneItem), ICommandId<NoParameter>, ICommandId<AddItemCommandParameter>;
        /// <summary>
        /// The accepted sequence type nests three levels, IEnumerable of EffectTemplate of
        /// IVideoEffect. The audio record below has the same shape over IAudioEffect.
        /// </summary>
        public sealed record ExportVideoEffectTemplateCommandId() : MultiParameterCommandId(CommandType.ExportVideoEffectTemplate), ICommandId<NoParameter>, ICommandId<IEnumerable<EffectTemplate<IVideoEffect>>>;
        public sealed record ExportAudioEffectTemplateCommandId() : MultiParameterCommandId(CommandType.ExportAudioEffectTemplate), ICommandId<NoParameter>, ICommandId<IEnumerable<EffectTemplate<IAudioEffect>>>;
        public sealed record ImportSubtitleFileCommandId() : MultiParameterCommandId(CommandType.ImportSubtitleFile), ICommandId<NoParameter>, ICommandId<string>;
        public sealed record ImportSubtitleFileAsVoiceItemCommandId() : MultiParameterCommandId(CommandType.ImportSubtitleFileAsVoiceItem), ICommandId<NoParameter>, ICommandId<string>;
        public sealed record SplitAtKeyFrameCommandId() : MultiParameterCommandId(CommandType.SplitAtKeyFrame), ICommandId<NoParameter>, ICommandId<Point>;
        public sealed record AddSymmetricKeyFramesCommandId() : MultiParameterCommandId(CommandType.AddSymmetricKeyFrames), ICommandId<NoParameter>, ICommandId<Point>;
        /// <summary>
        /// Lists TimeSpan before int, the reverse of the seek records. Interface order has no
        /// effect on which types are accepted.
        /// </summary>
        public sealed record ScrollToFrameCommandId() : MultiParameterCommandId(CommandType.ScrollToFrame), ICommandId<TimeSpan>, ICommandId<int>;
        /// <summary>
        /// The only record here that uses a type from AvalonDock.Layout, LayoutDocumentPane.
        /// </summary>
        public sealed record CreateNewSceneCommandId() : MultiParameterCommandId(CommandType.CreateNewScene), ICommandId<NoParameter>, ICommandId<LayoutDocumentPane>;
        /// <summary>
        /// From here to the end, the scene records share the NoParameter-or-Guid pair and differ
        /// only in CommandType.
        /// </summary>
        public sealed record DeleteSceneCommandId() : MultiParameterCommandId(CommandType.DeleteScene), ICommandId<NoParameter>, ICommandId<Guid>;
        public sealed record RenameSceneCommandId() : MultiParameterCommandId(CommandType.RenameScene), ICommandId<NoParameter>, ICommandId<Guid>;
        public sealed record OpenScenePreviewWindowCommandId() : MultiParameterCommandId(CommandType.OpenScenePreviewWindow), ICommandId<NoParameter>, ICommandId<Guid>;
        public sealed record SaveSceneAsTemplateCommandId() : MultiParameterCommandId(CommandType.SaveSceneAsTemplate), ICommandId<NoParameter>, ICommandId<Guid>;
    }
}
