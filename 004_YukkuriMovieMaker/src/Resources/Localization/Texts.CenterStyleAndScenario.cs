using YukkuriMovieMaker.Generator;
using YukkuriMovieMaker.Plugin;
namespace YukkuriMovieMaker.Resources.Localization {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    public partial class Texts : ILocalizePlugin
    {
        
        public static string ResourceNameColumnHeader => GetString("ResourceNameColumnHeader");  
        
        public static string CanceledMessage => GetString("CanceledMessage");  
        
        public static string TotalFrameStatusToolTip => GetString("TotalFrameStatusToolTip");  
        
        public static string AokiLapis => GetString("AokiLapis");  
        
        public static string CharacterStyleName => GetString("CharacterStyleName");  
        
        public static string CharacterStyleDesc => GetString("CharacterStyleDesc");  
        
        public static string TextItemStyleName => GetString("TextItemStyleName");  
        
        public static string TextItemStyleDesc => GetString("TextItemStyleDesc");  
        
        public static string VoiceItemStyleName => GetString("VoiceItemStyleName");  
        
        public static string VoiceItemStyleDesc => GetString("VoiceItemStyleDesc");  
        
        public static string TimerShapeParameterStyleName => GetString("TimerShapeParameterStyleName");  
        
        public static string TimerShapeParameterStyleDesc => GetString("TimerShapeParameterStyleDesc");  
        
        public static string CharacterStyleColorDesc => GetString("CharacterStyleColorDesc");  
        
        public static string TextItemStyleColorDesc => GetString("TextItemStyleColorDesc");  
        
        public static string VoiceItemStyleColorDesc => GetString("VoiceItemStyleColorDesc");  
        
        public static string TimerShapeParameterStyleColorDesc => GetString("TimerShapeParameterStyleColorDesc");  
        
        public static string CharacterStyleColorName => GetString("CharacterStyleColorName");  
        
        public static string TextItemStyleColorName => GetString("TextItemStyleColorName");  
        
        public static string VoiceItemStyleColorName => GetString("VoiceItemStyleColorName");  
        
        public static string TimerShapeParameterStyleColorName => GetString("TimerShapeParameterStyleColorName");  
        
        public static string SubmitButtonContent => GetString("SubmitButtonContent");  
        
        public static string SubmittedMessage => GetString("SubmittedMessage");  
        
        public static string FeedbackDetailExpanderHeader => GetString("FeedbackDetailExpanderHeader");  
        
        public static string SubmitFailedMessage => GetString("SubmitFailedMessage");  
        
        public static string ConcentrationLineShapeParameterSpeedName => GetString("ConcentrationLineShapeParameterSpeedName");  
        
        public static string ConcentrationLineShapeParameterSpeedDesc => GetString("ConcentrationLineShapeParameterSpeedDesc");  
        
        public static string TimerShapeParameterPlaybackRateName => GetString("TimerShapeParameterPlaybackRateName");  
        
        public static string MissingFilesMessageAndOtherFiles => GetString("MissingFilesMessageAndOtherFiles");  
        
        public static string ParameterBaseEtc1Name => GetString("ParameterBaseEtc1Name");  
        
        public static string ParameterBaseEtc1Desc => GetString("ParameterBaseEtc1Desc");  
        
        public static string ParameterBaseEtc2Name => GetString("ParameterBaseEtc2Name");  
        
        public static string ParameterBaseEtc2Desc => GetString("ParameterBaseEtc2Desc");  
        
        public static string ParameterBaseEtc3Name => GetString("ParameterBaseEtc3Name");  
        
        public static string ParameterBaseEtc3Desc => GetString("ParameterBaseEtc3Desc");  
        
        public static string CharacterIsAlwaysOnTopDesc => GetString("CharacterIsAlwaysOnTopDesc");  
        
        public static string CharacterTachieIsAlwaysOnTopDesc => GetString("CharacterTachieIsAlwaysOnTopDesc");  
        
