#pragma warning disable
namespace YukkuriMovieMaker.Resources.Localization {
    using YukkuriMovieMaker.Commons;
    using System.Resources;
    using YukkuriMovieMaker.Plugin;
    
    
    public partial class Texts : ILocalizePlugin, IPlugin {
        
            public static string GridLineBrushPluginName {
            get {
                return GetString("GridLineBrushPluginName");
            }
        }
        
        public static string GridLineBrushParameterStrokeColorName {
            get {
                return GetString("GridLineBrushParameterStrokeColorName");
            }
        }
        
        public static string GridLineBrushParameterStrokeColorDesc
        {
            get
            {
                return GetString("GridLineBrushParameterStrokeColorDesc");
            }
        }
        
        public static string GridLineBrushParameterBackgroundColorName
        {
            get
            {
                return GetString("GridLineBrushParameterBackgroundColorName");
            }
        }
        
        public static string GridLineBrushParameterBackgroundColorDesc
        {
            get
            {
                return GetString("GridLineBrushParameterBackgroundColorDesc");
            }
        }
        
        public static string GridLineBrushParameterThicknessName
        {
            get
            {
                return GetString("GridLineBrushParameterThicknessName");
            }
        }
        
        public static string GridLineBrushParameterThicknessDesc
        {
            get
            {
                return GetString("GridLineBrushParameterThicknessDesc");
            }
        }
        
        public static string GridLineBrushParameterWidthName
        {
            get
            {
                return GetString("GridLineBrushParameterWidthName");
            }
        }
        
        public static string GridLineBrushParameterWidthDesc
        {
            get
            {
                return GetString("GridLineBrushParameterWidthDesc");
            }
        }
        
        public static string GridLineBrushParameterHeightName
        {
            get
            {
                return GetString("GridLineBrushParameterHeightName");
            }
        }
        
        public static string GridLineBrushParameterHeightDesc
        {
            get
            {
                return GetString("GridLineBrushParameterHeightDesc");
            }
        }
        
        public static string GridLineBrushParameterAngleName
        {
            get
            {
                return GetString("GridLineBrushParameterAngleName");
            }
        }
        
        public static string GridLineBrushParameterAngleDesc
        {
            get
            {
                return GetString("GridLineBrushParameterAngleDesc");
            }
        }
        
        public static string GridLineBrushParameterXName
        {
            get
            {
                return GetString("GridLineBrushParameterXName");
            }
        }
        
        public static string GridLineBrushParameterXDesc
        {
            get
            {
                return GetString("GridLineBrushParameterXDesc");
            }
        }
        
        public static string GridLineBrushParameterYName
        {
            get
            {
                return GetString("GridLineBrushParameterYName");
            }
        }
        
        public static string GridLineBrushParameterYDesc
        {
            get
            {
                return GetString("GridLineBrushParameterYDesc");
            }
        }
        
        public static string FillForegroundEffectName
        {
            get
            {
                return GetString("FillForegroundEffectName");
            }
        }
        
        public static string FillForegroundGroupName
        {
            get
            {
                return GetString("FillForegroundGroupName");
            }
        }
        
        public static string FillForegroundEffectOpacityName
        {
            get
            {
                return GetString("FillForegroundEffectOpacityName");
            }
        }
        
        public static string FillForegroundEffectOpacityDesc
        {
            get
            {
                return GetString("FillForegroundEffectOpacityDesc");
            }
        }
        
        public static string FillForegroundEffectBlendName
        {
            get
            {
                return GetString("FillForegroundEffectBlendName");
            }
        }
        
        public static string FillForegroundEffectBlendDesc
        {
            get
            {
                return GetString("FillForegroundEffectBlendDesc");
            }
        }
        
        public static string FillForegroundEffectBrushGroupName
        {
            get
            {
                return GetString("FillForegroundEffectBrushGroupName");
            }
        }
        
        public static string ExtendModeClampName
        {
            get
            {
                return GetString("ExtendModeClampName");
            }
        }
        
        public static string ExtendModeWrapName
        {
            get
            {
                return GetString("ExtendModeWrapName");
            }
        }
        
        public static string ExtendModeMirrorName
        {
            get
            {
                return GetString("ExtendModeMirrorName");
            }
        }
        
        public static string BitmapBrushParameterExtendModeXName
        {
            get
            {
                return GetString("BitmapBrushParameterExtendModeXName");
            }
        }
        
        public static string BitmapBrushParameterExtendModeXDesc
        {
            get
            {
                return GetString("BitmapBrushParameterExtendModeXDesc");
            }
        }
        
