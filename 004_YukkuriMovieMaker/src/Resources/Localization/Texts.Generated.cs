/*
 * Exposes read-only static string properties on the partial Texts class, and each one gets its
 * value by calling GetString with one fixed key. Every getter passes a string literal identical to
 * its own property name, so the property name and the lookup key match only because the two are
 * written the same by hand. No property stores a value: each read makes a new GetString call and
 * returns the result unchanged. The class also declares the ILocalizePlugin and IPlugin
 * interfaces, but these properties are static and touch no instance state.
 */
namespace YukkuriMovieMaker.Resources.Localization;

public partial class Texts : YukkuriMovieMaker.Plugin.ILocalizePlugin, YukkuriMovieMaker.Plugin.IPlugin
{
    /// <summary>
    /// No setter exists, so this text can only be read; its value comes from the GetString call
    /// below and nowhere else.
    /// </summary>
    public static string SelectItemOnSeekToolTip {
        get{
// The key is this string literal, not the property identifier: renaming the property leaves the
// lookup as it was unless the literal is edited to match.
return GetString("SelectItemOnSeekToolTip");
        }
    }

    /// <summary>
    /// This is a separate key from the ToolTip member above; the two lookups share a prefix, but
    /// neither reads or falls back to the other here.
    /// </summary>
    public static string SelectItemOnSeekLabel {
        get{
return GetString("SelectItemOnSeekLabel");
        }
    }

    /// <summary>
    /// A caller that needs the same text many times, such as inside a loop, can read it once into a
    /// local and reuse it instead of reading the property again.
    /// </summary>
    public static string SeekSnappingDistanceForSeekLabelContent {
        get{
return GetString("SeekSnappingDistanceForSeekLabelContent");
        }
    }

    /// <summary>
    /// The Name and Desc members for this parameter are independent lookups; changing the text
    /// behind one key leaves the other property's result untouched.
    /// </summary>
    public static string BasicNoiseParameterBaseThresholdName {
        get{
return GetString("BasicNoiseParameterBaseThresholdName");
        }
    }

    public static string BasicNoiseParameterBaseThresholdDesc {
        get{
return GetString("BasicNoiseParameterBaseThresholdDesc");
        }
    }

    /// <summary>
    /// The getter has no null check or fallback: whatever GetString yields, null included, reaches
    /// the caller unchanged.
    /// </summary>
    public static string FontSettingsSystemFontTabHeader {
        get{
return GetString("FontSettingsSystemFontTabHeader");
        }
    }

    /// <summary>
    /// If GetString throws for this key, the exception leaves the getter as it is, because nothing
    /// in this class catches it.
    /// </summary>
    public static string CopyAndReverseEffectLabelAnd {
        get{
return GetString("CopyAndReverseEffectLabelAnd");
        }
    }

    /// <summary>
    /// Because the property is static, like every member here, it is read as
    /// Texts.CommandSettingsName without first creating an instance of Texts.
    /// </summary>
    public static string CommandSettingsName {
        get{
return GetString("CommandSettingsName");
        }
    }

    public static string CommandSettingsShortcutKeyColumnHeader {
        get{
return GetString("CommandSettingsShortcutKeyColumnHeader");
        }
    }

    /// <summary>
    /// The dialog title and the exception message below are two keys; a caller that shows both must
    /// read both properties.
    /// </summary>
    public static string CreateShortcutFileFailedDialogTitle {
        get{
return GetString("CreateShortcutFileFailedDialogTitle");
        }
    }

    /// <summary>
    /// The getter applies no string.Format or other processing, so any placeholders in the returned
    /// text are left for the caller to fill.
    /// </summary>
    public static string CreateShortcutFileFailedExceptionMessage {
        get{
return GetString("CreateShortcutFileFailedExceptionMessage");
        }
    }

    public static string SimpleTachiePluginName {
        get{
return GetString("SimpleTachiePluginName");
        }
    }

    public static string BlendScreenName {
        get{
return GetString("BlendScreenName");
        }
    }

    public static string BlendScreenDesc {
        get{
return GetString("BlendScreenDesc");
        }
    }

    /// <summary>
    /// OutputAviUtlScriptFailedMessage yields text only; reading it writes or checks no script.
    /// </summary>
    public static string OutputAviUtlScriptFailedMessage {
        get{
return GetString("OutputAviUtlScriptFailedMessage");
        }
    }

    /// <summary>
    /// Example: reading Texts.CeVIOSuzukiTsuzumi runs GetString("CeVIOSuzukiTsuzumi") and returns
    /// its result exactly, with no trimming or case change.
    /// </summary>
    public static string CeVIOSuzukiTsuzumi {
        get{
return GetString("CeVIOSuzukiTsuzumi");
        }
    }

    /// <summary>
    /// The key keeps the capitals of the property name, VOICEVOX and ID included; the literal must
    /// stay identical to whatever key GetString expects.
    /// </summary>
    public static string VOICEVOXVoiceParameterStyleIDName {
        get{
return GetString("VOICEVOXVoiceParameterStyleIDName");
        }
    }

    public static string VOICEVOXStyleNotFoundMessage {
        get{
return GetString("VOICEVOXStyleNotFoundMessage");
        }
    }

    public static string EnableStatusBarLabelContent {
        get{
return GetString("EnableStatusBarLabelContent");
        }
    }

    /// <summary>
    /// This member and OutputVideoStorageCapacityMessage below are different keys; reading one
    /// never triggers a lookup for the other.
    /// </summary>
    public static string FFmpegNeedMoreStorageMessage {
        get{
return GetString("FFmpegNeedMoreStorageMessage");
        }
    }

