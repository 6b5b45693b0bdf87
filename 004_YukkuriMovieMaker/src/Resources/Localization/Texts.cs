/*
 * Exposes user-interface text as static read-only string properties on the partial class Texts,
 * which also declares that it implements ILocalizePlugin. Every property has an expression body
 * that passes a fixed string key to GetString and returns that call's result. The key is always
 * spelled exactly like the property that holds it. Nothing in this file stores or caches a result,
 * so each read of a property makes a new GetString call. The properties share no state here and
 * need no call order, so callers may read any of them at any time and in any order.
 */
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.Resources.Localization
{
    public partial class Texts : ILocalizePlugin
    {
        /// <summary>
        /// Each getter below follows one pattern: the key passed to GetString is a string literal
        /// that copies the property's own name. It is not derived from the name, so renaming only
        /// the identifier leaves the old key in place, and the literal has to be edited by hand to
        /// match. Because the getter is an expression body rather than an auto-property with an
        /// initializer, the lookup runs on every read instead of once when the type loads.
        /// </summary>
        public static string AnimationTachieManagerAnimationOrderLabel => GetString("AnimationTachieManagerAnimationOrderLabel");
        /// <summary>
        /// The Increase and Decrease tooltip keys are separate entries that differ only in their
        /// verb. Swapping the two literals would swap the texts without any compile error, because
        /// every key is an untyped string.
        /// </summary>
        public static string AnimationTachieManagerIncreaseAnimationButtonToolTip => GetString("AnimationTachieManagerIncreaseAnimationButtonToolTip");
        public static string AnimationTachieManagerDecreaseAnimationButtonToolTip => GetString("AnimationTachieManagerDecreaseAnimationButtonToolTip");
        public static string AnimationDetailsGroupName => GetString("AnimationDetailsGroupName");
        /// <summary>
        /// Keys that end in Name and Desc form pairs for a single concept, such as this application
        /// resource type. Each half is its own literal and is looked up on its own, so adding a new
        /// concept means adding both properties, or one half is left without a key.
        /// </summary>
        public static string TimelineResourceTypeApplicationName => GetString("TimelineResourceTypeApplicationName");
        public static string TimelineResourceTypeApplicationDesc => GetString("TimelineResourceTypeApplicationDesc");
        /// <summary>
        /// The getter is static and needs no instance, so code such as a global exception path can
        /// read it without constructing Texts. The returned value is whatever GetString yields at
        /// the moment of that read.
        /// </summary>
        public static string UnhandledExceptionMessage => GetString("UnhandledExceptionMessage");
        public static string CommandTypeOpenApplicationDirectoryName => GetString("CommandTypeOpenApplicationDirectoryName");
        public static string CommandTypeOpenApplicationDirectoryDesc => GetString("CommandTypeOpenApplicationDirectoryDesc");
        public static string VOICEVOXApplicationsExpanderHeader => GetString("VOICEVOXApplicationsExpanderHeader");
        public static string VOICEVOXApplicationNameLabel => GetString("VOICEVOXApplicationNameLabel");
        /// <summary>
        /// The properties are not grouped in any enforced order, and related keys such as the
        /// ItalicName entries that follow sit next to unrelated ones. Finding a key means searching
        /// by name rather than relying on its position in the file.
        /// </summary>
        public static string AllialName => GetString("AllialName");
        public static string CharacterItalicName => GetString("CharacterItalicName");
        public static string TextItemItalicName => GetString("TextItemItalicName");
        public static string VoiceItemItalicName => GetString("VoiceItemItalicName");
        public static string TimerShapeParameterItalicName => GetString("TimerShapeParameterItalicName");
        /// <summary>
        /// Installed and NotInstalled are two separate keys for opposite states. Choosing between
        /// them is left to the caller, since nothing in this file takes a flag.
        /// </summary>
        public static string InstalledMessage => GetString("InstalledMessage");
        public static string NotInstalledMessage => GetString("NotInstalledMessage");
        public static string VoiceComboBoxNeedInstallToolTip => GetString("VoiceComboBoxNeedInstallToolTip");
        /// <summary>
        /// The literal is used verbatim, so any change to its letters changes which entry GetString
        /// is asked for, even when the property name stays the same.
        /// </summary>
        public static string UpdaterSelectVersionMessage => GetString("UpdaterSelectVersionMessage");
        public static string UpdaterVersionNotSelecterMessage => GetString("UpdaterVersionNotSelecterMessage");
        public static string InstallStatusGroupBoxHeader => GetString("InstallStatusGroupBoxHeader");
        public static string VOICEVOXEditorIntonationTabHeader => GetString("VOICEVOXEditorIntonationTabHeader");
        public static string DictionaryImportButtonContent => GetString("DictionaryImportButtonContent");
        public static string WindowedMenuHeader => GetString("WindowedMenuHeader");
        public static string DictionaryExportButtonContent => GetString("DictionaryExportButtonContent");
        /// <summary>
        /// The EchoIsEnabledDesc keys that follow repeat one idea for four owners: Character,
        /// AudioItem, VideoItem and VoiceItem. Each owner has its own key, so changing one text
        /// leaves the other three untouched.
        /// </summary>
        public static string EchoGroupName => GetString("EchoGroupName");
        public static string CharacterEchoIsEnabledDesc => GetString("CharacterEchoIsEnabledDesc");
        public static string AudioItemEchoIsEnabledDesc => GetString("AudioItemEchoIsEnabledDesc");
        public static string VideoItemEchoIsEnabledDesc => GetString("VideoItemEchoIsEnabledDesc");
        public static string VoiceItemEchoIsEnabledDesc => GetString("VoiceItemEchoIsEnabledDesc");
        /// <summary>
        /// The VideoEffects keys name which effect list a description belongs to, such as subtitle
        /// or portrait. Because each list has its own Name and Desc literals, adding a new effect
        /// list needs a new pair rather than reusing these.
        /// </summary>
        public static string CharacterJimakuVideoEffectsName => GetString("CharacterJimakuVideoEffectsName");
        public static string CharacterJimakuVideoEffectsDesc => GetString("CharacterJimakuVideoEffectsDesc");
        public static string CharacterTachieItemVideoEffectsName => GetString("CharacterTachieItemVideoEffectsName");
        public static string CharacterTachieItemVideoEffectsDesc => GetString("CharacterTachieItemVideoEffectsDesc");
        public static string CharacterTachieDefaultFaceEffectsName => GetString("CharacterTachieDefaultFaceEffectsName");
        public static string CharacterTachieDefaultFaceEffectsDesc => GetString("CharacterTachieDefaultFaceEffectsDesc");
        public static string EffectSettingsName => GetString("EffectSettingsName");
        public static string EffectItemName => GetString("EffectItemName");
        public static string EffectGroupName => GetString("EffectGroupName");
        public static string VoiceItemJimakuVideoEffectsName => GetString("VoiceItemJimakuVideoEffectsName");
        public static string VoiceItemJimakuVideoEffectsDesc => GetString("VoiceItemJimakuVideoEffectsDesc");
        public static string CommandTypeAddEffectItemName => GetString("CommandTypeAddEffectItemName");
        public static string CommandTypeAddEffectItemDesc => GetString("CommandTypeAddEffectItemDesc");
        public static string ItemTemplateGroupEffectItemName => GetString("ItemTemplateGroupEffectItemName");
        public static string ItemTemplateGroupEffectItemDesc => GetString("ItemTemplateGroupEffectItemDesc");
        /// <summary>
        /// Four in-out effect kinds (Crash, Base, Jump and Transition) each get their own
        /// EffectTimeSeconds description key instead of sharing one. Editing the literal of one
        /// changes only that effect's lookup.
        /// </summary>
        public static string InOutCrashEffectEffectTimeSecondsDesc => GetString("InOutCrashEffectEffectTimeSecondsDesc");
        public static string InOutEffectBaseEffectTimeSecondsDesc => GetString("InOutEffectBaseEffectTimeSecondsDesc");
        public static string InOutJumpEffectEffectTimeSecondsDesc => GetString("InOutJumpEffectEffectTimeSecondsDesc");
        public static string InOutTransitionEffectEffectTimeSecondsDesc => GetString("InOutTransitionEffectEffectTimeSecondsDesc");
        /// <summary>
        /// Copy, Paste and Clone tooltip keys for effects are independent literals. There is no
        /// shared prefix constant, so each must be spelled out in full.
        /// </summary>
        public static string EffectCopyMenuToolTip => GetString("EffectCopyMenuToolTip");
        public static string EffectPasteMenuToolTip => GetString("EffectPasteMenuToolTip");
        public static string EffectCloneMenuToolTip => GetString("EffectCloneMenuToolTip");
        public static string EffectItemShapeTypeDesc => GetString("EffectItemShapeTypeDesc");
        /// <summary>
        /// Read like the other properties, this title key causes a GetString call each time a
        /// dialog reads it, so every dialog reads the value as it stands at that moment.
        /// </summary>
        public static string ErrorDialogTitle => GetString("ErrorDialogTitle");
        public static string EncodeThreadLabelToolTip => GetString("EncodeThreadLabelToolTip");
        public static string EncodeSettingsExpanderHeader => GetString("EncodeSettingsExpanderHeader");
        public static string FFmpegEncodeSettingsExpanderHeader => GetString("FFmpegEncodeSettingsExpanderHeader");
        public static string EncodeSpeedLabelContent => GetString("EncodeSpeedLabelContent");
        /// <summary>
        /// The column-header and button keys here belong to settings screens for external voice
        /// services. They are only text keys, and nothing in this file connects to those services.
        /// </summary>
        public static string AmazonPollyAccountSettingsEngineColumnHeader => GetString("AmazonPollyAccountSettingsEngineColumnHeader");
        public static string VOICEVOXDeleteButtonToolTip => GetString("VOICEVOXDeleteButtonToolTip");
        public static string VOICEVOXAddButtonToolTip => GetString("VOICEVOXAddButtonToolTip");
        public static string BlendOverlayName => GetString("BlendOverlayName");
        public static string BlendOverlayDesc => GetString("BlendOverlayDesc");
        public static string FavoriteButtonToolTip => GetString("FavoriteButtonToolTip");
        public static string FontSettingsFavoriteColumnHeader => GetString("FontSettingsFavoriteColumnHeader");
        public static string ParameterBasePresetDummyDesc => GetString("ParameterBasePresetDummyDesc");
        /// <summary>
        /// The NeedUpdate, NotSupportedOS and InvalidOSVersion message keys form a family for the
        /// same situation shown in different places, for example OutputVideo versus Preview. Each
        /// place reads its own key, so one place's wording can change without the other.
        /// </summary>
        public static string OutputVideoNeedUpdateMessage => GetString("OutputVideoNeedUpdateMessage");
        public static string PreviewNeedUpdateMessage => GetString("PreviewNeedUpdateMessage");
        public static string NeedWindowsUpdateMessage => GetString("NeedWindowsUpdateMessage");
        public static string OutputVideoNotSupportedOSMessage => GetString("OutputVideoNotSupportedOSMessage");
        public static string PreviewNotSupportedOSMessage => GetString("PreviewNotSupportedOSMessage");
        public static string InvalidOSVersionMessage => GetString("InvalidOSVersionMessage");
        public static string ContactMenuHeader => GetString("ContactMenuHeader");
        public static string CommandTypeSplitCursorPositionName => GetString("CommandTypeSplitCursorPositionName");
        public static string CommandTypeSplitCursorPositionDesc => GetString("CommandTypeSplitCursorPositionDesc");
        /// <summary>
        /// The timer direction keys pair CountUp and CountDown, each with a Name and a Desc. That
        /// gives four literals for two enum-like choices.
        /// </summary>
        public static string TimerCountDirectionCountUpName => GetString("TimerCountDirectionCountUpName");
        public static string TimerCountDirectionCountUpDesc => GetString("TimerCountDirectionCountUpDesc");
        public static string TimerCountDirectionCountDownName => GetString("TimerCountDirectionCountDownName");
        public static string TimerCountDirectionCountDownDesc => GetString("TimerCountDirectionCountDownDesc");
        public static string TimerShapeParameterInitialValueDesc => GetString("TimerShapeParameterInitialValueDesc");
        public static string TimerShapeParameterPlaybackRateDesc => GetString("TimerShapeParameterPlaybackRateDesc");
        public static string TimerShapeParameterDirectionDesc => GetString("TimerShapeParameterDirectionDesc");
        /// <summary>
        /// Several keys ending in Custom appear here across unrelated features: palettes, presets,
        /// center points and fonts. They share a word but no key, so each is looked up on its own.
        /// </summary>
        public static string ColorSettingsCustomPalletName => GetString("ColorSettingsCustomPalletName");
        public static string AnimationTachieCustomPresetName => GetString("AnimationTachieCustomPresetName");
        public static string PsdTachieCustomPresetName => GetString("PsdTachieCustomPresetName");
        public static string PresetCustomTitle => GetString("PresetCustomTitle");
        public static string CenterPointModeCustomName => GetString("CenterPointModeCustomName");
        public static string CenterPointModeCustomDesc => GetString("CenterPointModeCustomDesc");
        public static string SkewCenterPointCustomName => GetString("SkewCenterPointCustomName");
        public static string SkewCenterPointCustomDesc => GetString("SkewCenterPointCustomDesc");
        public static string FontSettingsCustomFontTabHeader => GetString("FontSettingsCustomFontTabHeader");
        public static string CustomVoiceGroupName => GetString("CustomVoiceGroupName");
        public static string TimelineResourceTypeCustomVoiceName => GetString("TimelineResourceTypeCustomVoiceName");
        public static string TimelineResourceTypeCustomVoiceDesc => GetString("TimelineResourceTypeCustomVoiceDesc");
        public static string CoeAvatarVoiceParameterHuskyToneName => GetString("CoeAvatarVoiceParameterHuskyToneName");
        /// <summary>
        /// Only a label key is held here. The property returns text for the label, not any stored
        /// key value.
        /// </summary>
        public static string AzureKeyLabel => GetString("AzureKeyLabel");
        public static string ChromaKeyEffectColorName => GetString("ChromaKeyEffectColorName");
        public static string CreateCacheFileFailedMessage => GetString("CreateCacheFileFailedMessage");
        public static string VoiceListCharacterHeader => GetString("VoiceListCharacterHeader");
        public static string CharacterSettingsName => GetString("CharacterSettingsName");
        public static string TachieFaceItemCharacterName => GetString("TachieFaceItemCharacterName");
        public static string TachieFaceItemCharacterDesc => GetString("TachieFaceItemCharacterDesc");
        public static string TachieItemCharacterName => GetString("TachieItemCharacterName");
        public static string TachieItemCharacterDesc => GetString("TachieItemCharacterDesc");
        public static string VoiceItemCharacterName => GetString("VoiceItemCharacterName");
        public static string VoiceItemCharacterDesc => GetString("VoiceItemCharacterDesc");
        /// <summary>
        /// A single message key covers both the not-found report and the prompt to select a
        /// character. Any change to that combined wording is made in the text behind the key, not
        /// in code.
        /// </summary>
        public static string CharacterNotFoundAndSelectCharacterMessage => GetString("CharacterNotFoundAndSelectCharacterMessage");
        public static string JimakuVisibilityUseCharacterSettingName => GetString("JimakuVisibilityUseCharacterSettingName");
        public static string JimakuVisibilityUseCharacterSettingDesc => GetString("JimakuVisibilityUseCharacterSettingDesc");
        public static string CommandTypeOpenCharacterEditorWindowName => GetString("CommandTypeOpenCharacterEditorWindowName");
        public static string CommandTypeOpenCharacterEditorWindowDesc => GetString("CommandTypeOpenCharacterEditorWindowDesc");
        public static string CharacterNameDesc => GetString("CharacterNameDesc");
        /// <summary>
        /// The order buttons use Decrease before Increase in this block, the reverse of the
        /// animation buttons near the top. The file's order carries no meaning, so either pattern
        /// can be followed when adding keys.
        /// </summary>
        public static string DecreaseCharacterOrderButtonToolTip => GetString("DecreaseCharacterOrderButtonToolTip");
        public static string IncreaseCharacterOrderButtonToolTip => GetString("IncreaseCharacterOrderButtonToolTip");
        public static string CommandTypeChangeCharacterName => GetString("CommandTypeChangeCharacterName");
        public static string CommandTypeChangeCharacterDesc => GetString("CommandTypeChangeCharacterDesc");
        public static string VOICEVOXCharacterCountLabel => GetString("VOICEVOXCharacterCountLabel");
        public static string CharacterEditorWindowTitle => GetString("CharacterEditorWindowTitle");
        public static string CoeFontCharacterNameLabel => GetString("CoeFontCharacterNameLabel");
        public static string SHAREVOXCharacterTermsLabel => GetString("SHAREVOXCharacterTermsLabel");
        public static string CancelButtonContent => GetString("CancelButtonContent");
        public static string ProgressWindowCancelDialogMessage => GetString("ProgressWindowCancelDialogMessage");
        /// <summary>
        /// The Tsuzumi parameter keys differ only by the AI infix between two voice engines.
        /// Dropping or adding that infix points at the other engine's entry rather than failing.
        /// </summary>
        public static string CeVIOVoiceParameterTsuzumiP1Name => GetString("CeVIOVoiceParameterTsuzumiP1Name");
        public static string CeVIOVoiceParameterTsuzumiP1Desc => GetString("CeVIOVoiceParameterTsuzumiP1Desc");
        public static string CeVIOAIVoiceParameterTsuzumiP1Name => GetString("CeVIOAIVoiceParameterTsuzumiP1Name");
        public static string CeVIOAIVoiceParameterTsuzumiP1Desc => GetString("CeVIOAIVoiceParameterTsuzumiP1Desc");
        /// <summary>
        /// Wedge appears twice, once for ShapeType and once for MaskShapeType. The prefix keeps
        /// them as separate entries, so the shape and mask lists can word them differently.
        /// </summary>
        public static string ShapeTypeWedgeName => GetString("ShapeTypeWedgeName");
        public static string ShapeTypeWedgeDesc => GetString("ShapeTypeWedgeDesc");
        public static string MaskShapeTypeWedgeName => GetString("MaskShapeTypeWedgeName");
        public static string MaskShapeTypeWedgeDesc => GetString("MaskShapeTypeWedgeDesc");
        public static string ResamplerModeLinearName => GetString("ResamplerModeLinearName");
        public static string ResamplerModeLinearDesc => GetString("ResamplerModeLinearDesc");
        public static string GradientEffectName => GetString("GradientEffectName");
        public static string GradientGroupName => GetString("GradientGroupName");
        /// <summary>
        /// LayerLabelToolTip2 is a separate key whose numeric suffix is part of the literal. It is
        /// looked up independently of LayerLabelToolTip, and neither getter falls back to the
        /// other.
        /// </summary>
        public static string LayerLabelToolTip => GetString("LayerLabelToolTip");
        public static string LayerLabelToolTip2 => GetString("LayerLabelToolTip2");
        /// <summary>
        /// The vertical-line command keys (Open settings, Disable, Enable and Toggle) each have a
        /// Name and a Desc. The related grid-line button and menu keys use GridLine rather than
        /// VerticalLine in their names, so searching by one word does not find both groups.
        /// </summary>
        public static string CommandTypeOpenVerticalLineSettingsWindowName => GetString("CommandTypeOpenVerticalLineSettingsWindowName");
        public static string CommandTypeOpenVerticalLineSettingsWindowDesc => GetString("CommandTypeOpenVerticalLineSettingsWindowDesc");
        public static string CommandTypeDisableVerticalLineName => GetString("CommandTypeDisableVerticalLineName");
        public static string CommandTypeDisableVerticalLineDesc => GetString("CommandTypeDisableVerticalLineDesc");
        public static string DisableGridLineButtonToolTip => GetString("DisableGridLineButtonToolTip");
        public static string CommandTypeEnableVerticalLineName => GetString("CommandTypeEnableVerticalLineName");
        public static string CommandTypeEnableVerticalLineDesc => GetString("CommandTypeEnableVerticalLineDesc");
        public static string EnableGridLineButtonToolTip => GetString("EnableGridLineButtonToolTip");
        public static string EnableGridLineMenuHeader => GetString("EnableGridLineMenuHeader");
        public static string CommandTypeToggleVerticalLineName => GetString("CommandTypeToggleVerticalLineName");
        public static string CommandTypeToggleVerticalLineDesc => GetString("CommandTypeToggleVerticalLineDesc");
        public static string GridLineSettingsWindowTitle => GetString("GridLineSettingsWindowTitle");
        /// <summary>
        /// The IsClippingWithObjectAbove keys follow one suffix across several item kinds. The
        /// prefix decides the entry, for example Character versus CharacterTachie versus
        /// VoiceItemJimaku.
        /// </summary>
        public static string CharacterIsClippingWithObjectAboveName => GetString("CharacterIsClippingWithObjectAboveName");
        public static string CharacterTachieIsClippingWithObjectAboveName => GetString("CharacterTachieIsClippingWithObjectAboveName");
        public static string CropEffectName => GetString("CropEffectName");
        public static string CropGroupName => GetString("CropGroupName");
        public static string GroupItemIsClippingWithObjectAboveName => GetString("GroupItemIsClippingWithObjectAboveName");
        public static string VisualItemIsClippingWithObjectAboveName => GetString("VisualItemIsClippingWithObjectAboveName");
        public static string VoiceItemJimakuIsClippingWithObjectAboveName => GetString("VoiceItemJimakuIsClippingWithObjectAboveName");
        /// <summary>
        /// CharacterGroupNameName ends in Name twice. The first part is the concept being labelled
        /// and the trailing Name is the usual Name and Desc suffix, matched by
        /// CharacterGroupNameDesc on the next line.
        /// </summary>
        public static string CharacterGroupNameName => GetString("CharacterGroupNameName");
        public static string CharacterGroupNameDesc => GetString("CharacterGroupNameDesc");
        public static string GroupLabel => GetString("GroupLabel");
        /// <summary>
        /// Ungroup, Group and ToggleGroup are three separate commands, each with its own pair of
        /// keys. The toggle has its own text rather than being composed from the other two.
        /// </summary>
        public static string CommandTypeUngroupName => GetString("CommandTypeUngroupName");
        public static string CommandTypeUngroupDesc => GetString("CommandTypeUngroupDesc");
        public static string CommandTypeGroupName => GetString("CommandTypeGroupName");
        public static string CommandTypeGroupDesc => GetString("CommandTypeGroupDesc");
        public static string CommandTypeToggleGroupName => GetString("CommandTypeToggleGroupName");
        public static string CommandTypeToggleGroupDesc => GetString("CommandTypeToggleGroupDesc");
        public static string CommandTypeAddGroupItemName => GetString("CommandTypeAddGroupItemName");
        public static string CommandTypeAddGroupItemDesc => GetString("CommandTypeAddGroupItemDesc");
        public static string ItemTemplateGroupGroupItemName => GetString("ItemTemplateGroupGroupItemName");
        public static string ItemTemplateGroupGroupItemDesc => GetString("ItemTemplateGroupGroupItemDesc");
        public static string GroupItemName => GetString("GroupItemName");
        public static string GroupItemCompositeDesc => GetString("GroupItemCompositeDesc");
        public static string GroupItemGroupRangeDesc => GetString("GroupItemGroupRangeDesc");
        public static string ChromaKeyEffectName => GetString("ChromaKeyEffectName");
        public static string ChromaKeyGroupName => GetString("ChromaKeyGroupName");
        public static string ColorPickerCodeLabel => GetString("ColorPickerCodeLabel");
        public static string SeekSnappingLayerDistanceLabelToolTip => GetString("SeekSnappingLayerDistanceLabelToolTip");
        public static string TypeLinesHereLabel => GetString("TypeLinesHereLabel");
        public static string PsdTachieSelectCurrentLayerMenuHeader => GetString("PsdTachieSelectCurrentLayerMenuHeader");
        public static string FrameBufferItemDesc => GetString("FrameBufferItemDesc");
        public static string UpdaterVersionAlreadyInstalledMessage => GetString("UpdaterVersionAlreadyInstalledMessage");
        public static string MustAgreeToVoiceLicenseMessage => GetString("MustAgreeToVoiceLicenseMessage");
        public static string VoiceResourceNeedInstallMessage => GetString("VoiceResourceNeedInstallMessage");
        public static string CommandTypeCopyName => GetString("CommandTypeCopyName");
        public static string CommandTypeCopyDesc => GetString("CommandTypeCopyDesc");
        public static string CommandTypeCopyLayerName => GetString("CommandTypeCopyLayerName");
        public static string CommandTypeCopyLayerDesc => GetString("CommandTypeCopyLayerDesc");
        public static string EffectCopyMenuHeader => GetString("EffectCopyMenuHeader");
        public static string CopyingProgressMessage => GetString("CopyingProgressMessage");
        public static string FFmpegCommandLabelContent => GetString("FFmpegCommandLabelContent");
        /// <summary>
        /// The CommandLine keys are plain text lookups like all the others. This file does not
        /// parse arguments, so the text only describes command-line options that are handled
        /// elsewhere.
        /// </summary>
        public static string CommandLineYukkuri => GetString("CommandLineYukkuri");
        public static string CommandLineYukkuriLite => GetString("CommandLineYukkuriLite");
        public static string CommandLineEn => GetString("CommandLineEn");
        public static string CommandLineJa => GetString("CommandLineJa");
        public static string CommandLineVoicePluginName => GetString("CommandLineVoicePluginName");
        public static string CommandLineVoiceParameterArgsName => GetString("CommandLineVoiceParameterArgsName");
        public static string VideoBitRateModeNoneDesc => GetString("VideoBitRateModeNoneDesc");
        public static string CommandSettingsCommandNameColumnHeader => GetString("CommandSettingsCommandNameColumnHeader");
        /// <summary>
        /// The literal must match the stored entry letter for letter. Keeping the property name
        /// identical to it, as every property here does, is what lets a search for either one find
        /// both.
        /// </summary>
        public static string FeedBbackWindowPlaceHolder => GetString("FeedBbackWindowPlaceHolder");
        public static string GoogleTTSServiceAccountKeyFile => GetString("GoogleTTSServiceAccountKeyFile");
        public static string GoogleTTSJsonLabel => GetString("GoogleTTSJsonLabel");
        /// <summary>
        /// The size-related keys that follow span fonts, effects, mosaics and shape parameters.
        /// Each is keyed by its owning type and parameter, so two entries that read alike in the
        /// interface still come from different keys.
        /// </summary>
        public static string CharacterFontSizeName => GetString("CharacterFontSizeName");
        public static string DisplacementMapEffectSizeName => GetString("DisplacementMapEffectSizeName");
        public static string DisplacementMapEffectSizeDesc => GetString("DisplacementMapEffectSizeDesc");
        public static string GradientEffectSizeName => GetString("GradientEffectSizeName");
        public static string GradientEffectSizeDesc => GetString("GradientEffectSizeDesc");
        public static string InOutMosaicEffectValueName => GetString("InOutMosaicEffectValueName");
        public static string RadialBlurEffectBlurName => GetString("RadialBlurEffectBlurName");
        public static string TextItemFontSizeName => GetString("TextItemFontSizeName");
        public static string VoiceItemFontSizeName => GetString("VoiceItemFontSizeName");
        public static string SizeMosaicParameterBaseSizeName => GetString("SizeMosaicParameterBaseSizeName");
        public static string ConcentrationLineShapeParameterSizeName => GetString("ConcentrationLineShapeParameterSizeName");
        public static string ConcentrationLineShapeParameterSizeDesc => GetString("ConcentrationLineShapeParameterSizeDesc");
        public static string SizeAndAspectShapeParameterBaseSizeName => GetString("SizeAndAspectShapeParameterBaseSizeName");
        public static string TimerShapeParameterFontSizeName => GetString("TimerShapeParameterFontSizeName");
        public static string BasicNoiseParameterBaseScaleXName => GetString("BasicNoiseParameterBaseScaleXName");
        public static string BasicNoiseParameterBaseScaleYName => GetString("BasicNoiseParameterBaseScaleYName");
        public static string SizeModeSizeAspectName => GetString("SizeModeSizeAspectName");
        public static string SizeModeSizeAspectDesc => GetString("SizeModeSizeAspectDesc");
        public static string SizeAndAspectShapeParameterBaseSizeModeDesc => GetString("SizeAndAspectShapeParameterBaseSizeModeDesc");
        /// <summary>
        /// The IsHardBorderMode keys come in Name and Desc pairs for four effects, but not in
        /// adjacent order. The DirectionalBlur pair is split with its Desc placed after the others,
        /// and position has no effect on the lookup.
        /// </summary>
        public static string DirectionalBlurEffectIsHardBorderModeName => GetString("DirectionalBlurEffectIsHardBorderModeName");
        public static string GaussianBlurEffectIsHardBorderModeName => GetString("GaussianBlurEffectIsHardBorderModeName");
        public static string GaussianBlurEffectIsHardBorderModeDesc => GetString("GaussianBlurEffectIsHardBorderModeDesc");
        public static string RadialBlurEffectIsHardBorderModeName => GetString("RadialBlurEffectIsHardBorderModeName");
        public static string RadialBlurEffectIsHardBorderModeDesc => GetString("RadialBlurEffectIsHardBorderModeDesc");
        public static string RadialLightEffectIsHardBorderModeName => GetString("RadialLightEffectIsHardBorderModeName");
        public static string RadialLightEffectIsHardBorderModeDesc => GetString("RadialLightEffectIsHardBorderModeDesc");
        public static string DirectionalBlurEffectIsHardBorderModeDesc => GetString("DirectionalBlurEffectIsHardBorderModeDesc");
        public static string SizeAndAspectShapeParameterBaseSizeModeName => GetString("SizeAndAspectShapeParameterBaseSizeModeName");
        /// <summary>
        /// This key has neither a Name nor a Desc suffix. It is looked up as one standalone entry.
        /// </summary>
        public static string CeVIOSatoSasara => GetString("CeVIOSatoSasara");
        public static string CharacterCustomVoiceIncludeSubdirectoriesDesc => GetString("CharacterCustomVoiceIncludeSubdirectoriesDesc");
        public static string CharacterCustomVoiceIncludeSubdirectoriesName => GetString("CharacterCustomVoiceIncludeSubdirectoriesName");
        /// <summary>
        /// The thumbnail keys cover a file-name option and two save commands, one to a file and one
        /// to the clipboard. Each command has its own Name and Desc pair, so their texts can
        /// differ.
        /// </summary>
        public static string AddTimeStampToThumbnailFileNameLabelContent => GetString("AddTimeStampToThumbnailFileNameLabelContent");
        public static string CommandTypeSaveThumbnailToClipboardName => GetString("CommandTypeSaveThumbnailToClipboardName");
        public static string CommandTypeSaveThumbnailToClipboardDesc => GetString("CommandTypeSaveThumbnailToClipboardDesc");
        public static string CommandTypeSaveThumbnailName => GetString("CommandTypeSaveThumbnailName");
        public static string CommandTypeSaveThumbnailDesc => GetString("CommandTypeSaveThumbnailDesc");
        public static string ResamplerModeNearestNeighborName => GetString("ResamplerModeNearestNeighborName");
        public static string ResamplerModeNearestNeighborDesc => GetString("ResamplerModeNearestNeighborDesc");
        public static string CommandTypeSeekName => GetString("CommandTypeSeekName");
        public static string CommandTypeSeekDesc => GetString("CommandTypeSeekDesc");
        /// <summary>
        /// Like the other Label keys, this returns only the label text for a field and holds no
        /// credential.
        /// </summary>
        public static string AmazonPollyAccountSettingsSecretKeyLabel => GetString("AmazonPollyAccountSettingsSecretKeyLabel");
        /// <summary>
        /// This is the last key in this part of the partial class. New keys can be added anywhere
        /// in it with the same pattern: a static string property whose getter passes its own name,
        /// as a literal, to GetString.
        /// </summary>
        public static string SeekSnappingDistanceForSeekLabelToolTip => GetString("SeekSnappingDistanceForSeekLabelToolTip");
    }
}