        public static string BitmapBrushParameterExtendModeYName
        {
            get
            {
                return GetString("BitmapBrushParameterExtendModeYName");
            }
        }
        
        public static string BitmapBrushParameterExtendModeYDesc
        {
            get
            {
                return GetString("BitmapBrushParameterExtendModeYDesc");
            }
        }
        
        public static string LinearGradientBrushParameterExtendModeName
        {
            get
            {
                return GetString("LinearGradientBrushParameterExtendModeName");
            }
        }
        
        public static string LinearGradientBrushParameterExtendModeDesc
        {
            get
            {
                return GetString("LinearGradientBrushParameterExtendModeDesc");
            }
        }
        
        public static string RadiulGradientBrushParameterExtendModeName
        {
            get
            {
                return GetString("RadiulGradientBrushParameterExtendModeName");
            }
        }
        
        public static string RadiulGradientBrushParameterExtendModeDesc
        {
            get
            {
                return GetString("RadiulGradientBrushParameterExtendModeDesc");
            }
        }
        
        public static string GradientEffectGradientStopsName
        {
            get
            {
                return GetString("GradientEffectGradientStopsName");
            }
        }
        
        public static string GradientEffectGradientStopsDesc
        {
            get
            {
                return GetString("GradientEffectGradientStopsDesc");
            }
        }
        
        public static string GradientEffectExtendModeName
        {
            get
            {
                return GetString("GradientEffectExtendModeName");
            }
        }
        
        public static string GradientEffectExtendModeDesc
        {
            get
            {
                return GetString("GradientEffectExtendModeDesc");
            }
        }
        
        public static string CharacterMouseSmoothName
        {
            get
            {
                return GetString("CharacterMouseSmoothName");
            }
        }
        
        public static string CharacterMouseSmoothDesc
        {
            get
            {
                return GetString("CharacterMouseSmoothDesc");
            }
        }
        
        public static string AITextCompletionPrompt
        {
            get
            {
                return GetString("AITextCompletionPrompt");
            }
        }
        
        public static string AITextCompletionImagePrompt
        {
            get
            {
                return GetString("AITextCompletionImagePrompt");
            }
        }
        
        public static string TextCompletionServiceSettingsViewAdditionalPromptLabelContent
        {
            get
            {
                return GetString("TextCompletionServiceSettingsViewAdditionalPromptLabelContent");
            }
        }
        
        public static string SearchRemarkLabelContent
        {
            get
            {
                return GetString("SearchRemarkLabelContent");
            }
        }
        
        public static string BasicNoiseParameterBaseIsColorName
        {
            get
            {
                return GetString("BasicNoiseParameterBaseIsColorName");
            }
        }
        
        public static string BasicNoiseParameterBaseIsColorDesc
        {
            get
            {
                return GetString("BasicNoiseParameterBaseIsColorDesc");
            }
        }
        
        public static string BasicNoiseParameterBaseIsAlphaName
        {
            get
            {
                return GetString("BasicNoiseParameterBaseIsAlphaName");
            }
        }
        
        public static string BasicNoiseParameterBaseIsAlphaDesc
        {
            get
            {
                return GetString("BasicNoiseParameterBaseIsAlphaDesc");
            }
        }
        
        public static string NoiseTypeBlockName
        {
            get
            {
                return GetString("NoiseTypeBlockName");
            }
        }
        
        public static string NoiseTypeBlockDesc
        {
            get
            {
                return GetString("NoiseTypeBlockDesc");
            }
        }
        
        public static string TALQuSettingsCharactersCountLabelContent
        {
            get
            {
                return GetString("TALQuSettingsCharactersCountLabelContent");
            }
        }
        
        public static string TALQuSettingsCharactersCountMessageContent
        {
            get
            {
                return GetString("TALQuSettingsCharactersCountMessageContent");
            }
        }
        
        public static string BasicNoiseParameterBaseOctavesName
        {
            get
            {
                return GetString("BasicNoiseParameterBaseOctavesName");
            }
        }
        
        public static string BasicNoiseParameterBaseOctavesDesc
        {
            get
            {
                return GetString("BasicNoiseParameterBaseOctavesDesc");
            }
        }
        
        public static string NoiseTypePerlinName
        {
            get
            {
                return GetString("NoiseTypePerlinName");
            }
        }
        
        public static string NoiseTypePerlinDesc
        {
            get
            {
                return GetString("NoiseTypePerlinDesc");
            }
        }
        
