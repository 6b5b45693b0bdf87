namespace YukkuriMovieMaker.Resources.Localization {
    public partial class Texts : YukkuriMovieMaker.Plugin.ILocalizePlugin, YukkuriMovieMaker.Plugin.IPlugin {
        
        public static string AutomaticZoomTargetWidthOnlyName {
            get {
                return GetString("AutomaticZoomTargetWidthOnlyName");
            }
        }
        
        public static string AutomaticZoomTargetWidthOnlyDesc {
            get {
                return GetString("AutomaticZoomTargetWidthOnlyDesc");
            }
        }
        
        public static string InOutZoomEffectXDesc {
            get {
                return GetString("InOutZoomEffectXDesc");
            }
        }
        
        public static string RepeatZoomEffectZoomXDesc {
            get {
                return GetString("RepeatZoomEffectZoomXDesc");
            }
        }
        
        public static string ZoomEffectZoomXDesc {
            get {
                return GetString("ZoomEffectZoomXDesc");
            }
        }
        
        public static string SizeAndAspectShapeParameterBaseWidthDesc {
            get {
                return GetString("SizeAndAspectShapeParameterBaseWidthDesc");
            }
        }
        
        public static string CeVIOAIVoiceParameterMakiP5Name {
            get {
                return GetString("CeVIOAIVoiceParameterMakiP5Name");
            }
        }
        
        public static string CeVIOAIVoiceParameterMakiP5Desc {
            get {
                return GetString("CeVIOAIVoiceParameterMakiP5Desc");
            }
        }
        
        public static string CharacterEchoIntervalDesc {
            get {
                return GetString("CharacterEchoIntervalDesc");
            }
        }
        
        public static string AudioItemEchoIntervalDesc {
            get {
                return GetString("AudioItemEchoIntervalDesc");
            }
        }
        
        public static string VideoItemEchoIntervalDesc {
            get {
                return GetString("VideoItemEchoIntervalDesc");
            }
        }
        
        public static string VoiceItemEchoIntervalDesc {
            get {
                return GetString("VoiceItemEchoIntervalDesc");
            }
        }
        
        public static string CharacterPanDesc {
            get {
                return GetString("CharacterPanDesc");
            }
        }
        
        public static string AudioItemPanDesc {
            get {
                return GetString("AudioItemPanDesc");
            }
        }
        
        public static string VideoItemPanDesc {
            get {
                return GetString("VideoItemPanDesc");
            }
        }
        
        public static string VoiceItemPanDesc {
            get {
                return GetString("VoiceItemPanDesc");
            }
        }
        
        public static string VideoExportEnableFixAudioClippingToolTip {
            get {
                return GetString("VideoExportEnableFixAudioClippingToolTip");
            }
        }
        
        public static string VideoExportEnableFixAudioClipping {
            get {
                return GetString("VideoExportEnableFixAudioClipping");
            }
        }
        
        public static string TimelineResourceTypeAudioName {
            get {
                return GetString("TimelineResourceTypeAudioName");
            }
        }
        
        public static string TimelineResourceTypeAudioDesc {
            get {
                return GetString("TimelineResourceTypeAudioDesc");
            }
        }
        
        public static string AudioItemName {
            get {
                return GetString("AudioItemName");
            }
        }
        
        public static string AudioGroupName {
            get {
                return GetString("AudioGroupName");
            }
        }
        
        public static string CommandTypeAddAudioItemName {
            get {
                return GetString("CommandTypeAddAudioItemName");
            }
        }
        
        public static string CommandTypeAddAudioItemDesc {
            get {
                return GetString("CommandTypeAddAudioItemDesc");
            }
        }
        
        public static string ItemTemplateGroupAudioItemName {
            get {
                return GetString("ItemTemplateGroupAudioItemName");
            }
        }
        
        public static string ItemTemplateGroupAudioItemDesc {
            get {
                return GetString("ItemTemplateGroupAudioItemDesc");
            }
        }
        
        public static string EnableWaveformLabelContent {
            get {
                return GetString("EnableWaveformLabelContent");
            }
        }
        
        public static string AudioSamplingRateLabel {
            get {
                return GetString("AudioSamplingRateLabel");
            }
        }
        
        public static string AudioItemAudioTrackIndexName {
            get {
                return GetString("AudioItemAudioTrackIndexName");
            }
        }
        
        public static string VideoItemAudioTrackIndexName {
            get {
                return GetString("VideoItemAudioTrackIndexName");
            }
        }
        
        public static string VideoItemAudioTrackIndexDesc {
            get {
                return GetString("VideoItemAudioTrackIndexDesc");
            }
        }
        
        public static string AudioBitRateLabelToolTip {
            get {
                return GetString("AudioBitRateLabelToolTip");
            }
        }
        
        public static string FFmpegAudioBitrateLabelToolTip {
            get {
                return GetString("FFmpegAudioBitrateLabelToolTip");
            }
        }
        
        public static string AudioSeekFailureMessage {
            get {
                return GetString("AudioSeekFailureMessage");
            }
        }
        
        public static string CharacterVoiceDesc {
            get {
                return GetString("CharacterVoiceDesc");
            }
        }
        
        public static string AudioPlayFailedMessage {
            get {
                return GetString("AudioPlayFailedMessage");
            }
        }
        
        public static string CreateVoiceFailedMessage {
            get {
                return GetString("CreateVoiceFailedMessage");
            }
        }
        
        public static string CoeFontServerErrorMessage {
            get {
                return GetString("CoeFontServerErrorMessage");
            }
        }
        
        public static string AudioLoadingFailureMessage {
            get {
                return GetString("AudioLoadingFailureMessage");
            }
        }
        
        public static string AudioBitRateLabelContent {
            get {
                return GetString("AudioBitRateLabelContent");
            }
        }
        
        public static string FFmpegAudioBitrateLabelContent {
            get {
                return GetString("FFmpegAudioBitrateLabelContent");
            }
        }
        
        public static string AudioItemFilePathDesc {
            get {
                return GetString("AudioItemFilePathDesc");
            }
        }
        
        public static string COEIROINKCharacterTermsLabel {
            get {
                return GetString("COEIROINKCharacterTermsLabel");
            }
        }
        
        public static string LMROIDCharacterTerms {
            get {
                return GetString("LMROIDCharacterTerms");
            }
        }
        
        public static string VOICEVOXCharacterTerms {
            get {
                return GetString("VOICEVOXCharacterTerms");
            }
        }
        
        public static string CreateVoiceFailureMessage {
            get {
                return GetString("CreateVoiceFailureMessage");
            }
        }
        
        public static string CreatingVoiceMessageToolTip {
            get {
                return GetString("CreatingVoiceMessageToolTip");
            }
        }
        
        public static string CommandTypeChangeVoiceModeName {
            get {
                return GetString("CommandTypeChangeVoiceModeName");
            }
        }
        
        public static string CommandTypeChangeVoiceModeDesc {
            get {
                return GetString("CommandTypeChangeVoiceModeDesc");
            }
        }
        
        public static string CharacterPlaybackRateName {
            get {
                return GetString("CharacterPlaybackRateName");
            }
        }
        
        public static string VoiceItemPlaybackRateName {
            get {
                return GetString("VoiceItemPlaybackRateName");
            }
        }
        
        public static string AquesTalk10VoiceParameterLmdName {
            get {
                return GetString("AquesTalk10VoiceParameterLmdName");
            }
        }
        
        public static string AquesTalk10VoiceParameterFscName {
            get {
                return GetString("AquesTalk10VoiceParameterFscName");
            }
        }
        
        public static string VoiceItemPlaybackRateDesc {
            get {
                return GetString("VoiceItemPlaybackRateDesc");
            }
        }
        
        public static string CharacterPlaybackRateDesc {
            get {
                return GetString("CharacterPlaybackRateDesc");
            }
        }
        
        public static string CharacterVolumeName {
            get {
                return GetString("CharacterVolumeName");
            }
        }
        
        public static string CharacterVolumeDesc {
            get {
                return GetString("CharacterVolumeDesc");
            }
        }
        
        public static string AudioItemVolumeName {
            get {
                return GetString("AudioItemVolumeName");
            }
        }
        
        public static string AudioItemVolumeDesc {
            get {
                return GetString("AudioItemVolumeDesc");
            }
        }
        
        public static string VideoItemVolumeName {
            get {
                return GetString("VideoItemVolumeName");
            }
        }
        
        public static string VideoItemVolumeDesc {
            get {
                return GetString("VideoItemVolumeDesc");
            }
        }
        
        public static string VoiceItemVolumeName {
            get {
                return GetString("VoiceItemVolumeName");
            }
        }
        
        public static string VoiceItemVolumeDesc {
            get {
                return GetString("VoiceItemVolumeDesc");
            }
        }
        
        public static string VideoExportEnableVolumeMaximizeToolTip {
            get {
                return GetString("VideoExportEnableVolumeMaximizeToolTip");
            }
        }
        
        public static string CheckingVolumeProgressMessage {
            get {
                return GetString("CheckingVolumeProgressMessage");
            }
        }
        
        public static string VideoExportEnableVolumeMaximize {
            get {
                return GetString("VideoExportEnableVolumeMaximize");
            }
        }
        
        public static string BackgroundImageEffectBottomName {
            get {
                return GetString("BackgroundImageEffectBottomName");
            }
        }
        
        public static string CenterPointModeCenterBottomName {
            get {
                return GetString("CenterPointModeCenterBottomName");
            }
        }
        
        public static string CenterPointModeCenterBottomDesc {
            get {
                return GetString("CenterPointModeCenterBottomDesc");
            }
        }
        
        public static string CropEffectBottomName {
            get {
                return GetString("CropEffectBottomName");
            }
        }
        
        public static string CropEffectBottomDesc {
            get {
                return GetString("CropEffectBottomDesc");
            }
        }
        
        public static string FillBackgroundEffectBottomName {
            get {
                return GetString("FillBackgroundEffectBottomName");
            }
        }
        
        public static string FrameLineEffectBottomName {
            get {
                return GetString("FrameLineEffectBottomName");
            }
        }
        
        public static string FrameLineTypeBottomName {
            get {
                return GetString("FrameLineTypeBottomName");
            }
        }
        
        public static string FrameLineTypeBottomDesc {
            get {
                return GetString("FrameLineTypeBottomDesc");
            }
        }
        
        public static string TopBottomLeftRightBottomName {
            get {
                return GetString("TopBottomLeftRightBottomName");
            }
        }
        
        public static string TopBottomLeftRightBottomDesc {
            get {
                return GetString("TopBottomLeftRightBottomDesc");
            }
        }
        
        public static string MarginEffectBottomName {
            get {
                return GetString("MarginEffectBottomName");
            }
        }
        
        public static string EffectDownButtonToolTip {
            get {
                return GetString("EffectDownButtonToolTip");
            }
        }
        
        public static string CommandTypeMoveToLowerLayerName {
            get {
                return GetString("CommandTypeMoveToLowerLayerName");
            }
        }
        
        public static string CommandTypeMoveToLowerLayerDesc {
            get {
                return GetString("CommandTypeMoveToLowerLayerDesc");
            }
        }
        
        public static string PsdTachieSelectLowerLayerMenuHeader {
            get {
                return GetString("PsdTachieSelectLowerLayerMenuHeader");
            }
        }
        
        public static string BackgroundImageEffectBottomDesc {
            get {
                return GetString("BackgroundImageEffectBottomDesc");
            }
        }
        
        public static string FillBackgroundEffectBottomDesc {
            get {
                return GetString("FillBackgroundEffectBottomDesc");
            }
        }
        
        public static string FrameLineEffectBottomDesc {
            get {
                return GetString("FrameLineEffectBottomDesc");
            }
        }
        
        public static string MarginEffectBottomDesc {
            get {
                return GetString("MarginEffectBottomDesc");
            }
        }
        
        public static string CoeFontDecreaseButtonToolTip {
            get {
                return GetString("CoeFontDecreaseButtonToolTip");
            }
        }
        
        public static string GoogleTTSDecreaseButtonContent {
            get {
                return GetString("GoogleTTSDecreaseButtonContent");
            }
        }
        
        public static string AzureDecreaseButtonContent {
            get {
                return GetString("AzureDecreaseButtonContent");
            }
        }
        
        public static string CommandTypeMoveDownLayerName {
            get {
                return GetString("CommandTypeMoveDownLayerName");
            }
        }
        
        public static string CommandTypeMoveDownLayerDesc {
            get {
                return GetString("CommandTypeMoveDownLayerDesc");
            }
        }
        
        public static string AlignBottomMenuHeader {
            get {
                return GetString("AlignBottomMenuHeader");
            }
        }
        
        public static string BaseLineBottomName {
            get {
                return GetString("BaseLineBottomName");
            }
        }
        
        public static string BaseLineBottomDesc {
            get {
                return GetString("BaseLineBottomDesc");
            }
        }
        
        public static string SkewCenterPointBottomName {
            get {
                return GetString("SkewCenterPointBottomName");
            }
        }
        
        public static string SkewCenterPointBottomDesc {
            get {
                return GetString("SkewCenterPointBottomDesc");
            }
        }
        
        public static string AnimationTypeAccelerationShortName {
            get {
                return GetString("AnimationTypeAccelerationShortName");
            }
        }
        
        public static string InOutEffectBaseEasingModeName {
            get {
                return GetString("InOutEffectBaseEasingModeName");
            }
        }
        
        public static string RepeatEffectBaseEasingModeName {
            get {
                return GetString("RepeatEffectBaseEasingModeName");
            }
        }
        
        public static string AnimationSliderEaseInOutMenuHeader {
            get {
                return GetString("AnimationSliderEaseInOutMenuHeader");
            }
        }
        
        public static string EasingModeInOutName {
            get {
                return GetString("EasingModeInOutName");
            }
        }
        
        public static string AnimationSliderAccelerationMenuHeader {
            get {
                return GetString("AnimationSliderAccelerationMenuHeader");
            }
        }
        
        public static string BlendAddName {
            get {
                return GetString("BlendAddName");
            }
        }
        
        public static string BlendAddDesc {
            get {
                return GetString("BlendAddDesc");
            }
        }
        
        public static string AnimationSliderEaseInMenuHeader {
            get {
                return GetString("AnimationSliderEaseInMenuHeader");
            }
        }
        
        public static string EasingModeInName {
            get {
                return GetString("EasingModeInName");
            }
        }
        
        public static string CeVIONatsukiKarin {
            get {
                return GetString("CeVIONatsukiKarin");
            }
        }
        
        public static string CeVIOHanakumaChifuyu {
            get {
                return GetString("CeVIOHanakumaChifuyu");
            }
        }
        
        public static string TimelineResourceTypeImageName {
            get {
                return GetString("TimelineResourceTypeImageName");
            }
        }
        
        public static string TimelineResourceTypeImageDesc {
            get {
                return GetString("TimelineResourceTypeImageDesc");
            }
        }
        
        public static string ImageItemName {
            get {
                return GetString("ImageItemName");
            }
        }
        
        public static string ImageGroupName {
            get {
                return GetString("ImageGroupName");
            }
        }
        
        public static string CommandTypeAddImageItemName {
            get {
                return GetString("CommandTypeAddImageItemName");
            }
        }
        
        public static string CommandTypeAddImageItemDesc {
            get {
                return GetString("CommandTypeAddImageItemDesc");
            }
        }
        
        public static string ItemTemplateGroupImageItemName {
            get {
                return GetString("ItemTemplateGroupImageItemName");
            }
        }
        
        public static string ItemTemplateGroupImageItemDesc {
            get {
                return GetString("ItemTemplateGroupImageItemDesc");
            }
        }
        
        public static string TextureEffectName {
            get {
                return GetString("TextureEffectName");
            }
        }
        
        public static string ImageLoadingFailureMessage {
            get {
                return GetString("ImageLoadingFailureMessage");
            }
        }
        
        public static string SaveImageFailedMessage {
            get {
                return GetString("SaveImageFailedMessage");
            }
        }
        
        public static string ImageItemFilePathDesc {
            get {
                return GetString("ImageItemFilePathDesc");
            }
        }
        
        public static string GroupItemIsCompressFrameName {
            get {
                return GetString("GroupItemIsCompressFrameName");
            }
        }
        
        public static string TextureGroupName {
            get {
                return GetString("TextureGroupName");
            }
        }
        
        public static string ColorPickerButtonToolTip {
            get {
                return GetString("ColorPickerButtonToolTip");
            }
        }
        
        public static string NicoVideoCheckerFrameSize {
            get {
                return GetString("NicoVideoCheckerFrameSize");
            }
        }
        
        public static string FrameSizeLabel {
            get {
                return GetString("FrameSizeLabel");
            }
        }
        
        public static string FrameSizeLeftLabel {
            get {
                return GetString("FrameSizeLeftLabel");
            }
        }
        
        public static string DeleteFrameSizePresetButtonToolTip {
            get {
                return GetString("DeleteFrameSizePresetButtonToolTip");
            }
        }
        
        public static string SaveFrameSizePresetButtonToolTip {
            get {
                return GetString("SaveFrameSizePresetButtonToolTip");
            }
        }
        
        public static string CommandTypeAddFrameBufferItemName {
            get {
                return GetString("CommandTypeAddFrameBufferItemName");
            }
        }
        
        public static string CommandTypeAddFrameBufferItemDesc {
            get {
                return GetString("CommandTypeAddFrameBufferItemDesc");
            }
        }
        
        public static string ItemTemplateGroupFrameBufferItemName {
            get {
                return GetString("ItemTemplateGroupFrameBufferItemName");
            }
        }
        
        public static string ItemTemplateGroupFrameBufferItemDesc {
            get {
                return GetString("ItemTemplateGroupFrameBufferItemDesc");
            }
        }
        
        public static string InMoveFromOutsideFrameEffectLabel {
            get {
                return GetString("InMoveFromOutsideFrameEffectLabel");
            }
        }
        
        public static string InOutMoveFromOutsideFrameEffectName {
            get {
                return GetString("InOutMoveFromOutsideFrameEffectName");
            }
        }
        
        public static string FrameBufferItemIsFrameOutImageRenderingEnabledDesc {
            get {
                return GetString("FrameBufferItemIsFrameOutImageRenderingEnabledDesc");
            }
        }
        
        public static string OutMoveFromOutsideFrameEffectLabel {
            get {
                return GetString("OutMoveFromOutsideFrameEffectLabel");
            }
        }
        
        public static string FrameBufferItemIsFrameOutImageRenderingEnabledName {
            get {
                return GetString("FrameBufferItemIsFrameOutImageRenderingEnabledName");
            }
        }
        
        public static string AutomaticZoomIn {
            get {
                return GetString("AutomaticZoomIn");
            }
        }
        
        public static string AutomaticZoomEffectName {
            get {
                return GetString("AutomaticZoomEffectName");
            }
        }
        
        public static string AutomaticZoomInAndOut {
            get {
                return GetString("AutomaticZoomInAndOut");
            }
        }
        
        public static string AutomaticZoomGroupName {
            get {
                return GetString("AutomaticZoomGroupName");
            }
        }
        
        public static string AutomaticZoomOut {
            get {
                return GetString("AutomaticZoomOut");
            }
        }
        
        public static string UnregisterYMM4AssociationMenuHeader {
            get {
                return GetString("UnregisterYMM4AssociationMenuHeader");
            }
        }
        
        public static string CharacterRotationDesc {
            get {
                return GetString("CharacterRotationDesc");
            }
        }
        
        public static string CharacterTachieRotationDesc {
            get {
                return GetString("CharacterTachieRotationDesc");
            }
        }
        
        public static string DisplacementMapEffectRotationDesc {
            get {
                return GetString("DisplacementMapEffectRotationDesc");
            }
        }
        
        public static string GradientEffectRotationDesc {
            get {
                return GetString("GradientEffectRotationDesc");
            }
        }
        
        public static string VisualItemRotationDesc {
            get {
                return GetString("VisualItemRotationDesc");
            }
        }
        
        public static string VoiceItemJimakuRotationDesc {
            get {
                return GetString("VoiceItemJimakuRotationDesc");
            }
        }
        
        public static string InOutRotateEffectLabel {
            get {
                return GetString("InOutRotateEffectLabel");
            }
        }
        
        public static string InOutRotateEffectName {
            get {
                return GetString("InOutRotateEffectName");
            }
        }
        
        public static string AutomaticZoomEffectIgnoreRotationName {
            get {
                return GetString("AutomaticZoomEffectIgnoreRotationName");
            }
        }
        
        public static string CharacterRotationName {
            get {
                return GetString("CharacterRotationName");
            }
        }
        
        public static string CharacterTachieRotationName {
            get {
                return GetString("CharacterTachieRotationName");
            }
        }
        
        public static string DisplacementMapEffectRotationName {
            get {
                return GetString("DisplacementMapEffectRotationName");
            }
        }
        
        public static string GradientEffectRotationName {
            get {
                return GetString("GradientEffectRotationName");
            }
        }
        
        public static string MaskEffectAngleName {
            get {
                return GetString("MaskEffectAngleName");
            }
        }
        
        public static string VisualItemRotationName {
            get {
                return GetString("VisualItemRotationName");
            }
        }
        
        public static string VoiceItemJimakuRotationName {
            get {
                return GetString("VoiceItemJimakuRotationName");
            }
        }
        
        public static string AutomaticZoomEffectIgnoreRotationDesc {
            get {
                return GetString("AutomaticZoomEffectIgnoreRotationDesc");
            }
        }
        
        public static string RichTextLineBreakMenuHeader {
            get {
                return GetString("RichTextLineBreakMenuHeader");
            }
        }
        
        public static string PsdTachieManagerAnimationStartLabelContent {
            get {
                return GetString("PsdTachieManagerAnimationStartLabelContent");
            }
        }
        
        public static string StartFrameLabel {
            get {
                return GetString("StartFrameLabel");
            }
        }
        
        public static string CrashEffectStartTimeName {
            get {
                return GetString("CrashEffectStartTimeName");
            }
        }
        
        public static string CrashEffectStartTimeDesc {
            get {
                return GetString("CrashEffectStartTimeDesc");
            }
        }
        
        public static string GradientEffectColorFromName {
            get {
                return GetString("GradientEffectColorFromName");
            }
        }
        
        public static string GradientEffectColorFromDesc {
            get {
                return GetString("GradientEffectColorFromDesc");
            }
        }
        
        public static string VOICEVOXVoiceParameterPrePhonemeLengthName {
            get {
                return GetString("VOICEVOXVoiceParameterPrePhonemeLengthName");
            }
        }
        
        public static string FANBOXMenuHeader {
            get {
                return GetString("FANBOXMenuHeader");
            }
        }
        
        public static string GeneralSettingsThemeLabelContent {
            get {
                return GetString("GeneralSettingsThemeLabelContent");
            }
        }
        
        public static string RichTextAllowStyleByAnotherProcessMenuHeader {
            get {
                return GetString("RichTextAllowStyleByAnotherProcessMenuHeader");
            }
        }
        
        public static string ExternalAppsExpanderHeader {
            get {
                return GetString("ExternalAppsExpanderHeader");
            }
        }
        
        public static string InZoomEffectLabel {
            get {
                return GetString("InZoomEffectLabel");
            }
        }
        
        public static string AutomaticZoomModeUpOnlyName {
            get {
                return GetString("AutomaticZoomModeUpOnlyName");
            }
        }
        
        public static string AutomaticZoomModeUpOnlyDesc {
            get {
                return GetString("AutomaticZoomModeUpOnlyDesc");
            }
        }
        
        public static string AutomaticZoomModeUpDownName {
            get {
                return GetString("AutomaticZoomModeUpDownName");
            }
        }
        
        public static string AutomaticZoomModeUpDownDesc {
            get {
                return GetString("AutomaticZoomModeUpDownDesc");
            }
        }
        
        public static string ZoomEffectName {
            get {
                return GetString("ZoomEffectName");
            }
        }
        
        public static string InOutZoomEffectName {
            get {
                return GetString("InOutZoomEffectName");
            }
        }
        
        public static string PreviewZoomQualityLabelContent {
            get {
                return GetString("PreviewZoomQualityLabelContent");
            }
        }
        
        public static string TimelineZoomLabelContent {
            get {
                return GetString("TimelineZoomLabelContent");
            }
        }
        
        public static string CharacterZoomName {
            get {
                return GetString("CharacterZoomName");
            }
        }
        
        public static string CharacterZoomDesc {
            get {
                return GetString("CharacterZoomDesc");
            }
        }
        
        public static string CharacterTachieZoomName {
            get {
                return GetString("CharacterTachieZoomName");
            }
        }
        
        public static string CharacterTachieZoomDesc {
            get {
                return GetString("CharacterTachieZoomDesc");
            }
        }
        
        public static string BackgroundImageEffectZoomName {
            get {
                return GetString("BackgroundImageEffectZoomName");
            }
        }
        
        public static string BackgroundImageEffectZoomDesc {
            get {
                return GetString("BackgroundImageEffectZoomDesc");
            }
        }
        
        public static string TextureEffectZoomName {
            get {
                return GetString("TextureEffectZoomName");
            }
        }
        
        public static string TextureEffectZoomDesc {
            get {
                return GetString("TextureEffectZoomDesc");
            }
        }
        
        public static string ZoomGroupName {
            get {
                return GetString("ZoomGroupName");
            }
        }
        
        public static string VisualItemZoomName {
            get {
                return GetString("VisualItemZoomName");
            }
        }
        
        public static string VisualItemZoomDesc {
            get {
                return GetString("VisualItemZoomDesc");
            }
        }
        
        public static string VoiceItemJimakuZoomName {
            get {
                return GetString("VoiceItemJimakuZoomName");
            }
        }
        
        public static string VoiceItemJimakuZoomDesc {
            get {
                return GetString("VoiceItemJimakuZoomDesc");
            }
        }
        
        public static string FileSettingsExtensionColumnHeader {
            get {
                return GetString("FileSettingsExtensionColumnHeader");
            }
        }
        
        public static string ExeditNotFoundMessage {
            get {
                return GetString("ExeditNotFoundMessage");
            }
        }
        
        public static string ConfirmationDialogTitle {
            get {
                return GetString("ConfirmationDialogTitle");
            }
        }
        
        public static string StyleSharpBorderName {
            get {
                return GetString("StyleSharpBorderName");
            }
        }
        
        public static string StyleSharpBorderDesc {
            get {
                return GetString("StyleSharpBorderDesc");
            }
        }
        
        public static string StyleSharpBorderLightName {
            get {
                return GetString("StyleSharpBorderLightName");
            }
        }
        
        public static string StyleSharpBorderLightDesc {
            get {
                return GetString("StyleSharpBorderLightDesc");
            }
        }
        
        public static string FillBackgroundEffectRoundDesc {
            get {
                return GetString("FillBackgroundEffectRoundDesc");
            }
        }
        
        public static string RoundedRectangleShapeParameterRoundDesc {
            get {
                return GetString("RoundedRectangleShapeParameterRoundDesc");
            }
        }
        
        public static string RoundCornerEffectName {
            get {
                return GetString("RoundCornerEffectName");
            }
        }
        
        public static string RoundCornerGroupName {
            get {
                return GetString("RoundCornerGroupName");
            }
        }
        
        public static string RoundCornerEffectRadiusDesc {
            get {
                return GetString("RoundCornerEffectRadiusDesc");
            }
        }
        
        public static string ShapeTypeRoundedRectangleName {
            get {
                return GetString("ShapeTypeRoundedRectangleName");
            }
        }
        
        public static string ShapeTypeRoundedRectangleDesc {
            get {
                return GetString("ShapeTypeRoundedRectangleDesc");
            }
        }
        
        public static string MaskShapeTypeRoundedRectangleName {
            get {
                return GetString("MaskShapeTypeRoundedRectangleName");
            }
        }
        
        public static string MaskShapeTypeRoundedRectangleDesc {
            get {
                return GetString("MaskShapeTypeRoundedRectangleDesc");
            }
        }
        
        public static string FillBackgroundEffectRoundName {
            get {
                return GetString("FillBackgroundEffectRoundName");
            }
        }
        
        public static string RoundedRectangleShapeParameterRoundName {
            get {
                return GetString("RoundedRectangleShapeParameterRoundName");
            }
        }
        
        public static string CropByAngleEffectAngleName {
            get {
                return GetString("CropByAngleEffectAngleName");
            }
        }
        
        public static string DirectionalBlurEffectAngleName {
            get {
                return GetString("DirectionalBlurEffectAngleName");
            }
        }
        
        public static string DirectionalBlurEffectAngleDesc {
            get {
                return GetString("DirectionalBlurEffectAngleDesc");
            }
        }
        
        public static string MaskEffectAngleDesc {
            get {
                return GetString("MaskEffectAngleDesc");
            }
        }
        
        public static string CropByAngleEffectAngleDesc {
            get {
                return GetString("CropByAngleEffectAngleDesc");
            }
        }
        
        public static string RandomRotateEffectXDesc {
            get {
                return GetString("RandomRotateEffectXDesc");
            }
        }
        
        public static string RandomRotateEffectYDesc {
            get {
                return GetString("RandomRotateEffectYDesc");
            }
        }
        
        public static string RandomRotateEffectZDesc {
            get {
                return GetString("RandomRotateEffectZDesc");
            }
        }
        
        public static string CoeFontJoyStyle {
            get {
                return GetString("CoeFontJoyStyle");
            }
        }
        
        public static string CompletedMessage {
            get {
                return GetString("CompletedMessage");
            }
        }
        
        public static string CompletedDialogTitle {
            get {
                return GetString("CompletedDialogTitle");
            }
        }
        
        public static string EnableNotifyVideoOutputCompletedLabelContent {
            get {
                return GetString("EnableNotifyVideoOutputCompletedLabelContent");
            }
        }
        
        public static string CoeFontVoiceParameterStyleName {
            get {
                return GetString("CoeFontVoiceParameterStyleName");
            }
        }
        
        public static string CoeFontVoiceParameterStyleDesc {
            get {
                return GetString("CoeFontVoiceParameterStyleDesc");
            }
        }
        
        public static string CoeFontStyleLabel {
            get {
                return GetString("CoeFontStyleLabel");
            }
        }
        
        public static string EnableDelimiterDesc {
            get {
                return GetString("EnableDelimiterDesc");
            }
        }
        
        public static string EnableMuseikaDesc {
            get {
                return GetString("EnableMuseikaDesc");
            }
        }
        
        public static string EnablePronounceDesc {
            get {
                return GetString("EnablePronounceDesc");
            }
        }
        
        public static string CharacterCustomVoiceDirectoryName {
            get {
                return GetString("CharacterCustomVoiceDirectoryName");
            }
        }
        
        public static string AnimationSliderEase1MenuHeader {
            get {
                return GetString("AnimationSliderEase1MenuHeader");
            }
        }
        
        public static string EasingTypeSineName {
            get {
                return GetString("EasingTypeSineName");
            }
        }
        
        public static string AnimationSliderEase2MenuHeader {
            get {
                return GetString("AnimationSliderEase2MenuHeader");
            }
        }
        
        public static string EasingTypeQuadName {
            get {
                return GetString("EasingTypeQuadName");
            }
        }
        
        public static string AnimationSliderEase3MenuHeader {
            get {
                return GetString("AnimationSliderEase3MenuHeader");
            }
        }
        
        public static string EasingTypeCubicName {
            get {
                return GetString("EasingTypeCubicName");
            }
        }
        
        public static string AnimationSliderEase4MenuHeader {
            get {
                return GetString("AnimationSliderEase4MenuHeader");
            }
        }
        
        public static string EasingTypeQuartName {
            get {
                return GetString("EasingTypeQuartName");
            }
        }
        
        public static string AnimationSliderEase5MenuHeader {
            get {
                return GetString("AnimationSliderEase5MenuHeader");
            }
        }
        
        public static string EasingTypeQuintName {
            get {
                return GetString("EasingTypeQuintName");
            }
        }
        
        public static string AnimationSliderEase6MenuHeader {
            get {
                return GetString("AnimationSliderEase6MenuHeader");
            }
        }
        
        public static string EasingTypeExpoName {
            get {
                return GetString("EasingTypeExpoName");
            }
        }
        
        public static string CharacterEchoIntervalName {
            get {
                return GetString("CharacterEchoIntervalName");
            }
        }
        
        public static string SpanLabel {
            get {
                return GetString("SpanLabel");
            }
        }
        
        public static string InOutJumpEffectIntervalName {
            get {
                return GetString("InOutJumpEffectIntervalName");
            }
        }
        
        public static string JumpEffectIntervalName {
            get {
                return GetString("JumpEffectIntervalName");
            }
        }
        
        public static string RandomEffectBaseSpanName {
            get {
                return GetString("RandomEffectBaseSpanName");
            }
        }
        
        public static string RandomEffectBaseSpanDesc {
            get {
                return GetString("RandomEffectBaseSpanDesc");
            }
        }
        
        public static string RepeatEffectBaseSpanName {
            get {
                return GetString("RepeatEffectBaseSpanName");
            }
        }
        
        public static string AudioItemEchoIntervalName {
            get {
                return GetString("AudioItemEchoIntervalName");
            }
        }
        
        public static string VideoItemEchoIntervalName {
            get {
                return GetString("VideoItemEchoIntervalName");
            }
        }
        
        public static string VoiceItemEchoIntervalName {
            get {
                return GetString("VoiceItemEchoIntervalName");
            }
        }
        
        public static string PsdTachieManagerAnimationSpanLabelContent {
            get {
                return GetString("PsdTachieManagerAnimationSpanLabelContent");
            }
        }
    }
}
