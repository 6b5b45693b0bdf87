namespace YukkuriMovieMaker.Resources.Localization {
    public partial class Texts : YukkuriMovieMaker.Plugin.ILocalizePlugin, YukkuriMovieMaker.Plugin.IPlugin {
        
        /// <summary>
        ///   LineShapeDashStyleDashDotDotName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string LineShapeDashStyleDashDotDotName {
            get {
                return GetString("LineShapeDashStyleDashDotDotName");
            }
        }
        
        /// <summary>
        ///   LineShapeDashStyleDashDotDotDesc に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string LineShapeDashStyleDashDotDotDesc {
            get {
                return GetString("LineShapeDashStyleDashDotDotDesc");
            }
        }
        
        /// <summary>
        ///   LineShapeParameterDashStyleName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string LineShapeParameterDashStyleName {
            get {
                return GetString("LineShapeParameterDashStyleName");
            }
        }
        
        /// <summary>
        ///   LineShapeParameterDashStyleDesc に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string LineShapeParameterDashStyleDesc {
            get {
                return GetString("LineShapeParameterDashStyleDesc");
            }
        }
        
        /// <summary>
        ///   LineShapeParameterDashGroupName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string LineShapeParameterDashGroupName {
            get {
                return GetString("LineShapeParameterDashGroupName");
            }
        }
        
        /// <summary>
        ///   LineShapeParameterPointsGroupName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string LineShapeParameterPointsGroupName {
            get {
                return GetString("LineShapeParameterPointsGroupName");
            }
        }
        
        /// <summary>
        ///   LineShapeParameterOffsetName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string LineShapeParameterOffsetName {
            get {
                return GetString("LineShapeParameterOffsetName");
            }
        }
        
        /// <summary>
        ///   LineShapeParameterOffsetDesc に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string LineShapeParameterOffsetDesc {
            get {
                return GetString("LineShapeParameterOffsetDesc");
            }
        }
        
        /// <summary>
        ///   LineShapeLineJoinMiterName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string LineShapeLineJoinMiterName {
            get {
                return GetString("LineShapeLineJoinMiterName");
            }
        }
        
        /// <summary>
        ///   LineShapeLineJoinMiterDesc に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string LineShapeLineJoinMiterDesc {
            get {
                return GetString("LineShapeLineJoinMiterDesc");
            }
        }
        
        /// <summary>
        ///   LineShapeLineJoinBevelName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string LineShapeLineJoinBevelName {
            get {
                return GetString("LineShapeLineJoinBevelName");
            }
        }
        
        /// <summary>
        ///   LineShapeLineJoinBevelDesc に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string LineShapeLineJoinBevelDesc {
            get {
                return GetString("LineShapeLineJoinBevelDesc");
            }
        }
        
        /// <summary>
        ///   LineShapeLineJoinRoundName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string LineShapeLineJoinRoundName {
            get {
                return GetString("LineShapeLineJoinRoundName");
            }
        }
        
        /// <summary>
        ///   LineShapeLineJoinRoundDesc に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string LineShapeLineJoinRoundDesc {
            get {
                return GetString("LineShapeLineJoinRoundDesc");
            }
        }
        
        /// <summary>
        ///   LineShapeLineJoinMiterOrBevelName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string LineShapeLineJoinMiterOrBevelName {
            get {
                return GetString("LineShapeLineJoinMiterOrBevelName");
            }
        }
        
        /// <summary>
        ///   LineShapeLineJoinMiterOrBevelDesc に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string LineShapeLineJoinMiterOrBevelDesc {
            get {
                return GetString("LineShapeLineJoinMiterOrBevelDesc");
            }
        }
        
        /// <summary>
        ///   LineShapeParameterLineJoinName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string LineShapeParameterLineJoinName {
            get {
                return GetString("LineShapeParameterLineJoinName");
            }
        }
        
        /// <summary>
        ///   LineShapeParameterLineJoinDesc に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string LineShapeParameterLineJoinDesc {
            get {
                return GetString("LineShapeParameterLineJoinDesc");
            }
        }
        
        /// <summary>
        ///   LineShapeParameterMiterLimitName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string LineShapeParameterMiterLimitName {
            get {
                return GetString("LineShapeParameterMiterLimitName");
            }
        }
        
        /// <summary>
        ///   LineShapeParameterMiterLimitDesc に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string LineShapeParameterMiterLimitDesc {
            get {
                return GetString("LineShapeParameterMiterLimitDesc");
            }
        }
        
        /// <summary>
        ///   LineShapeParameterRoundGroupName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string LineShapeParameterRoundGroupName {
            get {
                return GetString("LineShapeParameterRoundGroupName");
            }
        }
        
        /// <summary>
        ///   LineShapeParameterClosedName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string LineShapeParameterClosedName {
            get {
                return GetString("LineShapeParameterClosedName");
            }
        }
        
        /// <summary>
        ///   LineShapeParameterClosedDesc に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string LineShapeParameterClosedDesc {
            get {
                return GetString("LineShapeParameterClosedDesc");
            }
        }
        
        /// <summary>
        ///   LineShapeParameterBrushGroupName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string LineShapeParameterBrushGroupName {
            get {
                return GetString("LineShapeParameterBrushGroupName");
            }
        }
        
        /// <summary>
        ///   LineShapeParameterFillBrushGroupName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string LineShapeParameterFillBrushGroupName {
            get {
                return GetString("LineShapeParameterFillBrushGroupName");
            }
        }
        
        /// <summary>
        ///   StyleBertVits2SettingsViewCharacters に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string StyleBertVits2SettingsViewCharacters {
            get {
                return GetString("StyleBertVits2SettingsViewCharacters");
            }
        }
        
        /// <summary>
        ///   StyleBertVits2CharactersMessage に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string StyleBertVits2CharactersMessage {
            get {
                return GetString("StyleBertVits2CharactersMessage");
            }
        }
        
        /// <summary>
        ///   StyleBertVits2EditPronounceButtonContent に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string StyleBertVits2EditPronounceButtonContent {
            get {
                return GetString("StyleBertVits2EditPronounceButtonContent");
            }
        }
        
        /// <summary>
        ///   CubicBezierLineShapePointAngleName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string CubicBezierLineShapePointAngleName {
            get {
                return GetString("CubicBezierLineShapePointAngleName");
            }
        }
        
        /// <summary>
        ///   CubicBezierLineShapePointAngleDesc に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string CubicBezierLineShapePointAngleDesc {
            get {
                return GetString("CubicBezierLineShapePointAngleDesc");
            }
        }
        
        /// <summary>
        ///   CubicBezierLineShapePointLength1Name に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string CubicBezierLineShapePointLength1Name {
            get {
                return GetString("CubicBezierLineShapePointLength1Name");
            }
        }
        
        /// <summary>
        ///   CubicBezierLineShapePointLength1Desc に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string CubicBezierLineShapePointLength1Desc {
            get {
                return GetString("CubicBezierLineShapePointLength1Desc");
            }
        }
        
        /// <summary>
        ///   CubicBezierLineShapePointLength2Name に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string CubicBezierLineShapePointLength2Name {
            get {
                return GetString("CubicBezierLineShapePointLength2Name");
            }
        }
        
        /// <summary>
        ///   CubicBezierLineShapePointLength2Desc に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string CubicBezierLineShapePointLength2Desc {
            get {
                return GetString("CubicBezierLineShapePointLength2Desc");
            }
        }
        
        /// <summary>
        ///   LineTypeCubicBezierName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string LineTypeCubicBezierName {
            get {
                return GetString("LineTypeCubicBezierName");
            }
        }
        
        /// <summary>
        ///   LineTypeCubicBezierDesc に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string LineTypeCubicBezierDesc {
            get {
                return GetString("LineTypeCubicBezierDesc");
            }
        }
        
        /// <summary>
        ///   ControlPointVisibilityDefaultName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ControlPointVisibilityDefaultName {
            get {
                return GetString("ControlPointVisibilityDefaultName");
            }
        }
        
        /// <summary>
        ///   ControlPointVisibilityDefaultDesc に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ControlPointVisibilityDefaultDesc {
            get {
                return GetString("ControlPointVisibilityDefaultDesc");
            }
        }
        
        /// <summary>
        ///   ControlPointVisibilityOnSelectedName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ControlPointVisibilityOnSelectedName {
            get {
                return GetString("ControlPointVisibilityOnSelectedName");
            }
        }
        
        /// <summary>
        ///   ControlPointVisibilityOnSelectedDesc に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ControlPointVisibilityOnSelectedDesc {
            get {
                return GetString("ControlPointVisibilityOnSelectedDesc");
            }
        }
        
        /// <summary>
        ///   ControlPointVisibilityOnMouseOverPreviewAreaName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ControlPointVisibilityOnMouseOverPreviewAreaName {
            get {
                return GetString("ControlPointVisibilityOnMouseOverPreviewAreaName");
            }
        }
        
        /// <summary>
        ///   ControlPointVisibilityOnMouseOverPreviewAreaDesc に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ControlPointVisibilityOnMouseOverPreviewAreaDesc {
            get {
                return GetString("ControlPointVisibilityOnMouseOverPreviewAreaDesc");
            }
        }
        
        /// <summary>
        ///   ControlPointVisibilityNeverName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ControlPointVisibilityNeverName {
            get {
                return GetString("ControlPointVisibilityNeverName");
            }
        }
        
        /// <summary>
        ///   ControlPointVisibilityNeverDesc に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ControlPointVisibilityNeverDesc {
            get {
                return GetString("ControlPointVisibilityNeverDesc");
            }
        }
        
        /// <summary>
        ///   ControlPointVisibilityLabelContent に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ControlPointVisibilityLabelContent {
            get {
                return GetString("ControlPointVisibilityLabelContent");
            }
        }
        
        /// <summary>
        ///   CommandTypeSwitchControlPointVisibilityName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string CommandTypeSwitchControlPointVisibilityName {
            get {
                return GetString("CommandTypeSwitchControlPointVisibilityName");
            }
        }
        
        /// <summary>
        ///   CommandTypeSwitchControlPointVisibilityDesc に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string CommandTypeSwitchControlPointVisibilityDesc {
            get {
                return GetString("CommandTypeSwitchControlPointVisibilityDesc");
            }
        }
        
        /// <summary>
        ///   EnableControlPointVisibilityButtonLabelContent に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string EnableControlPointVisibilityButtonLabelContent {
            get {
                return GetString("EnableControlPointVisibilityButtonLabelContent");
            }
        }
        
        /// <summary>
        ///   CommandTypeToggleRepeatName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string CommandTypeToggleRepeatName {
            get {
                return GetString("CommandTypeToggleRepeatName");
            }
        }
        
        /// <summary>
        ///   CommandTypeToggleRepeatDesc に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string CommandTypeToggleRepeatDesc {
            get {
                return GetString("CommandTypeToggleRepeatDesc");
            }
        }
        
        /// <summary>
        ///   MeshDeformationEffectName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MeshDeformationEffectName {
            get {
                return GetString("MeshDeformationEffectName");
            }
        }
        
        /// <summary>
        ///   MeshDeformationEffectHorizontalCountName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MeshDeformationEffectHorizontalCountName {
            get {
                return GetString("MeshDeformationEffectHorizontalCountName");
            }
        }
        
        /// <summary>
        ///   MeshDeformationEffectHorizontalCountDesc に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MeshDeformationEffectHorizontalCountDesc {
            get {
                return GetString("MeshDeformationEffectHorizontalCountDesc");
            }
        }
        
        /// <summary>
        ///   MeshDeformationEffectVerticalCountName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MeshDeformationEffectVerticalCountName {
            get {
                return GetString("MeshDeformationEffectVerticalCountName");
            }
        }
        
        /// <summary>
        ///   MeshDeformationEffectVerticalCountDesc に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MeshDeformationEffectVerticalCountDesc {
            get {
                return GetString("MeshDeformationEffectVerticalCountDesc");
            }
        }
        
        /// <summary>
        ///   MeshDeformationEffectEditorAddRowButtonToolTip に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MeshDeformationEffectEditorAddRowButtonToolTip {
            get {
                return GetString("MeshDeformationEffectEditorAddRowButtonToolTip");
            }
        }
        
        /// <summary>
        ///   MeshDeformationEffectEditorAddColumnButtonToolTip に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MeshDeformationEffectEditorAddColumnButtonToolTip {
            get {
                return GetString("MeshDeformationEffectEditorAddColumnButtonToolTip");
            }
        }
        
        /// <summary>
        ///   MeshDeformationEffectEditorRemoveRowButtonToolTip に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MeshDeformationEffectEditorRemoveRowButtonToolTip {
            get {
                return GetString("MeshDeformationEffectEditorRemoveRowButtonToolTip");
            }
        }
        
        /// <summary>
        ///   MeshDeformationEffectEditorRemoveColumnButtonToolTip に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MeshDeformationEffectEditorRemoveColumnButtonToolTip {
            get {
                return GetString("MeshDeformationEffectEditorRemoveColumnButtonToolTip");
            }
        }
        
        /// <summary>
        ///   MeshDeformationEffectEditorResetButtonToolTip に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MeshDeformationEffectEditorResetButtonToolTip {
            get {
                return GetString("MeshDeformationEffectEditorResetButtonToolTip");
            }
        }
        
        /// <summary>
        ///   MeshDeformationEffectEditorResetMessage に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MeshDeformationEffectEditorResetMessage {
            get {
                return GetString("MeshDeformationEffectEditorResetMessage");
            }
        }
        
        /// <summary>
        ///   MeshDeformationEditorPointsSyncNoneName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MeshDeformationEditorPointsSyncNoneName {
            get {
                return GetString("MeshDeformationEditorPointsSyncNoneName");
            }
        }
        
        /// <summary>
        ///   MeshDeformationEditorPointsSyncNoneDesc に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MeshDeformationEditorPointsSyncNoneDesc {
            get {
                return GetString("MeshDeformationEditorPointsSyncNoneDesc");
            }
        }
        
        /// <summary>
        ///   MeshDeformationEditorPointsSyncDistanceName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MeshDeformationEditorPointsSyncDistanceName {
            get {
                return GetString("MeshDeformationEditorPointsSyncDistanceName");
            }
        }
        
        /// <summary>
        ///   MeshDeformationEditorPointsSyncDistanceDesc に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MeshDeformationEditorPointsSyncDistanceDesc {
            get {
                return GetString("MeshDeformationEditorPointsSyncDistanceDesc");
            }
        }
        
        /// <summary>
        ///   MeshDeformationEditorPointsSyncParallelName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MeshDeformationEditorPointsSyncParallelName {
            get {
                return GetString("MeshDeformationEditorPointsSyncParallelName");
            }
        }
        
        /// <summary>
        ///   MeshDeformationEditorPointsSyncParallelDesc に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MeshDeformationEditorPointsSyncParallelDesc {
            get {
                return GetString("MeshDeformationEditorPointsSyncParallelDesc");
            }
        }
        
        /// <summary>
        ///   MeshDeformationEditorSyncModeLabelContent に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MeshDeformationEditorSyncModeLabelContent {
            get {
                return GetString("MeshDeformationEditorSyncModeLabelContent");
            }
        }
        
        /// <summary>
        ///   TextItemIsTrimEndSpaceName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string TextItemIsTrimEndSpaceName {
            get {
                return GetString("TextItemIsTrimEndSpaceName");
            }
        }
        
        /// <summary>
        ///   TextItemIsTrimEndSpaceDesc に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string TextItemIsTrimEndSpaceDesc {
            get {
                return GetString("TextItemIsTrimEndSpaceDesc");
            }
        }
        
        /// <summary>
        ///   VoiceItemIsTrimEndSpaceName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string VoiceItemIsTrimEndSpaceName {
            get {
                return GetString("VoiceItemIsTrimEndSpaceName");
            }
        }
        
        /// <summary>
        ///   VoiceItemIsTrimEndSpaceDesc に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string VoiceItemIsTrimEndSpaceDesc {
            get {
                return GetString("VoiceItemIsTrimEndSpaceDesc");
            }
        }
        
        /// <summary>
        ///   CharacterIsTrimEndSpaceName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string CharacterIsTrimEndSpaceName {
            get {
                return GetString("CharacterIsTrimEndSpaceName");
            }
        }
        
        /// <summary>
        ///   CharacterIsTrimEndSpaceDesc に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string CharacterIsTrimEndSpaceDesc {
            get {
                return GetString("CharacterIsTrimEndSpaceDesc");
            }
        }
        
        /// <summary>
        ///   KeyConfigWarningColumnHeader に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string KeyConfigWarningColumnHeader {
            get {
                return GetString("KeyConfigWarningColumnHeader");
            }
        }
        
        /// <summary>
        ///   KeyConfigDuplicatedKeyMessage に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string KeyConfigDuplicatedKeyMessage {
            get {
                return GetString("KeyConfigDuplicatedKeyMessage");
            }
        }
        
        /// <summary>
        ///   DictionaryPriorityLabelContent に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string DictionaryPriorityLabelContent {
            get {
                return GetString("DictionaryPriorityLabelContent");
            }
        }
        
        /// <summary>
        ///   ImportFailedMessage に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ImportFailedMessage {
            get {
                return GetString("ImportFailedMessage");
            }
        }
        
        /// <summary>
        ///   ExportFailedMessage に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ExportFailedMessage {
            get {
                return GetString("ExportFailedMessage");
            }
        }
        
        /// <summary>
        ///   DictionaryResetButtonContent に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string DictionaryResetButtonContent {
            get {
                return GetString("DictionaryResetButtonContent");
            }
        }
        
        /// <summary>
        ///   ResetDictionaryMessage に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ResetDictionaryMessage {
            get {
                return GetString("ResetDictionaryMessage");
            }
        }
        
        /// <summary>
        ///   DictionarySearchNextButtonToolTip に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string DictionarySearchNextButtonToolTip {
            get {
                return GetString("DictionarySearchNextButtonToolTip");
            }
        }
        
        /// <summary>
        ///   DictionarySearchPreviousButtonToolTip に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string DictionarySearchPreviousButtonToolTip {
            get {
                return GetString("DictionarySearchPreviousButtonToolTip");
            }
        }
        
        /// <summary>
        ///   AsteriskDictionaryTabHeader に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string AsteriskDictionaryTabHeader {
            get {
                return GetString("AsteriskDictionaryTabHeader");
            }
        }
        
        /// <summary>
        ///   StyleBertVits2VoiceParameterPitchName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string StyleBertVits2VoiceParameterPitchName {
            get {
                return GetString("StyleBertVits2VoiceParameterPitchName");
            }
        }
        
        /// <summary>
        ///   StyleBertVits2VoiceParameterPitchDesc に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string StyleBertVits2VoiceParameterPitchDesc {
            get {
                return GetString("StyleBertVits2VoiceParameterPitchDesc");
            }
        }
        
        /// <summary>
        ///   StyleBertVits2VoiceParameterIntonationName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string StyleBertVits2VoiceParameterIntonationName {
            get {
                return GetString("StyleBertVits2VoiceParameterIntonationName");
            }
        }
        
        /// <summary>
        ///   StyleBertVits2VoiceParameterIntonationDesc に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string StyleBertVits2VoiceParameterIntonationDesc {
            get {
                return GetString("StyleBertVits2VoiceParameterIntonationDesc");
            }
        }
        
        /// <summary>
        ///   FontComboBoxReloadButtonToolTip に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string FontComboBoxReloadButtonToolTip {
            get {
                return GetString("FontComboBoxReloadButtonToolTip");
            }
        }
        
        /// <summary>
        ///   TextEditorTextWrappingMenuHeader に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string TextEditorTextWrappingMenuHeader {
            get {
                return GetString("TextEditorTextWrappingMenuHeader");
            }
        }
        
        /// <summary>
        ///   VOICEPEAKHARUName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string VOICEPEAKHARUName {
            get {
                return GetString("VOICEPEAKHARUName");
            }
        }
        
        /// <summary>
        ///   SoundLevelMeterExpanderHeader に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string SoundLevelMeterExpanderHeader {
            get {
                return GetString("SoundLevelMeterExpanderHeader");
            }
        }
        
        /// <summary>
        ///   EnablePeakMeterContent に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string EnablePeakMeterContent {
            get {
                return GetString("EnablePeakMeterContent");
            }
        }
        
        /// <summary>
        ///   EnableLoudnessMeterContent に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string EnableLoudnessMeterContent {
            get {
                return GetString("EnableLoudnessMeterContent");
            }
        }
        
        /// <summary>
        ///   SoundLevelMeterRedRangeName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string SoundLevelMeterRedRangeName {
            get {
                return GetString("SoundLevelMeterRedRangeName");
            }
        }
        
        /// <summary>
        ///   SoundLevelMeterYellowRangeName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string SoundLevelMeterYellowRangeName {
            get {
                return GetString("SoundLevelMeterYellowRangeName");
            }
        }
        
        /// <summary>
        ///   SoundLevelMeterGreenRangeName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string SoundLevelMeterGreenRangeName {
            get {
                return GetString("SoundLevelMeterGreenRangeName");
            }
        }
        
        /// <summary>
        ///   CommandTypeTogglePeakMeterVisibilityName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string CommandTypeTogglePeakMeterVisibilityName {
            get {
                return GetString("CommandTypeTogglePeakMeterVisibilityName");
            }
        }
        
        /// <summary>
        ///   CommandTypeTogglePeakMeterVisibilityDesc に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string CommandTypeTogglePeakMeterVisibilityDesc {
            get {
                return GetString("CommandTypeTogglePeakMeterVisibilityDesc");
            }
        }
        
        /// <summary>
        ///   CommandTypeToggleLoudnessMeterVisibilityName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string CommandTypeToggleLoudnessMeterVisibilityName {
            get {
                return GetString("CommandTypeToggleLoudnessMeterVisibilityName");
            }
        }
        
        /// <summary>
        ///   CommandTypeToggleLoudnessMeterVisibilityDesc に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string CommandTypeToggleLoudnessMeterVisibilityDesc {
            get {
                return GetString("CommandTypeToggleLoudnessMeterVisibilityDesc");
            }
        }
        
        /// <summary>
        ///   EnablePreviewRepeatButtonLabelContent に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string EnablePreviewRepeatButtonLabelContent {
            get {
                return GetString("EnablePreviewRepeatButtonLabelContent");
            }
        }
        
        /// <summary>
        ///   ConfirmDeleteTemplateMessage に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ConfirmDeleteTemplateMessage {
            get {
                return GetString("ConfirmDeleteTemplateMessage");
            }
        }
        
        /// <summary>
        ///   LineShapeParameterLengthName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string LineShapeParameterLengthName {
            get {
                return GetString("LineShapeParameterLengthName");
            }
        }
        
        /// <summary>
        ///   LineShapeParameterLengthDesc に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string LineShapeParameterLengthDesc {
            get {
                return GetString("LineShapeParameterLengthDesc");
            }
        }
        
        /// <summary>
        ///   LineShapeParameterTipShapeGroupName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string LineShapeParameterTipShapeGroupName {
            get {
                return GetString("LineShapeParameterTipShapeGroupName");
            }
        }
        
        /// <summary>
        ///   LineShapeParameterTipShapeTypeName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string LineShapeParameterTipShapeTypeName {
            get {
                return GetString("LineShapeParameterTipShapeTypeName");
            }
        }
        
        /// <summary>
        ///   LineShapeParameterTipShapeTypeDesc に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string LineShapeParameterTipShapeTypeDesc {
            get {
                return GetString("LineShapeParameterTipShapeTypeDesc");
            }
        }
        
        /// <summary>
        ///   IsSoundLevelMeterUpdateOnSeekEnabledContent に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string IsSoundLevelMeterUpdateOnSeekEnabledContent {
            get {
                return GetString("IsSoundLevelMeterUpdateOnSeekEnabledContent");
            }
        }
        
        /// <summary>
        ///   PeakMeter に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string PeakMeter {
            get {
                return GetString("PeakMeter");
            }
        }
        
        /// <summary>
        ///   LoudnessMeter に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string LoudnessMeter {
            get {
                return GetString("LoudnessMeter");
            }
        }
        
        /// <summary>
        ///   AnalyzeAll に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string AnalyzeAll {
            get {
                return GetString("AnalyzeAll");
            }
        }
        
        /// <summary>
        ///   AnalyzeFromPlaybackPosition に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string AnalyzeFromPlaybackPosition {
            get {
                return GetString("AnalyzeFromPlaybackPosition");
            }
        }
        
        /// <summary>
        ///   Stop に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Stop {
            get {
                return GetString("Stop");
            }
        }
        
        /// <summary>
        ///   VolumeAnalyzerToolName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string VolumeAnalyzerToolName {
            get {
                return GetString("VolumeAnalyzerToolName");
            }
        }
        
        /// <summary>
        ///   AnalyzingMessage に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string AnalyzingMessage {
            get {
                return GetString("AnalyzingMessage");
            }
        }
        
        /// <summary>
        ///   AnimationSliderJumpMenuHeader に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string AnimationSliderJumpMenuHeader {
            get {
                return GetString("AnimationSliderJumpMenuHeader");
            }
        }
        
        /// <summary>
        ///   AnimationTypeJumpShortName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string AnimationTypeJumpShortName {
            get {
                return GetString("AnimationTypeJumpShortName");
            }
        }
        
        /// <summary>
        ///   MotionTrackingEffectName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MotionTrackingEffectName {
            get {
                return GetString("MotionTrackingEffectName");
            }
        }
        
        /// <summary>
        ///   MotionTrackingAreaNotInitializedMessage に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MotionTrackingAreaNotInitializedMessage {
            get {
                return GetString("MotionTrackingAreaNotInitializedMessage");
            }
        }
        
        /// <summary>
        ///   OpenAnalyzerButtonContent に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string OpenAnalyzerButtonContent {
            get {
                return GetString("OpenAnalyzerButtonContent");
            }
        }
        
        /// <summary>
        ///   DownloadingFileMessage に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string DownloadingFileMessage {
            get {
                return GetString("DownloadingFileMessage");
            }
        }
        
        /// <summary>
        ///   ExtractFileMessage に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ExtractFileMessage {
            get {
                return GetString("ExtractFileMessage");
            }
        }
        
        /// <summary>
        ///   MotionTrackingTargetBackgroundName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MotionTrackingTargetBackgroundName {
            get {
                return GetString("MotionTrackingTargetBackgroundName");
            }
        }
        
        /// <summary>
        ///   MotionTrackingTargetCurrentItemName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MotionTrackingTargetCurrentItemName {
            get {
                return GetString("MotionTrackingTargetCurrentItemName");
            }
        }
        
        /// <summary>
        ///   MotionTrackingEffectPathGroup に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MotionTrackingEffectPathGroup {
            get {
                return GetString("MotionTrackingEffectPathGroup");
            }
        }
        
        /// <summary>
        ///   MotionTrackingEffectSmoothName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MotionTrackingEffectSmoothName {
            get {
                return GetString("MotionTrackingEffectSmoothName");
            }
        }
        
        /// <summary>
        ///   MotionTrackingEffectSmoothDesc に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MotionTrackingEffectSmoothDesc {
            get {
                return GetString("MotionTrackingEffectSmoothDesc");
            }
        }
        
        /// <summary>
        ///   Algorithm に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Algorithm {
            get {
                return GetString("Algorithm");
            }
        }
        
        /// <summary>
        ///   TrackingTarget に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string TrackingTarget {
            get {
                return GetString("TrackingTarget");
            }
        }
        
        /// <summary>
        ///   DragToSelectTheTrackingTarget に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string DragToSelectTheTrackingTarget {
            get {
                return GetString("DragToSelectTheTrackingTarget");
            }
        }
        
        /// <summary>
        ///   MotionTrackingEffectIsReverceName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MotionTrackingEffectIsReverceName {
            get {
                return GetString("MotionTrackingEffectIsReverceName");
            }
        }
        
        /// <summary>
        ///   MotionTrackingEffectIsReverceDesc に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MotionTrackingEffectIsReverceDesc {
            get {
                return GetString("MotionTrackingEffectIsReverceDesc");
            }
        }
        
        /// <summary>
        ///   MotionTrackingEffectIsFixedSizeName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MotionTrackingEffectIsFixedSizeName {
            get {
                return GetString("MotionTrackingEffectIsFixedSizeName");
            }
        }
        
        /// <summary>
        ///   MotionTrackingEffectIsFixedSizeDesc に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MotionTrackingEffectIsFixedSizeDesc {
            get {
                return GetString("MotionTrackingEffectIsFixedSizeDesc");
            }
        }
        
        /// <summary>
        ///   MotionTrackingEffectIsReverseZoomName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MotionTrackingEffectIsReverseZoomName {
            get {
                return GetString("MotionTrackingEffectIsReverseZoomName");
            }
        }
        
        /// <summary>
        ///   MotionTrackingEffectIsReverseZoomDesc に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MotionTrackingEffectIsReverseZoomDesc {
            get {
                return GetString("MotionTrackingEffectIsReverseZoomDesc");
            }
        }
        
        /// <summary>
        ///   AnalyzeBackward に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string AnalyzeBackward {
            get {
                return GetString("AnalyzeBackward");
            }
        }
        
        /// <summary>
        ///   MotionTrackingEffectControlPointGroupName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MotionTrackingEffectControlPointGroupName {
            get {
                return GetString("MotionTrackingEffectControlPointGroupName");
            }
        }
        
        /// <summary>
        ///   MotionTrackingEffectControlPointVisibleSecondsName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MotionTrackingEffectControlPointVisibleSecondsName {
            get {
                return GetString("MotionTrackingEffectControlPointVisibleSecondsName");
            }
        }
        
        /// <summary>
        ///   MotionTrackingEffectControlPointVisibleSecondsDesc に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MotionTrackingEffectControlPointVisibleSecondsDesc {
            get {
                return GetString("MotionTrackingEffectControlPointVisibleSecondsDesc");
            }
        }
        
        /// <summary>
        ///   MotionTrackingEffectIsOnlyCurrentFrameRectLineName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MotionTrackingEffectIsOnlyCurrentFrameRectLineName {
            get {
                return GetString("MotionTrackingEffectIsOnlyCurrentFrameRectLineName");
            }
        }
        
        /// <summary>
        ///   MotionTrackingEffectIsOnlyCurrentFrameRectLineDesc に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MotionTrackingEffectIsOnlyCurrentFrameRectLineDesc {
            get {
                return GetString("MotionTrackingEffectIsOnlyCurrentFrameRectLineDesc");
            }
        }
        
        /// <summary>
        ///   MotionTrackingRectLeftName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MotionTrackingRectLeftName {
            get {
                return GetString("MotionTrackingRectLeftName");
            }
        }
        
        /// <summary>
        ///   MotionTrackingRectLeftDesc に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MotionTrackingRectLeftDesc {
            get {
                return GetString("MotionTrackingRectLeftDesc");
            }
        }
        
        /// <summary>
        ///   MotionTrackingRectTopName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MotionTrackingRectTopName {
            get {
                return GetString("MotionTrackingRectTopName");
            }
        }
        
        /// <summary>
        ///   MotionTrackingRectTopDesc に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MotionTrackingRectTopDesc {
            get {
                return GetString("MotionTrackingRectTopDesc");
            }
        }
        
        /// <summary>
        ///   MotionTrackingRectRightName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MotionTrackingRectRightName {
            get {
                return GetString("MotionTrackingRectRightName");
            }
        }
        
        /// <summary>
        ///   MotionTrackingRectRightDesc に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MotionTrackingRectRightDesc {
            get {
                return GetString("MotionTrackingRectRightDesc");
            }
        }
        
        /// <summary>
        ///   MotionTrackingRectBottomName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MotionTrackingRectBottomName {
            get {
                return GetString("MotionTrackingRectBottomName");
            }
        }
        
        /// <summary>
        ///   MotionTrackingRectBottomDesc に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MotionTrackingRectBottomDesc {
            get {
                return GetString("MotionTrackingRectBottomDesc");
            }
        }
        
        /// <summary>
        ///   MotionTrackingResourceFileDownloadFailedMessage に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MotionTrackingResourceFileDownloadFailedMessage {
            get {
                return GetString("MotionTrackingResourceFileDownloadFailedMessage");
            }
        }
        
        /// <summary>
        ///   SoundLevelMeterIsAlwaysShowValueLabelContent に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string SoundLevelMeterIsAlwaysShowValueLabelContent {
            get {
                return GetString("SoundLevelMeterIsAlwaysShowValueLabelContent");
            }
        }
        
        /// <summary>
        ///   EffectCutMenuHeader に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string EffectCutMenuHeader {
            get {
                return GetString("EffectCutMenuHeader");
            }
        }
        
        /// <summary>
        ///   EffectCutMenuToolTip に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string EffectCutMenuToolTip {
            get {
                return GetString("EffectCutMenuToolTip");
            }
        }
        
        /// <summary>
        ///   CommandTypeImportTemplateName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string CommandTypeImportTemplateName {
            get {
                return GetString("CommandTypeImportTemplateName");
            }
        }
        
        /// <summary>
        ///   CommandTypeImportTemplateDesc に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string CommandTypeImportTemplateDesc {
            get {
                return GetString("CommandTypeImportTemplateDesc");
            }
        }
        
        /// <summary>
        ///   CommandTypeExportTemplateName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string CommandTypeExportTemplateName {
            get {
                return GetString("CommandTypeExportTemplateName");
            }
        }
        
        /// <summary>
        ///   CommandTypeExportTemplateDesc に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string CommandTypeExportTemplateDesc {
            get {
                return GetString("CommandTypeExportTemplateDesc");
            }
        }
        
        /// <summary>
        ///   YMMTExtensionName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string YMMTExtensionName {
            get {
                return GetString("YMMTExtensionName");
            }
        }
        
        /// <summary>
        ///   TemplateImportDuplicateMessage に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string TemplateImportDuplicateMessage {
            get {
                return GetString("TemplateImportDuplicateMessage");
            }
        }
        
        /// <summary>
        ///   TemplateImportOverwriteOption に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string TemplateImportOverwriteOption {
            get {
                return GetString("TemplateImportOverwriteOption");
            }
        }
        
        /// <summary>
        ///   TemplateImportOtherNameOption に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string TemplateImportOtherNameOption {
            get {
                return GetString("TemplateImportOtherNameOption");
            }
        }
        
        /// <summary>
        ///   TemplateImportSkipOption に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string TemplateImportSkipOption {
            get {
                return GetString("TemplateImportSkipOption");
            }
        }
        
        /// <summary>
        ///   CommandTypeExportEffectTemplateName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string CommandTypeExportEffectTemplateName {
            get {
                return GetString("CommandTypeExportEffectTemplateName");
            }
        }
        
        /// <summary>
        ///   CommandTypeExportEffectTemplateDesc に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string CommandTypeExportEffectTemplateDesc {
            get {
                return GetString("CommandTypeExportEffectTemplateDesc");
            }
        }
        
        /// <summary>
        ///   SelectExportTemplateMessage に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string SelectExportTemplateMessage {
            get {
                return GetString("SelectExportTemplateMessage");
            }
        }
        
        /// <summary>
        ///   AddTemplateItemsToTimeline に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string AddTemplateItemsToTimeline {
            get {
                return GetString("AddTemplateItemsToTimeline");
            }
        }
        
        /// <summary>
        ///   IsKawaiiModeName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string IsKawaiiModeName {
            get {
                return GetString("IsKawaiiModeName");
            }
        }
        
        /// <summary>
        ///   IsKawaiiModeDesc に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string IsKawaiiModeDesc {
            get {
                return GetString("IsKawaiiModeDesc");
            }
        }
        
        /// <summary>
        ///   AnalyzeNextFrame に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string AnalyzeNextFrame {
            get {
                return GetString("AnalyzeNextFrame");
            }
        }
        
        /// <summary>
        ///   AnalyzePreviousFrame に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string AnalyzePreviousFrame {
            get {
                return GetString("AnalyzePreviousFrame");
            }
        }
        
        /// <summary>
        ///   WaitingYMM4Shutdown に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string WaitingYMM4Shutdown {
            get {
                return GetString("WaitingYMM4Shutdown");
            }
        }
        
        /// <summary>
        ///   ConfirmDeleteTemplatesMessage に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ConfirmDeleteTemplatesMessage {
            get {
                return GetString("ConfirmDeleteTemplatesMessage");
            }
        }
        
        /// <summary>
        ///   VideoCommand に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string VideoCommand {
            get {
                return GetString("VideoCommand");
            }
        }
        
        /// <summary>
        ///   AudioCommand に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string AudioCommand {
            get {
                return GetString("AudioCommand");
            }
        }
        
        /// <summary>
        ///   ChromaKeyEffectInvertName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ChromaKeyEffectInvertName {
            get {
                return GetString("ChromaKeyEffectInvertName");
            }
        }
        
        /// <summary>
        ///   ChromaKeyEffectInvertDesc に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ChromaKeyEffectInvertDesc {
            get {
                return GetString("ChromaKeyEffectInvertDesc");
            }
        }
        
        /// <summary>
        ///   OutlineXName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string OutlineXName {
            get {
                return GetString("OutlineXName");
            }
        }
        
        /// <summary>
        ///   OutlineYName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string OutlineYName {
            get {
                return GetString("OutlineYName");
            }
        }
        
        /// <summary>
        ///   OutlineZoomName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string OutlineZoomName {
            get {
                return GetString("OutlineZoomName");
            }
        }
        
        /// <summary>
        ///   OutlineRotationName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string OutlineRotationName {
            get {
                return GetString("OutlineRotationName");
            }
        }
        
        /// <summary>
        ///   OutlineDrawingGroupName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string OutlineDrawingGroupName {
            get {
                return GetString("OutlineDrawingGroupName");
            }
        }
        
        /// <summary>
        ///   HlslPixelShaderCodeEffect に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string HlslPixelShaderCodeEffect {
            get {
                return GetString("HlslPixelShaderCodeEffect");
            }
        }
        
        /// <summary>
        ///   HlslPixelShaderFileEffect に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string HlslPixelShaderFileEffect {
            get {
                return GetString("HlslPixelShaderFileEffect");
            }
        }
        
        /// <summary>
        ///   InputExpand に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string InputExpand {
            get {
                return GetString("InputExpand");
            }
        }
        
        /// <summary>
        ///   InputExpandDesc に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string InputExpandDesc {
            get {
                return GetString("InputExpandDesc");
            }
        }
        
        /// <summary>
        ///   OutputExpand に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string OutputExpand {
            get {
                return GetString("OutputExpand");
            }
        }
        
        /// <summary>
        ///   OutputExpandDesc に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string OutputExpandDesc {
            get {
                return GetString("OutputExpandDesc");
            }
        }
        
        /// <summary>
        ///   SourceCode に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string SourceCode {
            get {
                return GetString("SourceCode");
            }
        }
        
        /// <summary>
        ///   Value0 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Value0 {
            get {
                return GetString("Value0");
            }
        }
        
        /// <summary>
        ///   Value1 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Value1 {
            get {
                return GetString("Value1");
            }
        }
        
        /// <summary>
        ///   Value2 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Value2 {
            get {
                return GetString("Value2");
            }
        }
        
        /// <summary>
        ///   Value3 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Value3 {
            get {
                return GetString("Value3");
            }
        }
        
        /// <summary>
        ///   Import に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Import {
            get {
                return GetString("Import");
            }
        }
        
        /// <summary>
        ///   Export に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Export {
            get {
                return GetString("Export");
            }
        }
        
        /// <summary>
        ///   FileDialogPixelShaderSourceFilterName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string FileDialogPixelShaderSourceFilterName {
            get {
                return GetString("FileDialogPixelShaderSourceFilterName");
            }
        }
        
        /// <summary>
        ///   Clear に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Clear {
            get {
                return GetString("Clear");
            }
        }
        
        /// <summary>
        ///   ConfirmClearInputTextDialogMessage に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ConfirmClearInputTextDialogMessage {
            get {
                return GetString("ConfirmClearInputTextDialogMessage");
            }
        }
        
        /// <summary>
        ///   Preset に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Preset {
            get {
                return GetString("Preset");
            }
        }
        
        /// <summary>
        ///   Custom に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Custom {
            get {
                return GetString("Custom");
            }
        }
        
        /// <summary>
        ///   EnterPresetName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string EnterPresetName {
            get {
                return GetString("EnterPresetName");
            }
        }
        
        /// <summary>
        ///   OverwritePresetMessage に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string OverwritePresetMessage {
            get {
                return GetString("OverwritePresetMessage");
            }
        }
        
        /// <summary>
        ///   DeletePresetMessage に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string DeletePresetMessage {
            get {
                return GetString("DeletePresetMessage");
            }
        }
        
        /// <summary>
        ///   SavePreset に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string SavePreset {
            get {
                return GetString("SavePreset");
            }
        }
        
        /// <summary>
        ///   DeletePreset に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string DeletePreset {
            get {
                return GetString("DeletePreset");
            }
        }
        
        /// <summary>
        ///   Save に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Save {
            get {
                return GetString("Save");
            }
        }
        
        /// <summary>
        ///   NoItemIsSelected に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string NoItemIsSelected {
            get {
                return GetString("NoItemIsSelected");
            }
        }
        
        /// <summary>
        ///   OpenAIChatTextCompletionVisionModeDisabled に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string OpenAIChatTextCompletionVisionModeDisabled {
            get {
                return GetString("OpenAIChatTextCompletionVisionModeDisabled");
            }
        }
        
        /// <summary>
        ///   OpenAIChatTextCompletionVisionModeHighQuality に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string OpenAIChatTextCompletionVisionModeHighQuality {
            get {
                return GetString("OpenAIChatTextCompletionVisionModeHighQuality");
            }
        }
        
        /// <summary>
        ///   OpenAIChatTextCompletionVisionModeLowQuality に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string OpenAIChatTextCompletionVisionModeLowQuality {
            get {
                return GetString("OpenAIChatTextCompletionVisionModeLowQuality");
            }
        }
        
        /// <summary>
        ///   OpenAIChatTextCompletionVisionMode に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string OpenAIChatTextCompletionVisionMode {
            get {
                return GetString("OpenAIChatTextCompletionVisionMode");
            }
        }
        
        /// <summary>
        ///   OpenAIChatTextCompletionVisionModeNote に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string OpenAIChatTextCompletionVisionModeNote {
            get {
                return GetString("OpenAIChatTextCompletionVisionModeNote");
            }
        }
        
        /// <summary>
        ///   PreviewPlaybackRate に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string PreviewPlaybackRate {
            get {
                return GetString("PreviewPlaybackRate");
            }
        }
        
        /// <summary>
        ///   ProjectFileNotSavedExceptionMessage に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ProjectFileNotSavedExceptionMessage {
            get {
                return GetString("ProjectFileNotSavedExceptionMessage");
            }
        }
        
        /// <summary>
        ///   ResourceDirectorySettingsName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ResourceDirectorySettingsName {
            get {
                return GetString("ResourceDirectorySettingsName");
            }
        }
        
        /// <summary>
        ///   YMM4UserDirectory に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string YMM4UserDirectory {
            get {
                return GetString("YMM4UserDirectory");
            }
        }
        
        /// <summary>
        ///   ProjectName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ProjectName {
            get {
                return GetString("ProjectName");
            }
        }
        
        /// <summary>
        ///   ProjectDirectory に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ProjectDirectory {
            get {
                return GetString("ProjectDirectory");
            }
        }
        
        /// <summary>
        ///   ProjectDirectoryName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ProjectDirectoryName {
            get {
                return GetString("ProjectDirectoryName");
            }
        }
        
        /// <summary>
        ///   DateTimeNow に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string DateTimeNow {
            get {
                return GetString("DateTimeNow");
            }
        }
        
        /// <summary>
        ///   FormattedDateTimeNow に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string FormattedDateTimeNow {
            get {
                return GetString("FormattedDateTimeNow");
            }
        }
        
        /// <summary>
        ///   Desktop に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Desktop {
            get {
                return GetString("Desktop");
            }
        }
        
        /// <summary>
        ///   Documents に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Documents {
            get {
                return GetString("Documents");
            }
        }
        
        /// <summary>
        ///   AboutDataDragAndDrop に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string AboutDataDragAndDrop {
            get {
                return GetString("AboutDataDragAndDrop");
            }
        }
        
        /// <summary>
        ///   AboutDataDragAndDropMessage に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string AboutDataDragAndDropMessage {
            get {
                return GetString("AboutDataDragAndDropMessage");
            }
        }
        
        /// <summary>
        ///   SavePath に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string SavePath {
            get {
                return GetString("SavePath");
            }
        }
        
        /// <summary>
        ///   SpecialTags に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string SpecialTags {
            get {
                return GetString("SpecialTags");
            }
        }
        
        /// <summary>
        ///   TextDropBehavior に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string TextDropBehavior {
            get {
                return GetString("TextDropBehavior");
            }
        }
        
        /// <summary>
        ///   AsTextItem に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string AsTextItem {
            get {
                return GetString("AsTextItem");
            }
        }
        
        /// <summary>
        ///   AsVoiceItem に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string AsVoiceItem {
            get {
                return GetString("AsVoiceItem");
            }
        }
        
        /// <summary>
        ///   TimelineResourceTypeVideoEffectName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string TimelineResourceTypeVideoEffectName {
            get {
                return GetString("TimelineResourceTypeVideoEffectName");
            }
        }
        
        /// <summary>
        ///   TimelineResourceTypeAudioEffectName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string TimelineResourceTypeAudioEffectName {
            get {
                return GetString("TimelineResourceTypeAudioEffectName");
            }
        }
        
        /// <summary>
        ///   TimelineResourceTypePluginName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string TimelineResourceTypePluginName {
            get {
                return GetString("TimelineResourceTypePluginName");
            }
        }
        
        /// <summary>
        ///   EmptyTextCompletionPluginName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string EmptyTextCompletionPluginName {
            get {
                return GetString("EmptyTextCompletionPluginName");
            }
        }
        
        /// <summary>
        ///   TimelineResourceTypeOtherName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string TimelineResourceTypeOtherName {
            get {
                return GetString("TimelineResourceTypeOtherName");
            }
        }
        
        /// <summary>
        ///   PreviewLockButtonDefaultName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string PreviewLockButtonDefaultName {
            get {
                return GetString("PreviewLockButtonDefaultName");
            }
        }
        
        /// <summary>
        ///   PreviewLockButtonVisibilityName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string PreviewLockButtonVisibilityName {
            get {
                return GetString("PreviewLockButtonVisibilityName");
            }
        }
        
        /// <summary>
        ///   PreviewLockButtonHiddenName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string PreviewLockButtonHiddenName {
            get {
                return GetString("PreviewLockButtonHiddenName");
            }
        }
        
        /// <summary>
        ///   PreviewLockButtonVisibilityLabel に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string PreviewLockButtonVisibilityLabel {
            get {
                return GetString("PreviewLockButtonVisibilityLabel");
            }
        }
        
        /// <summary>
        ///   CommandTypeSplitCursorPositionItemsName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string CommandTypeSplitCursorPositionItemsName {
            get {
                return GetString("CommandTypeSplitCursorPositionItemsName");
            }
        }
        
        /// <summary>
        ///   CommandTypeSplitCurrentPositionItemsName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string CommandTypeSplitCurrentPositionItemsName {
            get {
                return GetString("CommandTypeSplitCurrentPositionItemsName");
            }
        }
        
        /// <summary>
        ///   CommandTypeCopyCurrentPositionItemsName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string CommandTypeCopyCurrentPositionItemsName {
            get {
                return GetString("CommandTypeCopyCurrentPositionItemsName");
            }
        }
        
        /// <summary>
        ///   CommandTypeCutCurrentPositionItemsName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string CommandTypeCutCurrentPositionItemsName {
            get {
                return GetString("CommandTypeCutCurrentPositionItemsName");
            }
        }
        
        /// <summary>
        ///   CommandTypeDeleteCurrentPositionItemsName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string CommandTypeDeleteCurrentPositionItemsName {
            get {
                return GetString("CommandTypeDeleteCurrentPositionItemsName");
            }
        }
        
        /// <summary>
        ///   CommandTypeSelectCurrentPositionItemsName に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string CommandTypeSelectCurrentPositionItemsName {
            get {
                return GetString("CommandTypeSelectCurrentPositionItemsName");
            }
        }
        
        /// <summary>
        ///   ControlItemsAtCurrentPosition に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ControlItemsAtCurrentPosition {
            get {
                return GetString("ControlItemsAtCurrentPosition");
            }
        }
    }
}