        public static string BasicNoiseParameterBaseScaleZName
        {
            get
            {
                return GetString("BasicNoiseParameterBaseScaleZName");
            }
        }
        
        public static string BasicNoiseParameterBaseScaleZDesc
        {
            get
            {
                return GetString("BasicNoiseParameterBaseScaleZDesc");
            }
        }
        
        public static string NoiseTypeCellularName
        {
            get
            {
                return GetString("NoiseTypeCellularName");
            }
        }
        
        public static string NoiseTypeCellularDesc
        {
            get
            {
                return GetString("NoiseTypeCellularDesc");
            }
        }
        
        public static string NoiseTypeVoronoiName
        {
            get
            {
                return GetString("NoiseTypeVoronoiName");
            }
        }
        
        public static string NoiseTypeVoronoiDesc
        {
            get
            {
                return GetString("NoiseTypeVoronoiDesc");
            }
        }
        
        public static string NoiseTypeSimplexName
        {
            get
            {
                return GetString("NoiseTypeSimplexName");
            }
        }
        
        public static string NoiseTypeSimplexDesc
        {
            get
            {
                return GetString("NoiseTypeSimplexDesc");
            }
        }
        
        public static string NoiseTypeCurlName
        {
            get
            {
                return GetString("NoiseTypeCurlName");
            }
        }
        
        public static string NoiseTypeCurlDesc
        {
            get
            {
                return GetString("NoiseTypeCurlDesc");
            }
        }
        
        public static string ChromaticAberrationEffectName
        {
            get
            {
                return GetString("ChromaticAberrationEffectName");
            }
        }
        
        public static string ChromaticAberrationEffectStrengthName
        {
            get
            {
                return GetString("ChromaticAberrationEffectStrengthName");
            }
        }
        
        public static string ChromaticAberrationEffectStrengthDesc
        {
            get
            {
                return GetString("ChromaticAberrationEffectStrengthDesc");
            }
        }
        
        public static string NoiseBrushPluginName
        {
            get
            {
                return GetString("NoiseBrushPluginName");
            }
        }
        
        public static string NoiseBrushParameterNoiseTypeName
        {
            get
            {
                return GetString("NoiseBrushParameterNoiseTypeName");
            }
        }
        
        public static string NoiseBrushParameterNoiseTypeDesc
        {
            get
            {
                return GetString("NoiseBrushParameterNoiseTypeDesc");
            }
        }
        
        public static string NoiseBrushParameterColor1Name
        {
            get
            {
                return GetString("NoiseBrushParameterColor1Name");
            }
        }
        
        public static string NoiseBrushParameterColor1Desc
        {
            get
            {
                return GetString("NoiseBrushParameterColor1Desc");
            }
        }
        
        public static string NoiseBrushParameterColor2Name
        {
            get
            {
                return GetString("NoiseBrushParameterColor2Name");
            }
        }
        
        public static string NoiseBrushParameterColor2Desc
        {
            get
            {
                return GetString("NoiseBrushParameterColor2Desc");
            }
        }
        
        public static string NoiseBrushParameterIsColorName
        {
            get
            {
                return GetString("NoiseBrushParameterIsColorName");
            }
        }
        
        public static string NoiseBrushParameterIsColorDesc
        {
            get
            {
                return GetString("NoiseBrushParameterIsColorDesc");
            }
        }
        
        public static string NoiseBrushParameterIsUniqueSeedName
        {
            get
            {
                return GetString("NoiseBrushParameterIsUniqueSeedName");
            }
        }
        
        public static string NoiseBrushParameterIsUniqueSeedDesc
        {
            get
            {
                return GetString("NoiseBrushParameterIsUniqueSeedDesc");
            }
        }
        
        public static string NoiseDisplacementMapEffectName
        {
            get
            {
                return GetString("NoiseDisplacementMapEffectName");
            }
        }
        
        public static string NoiseDisplacementMapEffectNoiseTypeName
        {
            get
            {
                return GetString("NoiseDisplacementMapEffectNoiseTypeName");
            }
        }
        
        public static string NoiseDisplacementMapEffectNoiseTypeDesc
        {
            get
            {
                return GetString("NoiseDisplacementMapEffectNoiseTypeDesc");
            }
        }
        
        public static string NoiseDisplacementMapEffectXName
        {
            get
            {
                return GetString("NoiseDisplacementMapEffectXName");
            }
        }
        
        public static string NoiseDisplacementMapEffectXDesc
        {
            get
            {
                return GetString("NoiseDisplacementMapEffectXDesc");
            }
        }
        
