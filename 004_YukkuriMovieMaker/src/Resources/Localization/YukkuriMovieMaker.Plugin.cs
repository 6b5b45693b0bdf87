/*
 * Exposes each display string of the program as a read-only static property on a partial class
 * that also implements the plugin and localization-plugin interfaces. Every property in this file
 * is expression-bodied and passes its key, a string literal, to GetString, so the text is fetched
 * anew on each read and nothing is cached or stored here. The properties are independent of one
 * another: no shared state is touched in this file, and no call order is required before reading
 * any of them. Under the enabled nullable context, each property is declared to return a
 * non-nullable string.
 */
#nullable enable

namespace YukkuriMovieMaker.Resources.Localization
{
    public partial class Texts : YukkuriMovieMaker.Plugin.ILocalizePlugin, YukkuriMovieMaker.Plugin.IPlugin
    {
        /// <summary>
        /// Every member below follows this shape: a get-only property whose body is a single
        /// GetString call. Because the body runs on every access, two reads of the same property
        /// can return different text if GetString's result changes between them. The property
        /// itself adds no fallback, trimming or formatting; whatever GetString returns is handed
        /// straight to the caller.
        /// </summary>
        public static string CeVIOAIVoiceParameterTsuzumiP3Name => GetString("CeVIOAIVoiceParameterTsuzumiP3Name");
        /// <summary>
        /// Name and Desc members come in pairs with separate keys, so each half is a separate
        /// GetString call. Changing or removing one key's text leaves its partner untouched.
        /// </summary>
        public static string CeVIOAIVoiceParameterTsuzumiP3Desc => GetString("CeVIOAIVoiceParameterTsuzumiP3Desc");
        public static string CeVIOAIVoiceParameterChifuyuP3Name => GetString("CeVIOAIVoiceParameterChifuyuP3Name");
        public static string CeVIOAIVoiceParameterChifuyuP3Desc => GetString("CeVIOAIVoiceParameterChifuyuP3Desc");
        /// <summary>
        /// The key is a literal that happens to equal the property name. Renaming the property
        /// through a refactoring tool does not change the literal, so the lookup would keep using
        /// the old key unless the string is edited too.
        /// </summary>
        public static string CoeAvatarVoiceParameterAngryName => GetString("CoeAvatarVoiceParameterAngryName");
        public static string CoeAvatarVoiceParameterAngryDesc => GetString("CoeAvatarVoiceParameterAngryDesc");
        public static string AIVOICEVoiceStyleJASParameterAngerDesc => GetString("AIVOICEVoiceStyleJASParameterAngerDesc");
        public static string OutGetUpEffectLabel => GetString("OutGetUpEffectLabel");
        /// <summary>
        /// Properties in this class are static, so callers read them without creating an instance,
        /// even though the class also implements instance-style plugin interfaces.
        /// </summary>
        public static string EasingTypeLinearName => GetString("EasingTypeLinearName");
        public static string ChromaKeyEffectColorDesc => GetString("ChromaKeyEffectColorDesc");
        public static string AnimationTachiePluginName => GetString("AnimationTachiePluginName");
        public static string AnimationTachieManagerWindowTitle => GetString("AnimationTachieManagerWindowTitle");
        public static string TimelineResourceTypeVideoName => GetString("TimelineResourceTypeVideoName");
        public static string TimelineResourceTypeVideoDesc => GetString("TimelineResourceTypeVideoDesc");
        /// <summary>
        /// VideoItemName and VideoGroupName are distinct keys, so an item label and a group label
        /// can differ even where they read alike.
        /// </summary>
        public static string VideoItemName => GetString("VideoItemName");
        public static string VideoGroupName => GetString("VideoGroupName");
        public static string BackgroundImageEffectFilePathDesc => GetString("BackgroundImageEffectFilePathDesc");
        public static string TextureEffectFilePathDesc => GetString("TextureEffectFilePathDesc");
        public static string CommandTypeAddVideoItemName => GetString("CommandTypeAddVideoItemName");
        public static string CommandTypeAddVideoItemDesc => GetString("CommandTypeAddVideoItemDesc");
        public static string ItemTemplateGroupVideoItemName => GetString("ItemTemplateGroupVideoItemName");
        public static string ItemTemplateGroupVideoItemDesc => GetString("ItemTemplateGroupVideoItemDesc");
        public static string AudioItemAudioTrackIndexDesc => GetString("AudioItemAudioTrackIndexDesc");
        /// <summary>
        /// Message-style members such as this one return whatever text GetString yields for the
        /// key. Any placeholder substitution would have to happen at the call site, because this
        /// property applies none.
        /// </summary>
        public static string InvalidH264LevelMessage => GetString("InvalidH264LevelMessage");
        public static string CommandTypeOpenVideoInfoEditorWindowName => GetString("CommandTypeOpenVideoInfoEditorWindowName");
        public static string CommandTypeOpenVideoInfoEditorWindowDesc => GetString("CommandTypeOpenVideoInfoEditorWindowDesc");
        public static string CommandTypeSeekToStartName => GetString("CommandTypeSeekToStartName");
        public static string CommandTypeSeekToStartDesc => GetString("CommandTypeSeekToStartDesc");
        public static string EnableHomeButtonLabelContent => GetString("EnableHomeButtonLabelContent");
        public static string TotalTimeStatusToolTip => GetString("TotalTimeStatusToolTip");
        public static string VideoExportRangeDurationLabel => GetString("VideoExportRangeDurationLabel");
        /// <summary>
        /// Declaration order in this class carries no meaning. Properties are not indexed or
        /// enumerated here, so adding a new one anywhere in the list does not affect the others.
        /// </summary>
        public static string NicoVideoCheckerVideoDuration => GetString("NicoVideoCheckerVideoDuration");
        public static string CommandTypeSeekToEndName => GetString("CommandTypeSeekToEndName");
        public static string CommandTypeSeekToEndDesc => GetString("CommandTypeSeekToEndDesc");
        public static string EnableEndButtonLabelContent => GetString("EnableEndButtonLabelContent");
        public static string FileDialogMp4FilterName => GetString("FileDialogMp4FilterName");
        /// <summary>
        /// FileFileFilterName is a key of its own, separate from FileDialogMp4FilterName above, and
        /// the two are fetched independently.
        /// </summary>
        public static string FileFileFilterName => GetString("FileFileFilterName");
        public static string VideoItemFilePathDesc => GetString("VideoItemFilePathDesc");
        public static string OutputVideoFileFailedMessage => GetString("OutputVideoFileFailedMessage");
        public static string RotateVideoFrameButtonToolTip => GetString("RotateVideoFrameButtonToolTip");
        public static string AboutHardwareDecodingDetailText => GetString("AboutHardwareDecodingDetailText");
        public static string CommandTypeOutputVideoName => GetString("CommandTypeOutputVideoName");
        public static string CommandTypeOutputVideoDesc => GetString("CommandTypeOutputVideoDesc");
        public static string VideoOutputExpanderHeader => GetString("VideoOutputExpanderHeader");
        public static string VideoExportWindowTitle => GetString("VideoExportWindowTitle");
        public static string VideoExportModeLabel => GetString("VideoExportModeLabel");
        public static string VideoExportRangeLabel => GetString("VideoExportRangeLabel");
        /// <summary>
        /// GroupItemIsGroupOnlyDesc appears before its Name partner further down, because pairs are
        /// not kept adjacent in this list. Search by key rather than by position when editing a
        /// pair.
        /// </summary>
        public static string GroupItemIsGroupOnlyDesc => GetString("GroupItemIsGroupOnlyDesc");
        public static string VoiceResourceAgreeAndInstallButtonContent => GetString("VoiceResourceAgreeAndInstallButtonContent");
        public static string DisagreeButtonContent => GetString("DisagreeButtonContent");
        public static string AgreeButtonContent => GetString("AgreeButtonContent");
        public static string CoeFontAgreementWindowTitle => GetString("CoeFontAgreementWindowTitle");
        public static string GroupItemIsGroupOnlyName => GetString("GroupItemIsGroupOnlyName");
        public static string FeatureGroupName => GetString("FeatureGroupName");
        /// <summary>
        /// Several property families below differ only by prefix, such as the many SpeedName and
        /// SpeedDesc members. Each prefix is its own key, so each can carry different text even
        /// though the suffix matches.
        /// </summary>
        public static string VOICEVOXVoiceParameterStyleIDDesc => GetString("VOICEVOXVoiceParameterStyleIDDesc");
        public static string VoiceItemHatsuonDesc => GetString("VoiceItemHatsuonDesc");
        public static string AIVOICEVoiceParameterSpeedDesc => GetString("AIVOICEVoiceParameterSpeedDesc");
        public static string AquesTalk10VoiceParameterSpdDesc => GetString("AquesTalk10VoiceParameterSpdDesc");
        public static string CoeAvatarVoiceParameterSpeedDesc => GetString("CoeAvatarVoiceParameterSpeedDesc");
        public static string CoeFontVoiceParameterSpeedName => GetString("CoeFontVoiceParameterSpeedName");
        public static string CoeFontVoiceParameterSpeedDesc => GetString("CoeFontVoiceParameterSpeedDesc");
        public static string GoogleTTSVoiceParameterSpeedName => GetString("GoogleTTSVoiceParameterSpeedName");
        public static string GoogleTTSVoiceParameterSpeedDesc => GetString("GoogleTTSVoiceParameterSpeedDesc");
        public static string SAPIVoiceParameterSpeedName => GetString("SAPIVoiceParameterSpeedName");
        public static string SAPIVoiceParameterSpeedDesc => GetString("SAPIVoiceParameterSpeedDesc");
        public static string SAPIVoiceParameter20SpeedName => GetString("SAPIVoiceParameter20SpeedName");
        public static string SAPIVoiceParameter20SpeedDesc => GetString("SAPIVoiceParameter20SpeedDesc");
        /// <summary>
        /// VoiceParameterSpeedName and VoiceParameterSpeedDesc have no prefix. They are still plain
        /// keys, and nothing in this class makes the prefixed members fall back to them.
        /// </summary>
        public static string VoiceParameterSpeedName => GetString("VoiceParameterSpeedName");
        public static string VoiceParameterSpeedDesc => GetString("VoiceParameterSpeedDesc");
        public static string VOICEVOXVoiceParameterSpeedName => GetString("VOICEVOXVoiceParameterSpeedName");
        public static string VOICEVOXVoiceParameterSpeedDesc => GetString("VOICEVOXVoiceParameterSpeedDesc");
        /// <summary>
        /// Progress and status text, like the other members, is looked up on each read. A caller
        /// that shows it repeatedly triggers a GetString call every time.
        /// </summary>
        public static string LoadingProgressMessage => GetString("LoadingProgressMessage");
        public static string CoeFontVoiceParameterTotenDesc => GetString("CoeFontVoiceParameterTotenDesc");
        public static string CoeFontVoiceParameterTotenName => GetString("CoeFontVoiceParameterTotenName");
        public static string GradientTypeConvexName => GetString("GradientTypeConvexName");
        public static string GradientTypeConvexDesc => GetString("GradientTypeConvexDesc");
        public static string LanguageJaJpName => GetString("LanguageJaJpName");
        public static string LanguageJaJpDesc => GetString("LanguageJaJpDesc");
        /// <summary>
        /// Members without a Name or Desc suffix, such as this one, follow the same single-call
        /// pattern. The suffix is only part of the key literal and has no effect in this class.
        /// </summary>
        public static string CeVIOJapanese => GetString("CeVIOJapanese");
        public static string NoInputRequiredTextBoxPlaceHolderText => GetString("NoInputRequiredTextBoxPlaceHolderText");
        public static string ProxyEnablePasswordLabelContent => GetString("ProxyEnablePasswordLabelContent");
        public static string CoeFontPointMissingMessage => GetString("CoeFontPointMissingMessage");
        public static string ValidLicenseKeyToolTip => GetString("ValidLicenseKeyToolTip");
        public static string NamineRitsu => GetString("NamineRitsu");
        /// <summary>
        /// The three IsWaveformEnabledName members are separate keys for three item kinds. Editing
        /// the text for one does not change the other two.
        /// </summary>
        public static string AudioItemIsWaveformEnabledName => GetString("AudioItemIsWaveformEnabledName");
        public static string VideoItemIsWaveformEnabledName => GetString("VideoItemIsWaveformEnabledName");
        public static string VoiceItemIsWaveformEnabledName => GetString("VoiceItemIsWaveformEnabledName");
        public static string CreateWaveformFailure => GetString("CreateWaveformFailure");
        /// <summary>
        /// The Disable, Enable and Toggle command pairs each use two keys, so these six properties
        /// make six independent lookups.
        /// </summary>
        public static string CommandTypeDisableWaveformName => GetString("CommandTypeDisableWaveformName");
        public static string CommandTypeDisableWaveformDesc => GetString("CommandTypeDisableWaveformDesc");
        public static string CommandTypeEnableWaveformName => GetString("CommandTypeEnableWaveformName");
        public static string CommandTypeEnableWaveformDesc => GetString("CommandTypeEnableWaveformDesc");
        public static string CommandTypeToggleWaveformName => GetString("CommandTypeToggleWaveformName");
        public static string CommandTypeToggleWaveformDesc => GetString("CommandTypeToggleWaveformDesc");
        public static string WaveEffectWaveDirectionDesc => GetString("WaveEffectWaveDirectionDesc");
        /// <summary>
        /// Crash and InOutCrash sizes use parallel but separate keys. The InOut variant can
        /// therefore read differently from the plain one.
        /// </summary>
        public static string CrashEffectSizeName => GetString("CrashEffectSizeName");
        public static string InOutCrashEffectSizeName => GetString("InOutCrashEffectSizeName");
        public static string CrashEffectSizeDesc => GetString("CrashEffectSizeDesc");
        public static string InOutCrashEffectSizeDesc => GetString("InOutCrashEffectSizeDesc");
        public static string ShapeTypeBackgroundName => GetString("ShapeTypeBackgroundName");
        public static string ShapeTypeBackgroundDesc => GetString("ShapeTypeBackgroundDesc");
        public static string MaskShapeTypeBackgroundName => GetString("MaskShapeTypeBackgroundName");
        public static string MaskShapeTypeBackgroundDesc => GetString("MaskShapeTypeBackgroundDesc");
        /// <summary>
        /// FrameBufferItemIsAlphaEnabledName and its Desc partner follow the usual pair rule: two
        /// literals and two calls.
        /// </summary>
        public static string FrameBufferItemIsAlphaEnabledName => GetString("FrameBufferItemIsAlphaEnabledName");
        public static string FrameBufferItemIsAlphaEnabledDesc => GetString("FrameBufferItemIsAlphaEnabledDesc");
        public static string BackgroundImageEffectName => GetString("BackgroundImageEffectName");
        public static string BackgroundImageGroupName => GetString("BackgroundImageGroupName");
        public static string LayerBackgroundColorLabel => GetString("LayerBackgroundColorLabel");
        public static string ClearBackgroundColorButtonToolTip => GetString("ClearBackgroundColorButtonToolTip");
        public static string FillBackgroundEffectName => GetString("FillBackgroundEffectName");
        public static string FillBackgroundGroupName => GetString("FillBackgroundGroupName");
        public static string ShirakamiKotaro => GetString("ShirakamiKotaro");
        /// <summary>
        /// VoiceListPronounceHeader and VoiceItemHatsuonName are different keys even where they may
        /// label related UI. Each is fetched separately.
        /// </summary>
        public static string VoiceListPronounceHeader => GetString("VoiceListPronounceHeader");
        public static string VoiceItemHatsuonName => GetString("VoiceItemHatsuonName");
        public static string ConvertKanjiToYomiFailureMessage => GetString("ConvertKanjiToYomiFailureMessage");
        public static string KanjiToYomiConvertButtonToolTip => GetString("KanjiToYomiConvertButtonToolTip");
        public static string VOICEVOXGenerateHatsuonLabel => GetString("VOICEVOXGenerateHatsuonLabel");
        public static string PronounceDictionaryTabHeader => GetString("PronounceDictionaryTabHeader");
        public static string KanjiToYomiCoreSettingsName => GetString("KanjiToYomiCoreSettingsName");
        public static string KanjiToYomiEngineLabel => GetString("KanjiToYomiEngineLabel");
        /// <summary>
        /// ParameterBaseHairName and ParameterBaseHairDesc form a pair.
        /// AnimationTachieManagerPlaceOnHair, two members below, is an unrelated key that only
        /// shares a word.
        /// </summary>
        public static string ParameterBaseHairName => GetString("ParameterBaseHairName");
        public static string ParameterBaseHairDesc => GetString("ParameterBaseHairDesc");
        public static string AnimationTachieManagerPlaceOnHair => GetString("AnimationTachieManagerPlaceOnHair");
        public static string RoundCornerEffectRadiusName => GetString("RoundCornerEffectRadiusName");
        /// <summary>
        /// The four EchoAttenuationDesc members repeat one suffix across four prefixes. Each
        /// remains its own lookup with its own text.
        /// </summary>
        public static string CharacterEchoAttenuationDesc => GetString("CharacterEchoAttenuationDesc");
        public static string AudioItemEchoAttenuationDesc => GetString("AudioItemEchoAttenuationDesc");
        public static string VideoItemEchoAttenuationDesc => GetString("VideoItemEchoAttenuationDesc");
        public static string VoiceItemEchoAttenuationDesc => GetString("VoiceItemEchoAttenuationDesc");
        /// <summary>
        /// InOutJumpEffect and InOutTransitionEffect reverse flags are four separate keys, with an
        /// In and an Out version for each prefix. Neither prefix reuses the other's text.
        /// </summary>
        public static string InOutJumpEffectIsOutReverseName => GetString("InOutJumpEffectIsOutReverseName");
        public static string InOutTransitionEffectIsReversedOutEffectName => GetString("InOutTransitionEffectIsReversedOutEffectName");
        public static string InOutJumpEffectIsInReverseName => GetString("InOutJumpEffectIsInReverseName");
        public static string InOutTransitionEffectIsReversedInEffectName => GetString("InOutTransitionEffectIsReversedInEffectName");
        public static string AnimationSliderRepeatMenuHeader => GetString("AnimationSliderRepeatMenuHeader");
        /// <summary>
        /// The Repeat effect names (move, rotate, zoom, skew, opacity) are five standalone keys
        /// with no Desc partner in this list.
        /// </summary>
        public static string RepeatMoveEffectName => GetString("RepeatMoveEffectName");
        public static string RepeatRotateEffectName => GetString("RepeatRotateEffectName");
        public static string RepeatZoomEffectName => GetString("RepeatZoomEffectName");
        public static string RepeatSkewEffectName => GetString("RepeatSkewEffectName");
        public static string RepeatOpacityEffectName => GetString("RepeatOpacityEffectName");
        public static string VideoExportRangeExpanderHeader => GetString("VideoExportRangeExpanderHeader");
        /// <summary>
        /// The Sadness Name and Desc members are split by four other properties. Keep both literals
        /// in step when renaming.
        /// </summary>
        public static string AIVOICEVoiceStyleJASParameterSadnessName => GetString("AIVOICEVoiceStyleJASParameterSadnessName");
        public static string CeVIOAIVoiceParameterRikkaP4Name => GetString("CeVIOAIVoiceParameterRikkaP4Name");
        public static string CeVIOAIVoiceParameterRikkaP4Desc => GetString("CeVIOAIVoiceParameterRikkaP4Desc");
        public static string CeVIOAIVoiceParameterChifuyuP4Name => GetString("CeVIOAIVoiceParameterChifuyuP4Name");
        public static string CeVIOAIVoiceParameterChifuyuP4Desc => GetString("CeVIOAIVoiceParameterChifuyuP4Desc");
        public static string AIVOICEVoiceStyleJASParameterSadnessDesc => GetString("AIVOICEVoiceStyleJASParameterSadnessDesc");
        /// <summary>
        /// The BlendDarker and BlendLighter pairs follow the standard two-key pattern, giving four
        /// independent reads.
        /// </summary>
        public static string BlendDarkerName => GetString("BlendDarkerName");
        public static string BlendDarkerDesc => GetString("BlendDarkerDesc");
        public static string BlendLighterName => GetString("BlendLighterName");
        public static string BlendLighterDesc => GetString("BlendLighterDesc");
        public static string ComparingProgressMessage => GetString("ComparingProgressMessage");
        /// <summary>
        /// HiddenMenuHeader, BaseItemIsHiddenName and the JimakuVisibilityHidden pair are four
        /// distinct keys, even though they share a word.
        /// </summary>
        public static string HiddenMenuHeader => GetString("HiddenMenuHeader");
        public static string BaseItemIsHiddenName => GetString("BaseItemIsHiddenName");
        public static string JimakuVisibilityHiddenName => GetString("JimakuVisibilityHiddenName");
        public static string JimakuVisibilityHiddenDesc => GetString("JimakuVisibilityHiddenDesc");
        public static string CrashEffectFlySpeedDesc => GetString("CrashEffectFlySpeedDesc");
        public static string InOutCrashEffectFlySpeedDesc => GetString("InOutCrashEffectFlySpeedDesc");
        public static string CrashEffectFlySpeedName => GetString("CrashEffectFlySpeedName");
        public static string InOutCrashEffectFlySpeedName => GetString("InOutCrashEffectFlySpeedName");
        /// <summary>
        /// DictionaryNoteColumnHeader and ResourceNoteColumnHeader are separate column-header keys,
        /// so each table can show its own text.
        /// </summary>
        public static string DictionaryNoteColumnHeader => GetString("DictionaryNoteColumnHeader");
        public static string ResourceNoteColumnHeader => GetString("ResourceNoteColumnHeader");
        public static string ParameterBaseEyebrowName => GetString("ParameterBaseEyebrowName");
        public static string ParameterBaseEyebrowDesc => GetString("ParameterBaseEyebrowDesc");
        public static string JimakuVisibilityVisibleName => GetString("JimakuVisibilityVisibleName");
        public static string JimakuVisibilityVisibleDesc => GetString("JimakuVisibilityVisibleDesc");
        public static string CommandTypeToggleLayerVisibilityName => GetString("CommandTypeToggleLayerVisibilityName");
        public static string CommandTypeToggleLayerVisibilityDesc => GetString("CommandTypeToggleLayerVisibilityDesc");
        public static string ViewMenu => GetString("ViewMenu");
        /// <summary>
        /// Like every member here, TachieTypeNoneDisplay returns whatever GetString yields for its
        /// literal. This property gives no special meaning to a "None" value.
        /// </summary>
        public static string TachieTypeNoneDisplay => GetString("TachieTypeNoneDisplay");
        public static string FaceParameterFaceDesc => GetString("FaceParameterFaceDesc");
        public static string ItemParameterDefaultFaceDesc => GetString("ItemParameterDefaultFaceDesc");
        public static string TextItemTextDesc => GetString("TextItemTextDesc");
        public static string AnimationTachieManagerPositionLabel => GetString("AnimationTachieManagerPositionLabel");
        public static string CharacterXDesc => GetString("CharacterXDesc");
        public static string VoiceItemJimakuXDesc => GetString("VoiceItemJimakuXDesc");
        public static string CharacterYDesc => GetString("CharacterYDesc");
        public static string VoiceItemJimakuYDesc => GetString("VoiceItemJimakuYDesc");
        /// <summary>
        /// The three DisplayIntervalName members each have their own key, one for each prefix, with
        /// no Desc partner shown for them.
        /// </summary>
        public static string CharacterDisplayIntervalName => GetString("CharacterDisplayIntervalName");
        public static string TextItemDisplayIntervalName => GetString("TextItemDisplayIntervalName");
        public static string VoiceItemDisplayIntervalName => GetString("VoiceItemDisplayIntervalName");
        /// <summary>
        /// ParameterBasePresetDummyName is handled exactly like the others: its key is passed
        /// unchanged to GetString.
        /// </summary>
        public static string ParameterBasePresetDummyName => GetString("ParameterBasePresetDummyName");
        public static string TachieFaceItemName => GetString("TachieFaceItemName");
        public static string FaceGroupName => GetString("FaceGroupName");
        public static string CommandTypeAddFaceItemName => GetString("CommandTypeAddFaceItemName");
        public static string CommandTypeAddFaceItemDesc => GetString("CommandTypeAddFaceItemDesc");
        public static string ItemTemplateGroupTachieFaceItemName => GetString("ItemTemplateGroupTachieFaceItemName");
        public static string ItemTemplateGroupTachieFaceItemDesc => GetString("ItemTemplateGroupTachieFaceItemDesc");
        /// <summary>
        /// Preset register and unregister strings come in two families whose suffixes differ
        /// (ToolTip versus Content). The exact literal matters, because each one is a distinct key.
        /// </summary>
        public static string AnimationTachieUnregisterPresetButtonToolTip => GetString("AnimationTachieUnregisterPresetButtonToolTip");
        public static string PsdTachieUnregisterPresetButtonContent => GetString("PsdTachieUnregisterPresetButtonContent");
        public static string AnimationTachiePresetTypePresetNameTextBlockPlaceHolder => GetString("AnimationTachiePresetTypePresetNameTextBlockPlaceHolder");
        public static string AnimationTachiePresetWindowTitle => GetString("AnimationTachiePresetWindowTitle");
        public static string AnimationTachieRegisterPresetButtonToolTip => GetString("AnimationTachieRegisterPresetButtonToolTip");
        public static string PsdTachieRegisterPresetButtonContent => GetString("PsdTachieRegisterPresetButtonContent");
        public static string PsdTachieFaceParameterIsEnabledName => GetString("PsdTachieFaceParameterIsEnabledName");
        public static string PsdTachieFaceParameterIsEnabledDesc => GetString("PsdTachieFaceParameterIsEnabledDesc");
        public static string CommandTypeSetToCharacterFaceName => GetString("CommandTypeSetToCharacterFaceName");
        public static string CommandTypeSetToCharacterFaceDesc => GetString("CommandTypeSetToCharacterFaceDesc");
        /// <summary>
        /// EffectCategoryDrawingName and DrawGroupName are separate keys. One label can change
        /// without affecting the other.
        /// </summary>
        public static string EffectCategoryDrawingName => GetString("EffectCategoryDrawingName");
        public static string DrawGroupName => GetString("DrawGroupName");
        public static string DrawPositionEffectName => GetString("DrawPositionEffectName");
        /// <summary>
        /// The X description keys for about ten prefixes follow here, and the matching Y keys start
        /// ten lines below. Each X and Y member is its own call, so there is no shared description
        /// to edit in one place.
        /// </summary>
        public static string CharacterTachieXDesc => GetString("CharacterTachieXDesc");
        public static string BackgroundImageEffectXDesc => GetString("BackgroundImageEffectXDesc");
        public static string DisplacementMapEffectXDesc => GetString("DisplacementMapEffectXDesc");
        public static string DrawPositionEffectXDesc => GetString("DrawPositionEffectXDesc");
        public static string InOutMoveEffectValueDesc => GetString("InOutMoveEffectValueDesc");
        public static string MaskEffectXDesc => GetString("MaskEffectXDesc");
        public static string RepeatMoveEffectXDesc => GetString("RepeatMoveEffectXDesc");
        public static string TextureEffectXDesc => GetString("TextureEffectXDesc");
        public static string TilingEffectXDesc => GetString("TilingEffectXDesc");
        public static string VisualItemXDesc => GetString("VisualItemXDesc");
        public static string CharacterTachieYDesc => GetString("CharacterTachieYDesc");
        public static string BackgroundImageEffectYDesc => GetString("BackgroundImageEffectYDesc");
        public static string DisplacementMapEffectYDesc => GetString("DisplacementMapEffectYDesc");
        public static string DrawPositionEffectYDesc => GetString("DrawPositionEffectYDesc");
        /// <summary>
        /// InOutMoveEffectValue2Desc sits among the Y members. Its key is the literal shown, not a
        /// Y-suffixed name.
        /// </summary>
        public static string InOutMoveEffectValue2Desc => GetString("InOutMoveEffectValue2Desc");
        public static string MaskEffectYDesc => GetString("MaskEffectYDesc");
        public static string RepeatMoveEffectYDesc => GetString("RepeatMoveEffectYDesc");
        public static string TextureEffectYDesc => GetString("TextureEffectYDesc");
        public static string TilingEffectYDesc => GetString("TilingEffectYDesc");
        public static string VisualItemYDesc => GetString("VisualItemYDesc");
        public static string CenterPointEffectIsKeepPositionDesc => GetString("CenterPointEffectIsKeepPositionDesc");
        /// <summary>
        /// AddSpaceModeSecondsName and AddSpaceModeSecondsDesc are a pair. SecondsTextBoxSliderUnit
        /// and Sec are two further unit strings with different keys.
        /// </summary>
        public static string AddSpaceModeSecondsName => GetString("AddSpaceModeSecondsName");
        public static string AddSpaceModeSecondsDesc => GetString("AddSpaceModeSecondsDesc");
        public static string SecondsTextBoxSliderUnit => GetString("SecondsTextBoxSliderUnit");
        /// <summary>
        /// Sec is the shortest key in this class. It still goes through the same GetString call,
        /// and reading it does not depend on any other member.
        /// </summary>
        public static string Sec => GetString("Sec");
        public static string SeekToInvalidPositionMessage => GetString("SeekToInvalidPositionMessage");
        /// <summary>
        /// InvalidExtensionMessage and SeekToInvalidPositionMessage return their text unformatted,
        /// so any extension or position value must be combined with it by the caller.
        /// </summary>
        public static string InvalidExtensionMessage => GetString("InvalidExtensionMessage");
        public static string ColorPickerAlphaLabel => GetString("ColorPickerAlphaLabel");
        public static string AnimationTachieManagerAlphaLabel => GetString("AnimationTachieManagerAlphaLabel");
        /// <summary>
        /// The opacity members from here on come in Name and Desc pairs, one pair per prefix. That
        /// makes them independent lookups rather than one shared opacity string.
        /// </summary>
        public static string CharacterOpacityName => GetString("CharacterOpacityName");
        public static string CharacterOpacityDesc => GetString("CharacterOpacityDesc");
        public static string CharacterTachieOpacityName => GetString("CharacterTachieOpacityName");
        public static string CharacterTachieOpacityDesc => GetString("CharacterTachieOpacityDesc");
        public static string BackgroundImageEffectOpacityName => GetString("BackgroundImageEffectOpacityName");
        public static string BackgroundImageEffectOpacityDesc => GetString("BackgroundImageEffectOpacityDesc");
        public static string FillBackgroundEffectOpacityName => GetString("FillBackgroundEffectOpacityName");
        public static string FillBackgroundEffectOpacityDesc => GetString("FillBackgroundEffectOpacityDesc");
        public static string FrameLineEffectOpacityName => GetString("FrameLineEffectOpacityName");
        public static string FrameLineEffectOpacityDesc => GetString("FrameLineEffectOpacityDesc");
        public static string GradientEffectOpacityName => GetString("GradientEffectOpacityName");
        public static string GradientEffectOpacityDesc => GetString("GradientEffectOpacityDesc");
        public static string InnerShadowEffectOpacityName => GetString("InnerShadowEffectOpacityName");
        public static string InnerShadowEffectOpacityDesc => GetString("InnerShadowEffectOpacityDesc");
        /// <summary>
        /// InOutFadeEffectValueName and InOutFadeEffectValueDesc use a Value suffix instead of
        /// Opacity. They are still separate keys, and nothing links them to the Opacity family.
        /// </summary>
        public static string InOutFadeEffectValueName => GetString("InOutFadeEffectValueName");
        public static string InOutFadeEffectValueDesc => GetString("InOutFadeEffectValueDesc");
        public static string MaskEffectOpacityName => GetString("MaskEffectOpacityName");
        public static string MaskEffectOpacityDesc => GetString("MaskEffectOpacityDesc");
        public static string OpacityEffectName => GetString("OpacityEffectName");
        /// <summary>
        /// OpacityGroupName closes the list. A new member added after it should keep the same
        /// expression-bodied GetString form, and its literal should exactly match the key GetString
        /// is meant to resolve.
        /// </summary>
        public static string OpacityGroupName => GetString("OpacityGroupName");
    }
}