    public static string OutputVideoStorageCapacityMessage {
        get{
return GetString("OutputVideoStorageCapacityMessage");
        }
    }

    /// <summary>
    /// ItemSplitSelectionModeBothName and the Desc member after it form a pair by name alone; each
    /// getter looks up only its own key.
    /// </summary>
    public static string ItemSplitSelectionModeBothName {
        get{
return GetString("ItemSplitSelectionModeBothName");
        }
    }

    public static string ItemSplitSelectionModeBothDesc {
        get{
return GetString("ItemSplitSelectionModeBothDesc");
        }
    }

    /// <summary>
    /// This key shares the word All with FileDialogAllFilterName below, yet the two properties hand
    /// GetString different keys and so may return different text.
    /// </summary>
    public static string EffectAllGroupName {
        get{
return GetString("EffectAllGroupName");
        }
    }

    public static string FileDialogAllFilterName {
        get{
return GetString("FileDialogAllFilterName");
        }
    }

    /// <summary>
    /// The identifier mixes digits and letters, and the literal copies it exactly, so GetString
    /// receives "Enable60fpsCFRLabelContent" as written.
    /// </summary>
    public static string Enable60fpsCFRLabelContent {
        get{
return GetString("Enable60fpsCFRLabelContent");
        }
    }

    /// <summary>
    /// Every CommandType member in this class comes as a Name then Desc pair, and each member of a
    /// pair is its own GetString call with its own key.
    /// </summary>
    public static string CommandTypeSelectAllName {
        get{
return GetString("CommandTypeSelectAllName");
        }
    }

    public static string CommandTypeSelectAllDesc {
        get{
return GetString("CommandTypeSelectAllDesc");
        }
    }

    public static string CommandTypeSelectLayerItemsName {
        get{
return GetString("CommandTypeSelectLayerItemsName");
        }
    }

    public static string CommandTypeSelectLayerItemsDesc {
        get{
return GetString("CommandTypeSelectLayerItemsDesc");
        }
    }

    /// <summary>
    /// EncodeThreadLabelContent returns a string, not a thread count or any other number.
    /// </summary>
    public static string EncodeThreadLabelContent {
        get{
return GetString("EncodeThreadLabelContent");
        }
    }

    /// <summary>
    /// The key here is simply the property name; like the rest, it goes to GetString with no prefix
    /// or namespace added.
    /// </summary>
    public static string Zundamon {
        get{
return GetString("Zundamon");
        }
    }

    /// <summary>
    /// SepiaEffectName and SepiaGroupName are looked up under distinct keys, so the effect and
    /// group texts can differ even though both start with Sepia.
    /// </summary>
    public static string SepiaEffectName {
        get{
return GetString("SepiaEffectName");
        }
    }

    public static string SepiaGroupName {
        get{
return GetString("SepiaGroupName");
        }
    }

    public static string VoiceListLineHeader {
        get{
return GetString("VoiceListLineHeader");
        }
    }

    public static string VoiceItemSerifName {
        get{
return GetString("VoiceItemSerifName");
        }
    }

    /// <summary>
    /// This key and the Psd-prefixed one that follows are nearly identical but separate; editing
    /// the text for one leaves the other property's result alone.
    /// </summary>
    public static string ItemParameterIsHiddenWhenNoSpeechDesc {
        get{
return GetString("ItemParameterIsHiddenWhenNoSpeechDesc");
        }
    }

    public static string PsdTachieItemParameterIsHiddenWhenNoSpeechDesc {
        get{
return GetString("PsdTachieItemParameterIsHiddenWhenNoSpeechDesc");
        }
    }

    /// <summary>
    /// CharacterAdditionalTimeDesc comes before its Name member here; the order of properties in
    /// the class has no effect on lookups.
    /// </summary>
    public static string CharacterAdditionalTimeDesc {
        get{
return GetString("CharacterAdditionalTimeDesc");
        }
    }

    /// <summary>
    /// Progress and tooltip texts here are fetched like all the others; reading them has no side
    /// effect in this class beyond the GetString call.
    /// </summary>
    public static string CreatingVoiceProgressMessage {
        get{
return GetString("CreatingVoiceProgressMessage");
        }
    }

    public static string EnableVoiceListLabelToolTip {
        get{
return GetString("EnableVoiceListLabelToolTip");
        }
    }

    public static string VideoExportCreateVoiceListToolTip {
        get{
return GetString("VideoExportCreateVoiceListToolTip");
        }
    }

    public static string CharacterAdditionalTimeName {
        get{
return GetString("CharacterAdditionalTimeName");
        }
    }

    /// <summary>
    /// The Pre and Post phoneme-length descriptions are two keys; swapping the literals would swap
    /// the texts callers get without any compile error.
    /// </summary>
    public static string VOICEVOXVoiceParameterPrePhonemeLengthDesc {
        get{
return GetString("VOICEVOXVoiceParameterPrePhonemeLengthDesc");
        }
    }

    public static string VOICEVOXVoiceParameterPostPhonemeLengthDesc {
        get{
return GetString("VOICEVOXVoiceParameterPostPhonemeLengthDesc");
        }
    }

    /// <summary>
    /// Any edit to this literal still compiles, because the key is a plain string; only the value
    /// GetString returns would change.
    /// </summary>
    public static string GeneratePronounseByEnterKeyToolTip {
        get{
return GetString("GeneratePronounseByEnterKeyToolTip");
        }
    }