        public static string NoiseDisplacementMapEffectYName
        {
            get
            {
                return GetString("NoiseDisplacementMapEffectYName");
            }
        }
        
        public static string NoiseDisplacementMapEffectYDesc
        {
            get
            {
                return GetString("NoiseDisplacementMapEffectYDesc");
            }
        }
        
        public static string NoiseColorShiftEffectName
        {
            get
            {
                return GetString("NoiseColorShiftEffectName");
            }
        }
        
        public static string NoiseColorShiftEffectXName
        {
            get
            {
                return GetString("NoiseColorShiftEffectXName");
            }
        }
        
        public static string NoiseColorShiftEffectXDesc
        {
            get
            {
                return GetString("NoiseColorShiftEffectXDesc");
            }
        }
        
        public static string NoiseColorShiftEffectYName
        {
            get
            {
                return GetString("NoiseColorShiftEffectYName");
            }
        }
        
        public static string NoiseColorShiftEffectYDesc
        {
            get
            {
                return GetString("NoiseColorShiftEffectYDesc");
            }
        }
        
        public static string NoiseColorShiftEffectNoiseTypeName
        {
            get
            {
                return GetString("NoiseColorShiftEffectNoiseTypeName");
            }
        }
        
        public static string NoiseColorShiftEffectNoiseTypeDesc
        {
            get
            {
                return GetString("NoiseColorShiftEffectNoiseTypeDesc");
            }
        }
        
        public static string NoiseEffectNoiseGroupName
        {
            get
            {
                return GetString("NoiseEffectNoiseGroupName");
            }
        }
        
        public static string BasicNoiseParameterBaseXName
        {
            get
            {
                return GetString("BasicNoiseParameterBaseXName");
            }
        }
        
        public static string BasicNoiseParameterBaseXDesc
        {
            get
            {
                return GetString("BasicNoiseParameterBaseXDesc");
            }
        }
        
        public static string BasicNoiseParameterBaseYName
        {
            get
            {
                return GetString("BasicNoiseParameterBaseYName");
            }
        }
        
        public static string BasicNoiseParameterBaseYDesc
        {
            get
            {
                return GetString("BasicNoiseParameterBaseYDesc");
            }
        }
        
        public static string BasicNoiseParameterBaseZName
        {
            get
            {
                return GetString("BasicNoiseParameterBaseZName");
            }
        }
        
        public static string BasicNoiseParameterBaseZDesc
        {
            get
            {
                return GetString("BasicNoiseParameterBaseZDesc");
            }
        }
        
        public static string PsdShapePluginName
        {
            get
            {
                return GetString("PsdShapePluginName");
            }
        }
        
        public static string PsdShapeParameterFilePathName
        {
            get
            {
                return GetString("PsdShapeParameterFilePathName");
            }
        }
        
        public static string PsdShapeParameterFilePathDesc
        {
            get
            {
                return GetString("PsdShapeParameterFilePathDesc");
            }
        }
        
        public static string BasicNoiseParameterBaseLevelsName
        {
            get
            {
                return GetString("BasicNoiseParameterBaseLevelsName");
            }
        }
        
        public static string BasicNoiseParameterBaseLevelsDesc
        {
            get
            {
                return GetString("BasicNoiseParameterBaseLevelsDesc");
            }
        }
        
        public static string FillForegroundEffectIsBrushOnlyName
        {
            get
            {
                return GetString("FillForegroundEffectIsBrushOnlyName");
            }
        }
        
        public static string FillForegroundEffectIsBrushOnlyDesc
        {
            get
            {
                return GetString("FillForegroundEffectIsBrushOnlyDesc");
            }
        }
        
        public static string FillBackgroundEffectBlendName
        {
            get
            {
                return GetString("FillBackgroundEffectBlendName");
            }
        }
        
        public static string FillBackgroundEffectBlendDesc
        {
            get
            {
                return GetString("FillBackgroundEffectBlendDesc");
            }
        }
        
        public static string FillBackgroundEffectIsBackgroundOnlyName
        {
            get
            {
                return GetString("FillBackgroundEffectIsBackgroundOnlyName");
            }
        }
        
        public static string FillBackgroundEffectIsBackgroundOnlyDesc
        {
            get
            {
                return GetString("FillBackgroundEffectIsBackgroundOnlyDesc");
            }
        }
        
        public static string RandomRotateEffectIs3DName
        {
            get
            {
                return GetString("RandomRotateEffectIs3DName");
            }
        }
        