        public static string GroupItemIsAlwaysOnTopDesc => GetString("GroupItemIsAlwaysOnTopDesc");  
        
        public static string VisualItemIsAlwaysOnTopDesc => GetString("VisualItemIsAlwaysOnTopDesc");  
        
        public static string VoiceItemJimakuIsAlwaysOnTopDesc => GetString("VoiceItemJimakuIsAlwaysOnTopDesc");  
        
        public static string FileOpenedByAnotherProcessMessage => GetString("FileOpenedByAnotherProcessMessage");  
        
        public static string ScenarioFileUsedByAnotherProcessMessage => GetString("ScenarioFileUsedByAnotherProcessMessage");  
        
        public static string ScenarioFileSaveFailedUsedByAnotherProcess => GetString("ScenarioFileSaveFailedUsedByAnotherProcess");  
        
        public static string FrameLineEffectThicknessName => GetString("FrameLineEffectThicknessName");  
        
        public static string OutlineEffectStrokeThicknessName => GetString("OutlineEffectStrokeThicknessName");  
        
        public static string ConcentrationLineShapeParameterThicknessName => GetString("ConcentrationLineShapeParameterThicknessName");  
        
        public static string CharacterBoldName => GetString("CharacterBoldName");  
        
        public static string CharacterBoldDesc => GetString("CharacterBoldDesc");  
        
        public static string TextItemBoldName => GetString("TextItemBoldName");  
        
        public static string TextItemBoldDesc => GetString("TextItemBoldDesc");  
        
        public static string VoiceItemBoldName => GetString("VoiceItemBoldName");  
        
        public static string VoiceItemBoldDesc => GetString("VoiceItemBoldDesc");  
        
        public static string TimerShapeParameterBoldName => GetString("TimerShapeParameterBoldName");  
        
        public static string TimerShapeParameterBoldDesc => GetString("TimerShapeParameterBoldDesc");  
        
        public static string RichTextBoldMenuHeader => GetString("RichTextBoldMenuHeader");  
        
        public static string ParameterBaseBodyName => GetString("ParameterBaseBodyName");  
        
        public static string ParameterBaseBodyDesc => GetString("ParameterBaseBodyDesc");  
        
        public static string AnimationTachieManagerPlaceOnBody => GetString("AnimationTachieManagerPlaceOnBody");  
        
        public static string AutomaticZoomEffectAutomaticZoomTargetName => GetString("AutomaticZoomEffectAutomaticZoomTargetName");  
        
        public static string AutomaticZoomEffectAutomaticZoomTargetDesc => GetString("AutomaticZoomEffectAutomaticZoomTargetDesc");  
        
        public static string VOICEVOXTargetReleaseNotFound => GetString("VOICEVOXTargetReleaseNotFound");  
        
        public static string InOutEffectOut => GetString("InOutEffectOut");  
        
        public static string InOutCrashEffectIsOutEffectName => GetString("InOutCrashEffectIsOutEffectName");  
        
        public static string InOutEffectBaseIsOutEffectName => GetString("InOutEffectBaseIsOutEffectName");  
        
        public static string InOutJumpEffectIsOutEffectName => GetString("InOutJumpEffectIsOutEffectName");  
        
        public static string InOutTransitionEffectIsOutEffectName => GetString("InOutTransitionEffectIsOutEffectName");  
        
        public static string ScenarioFileNotSavedMessage => GetString("ScenarioFileNotSavedMessage");  
        
        public static string ScenarioFileOpenFailedMessage => GetString("ScenarioFileOpenFailedMessage");  
        
        public static string ScenarioFileFilterName => GetString("ScenarioFileFilterName");  
        
        public static string CommandTypeOpenScenarioFileName => GetString("CommandTypeOpenScenarioFileName");  
        
        public static string CommandTypeOpenScenarioFileDesc => GetString("CommandTypeOpenScenarioFileDesc");  
        