    public static string DictionarySortButtonContent {
        get{
return GetString("DictionarySortButtonContent");
        }
    }

    /// <summary>
    /// EditorOtherGroupName and the Etc members that follow are each independent keys; no grouping
    /// logic in this class ties them together.
    /// </summary>
    public static string EditorOtherGroupName {
        get{
return GetString("EditorOtherGroupName");
        }
    }

    public static string CharacterGroupNameEtc {
        get{
return GetString("CharacterGroupNameEtc");
        }
    }

    public static string EtcMenuHeader {
        get{
return GetString("EtcMenuHeader");
        }
    }

    public static string VideoExportEtcExpanderHeader {
        get{
return GetString("VideoExportEtcExpanderHeader");
        }
    }

    public static string EffectEtcGroupName {
        get{
return GetString("EffectEtcGroupName");
        }
    }

    public static string EtcGroupName {
        get{
return GetString("EtcGroupName");
        }
    }

    public static string OtherOutputExpanderHeader {
        get{
return GetString("OtherOutputExpanderHeader");
        }
    }

    /// <summary>
    /// Each SoftwareTerms member fetches one fixed key; the getter does not read, load or combine
    /// any file content itself.
    /// </summary>
    public static string LMROIDSoftwareTerms {
        get{
return GetString("LMROIDSoftwareTerms");
        }
    }

    public static string VOICEVOXSoftwareTerms {
        get{
return GetString("VOICEVOXSoftwareTerms");
        }
    }

    /// <summary>
    /// The soft-shadow styles come as three Name/Desc pairs (plain, Dark and Light), six keys in
    /// all, and each is fetched on its own.
    /// </summary>
    public static string StyleSoftShadowName {
        get{
return GetString("StyleSoftShadowName");
        }
    }

    public static string StyleSoftShadowDesc {
        get{
return GetString("StyleSoftShadowDesc");
        }
    }

    public static string StyleSoftShadowDarkName {
        get{
return GetString("StyleSoftShadowDarkName");
        }
    }

    public static string StyleSoftShadowDarkDesc {
        get{
return GetString("StyleSoftShadowDarkDesc");
        }
    }

    public static string StyleSoftShadowLightName {
        get{
return GetString("StyleSoftShadowLightName");
        }
    }

    public static string StyleSoftShadowLightDesc {
        get{
return GetString("StyleSoftShadowLightDesc");
        }
    }

    /// <summary>
    /// ThemeDarkName reads a different key from StyleSoftShadowDarkName above; sharing the word
    /// Dark does not make them share text.
    /// </summary>
    public static string ThemeDarkName {
        get{
return GetString("ThemeDarkName");
        }
    }

    public static string ThemeDarkDesc {
        get{
return GetString("ThemeDarkDesc");
        }
    }

    /// <summary>
    /// ShapeTypeTimer Name and Desc plus TimerShapeParameterFormatDesc make three separate lookups,
    /// and none is built from another.
    /// </summary>
    public static string ShapeTypeTimerName {
        get{
return GetString("ShapeTypeTimerName");
        }
    }

    public static string ShapeTypeTimerDesc {
        get{
return GetString("ShapeTypeTimerDesc");
        }
    }

    public static string TimerShapeParameterFormatDesc {
        get{
return GetString("TimerShapeParameterFormatDesc");
        }
    }

    public static string VOICEVOXTimeoutLabel {
        get{
return GetString("VOICEVOXTimeoutLabel");
        }
    }

    /// <summary>
    /// TimelineExpanderHeader and TimelineWindowTitle both mention Timeline yet pass different
    /// literals, so GetString is asked for two different keys.
    /// </summary>
    public static string TimelineExpanderHeader {
        get{
return GetString("TimelineExpanderHeader");
        }
    }

    public static string TimelineWindowTitle {
        get{
return GetString("TimelineWindowTitle");
        }
    }

    public static string TimelineAreaLayoutMenuHeader {
        get{
return GetString("TimelineAreaLayoutMenuHeader");
        }
    }

    public static string TimelineControlMenuHeader {
        get{
return GetString("TimelineControlMenuHeader");
        }
    }

    public static string AddItemsToTimelineButtonContent {
        get{
return GetString("AddItemsToTimelineButtonContent");
        }
    }

    /// <summary>
    /// A read of this property only returns text; it does not itself add anything to a timeline or
    /// report progress.
    /// </summary>
    public static string AddingItemsToTimelineMessage {
        get{
return GetString("AddingItemsToTimelineMessage");
        }
    }

    public static string EnableDeleteTimelineSpaceButtonContent {
        get{
return GetString("EnableDeleteTimelineSpaceButtonContent");
        }
    }

    /// <summary>
    /// Zoom in and zoom out each contribute a Name and a Desc key, four lookups in all for this
    /// group.
    /// </summary>
    public static string CommandTypeZoomInTimelineName {
        get{
return GetString("CommandTypeZoomInTimelineName");
        }
    }

    public static string CommandTypeZoomInTimelineDesc {
        get{
return GetString("CommandTypeZoomInTimelineDesc");
        }
    }

    public static string CommandTypeZoomOutTimelineName {
        get{
return GetString("CommandTypeZoomOutTimelineName");
        }
    }

    public static string CommandTypeZoomOutTimelineDesc {
        get{
return GetString("CommandTypeZoomOutTimelineDesc");
        }
    }