        public static string RandomRotateEffectIs3DDesc
        {
            get
            {
                return GetString("RandomRotateEffectIs3DDesc");
            }
        }
        
        public static string RepeatRotateEffectIs3DName
        {
            get
            {
                return GetString("RepeatRotateEffectIs3DName");
            }
        }
        
        public static string RepeatRotateEffectIs3DDesc
        {
            get
            {
                return GetString("RepeatRotateEffectIs3DDesc");
            }
        }
        
        public static string ImportMenuHeader
        {
            get
            {
                return GetString("ImportMenuHeader");
            }
        }
        
        public static string CommandTypeImportSubtitleFileName
        {
            get
            {
                return GetString("CommandTypeImportSubtitleFileName");
            }
        }
        
        public static string CommandTypeImportSubtitleFileDesc
        {
            get
            {
                return GetString("CommandTypeImportSubtitleFileDesc");
            }
        }
        
        public static string SubtitleFile
        {
            get
            {
                return GetString("SubtitleFile");
            }
        }
        
        public static string ScenarioFileSaveFailedUnauthorizedAccess
        {
            get
            {
                return GetString("ScenarioFileSaveFailedUnauthorizedAccess");
            }
        }
        
        public static string RecentEffectGroupName
        {
            get
            {
                return GetString("RecentEffectGroupName");
            }
        }
        
        public static string RichTextEditorToolBarHeader
        {
            get
            {
                return GetString("RichTextEditorToolBarHeader");
            }
        }

        public static string VOICEPEAKJashinchanName
        {
            get {
                return GetString("VOICEPEAKJashinchanName");
            }
        }

        public static string VOICEPEAKEmotionEnragedName
        {
            get
            {
                return GetString("VOICEPEAKEmotionEnragedName");
            }
        }

        public static string VOICEPEAKEmotionEnragedDesc
        {
            get
            {
                return GetString("VOICEPEAKEmotionEnragedDesc");
            }
        }

        public static string VOICEPEAKCOKOName
        {
            get
            {
                return GetString("VOICEPEAKCOKOName");
            }
        }

        public static string VOICEPEAKSEKAIName
        {
            get
            {
                return GetString("VOICEPEAKSEKAIName");
            }
        }

        public static string StyleBertVits2VoiceParameterSpeedName {
            get {
                return GetString("StyleBertVits2VoiceParameterSpeedName");
            }
        }

        public static string StyleBertVits2VoiceParameterSpeedDesc
        {
            get
            {
                return GetString("StyleBertVits2VoiceParameterSpeedDesc");
            }
        }

        public static string StyleBertVits2VoiceParameterSdpRatioName {
            get {
                return GetString("StyleBertVits2VoiceParameterSdpRatioName");
            }
        }

        public static string StyleBertVits2VoiceParameterSdpRatioDesc
        {
            get
            {
                return GetString("StyleBertVits2VoiceParameterSdpRatioDesc");
            }
        }

        public static string StyleBertVits2VoiceParameterNoiseName {
            get {
                return GetString("StyleBertVits2VoiceParameterNoiseName");
            }
        }

        public static string StyleBertVits2VoiceParameterNoiseDesc
        {
            get
            {
                return GetString("StyleBertVits2VoiceParameterNoiseDesc");
            }
        }

        public static string StyleBertVits2VoiceParameterNoiseWName {
            get {
                return GetString("StyleBertVits2VoiceParameterNoiseWName");
            }
        }

        public static string StyleBertVits2VoiceParameterNoiseWDesc
        {
            get
            {
                return GetString("StyleBertVits2VoiceParameterNoiseWDesc");
            }
        }

        public static string StyleBertVits2VoiceParameterLanguageName {
            get {
                return GetString("StyleBertVits2VoiceParameterLanguageName");
            }
        }

        public static string StyleBertVits2VoiceParameterLanguageDesc
        {
            get
            {
                return GetString("StyleBertVits2VoiceParameterLanguageDesc");
            }
        }

        public static string StyleBertVits2VoiceParameterAutoSplitName {
            get {
                return GetString("StyleBertVits2VoiceParameterAutoSplitName");
            }
        }

        public static string StyleBertVits2VoiceParameterAutoSplitDesc
        {
            get
            {
                return GetString("StyleBertVits2VoiceParameterAutoSplitDesc");
            }
        }

        public static string StyleBertVits2VoiceParameterSplitIntervalName {
            get {
                return GetString("StyleBertVits2VoiceParameterSplitIntervalName");
            }
        }

