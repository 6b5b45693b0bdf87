/*
 * Exposes localized texts as static string properties on the partial class Texts, which also
 * implements Plugin.ILocalizePlugin. Each getter is expression-bodied and passes one string
 * literal to GetString, returning the result unchanged. In every entry the literal is spelled
 * exactly like the property name, so renaming either one without the other makes the property look
 * up a different key, and the compiler cannot catch the mismatch. The properties hold no state and
 * do not depend on each other, so their order has no effect. Nothing is cached, so every read
 * makes a fresh GetString call.
 */
namespace YukkuriMovieMaker.Resources.Localization{public partial class Texts:Plugin.ILocalizePlugin{public static string StyleBorderName=>GetString("StyleBorderName");public static string StyleBorderDesc=>GetString("StyleBorderDesc");public static string StyleBorderLightName=>GetString("StyleBorderLightName");public static string StyleBorderLightDesc=>GetString("StyleBorderLightDesc");public static string AnimationTachieManagerPlaceOnFace=>GetString("AnimationTachieManagerPlaceOnFace");public static string ParameterBaseComplexionName=>GetString("ParameterBaseComplexionName");public static string ParameterBaseComplexionDesc=>GetString("ParameterBaseComplexionDesc");public static string CoeFontHappyStyle=>GetString("CoeFontHappyStyle");public static string AIVOICEVoiceStyleJASParameterJoyName=>GetString("AIVOICEVoiceStyleJASParameterJoyName");public static string AIVOICEVoiceStyleJParameterJoyName=>GetString("AIVOICEVoiceStyleJParameterJoyName");public static string CeVIOAIVoiceParameterTsuzumiP4Name=>
GetString("CeVIOAIVoiceParameterTsuzumiP4Name");public static string CeVIOAIVoiceParameterTsuzumiP4Desc=>
GetString("CeVIOAIVoiceParameterTsuzumiP4Desc");public static string CoeAvatarVoiceParameterHappyName=>
GetString("CoeAvatarVoiceParameterHappyName");public static string CoeAvatarVoiceParameterHappyDesc=>
GetString("CoeAvatarVoiceParameterHappyDesc");public static string AIVOICEVoiceStyleJASParameterJoyDesc=>
GetString("AIVOICEVoiceStyleJASParameterJoyDesc");public static string AIVOICEVoiceStyleJParameterJoyDesc=>
GetString("AIVOICEVoiceStyleJParameterJoyDesc");public static string ColorSettingsBasicPalletName=>GetString("ColorSettingsBasicPalletName");public static string AquesTalk10VoiceParameterBasName=>
GetString("AquesTalk10VoiceParameterBasName");public static string AquesTalk10VoiceParameterBasDesc=>
GetString("AquesTalk10VoiceParameterBasDesc");public static string CeVIOAIVoiceParameterRikkaP1Name=>
GetString("CeVIOAIVoiceParameterRikkaP1Name");public static string CeVIOAIVoiceParameterRikkaP1Desc=>
GetString("CeVIOAIVoiceParameterRikkaP1Desc");public static string CeVIOAIVoiceParameterROSAP1Name=>GetString("CeVIOAIVoiceParameterROSAP1Name");public static string CeVIOAIVoiceParameterROSAP1Desc=>GetString("CeVIOAIVoiceParameterROSAP1Desc");public static string CeVIOAIVoiceParameterKarinP1Name=>
GetString("CeVIOAIVoiceParameterKarinP1Name");public static string CeVIOAIVoiceParameterKarinP1Desc=>
GetString("CeVIOAIVoiceParameterKarinP1Desc");public static string CeVIOAIVoiceParameterChifuyuP1Name=>
GetString("CeVIOAIVoiceParameterChifuyuP1Name");public static string CeVIOAIVoiceParameterChifuyuP1Desc=>
GetString("CeVIOAIVoiceParameterChifuyuP1Desc");public static string KanjiToYomiDownloadedWarning=>
GetString("KanjiToYomiDownloadedWarning");public static string AquesTalkMachine1=>GetString("AquesTalkMachine1");public static string AquesTalkMachine2=>
GetString("AquesTalkMachine2");public static string InGetUpEffectLabel=>GetString("InGetUpEffectLabel");public static string InOutGetUpEffectName=>GetString("InOutGetUpEffectName");public static string InOutGetUpEffectBaseName=>GetString("InOutGetUpEffectBaseName");public static string InOutGetUpEffectBaseDesc=>
GetString("InOutGetUpEffectBaseDesc");public static string LaunchProgressMessage=>
GetString("LaunchProgressMessage");public static string BlendLuminosityName=>GetString("BlendLuminosityName");public static string BlendLuminosityDesc=>GetString("BlendLuminosityDesc");public static string QuestionWarningMessage=>
GetString("QuestionWarningMessage");public static string CopyAndReverseEffectDistanceName=>
GetString("CopyAndReverseEffectDistanceName");public static string CopyAndReverseEffectDistanceDesc=>
GetString("CopyAndReverseEffectDistanceDesc");public static string CrashEffectImpactName=>GetString("CrashEffectImpactName");public static string InOutCrashEffectImpactName=>GetString("InOutCrashEffectImpactName");public static string COEIROINKSoftwareTermsLabel=>
GetString("COEIROINKSoftwareTermsLabel");public static string SHAREVOXSoftwareTermsLabel=>GetString("SHAREVOXSoftwareTermsLabel");public static string BorderBlurEffectName=>GetString("BorderBlurEffectName");public static string BorderBlurGroupName=>
GetString("BorderBlurGroupName");public static string InBorderBlurEffectLabel=>GetString("InBorderBlurEffectLabel");public static string InOutBorderBlurEffectName=>GetString("InOutBorderBlurEffectName");public static string OutBorderBlurEffectLabel=>
GetString("OutBorderBlurEffectLabel");public static string ChromaKeyEffectFeatherName=>GetString("ChromaKeyEffectFeatherName");public static string ChromaKeyEffectFeatherDesc=>
GetString("ChromaKeyEffectFeatherDesc");public static string AnimationTypeEaseHighShortName=>
GetString("AnimationTypeEaseHighShortName");public static string AnimationSliderEase6MenuIcon=>
GetString("AnimationSliderEase6MenuIcon");public static string RadialLightEffectValueName=>GetString("RadialLightEffectValueName");public static string BasicNoiseParameterBaseStrengthName=>GetString("BasicNoiseParameterBaseStrengthName");public static string PolarTransformEffectName=>
GetString("PolarTransformEffectName");public static string PolarTransformGroupName=>
GetString("PolarTransformGroupName");public static string CoeFontNGWordMessage=>GetString("CoeFontNGWordMessage");public static string KyushuSora=>GetString("KyushuSora");public static string CoeFontVoiceParameterKutenDesc=>GetString("CoeFontVoiceParameterKutenDesc");public static string CoeFontVoiceParameterKutenName=>GetString("CoeFontVoiceParameterKutenName");public static string KanjiToYomiReduceDelimiters=>GetString("KanjiToYomiReduceDelimiters");
/// <summary>
/// The CommandType entries come as Name and Desc pairs, such as CommandTypeAddTimelineSpaceName and
/// CommandTypeAddTimelineSpaceDesc. Each half of a pair has its own key and getter, so a screen
/// that shows both the name and the description makes two separate GetString calls. Changing one
/// text of the pair does not affect the other. The Delete variants further down follow the same
/// pairing with their own keys.
/// </summary>
public static string EnableDelimiterLabel=>GetString("EnableDelimiterLabel");public static string AddFileItemModeAddEmptyItemName=>
GetString("AddFileItemModeAddEmptyItemName");public static string AddFileItemModeAddEmptyItemDesc=>
GetString("AddFileItemModeAddEmptyItemDesc");public static string CommandTypeAddTimelineSpaceName=>
GetString("CommandTypeAddTimelineSpaceName");public static string CommandTypeAddTimelineSpaceDesc=>
GetString("CommandTypeAddTimelineSpaceDesc");public static string AddSpaceWindowTitle=>GetString("AddSpaceWindowTitle");public static string RepeatGroupName=>GetString("RepeatGroupName");public static string RepeatEffectBaseSpanDesc=>
GetString("RepeatEffectBaseSpanDesc");public static string SkewGroupName=>GetString("SkewGroupName");public static string SkewEffectName=>GetString("SkewEffectName");public static string InOutSkewEffectLabel=>
GetString("InOutSkewEffectLabel");public static string InOutSkewEffectName=>GetString("InOutSkewEffectName");public static string EncodeWarningGroupBoxHeader=>
GetString("EncodeWarningGroupBoxHeader");public static string CommandTypeDeleteItemSpaceName=>GetString("CommandTypeDeleteItemSpaceName");public static string CommandTypeDeleteItemSpaceDesc=>GetString("CommandTypeDeleteItemSpaceDesc");public static string CommandTypeDeleteTimelineSpaceName=>GetString("CommandTypeDeleteTimelineSpaceName");public static string CommandTypeDeleteTimelineSpaceDesc=>
GetString("CommandTypeDeleteTimelineSpaceDesc");public static string DeleteTimelineSpaceButtonToolTip=>
GetString("DeleteTimelineSpaceButtonToolTip");public static string DeleteItemSpaceButtonToolTip=>
GetString("DeleteItemSpaceButtonToolTip");public static string KenzakiMesuo=>GetString("KenzakiMesuo");
/// <summary>
/// Because these getters are static, callers read them without an instance of Texts. Because they
/// are expression-bodied, reading CommandTypeUndoName twice runs GetString twice with the key
/// "CommandTypeUndoName" and does not reuse the first result. A caller that stores the returned
/// string in a field keeps that one value, even if GetString would later return something different
/// for the same key.
/// </summary>
public static string SearchTextBoxText=>GetString("SearchTextBoxText");public static string CommandTypeUndoName=>GetString("CommandTypeUndoName");public static string CommandTypeUndoDesc=>
GetString("CommandTypeUndoDesc");public static string CeVIOVoiceParameterSasaraP1Name=>
GetString("CeVIOVoiceParameterSasaraP1Name");public static string CeVIOVoiceParameterSasaraP1Desc=>
GetString("CeVIOVoiceParameterSasaraP1Desc");public static string CeVIOVoiceParameterTakahashiP1Name=>GetString("CeVIOVoiceParameterTakahashiP1Name");public static string CeVIOVoiceParameterTakahashiP1Desc=>
GetString("CeVIOVoiceParameterTakahashiP1Desc");public static string CeVIOAIVoiceParameterMakiP1Name=>
GetString("CeVIOAIVoiceParameterMakiP1Name");public static string CeVIOAIVoiceParameterMakiP1Desc=>
GetString("CeVIOAIVoiceParameterMakiP1Desc");public static string CeVIOTsurumakiMaki=>GetString("CeVIOTsurumakiMaki");public static string BlendSubtractName=>GetString("BlendSubtractName");public static string BlendSubtractDesc=>GetString("BlendSubtractDesc");
/// <summary>
/// The four echo-attenuation entries differ only in their prefix: Character, AudioItem, VideoItem
/// and VoiceItem. Each prefix gives a separate key, so the four texts are looked up independently
/// even though they label the same kind of setting. A new item type that needs this label needs its
/// own getter with its own matching key. The ease-out menu header at the end of the line follows
/// the same rule.
/// </summary>
public static string CharacterEchoAttenuationName=>GetString("CharacterEchoAttenuationName");public static string AudioItemEchoAttenuationName=>GetString("AudioItemEchoAttenuationName");public static string VideoItemEchoAttenuationName=>GetString("VideoItemEchoAttenuationName");public static string VoiceItemEchoAttenuationName=>GetString("VoiceItemEchoAttenuationName");public static string AnimationSliderEaseOutMenuHeader=>GetString("AnimationSliderEaseOutMenuHeader");
/// <summary>
/// Neither entry here carries a Name or Desc suffix, so each is a single key with no paired
/// description in this class. Its property name is used as it stands as the lookup key. Whatever
/// GetString returns for that key is passed straight back to the caller.
/// </summary>
public static string EasingModeOutName=>GetString("EasingModeOutName");public static string KuronoTakehiro=>GetString("KuronoTakehiro");
/// <summary>
/// Tool tip, label and column header keys such as VideoExportRangeFromButtonToolTip, and the
/// language column headers, use the same one-line pattern as every other entry. No formatting,
/// trimming or fallback is applied here, so any placeholders or missing text in the result reach
/// the caller exactly as GetString produced them. Pentagon shape and mask shape texts are separate
/// keys, even though their names match apart from the prefix.
/// </summary>
public static string CurrentFrameStatusToolTip=>GetString("CurrentFrameStatusToolTip");public static string VideoExportRangeCurrentFrameLabel=>GetString("VideoExportRangeCurrentFrameLabel");public static string VideoExportRangeFromButtonToolTip=>GetString("VideoExportRangeFromButtonToolTip");public static string VideoExportRangeToButtonToolTip=>
GetString("VideoExportRangeToButtonToolTip");public static string CurrentTimeStatusToolTip=>GetString("CurrentTimeStatusToolTip");public static string CharacterLoadModeOverWriteAsAppSettingsName=>
GetString("CharacterLoadModeOverWriteAsAppSettingsName");public static string CharacterLoadModeOverWriteAsAppSettingsDesc=>
GetString("CharacterLoadModeOverWriteAsAppSettingsDesc");public static string CoeFontAccessRejectedMessage=>
GetString("CoeFontAccessRejectedMessage");public static string AmazonPollyAccountSettingsLanguageColumnHeader=>GetString("AmazonPollyAccountSettingsLanguageColumnHeader");public static string CoeAvatarLanguageColumnHeader=>
GetString("CoeAvatarLanguageColumnHeader");public static string GeneralSettingsLanguageLabelContent=>
GetString("GeneralSettingsLanguageLabelContent");public static string BasicNoiseParameterBaseIsUniqueSeedName=>
GetString("BasicNoiseParameterBaseIsUniqueSeedName");public static string JimakuVisibilityCustomName=>GetString("JimakuVisibilityCustomName");public static string JimakuVisibilityCustomDesc=>
GetString("JimakuVisibilityCustomDesc");public static string DeletingOldFilesProgressMessage=>GetString("DeletingOldFilesProgressMessage");public static string CoeAvatarVoiceParameterBreathName=>
GetString("CoeAvatarVoiceParameterBreathName");public static string VideoBitRateControlModeCBRName=>GetString("VideoBitRateControlModeCBRName");public static string AnimationTypeCircShortName=>GetString("AnimationTypeCircShortName");public static string ShapeTypePentagonName=>GetString("ShapeTypePentagonName");public static string ShapeTypePentagonDesc=>
GetString("ShapeTypePentagonDesc");public static string MaskShapeTypePentagonName=>
GetString("MaskShapeTypePentagonName");public static string MaskShapeTypePentagonDesc=>
GetString("MaskShapeTypePentagonDesc");public static string CompatibilityExpanderHeader=>
GetString("CompatibilityExpanderHeader");
/// <summary>
/// In ParameterBaseBack1 through ParameterBaseBack3 the digit is part of the literal. For example,
/// ParameterBaseBack2Name looks up "ParameterBaseBack2Name", and no code here builds keys from a
/// number at run time. Adding a fourth background would need two new getters, Back4Name and
/// Back4Desc, each written out in full.
/// </summary>
public static string ParameterBaseBack1Name=>GetString("ParameterBaseBack1Name");public static string ParameterBaseBack1Desc=>
GetString("ParameterBaseBack1Desc");public static string ParameterBaseBack2Name=>
GetString("ParameterBaseBack2Name");public static string ParameterBaseBack2Desc=>
GetString("ParameterBaseBack2Desc");public static string ParameterBaseBack3Name=>
GetString("ParameterBaseBack3Name");public static string ParameterBaseBack3Desc=>
GetString("ParameterBaseBack3Desc");public static string CharacterAdditionalBackgroundTemplateNameName=>
GetString("CharacterAdditionalBackgroundTemplateNameName");public static string CharacterAdditionalBackgroundTemplateNameDesc=>
GetString("CharacterAdditionalBackgroundTemplateNameDesc");public static string Goki=>GetString("Goki");public static string RadialLightEffectValueDesc=>GetString("RadialLightEffectValueDesc");public static string InOutCrashEffectEffectTimeSecondsName=>GetString("InOutCrashEffectEffectTimeSecondsName");public static string InOutEffectBaseEffectTimeSecondsName=>
GetString("InOutEffectBaseEffectTimeSecondsName");public static string InOutJumpEffectEffectTimeSecondsName=>
GetString("InOutJumpEffectEffectTimeSecondsName");public static string InOutTransitionEffectEffectTimeSecondsName=>
GetString("InOutTransitionEffectEffectTimeSecondsName");public static string ParameterBaseMouthName=>
GetString("ParameterBaseMouthName");public static string ParameterBaseMouthDesc=>GetString("ParameterBaseMouthDesc");public static string CharacterParameterMouthSensitivityDesc=>
GetString("CharacterParameterMouthSensitivityDesc");public static string PsdTachieCharacterParameterMouthSensitivityDesc=>
GetString("PsdTachieCharacterParameterMouthSensitivityDesc");public static string FaceParameterMouthAnimationName=>
GetString("FaceParameterMouthAnimationName");public static string FaceParameterMouthAnimationDesc=>
GetString("FaceParameterMouthAnimationDesc");public static string PsdAnimationModeMouthName=>
GetString("PsdAnimationModeMouthName");public static string PsdAnimationModeMouthDesc=>
GetString("PsdAnimationModeMouthDesc");public static string PsdTachieFaceParameterMouthAnimationName=>
GetString("PsdTachieFaceParameterMouthAnimationName");public static string PsdTachieFaceParameterMouthAnimationDesc=>
GetString("PsdTachieFaceParameterMouthAnimationDesc");public static string GetKuchipakuFailedMessage=>
GetString("GetKuchipakuFailedMessage");public static string CharacterParameterMouthSensitivityName=>GetString("CharacterParameterMouthSensitivityName");public static string PsdTachieCharacterParameterMouthSensitivityName=>GetString("PsdTachieCharacterParameterMouthSensitivityName");public static string UpdatableDialogTitle=>GetString("UpdatableDialogTitle");
/// <summary>
/// The updater-related texts are plain getters like the rest, and they perform no update checks
/// themselves. UpdaterGettinfUpdateInfoMessage passes its name unchanged as the literal, so the key
/// must keep that exact spelling for the property to return the text it is paired with.
/// </summary>
public static string CommandTypeOpenUpdaterWindowName=>GetString("CommandTypeOpenUpdaterWindowName");public static string CommandTypeOpenUpdaterWindowDesc=>
GetString("CommandTypeOpenUpdaterWindowDesc");public static string CheckingUpdateMessage=>
GetString("CheckingUpdateMessage");public static string VOICEVOXGetUpdateInfoFailedMessage=>GetString("VOICEVOXGetUpdateInfoFailedMessage");public static string UpdaterGettinfUpdateInfoMessage=>GetString("UpdaterGettinfUpdateInfoMessage");public static string UpdatingWindowTitle=>
GetString("UpdatingWindowTitle");
/// <summary>
/// These three single-key entries have no Desc partner in this class. The two parameter names
/// differ only by Tone and Pitch, and each resolves through its own key.
/// </summary>
public static string ChangeLogTabHeader=>GetString("ChangeLogTabHeader");public static string CoeAvatarVoiceParameterHardToneName=>GetString("CoeAvatarVoiceParameterHardToneName");public static string CoeAvatarVoiceParameterHardPitchName=>GetString("CoeAvatarVoiceParameterHardPitchName");
/// <summary>
/// The LineHeight2 entries repeat the same Name and Desc pair for three owners: Character, TextItem
/// and VoiceItem. Each of the six keys is distinct, so changing the character text does not change
/// the text or voice item wording. The height and pitch names later on the line are separate keys,
/// even where their meaning overlaps.
/// </summary>
public static string CharacterLineHeight2Name=>GetString("CharacterLineHeight2Name");public static string CharacterLineHeight2Desc=>GetString("CharacterLineHeight2Desc");public static string TextItemLineHeight2Name=>
GetString("TextItemLineHeight2Name");public static string TextItemLineHeight2Desc=>
GetString("TextItemLineHeight2Desc");public static string VoiceItemLineHeight2Name=>
GetString("VoiceItemLineHeight2Name");public static string VoiceItemLineHeight2Desc=>
GetString("VoiceItemLineHeight2Desc");public static string AIVOICEVoiceParameterPitchName=>GetString("AIVOICEVoiceParameterPitchName");public static string AquesTalk10VoiceParameterPitName=>GetString("AquesTalk10VoiceParameterPitName");public static string InOutJumpEffectJumpHeightName=>
GetString("InOutJumpEffectJumpHeightName");public static string JumpEffectJumpHeightName=>GetString("JumpEffectJumpHeightName");public static string MorphologyEffectHeightName=>
GetString("MorphologyEffectHeightName");public static string MorphologyEffectHeightDesc=>
GetString("MorphologyEffectHeightDesc");public static string SizeAndAspectShapeParameterBaseHeightName=>GetString("SizeAndAspectShapeParameterBaseHeightName");
/// <summary>
/// This is a lone entry that returns the GetString result for its own name. The 720p in the key is
/// only part of the literal and is not parsed or used as a number anywhere in this getter.
/// </summary>
public static string NicoVideoChecker720p=>GetString("NicoVideoChecker720p");
/// <summary>
/// The four EffectCategory names have no Desc keys here. Each call returns the category text for
/// its key, and the grouping of effects into categories is not decided by these getters.
/// </summary>
public static string EffectCategoryCompositionName=>GetString("EffectCategoryCompositionName");public static string EffectCategoryAnimationName=>GetString("EffectCategoryAnimationName");public static string EffectCategoryFilteringName=>GetString("EffectCategoryFilteringName");public static string EffectCategoryDecorationName=>GetString("EffectCategoryDecorationName");
/// <summary>
/// The blend-mode texts cover several owners: character, character tachie, gradient effect, inner
/// shadow effect, group item, visual item and voice item jimaku. Each owner has its own Name and
/// Desc keys, for example GroupItemBlendName and GroupItemBlendDesc, so a shared wording still has
/// to be supplied per key. InnerShadowEffect uses BlendMode in its key where most of the others use
/// Blend.
/// </summary>
public static string AnimationTachieManagerBlendModeLabel=>
GetString("AnimationTachieManagerBlendModeLabel");public static string CharacterBlendName=>GetString("CharacterBlendName");public static string CharacterBlendDesc=>GetString("CharacterBlendDesc");public static string CharacterTachieBlendName=>GetString("CharacterTachieBlendName");public static string CharacterTachieBlendDesc=>
GetString("CharacterTachieBlendDesc");public static string GradientEffectBlendName=>
GetString("GradientEffectBlendName");public static string GradientEffectBlendDesc=>GetString("GradientEffectBlendDesc");public static string InnerShadowEffectBlendModeName=>
GetString("InnerShadowEffectBlendModeName");public static string InnerShadowEffectBlendModeDesc=>
GetString("InnerShadowEffectBlendModeDesc");public static string GroupItemBlendName=>GetString("GroupItemBlendName");public static string GroupItemBlendDesc=>GetString("GroupItemBlendDesc");public static string VisualItemBlendName=>GetString("VisualItemBlendName");public static string VisualItemBlendDesc=>GetString("VisualItemBlendDesc");public static string VoiceItemJimakuBlendName=>GetString("VoiceItemJimakuBlendName");public static string VoiceItemJimakuBlendDesc=>
GetString("VoiceItemJimakuBlendDesc");public static string ProjectFileNotAssociateMessage=>
GetString("ProjectFileNotAssociateMessage");
/// <summary>
/// The Left entries begin here and continue on the following lines, and their Desc partners are not
/// always next to their Name. For example, BackgroundImageEffectLeftName is on this line while
/// BackgroundImageEffectLeftDesc comes later. A pair is matched only by its key spelling, not by
/// where it appears in the file.
/// </summary>
public static string BackgroundImageEffectLeftName=>GetString("BackgroundImageEffectLeftName");public static string CenterPointModeLeftCenterName=>GetString("CenterPointModeLeftCenterName");public static string CenterPointModeLeftCenterDesc=>
GetString("CenterPointModeLeftCenterDesc");public static string CropEffectLeftName=>GetString("CropEffectLeftName");public static string CropEffectLeftDesc=>GetString("CropEffectLeftDesc");
/// <summary>
/// This line completes several Left pairs whose Name entries appear above or earlier in the line,
/// such as FillBackgroundEffectLeftDesc and MarginEffectLeftDesc. AutomaticZoomLeftRight has no
/// Name or Desc suffix and is a single key. The automatic zoom margin entry shown here has only a
/// Desc key.
/// </summary>
public static string FillBackgroundEffectLeftName=>GetString("FillBackgroundEffectLeftName");public static string FrameLineEffectLeftName=>GetString("FrameLineEffectLeftName");public static string FrameLineTypeLeftName=>GetString("FrameLineTypeLeftName");public static string FrameLineTypeLeftDesc=>GetString("FrameLineTypeLeftDesc");public static string TopBottomLeftRightLeftName=>GetString("TopBottomLeftRightLeftName");public static string TopBottomLeftRightLeftDesc=>GetString("TopBottomLeftRightLeftDesc");public static string MarginEffectLeftName=>GetString("MarginEffectLeftName");public static string ItemSplitSelectionModeLeftOnlyName=>
GetString("ItemSplitSelectionModeLeftOnlyName");public static string ItemSplitSelectionModeLeftOnlyDesc=>
GetString("ItemSplitSelectionModeLeftOnlyDesc");public static string CommandTypeSelectLeftItemsName=>
GetString("CommandTypeSelectLeftItemsName");public static string CommandTypeSelectLeftItemsDesc=>
GetString("CommandTypeSelectLeftItemsDesc");public static string BackgroundImageEffectLeftDesc=>
GetString("BackgroundImageEffectLeftDesc");public static string FillBackgroundEffectLeftDesc=>
GetString("FillBackgroundEffectLeftDesc");public static string FrameLineEffectLeftDesc=>GetString("FrameLineEffectLeftDesc");public static string MarginEffectLeftDesc=>GetString("MarginEffectLeftDesc");public static string AutomaticZoomLeftRight=>GetString("AutomaticZoomLeftRight");public static string AutomaticZoomEffectAutomaticZoomMarginLeftDesc=>
GetString("AutomaticZoomEffectAutomaticZoomMarginLeftDesc");
/// <summary>
/// The IsInverted pairs for character and character tachie are separate keys. Reading
/// CharacterIsInvertedName does not return the tachie text, even though the two names differ only
/// by the word Tachie.
/// </summary>
public static string CharacterIsInvertedName=>GetString("CharacterIsInvertedName");public static string CharacterIsInvertedDesc=>GetString("CharacterIsInvertedDesc");public static string CharacterTachieIsInvertedName=>GetString("CharacterTachieIsInvertedName");public static string CharacterTachieIsInvertedDesc=>GetString("CharacterTachieIsInvertedDesc");
/// <summary>
/// The left-right reverse label and its IsLeftRightReversed pair are three independent keys. The
/// group, visual and jimaku IsInverted entries follow the same Name and Desc pattern. The jimaku
/// Desc entry comes on the next line, but the line break has no effect on the lookup.
/// </summary>
public static string CopyAndReverseEffectLabelLeftRight=>GetString("CopyAndReverseEffectLabelLeftRight");public static string CopyAndReverseEffectIsLeftRightReversedName=>GetString("CopyAndReverseEffectIsLeftRightReversedName");public static string CopyAndReverseEffectIsLeftRightReversedDesc=>
GetString("CopyAndReverseEffectIsLeftRightReversedDesc");public static string GroupItemIsInvertedName=>GetString("GroupItemIsInvertedName");public static string GroupItemIsInvertedDesc=>GetString("GroupItemIsInvertedDesc");public static string VisualItemIsInvertedName=>GetString("VisualItemIsInvertedName");public static string VisualItemIsInvertedDesc=>GetString("VisualItemIsInvertedDesc");public static string VoiceItemJimakuIsInvertedName=>GetString("VoiceItemJimakuIsInvertedName");
/// <summary>
/// The final Left entries cover the center point, base point, editor label position and the align
/// menu header. Each is still a one-key getter. The closing braces end the partial class Texts and
/// its namespace, so any new entry has to be added before them to stay a member of the class.
/// </summary>
public static string VoiceItemJimakuIsInvertedDesc=>GetString("VoiceItemJimakuIsInvertedDesc");public static string CenterPointModeLeftBottomName=>
GetString("CenterPointModeLeftBottomName");public static string CenterPointModeLeftBottomDesc=>
GetString("CenterPointModeLeftBottomDesc");public static string EditorLabelPositionLeftName=>
GetString("EditorLabelPositionLeftName");public static string EditorLabelPositionLeftDesc=>GetString("EditorLabelPositionLeftDesc");public static string AlignLeftMenuHeader=>GetString("AlignLeftMenuHeader");public static string CenterPointModeLeftTopName=>
GetString("CenterPointModeLeftTopName");public static string CenterPointModeLeftTopDesc=>
GetString("CenterPointModeLeftTopDesc");public static string BasePointLeftBottomName=>GetString("BasePointLeftBottomName");public static string BasePointLeftBottomDesc=>GetString("BasePointLeftBottomDesc");public static string BasePointLeftTopName=>GetString("BasePointLeftTopName");public static string BasePointLeftTopDesc=>
GetString("BasePointLeftTopDesc");public static string BasePointLeftCenterName=>GetString("BasePointLeftCenterName");public static string BasePointLeftCenterDesc=>GetString("BasePointLeftCenterDesc");}}