    /// <summary>
    /// The Audio, Video and Voice waveform descriptions are three separate keys; changing the text
    /// for audio items does not touch the other two.
    /// </summary>
    public static string AudioItemIsWaveformEnabledDesc {
        get{
return GetString("AudioItemIsWaveformEnabledDesc");
        }
    }

    public static string VideoItemIsWaveformEnabledDesc {
        get{
return GetString("VideoItemIsWaveformEnabledDesc");
        }
    }

    public static string VoiceItemIsWaveformEnabledDesc {
        get{
return GetString("VoiceItemIsWaveformEnabledDesc");
        }
    }

    public static string CharacterColorDesc {
        get{
return GetString("CharacterColorDesc");
        }
    }

    public static string TimelineSettingsName {
        get{
return GetString("TimelineSettingsName");
        }
    }

    /// <summary>
    /// The download-related members from here on are plain lookups; reading any of them starts no
    /// download and contacts no server.
    /// </summary>
    public static string DownloadProgressWindowTitle {
        get{
return GetString("DownloadProgressWindowTitle");
        }
    }

    public static string DownloadButtonContent {
        get{
return GetString("DownloadButtonContent");
        }
    }

    public static string KanjiToYomiDownloadButtonContent {
        get{
return GetString("KanjiToYomiDownloadButtonContent");
        }
    }

    public static string KanjiToYomiDownloadDialogTitle {
        get{
return GetString("KanjiToYomiDownloadDialogTitle");
        }
    }

    /// <summary>
    /// FFmpegAccessingDownloadUrlProgressMessage and FFmpegGetDownloadUrlProgressMessage below
    /// differ by one word, so picking the wrong property silently yields the other text.
    /// </summary>
    public static string FFmpegAccessingDownloadUrlProgressMessage {
        get{
return GetString("FFmpegAccessingDownloadUrlProgressMessage");
        }
    }

    public static string FFmpegGetDownloadUrlProgressMessage {
        get{
return GetString("FFmpegGetDownloadUrlProgressMessage");
        }
    }

    public static string GetDownloadUrlMessage {
        get{
return GetString("GetDownloadUrlMessage");
        }
    }

    public static string KanjiToYomiDownloadCompletedMessage {
        get{
return GetString("KanjiToYomiDownloadCompletedMessage");
        }
    }

    /// <summary>
    /// UpdaterVersionNotFoundMessage and MissingVersionMessage use different keys, and the code
    /// gives no link between them.
    /// </summary>
    public static string UpdaterVersionNotFoundMessage {
        get{
return GetString("UpdaterVersionNotFoundMessage");
        }
    }

    public static string MissingVersionMessage {
        get{
return GetString("MissingVersionMessage");
        }
    }

    public static string VoiceResourceDownloadFailedMessage {
        get{
return GetString("VoiceResourceDownloadFailedMessage");
        }
    }

    public static string FFmpegDownloadFailedRetryMessage {
        get{
return GetString("FFmpegDownloadFailedRetryMessage");
        }
    }

    public static string KanjiToYomiDownloadedMessage {
        get{
return GetString("KanjiToYomiDownloadedMessage");
        }
    }

    public static string UpdaterDownloadFailedMessage {
        get{
return GetString("UpdaterDownloadFailedMessage");
        }
    }

    public static string KanjiToYomiFeedbackWindowTitle {
        get{
return GetString("KanjiToYomiFeedbackWindowTitle");
        }
    }

    public static string CeVIOTakahashi {
        get{
return GetString("CeVIOTakahashi");
        }
    }

    /// <summary>
    /// ToolMenuHeader returns a string only; the Tool members after it, such as the
    /// CommandTypeOpenToolWindow Name/Desc pair, follow the same one-key-per-property rule.
    /// </summary>
    public static string ToolMenuHeader {
        get{
return GetString("ToolMenuHeader");
        }
    }

    public static string CommandTypeOpenToolWindowName {
        get{
return GetString("CommandTypeOpenToolWindowName");
        }
    }

    public static string CommandTypeOpenToolWindowDesc {
        get{
return GetString("CommandTypeOpenToolWindowDesc");
        }
    }

    public static string ToolBarHeightLabelContent {
        get{
return GetString("ToolBarHeightLabelContent");
        }
    }

    /// <summary>
    /// The SizeDown pair comes before the SizeUp pair, and each pair has its own Name and Desc key,
    /// giving four independent lookups.
    /// </summary>
    public static string CommandTypeSizeDownToolBarName {
        get{
return GetString("CommandTypeSizeDownToolBarName");
        }
    }

    public static string CommandTypeSizeDownToolBarDesc {
        get{
return GetString("CommandTypeSizeDownToolBarDesc");
        }
    }

    public static string CommandTypeSizeUpToolBarName {
        get{
return GetString("CommandTypeSizeUpToolBarName");
        }
    }

    public static string CommandTypeSizeUpToolBarDesc {
        get{
return GetString("CommandTypeSizeUpToolBarDesc");
        }
    }

    public static string EnableToolBarLabelContent {
        get{
return GetString("EnableToolBarLabelContent");
        }
    }

    public static string ThisConditionMustBeSatisfiedMessage {
        get{
return GetString("ThisConditionMustBeSatisfiedMessage");
        }
    }

    /// <summary>
    /// Three DisplacementMap keys (effect name, group name and draw group name) are read by three
    /// separate getters.
    /// </summary>
    public static string DisplacementMapEffectName {
        get{
return GetString("DisplacementMapEffectName");
        }
    }

    public static string DisplacementMapGroupName {
        get{
return GetString("DisplacementMapGroupName");
        }
    }