        public static string StyleBertVits2VoiceParameterSplitIntervalDesc
        {
            get
            {
                return GetString("StyleBertVits2VoiceParameterSplitIntervalDesc");
            }
        }

        public static string StyleBertVits2VoiceParameterAssistTextName {
            get {
                return GetString("StyleBertVits2VoiceParameterAssistTextName");
            }
        }

        public static string StyleBertVits2VoiceParameterAssistTextDesc
        {
            get
            {
                return GetString("StyleBertVits2VoiceParameterAssistTextDesc");
            }
        }

        public static string StyleBertVits2VoiceParameterAssistTextWeightName {
            get {
                return GetString("StyleBertVits2VoiceParameterAssistTextWeightName");
            }
        }

        public static string StyleBertVits2VoiceParameterAssistTextWeightDesc
        {
            get
            {
                return GetString("StyleBertVits2VoiceParameterAssistTextWeightDesc");
            }
        }

        public static string StyleBertVits2VoiceParameterStyleName {
            get {
                return GetString("StyleBertVits2VoiceParameterStyleName");
            }
        }

        public static string StyleBertVits2VoiceParameterStyleDesc
        {
            get
            {
                return GetString("StyleBertVits2VoiceParameterStyleDesc");
            }
        }

        public static string StyleBertVits2VoiceParameterStyleWeightName {
            get {
                return GetString("StyleBertVits2VoiceParameterStyleWeightName");
            }
        }

        public static string StyleBertVits2VoiceParameterStyleWeightDesc
        {
            get
            {
                return GetString("StyleBertVits2VoiceParameterStyleWeightDesc");
            }
        }

        public static string StyleBertVits2VoiceParameterReferenceAudioPathName {
            get {
                return GetString("StyleBertVits2VoiceParameterReferenceAudioPathName");
            }
        }

        public static string StyleBertVits2VoiceParameterReferenceAudioPathDesc
        {
            get
            {
                return GetString("StyleBertVits2VoiceParameterReferenceAudioPathDesc");
            }
        }

        public static string StyleBertVits2SettingsViewUrlName
        {
            get
            {
                return GetString("StyleBertVits2SettingsViewUrlName");
            }
        }

        public static string StyleBertVits2SettingsViewAboutHeader {
            get {
                return GetString("StyleBertVits2SettingsViewAboutHeader");
            }
        }

        public static string StyleBertVits2SettingsViewAboutContent {
            get {
                return GetString("StyleBertVits2SettingsViewAboutContent");
            }
        }

        public static string StyleBertVits2SettingsViewHelpLinkTitle {
            get {
                return GetString("StyleBertVits2SettingsViewHelpLinkTitle");
            }
        }

        public static string CommandTypeMoveSelectedItemsToLeftFrameName
        {
            get
            {
                return GetString("CommandTypeMoveSelectedItemsToLeftFrameName");
            }
        }

        public static string CommandTypeMoveSelectedItemsToLeftFrameDesc
        {
            get
            {
                return GetString("CommandTypeMoveSelectedItemsToLeftFrameDesc");
            }
        }

        public static string CommandTypeMoveSelectedItemsToRightFrameName {
            get {
                return GetString("CommandTypeMoveSelectedItemsToRightFrameName");
            }
        }

        public static string CommandTypeMoveSelectedItemsToRightFrameDesc
        {
            get
            {
                return GetString("CommandTypeMoveSelectedItemsToRightFrameDesc");
            }
        }

        public static string CommandTypeMoveSelectedItemsToUpLayerName {
            get {
                return GetString("CommandTypeMoveSelectedItemsToUpLayerName");
            }
        }

        public static string CommandTypeMoveSelectedItemsToUpLayerDesc
        {
            get
            {
                return GetString("CommandTypeMoveSelectedItemsToUpLayerDesc");
            }
        }

        public static string CommandTypeMoveSelectedItemsToDownLayerName
        {
            get
            {
                return GetString("CommandTypeMoveSelectedItemsToDownLayerName");
            }
        }

        public static string CommandTypeMoveSelectedItemsToDownLayerDesc
        {
            get
            {
                return GetString("CommandTypeMoveSelectedItemsToDownLayerDesc");
            }
        }

        public static string CommandTypeMoveSelectedItemsToPreviousSecondName {
            get {
                return GetString("CommandTypeMoveSelectedItemsToPreviousSecondName");
            }
        }