        public static string OpenScenarioFileButtonToolTip => GetString("OpenScenarioFileButtonToolTip");  
        
        public static string SaveScenarioFileAsMenuHeader => GetString("SaveScenarioFileAsMenuHeader");  
        
        public static string SaveScenarioFileMenuHeader => GetString("SaveScenarioFileMenuHeader");  
        
        public static string SaveScenarioFileButtonToolTip => GetString("SaveScenarioFileButtonToolTip");  
        
        public static string CommandTypeOpenScenarioWindowName => GetString("CommandTypeOpenScenarioWindowName");  
        
        public static string CommandTypeOpenScenarioWindowDesc => GetString("CommandTypeOpenScenarioWindowDesc");  
        
        public static string ScenarioEditorWindowTitle => GetString("ScenarioEditorWindowTitle");  
        
        public static string CoeAvatarVoiceParameterHuskyToneDesc => GetString("CoeAvatarVoiceParameterHuskyToneDesc");  
        
        public static string CoeAvatarVoiceParameterHardToneDesc => GetString("CoeAvatarVoiceParameterHardToneDesc");  
        
        public static string CoeAvatarVoiceParameterHardPitchDesc => GetString("CoeAvatarVoiceParameterHardPitchDesc");  
        
        public static string CoeAvatarVoiceParameterBreathDesc => GetString("CoeAvatarVoiceParameterBreathDesc");  
        
        public static string CoeAvatarVoiceParameterSexDesc => GetString("CoeAvatarVoiceParameterSexDesc");  
        
        public static string CoeAvatarVoiceParameterBrightnessToneDesc => GetString("CoeAvatarVoiceParameterBrightnessToneDesc");  
        
        public static string CoeAvatarVoiceParameterBrightnessPitchDesc => GetString("CoeAvatarVoiceParameterBrightnessPitchDesc");  
        
        public static string CoeAvatarVoiceParameterSharpToneDesc => GetString("CoeAvatarVoiceParameterSharpToneDesc");  
        
        public static string CoeAvatarVoiceParameterSharpPitchDesc => GetString("CoeAvatarVoiceParameterSharpPitchDesc");  
        
        public static string CoeAvatarVoiceParameterFluentToneDesc => GetString("CoeAvatarVoiceParameterFluentToneDesc");  
        
        public static string CoeAvatarVoiceParameterAgeDesc => GetString("CoeAvatarVoiceParameterAgeDesc");  
        
        public static string EncodeSpeedLabelToolTip => GetString("EncodeSpeedLabelToolTip");  
        
        public static string DictionaryIgnoreCareColumnHeader => GetString("DictionaryIgnoreCareColumnHeader");  
        
        public static string CommandTypeOpenDictionaryWindowName => GetString("CommandTypeOpenDictionaryWindowName");  
        
        public static string CommandTypeOpenDictionaryWindowDesc => GetString("CommandTypeOpenDictionaryWindowDesc");  
        
        public static string UserDictionarySettingsName => GetString("UserDictionarySettingsName");  
        
        public static string WordDictionaryTabHeader => GetString("WordDictionaryTabHeader");  
        
        public static string AIVOICEVoiceParameterMiddlePauseName => GetString("AIVOICEVoiceParameterMiddlePauseName");  
        
        public static string AIVOICEVoiceParameterMiddlePauseDesc => GetString("AIVOICEVoiceParameterMiddlePauseDesc");  
        
        public static string AnimationTypeElasticShortName => GetString("AnimationTypeElasticShortName");  
        
        public static string InOutJumpEffectIntervalDesc => GetString("InOutJumpEffectIntervalDesc");  
        
        public static string JumpEffectIntervalDesc => GetString("JumpEffectIntervalDesc");  
        
        public static string AquesTalkMale1 => GetString("AquesTalkMale1");  
        
        public static string AquesTalkMale2 => GetString("AquesTalkMale2");  
        
