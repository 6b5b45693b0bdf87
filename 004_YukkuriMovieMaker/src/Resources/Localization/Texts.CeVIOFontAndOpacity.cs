namespace YukkuriMovieMaker.Resources.Localization {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    [YukkuriMovieMaker.Generator.AutoGenLocalizer]
    public partial class Texts :YukkuriMovieMaker.Plugin.ILocalizePlugin, YukkuriMovieMaker.Plugin.IPlugin{
        public static string OpacityEffectOpacityName{
            get{
                return GetString("OpacityEffectOpacityName");
                }
            }
        public static string OpacityEffectOpacityDesc{
            get{
                return GetString("OpacityEffectOpacityDesc");
                }
            }
        public static string OutlineEffectOpacityName{
            get{
                return GetString("OutlineEffectOpacityName");
                }
            }
        public static string RandomOpacityEffectOpacityName{
            get{
                return GetString("RandomOpacityEffectOpacityName");
                }
            }
        public static string RandomOpacityEffectOpacityDesc{
            get{
                return GetString("RandomOpacityEffectOpacityDesc");
                }
            }
        public static string RepeatOpacityEffectOpacityName{
            get{
                return GetString("RepeatOpacityEffectOpacityName");
                }
            }
        public static string RepeatOpacityEffectOpacityDesc{
            get{
                return GetString("RepeatOpacityEffectOpacityDesc");
                }
            }
        public static string ShadowEffectOpacityName{
            get{
                return GetString("ShadowEffectOpacityName");
                }
            }
        public static string ShadowEffectOpacityDesc{
            get{
                return GetString("ShadowEffectOpacityDesc");
                }
            }
        public static string GroupItemOpacityName{
            get{
                return GetString("GroupItemOpacityName");
                }
            }
        public static string GroupItemOpacityDesc{
            get{
                return GetString("GroupItemOpacityDesc");
                }
            }
        public static string VisualItemOpacityName{
            get{
                return GetString("VisualItemOpacityName");
                }
            }
        public static string VisualItemOpacityDesc{
            get{
                return GetString("VisualItemOpacityDesc");
                }
            }
        public static string VoiceItemJimakuOpacityName{
            get{
                return GetString("VoiceItemJimakuOpacityName");
                }
            }
        public static string VoiceItemJimakuOpacityDesc{
            get{
                return GetString("VoiceItemJimakuOpacityDesc");
                }
            }
        public static string Unknown{
            get{
                return GetString("Unknown");
                }
            }
        public static string UnknownValidationErrorMessage{
            get{
                return GetString("UnknownValidationErrorMessage");
                }
            }
        public static string TilingEffectName{
            get{
                return GetString("TilingEffectName");
                }
            }
        public static string TilingGroupName{
            get{
                return GetString("TilingGroupName");
                }
            }
        public static string CeVIOVoiceParameterSasaraP2Name{
            get{
                return GetString("CeVIOVoiceParameterSasaraP2Name");
                }
            }
        public static string CeVIOVoiceParameterSasaraP2Desc{
            get{
                return GetString("CeVIOVoiceParameterSasaraP2Desc");
                }
            }
        public static string CeVIOVoiceParameterTakahashiP2Name{
            get{
                return GetString("CeVIOVoiceParameterTakahashiP2Name");
                }
            }
        public static string CeVIOVoiceParameterTakahashiP2Desc{
            get{
                return GetString("CeVIOVoiceParameterTakahashiP2Desc");
                }
            }
        public static string CeVIOAIVoiceParameterRikkaP2Name{
            get{
                return GetString("CeVIOAIVoiceParameterRikkaP2Name");
                }
            }
        public static string CeVIOAIVoiceParameterRikkaP2Desc{
            get{
                return GetString("CeVIOAIVoiceParameterRikkaP2Desc");
                }
            }
        public static string CeVIOAIVoiceParameterROSAP2Name{
            get{
                return GetString("CeVIOAIVoiceParameterROSAP2Name");
                }
            }
        public static string CeVIOAIVoiceParameterROSAP2Desc{
            get{
                return GetString("CeVIOAIVoiceParameterROSAP2Desc");
                }
            }
        public static string CeVIOAIVoiceParameterKarinP2Name{
            get{
                return GetString("CeVIOAIVoiceParameterKarinP2Name");
                }
            }
        public static string CeVIOAIVoiceParameterKarinP2Desc{
            get{
                return GetString("CeVIOAIVoiceParameterKarinP2Desc");
                }
            }
        public static string CeVIOAIVoiceParameterChifuyuP2Name{
            get{
                return GetString("CeVIOAIVoiceParameterChifuyuP2Name");
                }
            }
        public static string CeVIOAIVoiceParameterChifuyuP2Desc{
            get{
                return GetString("CeVIOAIVoiceParameterChifuyuP2Desc");
                }
            }
        public static string AnimationTypeRepeatShortName{
            get{
                return GetString("AnimationTypeRepeatShortName");
                }
            }
        public static string PreviewStopLogMessage{
            get{
                return GetString("PreviewStopLogMessage");
                }
            }
        public static string CropByAngleEffectWidthName{
            get{
                return GetString("CropByAngleEffectWidthName");
                }
            }
        public static string CropByAngleEffectWidthDesc{
            get{
                return GetString("CropByAngleEffectWidthDesc");
                }
            }
        public static string MorphologyEffectWidthName{
            get{
                return GetString("MorphologyEffectWidthName");
                }
            }
        public static string MorphologyEffectWidthDesc{
            get{
                return GetString("MorphologyEffectWidthDesc");
                }
            }
        public static string SizeAndAspectShapeParameterBaseWidthName{
            get{
                return GetString("SizeAndAspectShapeParameterBaseWidthName");
                }
            }
        public static string SizeModeWidthHeightName{
            get{
                return GetString("SizeModeWidthHeightName");
                }
            }
        public static string SizeModeWidthHeightDesc{
            get{
                return GetString("SizeModeWidthHeightDesc");
                }
            }
        public static string AddItemsOrientationLabelContent{
            get{
                return GetString("AddItemsOrientationLabelContent");
                }
            }
        public static string CommandTypeCloneCurrentCharacterName{
            get{
                return GetString("CommandTypeCloneCurrentCharacterName");
                }
            }
        public static string CommandTypeCloneCurrentCharacterDesc{
            get{
                return GetString("CommandTypeCloneCurrentCharacterDesc");
                }
            }
        public static string CopyAndReverseEffectLabelDuplicate{
            get{
                return GetString("CopyAndReverseEffectLabelDuplicate");
                }
            }
        public static string EffectCloneMenuHeader{
            get{
                return GetString("EffectCloneMenuHeader");
                }
            }
        public static string CopyAndReverseEffectName{
            get{
                return GetString("CopyAndReverseEffectName");
                }
            }
        public static string CopyAndReverseGroupName{
            get{
                return GetString("CopyAndReverseGroupName");
                }
            }
        public static string FrameBufferItemClearBackgroundName{
            get{
                return GetString("FrameBufferItemClearBackgroundName");
                }
            }
        public static string FrameBufferItemClearBackgroundDesc{
            get{
                return GetString("FrameBufferItemClearBackgroundDesc");
                }
            }
        public static string MinutesUnit{
            get{
                return GetString("MinutesUnit");
                }
            }
        public static string CharacterIsDevidedPerCharacterName{
            get{
                return GetString("CharacterIsDevidedPerCharacterName");
                }
            }
        public static string TextItemIsDevidedPerCharacterName{
            get{
                return GetString("TextItemIsDevidedPerCharacterName");
                }
            }
        public static string VoiceItemIsDevidedPerCharacterName{
            get{
                return GetString("VoiceItemIsDevidedPerCharacterName");
                }
            }
        public static string CharacterFontSizeDesc{
            get{
                return GetString("CharacterFontSizeDesc");
                }
            }
        public static string CharacterLetterSpacing2Desc{
            get{
                return GetString("CharacterLetterSpacing2Desc");
                }
            }
        public static string TextItemLetterSpacing2Desc{
            get{
                return GetString("TextItemLetterSpacing2Desc");
                }
            }
        public static string VoiceItemLetterSpacing2Desc{
            get{
                return GetString("VoiceItemLetterSpacing2Desc");
                }
            }
        public static string TimerShapeParameterLetterSpacing2Desc{
            get{
                return GetString("TimerShapeParameterLetterSpacing2Desc");
                }
            }
        public static string CharacterFontColorDesc{
            get{
                return GetString("CharacterFontColorDesc");
                }
            }
        public static string TextItemFontColorDesc{
            get{
                return GetString("TextItemFontColorDesc");
                }
            }
        public static string VoiceItemFontColorDesc{
            get{
                return GetString("VoiceItemFontColorDesc");
                }
            }
        public static string TimerShapeParameterFontColorDesc{
            get{
                return GetString("TimerShapeParameterFontColorDesc");
                }
            }
        public static string TextItemFontSizeDesc{
            get{
                return GetString("TextItemFontSizeDesc");
                }
            }
        public static string VoiceItemFontSizeDesc{
            get{
                return GetString("VoiceItemFontSizeDesc");
                }
            }
        public static string TimerShapeParameterFontSizeDesc{
            get{
                return GetString("TimerShapeParameterFontSizeDesc");
                }
            }
        public static string CharacterDisplayIntervalDesc{
            get{
                return GetString("CharacterDisplayIntervalDesc");
                }
            }
        public static string TextItemDisplayIntervalDesc{
            get{
                return GetString("TextItemDisplayIntervalDesc");
                }
            }
        public static string VoiceItemDisplayIntervalDesc{
            get{
                return GetString("VoiceItemDisplayIntervalDesc");
                }
            }
        public static string RichTextIncreaseFontSizeMenuHeader{
            get{
                return GetString("RichTextIncreaseFontSizeMenuHeader");
                }
            }
        public static string RichTextDecreaseFontSizeMenuHeader{
            get{
                return GetString("RichTextDecreaseFontSizeMenuHeader");
                }
            }
        public static string CharacterLetterSpacing2Name{
            get{
                return GetString("CharacterLetterSpacing2Name");
                }
            }
        public static string TextItemLetterSpacing2Name{
            get{
                return GetString("TextItemLetterSpacing2Name");
                }
            }
        public static string VoiceItemLetterSpacing2Name{
            get{
                return GetString("VoiceItemLetterSpacing2Name");
                }
            }
        public static string TimerShapeParameterLetterSpacing2Name{
            get{
                return GetString("TimerShapeParameterLetterSpacing2Name");
                }
            }
        public static string CharacterFontColorName{
            get{
                return GetString("CharacterFontColorName");
                }
            }
        public static string TextItemFontColorName{
            get{
                return GetString("TextItemFontColorName");
                }
            }
        public static string VoiceItemFontColorName{
            get{
                return GetString("VoiceItemFontColorName");
                }
            }
        public static string TimerShapeParameterFontColorName{
            get{
                return GetString("TimerShapeParameterFontColorName");
                }
            }
        public static string SortConfirmMessage{
            get{
                return GetString("SortConfirmMessage");
                }
            }
        public static string CharacterBasePointName{
            get{
                return GetString("CharacterBasePointName");
                }
            }
        public static string CharacterBasePointDesc{
            get{
                return GetString("CharacterBasePointDesc");
                }
            }
        public static string TextItemBasePointName{
            get{
                return GetString("TextItemBasePointName");
                }
            }
        public static string TextItemBasePointDesc{
            get{
                return GetString("TextItemBasePointDesc");
                }
            }
        public static string VoiceItemBasePointName{
            get{
                return GetString("VoiceItemBasePointName");
                }
            }
        public static string VoiceItemBasePointDesc{
            get{
                return GetString("VoiceItemBasePointDesc");
                }
            }
        public static string TimerShapeParameterBasePointName{
            get{
                return GetString("TimerShapeParameterBasePointName");
                }
            }
        public static string TimerShapeParameterBasePointDesc{
            get{
                return GetString("TimerShapeParameterBasePointDesc");
                }
            }
        public static string AIVOICEVoiceParameterSentencePauseName{
            get{
                return GetString("AIVOICEVoiceParameterSentencePauseName");
                }
            }
        public static string AIVOICEVoiceParameterSentencePauseDesc{
            get{
                return GetString("AIVOICEVoiceParameterSentencePauseDesc");
                }
            }
        public static string VideoBitRateControlModeUnconstrainedVBRName{
            get{
                return GetString("VideoBitRateControlModeUnconstrainedVBRName");
                }
            }
        public static string MorphologyEffectModeDilateName{
            get{
                return GetString("MorphologyEffectModeDilateName");
                }
            }
        public static string MorphologyEffectModeDilateDesc{
            get{
                return GetString("MorphologyEffectModeDilateDesc");
                }
            }
        public static string RepeatRotateEffectZDesc{
            get{
                return GetString("RepeatRotateEffectZDesc");
                }
            }
        public static string RotateEffectZDesc{
            get{
                return GetString("RotateEffectZDesc");
                }
            }
        public static string CloseButtonContent{
            get{
                return GetString("CloseButtonContent");
                }
            }
        public static string CharacterLoadModeAddCharacterName{
            get{
                return GetString("CharacterLoadModeAddCharacterName");
                }
            }
        public static string CharacterLoadModeAddCharacterDesc{
            get{
                return GetString("CharacterLoadModeAddCharacterDesc");
                }
            }
        public static string KanjiToYomiConvertButtonContent{
            get{
                return GetString("KanjiToYomiConvertButtonContent");
                }
            }
        public static string BasicNoiseParameterBaseSpeedZName{
            get{
                return GetString("BasicNoiseParameterBaseSpeedZName");
                }
            }
        public static string DictionaryAfterColumnHeader{
            get{
                return GetString("DictionaryAfterColumnHeader");
                }
            }
        public static string DictionaryBeforeColumnHeader{
            get{
                return GetString("DictionaryBeforeColumnHeader");
                }
            }
        public static string DisplacementMapEffectXScaleName{
            get{
                return GetString("DisplacementMapEffectXScaleName");
                }
            }
        public static string DisplacementMapEffectYScaleName{
            get{
                return GetString("DisplacementMapEffectYScaleName");
                }
            }
        public static string InOutSkewEffectCenterPointDesc{
            get{
                return GetString("InOutSkewEffectCenterPointDesc");
                }
            }
        public static string RandomSkewEffectCenterPointDesc{
            get{
                return GetString("RandomSkewEffectCenterPointDesc");
                }
            }
        public static string RepeatSkewEffectCenterPointDesc{
            get{
                return GetString("RepeatSkewEffectCenterPointDesc");
                }
            }
        public static string SkewEffectCenterPointDesc{
            get{
                return GetString("SkewEffectCenterPointDesc");
                }
            }
        public static string InOutSkewEffectCenterXDesc{
            get{
                return GetString("InOutSkewEffectCenterXDesc");
                }
            }
        public static string RandomSkewEffectCenterXDesc{
            get{
                return GetString("RandomSkewEffectCenterXDesc");
                }
            }
        public static string RepeatSkewEffectCenterXDesc{
            get{
                return GetString("RepeatSkewEffectCenterXDesc");
                }
            }
        public static string SkewEffectCenterXDesc{
            get{
                return GetString("SkewEffectCenterXDesc");
                }
            }
        public static string InOutSkewEffectCenterYDesc{
            get{
                return GetString("InOutSkewEffectCenterYDesc");
                }
            }
        public static string RandomSkewEffectCenterYDesc{
            get{
                return GetString("RandomSkewEffectCenterYDesc");
                }
            }
        public static string RepeatSkewEffectCenterYDesc{
            get{
                return GetString("RepeatSkewEffectCenterYDesc");
                }
            }
        public static string SkewEffectCenterYDesc{
            get{
                return GetString("SkewEffectCenterYDesc");
                }
            }
        public static string EditMenuHeader{
            get{
                return GetString("EditMenuHeader");
                }
            }
        public static string CommandTypeFocusToDefaultPropertyEditorName{
            get{
                return GetString("CommandTypeFocusToDefaultPropertyEditorName");
                }
            }
        public static string CommandTypeFocusToDefaultPropertyEditorDesc{
            get{
                return GetString("CommandTypeFocusToDefaultPropertyEditorDesc");
                }
            }
        public static string ItemEditorLabelPositionLabel{
            get{
                return GetString("ItemEditorLabelPositionLabel");
                }
            }
        public static string FileCreationFailureMessage{
            get{
                return GetString("FileCreationFailureMessage");
                }
            }
        public static string CanNotLoadSavedJsonFileExceptionMessage{
            get{
                return GetString("CanNotLoadSavedJsonFileExceptionMessage");
                }
            }
        public static string SetToDefaultSavedMessage{
            get{
                return GetString("SetToDefaultSavedMessage");
                }
            }
        public static string BackupSpanLabelContent{
            get{
                return GetString("BackupSpanLabelContent");
                }
            }
        public static string BackupLimitLabelContent{
            get{
                return GetString("BackupLimitLabelContent");
                }
            }
        public static string ZoomEffectIsNearestNeighborDesc{
            get{
                return GetString("ZoomEffectIsNearestNeighborDesc");
                }
            }
        public static string RadialBlurEffectName{
            get{
                return GetString("RadialBlurEffectName");
                }
            }
        public static string RadialBlurGroupName{
            get{
                return GetString("RadialBlurGroupName");
                }
            }
        public static string RadialLightEffectName{
            get{
                return GetString("RadialLightEffectName");
                }
            }
        public static string RadialLightGroupName{
            get{
                return GetString("RadialLightGroupName");
                }
            }
        public static string InOutMoveFromOutsideFrameEffectValueName{
            get{
                return GetString("InOutMoveFromOutsideFrameEffectValueName");
                }
            }
        public static string InOutMoveFromOutsideImageEffectValueName{
            get{
                return GetString("InOutMoveFromOutsideImageEffectValueName");
                }
            }
        public static string WaveEffectWaveDirectionName{
            get{
                return GetString("WaveEffectWaveDirectionName");
                }
            }
        public static string DirectionalBlurEffectName{
            get{
                return GetString("DirectionalBlurEffectName");
                }
            }
        public static string DirectionalBlurGroupName{
            get{
                return GetString("DirectionalBlurGroupName");
                }
            }
        public static string ArrowShapeParameterBarShapeTypeName{
            get{
                return GetString("ArrowShapeParameterBarShapeTypeName");
                }
            }
        public static string ArrowShapeParameterBarShapeTypeDesc{
            get{
                return GetString("ArrowShapeParameterBarShapeTypeDesc");
                }
            }
        public static string ArrowShapeParameterBarThicknessName{
            get{
                return GetString("ArrowShapeParameterBarThicknessName");
                }
            }
        public static string ArrowShapeParameterBarLengthName{
            get{
                return GetString("ArrowShapeParameterBarLengthName");
                }
            }
        public static string ArrowShapeParameterBarThicknessDesc{
            get{
                return GetString("ArrowShapeParameterBarThicknessDesc");
                }
            }
        public static string ArrowShapeParameterBarLengthDesc{
            get{
                return GetString("ArrowShapeParameterBarLengthDesc");
                }
            }
        public static string ComboBoxUnselectedItemDisplay{
            get{
                return GetString("ComboBoxUnselectedItemDisplay");
                }
            }
        public static string ConcentrationLineShapeParameterDensityName{
            get{
                return GetString("ConcentrationLineShapeParameterDensityName");
                }
            }
        public static string ProxyModeDisableName{
            get{
                return GetString("ProxyModeDisableName");
                }
            }
        public static string ProxyModeDisableDesc{
            get{
                return GetString("ProxyModeDisableDesc");
                }
            }
        public static string HardwareDecodeModeDisabledName{
            get{
                return GetString("HardwareDecodeModeDisabledName");
                }
            }
        public static string HardwareDecodeModeDisabledDesc{
            get{
                return GetString("HardwareDecodeModeDisabledDesc");
                }
            }
        public static string MFSourceReaderModeDisabledName{
            get{
                return GetString("MFSourceReaderModeDisabledName");
                }
            }
        public static string MFSourceReaderModeDisabledDesc{
            get{
                return GetString("MFSourceReaderModeDisabledDesc");
                }
            }
        public static string SelectItemOnSeekModeDisabledName{
            get{
                return GetString("SelectItemOnSeekModeDisabledName");
                }
            }
        public static string SelectItemOnSeekModeDisabledDesc{
            get{
                return GetString("SelectItemOnSeekModeDisabledDesc");
                }
            }
        public static string DeleteItemSpaceUIVisibilityDisabledName{
            get{
                return GetString("DeleteItemSpaceUIVisibilityDisabledName");
                }
            }
        public static string DeleteItemSpaceUIVisibilityDisabledDesc{
            get{
                return GetString("DeleteItemSpaceUIVisibilityDisabledDesc");
                }
            }
        public static string DeleteTimelineSpaceUIVisibilityDisabledName{
            get{
                return GetString("DeleteTimelineSpaceUIVisibilityDisabledName");
                }
            }
        public static string DeleteTimelineSpaceUIVisibilityDisabledDesc{
            get{
                return GetString("DeleteTimelineSpaceUIVisibilityDisabledDesc");
                }
            }
        public static string TimelineWaveformVisibilityDisabledName{
            get{
                return GetString("TimelineWaveformVisibilityDisabledName");
                }
            }
        public static string TimelineWaveformVisibilityDisabledDesc{
            get{
                return GetString("TimelineWaveformVisibilityDisabledDesc");
                }
            }
        public static string CoeFontInvalidUuidMessage{
            get{
                return GetString("CoeFontInvalidUuidMessage");
                }
            }
        public static string InvalidLicenseKeyToolTip{
            get{
                return GetString("InvalidLicenseKeyToolTip");
                }
            }
        public static string EnableMuseikaLabel{
            get{
                return GetString("EnableMuseikaLabel");
                }
            }
        public static string VOICEVOXToggleMuseikaFailureMessage{
            get{
                return GetString("VOICEVOXToggleMuseikaFailureMessage");
                }
            }
        public static string VOICEVOXToggleMuseikaButtonToolTip{
            get{
                return GetString("VOICEVOXToggleMuseikaButtonToolTip");
                }
            }
        public static string DefaultProjectFileName{
            get{
                return GetString("DefaultProjectFileName");
                }
            }
        public static string DefaultThumbnailFileName{
            get{
                return GetString("DefaultThumbnailFileName");
                }
            }
        public static string DefaultExoFileName{
            get{
                return GetString("DefaultExoFileName");
                }
            }
        public static string DefaultMp4FileName{
            get{
                return GetString("DefaultMp4FileName");
                }
            }
        public static string MeimeiHimari{
            get{
                return GetString("MeimeiHimari");
                }
            }
        public static string CharacterNameName{
            get{
                return GetString("CharacterNameName");
                }
            }
        public static string AmazonPollyAccountSettingsNameColumnHeader{
            get{
                return GetString("AmazonPollyAccountSettingsNameColumnHeader");
                }
            }
        public static string CoeAvatarNameColumnHeader{
            get{
                return GetString("CoeAvatarNameColumnHeader");
                }
            }
        public static string AnonymousCharacterName{
            get{
                return GetString("AnonymousCharacterName");
                }
            }
        public static string CoeAvatarVoiceParameterBrightnessToneName{
            get{
                return GetString("CoeAvatarVoiceParameterBrightnessToneName");
                }
            }
        public static string CoeAvatarVoiceParameterBrightnessPitchName{
            get{
                return GetString("CoeAvatarVoiceParameterBrightnessPitchName");
                }
            }
        public static string BlendLinearLightName{
            get{
                return GetString("BlendLinearLightName");
                }
            }
        public static string BlendLinearLightDesc{
            get{
                return GetString("BlendLinearLightDesc");
                }
            }
        public static string ColorPickerValueLabel{
            get{
                return GetString("ColorPickerValueLabel");
                }
            }
        public static string ColorPickerLightnessLabel{
            get{
                return GetString("ColorPickerLightnessLabel");
                }
            }
        public static string CoeAvatarVoiceParameterSharpToneName{
            get{
                return GetString("CoeAvatarVoiceParameterSharpToneName");
                }
            }
        public static string CoeAvatarVoiceParameterSharpPitchName{
            get{
                return GetString("CoeAvatarVoiceParameterSharpPitchName");
                }
            }
        public static string ParameterBaseEyeName{
            get{
                return GetString("ParameterBaseEyeName");
                }
            }
        public static string ParameterBaseEyeDesc{
            get{
                return GetString("ParameterBaseEyeDesc");
                }
            }
        public static string EnableMeterLabelContent{
            get{
                return GetString("EnableMeterLabelContent");
                }
            }
        public static string AnimationTypeBackShortName{
            get{
                return GetString("AnimationTypeBackShortName");
                }
            }
        public static string AnimationSliderBackMenuHeader{
            get{
                return GetString("AnimationSliderBackMenuHeader");
                }
            }
        public static string EasingTypeBackName{
            get{
                return GetString("EasingTypeBackName");
                }
            }
        public static string ArrowBarShapeTypeArrowName{
            get{
                return GetString("ArrowBarShapeTypeArrowName");
                }
            }
        public static string ArrowBarShapeTypeArrowDesc{
            get{
                return GetString("ArrowBarShapeTypeArrowDesc");
                }
            }
        public static string ShapeTypeArrowName{
            get{
                return GetString("ShapeTypeArrowName");
                }
            }
        public static string ShapeTypeArrowDesc{
            get{
                return GetString("ShapeTypeArrowDesc");
                }
            }
        public static string MaskShapeTypeArrowName{
            get{
                return GetString("MaskShapeTypeArrowName");
                }
            }
        public static string MaskShapeTypeArrowDesc{
            get{
                return GetString("MaskShapeTypeArrowDesc");
                }
            }
        public static string ArrowShapeParameterDentDesc{
            get{
                return GetString("ArrowShapeParameterDentDesc");
                }
            }
        public static string DecreaseLayoutOrderMenuHeader{
            get{
                return GetString("DecreaseLayoutOrderMenuHeader");
                }
            }
        public static string IncreaseLayoutOrderMenuHeader{
            get{
                return GetString("IncreaseLayoutOrderMenuHeader");
                }
            }
        public static string ProxyModeEnableName{
            get{
                return GetString("ProxyModeEnableName");
                }
            }
        public static string ProxyModeEnableDesc{
            get{
                return GetString("ProxyModeEnableDesc");
                }
            }
        public static string HardwareDecodeModeEnabledName{
            get{
                return GetString("HardwareDecodeModeEnabledName");
                }
            }
        public static string HardwareDecodeModeEnabledDesc{
            get{
                return GetString("HardwareDecodeModeEnabledDesc");
                }
            }
        public static string SelectItemOnSeekModeEnabledName{
            get{
                return GetString("SelectItemOnSeekModeEnabledName");
                }
            }
        public static string SelectItemOnSeekModeEnabledDesc{
            get{
                return GetString("SelectItemOnSeekModeEnabledDesc");
                }
            }
        public static string DeleteItemSpaceUIVisibilityEnabledName{
            get{
                return GetString("DeleteItemSpaceUIVisibilityEnabledName");
                }
            }
        public static string DeleteItemSpaceUIVisibilityEnabledDesc{
            get{
                return GetString("DeleteItemSpaceUIVisibilityEnabledDesc");
                }
            }
        public static string DeleteTimelineSpaceUIVisibilityEnabledName{
            get{
                return GetString("DeleteTimelineSpaceUIVisibilityEnabledName");
                }
            }
        public static string DeleteTimelineSpaceUIVisibilityEnabledDesc{
            get{
                return GetString("DeleteTimelineSpaceUIVisibilityEnabledDesc");
                }
            }
        public static string DictionaryEnabledColumnHeader{
            get{
                return GetString("DictionaryEnabledColumnHeader");
                }
            }
        public static string CharacterEchoIsEnabledName{
            get{
                return GetString("CharacterEchoIsEnabledName");
                }
            }
        public static string CharacterCustomVoiceIsEnabledName{
            get{
                return GetString("CharacterCustomVoiceIsEnabledName");
                }
            }
        public static string CoeAvatarEnableColumnHeader{
            get{
                return GetString("CoeAvatarEnableColumnHeader");
                }
            }
        public static string EnableLabel{
            get{
                return GetString("EnableLabel");
                }
            }
        public static string AudioItemEchoIsEnabledName{
            get{
                return GetString("AudioItemEchoIsEnabledName");
                }
            }
        public static string VideoItemEchoIsEnabledName{
            get{
                return GetString("VideoItemEchoIsEnabledName");
                }
            }
        public static string VoiceItemEchoIsEnabledName{
            get{
                return GetString("VoiceItemEchoIsEnabledName");
                }
            }
        public static string MFSourceReaderModeAdvancedVideoProcessingName{
            get{
                return GetString("MFSourceReaderModeAdvancedVideoProcessingName");
                }
            }
        public static string MFSourceReaderModeAdvancedVideoProcessingDesc{
            get{
                return GetString("MFSourceReaderModeAdvancedVideoProcessingDesc");
                }
            }
        public static string MFSourceReaderModeDXVA2Name{
            get{
                return GetString("MFSourceReaderModeDXVA2Name");
                }
            }
        public static string MFSourceReaderModeDXVA2Desc{
            get{
                return GetString("MFSourceReaderModeDXVA2Desc");
                }
            }
        public static string MarginGroupName{
            get{
                return GetString("MarginGroupName");
                }
            }
        public static string AutomaticZoomEffectAutomaticZoomMarginLeftName{
            get{
                return GetString("AutomaticZoomEffectAutomaticZoomMarginLeftName");
                }
            }
        public static string AutomaticZoomEffectAutomaticZoomMarginTopName{
            get{
                return GetString("AutomaticZoomEffectAutomaticZoomMarginTopName");
                }
            }
        public static string MarginEffectName{
            get{
                return GetString("MarginEffectName");
                }
            }
        public static string AIVOICEVoiceParameterPitchRangeName{
            get{
                return GetString("AIVOICEVoiceParameterPitchRangeName");
                }
            }
        public static string AIVOICEVoiceParameterPitchRangeDesc{
            get{
                return GetString("AIVOICEVoiceParameterPitchRangeDesc");
                }
            }
        public static string CeVIOVoiceParameterToneScaleName{
            get{
                return GetString("CeVIOVoiceParameterToneScaleName");
                }
            }
        public static string CeVIOVoiceParameterToneScaleDesc{
            get{
                return GetString("CeVIOVoiceParameterToneScaleDesc");
                }
            }
        public static string CoeFontVoiceParameterIntonationName{
            get{
                return GetString("CoeFontVoiceParameterIntonationName");
                }
            }
        public static string VOICEVOXVoiceParameterIntonationName{
            get{
                return GetString("VOICEVOXVoiceParameterIntonationName");
                }
            }
        public static string CoeFontVoiceParameterIntonationDesc{
            get{
                return GetString("CoeFontVoiceParameterIntonationDesc");
                }
            }
        public static string VOICEVOXVoiceParameterIntonationDesc{
            get{
                return GetString("VOICEVOXVoiceParameterIntonationDesc");
                }
            }
        public static string CreatePronounceFailedMessage{
            get{
                return GetString("CreatePronounceFailedMessage");
                }
            }
        public static string VOICEVOXEditorOpenButtonContent{
            get{
                return GetString("VOICEVOXEditorOpenButtonContent");
                }
            }
        public static string EnablePronounceLabel{
            get{
                return GetString("EnablePronounceLabel");
                }
            }
        public static string CeVIOAIVoiceParameterRikkaP5Name{
            get{
                return GetString("CeVIOAIVoiceParameterRikkaP5Name");
                }
            }
        public static string CeVIOAIVoiceParameterRikkaP5Desc{
            get{
                return GetString("CeVIOAIVoiceParameterRikkaP5Desc");
                }
            }
        public static string CeVIOAIVoiceParameterMakiP3Name{
            get{
                return GetString("CeVIOAIVoiceParameterMakiP3Name");
                }
            }
        public static string CeVIOAIVoiceParameterMakiP3Desc{
            get{
                return GetString("CeVIOAIVoiceParameterMakiP3Desc");
                }
            }
        public static string CeVIOAIVoiceParameterKarinP5Name{
            get{
                return GetString("CeVIOAIVoiceParameterKarinP5Name");
                }
            }
        public static string CeVIOAIVoiceParameterKarinP5Desc{
            get{
                return GetString("CeVIOAIVoiceParameterKarinP5Desc");
                }
            }
        public static string CeVIOAIVoiceParameterChifuyuP5Name{
            get{
                return GetString("CeVIOAIVoiceParameterChifuyuP5Name");
                }
            }
    }
}