        public static string CommandTypeMoveSelectedItemsToPreviousSecondDesc
        {
            get
            {
                return GetString("CommandTypeMoveSelectedItemsToPreviousSecondDesc");
            }
        }

        public static string CommandTypeMoveSelectedItemsToNextSecondName {
            get {
                return GetString("CommandTypeMoveSelectedItemsToNextSecondName");
            }
        }

        public static string CommandTypeMoveSelectedItemsToNextSecondDesc
        {
            get
            {
                return GetString("CommandTypeMoveSelectedItemsToNextSecondDesc");
            }
        }

        public static string MoveItemsMenuHeader {
            get {
                return GetString("MoveItemsMenuHeader");
            }
        }

        public static string CommandTypeSeekToNextSecondName {
            get {
                return GetString("CommandTypeSeekToNextSecondName");
            }
        }

        public static string CommandTypeSeekToNextSecondDesc {
            get {
                return GetString("CommandTypeSeekToNextSecondDesc");
            }
        }

        public static string CommandTypeSeekToPreviousSecondName {
            get {
                return GetString("CommandTypeSeekToPreviousSecondName");
            }
        }

        public static string CommandTypeSeekToPreviousSecondDesc {
            get {
                return GetString("CommandTypeSeekToPreviousSecondDesc");
            }
        }

        public static string VOICEPEAKTsurumakiMakiName
        {
            get
            {
                return GetString("VOICEPEAKTsurumakiMakiName");
            }
        }

        public static string VOICEPEAKEmotionTsukkomiName {
            get {
                return GetString("VOICEPEAKEmotionTsukkomiName");
            }
        }

        public static string VOICEPEAKEmotionTsukkomiDesc {
            get {
                return GetString("VOICEPEAKEmotionTsukkomiDesc");
            }
        }

        public static string VOICEPEAKEmotionAmayakashiName {
            get {
                return GetString("VOICEPEAKEmotionAmayakashiName");
            }
        }

        public static string VOICEPEAKEmotionAmayakashiDesc {
            get {
                return GetString("VOICEPEAKEmotionAmayakashiDesc");
            }
        }

        public static string VOICEPEAKEmotionSekkyouName {
            get {
                return GetString("VOICEPEAKEmotionSekkyouName");
            }
        }

        public static string VOICEPEAKEmotionSekkyouDesc {
            get {
                return GetString("VOICEPEAKEmotionSekkyouDesc");
            }
        }

        public static string VOICEPEAKMiyamaiMocaName {
            get {
                return GetString("VOICEPEAKMiyamaiMocaName");
            }
        }
        
        public static string VOICEPEAKEmotionBosobosoName {
            get
            {
                return GetString("VOICEPEAKEmotionBosobosoName");
            }
        }

        public static string VOICEPEAKEmotionBosobosoDesc {
            get {
                return GetString("VOICEPEAKEmotionBosobosoDesc");
            }
        }

        public static string VOICEPEAKEmotionDoyaruName {
            get {
                return GetString("VOICEPEAKEmotionDoyaruName");
            }
        }

        public static string VOICEPEAKEmotionDoyaruDesc {
            get {
                return GetString("VOICEPEAKEmotionDoyaruDesc");
            }
        }

        public static string VOICEPEAKRIMEName {
            get {
                return GetString("VOICEPEAKRIMEName");
            }
        }

        public static string ShowOnlyPreviewEffectName {
            get {
                return GetString("ShowOnlyPreviewEffectName");
            }
        }

        public static string ShowOnlyPreviewEffectIsPlayingName {
            get {
                return GetString("ShowOnlyPreviewEffectIsPlayingName");
            }
        }

        public static string ShowOnlyPreviewEffectIsPlayingDesc
        {
            get
            {
                return GetString("ShowOnlyPreviewEffectIsPlayingDesc");
            }
        }
        
        public static string ShowOnlyPreviewEffectIsPausedName {
            get {
                return GetString("ShowOnlyPreviewEffectIsPausedName");
            }
        }

        public static string ShowOnlyPreviewEffectIsPausedDesc
        {
            get
            {
                return GetString("ShowOnlyPreviewEffectIsPausedDesc");
            }
        }

        public static string LineShapeParameterThicknessName
        {
            get
            {
                return GetString("LineShapeParameterThicknessName");
            }
        }

        public static string LineShapeParameterThicknessDesc
        {
            get
            {
                return GetString("LineShapeParameterThicknessDesc");
            }
        }

        public static string LineTypeStraightName {
            get {
                return GetString("LineTypeStraightName");
            }
        }

