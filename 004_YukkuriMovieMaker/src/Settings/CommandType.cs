/*
 * Defines CommandType, an int-backed enumeration with no explicit values, so each member's number
 * is simply its position counted from 0. Most members carry a DataAnnotations Display attribute.
 * Its Name and Description name properties of Texts through nameof, and ResourceType makes
 * DisplayAttribute.GetName and GetDescription return the strings those properties yield. A few
 * members carry literal text or no text at all. AutoGenerateField = false makes
 * GetAutoGenerateField return false, so code that builds lists from that flag can leave those
 * members out.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Settings;

/// <summary>
/// No underlying type is given, so the members are int values. No member has an explicit value, so
/// they run 0, 1, 2 and on in declaration order. Moving any line changes the numbers of everything
/// below it.
/// </summary>
public enum CommandType
{
    /// <summary>
    /// None comes first, so it is 0, which is also default(CommandType). An uninitialised field, a
    /// zero cast with (CommandType)0, or a value that was never set all read back as None.
    /// </summary>
    [Display(Name = nameof(Texts.CommandTypeNoneName), Description = nameof(Texts.CommandTypeNoneDesc), ResourceType = typeof(Texts))]
    None,
    /// <summary>
    /// Each number follows position: Cut is 1, Copy 2, Paste 3, Delete 4 and Clone 5. Inserting a
    /// member above Cut would make Cut 2. Any value kept or compared as a number rather than a name
    /// would then mean a different member. Appending at the end leaves every existing number
    /// unchanged.
    /// </summary>
    [Display(Name = nameof(Texts.CommandTypeCutName), Description = nameof(Texts.CommandTypeCutDesc), ResourceType = typeof(Texts))]
    Cut,
    [Display(Name = nameof(Texts.CommandTypeCopyName), Description = nameof(Texts.CommandTypeCopyDesc), ResourceType = typeof(Texts))]
    Copy,
    [Display(Name = nameof(Texts.CommandTypePasteName), Description = nameof(Texts.CommandTypePasteDesc), ResourceType = typeof(Texts))]
    Paste,
    [Display(Name = nameof(Texts.CommandTypeDeleteName), Description = nameof(Texts.CommandTypeDeleteDesc), ResourceType = typeof(Texts))]
    Delete,
    [Display(Name = nameof(Texts.CommandTypeCloneName), Description = nameof(Texts.CommandTypeCloneDesc), ResourceType = typeof(Texts))]
    Clone,
    /// <summary>
    /// DeleteAndMoveAll is 6 and DeleteAndMoveLayer 7. The Name and Desc keys follow the
    /// CommandType, member, Name/Desc pattern, but the attribute does not enforce it. It only needs
    /// a Texts property with exactly the name nameof produces.
    /// </summary>
    [Display(Name = nameof(Texts.CommandTypeDeleteAndMoveAllName), Description = nameof(Texts.CommandTypeDeleteAndMoveAllDesc), ResourceType = typeof(Texts))]
    DeleteAndMoveAll,
    [Display(Name = nameof(Texts.CommandTypeDeleteAndMoveLayerName), Description = nameof(Texts.CommandTypeDeleteAndMoveLayerDesc), ResourceType = typeof(Texts))]
    DeleteAndMoveLayer,
    /// <summary>
    /// DeleteItemSpace (8) is the first member marked AutoGenerateField = false. GetName and
    /// GetDescription still resolve through Texts, so hiding a member from generated lists does not
    /// take its localized text away.
    /// </summary>
    [Display(Name = nameof(Texts.CommandTypeDeleteItemSpaceName), Description = nameof(Texts.CommandTypeDeleteItemSpaceDesc), AutoGenerateField = false, ResourceType = typeof(Texts))]
    DeleteItemSpace,
    /// <summary>
    /// DeleteTimelineSpace (9) and the members after it carry no AutoGenerateField setting.
    /// DisplayAttribute then reports no value rather than false, so such a member is not hidden.
    /// </summary>
    [Display(Name = nameof(Texts.CommandTypeDeleteTimelineSpaceName), Description = nameof(Texts.CommandTypeDeleteTimelineSpaceDesc), ResourceType = typeof(Texts))]
    DeleteTimelineSpace,
    [Display(Name = nameof(Texts.CommandTypeDeleteAllLayerSpacesName), Description = nameof(Texts.CommandTypeDeleteAllLayerSpacesName), AutoGenerateField = false, ResourceType = typeof(Texts))]
    DeleteAllLayerSpaces,
    [Display(Name = nameof(Texts.CommandTypeDeleteAllTimelineSpacesName), Description = nameof(Texts.CommandTypeDeleteAllTimelineSpacesName), ResourceType = typeof(Texts))]
    DeleteAllTimelineSpaces,
    [Display(Name = nameof(Texts.CommandTypeDeleteIsolatedRangesName), Description = nameof(Texts.CommandTypeDeleteIsolatedRangesName), ResourceType = typeof(Texts))]
    DeleteIsolatedRanges,
    /// <summary>
    /// ChangeItemLength is 13. To add a visible member with localized text, two Texts properties
    /// and a Display attribute naming both are needed. Without the Texts properties, the nameof
    /// expressions here will not compile.
    /// </summary>
    [Display(Name = nameof(Texts.CommandTypeChangeItemLengthName), Description = nameof(Texts.CommandTypeChangeItemLengthDesc), ResourceType = typeof(Texts))]
    ChangeItemLength,
    /// <summary>
    /// The eleven Align members run from AlignItemsLeft (14) to AlignTailToBelowItem (24). Each has
    /// its own Name and Desc key pair, and none is hidden.
    /// </summary>
    [Display(Name = nameof(Texts.CommandTypeAlignItemsLeftName), Description = nameof(Texts.CommandTypeAlignItemsLeftDesc), ResourceType = typeof(Texts))]
    AlignItemsLeft,
    [Display(Name = nameof(Texts.CommandTypeAlignItemsRightName), Description = nameof(Texts.CommandTypeAlignItemsRightDesc), ResourceType = typeof(Texts))]
    AlignItemsRight,
    [Display(Name = nameof(Texts.CommandTypeAlignItemsCenterName), Description = nameof(Texts.CommandTypeAlignItemsCenterDesc), ResourceType = typeof(Texts))]
    AlignItemsCenter,
    [Display(Name = nameof(Texts.CommandTypeAlignItemsHorizontalName), Description = nameof(Texts.CommandTypeAlignItemsHorizontalDesc), ResourceType = typeof(Texts))]
    AlignItemsHorizontal,
    [Display(Name = nameof(Texts.CommandTypeAlignItemsVerticalName), Description = nameof(Texts.CommandTypeAlignItemsVerticalDesc), ResourceType = typeof(Texts))]
    AlignItemsVertical,
    [Display(Name = nameof(Texts.CommandTypeAlignPositionAndLengthToAboveItemName), Description = nameof(Texts.CommandTypeAlignPositionAndLengthToAboveItemDesc), ResourceType = typeof(Texts))]
    AlignPositionAndLengthToAboveItem,
    [Display(Name = nameof(Texts.CommandTypeAlignPositionAndLengthToBelowItemName), Description = nameof(Texts.CommandTypeAlignPositionAndLengthToBelowItemDesc), ResourceType = typeof(Texts))]
    AlignPositionAndLengthToBelowItem,
    [Display(Name = nameof(Texts.CommandTypeAlignHeadToAboveItemName), Description = nameof(Texts.CommandTypeAlignHeadToAboveItemDesc), ResourceType = typeof(Texts))]
    AlignHeadToAboveItem,
    [Display(Name = nameof(Texts.CommandTypeAlignTailToAboveItemName), Description = nameof(Texts.CommandTypeAlignTailToAboveItemDesc), ResourceType = typeof(Texts))]
    AlignTailToAboveItem,
    [Display(Name = nameof(Texts.CommandTypeAlignHeadToBelowItemName), Description = nameof(Texts.CommandTypeAlignHeadToBelowItemDesc), ResourceType = typeof(Texts))]
    AlignHeadToBelowItem,
    [Display(Name = nameof(Texts.CommandTypeAlignTailToBelowItemName), Description = nameof(Texts.CommandTypeAlignTailToBelowItemDesc), ResourceType = typeof(Texts))]
    AlignTailToBelowItem,
    /// <summary>
    /// The four Move…Frame/Layer members are 25 to 28, and the two Move…Second members are 29 and
    /// 30. Their keys repeat the member name in full, so a search for the member name also finds
    /// its resource keys.
    /// </summary>
    [Display(Name = nameof(Texts.CommandTypeMoveSelectedItemsToLeftFrameName), Description = nameof(Texts.CommandTypeMoveSelectedItemsToLeftFrameDesc), ResourceType = typeof(Texts))]
    MoveSelectedItemsToLeftFrame,
    [Display(Name = nameof(Texts.CommandTypeMoveSelectedItemsToRightFrameName), Description = nameof(Texts.CommandTypeMoveSelectedItemsToRightFrameDesc), ResourceType = typeof(Texts))]
    MoveSelectedItemsToRightFrame,
    [Display(Name = nameof(Texts.CommandTypeMoveSelectedItemsToUpLayerName), Description = nameof(Texts.CommandTypeMoveSelectedItemsToUpLayerDesc), ResourceType = typeof(Texts))]
    MoveSelectedItemsToUpLayer,
    [Display(Name = nameof(Texts.CommandTypeMoveSelectedItemsToDownLayerName), Description = nameof(Texts.CommandTypeMoveSelectedItemsToDownLayerDesc), ResourceType = typeof(Texts))]
    MoveSelectedItemsToDownLayer,
    [Display(Name = nameof(Texts.CommandTypeMoveSelectedItemsToPreviousSecondName), Description = nameof(Texts.CommandTypeMoveSelectedItemsToPreviousSecondDesc), ResourceType = typeof(Texts))]
    MoveSelectedItemsToPreviousSecond,
    [Display(Name = nameof(Texts.CommandTypeMoveSelectedItemsToNextSecondName), Description = nameof(Texts.CommandTypeMoveSelectedItemsToNextSecondDesc), ResourceType = typeof(Texts))]
    MoveSelectedItemsToNextSecond,
    /// <summary>
    /// SelectAll is 31, SelectRightItems 32 and SelectLeftItems 33.
    /// </summary>
    [Display(Name = nameof(Texts.CommandTypeSelectAllName), Description = nameof(Texts.CommandTypeSelectAllDesc), ResourceType = typeof(Texts))]
    SelectAll,
    [Display(Name = nameof(Texts.CommandTypeSelectRightItemsName), Description = nameof(Texts.CommandTypeSelectRightItemsDesc), ResourceType = typeof(Texts))]
    SelectRightItems,
    [Display(Name = nameof(Texts.CommandTypeSelectLeftItemsName), Description = nameof(Texts.CommandTypeSelectLeftItemsDesc), ResourceType = typeof(Texts))]
    SelectLeftItems,
    /// <summary>
    /// SelectItem (34) gives no ResourceType, so Name is taken literally: GetName returns the text
    /// "SelectItem", which is just the identifier produced by nameof. GetDescription returns null
    /// because no Description is set. The member is also hidden.
    /// </summary>
    [Display(Name = nameof(SelectItem), AutoGenerateField = false)]
    SelectItem,
    /// <summary>
    /// SelectRightItemsOfSelectedItems is 35 and SelectLeftItemsOfSelectedItems 36. The four
    /// single-direction Select members after them are 37 to 40.
    /// </summary>
    [Display(Name = nameof(Texts.CommandTypeSelectRightItemsOfSelectedItemsName), Description = nameof(Texts.CommandTypeSelectRightItemsOfSelectedItemsDesc), ResourceType = typeof(Texts))]
    SelectRightItemsOfSelectedItems,
    [Display(Name = nameof(Texts.CommandTypeSelectLeftItemsOfSelectedItemsName), Description = nameof(Texts.CommandTypeSelectLeftItemsOfSelectedItemsDesc), ResourceType = typeof(Texts))]
    SelectLeftItemsOfSelectedItems,
    [Display(Name = nameof(Texts.CommandTypeSelectUpItemName), Description = nameof(Texts.CommandTypeSelectUpItemDesc), ResourceType = typeof(Texts))]
    SelectUpItem,
    [Display(Name = nameof(Texts.CommandTypeSelectDownItemName), Description = nameof(Texts.CommandTypeSelectDownItemDesc), ResourceType = typeof(Texts))]
    SelectDownItem,
    [Display(Name = nameof(Texts.CommandTypeSelectLeftItemName), Description = nameof(Texts.CommandTypeSelectLeftItemDesc), ResourceType = typeof(Texts))]
    SelectLeftItem,
    [Display(Name = nameof(Texts.CommandTypeSelectRightItemName), Description = nameof(Texts.CommandTypeSelectRightItemDesc), ResourceType = typeof(Texts))]
    SelectRightItem,
    /// <summary>
    /// Group (41), Ungroup (42) and ToggleGroup (43) are a three-member set. The same three-member
    /// shape of on, off and toggle names repeats for Lock (44–46), Waveform (47–49), Clipping
    /// (50–52), Visibility (53–55) and VerticalLine (152–154). Each set sits as three adjacent
    /// members.
    /// </summary>
    [Display(Name = nameof(Texts.CommandTypeGroupName), Description = nameof(Texts.CommandTypeGroupDesc), ResourceType = typeof(Texts))]
    Group,
    [Display(Name = nameof(Texts.CommandTypeUngroupName), Description = nameof(Texts.CommandTypeUngroupDesc), ResourceType = typeof(Texts))]
    Ungroup,
    [Display(Name = nameof(Texts.CommandTypeToggleGroupName), Description = nameof(Texts.CommandTypeToggleGroupDesc), ResourceType = typeof(Texts))]
    ToggleGroup,
    [Display(Name = nameof(Texts.CommandTypeLockName), Description = nameof(Texts.CommandTypeLockDesc), ResourceType = typeof(Texts))]
    Lock,
    [Display(Name = nameof(Texts.CommandTypeUnlockName), Description = nameof(Texts.CommandTypeUnlockDesc), ResourceType = typeof(Texts))]
    Unlock,
    [Display(Name = nameof(Texts.CommandTypeToggleLockName), Description = nameof(Texts.CommandTypeToggleLockDesc), ResourceType = typeof(Texts))]
    ToggleLock,
    [Display(Name = nameof(Texts.CommandTypeEnableWaveformName), Description = nameof(Texts.CommandTypeEnableWaveformDesc), ResourceType = typeof(Texts))]
    EnableWaveform,
    [Display(Name = nameof(Texts.CommandTypeDisableWaveformName), Description = nameof(Texts.CommandTypeDisableWaveformDesc), ResourceType = typeof(Texts))]
    DisableWaveform,
    [Display(Name = nameof(Texts.CommandTypeToggleWaveformName), Description = nameof(Texts.CommandTypeToggleWaveformDesc), ResourceType = typeof(Texts))]
    ToggleWaveform,
    /// <summary>
    /// Clipping lists the Toggle member first, so ToggleClipping is 50, EnableClipping 51 and
    /// DisableClipping 52, unlike the Enable-first order of the nearby sets. Reordering them to
    /// match would swap their numbers.
    /// </summary>
    [Display(Name = nameof(Texts.CommandTypeToggleClippingName), Description = nameof(Texts.CommandTypeToggleClippingDesc), ResourceType = typeof(Texts))]
    ToggleClipping,
    [Display(Name = nameof(Texts.CommandTypeEnableClippingName), Description = nameof(Texts.CommandTypeEnableClippingDesc), ResourceType = typeof(Texts))]
    EnableClipping,
    [Display(Name = nameof(Texts.CommandTypeDisableClippingName), Description = nameof(Texts.CommandTypeDisableClippingDesc), ResourceType = typeof(Texts))]
    DisableClipping,
    [Display(Name = nameof(Texts.CommandTypeEnableVisibilityName), Description = nameof(Texts.CommandTypeEnableVisibilityDesc), ResourceType = typeof(Texts))]
    EnableVisibility,
    [Display(Name = nameof(Texts.CommandTypeDisableVisibilityName), Description = nameof(Texts.CommandTypeDisableVisibilityDesc), ResourceType = typeof(Texts))]
    DisableVisibility,
    [Display(Name = nameof(Texts.CommandTypeToggleVisibilityName), Description = nameof(Texts.CommandTypeToggleVisibilityDesc), ResourceType = typeof(Texts))]
    ToggleVisibility,
    /// <summary>
    /// SplitCurrentPosition is 56 and is visible. SplitCursorPosition (57) right below it is
    /// hidden. Hiding is set member by member, so neighbours with similar names do not share it.
    /// </summary>
    [Display(Name = nameof(Texts.CommandTypeSplitCurrentPositionName), Description = nameof(Texts.CommandTypeSplitCurrentPositionDesc), ResourceType = typeof(Texts))]
    SplitCurrentPosition,
    [Display(Name = nameof(Texts.CommandTypeSplitCursorPositionName), Description = nameof(Texts.CommandTypeSplitCursorPositionDesc), AutoGenerateField = false, ResourceType = typeof(Texts))]
    SplitCursorPosition,
    /// <summary>
    /// SplitCursorPositionItems (58) through SelectCurrentPositionItems (63) are six visible
    /// members. Each points at a Texts property for both Name and Description.
    /// </summary>
    [Display(Name = nameof(Texts.CommandTypeSplitCursorPositionItemsName), Description = nameof(Texts.CommandTypeSplitCursorPositionItemsName), ResourceType = typeof(Texts))]
    SplitCursorPositionItems,
    [Display(Name = nameof(Texts.CommandTypeSplitCurrentPositionItemsName), Description = nameof(Texts.CommandTypeSplitCurrentPositionItemsName), ResourceType = typeof(Texts))]
    SplitCurrentPositionItems,
    [Display(Name = nameof(Texts.CommandTypeCopyCurrentPositionItemsName), Description = nameof(Texts.CommandTypeCopyCurrentPositionItemsName), ResourceType = typeof(Texts))]
    CopyCurrentPositionItems,
    [Display(Name = nameof(Texts.CommandTypeCutCurrentPositionItemsName), Description = nameof(Texts.CommandTypeCutCurrentPositionItemsName), ResourceType = typeof(Texts))]
    CutCurrentPositionItems,
    [Display(Name = nameof(Texts.CommandTypeDeleteCurrentPositionItemsName), Description = nameof(Texts.CommandTypeDeleteCurrentPositionItemsName), ResourceType = typeof(Texts))]
    DeleteCurrentPositionItems,
    [Display(Name = nameof(Texts.CommandTypeSelectCurrentPositionItemsName), Description = nameof(Texts.CommandTypeSelectCurrentPositionItemsName), ResourceType = typeof(Texts))]
    SelectCurrentPositionItems,
    /// <summary>
    /// SetToDefaultItem is 64. The three SetToCharacter members are 65 to 67, and their keys keep
    /// the member names exactly as spelled.
    /// </summary>
    [Display(Name = nameof(Texts.CommandTypeSetToDefaultItemName), Description = nameof(Texts.CommandTypeSetToDefaultItemDesc), ResourceType = typeof(Texts))]
    SetToDefaultItem,
    [Display(Name = nameof(Texts.CommandTypeSetToCharacterVoiceName), Description = nameof(Texts.CommandTypeSetToCharacterVoiceDesc), ResourceType = typeof(Texts))]
    SetToCharacterVoice,
    [Display(Name = nameof(Texts.CommandTypeSetToCharacterJimakuName), Description = nameof(Texts.CommandTypeSetToCharacterJimakuDesc), ResourceType = typeof(Texts))]
    SetToCharacterJimaku,
    [Display(Name = nameof(Texts.CommandTypeSetToCharacterFaceName), Description = nameof(Texts.CommandTypeSetToCharacterFaceDesc), ResourceType = typeof(Texts))]
    SetToCharacterFace,
    /// <summary>
    /// Undo is 68 and Redo 69. Project members follow from CreateProject (70) to SaveProjectAs
    /// (74), then OpenScenarioFile (75), OutputExo (76) and OutputVideo (77).
    /// </summary>
    [Display(Name = nameof(Texts.CommandTypeUndoName), Description = nameof(Texts.CommandTypeUndoDesc), ResourceType = typeof(Texts))]
    Undo,
    [Display(Name = nameof(Texts.CommandTypeRedoName), Description = nameof(Texts.CommandTypeRedoDesc), ResourceType = typeof(Texts))]
    Redo,
    [Display(Name = nameof(Texts.CommandTypeCreateProjectName), Description = nameof(Texts.CommandTypeCreateProjectDesc), ResourceType = typeof(Texts))]
    CreateProject,
    [Display(Name = nameof(Texts.CommandTypeOpenProjectName), Description = nameof(Texts.CommandTypeOpenProjectDesc), ResourceType = typeof(Texts))]
    OpenProject,
    [Display(Name = nameof(Texts.CommandTypeCloseProjectName), Description = nameof(Texts.CommandTypeCloseProjectDesc), ResourceType = typeof(Texts))]
    CloseProject,
    [Display(Name = nameof(Texts.CommandTypeSaveProjectName), Description = nameof(Texts.CommandTypeSaveProjectDesc), ResourceType = typeof(Texts))]
    SaveProject,
    [Display(Name = nameof(Texts.CommandTypeSaveProjectAsName), Description = nameof(Texts.CommandTypeSaveProjectAsDesc), ResourceType = typeof(Texts))]
    SaveProjectAs,
    [Display(Name = nameof(Texts.CommandTypeOpenScenarioFileName), Description = nameof(Texts.CommandTypeOpenScenarioFileDesc), ResourceType = typeof(Texts))]
    OpenScenarioFile,
    [Display(Name = nameof(Texts.CommandTypeOutputExoName), Description = nameof(Texts.CommandTypeOutputExoDesc), ResourceType = typeof(Texts))]
    OutputExo,
    [Display(Name = nameof(Texts.CommandTypeOutputVideoName), Description = nameof(Texts.CommandTypeOutputVideoDesc), ResourceType = typeof(Texts))]
    OutputVideo,
    /// <summary>
    /// ReloadPlayer is 78, PlayPause 79 and Stop 80.
    /// </summary>
    [Display(Name = nameof(Texts.CommandTypeReloadPlayerName), Description = nameof(Texts.CommandTypeReloadPlayerDesc), ResourceType = typeof(Texts))]
    ReloadPlayer,
    [Display(Name = nameof(Texts.CommandTypePlayPauseName), Description = nameof(Texts.CommandTypePlayPauseDesc), ResourceType = typeof(Texts))]
    PlayPause,
    [Display(Name = nameof(Texts.CommandTypeStopName), Description = nameof(Texts.CommandTypeStopDesc), ResourceType = typeof(Texts))]
    Stop,
    /// <summary>
    /// Seek (81) and SeekWithoutSnap (82) name the same two Texts properties, so GetName and
    /// GetDescription return identical strings for both. Both are hidden. Code that must tell them
    /// apart has to use the enum value, not the displayed text.
    /// </summary>
    [Display(Name = nameof(Texts.CommandTypeSeekName), Description = nameof(Texts.CommandTypeSeekDesc), AutoGenerateField = false, ResourceType = typeof(Texts))]
    Seek,
    [Display(Name = nameof(Texts.CommandTypeSeekName), Description = nameof(Texts.CommandTypeSeekDesc), AutoGenerateField = false, ResourceType = typeof(Texts))]
    SeekWithoutSnap,
    /// <summary>
    /// The eight visible Seek… members run from SeekToNextFrame (83) to SeekToPreviousSecond (90).
    /// SwitchControlPointVisibility is 91 and ToggleRepeat 92.
    /// </summary>
    [Display(Name = nameof(Texts.CommandTypeSeekToNextFrameName), Description = nameof(Texts.CommandTypeSeekToNextFrameDesc), ResourceType = typeof(Texts))]
    SeekToNextFrame,
    [Display(Name = nameof(Texts.CommandTypeSeekToPreviousFrameName), Description = nameof(Texts.CommandTypeSeekToPreviousFrameDesc), ResourceType = typeof(Texts))]
    SeekToPreviousFrame,
    [Display(Name = nameof(Texts.CommandTypeSeekToStartName), Description = nameof(Texts.CommandTypeSeekToStartDesc), ResourceType = typeof(Texts))]
    SeekToStart,
    [Display(Name = nameof(Texts.CommandTypeSeekToEndName), Description = nameof(Texts.CommandTypeSeekToEndDesc), ResourceType = typeof(Texts))]
    SeekToEnd,
    [Display(Name = nameof(Texts.CommandTypeSeekToNextEditPointName), Description = nameof(Texts.CommandTypeSeekToNextEditPointDesc), ResourceType = typeof(Texts))]
    SeekToNextEditPoint,
    [Display(Name = nameof(Texts.CommandTypeSeekToPrevEditPointName), Description = nameof(Texts.CommandTypeSeekToPrevEditPointDesc), ResourceType = typeof(Texts))]
    SeekToPrevEditPoint,
    [Display(Name = nameof(Texts.CommandTypeSeekToNextSecondName), Description = nameof(Texts.CommandTypeSeekToNextSecondDesc), ResourceType = typeof(Texts))]
    SeekToNextSecond,
    [Display(Name = nameof(Texts.CommandTypeSeekToPreviousSecondName), Description = nameof(Texts.CommandTypeSeekToPreviousSecondDesc), ResourceType = typeof(Texts))]
    SeekToPreviousSecond,
    [Display(Name = nameof(Texts.CommandTypeSwitchControlPointVisibilityName), Description = nameof(Texts.CommandTypeSwitchControlPointVisibilityDesc), ResourceType = typeof(Texts))]
    SwitchControlPointVisibility,
    [Display(Name = nameof(Texts.CommandTypeToggleRepeatName), Description = nameof(Texts.CommandTypeToggleRepeatDesc), ResourceType = typeof(Texts))]
    ToggleRepeat,
    /// <summary>
    /// PlaybackRateReset is 93, PlaybackRateDown 94 and PlaybackRateUp 95.
    /// </summary>
    [Display(Name = nameof(Texts.CommandTypePlaybackRateResetName), Description = nameof(Texts.CommandTypePlaybackRateResetName), ResourceType = typeof(Texts))]
    PlaybackRateReset,
    [Display(Name = nameof(Texts.CommandTypePlaybackRateDownName), Description = nameof(Texts.CommandTypePlaybackRateDownDesc), ResourceType = typeof(Texts))]
    PlaybackRateDown,
    [Display(Name = nameof(Texts.CommandTypePlaybackRateUpName), Description = nameof(Texts.CommandTypePlaybackRateUpDesc), ResourceType = typeof(Texts))]
    PlaybackRateUp,
    /// <summary>
    /// SaveThumbnail is 96 and SaveThumbnailToClipboard 97. The visible size and zoom members after
    /// them run from SizeUpToolBar (98) to SizeDownLayer (105), with ChangeVoiceMode at 106.
    /// </summary>
    [Display(Name = nameof(Texts.CommandTypeSaveThumbnailName), Description = nameof(Texts.CommandTypeSaveThumbnailDesc), ResourceType = typeof(Texts))]
    SaveThumbnail,
    [Display(Name = nameof(Texts.CommandTypeSaveThumbnailToClipboardName), Description = nameof(Texts.CommandTypeSaveThumbnailToClipboardDesc), ResourceType = typeof(Texts))]
    SaveThumbnailToClipboard,
    [Display(Name = nameof(Texts.CommandTypeSizeUpToolBarName), Description = nameof(Texts.CommandTypeSizeUpToolBarDesc), ResourceType = typeof(Texts))]
    SizeUpToolBar,
    [Display(Name = nameof(Texts.CommandTypeSizeDownToolBarName), Description = nameof(Texts.CommandTypeSizeDownToolBarDesc), ResourceType = typeof(Texts))]
    SizeDownToolBar,
    [Display(Name = nameof(Texts.CommandTypeMoveToHigherLayerName), Description = nameof(Texts.CommandTypeMoveToHigherLayerDesc), ResourceType = typeof(Texts))]
    MoveToHigherLayer,
    [Display(Name = nameof(Texts.CommandTypeMoveToLowerLayerName), Description = nameof(Texts.CommandTypeMoveToLowerLayerDesc), ResourceType = typeof(Texts))]
    MoveToLowerLayer,
    [Display(Name = nameof(Texts.CommandTypeZoomInTimelineName), Description = nameof(Texts.CommandTypeZoomInTimelineDesc), ResourceType = typeof(Texts))]
    ZoomInTimeline,
    [Display(Name = nameof(Texts.CommandTypeZoomOutTimelineName), Description = nameof(Texts.CommandTypeZoomOutTimelineDesc), ResourceType = typeof(Texts))]
    ZoomOutTimeline,
    [Display(Name = nameof(Texts.CommandTypeSizeUpLayerName), Description = nameof(Texts.CommandTypeSizeUpLayerDesc), ResourceType = typeof(Texts))]
    SizeUpLayer,
    [Display(Name = nameof(Texts.CommandTypeSizeDownLayerName), Description = nameof(Texts.CommandTypeSizeDownLayerDesc), ResourceType = typeof(Texts))]
    SizeDownLayer,
    [Display(Name = nameof(Texts.CommandTypeChangeVoiceModeName), Description = nameof(Texts.CommandTypeChangeVoiceModeDesc), ResourceType = typeof(Texts))]
    ChangeVoiceMode,
    /// <summary>
    /// The nine members from CutLayer (107) to ToggleLayerVisibility (115) are all hidden.
    /// ResetAllLayerSettings (116) right after them is not, so the hidden run ends there.
    /// </summary>
    [Display(Name = nameof(Texts.CommandTypeCutLayerName), Description = nameof(Texts.CommandTypeCutLayerDesc), AutoGenerateField = false, ResourceType = typeof(Texts))]
    CutLayer,
    [Display(Name = nameof(Texts.CommandTypeCopyLayerName), Description = nameof(Texts.CommandTypeCopyLayerDesc), AutoGenerateField = false, ResourceType = typeof(Texts))]
    CopyLayer,
    [Display(Name = nameof(Texts.CommandTypePasteLayerName), Description = nameof(Texts.CommandTypePasteLayerDesc), AutoGenerateField = false, ResourceType = typeof(Texts))]
    PasteLayer,
    [Display(Name = nameof(Texts.CommandTypeSelectLayerItemsName), Description = nameof(Texts.CommandTypeSelectLayerItemsDesc), AutoGenerateField = false, ResourceType = typeof(Texts))]
    SelectLayerItems,
    [Display(Name = nameof(Texts.CommandTypeAddLayerName), Description = nameof(Texts.CommandTypeAddLayerDesc), AutoGenerateField = false, ResourceType = typeof(Texts))]
    AddLayer,
    [Display(Name = nameof(Texts.CommandTypeDeleteLayerName), Description = nameof(Texts.CommandTypeDeleteLayerDesc), AutoGenerateField = false, ResourceType = typeof(Texts))]
    DeleteLayer,
    [Display(Name = nameof(Texts.CommandTypeMoveUpLayerName), Description = nameof(Texts.CommandTypeMoveUpLayerDesc), AutoGenerateField = false, ResourceType = typeof(Texts))]
    MoveUpLayer,
    [Display(Name = nameof(Texts.CommandTypeMoveDownLayerName), Description = nameof(Texts.CommandTypeMoveDownLayerDesc), AutoGenerateField = false, ResourceType = typeof(Texts))]
    MoveDownLayer,
    [Display(Name = nameof(Texts.CommandTypeToggleLayerVisibilityName), Description = nameof(Texts.CommandTypeToggleLayerVisibilityDesc), AutoGenerateField = false, ResourceType = typeof(Texts))]
    ToggleLayerVisibility,
    [Display(Name = nameof(Texts.CommandTypeResetAllLayerSettingsName), Description = nameof(Texts.CommandTypeResetAllLayerSettingsDesc), ResourceType = typeof(Texts))]
    ResetAllLayerSettings,
    /// <summary>
    /// TogglePeakMeterVisibility is 117, ToggleLoudnessMeterVisibility 118, DisableOtherLayers 119
    /// and EnableAllLayers 120.
    /// </summary>
    [Display(Name = nameof(Texts.CommandTypeTogglePeakMeterVisibilityName), Description = nameof(Texts.CommandTypeTogglePeakMeterVisibilityDesc), ResourceType = typeof(Texts))]
    TogglePeakMeterVisibility,
    [Display(Name = nameof(Texts.CommandTypeToggleLoudnessMeterVisibilityName), Description = nameof(Texts.CommandTypeToggleLoudnessMeterVisibilityDesc), ResourceType = typeof(Texts))]
    ToggleLoudnessMeterVisibility,
    [Display(Name = nameof(Texts.CommandTypeDisableOtherLayersName), Description = nameof(Texts.CommandTypeDisableOtherLayersDesc), ResourceType = typeof(Texts))]
    DisableOtherLayers,
    [Display(Name = nameof(Texts.CommandTypeEnableAllLayersName), Description = nameof(Texts.CommandTypeEnableAllLayersDesc), ResourceType = typeof(Texts))]
    EnableAllLayers,
    /// <summary>
    /// ChangeCharacter (121), ChangePreviousCharacter (122) and ChangeNextCharacter (123) are
    /// visible. The four members from CreateNewCharacter (124) to DeleteCharacter (127) are hidden.
    /// </summary>
    [Display(Name = nameof(Texts.CommandTypeChangeCharacterName), Description = nameof(Texts.CommandTypeChangeCharacterDesc), ResourceType = typeof(Texts))]
    ChangeCharacter,
    [Display(Name = nameof(Texts.CommandTypeChangePreviousCharacterName), Description = nameof(Texts.CommandTypeChangePreviousCharacterDesc), ResourceType = typeof(Texts))]
    ChangePreviousCharacter,
    [Display(Name = nameof(Texts.CommandTypeChangeNextCharacterName), Description = nameof(Texts.CommandTypeChangeNextCharacterDesc), ResourceType = typeof(Texts))]
    ChangeNextCharacter,
    [Display(Name = nameof(Texts.CommandTypeCreateNewCharacterName), Description = nameof(Texts.CommandTypeCreateNewCharacterDesc), AutoGenerateField = false, ResourceType = typeof(Texts))]
    CreateNewCharacter,
    [Display(Name = nameof(Texts.CommandTypeCloneCurrentCharacterName), Description = nameof(Texts.CommandTypeCloneCurrentCharacterDesc), AutoGenerateField = false, ResourceType = typeof(Texts))]
    CloneCurrentCharacter,
    [Display(Name = nameof(Texts.CommandTypeLoadCharacterFromProjectName), Description = nameof(Texts.CommandTypeLoadCharacterFromProjectDesc), AutoGenerateField = false, ResourceType = typeof(Texts))]
    LoadCharacterFromProject,
    [Display(Name = nameof(Texts.CommandTypeDeleteCharacterName), Description = nameof(Texts.CommandTypeDeleteCharacterDesc), AutoGenerateField = false, ResourceType = typeof(Texts))]
    DeleteCharacter,
    /// <summary>
    /// CloseWindow is 128, Exit 129 and CreateAppShortcut 130.
    /// </summary>
    [Display(Name = nameof(Texts.CommandTypeCloseWindowName), Description = nameof(Texts.CommandTypeCloseWindowName), ResourceType = typeof(Texts))]
    CloseWindow,
    [Display(Name = nameof(Texts.CommandTypeExitName), Description = nameof(Texts.CommandTypeExitDesc), ResourceType = typeof(Texts))]
    Exit,
    [Display(Name = nameof(Texts.CommandTypeCreateAppShortcutName), Description = nameof(Texts.CommandTypeCreateAppShortcutDesc), ResourceType = typeof(Texts))]
    CreateAppShortcut,
    /// <summary>
    /// OpenUri (131) is hidden, while the RegisterYMMPAssociation member and the four
    /// Open…Directory members after it (132–136) are visible.
    /// </summary>
    [Display(Name = nameof(Texts.CommandTypeOpenUriName), Description = nameof(Texts.CommandTypeOpenUriDesc), AutoGenerateField = false, ResourceType = typeof(Texts))]
    OpenUri,
    [Display(Name = nameof(Texts.CommandTypeRegisterYMMPAssociationName), Description = nameof(Texts.CommandTypeRegisterYMMPAssociationDesc), ResourceType = typeof(Texts))]
    RegisterYMMPAssociation,
    [Display(Name = nameof(Texts.CommandTypeOpenApplicationDirectoryName), Description = nameof(Texts.CommandTypeOpenApplicationDirectoryDesc), ResourceType = typeof(Texts))]
    OpenApplicationDirectory,
    [Display(Name = nameof(Texts.CommandTypeOpenUserDirectoryName), Description = nameof(Texts.CommandTypeOpenUserDirectoryDesc), ResourceType = typeof(Texts))]
    OpenUserDirectory,
    [Display(Name = nameof(Texts.CommandTypeOpenPluginDirectoryName), Description = nameof(Texts.CommandTypeOpenPluginDirectoryDesc), ResourceType = typeof(Texts))]
    OpenPluginDirectory,
    [Display(Name = nameof(Texts.CommandTypeOpenTemporaryDirectoryName), Description = nameof(Texts.CommandTypeOpenTemporaryDirectoryDesc), ResourceType = typeof(Texts))]
    OpenTemporaryDirectory,
    /// <summary>
    /// OpenToolWindow (137) is hidden. The Open…Window members that follow are visible except
    /// OpenLayerSettingEditorWindow (144) and OpenTemplateEditorWindow (145). OpenReplaceWindow
    /// ends that run at 151.
    /// </summary>
    [Display(Name = nameof(Texts.CommandTypeOpenToolWindowName), Description = nameof(Texts.CommandTypeOpenToolWindowDesc), AutoGenerateField = false, ResourceType = typeof(Texts))]
    OpenToolWindow,
    [Display(Name = nameof(Texts.CommandTypeOpenCharacterEditorWindowName), Description = nameof(Texts.CommandTypeOpenCharacterEditorWindowDesc), ResourceType = typeof(Texts))]
    OpenCharacterEditorWindow,
    [Display(Name = nameof(Texts.CommandTypeOpenScenarioWindowName), Description = nameof(Texts.CommandTypeOpenScenarioWindowDesc), ResourceType = typeof(Texts))]
    OpenScenarioWindow,
    [Display(Name = nameof(Texts.CommandTypeOpenResourceWindowName), Description = nameof(Texts.CommandTypeOpenResourceWindowDesc), ResourceType = typeof(Texts))]
    OpenResourceWindow,
    [Display(Name = nameof(Texts.CommandTypeOpenDictionaryWindowName), Description = nameof(Texts.CommandTypeOpenDictionaryWindowDesc), ResourceType = typeof(Texts))]
    OpenDictionaryWindow,
    [Display(Name = nameof(Texts.CommandTypeOpenVideoInfoEditorWindowName), Description = nameof(Texts.CommandTypeOpenVideoInfoEditorWindowDesc), ResourceType = typeof(Texts))]
    OpenVideoInfoEditorWindow,
    [Display(Name = nameof(Texts.CommandTypeOpenVerticalLineSettingsWindowName), Description = nameof(Texts.CommandTypeOpenVerticalLineSettingsWindowDesc), ResourceType = typeof(Texts))]
    OpenVerticalLineSettingsWindow,
    [Display(Name = nameof(Texts.CommandTypeOpenLayerSettingEditorWindowName), Description = nameof(Texts.CommandTypeOpenLayerSettingEditorWindowDesc), AutoGenerateField = false, ResourceType = typeof(Texts))]
    OpenLayerSettingEditorWindow,
    [Display(Name = nameof(Texts.CommandTypeOpenTemplateEditorWindowName), Description = nameof(Texts.CommandTypeOpenTemplateEditorWindowDesc), AutoGenerateField = false, ResourceType = typeof(Texts))]
    OpenTemplateEditorWindow,
    [Display(Name = nameof(Texts.CommandTypeOpenAboutWindowName), Description = nameof(Texts.CommandTypeOpenAboutWindowDesc), ResourceType = typeof(Texts))]
    OpenAboutWindow,
    [Display(Name = nameof(Texts.CommandTypeOpenSettingWindowName), Description = nameof(Texts.CommandTypeOpenSettingWindowDesc), ResourceType = typeof(Texts))]
    OpenSettingWindow,
    [Display(Name = nameof(Texts.CommandTypeOpenFeedbackWindowName), Description = nameof(Texts.CommandTypeOpenFeedbackWindowDesc), ResourceType = typeof(Texts))]
    OpenFeedbackWindow,
    [Display(Name = nameof(Texts.CommandTypeOpenUpdaterWindowName), Description = nameof(Texts.CommandTypeOpenUpdaterWindowDesc), ResourceType = typeof(Texts))]
    OpenUpdaterWindow,
    [Display(Name = nameof(Texts.CommandTypeOpenSearchWindowName), Description = nameof(Texts.CommandTypeOpenSearchWindowDesc), ResourceType = typeof(Texts))]
    OpenSearchWindow,
    [Display(Name = nameof(Texts.CommandTypeOpenReplaceWindowName), Description = nameof(Texts.CommandTypeOpenReplaceWindowDesc), ResourceType = typeof(Texts))]
    OpenReplaceWindow,
    [Display(Name = nameof(Texts.CommandTypeEnableVerticalLineName), Description = nameof(Texts.CommandTypeEnableVerticalLineDesc), ResourceType = typeof(Texts))]
    EnableVerticalLine,
    [Display(Name = nameof(Texts.CommandTypeDisableVerticalLineName), Description = nameof(Texts.CommandTypeDisableVerticalLineDesc), ResourceType = typeof(Texts))]
    DisableVerticalLine,
    [Display(Name = nameof(Texts.CommandTypeToggleVerticalLineName), Description = nameof(Texts.CommandTypeToggleVerticalLineDesc), ResourceType = typeof(Texts))]
    ToggleVerticalLine,
    /// <summary>
    /// AddTimelineSpace is 155. AddFileItem (156) is the only hidden member among the Add…Item
    /// members, which run up to AddSceneItem at 169.
    /// </summary>
    [Display(Name = nameof(Texts.CommandTypeAddTimelineSpaceName), Description = nameof(Texts.CommandTypeAddTimelineSpaceDesc), ResourceType = typeof(Texts))]
    AddTimelineSpace,
    [Display(Name = nameof(Texts.CommandTypeAddFileItemName), Description = nameof(Texts.CommandTypeAddFileItemDesc), AutoGenerateField = false, ResourceType = typeof(Texts))]
    AddFileItem,
    [Display(Name = nameof(Texts.CommandTypeAddVoiceItemName), Description = nameof(Texts.CommandTypeAddVoiceItemDesc), ResourceType = typeof(Texts))]
    AddVoiceItem,
    [Display(Name = nameof(Texts.CommandTypeAddTextItemName), Description = nameof(Texts.CommandTypeAddTextItemDesc), ResourceType = typeof(Texts))]
    AddTextItem,
    [Display(Name = nameof(Texts.CommandTypeAddVideoItemName), Description = nameof(Texts.CommandTypeAddVideoItemDesc), ResourceType = typeof(Texts))]
    AddVideoItem,
    [Display(Name = nameof(Texts.CommandTypeAddAudioItemName), Description = nameof(Texts.CommandTypeAddAudioItemDesc), ResourceType = typeof(Texts))]
    AddAudioItem,
    [Display(Name = nameof(Texts.CommandTypeAddImageItemName), Description = nameof(Texts.CommandTypeAddImageItemDesc), ResourceType = typeof(Texts))]
    AddImageItem,
    [Display(Name = nameof(Texts.CommandTypeAddShapeItemName), Description = nameof(Texts.CommandTypeAddShapeItemDesc), ResourceType = typeof(Texts))]
    AddShapeItem,
    [Display(Name = nameof(Texts.CommandTypeAddEffectItemName), Description = nameof(Texts.CommandTypeAddEffectItemDesc), ResourceType = typeof(Texts))]
    AddEffectItem,
    [Display(Name = nameof(Texts.CommandTypeAddTransitionItemName), Description = nameof(Texts.CommandTypeAddTransitionItemDesc), ResourceType = typeof(Texts))]
    AddTransitionItem,
    [Display(Name = nameof(Texts.CommandTypeAddFrameBufferItemName), Description = nameof(Texts.CommandTypeAddFrameBufferItemDesc), ResourceType = typeof(Texts))]
    AddFrameBufferItem,
    [Display(Name = nameof(Texts.CommandTypeAddGroupItemName), Description = nameof(Texts.CommandTypeAddGroupItemDesc), ResourceType = typeof(Texts))]
    AddGroupItem,
    [Display(Name = nameof(Texts.CommandTypeAddTachieItemName), Description = nameof(Texts.CommandTypeAddTachieItemDesc), ResourceType = typeof(Texts))]
    AddTachieItem,
    [Display(Name = nameof(Texts.CommandTypeAddFaceItemName), Description = nameof(Texts.CommandTypeAddFaceItemDesc), ResourceType = typeof(Texts))]
    AddFaceItem,
    [Display(Name = nameof(Texts.CommandTypeAddSceneItemName), Description = nameof(Texts.CommandTypeAddSceneItemDesc), ResourceType = typeof(Texts))]
    AddSceneItem,
    /// <summary>
    /// The template members start at SaveTemplate (170), followed by DeleteTemplate 171,
    /// RenameTemplate 172 and ImportTemplate 173.
    /// </summary>
    [Display(Name = nameof(Texts.CommandTypeSaveTemplateName), Description = nameof(Texts.CommandTypeSaveTemplateDesc), ResourceType = typeof(Texts))]
    SaveTemplate,
    [Display(Name = nameof(Texts.CommandTypeDeleteTemplateName), Description = nameof(Texts.CommandTypeDeleteTemplateDesc), ResourceType = typeof(Texts))]
    DeleteTemplate,
    [Display(Name = nameof(Texts.CommandTypeRenameTemplateName), Description = nameof(Texts.CommandTypeRenameTemplateDesc), ResourceType = typeof(Texts))]
    RenameTemplate,
    [Display(Name = nameof(Texts.CommandTypeImportTemplateName), Description = nameof(Texts.CommandTypeImportTemplateDesc), ResourceType = typeof(Texts))]
    ImportTemplate,
    /// <summary>
    /// ExportItemTemplate (174) uses the ExportTemplate keys rather than keys built from its own
    /// name. Any Texts property may be named, and the pattern is not checked.
    /// </summary>
    [Display(Name = nameof(Texts.CommandTypeExportTemplateName), Description = nameof(Texts.CommandTypeExportTemplateDesc), ResourceType = typeof(Texts))]
    ExportItemTemplate,
    /// <summary>
    /// ExportVideoEffectTemplate (175) and ExportAudioEffectTemplate (176) name the same
    /// ExportEffectTemplate keys. Their displayed name and description are identical, and only the
    /// enum value separates them.
    /// </summary>
    [Display(Name = nameof(Texts.CommandTypeExportEffectTemplateName), Description = nameof(Texts.CommandTypeExportEffectTemplateDesc), ResourceType = typeof(Texts))]
    ExportVideoEffectTemplate,
    [Display(Name = nameof(Texts.CommandTypeExportEffectTemplateName), Description = nameof(Texts.CommandTypeExportEffectTemplateDesc), ResourceType = typeof(Texts))]
    ExportAudioEffectTemplate,
    /// <summary>
    /// AddTemplateItem (177) is hidden.
    /// </summary>
    [Display(Name = nameof(Texts.CommandTypeAddTemplateItemName), Description = nameof(Texts.CommandTypeAddTemplateItemDesc), AutoGenerateField = false, ResourceType = typeof(Texts))]
    AddTemplateItem,
    /// <summary>
    /// RemoveRecentFile (178) and RemoveRecentProject (179) carry their text as string literals
    /// with no ResourceType. GetName and GetDescription return those strings unchanged and never
    /// consult Texts. Both members are hidden.
    /// </summary>
    [Display(Name = @"最近使ったファイルを削除", Description = @"最近使ったファイルを削除", AutoGenerateField = false)]
    RemoveRecentFile,
    [Display(Name = @"最近使ったプロジェクトを削除", Description = @"最近使ったプロジェクトを削除", AutoGenerateField = false)]
    RemoveRecentProject,
    /// <summary>
    /// SeparateVoiceTextToTextItem is 180 and CreateFaceItemFromVoiceItem 181.
    /// </summary>
    [Display(Name = nameof(Texts.CommandTypeSeparateVoiceTextToTextItemName), Description = nameof(Texts.CommandTypeSeparateVoiceTextToTextItemDesc), ResourceType = typeof(Texts))]
    SeparateVoiceTextToTextItem,
    [Display(Name = nameof(Texts.CommandTypeCreateFaceItemFromVoiceItemName), Description = nameof(Texts.CommandTypeCreateFaceItemFromVoiceItemDesc), ResourceType = typeof(Texts))]
    CreateFaceItemFromVoiceItem,
    /// <summary>
    /// ImportSubtitleFile (182) uses keys ending in AsTextItem, while ImportSubtitleFileAsVoiceItem
    /// (183) matches its own key name. A search by member name alone will not find the first key.
    /// </summary>
    [Display(Name = nameof(Texts.CommandTypeImportSubtitleFileAsTextItemName), Description = nameof(Texts.CommandTypeImportSubtitleFileAsTextItemName), ResourceType = typeof(Texts))]
    ImportSubtitleFile,
    [Display(Name = nameof(Texts.CommandTypeImportSubtitleFileAsVoiceItemName), Description = nameof(Texts.CommandTypeImportSubtitleFileAsVoiceItemName), ResourceType = typeof(Texts))]
    ImportSubtitleFileAsVoiceItem,
    /// <summary>
    /// AddKeyFrame (184) and RemoveKeyFrame (185) are hidden. Their keys include the word Command,
    /// which the member names do not.
    /// </summary>
    [Display(Name = nameof(Texts.CommandTypeAddKeyFrameCommandName), Description = nameof(Texts.CommandTypeAddKeyFrameCommandDesc), AutoGenerateField = false, ResourceType = typeof(Texts))]
    AddKeyFrame,
    [Display(Name = nameof(Texts.CommandTypeRemoveKeyFrameCommandName), Description = nameof(Texts.CommandTypeRemoveKeyFrameCommandDesc), AutoGenerateField = false, ResourceType = typeof(Texts))]
    RemoveKeyFrame,
    /// <summary>
    /// The four …AtCurrentFrame and …AtCursorPosition members (186–189) name Texts properties with
    /// no Name suffix for Name but with a Desc suffix for Description. nameof only requires those
    /// exact property names to exist.
    /// </summary>
    [Display(Name = nameof(Texts.CommandTypeAddKeyFrameAtCurrentFrame), Description = nameof(Texts.CommandTypeAddKeyFrameAtCurrentFrameDesc), ResourceType = typeof(Texts))]
    AddKeyFrameAtCurrentFrame,
    [Display(Name = nameof(Texts.CommandTypeRemoveKeyFrameAtCurrentFrame), Description = nameof(Texts.CommandTypeRemoveKeyFrameAtCurrentFrameDesc), ResourceType = typeof(Texts))]
    RemoveKeyFrameAtCurrentFrame,
    [Display(Name = nameof(Texts.CommandTypeAddKeyFrameAtCursorPosition), Description = nameof(Texts.CommandTypeAddKeyFrameAtCursorPositionDesc), ResourceType = typeof(Texts))]
    AddKeyFrameAtCursorPosition,
    [Display(Name = nameof(Texts.CommandTypeRemoveKeyFrameAtCursorPosition), Description = nameof(Texts.CommandTypeRemoveKeyFrameAtCursorPositionDesc), ResourceType = typeof(Texts))]
    RemoveKeyFrameAtCursorPosition,
    /// <summary>
    /// The remaining key-frame members run from DistributeKeyFramesEvenly (190) to
    /// RemoveAllKeyFrames (194).
    /// </summary>
    [Display(Name = nameof(Texts.CommandTypeDistributeKeyFramesEvenlyName), Description = nameof(Texts.CommandTypeDistributeKeyFramesEvenlyDesc), ResourceType = typeof(Texts))]
    DistributeKeyFramesEvenly,
    [Display(Name = nameof(Texts.CommandTypeSplitAtKeyFrameName), Description = nameof(Texts.CommandTypeSplitAtKeyFrameDesc), ResourceType = typeof(Texts))]
    SplitAtKeyFrame,
    [Display(Name = nameof(Texts.CommandTypeSplitAtAllKeyFramesName), Description = nameof(Texts.CommandTypeSplitAtAllKeyFramesDesc), ResourceType = typeof(Texts))]
    SplitAtAllKeyFrames,
    [Display(Name = nameof(Texts.CommandTypeAddSymmetricKeyFramesName), Description = nameof(Texts.CommandTypeAddSymmetricKeyFramesDesc), ResourceType = typeof(Texts))]
    AddSymmetricKeyFrames,
    [Display(Name = nameof(Texts.CommandTypeRemoveAllKeyFramesName), Description = nameof(Texts.CommandTypeRemoveAllKeyFramesDesc), ResourceType = typeof(Texts))]
    RemoveAllKeyFrames,
    /// <summary>
    /// LoadAreaLayoutPreset (195) and ResetAllWindowStates (196) are hidden. ResetLayout (197) and
    /// FocusToDefaultPropertyEditor (198) are visible.
    /// </summary>
    [Display(Name = nameof(Texts.CommandTypeLoadAreaLayoutPresetName), Description = nameof(Texts.CommandTypeLoadAreaLayoutPresetDesc), AutoGenerateField = false, ResourceType = typeof(Texts))]
    LoadAreaLayoutPreset,
    [Display(Name = nameof(Texts.CommandTypeResetAllWindowStatesName), Description = nameof(Texts.CommandTypeResetAllWindowStatesDesc), AutoGenerateField = false, ResourceType = typeof(Texts))]
    ResetAllWindowStates,
    [Display(Name = nameof(Texts.CommandTypeResetLayoutName), Description = nameof(Texts.CommandTypeResetLayoutDesc), ResourceType = typeof(Texts))]
    ResetLayout,
    [Display(Name = nameof(Texts.CommandTypeFocusToDefaultPropertyEditorName), Description = nameof(Texts.CommandTypeFocusToDefaultPropertyEditorDesc), ResourceType = typeof(Texts))]
    FocusToDefaultPropertyEditor,
    /// <summary>
    /// The twelve template-menu members run from OpenTemplateMenu (199) to OpenFaceTemplateMenu
    /// (210), each with its own key pair.
    /// </summary>
    [Display(Name = nameof(Texts.CommandTypeOpenTemplateMenuName), Description = nameof(Texts.CommandTypeOpenTemplateMenuDesc), ResourceType = typeof(Texts))]
    OpenTemplateMenu,
    [Display(Name = nameof(Texts.CommandTypeOpenVoiceTemplateMenuName), Description = nameof(Texts.CommandTypeOpenVoiceTemplateMenuDesc), ResourceType = typeof(Texts))]
    OpenVoiceTemplateMenu,
    [Display(Name = nameof(Texts.CommandTypeOpenTextTemplateMenuName), Description = nameof(Texts.CommandTypeOpenTextTemplateMenuDesc), ResourceType = typeof(Texts))]
    OpenTextTemplateMenu,
    [Display(Name = nameof(Texts.CommandTypeOpenVideoTemplateMenuName), Description = nameof(Texts.CommandTypeOpenVideoTemplateMenuDesc), ResourceType = typeof(Texts))]
    OpenVideoTemplateMenu,
    [Display(Name = nameof(Texts.CommandTypeOpenAudioTemplateMenuName), Description = nameof(Texts.CommandTypeOpenAudioTemplateMenuDesc), ResourceType = typeof(Texts))]
    OpenAudioTemplateMenu,
    [Display(Name = nameof(Texts.CommandTypeOpenImageTemplateMenuName), Description = nameof(Texts.CommandTypeOpenImageTemplateMenuDesc), ResourceType = typeof(Texts))]
    OpenImageTemplateMenu,
    [Display(Name = nameof(Texts.CommandTypeOpenShapeTemplateMenuName), Description = nameof(Texts.CommandTypeOpenShapeTemplateMenuDesc), ResourceType = typeof(Texts))]
    OpenShapeTemplateMenu,
    [Display(Name = nameof(Texts.CommandTypeOpenEffectTemplateMenuName), Description = nameof(Texts.CommandTypeOpenEffectTemplateMenuDesc), ResourceType = typeof(Texts))]
    OpenEffectTemplateMenu,
    [Display(Name = nameof(Texts.CommandTypeOpenFrameBufferTemplateMenuName), Description = nameof(Texts.CommandTypeOpenFrameBufferTemplateMenuDesc), ResourceType = typeof(Texts))]
    OpenFrameBufferTemplateMenu,
    [Display(Name = nameof(Texts.CommandTypeOpenGroupTemplateMenuName), Description = nameof(Texts.CommandTypeOpenGroupTemplateMenuDesc), ResourceType = typeof(Texts))]
    OpenGroupTemplateMenu,
    [Display(Name = nameof(Texts.CommandTypeOpenTachieTemplateMenuName), Description = nameof(Texts.CommandTypeOpenTachieTemplateMenuDesc), ResourceType = typeof(Texts))]
    OpenTachieTemplateMenu,
    [Display(Name = nameof(Texts.CommandTypeOpenFaceTemplateMenuName), Description = nameof(Texts.CommandTypeOpenFaceTemplateMenuDesc), ResourceType = typeof(Texts))]
    OpenFaceTemplateMenu,
    /// <summary>
    /// ScrollToItem is 211.
    /// </summary>
    [Display(Name = nameof(Texts.CommandTypeScrollToItemName), Description = nameof(Texts.CommandTypeScrollToItemDesc), ResourceType = typeof(Texts))]
    ScrollToItem,
    /// <summary>
    /// ScrollToFrame (212) sets only AutoGenerateField, so GetName and GetDescription both return
    /// null. Code that shows a label for it must supply its own text.
    /// </summary>
    [Display(AutoGenerateField = false)]
    ScrollToFrame,
    /// <summary>
    /// GenerateScenarioLineByAI is 213.
    /// </summary>
    [Display(Name = nameof(Texts.CommandTypeGenerateScenarioLineByAIName), Description = nameof(Texts.CommandTypeGenerateScenarioLineByAIDesc), ResourceType = typeof(Texts))]
    GenerateScenarioLineByAI,
    /// <summary>
    /// AddYMM4Json (214) has the same label-less, hidden attribute as ScrollToFrame.
    /// </summary>
    [Display(AutoGenerateField = false)]
    AddYMM4Json,
    /// <summary>
    /// CreateNewWindow is 215. The scene members run from CreateNewScene (216) to
    /// OpenScenePreviewWindow (223), then SaveSceneAsTemplate (224) and ExportLogFile (225).
    /// </summary>
    [Display(Name = nameof(Texts.CommandTypeCreateNewWindowName), Description = nameof(Texts.CommandTypeCreateNewWindowName), ResourceType = typeof(Texts))]
    CreateNewWindow,
    [Display(Name = nameof(Texts.CommandTypeCreateNewSceneName), Description = nameof(Texts.CommandTypeCreateNewSceneName), ResourceType = typeof(Texts))]
    CreateNewScene,
    [Display(Name = nameof(Texts.CommandTypeDeleteSceneName), Description = nameof(Texts.CommandTypeDeleteSceneName), ResourceType = typeof(Texts))]
    DeleteScene,
    [Display(Name = nameof(Texts.CommandTypeRenameSceneName), Description = nameof(Texts.CommandTypeRenameSceneName), ResourceType = typeof(Texts))]
    RenameScene,
    [Display(Name = nameof(Texts.CommandTypeMoveSceneLeftName), Description = nameof(Texts.CommandTypeMoveSceneLeftName), ResourceType = typeof(Texts))]
    MoveSceneLeft,
    [Display(Name = nameof(Texts.CommandTypeMoveSceneRightName), Description = nameof(Texts.CommandTypeMoveSceneRightName), ResourceType = typeof(Texts))]
    MoveSceneRight,
    [Display(Name = nameof(Texts.CommandTypeSelectNextSceneName), Description = nameof(Texts.CommandTypeSelectNextSceneName), ResourceType = typeof(Texts))]
    SelectNextScene,
    [Display(Name = nameof(Texts.CommandTypeSelectPreviousSceneName), Description = nameof(Texts.CommandTypeSelectPreviousSceneName), ResourceType = typeof(Texts))]
    SelectPreviousScene,
    [Display(Name = nameof(Texts.CommandTypeOpenScenePreviewWindowName), Description = nameof(Texts.CommandTypeOpenScenePreviewWindowName), ResourceType = typeof(Texts))]
    OpenScenePreviewWindow,
    [Display(Name = nameof(Texts.CommandTypeSaveSceneAsTemplateName), Description = nameof(Texts.CommandTypeSaveSceneAsTemplateDesc), ResourceType = typeof(Texts))]
    SaveSceneAsTemplate,
    [Display(Name = nameof(Texts.CommandTypeExportLogFileName), Description = nameof(Texts.CommandTypeExportLogFileName), ResourceType = typeof(Texts))]
    ExportLogFile,
    /// <summary>
    /// SaveLayoutPreset (226) is visible. LoadLayoutPreset (227), DeleteLayoutPreset (228) and
    /// RenameLayoutPreset (229) are hidden.
    /// </summary>
    [Display(Name = nameof(Texts.CommandTypeSaveLayoutPresetName), Description = nameof(Texts.CommandTypeSaveLayoutPresetDesc), ResourceType = typeof(Texts))]
    SaveLayoutPreset,
    /// <summary>
    /// Named attribute arguments may appear in any order, so ResourceType before AutoGenerateField
    /// here means the same as the reverse order used above.
    /// </summary>
    [Display(Name = nameof(Texts.CommandTypeLoadLayoutPresetName), Description = nameof(Texts.CommandTypeLoadLayoutPresetDesc), ResourceType = typeof(Texts), AutoGenerateField = false)]
    LoadLayoutPreset,
    [Display(Name = nameof(Texts.CommandTypeDeleteLayoutPresetName), Description = nameof(Texts.CommandTypeDeleteLayoutPresetDesc), ResourceType = typeof(Texts), AutoGenerateField = false)]
    DeleteLayoutPreset,
    [Display(Name = nameof(Texts.CommandTypeRenameLayoutPresetName), Description = nameof(Texts.CommandTypeRenameLayoutPresetDesc), ResourceType = typeof(Texts), AutoGenerateField = false)]
    RenameLayoutPreset,
    /// <summary>
    /// SelectScene (230) is marked Obsolete with a message and no error flag, so referring to it
    /// gives a compiler warning, not an error. Keeping the member holds the numbering: removing it
    /// would turn VoiceDefault from 231 into 230 and shift every member after it down by one.
    /// </summary>
    [Obsolete("未使用")]
    [Display(Name = nameof(Texts.CommandTypeSelectSceneName), Description = nameof(Texts.CommandTypeSelectSceneName), AutoGenerateField = false, ResourceType = typeof(Texts))]
    SelectScene,
    /// <summary>
    /// VoiceDefault (231), VoiceUseDefault (232) and VoiceUseDefaultWithoutPhono (233) set only
    /// AutoGenerateField, so they have no name or description and are hidden.
    /// </summary>
    [Display(AutoGenerateField = false)]
    VoiceDefault,
    [Display(AutoGenerateField = false)]
    VoiceUseDefault,
    [Display(AutoGenerateField = false)]
    VoiceUseDefaultWithoutPhono,
    /// <summary>
    /// MoveTimelineCursor (234) is hidden and has no text, like the voice members above it.
    /// </summary>
    [Display(AutoGenerateField = false)]
    MoveTimelineCursor,
    /// <summary>
    /// ResetItemLength (235) begins the final nine members, which carry no Display attribute at
    /// all. A reflection lookup for DisplayAttribute on any of them finds none, so code reading
    /// that attribute must handle a null result.
    /// </summary>
    ResetItemLength,
    SelectRightItemsInLayer,
    SelectLeftItemsInLayer,
    /// <summary>
    /// ZoomInPreview is 238, ZoomOutPreview 239 and FitPreviewZoom 240.
    /// </summary>
    ZoomInPreview,
    ZoomOutPreview,
    FitPreviewZoom,
    /// <summary>
    /// ExportCharacters is 241 and MonotonizeSelectedAquesTalkVoice 242.
    /// </summary>
    ExportCharacters,
    MonotonizeSelectedAquesTalkVoice,
    /// <summary>
    /// ResetUIScale is last at 243. A member appended after it becomes 244 and leaves every
    /// existing number intact. The trailing comma is allowed and lets that member be added without
    /// touching this line.
    /// </summary>
    ResetUIScale,
}