        public static string ColorPickerReplaceMenuHeader => GetString("ColorPickerReplaceMenuHeader");  
        
        public static string LandingGroupName => GetString("LandingGroupName");  
        
        public static string AnimationTypeEaseMediumShortName => GetString("AnimationTypeEaseMediumShortName");  
        
        public static string PsdTachieSelectCurrentLayerMenuInputGesture => GetString("PsdTachieSelectCurrentLayerMenuInputGesture");  
        
        public static string CenterPointModeCenterCenterName => GetString("CenterPointModeCenterCenterName");  
        
        public static string CenterPointModeCenterCenterDesc => GetString("CenterPointModeCenterCenterDesc");  
        
        public static string SkewCenterPointCenterName => GetString("SkewCenterPointCenterName");  
        
        public static string SkewCenterPointCenterDesc => GetString("SkewCenterPointCenterDesc");  
        
        public static string BaseLineCenterXName => GetString("BaseLineCenterXName");  
        
        public static string BaseLineCenterXDesc => GetString("BaseLineCenterXDesc");  
        
        public static string BaseLineCenterYName => GetString("BaseLineCenterYName");  
        
        public static string BaseLineCenterYDesc => GetString("BaseLineCenterYDesc");  
        
        public static string ItemSplitSelectionModeCenterName => GetString("ItemSplitSelectionModeCenterName");  
        
        public static string ItemSplitSelectionModeCenterDesc => GetString("ItemSplitSelectionModeCenterDesc");  
        
        public static string EditorLabelPositionCenterName => GetString("EditorLabelPositionCenterName");  
        
        public static string EditorLabelPositionCenterDesc => GetString("EditorLabelPositionCenterDesc");  
        
        public static string CopyAndReverseEffectIsCenteringName => GetString("CopyAndReverseEffectIsCenteringName");  
        
        public static string CopyAndReverseEffectIsCenteringDesc => GetString("CopyAndReverseEffectIsCenteringDesc");  
        
        public static string CropEffectIsCenteringName => GetString("CropEffectIsCenteringName");  
        
        public static string CropEffectIsCenteringDesc => GetString("CropEffectIsCenteringDesc");  
        
        public static string RepeatEffectBaseIsCenteringName => GetString("RepeatEffectBaseIsCenteringName");  
        
        public static string RepeatEffectBaseIsCenteringDesc => GetString("RepeatEffectBaseIsCenteringDesc");  
        
        public static string BasePointCenterBottomName => GetString("BasePointCenterBottomName");  
        
        public static string BasePointCenterBottomDesc => GetString("BasePointCenterBottomDesc");  
        
        public static string BasePointCenterTopName => GetString("BasePointCenterTopName");  
        
        public static string BasePointCenterTopDesc => GetString("BasePointCenterTopDesc");  
        
        public static string BasePointCenterCenterName => GetString("BasePointCenterCenterName");  
        
        public static string BasePointCenterCenterDesc => GetString("BasePointCenterCenterDesc");  
        
        public static string NicoVideoChecker480p => GetString("NicoVideoChecker480p");  
        
        public static string InOutSkewEffectCenterPointName => GetString("InOutSkewEffectCenterPointName");  
        
        public static string RandomSkewEffectCenterPointName => GetString("RandomSkewEffectCenterPointName");  
        
        public static string RepeatSkewEffectCenterPointName => GetString("RepeatSkewEffectCenterPointName");  
        
        public static string SkewEffectCenterPointName => GetString("SkewEffectCenterPointName");  
        
        public static string InOutSkewEffectCenterXName => GetString("InOutSkewEffectCenterXName");  
        
        public static string RadialBlurEffectXName => GetString("RadialBlurEffectXName");  
        
        public static string RadialLightEffectXName => GetString("RadialLightEffectXName");  
        
        public static string RandomSkewEffectCenterXName => GetString("RandomSkewEffectCenterXName");  
        
