/*
 * Exposes a batch of localized interface strings (effect, command, voice-parameter, shape, color
 * and export labels) as static read-only properties on the partial Texts class, which carries the
 * AutoGenLocalizer attribute and implements ILocalizePlugin. Each property is an expression-bodied
 * getter that passes GetString a key spelled exactly like the property's own name, so the text is
 * fetched on every read and nothing is stored in this part. There is no shared state and no
 * required call order: callers read whichever property they need, in any order, as often as they
 * like.
 */
using YukkuriMovieMaker.Generator;
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.Resources.Localization
{
    [AutoGenLocalizer]
    public partial class Texts : ILocalizePlugin
    {
        /// <summary>
        /// Every member below has the same shape: a static getter whose key literal is identical to
        /// the member name. The key is a plain literal rather than derived from the name, so
        /// renaming a member without also editing its literal leaves the getter asking GetString
        /// for the old key.
        /// </summary>
        public static string AutomaticZoomModeDownOnlyName => GetString("AutomaticZoomModeDownOnlyName");
        public static string AutomaticZoomModeDownOnlyDesc => GetString("AutomaticZoomModeDownOnlyDesc");
        /// <summary>
        /// Because these getters are static, callers write Texts.OutputProgressWindowTitle without
        /// an instance. GetString must also be static: a static getter cannot call an instance
        /// member without an object, and that would not compile.
        /// </summary>
        public static string OutputProgressWindowTitle => GetString("OutputProgressWindowTitle");
        public static string ExportButtonContent => GetString("ExportButtonContent");
        /// <summary>
        /// Nothing here caches the result; each read calls GetString again. A caller that copies
        /// the returned string into a field keeps that copy, even if a later call to GetString
        /// would return different text.
        /// </summary>
        public static string DumpFileCreatedMessage => GetString("DumpFileCreatedMessage");
        public static string FFmpegFileExtensionLabelToolTip => GetString("FFmpegFileExtensionLabelToolTip");
        /// <summary>
        /// These are properties, not const fields, so they cannot be used where the language
        /// requires compile-time constants, such as attribute arguments, switch case labels or
        /// default parameter values.
        /// </summary>
        public static string DownloadResourcesForMp4Message => GetString("DownloadResourcesForMp4Message");
        public static string VideoFileWriterProcessingMessage => GetString("VideoFileWriterProcessingMessage");
        /// <summary>
        /// Voice character names and engine voice labels are fetched through the same GetString
        /// lookup as menu and dialog text, so the displayed names come from keys just like every
        /// other label.
        /// </summary>
        public static string KasukabeTsumugi => GetString("KasukabeTsumugi");
        public static string ResetLayoutMenuHeader => GetString("ResetLayoutMenuHeader");
        /// <summary>
        /// The Name and Desc members of a pair are two independent lookups. Neither getter refers
        /// to the other, so either one can be changed or removed without affecting its partner.
        /// </summary>
        public static string TimerShapeParameterInitialValueName => GetString("TimerShapeParameterInitialValueName");
        public static string TimerShapeParameterFormatName => GetString("TimerShapeParameterFormatName");
        /// <summary>
        /// There is no setter, so assigning to any of these members is a compile error. Changing
        /// the displayed text therefore has to happen through what GetString reads, not through
        /// this class.
        /// </summary>
        public static string RichTextPasteWithoutStyleMenuHeader => GetString("RichTextPasteWithoutStyleMenuHeader");
        public static string RichTextResetStyleMenuHeader => GetString("RichTextResetStyleMenuHeader");
        public static string AquesTalkFemale1 => GetString("AquesTalkFemale1");
        public static string AquesTalkFemale2 => GetString("AquesTalkFemale2");
        public static string CommercialUseHelpPageTitle => GetString("CommercialUseHelpPageTitle");
        public static string CeVIOKoharuRikka => GetString("CeVIOKoharuRikka");
        /// <summary>
        /// The two TsuzumiP2 pairs differ by one word in their keys and are fetched separately, so
        /// their Name and Desc texts can differ even though the member names are nearly identical.
        /// </summary>
        public static string CeVIOVoiceParameterTsuzumiP2Name => GetString("CeVIOVoiceParameterTsuzumiP2Name");
        public static string CeVIOVoiceParameterTsuzumiP2Desc => GetString("CeVIOVoiceParameterTsuzumiP2Desc");
        public static string CeVIOAIVoiceParameterTsuzumiP2Name => GetString("CeVIOAIVoiceParameterTsuzumiP2Name");
        public static string CeVIOAIVoiceParameterTsuzumiP2Desc => GetString("CeVIOAIVoiceParameterTsuzumiP2Desc");
        public static string DetailsMessage => GetString("DetailsMessage");
        public static string VOICEVOXDefaultSoftwareTerms => GetString("VOICEVOXDefaultSoftwareTerms");
        public static string LicenseSummaryDetailsLink => GetString("LicenseSummaryDetailsLink");
        public static string EncodeSettingDetailsExpanderHeader => GetString("EncodeSettingDetailsExpanderHeader");
        public static string PsdTachieManagerAnimationDetailsLabelContent => GetString("PsdTachieManagerAnimationDetailsLabelContent");
        /// <summary>
        /// Members ending in TopName or TopDesc share that suffix only by naming. The code treats
        /// CropEffectTopName, FrameLineTypeTopName and the rest as unrelated keys, so editing one
        /// wording does not carry over to the others.
        /// </summary>
        public static string BackgroundImageEffectTopName => GetString("BackgroundImageEffectTopName");
        public static string CenterPointModeCenterTopName => GetString("CenterPointModeCenterTopName");
        public static string CenterPointModeCenterTopDesc => GetString("CenterPointModeCenterTopDesc");
        public static string CropEffectTopName => GetString("CropEffectTopName");
        public static string CropEffectTopDesc => GetString("CropEffectTopDesc");
        public static string FillBackgroundEffectTopName => GetString("FillBackgroundEffectTopName");
        public static string FrameLineEffectTopName => GetString("FrameLineEffectTopName");
        public static string FrameLineTypeTopName => GetString("FrameLineTypeTopName");
        public static string FrameLineTypeTopDesc => GetString("FrameLineTypeTopDesc");
        public static string TopBottomLeftRightTopName => GetString("TopBottomLeftRightTopName");
        public static string TopBottomLeftRightTopDesc => GetString("TopBottomLeftRightTopDesc");
        public static string MarginEffectTopName => GetString("MarginEffectTopName");
        /// <summary>
        /// ToolTip, Content, Header and Label suffixes are simply part of each key string; the
        /// getter attaches no meaning to them beyond passing the full name to GetString.
        /// </summary>
        public static string EffectUpButtonToolTip => GetString("EffectUpButtonToolTip");
        /// <summary>
        /// Toggle, Disable and Enable clipping each have their own Name and Desc member, six keys
        /// in all, so each command can show its own wording.
        /// </summary>
        public static string CommandTypeToggleClippingName => GetString("CommandTypeToggleClippingName");
        public static string CommandTypeToggleClippingDesc => GetString("CommandTypeToggleClippingDesc");
        /// <summary>
        /// Five item kinds each get a separate IsClippingWithObjectAboveDesc key. A change to the
        /// character wording does not affect group, visual or voice items.
        /// </summary>
        public static string CharacterIsClippingWithObjectAboveDesc => GetString("CharacterIsClippingWithObjectAboveDesc");
        public static string CharacterTachieIsClippingWithObjectAboveDesc => GetString("CharacterTachieIsClippingWithObjectAboveDesc");
        public static string GroupItemIsClippingWithObjectAboveDesc => GetString("GroupItemIsClippingWithObjectAboveDesc");
        public static string VisualItemIsClippingWithObjectAboveDesc => GetString("VisualItemIsClippingWithObjectAboveDesc");
        public static string VoiceItemJimakuIsClippingWithObjectAboveDesc => GetString("VoiceItemJimakuIsClippingWithObjectAboveDesc");
        /// <summary>
        /// Disable and Enable clipping come after the per-item descriptions. Declaration order
        /// inside the class has no effect on which key a member passes.
        /// </summary>
        public static string CommandTypeDisableClippingName => GetString("CommandTypeDisableClippingName");
        public static string CommandTypeDisableClippingDesc => GetString("CommandTypeDisableClippingDesc");
        public static string CommandTypeEnableClippingName => GetString("CommandTypeEnableClippingName");
        public static string CommandTypeEnableClippingDesc => GetString("CommandTypeEnableClippingDesc");
        /// <summary>
        /// MoveToHigherLayer here and MoveUpLayer further down are distinct members with distinct
        /// keys, even though both names are about moving upward in layers.
        /// </summary>
        public static string CommandTypeMoveToHigherLayerName => GetString("CommandTypeMoveToHigherLayerName");
        public static string CommandTypeMoveToHigherLayerDesc => GetString("CommandTypeMoveToHigherLayerDesc");
        public static string PsdTachieSelectHigherLayerMenuHeader => GetString("PsdTachieSelectHigherLayerMenuHeader");
        /// <summary>
        /// These Desc members pair with Name members declared earlier (BackgroundImage,
        /// FillBackground, FrameLine and Margin effects). The pairing exists only in the names, and
        /// each is looked up on its own.
        /// </summary>
        public static string BackgroundImageEffectTopDesc => GetString("BackgroundImageEffectTopDesc");
        public static string FillBackgroundEffectTopDesc => GetString("FillBackgroundEffectTopDesc");
        public static string FrameLineEffectTopDesc => GetString("FrameLineEffectTopDesc");
        public static string MarginEffectTopDesc => GetString("MarginEffectTopDesc");
        /// <summary>
        /// The three Increase button members end in different suffixes (ToolTip on one, Content on
        /// the other two). The suffix is part of the key, so swapping one for another changes what
        /// GetString is asked for.
        /// </summary>
        public static string CoeFontIncreaseButtonToolTip => GetString("CoeFontIncreaseButtonToolTip");
        public static string GoogleTTSIncreaseButtonContent => GetString("GoogleTTSIncreaseButtonContent");
        public static string AzureIncreaseButtonContent => GetString("AzureIncreaseButtonContent");
        public static string CommandTypeMoveUpLayerName => GetString("CommandTypeMoveUpLayerName");
        public static string CommandTypeMoveUpLayerDesc => GetString("CommandTypeMoveUpLayerDesc");
        public static string AutomaticZoomTopBottom => GetString("AutomaticZoomTopBottom");
        public static string AutomaticZoomEffectAutomaticZoomMarginTopDesc => GetString("AutomaticZoomEffectAutomaticZoomMarginTopDesc");
        /// <summary>
        /// The Both and TopBottom labels are separate keys from the IsTopBottomReversed Name and
        /// Desc pair, even though all four belong to the same copy-and-reverse effect.
        /// </summary>
        public static string CopyAndReverseEffectLabelBoth => GetString("CopyAndReverseEffectLabelBoth");
        public static string CopyAndReverseEffectLabelTopBotton => GetString("CopyAndReverseEffectLabelTopBotton");
        public static string CopyAndReverseEffectIsTopBottomReversedName => GetString("CopyAndReverseEffectIsTopBottomReversedName");
        public static string CopyAndReverseEffectIsTopBottomReversedDesc => GetString("CopyAndReverseEffectIsTopBottomReversedDesc");
        public static string AlignTopMenuHeader => GetString("AlignTopMenuHeader");
        public static string OverwriteMessage => GetString("OverwriteMessage");
        public static string BaseLineTopName => GetString("BaseLineTopName");
        public static string BaseLineTopDesc => GetString("BaseLineTopDesc");
        public static string SkewCenterPointTopName => GetString("SkewCenterPointTopName");
        public static string SkewCenterPointTopDesc => GetString("SkewCenterPointTopDesc");
        /// <summary>
        /// Blend mode labels follow the same Name/Desc pattern. BlendColor further down is another
        /// independent pair, not a variant of BlendMultiply.
        /// </summary>
        public static string BlendMultiplyName => GetString("BlendMultiplyName");
        public static string BlendMultiplyDesc => GetString("BlendMultiplyDesc");
        public static string AzureRegionLabel => GetString("AzureRegionLabel");
        public static string InOutTransitionEffectName => GetString("InOutTransitionEffectName");
        public static string InOutTransitionEffectFileDesc => GetString("InOutTransitionEffectFileDesc");
        /// <summary>
        /// The CBR part of the member name is used unchanged as part of the key; the getter passes
        /// the whole identifier text and splits nothing out.
        /// </summary>
        public static string VideoBitRateControlModeCBRDesc => GetString("VideoBitRateControlModeCBRDesc");
        public static string AnimationModeAlwaysOpenName => GetString("AnimationModeAlwaysOpenName");
        public static string AnimationModeAlwaysOpenDesc => GetString("AnimationModeAlwaysOpenDesc");
        public static string TimelineWaveformVisibilityAlwaysName => GetString("TimelineWaveformVisibilityAlwaysName");
        public static string TimelineWaveformVisibilityAlwaysDesc => GetString("TimelineWaveformVisibilityAlwaysDesc");
        public static string AlwaysVisibleMenuHeader => GetString("AlwaysVisibleMenuHeader");
        public static string AnimationModeAlwaysCloseName => GetString("AnimationModeAlwaysCloseName");
        public static string AnimationModeAlwaysCloseDesc => GetString("AnimationModeAlwaysCloseDesc");
        /// <summary>
        /// Each effect's color setting (fill background, frame line, inner shadow, outline stroke,
        /// shadow) has its own key, so the five color labels can be worded differently.
        /// </summary>
        public static string FontAndColorWindowColorLabel => GetString("FontAndColorWindowColorLabel");
        public static string FillBackgroundEffectColorName => GetString("FillBackgroundEffectColorName");
        public static string FillBackgroundEffectColorDesc => GetString("FillBackgroundEffectColorDesc");
        public static string FrameLineEffectColorName => GetString("FrameLineEffectColorName");
        public static string FrameLineEffectColorDesc => GetString("FrameLineEffectColorDesc");
        public static string InnerShadowEffectColorName => GetString("InnerShadowEffectColorName");
        public static string OutlineEffectStrokeColorName => GetString("OutlineEffectStrokeColorName");
        public static string ShadowEffectColorName => GetString("ShadowEffectColorName");
        public static string ConcentrationLineShapeParameterStrokeName => GetString("ConcentrationLineShapeParameterStrokeName");
        public static string StrokeShapeParameterBaseStrokeName => GetString("StrokeShapeParameterBaseStrokeName");
        public static string StrokeShapeParameterBaseStrokeDesc => GetString("StrokeShapeParameterBaseStrokeDesc");
        /// <summary>
        /// The color picker labels are spread through the class (code, hue, B, R). Texts is
        /// partial, and declaring a member with the same name again here or in another part of the
        /// class would be a compile error.
        /// </summary>
        public static string ColorPickerCodeToolTip => GetString("ColorPickerCodeToolTip");
        public static string BlendColorName => GetString("BlendColorName");
        public static string BlendColorDesc => GetString("BlendColorDesc");
        public static string ColorPickerHueLabel => GetString("ColorPickerHueLabel");
        public static string InvertEffectName => GetString("InvertEffectName");
        public static string ChromaKeyEffectToleranceName => GetString("ChromaKeyEffectToleranceName");
        public static string ChromaKeyEffectToleranceDesc => GetString("ChromaKeyEffectToleranceDesc");
        public static string InOutJumpEffectStretchName => GetString("InOutJumpEffectStretchName");
        public static string JumpEffectStretchName => GetString("JumpEffectStretchName");
        /// <summary>
        /// The trailing 2 belongs to the key literal exactly as written. GetString receives the
        /// full identifier text including the digit.
        /// </summary>
        public static string NewMSIMEDetailMessage2 => GetString("NewMSIMEDetailMessage2");
        public static string NewMSIMECompatibilityLabelHeader => GetString("NewMSIMECompatibilityLabelHeader");
        public static string VOICEVOXNewApplicatioName => GetString("VOICEVOXNewApplicatioName");
        public static string NewCharacterName => GetString("NewCharacterName");
        public static string CreateNewProjectJumpListDesc => GetString("CreateNewProjectJumpListDesc");
        /// <summary>
        /// The four SetToDefault messages are independent keys (general, voice, subtitle, face), so
        /// each confirmation can carry its own text.
        /// </summary>
        public static string SetToDefaultMessage => GetString("SetToDefaultMessage");
        public static string SetToDefaultVoiceMessage => GetString("SetToDefaultVoiceMessage");
        public static string SetToDefaultSubtitleMessage => GetString("SetToDefaultSubtitleMessage");
        public static string SetToDefaultFaceMessage => GetString("SetToDefaultFaceMessage");
        public static string CreateNewProjectJumpListTitle => GetString("CreateNewProjectJumpListTitle");
        public static string CreateNewProjectShortcutMenuHeader => GetString("CreateNewProjectShortcutMenuHeader");
        public static string CommandTypeCreateNewCharacterName => GetString("CommandTypeCreateNewCharacterName");
        public static string CommandTypeCreateNewCharacterDesc => GetString("CommandTypeCreateNewCharacterDesc");
        /// <summary>
        /// The content ID list strings cover the export toggle, the label, the output file name,
        /// the failure message and the progress message. Each is a separate lookup, and
        /// ContentIdListFileName is returned as text like any other label.
        /// </summary>
        public static string VideoExportCreateContentIdList => GetString("VideoExportCreateContentIdList");
        public static string EnableContentIdListLabelContent => GetString("EnableContentIdListLabelContent");
        public static string ContentIdListFileName => GetString("ContentIdListFileName");
        public static string OutputContentIdListFileFailedMessage => GetString("OutputContentIdListFileFailedMessage");
        public static string OutputtingContentIdListFileProgressMessage => GetString("OutputtingContentIdListFileProgressMessage");
        /// <summary>
        /// Shape item and shape group labels, the add-shape command pair and the template pair are
        /// separate keys. The getters do not reuse one another's text.
        /// </summary>
        public static string ShapeItemName => GetString("ShapeItemName");
        public static string ShapeGroupName => GetString("ShapeGroupName");
        public static string CommandTypeAddShapeItemName => GetString("CommandTypeAddShapeItemName");
        public static string CommandTypeAddShapeItemDesc => GetString("CommandTypeAddShapeItemDesc");
        public static string ItemTemplateGroupShapeItemName => GetString("ItemTemplateGroupShapeItemName");
        public static string ItemTemplateGroupShapeItemDesc => GetString("ItemTemplateGroupShapeItemDesc");
        /// <summary>
        /// Mask and shape items each have their own ShapeTypeDesc key, and likewise ShapeTypeStar
        /// and MaskShapeTypeStar below, so the mask and shape variants can describe the same shape
        /// differently.
        /// </summary>
        public static string MaskEffectShapeTypeDesc => GetString("MaskEffectShapeTypeDesc");
        public static string ShapeItemShapeTypeDesc => GetString("ShapeItemShapeTypeDesc");
        public static string SizeAndAspectShapeParameterBaseSizeDesc => GetString("SizeAndAspectShapeParameterBaseSizeDesc");
        public static string MaskEffectName => GetString("MaskEffectName");
        public static string MaskGroupName => GetString("MaskGroupName");
        public static string InOutRotateEffectValueZDesc => GetString("InOutRotateEffectValueZDesc");
        /// <summary>
        /// The Max and Min QP tooltips are a parallel pair. As with every member here, the key is
        /// the literal identifier, acronym included.
        /// </summary>
        public static string EncodeMaxQPLabelToolTip => GetString("EncodeMaxQPLabelToolTip");
        public static string EncodeMinQPLabelToolTip => GetString("EncodeMinQPLabelToolTip");
        public static string InOutJumpEffectStretchDesc => GetString("InOutJumpEffectStretchDesc");
        public static string JumpEffectStretchDesc => GetString("JumpEffectStretchDesc");
        public static string InOutJumpEffectDistortionDesc => GetString("InOutJumpEffectDistortionDesc");
        public static string JumpEffectDistortionDesc => GetString("JumpEffectDistortionDesc");
        public static string GroupItemIsCompressFrameDesc => GetString("GroupItemIsCompressFrameDesc");
        public static string TargetGroupName => GetString("TargetGroupName");
        /// <summary>
        /// Voice parameter labels are keyed per engine and per parameter, for example separate
        /// Pitch keys for each engine. No getter falls back to another engine's key.
        /// </summary>
        public static string CoeAvatarVoiceParameterSexName => GetString("CoeAvatarVoiceParameterSexName");
        public static string ShapeTypeStarName => GetString("ShapeTypeStarName");
        public static string ShapeTypeStarDesc => GetString("ShapeTypeStarDesc");
        public static string MaskShapeTypeStarName => GetString("MaskShapeTypeStarName");
        public static string MaskShapeTypeStarDesc => GetString("MaskShapeTypeStarDesc");
        public static string DictionaryRegexColumnHeader => GetString("DictionaryRegexColumnHeader");
        public static string EnableVoiceCacheOnProjectLabelContent => GetString("EnableVoiceCacheOnProjectLabelContent");
        public static string AIVOICEVoiceParameterPitchDesc => GetString("AIVOICEVoiceParameterPitchDesc");
        public static string AquesTalk10VoiceParameterPitDesc => GetString("AquesTalk10VoiceParameterPitDesc");
        public static string CeVIOVoiceParameterToneName => GetString("CeVIOVoiceParameterToneName");
        public static string CeVIOVoiceParameterToneDesc => GetString("CeVIOVoiceParameterToneDesc");
        public static string CoeAvatarVoiceParameterPitchName => GetString("CoeAvatarVoiceParameterPitchName");
        public static string CoeAvatarVoiceParameterPitchDesc => GetString("CoeAvatarVoiceParameterPitchDesc");
        public static string GoogleTTSVoiceParameterPitchName => GetString("GoogleTTSVoiceParameterPitchName");
        public static string GoogleTTSVoiceParameterPitchDesc => GetString("GoogleTTSVoiceParameterPitchDesc");
        public static string VOICEVOXVoiceParameterPitchName => GetString("VOICEVOXVoiceParameterPitchName");
        public static string VOICEVOXVoiceParameterPitchDesc => GetString("VOICEVOXVoiceParameterPitchDesc");
        public static string CoeFontVoiceParameterPitchDesc => GetString("CoeFontVoiceParameterPitchDesc");
        public static string CoeAvatarVoiceParameterDepthName => GetString("CoeAvatarVoiceParameterDepthName");
        public static string CoeAvatarVoiceParameterDepthDesc => GetString("CoeAvatarVoiceParameterDepthDesc");
        /// <summary>
        /// CharacterVoiceName and the TimelineResourceTypeVoice pair are unrelated keys despite the
        /// shared word Voice.
        /// </summary>
        public static string CharacterVoiceName => GetString("CharacterVoiceName");
        public static string TimelineResourceTypeVoiceName => GetString("TimelineResourceTypeVoiceName");
        public static string TimelineResourceTypeVoiceDesc => GetString("TimelineResourceTypeVoiceDesc");
        public static string AquesTalk10VoiceParameterFscDesc => GetString("AquesTalk10VoiceParameterFscDesc");
        public static string ResourceAuthorColumnHeader => GetString("ResourceAuthorColumnHeader");
        public static string ColorPickerBLabel => GetString("ColorPickerBLabel");
        public static string AoyamaRyusei => GetString("AoyamaRyusei");
        public static string ColorPickerRLabel => GetString("ColorPickerRLabel");
        /// <summary>
        /// Cut and CutLayer are two command pairs with four keys in total. The Layer variant has
        /// its own wording rather than a suffix appended at run time.
        /// </summary>
        public static string CommandTypeCutName => GetString("CommandTypeCutName");
        public static string CommandTypeCutDesc => GetString("CommandTypeCutDesc");
        public static string CommandTypeCutLayerName => GetString("CommandTypeCutLayerName");
        public static string CommandTypeCutLayerDesc => GetString("CommandTypeCutLayerDesc");
        public static string VOICEVOXURLLabel => GetString("VOICEVOXURLLabel");
        /// <summary>
        /// The settings-window command pair, the window title and the grid-line menu header each
        /// look up their own key, so renaming the window means editing each entry separately.
        /// </summary>
        public static string CommandTypeOpenSettingWindowName => GetString("CommandTypeOpenSettingWindowName");
        public static string CommandTypeOpenSettingWindowDesc => GetString("CommandTypeOpenSettingWindowDesc");
        public static string SettingsWindowTitle => GetString("SettingsWindowTitle");
        public static string OpenGridLineSettingsWindowMenuHeader => GetString("OpenGridLineSettingsWindowMenuHeader");
        /// <summary>
        /// Fan shape strings come as the center-angle description plus ShapeTypeFan and
        /// MaskShapeTypeFan pairs, mirroring the star shape members above.
        /// </summary>
        public static string FanShapeParameterCenterAngleDesc => GetString("FanShapeParameterCenterAngleDesc");
        public static string ShapeTypeFanName => GetString("ShapeTypeFanName");
        public static string ShapeTypeFanDesc => GetString("ShapeTypeFanDesc");
        public static string MaskShapeTypeFanName => GetString("MaskShapeTypeFanName");
        public static string MaskShapeTypeFanDesc => GetString("MaskShapeTypeFanDesc");
        public static string GradientTypeLinearName => GetString("GradientTypeLinearName");
        public static string GradientTypeLinearDesc => GetString("GradientTypeLinearDesc");
        public static string OutlineEffectStrokeColorDesc => GetString("OutlineEffectStrokeColorDesc");
        public static string ConcentrationLineShapeParameterStrokeDesc => GetString("ConcentrationLineShapeParameterStrokeDesc");
        /// <summary>
        /// Thickness, length, density and blur descriptions for outline, concentration line and
        /// stroke shapes are all separate keys. None of these getters composes text from shared
        /// parts.
        /// </summary>
        public static string OutlineEffectStrokeThicknessDesc => GetString("OutlineEffectStrokeThicknessDesc");
        public static string ConcentrationLineShapeParameterThicknessDesc => GetString("ConcentrationLineShapeParameterThicknessDesc");
        public static string StrokeShapeParameterBaseStrokeThicknessName => GetString("StrokeShapeParameterBaseStrokeThicknessName");
        public static string StrokeShapeParameterBaseStrokeThicknessDesc => GetString("StrokeShapeParameterBaseStrokeThicknessDesc");
        public static string ConcentrationLineShapeParameterLengthDesc => GetString("ConcentrationLineShapeParameterLengthDesc");
        public static string ConcentrationLineShapeParameterDensityDesc => GetString("ConcentrationLineShapeParameterDensityDesc");
        public static string OutlineEffectBlurDesc => GetString("OutlineEffectBlurDesc");
        /// <summary>
        /// The animation tachie tooltips and the delete confirmation message are independent. The
        /// confirmation text is fetched on its own, not built from the delete tooltip.
        /// </summary>
        public static string AnimationTachieCreateAnimationButtonToolTip => GetString("AnimationTachieCreateAnimationButtonToolTip");
        public static string AnimationTachieDeleteFilesButtonToolTip => GetString("AnimationTachieDeleteFilesButtonToolTip");
        public static string ConfirmDeleteSelectedFilesMessage => GetString("ConfirmDeleteSelectedFilesMessage");
        public static string ItemSplitSelectionModeNoneName => GetString("ItemSplitSelectionModeNoneName");
        public static string ItemSplitSelectionModeNoneDesc => GetString("ItemSplitSelectionModeNoneDesc");
        public static string AlignItemsMenuHeader => GetString("AlignItemsMenuHeader");
        public static string RegisterSelectedItemsAsTemplateMenuHeader => GetString("RegisterSelectedItemsAsTemplateMenuHeader");
        public static string DecreaseWordOrder => GetString("DecreaseWordOrder");
        public static string IncreaseWordOrder => GetString("IncreaseWordOrder");
        /// <summary>
        /// The Previous and Prev spellings across these members are carried into their keys
        /// unchanged, since each literal copies its member name exactly.
        /// </summary>
        public static string CommandTypeChangePreviousCharacterName => GetString("CommandTypeChangePreviousCharacterName");
        public static string CommandTypeChangePreviousCharacterDesc => GetString("CommandTypeChangePreviousCharacterDesc");
        public static string EnablePrevFrameButtonLabelContent => GetString("EnablePrevFrameButtonLabelContent");
        public static string CommandTypeSeekToPreviousFrameName => GetString("CommandTypeSeekToPreviousFrameName");
        public static string CommandTypeSeekToPreviousFrameDesc => GetString("CommandTypeSeekToPreviousFrameDesc");
        public static string EnablePrevPointButtonLabelContent => GetString("EnablePrevPointButtonLabelContent");
        public static string CommandTypeSeekToPrevEditPointName => GetString("CommandTypeSeekToPrevEditPointName");
        public static string CommandTypeSeekToPrevEditPointDesc => GetString("CommandTypeSeekToPrevEditPointDesc");
        /// <summary>
        /// Jump-list title and description, and the shortcut menu header, each read a separate key
        /// for the open-previous-project entry.
        /// </summary>
        public static string OpenPrevProjectJumpListTitle => GetString("OpenPrevProjectJumpListTitle");
        public static string CreateLatestProjectShortcutMenuHeader => GetString("CreateLatestProjectShortcutMenuHeader");
        public static string OpenPrevProjectJumpListDesc => GetString("OpenPrevProjectJumpListDesc");
        public static string GeneralSettingsAppExpanderHeader => GetString("GeneralSettingsAppExpanderHeader");
        public static string FrameLineTypeAllName => GetString("FrameLineTypeAllName");
        public static string FrameLineTypeAllDesc => GetString("FrameLineTypeAllDesc");
        /// <summary>
        /// Four zoom effects (in-out, random, repeat, plain) each have a Name and Desc member,
        /// eight keys in all. None derives from another.
        /// </summary>
        public static string InOutZoomEffectValueName => GetString("InOutZoomEffectValueName");
        public static string RandomZoomEffectZoomName => GetString("RandomZoomEffectZoomName");
        public static string RepeatZoomEffectZoomName => GetString("RepeatZoomEffectZoomName");
        public static string ZoomEffectZoomName => GetString("ZoomEffectZoomName");
        public static string InOutZoomEffectValueDesc => GetString("InOutZoomEffectValueDesc");
        public static string RandomZoomEffectZoomDesc => GetString("RandomZoomEffectZoomDesc");
        public static string RepeatZoomEffectZoomDesc => GetString("RepeatZoomEffectZoomDesc");
        public static string ZoomEffectZoomDesc => GetString("ZoomEffectZoomDesc");
        public static string YMMSettingsName => GetString("YMMSettingsName");
        public static string GeneralGroupName => GetString("GeneralGroupName");
        public static string GeneralExpanderHeader => GetString("GeneralExpanderHeader");
        /// <summary>
        /// Sozai is used as it stands in both the member names and the keys. The getter passes it
        /// through unchanged.
        /// </summary>
        public static string AnimationTachieManagerSozaiLabel => GetString("AnimationTachieManagerSozaiLabel");
        public static string CharacterParameterDirectoryName => GetString("CharacterParameterDirectoryName");
        public static string CharacterParameterDirectoryDesc => GetString("CharacterParameterDirectoryDesc");
        public static string AnimationTachieManagerOpenSozaiButtonToolTip => GetString("AnimationTachieManagerOpenSozaiButtonToolTip");
        public static string AnimationTachieOpenManagerButtonToolTip => GetString("AnimationTachieOpenManagerButtonToolTip");
        public static string EditPsdTachieButtonToolTip => GetString("EditPsdTachieButtonToolTip");
        /// <summary>
        /// The resource list strings parallel the content ID list set: file name, export toggle,
        /// failure message and progress message are each their own lookup.
        /// </summary>
        public static string ResourceListFileName => GetString("ResourceListFileName");
        public static string VideoExportCreateResourcesList => GetString("VideoExportCreateResourcesList");
        public static string OutputResourcesListFileFailedMessage => GetString("OutputResourcesListFileFailedMessage");
        public static string OutputtingResourcesListFileProgressMessage => GetString("OutputtingResourcesListFileProgressMessage");
        /// <summary>
        /// The menu header for saving the resource list is separate from the export-time toggle
        /// label, so the two places can show different wording for related actions.
        /// </summary>
        public static string SaveResourceListMenuHeader => GetString("SaveResourceListMenuHeader");
    }
}