    public static string DisplacementMapDrawGroupName {
        get{
return GetString("DisplacementMapDrawGroupName");
        }
    }

    /// <summary>
    /// Reading CanNotGetDirectoryMessage touches no file system; the only call made is GetString
    /// with this key.
    /// </summary>
    public static string CanNotGetDirectoryMessage {
        get{
return GetString("CanNotGetDirectoryMessage");
        }
    }

    /// <summary>
    /// TextItemName, TextGroupName and TextItemTextName each pass their own literal, so a caller
    /// using the wrong one compiles fine but shows different text.
    /// </summary>
    public static string TextItemName {
        get{
return GetString("TextItemName");
        }
    }

    public static string TextGroupName {
        get{
return GetString("TextGroupName");
        }
    }

    public static string TextItemTextName {
        get{
return GetString("TextItemTextName");
        }
    }

    public static string CommandTypeAddTextItemName {
        get{
return GetString("CommandTypeAddTextItemName");
        }
    }

    public static string CommandTypeAddTextItemDesc {
        get{
return GetString("CommandTypeAddTextItemDesc");
        }
    }

    public static string ItemTemplateGroupTextItemName {
        get{
return GetString("ItemTemplateGroupTextItemName");
        }
    }

    public static string ItemTemplateGroupTextItemDesc {
        get{
return GetString("ItemTemplateGroupTextItemDesc");
        }
    }

    /// <summary>
    /// The app-shortcut Name/Desc pair and CreateShortcutMenuHeader are three keys, and reading
    /// them creates no shortcut file.
    /// </summary>
    public static string CommandTypeCreateAppShortcutName {
        get{
return GetString("CommandTypeCreateAppShortcutName");
        }
    }

    public static string CommandTypeCreateAppShortcutDesc {
        get{
return GetString("CommandTypeCreateAppShortcutDesc");
        }
    }

    public static string CreateShortcutMenuHeader {
        get{
return GetString("CreateShortcutMenuHeader");
        }
    }

    public static string ShortcutFileCreated {
        get{
return GetString("ShortcutFileCreated");
        }
    }

    /// <summary>
    /// The Default members from here come as Name then Desc pairs, twelve pairs through
    /// DeleteTimelineSpaceUIVisibility, and each member of a pair is its own lookup.
    /// </summary>
    public static string LanguageDefaultName {
        get{
return GetString("LanguageDefaultName");
        }
    }

    public static string LanguageDefaultDesc {
        get{
return GetString("LanguageDefaultDesc");
        }
    }

    public static string MFSourceReaderModeDefaultName {
        get{
return GetString("MFSourceReaderModeDefaultName");
        }
    }

    public static string MFSourceReaderModeDefaultDesc {
        get{
return GetString("MFSourceReaderModeDefaultDesc");
        }
    }

    public static string ExoResamplerModeDefaultName {
        get{
return GetString("ExoResamplerModeDefaultName");
        }
    }

    public static string ExoResamplerModeDefaultDesc {
        get{
return GetString("ExoResamplerModeDefaultDesc");
        }
    }

    public static string InterpolationModeDefaultName {
        get{
return GetString("InterpolationModeDefaultName");
        }
    }

    public static string InterpolationModeDefaultDesc {
        get{
return GetString("InterpolationModeDefaultDesc");
        }
    }

    public static string AddFileItemModeDefaultName {
        get{
return GetString("AddFileItemModeDefaultName");
        }
    }

    public static string AddFileItemModeDefaultDesc {
        get{
return GetString("AddFileItemModeDefaultDesc");
        }
    }

    /// <summary>
    /// ResamplerModeDefaultName and ExoResamplerModeDefaultName above differ only by the Exo
    /// prefix, yet they are different keys with independent results.
    /// </summary>
    public static string ResamplerModeDefaultName {
        get{
return GetString("ResamplerModeDefaultName");
        }
    }

    public static string ResamplerModeDefaultDesc {
        get{
return GetString("ResamplerModeDefaultDesc");
        }
    }

    public static string TimelineWaveformVisibilityDefaultName {
        get{
return GetString("TimelineWaveformVisibilityDefaultName");
        }
    }

    public static string TimelineWaveformVisibilityDefaultDesc {
        get{
return GetString("TimelineWaveformVisibilityDefaultDesc");
        }
    }

    public static string AddItemsOrientationDefaultName {
        get{
return GetString("AddItemsOrientationDefaultName");
        }
    }

    public static string AddItemsOrientationDefaultDesc {
        get{
return GetString("AddItemsOrientationDefaultDesc");
        }
    }

    public static string SelectItemOnSeekModeDefaultName {
        get{
return GetString("SelectItemOnSeekModeDefaultName");
        }
    }

    public static string SelectItemOnSeekModeDefaultDesc {
        get{
return GetString("SelectItemOnSeekModeDefaultDesc");
        }
    }

    public static string DeleteItemSpaceUIVisibilityDefaultName {
        get{
return GetString("DeleteItemSpaceUIVisibilityDefaultName");
        }
    }

    public static string DeleteItemSpaceUIVisibilityDefaultDesc {
        get{
return GetString("DeleteItemSpaceUIVisibilityDefaultDesc");
        }
    }

    public static string HardwareDecodeModeDefaultName {
        get{
return GetString("HardwareDecodeModeDefaultName");
        }
    }

    public static string HardwareDecodeModeDefaultDesc {
        get{
return GetString("HardwareDecodeModeDefaultDesc");
        }
    }