        public static string RepeatSkewEffectCenterXName => GetString("RepeatSkewEffectCenterXName");  
        
        public static string SkewEffectCenterXName => GetString("SkewEffectCenterXName");  
        
        public static string InOutSkewEffectCenterYName => GetString("InOutSkewEffectCenterYName");  
        
        public static string RadialBlurEffectYName => GetString("RadialBlurEffectYName");  
        
        public static string RadialLightEffectYName => GetString("RadialLightEffectYName");  
        
        public static string RandomSkewEffectCenterYName => GetString("RandomSkewEffectCenterYName");  
        
        public static string RepeatSkewEffectCenterYName => GetString("RepeatSkewEffectCenterYName");  
        
        public static string SkewEffectCenterYName => GetString("SkewEffectCenterYName");  
        
        public static string CenterPointEffectModeDesc => GetString("CenterPointEffectModeDesc");  
        
        public static string CenterPointEffectXDesc => GetString("CenterPointEffectXDesc");  
        
        public static string CenterPointEffectYDesc => GetString("CenterPointEffectYDesc");  
        
        public static string CenterPointEffectName => GetString("CenterPointEffectName");  
        
        public static string CenterPointGroupName => GetString("CenterPointGroupName");  
        
        public static string CenterPointEffectModeName => GetString("CenterPointEffectModeName");  
        
        public static string GradientEffectXDesc => GetString("GradientEffectXDesc");  
        
        public static string GradientEffectYDesc => GetString("GradientEffectYDesc");  
        
        public static string FanShapeParameterCenterAngleName => GetString("FanShapeParameterCenterAngleName");  
        
        public static string FanShapeParameterCenterAngleBaseDesc => GetString("FanShapeParameterCenterAngleBaseDesc");  
        
        public static string FanShapeParameterCenterAngleBaseName => GetString("FanShapeParameterCenterAngleBaseName");  
        
        public static string RadialBlurEffectXDesc => GetString("RadialBlurEffectXDesc");  
        
        public static string RadialLightEffectXDesc => GetString("RadialLightEffectXDesc");  
        
        public static string RadialBlurEffectYDesc => GetString("RadialBlurEffectYDesc");  
        
        public static string RadialLightEffectYDesc => GetString("RadialLightEffectYDesc");  
        
        public static string PolarTransformEffectCoreWidthName => GetString("PolarTransformEffectCoreWidthName");  
        
        public static string PolarTransformEffectCoreWidthDesc => GetString("PolarTransformEffectCoreWidthDesc");  
        
        public static string ConcentrationLineShapeParameterCenterWidthName => GetString("ConcentrationLineShapeParameterCenterWidthName");  
        
        public static string ConcentrationLineShapeParameterCenterWidthDesc => GetString("ConcentrationLineShapeParameterCenterWidthDesc");  
        
        public static string AquesTalkNeuter => GetString("AquesTalkNeuter");  
        
        public static string MorphologyEffectName => GetString("MorphologyEffectName");  
        
        public static string MorphologyGroupName => GetString("MorphologyGroupName");  
        
        public static string AttentionGroupBoxHeader => GetString("AttentionGroupBoxHeader");  
        
        public static string ItemParameterIsHiddenWhenNoSpeechName => GetString("ItemParameterIsHiddenWhenNoSpeechName");  
        
        public static string PsdTachieItemParameterIsHiddenWhenNoSpeechName => GetString("PsdTachieItemParameterIsHiddenWhenNoSpeechName");  
        
        public static string AnimationTypeBounceShortName => GetString("AnimationTypeBounceShortName");  
        
        public static string OutJumpEffectLabel => GetString("OutJumpEffectLabel");  
        
        public static string InJumpEffectLabel => GetString("InJumpEffectLabel");  
        
        public static string InOutJumpEffectName => GetString("InOutJumpEffectName");  
        
