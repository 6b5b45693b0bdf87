namespace YukkuriMovieMaker.Resources.Localization {
    /// <summary>
    ///   ローカライズされた文字列などを検索する、厳密に型指定されたリソース クラスです。
    /// </summary>
    public partial class Texts : YukkuriMovieMaker.Plugin.ILocalizePlugin, YukkuriMovieMaker.Plugin.IPlugin{
        
        public static string ColorPickerLightnessToolTip {
            get {
                return GetString("ColorPickerLightnessToolTip");
            }
        }
        
        public static string InterpolationModeLinearName {
            get {
                return GetString("InterpolationModeLinearName");
            }
        }
        public static string InterpolationModeLinearDesc {
            get {
                return GetString("InterpolationModeLinearDesc");
            }
        }
        public static string EasingTypeLinearDesc {
            get {
                return GetString("EasingTypeLinearDesc");
            }
        }
        public static string LMROIDDescription {
            get {
                return GetString("LMROIDDescription");
            }
        }
        public static string CeVIOVoiceParameterIAP3Name {
            get {
                return GetString("CeVIOVoiceParameterIAP3Name");
            }
        }
        public static string CeVIOVoiceParameterIAP3Desc {
            get {
                return GetString("CeVIOVoiceParameterIAP3Desc");
            }
        }
        public static string CeVIOVoiceParameterONEP4Name {
            get {
                return GetString("CeVIOVoiceParameterONEP4Name");
            }
        }
        public static string CeVIOVoiceParameterONEP4Desc {
            get {
                return GetString("CeVIOVoiceParameterONEP4Desc");
            }
        }
        public static string VideoBitRateControlModeLowDelayVBRName {
            get {
                return GetString("VideoBitRateControlModeLowDelayVBRName");
            }
        }
        public static string VideoBitRateControlModeLowDelayVBRDesc {
            get {
                return GetString("VideoBitRateControlModeLowDelayVBRDesc");
            }
        }
        public static string H264ProfileMainName {
            get {
                return GetString("H264ProfileMainName");
            }
        }
        public static string H264ProfileMainDesc {
            get {
                return GetString("H264ProfileMainDesc");
            }
        }
        public static string KanjiToYomiCoreTypeMeCabIPADicName {
            get {
                return GetString("KanjiToYomiCoreTypeMeCabIPADicName");
            }
        }
        public static string KanjiToYomiCoreTypeMeCabIPADicDesc {
            get {
                return GetString("KanjiToYomiCoreTypeMeCabIPADicDesc");
            }
        }
        public static string KanjiToYomiIPADicExpanderHeader {
            get {
                return GetString("KanjiToYomiIPADicExpanderHeader");
            }
        }
        public static string KanjiToYomiCoreTypeMeCabUniDicName {
            get {
                return GetString("KanjiToYomiCoreTypeMeCabUniDicName");
            }
        }
        public static string KanjiToYomiCoreTypeMeCabUniDicDesc {
            get {
                return GetString("KanjiToYomiCoreTypeMeCabUniDicDesc");
            }
        }
        public static string KanjiToYomiUniDicExpanderHeader {
            get {
                return GetString("KanjiToYomiUniDicExpanderHeader");
            }
        }
        public static string MFAudioFileSourcePluginName {
            get {
                return GetString("MFAudioFileSourcePluginName");
            }
        }
        public static string MFVideoFileWriterPluginName {
            get {
                return GetString("MFVideoFileWriterPluginName");
            }
        }
        public static string MFVideoFileWriterSettingsName {
            get {
                return GetString("MFVideoFileWriterSettingsName");
            }
        }
        public static string MFVideoFileSourcePluginName {
            get {
                return GetString("MFVideoFileSourcePluginName");
            }
        }
        public static string CeVIOVoiceParameterONEP2Name {
            get {
                return GetString("CeVIOVoiceParameterONEP2Name");
            }
        }
        public static string CeVIOVoiceParameterONEP2Desc {
            get {
                return GetString("CeVIOVoiceParameterONEP2Desc");
            }
        }
        public static string CeVIOVoiceParameterONEP3Name {
            get {
                return GetString("CeVIOVoiceParameterONEP3Name");
            }
        }
        public static string CeVIOVoiceParameterONEP3Desc {
            get {
                return GetString("CeVIOVoiceParameterONEP3Desc");
            }
        }
        public static string InterpolationModeMultiSampleLinearName {
            get {
                return GetString("InterpolationModeMultiSampleLinearName");
            }
        }
        public static string InterpolationModeMultiSampleLinearDesc {
            get {
                return GetString("InterpolationModeMultiSampleLinearDesc");
            }
        }
        public static string InterpolationModeNearestNeighborName {
            get {
                return GetString("InterpolationModeNearestNeighborName");
            }
        }
        public static string InterpolationModeNearestNeighborDesc {
            get {
                return GetString("InterpolationModeNearestNeighborDesc");
            }
        }
        public static string No7 {
            get {
                return GetString("No7");
            }
        }
        public static string CeVIOVoiceParameterIAP2Name {
            get {
                return GetString("CeVIOVoiceParameterIAP2Name");
            }
        }
        public static string CeVIOVoiceParameterIAP2Desc {
            get {
                return GetString("CeVIOVoiceParameterIAP2Desc");
            }
        }
        public static string CeVIOAIVoiceParameterIAONEP2Name {
            get {
                return GetString("CeVIOAIVoiceParameterIAONEP2Name");
            }
        }
        public static string CeVIOAIVoiceParameterIAONEP2Desc {
            get {
                return GetString("CeVIOAIVoiceParameterIAONEP2Desc");
            }
        }
        public static string OKButtonContent {
            get {
                return GetString("OKButtonContent");
            }
        }
        public static string BlockedByGroupPolicy {
            get {
                return GetString("BlockedByGroupPolicy");
            }
        }
        public static string ProxyModeSystemName {
            get {
                return GetString("ProxyModeSystemName");
            }
        }
        public static string ProxyModeSystemDesc {
            get {
                return GetString("ProxyModeSystemDesc");
            }
        }
        public static string EasingModeOutDesc {
            get {
                return GetString("EasingModeOutDesc");
            }
        }
        public static string CeVIOONE {
            get {
                return GetString("CeVIOONE");
            }
        }
        public static string PngWithAlphaName {
            get {
                return GetString("PngWithAlphaName");
            }
        }
        public static string PsdTachiePsdFilterName {
            get {
                return GetString("PsdTachiePsdFilterName");
            }
        }
        public static string PsdTachiePluginName {
            get {
                return GetString("PsdTachiePluginName");
            }
        }
        public static string LoadPsdFileFailedMessage {
            get {
                return GetString("LoadPsdFileFailedMessage");
            }
        }
        public static string PsdTachieManagerWindowTitle {
            get {
                return GetString("PsdTachieManagerWindowTitle");
            }
        }
        public static string EasingTypeQuadDesc {
            get {
                return GetString("EasingTypeQuadDesc");
            }
        }
        public static string EasingTypeQuartDesc {
            get {
                return GetString("EasingTypeQuartDesc");
            }
        }
        public static string EasingTypeQuintDesc {
            get {
                return GetString("EasingTypeQuintDesc");
            }
        }
        public static string ColorPickerRToolTip {
            get {
                return GetString("ColorPickerRToolTip");
            }
        }
        public static string SAPIAnyCpuEnumerateFailedMessage {
            get {
                return GetString("SAPIAnyCpuEnumerateFailedMessage");
            }
        }
        public static string SAPIVOICEPluginName {
            get {
                return GetString("SAPIVOICEPluginName");
            }
        }
        public static string ColorPickerSaturationToolTip {
            get {
                return GetString("ColorPickerSaturationToolTip");
            }
        }
        public static string CoeFontInvalidSecretKeyMessage {
            get {
                return GetString("CoeFontInvalidSecretKeyMessage");
            }
        }
        public static string SHAREVOXDescription {
            get {
                return GetString("SHAREVOXDescription");
            }
        }
        public static string CommandSettingsShiftColumnHeader {
            get {
                return GetString("CommandSettingsShiftColumnHeader");
            }
        }
        public static string EasingTypeSineDesc {
            get {
                return GetString("EasingTypeSineDesc");
            }
        }
        public static string CeVIOAIVoiceParameterIAONEP3Name {
            get {
                return GetString("CeVIOAIVoiceParameterIAONEP3Name");
            }
        }
        public static string CeVIOAIVoiceParameterIAONEP3Desc {
            get {
                return GetString("CeVIOAIVoiceParameterIAONEP3Desc");
            }
        }
        public static string ScenarioTsvFilter {
            get {
                return GetString("ScenarioTsvFilter");
            }
        }
        public static string ScenarioTxtFilter {
            get {
                return GetString("ScenarioTxtFilter");
            }
        }
        public static string ColorPickerValueToolTip {
            get {
                return GetString("ColorPickerValueToolTip");
            }
        }
        public static string VideoBitRateControlModePeakConstrainedVBRName {
            get {
                return GetString("VideoBitRateControlModePeakConstrainedVBRName");
            }
        }
        public static string VideoBitRateControlModePeakConstrainedVBRDesc {
            get {
                return GetString("VideoBitRateControlModePeakConstrainedVBRDesc");
            }
        }
        public static string VOICEVOX0_6_0OrLaterMessage {
            get {
                return GetString("VOICEVOX0_6_0OrLaterMessage");
            }
        }
        public static string VOICEVOXVoicePluginName {
            get {
                return GetString("VOICEVOXVoicePluginName");
            }
        }
        public static string VOICEVOXConnectionExceptionLogMessage {
            get {
                return GetString("VOICEVOXConnectionExceptionLogMessage");
            }
        }
        public static string VOICEVOXConnectionExceptionMessage {
            get {
                return GetString("VOICEVOXConnectionExceptionMessage");
            }
        }
        public static string VOICEVOXNeedUpdateMessage {
            get {
                return GetString("VOICEVOXNeedUpdateMessage");
            }
        }
        public static string VOICEVOXExceptionMessage {
            get {
                return GetString("VOICEVOXExceptionMessage");
            }
        }
        public static string VOICEVOXDescription {
            get {
                return GetString("VOICEVOXDescription");
            }
        }
        public static string VOICEVOXSettingsName {
            get {
                return GetString("VOICEVOXSettingsName");
            }
        }
        public static string WhiteCUL {
            get {
                return GetString("WhiteCUL");
            }
        }
        public static string WICGifVideoSourcePluginName {
            get {
                return GetString("WICGifVideoSourcePluginName");
            }
        }
        public static string WICWebpVideoSourcePluginName {
            get {
                return GetString("WICWebpVideoSourcePluginName");
            }
        }
        public static string WICImageFileSourcePluginName {
            get {
                return GetString("WICImageFileSourcePluginName");
            }
        }
        public static string VOICEVOXWindowsCpuTxtNotFound {
            get {
                return GetString("VOICEVOXWindowsCpuTxtNotFound");
            }
        }
        public static string NewMSIMEDetailsMessage {
            get {
                return GetString("NewMSIMEDetailsMessage");
            }
        }
        public static string ThemeWindowsName {
            get {
                return GetString("ThemeWindowsName");
            }
        }
        public static string ThemeWindowsDesc {
            get {
                return GetString("ThemeWindowsDesc");
            }
        }
        public static string CharacterXName {
            get {
                return GetString("CharacterXName");
            }
        }
        public static string CharacterTachieXName {
            get {
                return GetString("CharacterTachieXName");
            }
        }
        public static string BackgroundImageEffectXName {
            get {
                return GetString("BackgroundImageEffectXName");
            }
        }
        public static string CenterPointEffectXName {
            get {
                return GetString("CenterPointEffectXName");
            }
        }
        public static string CrashEffectXName {
            get {
                return GetString("CrashEffectXName");
            }
        }
        public static string CropByAngleEffectXName {
            get {
                return GetString("CropByAngleEffectXName");
            }
        }
        public static string DisplacementMapEffectXName {
            get {
                return GetString("DisplacementMapEffectXName");
            }
        }
        public static string DrawPositionEffectXName {
            get {
                return GetString("DrawPositionEffectXName");
            }
        }
        public static string GradientEffectXName {
            get {
                return GetString("GradientEffectXName");
            }
        }
        public static string InnerShadowEffectXName {
            get {
                return GetString("InnerShadowEffectXName");
            }
        }
        public static string InOutCrashEffectXName {
            get {
                return GetString("InOutCrashEffectXName");
            }
        }
        public static string InOutJumpEffectXName {
            get {
                return GetString("InOutJumpEffectXName");
            }
        }
        public static string InOutMoveEffectValueName {
            get {
                return GetString("InOutMoveEffectValueName");
            }
        }
        public static string JumpEffectXName {
            get {
                return GetString("JumpEffectXName");
            }
        }
        public static string MaskEffectXName {
            get {
                return GetString("MaskEffectXName");
            }
        }
        public static string RandomMoveEffectXName {
            get {
                return GetString("RandomMoveEffectXName");
            }
        }
        public static string RepeatMoveEffectXName {
            get {
                return GetString("RepeatMoveEffectXName");
            }
        }
        public static string ShadowEffectXName {
            get {
                return GetString("ShadowEffectXName");
            }
        }
        public static string TextureEffectXName {
            get {
                return GetString("TextureEffectXName");
            }
        }
        public static string VisualItemXName {
            get {
                return GetString("VisualItemXName");
            }
        }
        public static string VoiceItemJimakuXName {
            get {
                return GetString("VoiceItemJimakuXName");
            }
        }
        public static string InOutRotateEffectValueXName {
            get {
                return GetString("InOutRotateEffectValueXName");
            }
        }
        public static string RandomRotateEffectXName {
            get {
                return GetString("RandomRotateEffectXName");
            }
        }
        public static string RepeatRotateEffectXName {
            get {
                return GetString("RepeatRotateEffectXName");
            }
        }
        public static string RotateEffectXName {
            get {
                return GetString("RotateEffectXName");
            }
        }
        public static string RandomMoveEffectXDesc {
            get {
                return GetString("RandomMoveEffectXDesc");
            }
        }
        public static string RandomZoomEffectZoomXDesc {
            get {
                return GetString("RandomZoomEffectZoomXDesc");
            }
        }
        public static string InOutSkewEffectAngleXName {
            get {
                return GetString("InOutSkewEffectAngleXName");
            }
        }
        public static string RandomSkewEffectAngleXName {
            get {
                return GetString("RandomSkewEffectAngleXName");
            }
        }
        public static string RepeatSkewEffectAngleXName {
            get {
                return GetString("RepeatSkewEffectAngleXName");
            }
        }
        public static string SkewEffectAngleXName {
            get {
                return GetString("SkewEffectAngleXName");
            }
        }
        public static string InOutSkewEffectAngleXDesc {
            get {
                return GetString("InOutSkewEffectAngleXDesc");
            }
        }
        public static string RandomSkewEffectAngleXDesc {
            get {
                return GetString("RandomSkewEffectAngleXDesc");
            }
        }
        public static string RepeatSkewEffectAngleXDesc {
            get {
                return GetString("RepeatSkewEffectAngleXDesc");
            }
        }
        public static string SkewEffectAngleXDesc {
            get {
                return GetString("SkewEffectAngleXDesc");
            }
        }
        public static string CharacterYName {
            get {
                return GetString("CharacterYName");
            }
        }
        public static string CharacterTachieYName {
            get {
                return GetString("CharacterTachieYName");
            }
        }
        public static string BackgroundImageEffectYName {
            get {
                return GetString("BackgroundImageEffectYName");
            }
        }
        public static string CenterPointEffectYName {
            get {
                return GetString("CenterPointEffectYName");
            }
        }
        public static string CrashEffectYName {
            get {
                return GetString("CrashEffectYName");
            }
        }
        public static string CropByAngleEffectYName {
            get {
                return GetString("CropByAngleEffectYName");
            }
        }
        public static string DisplacementMapEffectYName {
            get {
                return GetString("DisplacementMapEffectYName");
            }
        }
        public static string DrawPositionEffectYName {
            get {
                return GetString("DrawPositionEffectYName");
            }
        }
        public static string GradientEffectYName {
            get {
                return GetString("GradientEffectYName");
            }
        }
        public static string InnerShadowEffectYName {
            get {
                return GetString("InnerShadowEffectYName");
            }
        }
        public static string InOutCrashEffectYName {
            get {
                return GetString("InOutCrashEffectYName");
            }
        }
        public static string InOutJumpEffectYName {
            get {
                return GetString("InOutJumpEffectYName");
            }
        }
        public static string InOutMoveEffectValue2Name {
            get {
                return GetString("InOutMoveEffectValue2Name");
            }
        }
        public static string JumpEffectYName {
            get {
                return GetString("JumpEffectYName");
            }
        }
        public static string MaskEffectYName {
            get {
                return GetString("MaskEffectYName");
            }
        }
        public static string RandomMoveEffectYName {
            get {
                return GetString("RandomMoveEffectYName");
            }
        }
        public static string RepeatMoveEffectYName {
            get {
                return GetString("RepeatMoveEffectYName");
            }
        }
        public static string ShadowEffectYName {
            get {
                return GetString("ShadowEffectYName");
            }
        }
        public static string TextureEffectYName {
            get {
                return GetString("TextureEffectYName");
            }
        }
        public static string VisualItemYName {
            get {
                return GetString("VisualItemYName");
            }
        }
        public static string VoiceItemJimakuYName {
            get {
                return GetString("VoiceItemJimakuYName");
            }
        }
        public static string CanNotOpenYMM3ProjectFileMessage {
            get {
                return GetString("CanNotOpenYMM3ProjectFileMessage");
            }
        }
        public static string ExoResamplerModeYMMName {
            get {
                return GetString("ExoResamplerModeYMMName");
            }
        }
        public static string ExoResamplerModeYMMDesc {
            get {
                return GetString("ExoResamplerModeYMMDesc");
            }
        }
        public static string ChangeYMM4VersionMenuHeader {
            get {
                return GetString("ChangeYMM4VersionMenuHeader");
            }
        }
        public static string YMM4UsesAquesTalkMessage {
            get {
                return GetString("YMM4UsesAquesTalkMessage");
            }
        }
        public static string AIVOICETemporaryPresetName {
            get {
                return GetString("AIVOICETemporaryPresetName");
            }
        }
        public static string FontSettingsFontNameForYMMColumnHeader {
            get {
                return GetString("FontSettingsFontNameForYMMColumnHeader");
            }
        }
        public static string YMM4OnlyEffectToolTip {
            get {
                return GetString("YMM4OnlyEffectToolTip");
            }
        }
        public static string EnumComboBoxYMM4OnlyToolTip {
            get {
                return GetString("EnumComboBoxYMM4OnlyToolTip");
            }
        }
        public static string InOutRotateEffectValueYName {
            get {
                return GetString("InOutRotateEffectValueYName");
            }
        }
        public static string RandomRotateEffectYName {
            get {
                return GetString("RandomRotateEffectYName");
            }
        }
        public static string RepeatRotateEffectYName {
            get {
                return GetString("RepeatRotateEffectYName");
            }
        }
        public static string RotateEffectYName {
            get {
                return GetString("RotateEffectYName");
            }
        }
        public static string RandomMoveEffectYDesc {
            get {
                return GetString("RandomMoveEffectYDesc");
            }
        }
        public static string RandomZoomEffectZoomYDesc {
            get {
                return GetString("RandomZoomEffectZoomYDesc");
            }
        }
        public static string InOutSkewEffectAngleYName {
            get {
                return GetString("InOutSkewEffectAngleYName");
            }
        }
        public static string RandomSkewEffectAngleYName {
            get {
                return GetString("RandomSkewEffectAngleYName");
            }
        }
        public static string RepeatSkewEffectAngleYName {
            get {
                return GetString("RepeatSkewEffectAngleYName");
            }
        }
        public static string SkewEffectAngleYName {
            get {
                return GetString("SkewEffectAngleYName");
            }
        }
        public static string InOutSkewEffectAngleYDesc {
            get {
                return GetString("InOutSkewEffectAngleYDesc");
            }
        }
        public static string RandomSkewEffectAngleYDesc {
            get {
                return GetString("RandomSkewEffectAngleYDesc");
            }
        }
        public static string RepeatSkewEffectAngleYDesc {
            get {
                return GetString("RepeatSkewEffectAngleYDesc");
            }
        }
        public static string SkewEffectAngleYDesc {
            get {
                return GetString("SkewEffectAngleYDesc");
            }
        }
        public static string CrashEffectZName {
            get {
                return GetString("CrashEffectZName");
            }
        }
        public static string InOutCrashEffectZName {
            get {
                return GetString("InOutCrashEffectZName");
            }
        }
        public static string InOutRotateEffectValueZName {
            get {
                return GetString("InOutRotateEffectValueZName");
            }
        }
        public static string RandomRotateEffectZName {
            get {
                return GetString("RandomRotateEffectZName");
            }
        }
        public static string RepeatRotateEffectZName {
            get {
                return GetString("RepeatRotateEffectZName");
            }
        }
        public static string RotateEffectZName {
            get {
                return GetString("RotateEffectZName");
            }
        }
        public static string ItemSettingsName {
            get {
                return GetString("ItemSettingsName");
            }
        }
        public static string ItemWindowTitle {
            get {
                return GetString("ItemWindowTitle");
            }
        }
        public static string ItemAreaLayoutMenuHeader {
            get {
                return GetString("ItemAreaLayoutMenuHeader");
            }
        }
        public static string InOutCrashEffectIsOutEffectDesc {
            get {
                return GetString("InOutCrashEffectIsOutEffectDesc");
            }
        }
        public static string InOutEffectBaseIsOutEffectDesc {
            get {
                return GetString("InOutEffectBaseIsOutEffectDesc");
            }
        }
        public static string InOutJumpEffectIsOutEffectDesc {
            get {
                return GetString("InOutJumpEffectIsOutEffectDesc");
            }
        }
        public static string InOutTransitionEffectIsOutEffectDesc {
            get {
                return GetString("InOutTransitionEffectIsOutEffectDesc");
            }
        }
        public static string InOutJumpEffectIsOutReverseDesc {
            get {
                return GetString("InOutJumpEffectIsOutReverseDesc");
            }
        }
        public static string InOutCrashEffectIsInEffectDesc {
            get {
                return GetString("InOutCrashEffectIsInEffectDesc");
            }
        }
        public static string InOutEffectBaseIsInEffectDesc {
            get {
                return GetString("InOutEffectBaseIsInEffectDesc");
            }
        }
        public static string InOutJumpEffectIsInEffectDesc {
            get {
                return GetString("InOutJumpEffectIsInEffectDesc");
            }
        }
        public static string InOutTransitionEffectIsInEffectDesc {
            get {
                return GetString("InOutTransitionEffectIsInEffectDesc");
            }
        }
        public static string InOutJumpEffectIsInReverseDesc {
            get {
                return GetString("InOutJumpEffectIsInReverseDesc");
            }
        }
        public static string BasicNoiseParameterBaseIsUniqueSeedDesc {
            get {
                return GetString("BasicNoiseParameterBaseIsUniqueSeedDesc");
            }
        }
        public static string CharacterColorName {
            get {
                return GetString("CharacterColorName");
            }
        }
        public static string BaseItemColorName {
            get {
                return GetString("BaseItemColorName");
            }
        }
        public static string BaseItemColorDesc {
            get {
                return GetString("BaseItemColorDesc");
            }
        }
        public static string CommandTypeChangeItemLengthName {
            get {
                return GetString("CommandTypeChangeItemLengthName");
            }
        }
        public static string CommandTypeChangeItemLengthDesc {
            get {
                return GetString("CommandTypeChangeItemLengthDesc");
            }
        }
        public static string ChangeItemLengthWindowTitle {
            get {
                return GetString("ChangeItemLengthWindowTitle");
            }
        }
        public static string CommandTypeAlignItemsRightName {
            get {
                return GetString("CommandTypeAlignItemsRightName");
            }
        }
        public static string CommandTypeAlignItemsRightDesc {
            get {
                return GetString("CommandTypeAlignItemsRightDesc");
            }
        }
        public static string CommandTypeAlignItemsHorizontalName {
            get {
                return GetString("CommandTypeAlignItemsHorizontalName");
            }
        }
        public static string CommandTypeAlignItemsHorizontalDesc {
            get {
                return GetString("CommandTypeAlignItemsHorizontalDesc");
            }
        }
        public static string CommandTypeAlignItemsLeftName {
            get {
                return GetString("CommandTypeAlignItemsLeftName");
            }
        }
        public static string CommandTypeAlignItemsLeftDesc {
            get {
                return GetString("CommandTypeAlignItemsLeftDesc");
            }
        }
        public static string CommandTypeAlignItemsVerticalName {
            get {
                return GetString("CommandTypeAlignItemsVerticalName");
            }
        }
        public static string CommandTypeAlignItemsVerticalDesc {
            get {
                return GetString("CommandTypeAlignItemsVerticalDesc");
            }
        }
        public static string CommandTypeAlignItemsCenterName {
            get {
                return GetString("CommandTypeAlignItemsCenterName");
            }
        }
        public static string CommandTypeAlignItemsCenterDesc {
            get {
                return GetString("CommandTypeAlignItemsCenterDesc");
            }
        }
        public static string AddItemMenuHeader {
            get {
                return GetString("AddItemMenuHeader");
            }
        }
        public static string AddFileItemModeCancelName {
            get {
                return GetString("AddFileItemModeCancelName");
            }
        }
        public static string AddFileItemModeCancelDesc {
            get {
                return GetString("AddFileItemModeCancelDesc");
            }
        }
        public static string CharacterLayerDesc {
            get {
                return GetString("CharacterLayerDesc");
            }
        }
        public static string BaseItemIsHiddenDesc {
            get {
                return GetString("BaseItemIsHiddenDesc");
            }
        }
        public static string SeekSnappingDistanceLabelToolTip {
            get {
                return GetString("SeekSnappingDistanceLabelToolTip");
            }
        }
        public static string SeekSnappingLayerDistanceLabelContent {
            get {
                return GetString("SeekSnappingLayerDistanceLabelContent");
            }
        }
        public static string SeekSnappingDistanceLabelContent {
            get {
                return GetString("SeekSnappingDistanceLabelContent");
            }
        }
        public static string EnableDeleteItemSpaceButtonLabelContent {
            get {
                return GetString("EnableDeleteItemSpaceButtonLabelContent");
            }
        }
        public static string ItemControlMenuHeader {
            get {
                return GetString("ItemControlMenuHeader");
            }
        }
        public static string ItemSelectionWhenItemSplitLabelContent {
            get {
                return GetString("ItemSelectionWhenItemSplitLabelContent");
            }
        }
        public static string ItemEditorExpanderHeader {
            get {
                return GetString("ItemEditorExpanderHeader");
            }
        }
        public static string RightItemBottomTimelinePresetMenuHeader {
            get {
                return GetString("RightItemBottomTimelinePresetMenuHeader");
            }
        }
        public static string BottomTimelineRightItemPresetMenuHeader {
            get {
                return GetString("BottomTimelineRightItemPresetMenuHeader");
            }
        }
        public static string LeftItemBottomTimelinePresetMenuHeader {
            get {
                return GetString("LeftItemBottomTimelinePresetMenuHeader");
            }
        }
        public static string BottomTimelineLeftItemPresetMenuHeader {
            get {
                return GetString("BottomTimelineLeftItemPresetMenuHeader");
            }
        }
        public static string AreaLayoutPresetsRightItemBottomTimelineName {
            get {
                return GetString("AreaLayoutPresetsRightItemBottomTimelineName");
            }
        }
        public static string AreaLayoutPresetsRightItemBottomTimelineDesc {
            get {
                return GetString("AreaLayoutPresetsRightItemBottomTimelineDesc");
            }
        }
        public static string AreaLayoutPresetsBottomTimelineRightItemName {
            get {
                return GetString("AreaLayoutPresetsBottomTimelineRightItemName");
            }
        }
        public static string AreaLayoutPresetsBottomTimelineRightItemDesc {
            get {
                return GetString("AreaLayoutPresetsBottomTimelineRightItemDesc");
            }
        }
        public static string AreaLayoutPresetsLeftItemBottmTimelineName {
            get {
                return GetString("AreaLayoutPresetsLeftItemBottmTimelineName");
            }
        }
        public static string AreaLayoutPresetsLeftItemBottmTimelineDesc {
            get {
                return GetString("AreaLayoutPresetsLeftItemBottmTimelineDesc");
            }
        }
        public static string AreaLayoutPresetsBottomTimelineLeftItemName {
            get {
                return GetString("AreaLayoutPresetsBottomTimelineLeftItemName");
            }
        }
        public static string AreaLayoutPresetsBottomTimelineLeftItemDesc {
            get {
                return GetString("AreaLayoutPresetsBottomTimelineLeftItemDesc");
            }
        }
        public static string AmazonPollyAccountSettingsExpanderHeader {
            get {
                return GetString("AmazonPollyAccountSettingsExpanderHeader");
            }
        }
        public static string CoeAvatarAccountSettingsExpanderHeader {
            get {
                return GetString("CoeAvatarAccountSettingsExpanderHeader");
            }
        }
        public static string GoogleTTSAccountSettingsExpanderHeader {
            get {
                return GetString("GoogleTTSAccountSettingsExpanderHeader");
            }
        }
        public static string AzureAccountSettingsExpanderHeader {
            get {
                return GetString("AzureAccountSettingsExpanderHeader");
            }
        }
        public static string AnimationTachieManagerAccessBlockedMessage {
            get {
                return GetString("AnimationTachieManagerAccessBlockedMessage");
            }
        }
        public static string CommandSettingsAccessKeyColumnHeader {
            get {
                return GetString("CommandSettingsAccessKeyColumnHeader");
            }
        }
        public static string AmazonPollyAccountSettingsAccessKeyLabel {
            get {
                return GetString("AmazonPollyAccountSettingsAccessKeyLabel");
            }
        }
        public static string DirectoryAccessBlockedMessage {
            get {
                return GetString("DirectoryAccessBlockedMessage");
            }
        }
        public static string AquesTalk10VoiceParameterAccName {
            get {
                return GetString("AquesTalk10VoiceParameterAccName");
            }
        }
        public static string VOICEVOXCreateMoraDataFailureMessage {
            get {
                return GetString("VOICEVOXCreateMoraDataFailureMessage");
            }
        }
        public static string AquesTalk10VoiceParameterAccDesc {
            get {
                return GetString("AquesTalk10VoiceParameterAccDesc");
            }
        }
        public static string VOICEVOXSplitAccentPhraseButtonToolTip {
            get {
                return GetString("VOICEVOXSplitAccentPhraseButtonToolTip");
            }
        }
        public static string InOutTransitionEffectKeepAspectName {
            get {
                return GetString("InOutTransitionEffectKeepAspectName");
            }
        }
        public static string InOutTransitionEffectKeepAspectDesc {
            get {
                return GetString("InOutTransitionEffectKeepAspectDesc");
            }
        }
        public static string ProxyAddressLabelContent {
            get {
                return GetString("ProxyAddressLabelContent");
            }
        }
        public static string PsdTachieManagerHasAnimationToolTip {
            get {
                return GetString("PsdTachieManagerHasAnimationToolTip");
            }
        }
        public static string InOutEffectBaseEasingModeDesc {
            get {
                return GetString("InOutEffectBaseEasingModeDesc");
            }
        }
        public static string RepeatEffectBaseEasingModeDesc {
            get {
                return GetString("RepeatEffectBaseEasingModeDesc");
            }
        }
        public static string InOutTransitionEffectIsReversedInEffectDesc {
            get {
                return GetString("InOutTransitionEffectIsReversedInEffectDesc");
            }
        }
        public static string InOutTransitionEffectIsReversedOutEffectDesc {
            get {
                return GetString("InOutTransitionEffectIsReversedOutEffectDesc");
            }
        }
        public static string InOutEffectBaseEasingTypeDesc {
            get {
                return GetString("InOutEffectBaseEasingTypeDesc");
            }
        }
        public static string RepeatEffectBaseEasingTypeDesc {
            get {
                return GetString("RepeatEffectBaseEasingTypeDesc");
            }
        }
        public static string AnimationSliderAnimationButtonToolTip {
            get {
                return GetString("AnimationSliderAnimationButtonToolTip");
            }
        }
        public static string PsdTachieManagerAnimationTargetLabelContent {
            get {
                return GetString("PsdTachieManagerAnimationTargetLabelContent");
            }
        }
    }
}