    public static string DeleteTimelineSpaceUIVisibilityDefaultName {
        get{
return GetString("DeleteTimelineSpaceUIVisibilityDefaultName");
        }
    }

    public static string DeleteTimelineSpaceUIVisibilityDefaultDesc {
        get{
return GetString("DeleteTimelineSpaceUIVisibilityDefaultDesc");
        }
    }

    /// <summary>
    /// CommandTypeSetToDefaultItem Name/Desc, SetToDefaultMenuHeader and SetToDefaultButtonContent
    /// are four keys, and none of their getters resets anything.
    /// </summary>
    public static string CommandTypeSetToDefaultItemName {
        get{
return GetString("CommandTypeSetToDefaultItemName");
        }
    }

    public static string CommandTypeSetToDefaultItemDesc {
        get{
return GetString("CommandTypeSetToDefaultItemDesc");
        }
    }

    public static string SetToDefaultMenuHeader {
        get{
return GetString("SetToDefaultMenuHeader");
        }
    }

    public static string SetToDefaultButtonContent {
        get{
return GetString("SetToDefaultButtonContent");
        }
    }

    public static string EffectSaveButtonToolTip {
        get{
return GetString("EffectSaveButtonToolTip");
        }
    }

    public static string GetDefaultTransitionFilesFailedMessage {
        get{
return GetString("GetDefaultTransitionFilesFailedMessage");
        }
    }

    /// <summary>
    /// The template members from here (add, save, delete, editor placeholders and more) each fetch
    /// one fixed key, and none reads or writes template files.
    /// </summary>
    public static string CommandTypeAddTemplateItemName {
        get{
return GetString("CommandTypeAddTemplateItemName");
        }
    }

    public static string CommandTypeAddTemplateItemDesc {
        get{
return GetString("CommandTypeAddTemplateItemDesc");
        }
    }

    public static string TemplatesMenuHeader {
        get{
return GetString("TemplatesMenuHeader");
        }
    }

    public static string TemplateButtonToolTip {
        get{
return GetString("TemplateButtonToolTip");
        }
    }

    public static string EffectTemplateGroupName {
        get{
return GetString("EffectTemplateGroupName");
        }
    }

    public static string AddItemsFromTemplateMenuHeader {
        get{
return GetString("AddItemsFromTemplateMenuHeader");
        }
    }

    public static string EffectSaveTemplateButtonToolTip {
        get{
return GetString("EffectSaveTemplateButtonToolTip");
        }
    }

    public static string CommandTypeSaveTemplateName {
        get{
return GetString("CommandTypeSaveTemplateName");
        }
    }

    public static string CommandTypeSaveTemplateDesc {
        get{
return GetString("CommandTypeSaveTemplateDesc");
        }
    }

    public static string TemplateWindowTitle {
        get{
return GetString("TemplateWindowTitle");
        }
    }

    public static string CommandTypeDeleteTemplateName {
        get{
return GetString("CommandTypeDeleteTemplateName");
        }
    }

    public static string CommandTypeDeleteTemplateDesc {
        get{
return GetString("CommandTypeDeleteTemplateDesc");
        }
    }

    public static string DeleteTemplateButtonToolTip {
        get{
return GetString("DeleteTemplateButtonToolTip");
        }
    }

    /// <summary>
    /// EffectTemplateEditorPlaceHolder and TemplateEditorPlaceHolder are distinct keys and may
    /// return different text.
    /// </summary>
    public static string EffectTemplateEditorPlaceHolder {
        get{
return GetString("EffectTemplateEditorPlaceHolder");
        }
    }

    public static string TemplateEditorPlaceHolder {
        get{
return GetString("TemplateEditorPlaceHolder");
        }
    }

    public static string ZoomEffectIsNearestNeighborName {
        get{
return GetString("ZoomEffectIsNearestNeighborName");
        }
    }

    public static string CopyTransitionFileFailedMessage {
        get{
return GetString("CopyTransitionFileFailedMessage");
        }
    }

    public static string MosaicTypeDelaunayName {
        get{
return GetString("MosaicTypeDelaunayName");
        }
    }

    public static string MosaicTypeDelaunayDesc {
        get{
return GetString("MosaicTypeDelaunayDesc");
        }
    }

    /// <summary>
    /// Four more None-named members follow this one across the command and template groups; sharing
    /// None in the name does not make them share a key.
    /// </summary>
    public static string AnimationSliderNoneMenuHeader {
        get{
return GetString("AnimationSliderNoneMenuHeader");
        }
    }

    public static string CommandTypeNoneName {
        get{
return GetString("CommandTypeNoneName");
        }
    }

    public static string CommandTypeNoneDesc {
        get{
return GetString("CommandTypeNoneDesc");
        }
    }

    public static string ItemTemplateGroupNoneName {
        get{
return GetString("ItemTemplateGroupNoneName");
        }
    }

    public static string ItemTemplateGroupNoneDesc {
        get{
return GetString("ItemTemplateGroupNoneDesc");
        }
    }

    public static string StyleNormalName {
        get{
return GetString("StyleNormalName");
        }
    }

    public static string StyleNormalDesc {
        get{
return GetString("StyleNormalDesc");
        }
    }

    /// <summary>
    /// The MediaFoundation resampler pair reads two keys that are distinct from the
    /// ResamplerModeDefault pair above, so the mode texts stay separate.
    /// </summary>
    public static string ResamplerModeMediaFoundationName {
        get{
return GetString("ResamplerModeMediaFoundationName");
        }
    }