        public static string InOutJumpEffectLabel => GetString("InOutJumpEffectLabel");  
        
        public static string JumpGroupName => GetString("JumpGroupName");  
        
        public static string JumpEffectName => GetString("JumpEffectName");  
        
        public static string InOutJumpEffectJumpHeightDesc => GetString("InOutJumpEffectJumpHeightDesc");  
        
        public static string JumpEffectJumpHeightDesc => GetString("JumpEffectJumpHeightDesc");  
        
        public static string InOutJumpEffectPeriodDesc => GetString("InOutJumpEffectPeriodDesc");  
        
        public static string JumpEffectPeriodDesc => GetString("JumpEffectPeriodDesc");  
        
        public static string VOICEVOXEditorLengthTabHeader => GetString("VOICEVOXEditorLengthTabHeader");  
        
        public static string BaseItemLengthName => GetString("BaseItemLengthName");  
        
        public static string BaseItemLengthDesc => GetString("BaseItemLengthDesc");  
        
        public static string ConcentrationLineShapeParameterLengthName => GetString("ConcentrationLineShapeParameterLengthName");  
        
        public static string AIVOICEVoiceParameterLongPauseName => GetString("AIVOICEVoiceParameterLongPauseName");  
        
        public static string AIVOICEVoiceParameterLongPauseDesc => GetString("AIVOICEVoiceParameterLongPauseDesc");  
        
        public static string AnimationTypeLinearShortName => GetString("AnimationTypeLinearShortName");  
        
        public static string AnimationSliderLinearMenuHeader => GetString("AnimationSliderLinearMenuHeader");  
        
        public static string ExceptionWindowPlaceHolder => GetString("ExceptionWindowPlaceHolder");  
        
        public static string PsdTachieManagerAddButtonContent => GetString("PsdTachieManagerAddButtonContent");  
        
        public static string AddButtonContent => GetString("AddButtonContent");  
        
        public static string AddVoiceModeAddName => GetString("AddVoiceModeAddName");  
        
        public static string AddVoiceModeAddDesc => GetString("AddVoiceModeAddDesc");  
        
        public static string DictionaryAddButtonContent => GetString("DictionaryAddButtonContent");  
        
        public static string CoeFontAddButtonToolTip => GetString("CoeFontAddButtonToolTip");  
        
        public static string GoogleTTSAddButtonContent => GetString("GoogleTTSAddButtonContent");  
        
        public static string AzureAddButtonContent => GetString("AzureAddButtonContent");  
        
        public static string VOICEVOXAddButtonContent => GetString("VOICEVOXAddButtonContent");  
        
        public static string EffectAddButtonToolTip => GetString("EffectAddButtonToolTip");  
        
        public static string ColorPickerAddMenuHeader => GetString("ColorPickerAddMenuHeader");  
        
        public static string CommandTypeAddLayerName => GetString("CommandTypeAddLayerName");  
        
        public static string CommandTypeAddLayerDesc => GetString("CommandTypeAddLayerDesc");  
        
        public static string AdditionalItemGroupName => GetString("AdditionalItemGroupName");  
        
        public static string AddVoiceModeAddAndSeekName => GetString("AddVoiceModeAddAndSeekName");  
        
        public static string AddVoiceModeAddAndSeekDesc => GetString("AddVoiceModeAddAndSeekDesc");  
        
        public static string PsdTachieAddPartsWindowTitle => GetString("PsdTachieAddPartsWindowTitle");  
        
        public static string AddingItemsToTimelineWindowTitle => GetString("AddingItemsToTimelineWindowTitle");  
        
        public static string BlendNormalName => GetString("BlendNormalName");  
        
        public static string CoeFontNormalStyle => GetString("CoeFontNormalStyle");  
        
        public static string BlendNormalDesc => GetString("BlendNormalDesc");  
        
        public static string CoeFontTimeoutMessage => GetString("CoeFontTimeoutMessage");  
        