        public static string LineTypeStraightDesc
        {
            get
            {
                return GetString("LineTypeStraightDesc");
            }
        }

        public static string LineTypeQuadraticBezierName {
            get {
                return GetString("LineTypeQuadraticBezierName");
            }
        }

        public static string LineTypeQuadraticBezierDesc
        {
            get
            {
                return GetString("LineTypeQuadraticBezierDesc");
            }
        }

        public static string LineShapeParameterLineTypeName
        {
            get
            {
                return GetString("LineShapeParameterLineTypeName");
            }
        }
        
        public static string LineShapeParameterLineTypeDesc
        {
            get
            {
                return GetString("LineShapeParameterLineTypeDesc");
            }
        }
        
        public static string LineShapePluginName
        {
            get
            {
                return GetString("LineShapePluginName");
            }
        }

        public static string LineShapePointXName
        {
            get
            {
                return GetString("LineShapePointXName");
            }
        }

        public static string LineShapePointXDesc
        {
            get
            {
                return GetString("LineShapePointXDesc");
            }
        }

        public static string LineShapePointYName
        {
            get
            {
                return GetString("LineShapePointYName");
            }
        }

        public static string LineShapePointYDesc
        {
            get
            {
                return GetString("LineShapePointYDesc");
            }
        }
        
        public static string LineShapeCapStyleFlatName
        {
            get
            {
                return GetString("LineShapeCapStyleFlatName");
            }
        }

        public static string LineShapeCapStyleFlatDesc
        {
            get
            {
                return GetString("LineShapeCapStyleFlatDesc");
            }
        }

        public static string LineShapeCapStyleSquareName
        {
            get
            {
                return GetString("LineShapeCapStyleSquareName");
            }
        }

        public static string LineShapeCapStyleSquareDesc
        {
            get
            {
                return GetString("LineShapeCapStyleSquareDesc");
            }
        }

        public static string LineShapeCapStyleRoundName
        {
            get
            {
                return GetString("LineShapeCapStyleRoundName");
            }
        }

        public static string LineShapeCapStyleRoundDesc
        {
            get
            {
                return GetString("LineShapeCapStyleRoundDesc");
            }
        }

        public static string LineShapeCapStyleTriangleName
        {
            get
            {
                return GetString("LineShapeCapStyleTriangleName");
            }
        }

        public static string LineShapeCapStyleTriangleDesc
        {
            get
            {
                return GetString("LineShapeCapStyleTriangleDesc");
            }
        }

        public static string LineShapeParameterStartCapName
        {
            get
            {
                return GetString("LineShapeParameterStartCapName");
            }
        }

        public static string LineShapeParameterStartCapDesc
        {
            get
            {
                return GetString("LineShapeParameterStartCapDesc");
            }
        }

        public static string LineShapeParameterEndCapName
        {
            get
            {
                return GetString("LineShapeParameterEndCapName");
            }
        }

        public static string LineShapeParameterEndCapDesc
        {
            get
            {
                return GetString("LineShapeParameterEndCapDesc");
            }
        }

        public static string LineShapeParameterDashCapName
        {
            get
            {
                return GetString("LineShapeParameterDashCapName");
            }
        }

        public static string LineShapeParameterDashCapDesc
        {
            get
            {
                return GetString("LineShapeParameterDashCapDesc");
            }
        }

        public static string LineShapeDashStyleSolidName
        {
            get
            {
                return GetString("LineShapeDashStyleSolidName");
            }
        }

        public static string LineShapeDashStyleSolidDesc
        {
            get
            {
                return GetString("LineShapeDashStyleSolidDesc");
            }
        }

        public static string LineShapeDashStyleDashName
        {
            get
            {
                return GetString("LineShapeDashStyleDashName");
            }
        }

        public static string LineShapeDashStyleDashDesc
        {
            get
            {
                return GetString("LineShapeDashStyleDashDesc");
            }
        }

        public static string LineShapeDashStyleDotName
        {
            get
            {
                return GetString("LineShapeDashStyleDotName");
            }
        }

        public static string LineShapeDashStyleDotDesc
        {
            get
            {
                return GetString("LineShapeDashStyleDotDesc");
            }
        }

        public static string LineShapeDashStyleDashDotName
        {
            get
            {
                return GetString("LineShapeDashStyleDashDotName");
            }
        }

        public static string LineShapeDashStyleDashDotDesc
        {
            get
            {
                return GetString("LineShapeDashStyleDashDotDesc");
            }
        }
    }
}