    public static string ResamplerModeMediaFoundationDesc {
        get{
return GetString("ResamplerModeMediaFoundationDesc");
        }
    }

    public static string NicoVideoCheckerExpanderHeader {
        get{
return GetString("NicoVideoCheckerExpanderHeader");
        }
    }

    /// <summary>
    /// Preset720pTitle and Preset1080pTitle return text only; these getters read or apply no
    /// resolution or other setting.
    /// </summary>
    public static string Preset720pTitle {
        get{
return GetString("Preset720pTitle");
        }
    }

    public static string Preset1080pTitle {
        get{
return GetString("Preset1080pTitle");
        }
    }

    public static string RecommendedByNicoNico {
        get{
return GetString("RecommendedByNicoNico");
        }
    }

    public static string PolarTransformEffectTwistAngleName {
        get{
return GetString("PolarTransformEffectTwistAngleName");
        }
    }

    public static string PolarTransformEffectTwistAngleDesc {
        get{
return GetString("PolarTransformEffectTwistAngleDesc");
        }
    }

    /// <summary>
    /// NoiseEffectName and NoiseGroupName are separate keys, and the BasicNoiseParameter Desc
    /// members after them cover speed X, Y and Z, strength, and scale X and Y, one key each.
    /// </summary>
    public static string NoiseEffectName {
        get{
return GetString("NoiseEffectName");
        }
    }

    public static string NoiseGroupName {
        get{
return GetString("NoiseGroupName");
        }
    }

    public static string BasicNoiseParameterBaseSpeedXDesc {
        get{
return GetString("BasicNoiseParameterBaseSpeedXDesc");
        }
    }

    public static string BasicNoiseParameterBaseSpeedYDesc {
        get{
return GetString("BasicNoiseParameterBaseSpeedYDesc");
        }
    }

    public static string BasicNoiseParameterBaseStrengthDesc {
        get{
return GetString("BasicNoiseParameterBaseStrengthDesc");
        }
    }

    public static string NoiseEffectNoiseTypeDesc {
        get{
return GetString("NoiseEffectNoiseTypeDesc");
        }
    }

    public static string BasicNoiseParameterBaseScaleXDesc {
        get{
return GetString("BasicNoiseParameterBaseScaleXDesc");
        }
    }

    public static string BasicNoiseParameterBaseScaleYDesc {
        get{
return GetString("BasicNoiseParameterBaseScaleYDesc");
        }
    }

    public static string BasicNoiseParameterBaseSpeedZDesc {
        get{
return GetString("BasicNoiseParameterBaseSpeedZDesc");
        }
    }

    public static string EncodeFixNoiseLabelContent {
        get{
return GetString("EncodeFixNoiseLabelContent");
        }
    }

    public static string DisabledFixNoiseMessage {
        get{
return GetString("DisabledFixNoiseMessage");
        }
    }

    /// <summary>
    /// The text is returned untouched; if a caller passes it to string.Format, the arguments it
    /// supplies must line up with the text's placeholders, which this getter never checks.
    /// </summary>
    public static string VersionsComboBoxItemStringFormat {
        get{
return GetString("VersionsComboBoxItemStringFormat");
        }
    }

    /// <summary>
    /// The failed and plain version-list messages are two keys, so a caller reporting an error must
    /// pick the Failed member explicitly.
    /// </summary>
    public static string UpdaterGetVersionListFailedMessage {
        get{
return GetString("UpdaterGetVersionListFailedMessage");
        }
    }

    public static string UpdaterGetVersionListMessage {
        get{
return GetString("UpdaterGetVersionListMessage");
        }
    }

    public static string UpdaterWindowTitle {
        get{
return GetString("UpdaterWindowTitle");
        }
    }

    /// <summary>
    /// The AnimationTachieManager members use long keys copied verbatim from their names; GetString
    /// receives the full literal, with nothing shortened or split.
    /// </summary>
    public static string AnimationTachieManagerDisplayOrUsedByAnotherProcessMessage {
        get{
return GetString("AnimationTachieManagerDisplayOrUsedByAnotherProcessMessage");
        }
    }

    public static string AnimationTachieManagerUsedByAnotherProcess {
        get{
return GetString("AnimationTachieManagerUsedByAnotherProcess");
        }
    }

    public static string PsdTachieManagerAnimationOrderLabelContent {
        get{
return GetString("PsdTachieManagerAnimationOrderLabelContent");
        }
    }

    public static string AnimationTachieManagerPartsNameLabel {
        get{
return GetString("AnimationTachieManagerPartsNameLabel");
        }
    }

    /// <summary>
    /// EncodeHardwareLabelContent and EnableHardwareDecodingLabelContent are separate keys even
    /// though both names mention hardware.
    /// </summary>
    public static string EncodeHardwareLabelContent {
        get{
return GetString("EncodeHardwareLabelContent");
        }
    }

    public static string EnableHardwareDecodingLabelContent {
        get{
return GetString("EnableHardwareDecodingLabelContent");
        }
    }

    public static string AboutHardwareDecodingGroupBoxHeader {
        get{
return GetString("AboutHardwareDecodingGroupBoxHeader");
        }
    }

    /// <summary>
    /// AIVOICEVoiceStyleJSParameterJoyName and its Desc member are two independent lookups, and
    /// neither reads any voice engine state.
    /// </summary>
    public static string AIVOICEVoiceStyleJSParameterJoyName {
        get{
return GetString("AIVOICEVoiceStyleJSParameterJoyName");
        }
    }