        public static string NoticeDialogTitle => GetString("NoticeDialogTitle");  
        
        public static string CommandTypeStopName => GetString("CommandTypeStopName");  
        
        public static string CommandTypeStopDesc => GetString("CommandTypeStopDesc");  
        
        public static string StopButtonToolTip => GetString("StopButtonToolTip");  
        
        public static string ApplyButtonContent => GetString("ApplyButtonContent");  
        
        public static string CommandTypePasteName => GetString("CommandTypePasteName");  
        
        public static string CommandTypePasteDesc => GetString("CommandTypePasteDesc");  
        
        public static string CommandTypePasteLayerName => GetString("CommandTypePasteLayerName");  
        
        public static string CommandTypePasteLayerDesc => GetString("CommandTypePasteLayerDesc");  
        
        public static string EffectPasteMenuHeader => GetString("EffectPasteMenuHeader");  
        
        public static string InOutEffectIn => GetString("InOutEffectIn");  
        
        public static string InOutMoveFromOutsideFrameEffectValueDesc => GetString("InOutMoveFromOutsideFrameEffectValueDesc");  
        
        public static string InOutMoveFromOutsideImageEffectValueDesc => GetString("InOutMoveFromOutsideImageEffectValueDesc");  
        
        public static string InOutCrashEffectIsInEffectName => GetString("InOutCrashEffectIsInEffectName");  
        
        public static string InOutEffectBaseIsInEffectName => GetString("InOutEffectBaseIsInEffectName");  
        
        public static string InOutJumpEffectIsInEffectName => GetString("InOutJumpEffectIsInEffectName");  
        
        public static string InOutTransitionEffectIsInEffectName => GetString("InOutTransitionEffectIsInEffectName");  
        
        public static string EffectCategoryTransitionName => GetString("EffectCategoryTransitionName");  
        
        public static string InOutEffectInOut => GetString("InOutEffectInOut");  
        
        public static string InOutGroupName => GetString("InOutGroupName");  
        
        public static string RegisterButtonContent => GetString("RegisterButtonContent");  
        
        public static string RegisterYMM4AssociationMenuHeader => GetString("RegisterYMM4AssociationMenuHeader");  
        
        public static string CoeFontAngryStyle => GetString("CoeFontAngryStyle");  
        
        public static string AIVOICEVoiceStyleJASParameterAngerName => GetString("AIVOICEVoiceStyleJASParameterAngerName");  
        
        public static string CeVIOVoiceParameterSasaraP3Name => GetString("CeVIOVoiceParameterSasaraP3Name");  
        
        public static string CeVIOVoiceParameterSasaraP3Desc => GetString("CeVIOVoiceParameterSasaraP3Desc");  
        
        public static string CeVIOAIVoiceParameterRikkaP3Name => GetString("CeVIOAIVoiceParameterRikkaP3Name");  
        
        public static string CeVIOAIVoiceParameterRikkaP3Desc => GetString("CeVIOAIVoiceParameterRikkaP3Desc");  
        
        public static string CeVIOAIVoiceParameterMakiP2Name => GetString("CeVIOAIVoiceParameterMakiP2Name");  
        
        public static string CeVIOAIVoiceParameterMakiP2Desc => GetString("CeVIOAIVoiceParameterMakiP2Desc");  
        
        public static string CeVIOAIVoiceParameterROSAP3Name => GetString("CeVIOAIVoiceParameterROSAP3Name");  
        
        public static string CeVIOAIVoiceParameterROSAP3Desc => GetString("CeVIOAIVoiceParameterROSAP3Desc");  
        
        public static string CeVIOAIVoiceParameterKarinP3Name => GetString("CeVIOAIVoiceParameterKarinP3Name");  
        
        public static string CeVIOAIVoiceParameterKarinP3Desc => GetString("CeVIOAIVoiceParameterKarinP3Desc");  
    }
}