    public static string AIVOICEVoiceStyleJSParameterJoyDesc {
        get{
return GetString("AIVOICEVoiceStyleJSParameterJoyDesc");
        }
    }

    /// <summary>
    /// Bounce and, further down, Elastic each have an AnimationSlider menu header and an EasingType
    /// name, four keys in total.
    /// </summary>
    public static string AnimationSliderBounceMenuHeader {
        get{
return GetString("AnimationSliderBounceMenuHeader");
        }
    }

    public static string EasingTypeBounceName {
        get{
return GetString("EasingTypeBounceName");
        }
    }

    public static string ProxyPasswordLabelContent {
        get{
return GetString("ProxyPasswordLabelContent");
        }
    }

    public static string InOutTransitionEffectFileName {
        get{
return GetString("InOutTransitionEffectFileName");
        }
    }

    public static string BackupExpanderHeader {
        get{
return GetString("BackupExpanderHeader");
        }
    }

    public static string RestoreProjectFromBackupMenuHeader {
        get{
return GetString("RestoreProjectFromBackupMenuHeader");
        }
    }

    /// <summary>
    /// The literal matches the property name letter for letter, so a search for either one in the
    /// code also finds the key.
    /// </summary>
    public static string CompitingHashProgressMessage {
        get{
return GetString("CompitingHashProgressMessage");
        }
    }

    public static string AnimationSliderElasticMenuHeader {
        get{
return GetString("AnimationSliderElasticMenuHeader");
        }
    }

    public static string EasingTypeElasticName {
        get{
return GetString("EasingTypeElasticName");
        }
    }

    public static string FFmpegCommandMayNotApplied {
        get{
return GetString("FFmpegCommandMayNotApplied");
        }
    }

    /// <summary>
    /// ColorSettingsName and ColorPaletteDefaultName return text only; these getters produce no
    /// color value or palette.
    /// </summary>
    public static string ColorSettingsName {
        get{
return GetString("ColorSettingsName");
        }
    }

    public static string ColorPaletteDefaultName {
        get{
return GetString("ColorPaletteDefaultName");
        }
    }

    /// <summary>
    /// The character, audio, video and voice pan names are four keys; each property returns its own
    /// text, and none is derived from another.
    /// </summary>
    public static string CharacterPanName {
        get{
return GetString("CharacterPanName");
        }
    }

    public static string AudioItemPanName {
        get{
return GetString("AudioItemPanName");
        }
    }

    public static string VideoItemPanName {
        get{
return GetString("VideoItemPanName");
        }
    }

    public static string VoiceItemPanName {
        get{
return GetString("VoiceItemPanName");
        }
    }

    public static string CeVIOAIVoiceParameterTsuzumiP5Name {
        get{
return GetString("CeVIOAIVoiceParameterTsuzumiP5Name");
        }
    }

    public static string CeVIOAIVoiceParameterTsuzumiP5Desc {
        get{
return GetString("CeVIOAIVoiceParameterTsuzumiP5Desc");
        }
    }

    public static string CoeFontVoiceParameterPitchName {
        get{
return GetString("CoeFontVoiceParameterPitchName");
        }
    }

    public static string VideoBitRateModeCustomDesc {
        get{
return GetString("VideoBitRateModeCustomDesc");
        }
    }

    /// <summary>
    /// The four SelectRight, Down, Left and Up commands each have a Name and a Desc key, eight
    /// lookups with no shared state between them.
    /// </summary>
    public static string CommandTypeSelectRightItemName {
        get{
return GetString("CommandTypeSelectRightItemName");
        }
    }

    public static string CommandTypeSelectRightItemDesc {
        get{
return GetString("CommandTypeSelectRightItemDesc");
        }
    }

    public static string CommandTypeSelectDownItemName {
        get{
return GetString("CommandTypeSelectDownItemName");
        }
    }

    public static string CommandTypeSelectDownItemDesc {
        get{
return GetString("CommandTypeSelectDownItemDesc");
        }
    }

    public static string CommandTypeSelectLeftItemName {
        get{
return GetString("CommandTypeSelectLeftItemName");
        }
    }

    public static string CommandTypeSelectLeftItemDesc {
        get{
return GetString("CommandTypeSelectLeftItemDesc");
        }
    }

    public static string CommandTypeSelectUpItemName {
        get{
return GetString("CommandTypeSelectUpItemName");
        }
    }

    public static string CommandTypeSelectUpItemDesc {
        get{
return GetString("CommandTypeSelectUpItemDesc");
        }
    }

    /// <summary>
    /// FileSettingsName, like each member here, gives back a string from one fixed key and nothing
    /// else.
    /// </summary>
    public static string FileSettingsName {
        get{
return GetString("FileSettingsName");
        }
    }

    /// <summary>
    /// This property returns label text only; it does not hold or check a file path, whatever its
    /// name suggests.
    /// </summary>
    public static string PsdTachieCharacterParameterFilePathName {
        get{
return GetString("PsdTachieCharacterParameterFilePathName");
        }
    }

    public static string PsdTachieCharacterParameterFilePathDesc {
        get{
return GetString("PsdTachieCharacterParameterFilePathDesc");
        }
    }

    /// <summary>
    /// FaceParameterFaceName and ItemParameterDefaultFaceName below pass different literals and so
    /// may return different text.
    /// </summary>
    public static string FaceParameterFaceName {
        get{
return GetString("FaceParameterFaceName");
        }
    }

    public static string ItemParameterDefaultFaceName {
        get{
return GetString("ItemParameterDefaultFaceName");
        }
    }
}
