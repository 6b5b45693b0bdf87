/*
 * Exposes display text as read-only static string properties on Texts, each resolved through
 * GetString by a resource key. The text covers voice parameters, half-tone shadow and border-blur
 * effects, superformula shapes, limiter, expander and noise-gate audio effects, update prompts,
 * rich-text editing, file writers, text-generation settings and word-wrap choices. Every property
 * is an expression-bodied getter that passes a string literal to GetString, so nothing is cached
 * here and each read returns whatever GetString yields at that moment. In every property the key
 * literal is the same text as the property name. The class also declares ILocalizePlugin, from the
 * namespace imported here.
 */
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.Resources.Localization
{
    public partial class Texts : ILocalizePlugin
    {
        /// <summary>
        /// No property here has a backing field, so two reads in a row run two GetString calls. The
        /// literal must stay identical to the property name: renaming one side without the other
        /// makes the getter fetch a different key than its name shows, and the resource entry under
        /// the old key is no longer reached from this class.
        /// </summary>
        public static string YomiteProgramVoiceParameterSpeedDesc => GetString("YomiteProgramVoiceParameterSpeedDesc");
        public static string YomiteProgramVoiceParameterAccentName => GetString("YomiteProgramVoiceParameterAccentName");
        public static string YomiteProgramVoiceParameterAccentDesc => GetString("YomiteProgramVoiceParameterAccentDesc");
        /// <summary>
        /// NoiseH and NoiseW are used as they stand. Most entries come in pairs whose stems match
        /// and whose suffixes are Name and Desc, so each new parameter needs two resource keys, not
        /// one. A parameter with only one of the pair resolves only that one key.
        /// </summary>
        public static string YomiteProgramVoiceParameterNoiseHName => GetString("YomiteProgramVoiceParameterNoiseHName");
        public static string YomiteProgramVoiceParameterNoiseHDesc => GetString("YomiteProgramVoiceParameterNoiseHDesc");
        public static string YomiteProgramVoiceParameterNoiseWName => GetString("YomiteProgramVoiceParameterNoiseWName");
        public static string YomiteProgramVoiceParameterNoiseWDesc => GetString("YomiteProgramVoiceParameterNoiseWDesc");
        public static string YomiteProgramVoiceParameterFrequencyName => GetString("YomiteProgramVoiceParameterFrequencyName");
        public static string YomiteProgramVoiceParameterFrequencyDesc => GetString("YomiteProgramVoiceParameterFrequencyDesc");
        public static string YomiteProgramVoiceParameterFormantName => GetString("YomiteProgramVoiceParameterFormantName");
        public static string YomiteProgramVoiceParameterFormantDesc => GetString("YomiteProgramVoiceParameterFormantDesc");
        public static string YomiteProgramVoiceParameterDistortionName => GetString("YomiteProgramVoiceParameterDistortionName");
        public static string YomiteProgramVoiceParameterDistortionDesc => GetString("YomiteProgramVoiceParameterDistortionDesc");
        public static string YomiteProgramVoiceParameterReverseName => GetString("YomiteProgramVoiceParameterReverseName");
        public static string YomiteProgramVoiceParameterReverseDesc => GetString("YomiteProgramVoiceParameterReverseDesc");
        /// <summary>
        /// These four keys break the Name/Desc pairing and end in Header, Text, Title and Content.
        /// HeplTitle is spelled the same way in the property and in the literal, so changing the
        /// spelling in only one of them breaks the match between name and key.
        /// </summary>
        public static string YomiteProgramExpanderHeader => GetString("YomiteProgramExpanderHeader");
        public static string YomiteProgramAboutGroupBoxHeader => GetString("YomiteProgramAboutGroupBoxHeader");
        public static string YomiteProgramAboutGroupBoxText => GetString("YomiteProgramAboutGroupBoxText");
        public static string YomiteProgramHeplTitle => GetString("YomiteProgramHeplTitle");
        public static string YomiteProgramPortNumberLabelContent => GetString("YomiteProgramPortNumberLabelContent");
        /// <summary>
        /// The outline-only flag has its own Name/Desc pair under the HalfToneOutlineEffect stem.
        /// It shares no key with the shadow entries below, so each needs its own resource entry
        /// even where the text would be the same.
        /// </summary>
        public static string HalfToneOutlineEffectIsOutlineOnlyName => GetString("HalfToneOutlineEffectIsOutlineOnlyName");
        public static string HalfToneOutlineEffectIsOutlineOnlyDesc => GetString("HalfToneOutlineEffectIsOutlineOnlyDesc");
        /// <summary>
        /// The HalfToneShadowEffect block lists position, opacity, blur, layout, distance, size,
        /// colour and strength pairs, plus two group-name keys that have no Desc partner. Its
        /// KeepBrightness, Angle and IsRotateAtCenter pairs appear further down, so this block
        /// alone does not hold every key with this stem.
        /// </summary>
        public static string HalfToneShadowEffectName => GetString("HalfToneShadowEffectName");
        public static string HalfToneShadowGroupName => GetString("HalfToneShadowGroupName");
        public static string HalfToneShadowEffectHalfToneGroupName => GetString("HalfToneShadowEffectHalfToneGroupName");
        public static string HalfToneShadowEffectXName => GetString("HalfToneShadowEffectXName");
        public static string HalfToneShadowEffectXDesc => GetString("HalfToneShadowEffectXDesc");
        public static string HalfToneShadowEffectYName => GetString("HalfToneShadowEffectYName");
        public static string HalfToneShadowEffectYDesc => GetString("HalfToneShadowEffectYDesc");
        public static string HalfToneShadowEffectOpacityName => GetString("HalfToneShadowEffectOpacityName");
        public static string HalfToneShadowEffectOpacityDesc => GetString("HalfToneShadowEffectOpacityDesc");
        public static string HalfToneShadowEffectBlurName => GetString("HalfToneShadowEffectBlurName");
        public static string HalfToneShadowEffectBlurDesc => GetString("HalfToneShadowEffectBlurDesc");
        public static string HalfToneShadowEffectLayoutName => GetString("HalfToneShadowEffectLayoutName");
        public static string HalfToneShadowEffectLayoutDesc => GetString("HalfToneShadowEffectLayoutDesc");
        public static string HalfToneShadowEffectDistanceName => GetString("HalfToneShadowEffectDistanceName");
        public static string HalfToneShadowEffectDistanceDesc => GetString("HalfToneShadowEffectDistanceDesc");
        public static string HalfToneShadowEffectSizeName => GetString("HalfToneShadowEffectSizeName");
        public static string HalfToneShadowEffectSizeDesc => GetString("HalfToneShadowEffectSizeDesc");
        public static string HalfToneShadowEffectColorName => GetString("HalfToneShadowEffectColorName");
        public static string HalfToneShadowEffectColorDesc => GetString("HalfToneShadowEffectColorDesc");
        public static string HalfToneShadowEffectStrengthName => GetString("HalfToneShadowEffectStrengthName");
        public static string HalfToneShadowEffectStrengthDesc => GetString("HalfToneShadowEffectStrengthDesc");
        /// <summary>
        /// The InnerHalfToneShadowEffect block repeats the outer block's suffixes under its own
        /// stem. The keys are separate, so the inner and outer texts can differ, and changing one
        /// leaves the other alone.
        /// </summary>
        public static string InnerHalfToneShadowEffectName => GetString("InnerHalfToneShadowEffectName");
        public static string InnerHalfToneShadowGroupName => GetString("InnerHalfToneShadowGroupName");
        public static string InnerHalfToneShadowEffectHalfToneGroupName => GetString("InnerHalfToneShadowEffectHalfToneGroupName");
        public static string InnerHalfToneShadowEffectXName => GetString("InnerHalfToneShadowEffectXName");
        public static string InnerHalfToneShadowEffectXDesc => GetString("InnerHalfToneShadowEffectXDesc");
        public static string InnerHalfToneShadowEffectYName => GetString("InnerHalfToneShadowEffectYName");
        public static string InnerHalfToneShadowEffectYDesc => GetString("InnerHalfToneShadowEffectYDesc");
        public static string InnerHalfToneShadowEffectOpacityName => GetString("InnerHalfToneShadowEffectOpacityName");
        public static string InnerHalfToneShadowEffectOpacityDesc => GetString("InnerHalfToneShadowEffectOpacityDesc");
        public static string InnerHalfToneShadowEffectBlurName => GetString("InnerHalfToneShadowEffectBlurName");
        public static string InnerHalfToneShadowEffectBlurDesc => GetString("InnerHalfToneShadowEffectBlurDesc");
        /// <summary>
        /// BlendMode is a pair only the inner block has. The outer HalfToneShadowEffect stem has no
        /// BlendMode key, and neither block has the other's extra pairs.
        /// </summary>
        public static string InnerHalfToneShadowEffectBlendModeName => GetString("InnerHalfToneShadowEffectBlendModeName");
        public static string InnerHalfToneShadowEffectBlendModeDesc => GetString("InnerHalfToneShadowEffectBlendModeDesc");
        public static string InnerHalfToneShadowEffectLayoutName => GetString("InnerHalfToneShadowEffectLayoutName");
        public static string InnerHalfToneShadowEffectLayoutDesc => GetString("InnerHalfToneShadowEffectLayoutDesc");
        public static string InnerHalfToneShadowEffectDistanceName => GetString("InnerHalfToneShadowEffectDistanceName");
        public static string InnerHalfToneShadowEffectDistanceDesc => GetString("InnerHalfToneShadowEffectDistanceDesc");
        public static string InnerHalfToneShadowEffectSizeName => GetString("InnerHalfToneShadowEffectSizeName");
        public static string InnerHalfToneShadowEffectSizeDesc => GetString("InnerHalfToneShadowEffectSizeDesc");
        public static string InnerHalfToneShadowEffectColorName => GetString("InnerHalfToneShadowEffectColorName");
        public static string InnerHalfToneShadowEffectColorDesc => GetString("InnerHalfToneShadowEffectColorDesc");
        public static string InnerHalfToneShadowEffectStrengthName => GetString("InnerHalfToneShadowEffectStrengthName");
        public static string InnerHalfToneShadowEffectStrengthDesc => GetString("InnerHalfToneShadowEffectStrengthDesc");
        /// <summary>
        /// Composite settings use the shorter HalfToneEffect stem. The group key has no Desc, while
        /// foreground opacity, background opacity, blend mode and clipping each have a full
        /// Name/Desc pair.
        /// </summary>
        public static string HalfToneEffectCompositeGroupName => GetString("HalfToneEffectCompositeGroupName");
        public static string HalfToneEffectForegroundOpacityName => GetString("HalfToneEffectForegroundOpacityName");
        public static string HalfToneEffectForegroundOpacityDesc => GetString("HalfToneEffectForegroundOpacityDesc");
        public static string HalfToneEffectBackgroundOpacityName => GetString("HalfToneEffectBackgroundOpacityName");
        public static string HalfToneEffectBackgroundOpacityDesc => GetString("HalfToneEffectBackgroundOpacityDesc");
        public static string HalfToneEffectBlendModeName => GetString("HalfToneEffectBlendModeName");
        public static string HalfToneEffectBlendModeDesc => GetString("HalfToneEffectBlendModeDesc");
        public static string HalfToneEffectIsClippingName => GetString("HalfToneEffectIsClippingName");
        public static string HalfToneEffectIsClippingDesc => GetString("HalfToneEffectIsClippingDesc");
        /// <summary>
        /// The right and left selection commands are two independent pairs. Nothing in these
        /// getters links them, so editing the text of one direction leaves the other unchanged.
        /// </summary>
        public static string CommandTypeSelectRightItemsOfSelectedItemsName => GetString("CommandTypeSelectRightItemsOfSelectedItemsName");
        public static string CommandTypeSelectRightItemsOfSelectedItemsDesc => GetString("CommandTypeSelectRightItemsOfSelectedItemsDesc");
        public static string CommandTypeSelectLeftItemsOfSelectedItemsName => GetString("CommandTypeSelectLeftItemsOfSelectedItemsName");
        public static string CommandTypeSelectLeftItemsOfSelectedItemsDesc => GetString("CommandTypeSelectLeftItemsOfSelectedItemsDesc");
        /// <summary>
        /// The border-blur effect name stands alone, then its blur, layout, distance, size and
        /// strength parameters follow in Name/Desc pairs. The suffixes match those of the shadow
        /// blocks, but under a different stem.
        /// </summary>
        public static string HalfToneBorderBlurEffectName => GetString("HalfToneBorderBlurEffectName");
        public static string HalfToneBorderBlurEffectBlurName => GetString("HalfToneBorderBlurEffectBlurName");
        public static string HalfToneBorderBlurEffectBlurDesc => GetString("HalfToneBorderBlurEffectBlurDesc");
        public static string HalfToneBorderBlurEffectLayoutName => GetString("HalfToneBorderBlurEffectLayoutName");
        public static string HalfToneBorderBlurEffectLayoutDesc => GetString("HalfToneBorderBlurEffectLayoutDesc");
        public static string HalfToneBorderBlurEffectDistanceName => GetString("HalfToneBorderBlurEffectDistanceName");
        public static string HalfToneBorderBlurEffectDistanceDesc => GetString("HalfToneBorderBlurEffectDistanceDesc");
        public static string HalfToneBorderBlurEffectSizeName => GetString("HalfToneBorderBlurEffectSizeName");
        public static string HalfToneBorderBlurEffectSizeDesc => GetString("HalfToneBorderBlurEffectSizeDesc");
        public static string HalfToneBorderBlurEffectStrengthName => GetString("HalfToneBorderBlurEffectStrengthName");
        public static string HalfToneBorderBlurEffectStrengthDesc => GetString("HalfToneBorderBlurEffectStrengthDesc");
        /// <summary>
        /// The superformula shape type and its M and N parameters each have a pair. M and N are
        /// used as they stand and are separate keys, so each needs its own resource entry.
        /// </summary>
        public static string ShapeTypeSuperformulaName => GetString("ShapeTypeSuperformulaName");
        public static string ShapeTypeSuperformulaDesc => GetString("ShapeTypeSuperformulaDesc");
        public static string SuperformulaShapeParameterMName => GetString("SuperformulaShapeParameterMName");
        public static string SuperformulaShapeParameterMDesc => GetString("SuperformulaShapeParameterMDesc");
        public static string SuperformulaShapeParameterNName => GetString("SuperformulaShapeParameterNName");
        public static string SuperformulaShapeParameterNDesc => GetString("SuperformulaShapeParameterNDesc");
        /// <summary>
        /// The mask shape type has its own key, distinct from ShapeTypeSuperformula. Both must
        /// exist in the resources, even if they hold the same text.
        /// </summary>
        public static string MaskShapeTypeSuperformulaName => GetString("MaskShapeTypeSuperformulaName");
        public static string MaskShapeTypeSuperformulaDesc => GetString("MaskShapeTypeSuperformulaDesc");
        /// <summary>
        /// The close-project command follows the CommandType naming used by the other command
        /// entries: one Name key and one Desc key.
        /// </summary>
        public static string CommandTypeCloseProjectName => GetString("CommandTypeCloseProjectName");
        public static string CommandTypeCloseProjectDesc => GetString("CommandTypeCloseProjectDesc");
        /// <summary>
        /// KeepBrightness carries the HalfToneShadowEffect stem although it sits apart from that
        /// block. Search by stem, not by position, when gathering that effect's keys.
        /// </summary>
        public static string HalfToneShadowEffectKeepBrightnessName => GetString("HalfToneShadowEffectKeepBrightnessName");
        public static string HalfToneShadowEffectKeepBrightnessDesc => GetString("HalfToneShadowEffectKeepBrightnessDesc");
        /// <summary>
        /// The morphing style ID and morphing rate pairs share one voice-parameter stem. Each still
        /// resolves its own key on every read.
        /// </summary>
        public static string VOICEVOXVoiceParameterMorphingStyleIDName => GetString("VOICEVOXVoiceParameterMorphingStyleIDName");
        public static string VOICEVOXVoiceParameterMorphingStyleIDDesc => GetString("VOICEVOXVoiceParameterMorphingStyleIDDesc");
        public static string VOICEVOXVoiceParameterMorphingRateName => GetString("VOICEVOXVoiceParameterMorphingRateName");
        public static string VOICEVOXVoiceParameterMorphingRateDesc => GetString("VOICEVOXVoiceParameterMorphingRateDesc");
        /// <summary>
        /// Limiter, expander and noise gate each use the same six suffixes: Ratio, Threshold,
        /// MakeupGain, Attack, Release and MinAmplitudeDb. Each effect has its own keys, so the
        /// three can be worded differently. Keeping them parallel means a parameter added to one
        /// needs keys added under each stem.
        /// </summary>
        public static string LimiterEffectName => GetString("LimiterEffectName");
        public static string LimiterEffectRatioName => GetString("LimiterEffectRatioName");
        public static string LimiterEffectRatioDesc => GetString("LimiterEffectRatioDesc");
        public static string LimiterEffectThresholdName => GetString("LimiterEffectThresholdName");
        public static string LimiterEffectThresholdDesc => GetString("LimiterEffectThresholdDesc");
        public static string LimiterEffectMakeupGainName => GetString("LimiterEffectMakeupGainName");
        public static string LimiterEffectMakeupGainDesc => GetString("LimiterEffectMakeupGainDesc");
        public static string LimiterEffectAttackName => GetString("LimiterEffectAttackName");
        public static string LimiterEffectAttackDesc => GetString("LimiterEffectAttackDesc");
        public static string LimiterEffectReleaseName => GetString("LimiterEffectReleaseName");
        public static string LimiterEffectReleaseDesc => GetString("LimiterEffectReleaseDesc");
        public static string LimiterEffectMinAmplitudeDbName => GetString("LimiterEffectMinAmplitudeDbName");
        public static string LimiterEffectMinAmplitudeDbDesc => GetString("LimiterEffectMinAmplitudeDbDesc");
        /// <summary>
        /// The expander block uses the same suffixes, in the same order, as the limiter block above
        /// it.
        /// </summary>
        public static string ExpanderEffectName => GetString("ExpanderEffectName");
        public static string ExpanderEffectRatioName => GetString("ExpanderEffectRatioName");
        public static string ExpanderEffectRatioDesc => GetString("ExpanderEffectRatioDesc");
        public static string ExpanderEffectThresholdName => GetString("ExpanderEffectThresholdName");
        public static string ExpanderEffectThresholdDesc => GetString("ExpanderEffectThresholdDesc");
        public static string ExpanderEffectMakeupGainName => GetString("ExpanderEffectMakeupGainName");
        public static string ExpanderEffectMakeupGainDesc => GetString("ExpanderEffectMakeupGainDesc");
        public static string ExpanderEffectAttackName => GetString("ExpanderEffectAttackName");
        public static string ExpanderEffectAttackDesc => GetString("ExpanderEffectAttackDesc");
        public static string ExpanderEffectReleaseName => GetString("ExpanderEffectReleaseName");
        public static string ExpanderEffectReleaseDesc => GetString("ExpanderEffectReleaseDesc");
        public static string ExpanderEffectMinAmplitudeDbName => GetString("ExpanderEffectMinAmplitudeDbName");
        public static string ExpanderEffectMinAmplitudeDbDesc => GetString("ExpanderEffectMinAmplitudeDbDesc");
        /// <summary>
        /// The noise gate block completes the three parallel dynamics sets. Its keys are
        /// independent of the limiter and expander ones.
        /// </summary>
        public static string NoiseGateEffectName => GetString("NoiseGateEffectName");
        public static string NoiseGateEffectRatioName => GetString("NoiseGateEffectRatioName");
        public static string NoiseGateEffectRatioDesc => GetString("NoiseGateEffectRatioDesc");
        public static string NoiseGateEffectThresholdName => GetString("NoiseGateEffectThresholdName");
        public static string NoiseGateEffectThresholdDesc => GetString("NoiseGateEffectThresholdDesc");
        public static string NoiseGateEffectMakeupGainName => GetString("NoiseGateEffectMakeupGainName");
        public static string NoiseGateEffectMakeupGainDesc => GetString("NoiseGateEffectMakeupGainDesc");
        public static string NoiseGateEffectAttackName => GetString("NoiseGateEffectAttackName");
        public static string NoiseGateEffectAttackDesc => GetString("NoiseGateEffectAttackDesc");
        public static string NoiseGateEffectReleaseName => GetString("NoiseGateEffectReleaseName");
        public static string NoiseGateEffectReleaseDesc => GetString("NoiseGateEffectReleaseDesc");
        public static string NoiseGateEffectMinAmplitudeDbName => GetString("NoiseGateEffectMinAmplitudeDbName");
        public static string NoiseGateEffectMinAmplitudeDbDesc => GetString("NoiseGateEffectMinAmplitudeDbDesc");
        /// <summary>
        /// The plain shadow effect gets Angle and IsRotateAtCenter pairs here. The
        /// HalfToneShadowEffect stem gets an identical set just below, under separate keys.
        /// </summary>
        public static string ShadowEffectAngleName => GetString("ShadowEffectAngleName");
        public static string ShadowEffectAngleDesc => GetString("ShadowEffectAngleDesc");
        public static string ShadowEffectIsRotateAtCenterName => GetString("ShadowEffectIsRotateAtCenterName");
        public static string ShadowEffectIsRotateAtCenterDesc => GetString("ShadowEffectIsRotateAtCenterDesc");
        public static string HalfToneShadowEffectAngleName => GetString("HalfToneShadowEffectAngleName");
        public static string HalfToneShadowEffectAngleDesc => GetString("HalfToneShadowEffectAngleDesc");
        public static string HalfToneShadowEffectIsRotateAtCenterName => GetString("HalfToneShadowEffectIsRotateAtCenterName");
        public static string HalfToneShadowEffectIsRotateAtCenterDesc => GetString("HalfToneShadowEffectIsRotateAtCenterDesc");
        /// <summary>
        /// Notifer is spelled the same way in each of these property names and key literals, so the
        /// spelling must change on both sides together. Two of the entries are messages about
        /// getting a change log, one of them for the failure case.
        /// </summary>
        public static string UpdateNotiferSkipThisVersionCheckBoxContent => GetString("UpdateNotiferSkipThisVersionCheckBoxContent");
        public static string UpdateNotiferGettingChangeLogMessage => GetString("UpdateNotiferGettingChangeLogMessage");
        public static string UpdateNotiferGettingChangeLogFailedMessage => GetString("UpdateNotiferGettingChangeLogFailedMessage");
        /// <summary>
        /// The update and skip button keys carry no feature prefix, so their names give no hint of
        /// where they are used beyond the button itself.
        /// </summary>
        public static string UpdateButtonContent => GetString("UpdateButtonContent");
        public static string SkipButtonContent => GetString("SkipButtonContent");
        /// <summary>
        /// These entries have no Name or Desc suffix and are kept exactly as they stand. Each
        /// passes its own name as the key, like every other property here.
        /// </summary>
        public static string HolyKnightBenizakura => GetString("HolyKnightBenizakura");
        public static string WakamatsuAkashi => GetString("WakamatsuAkashi");
        public static string KigashimaSourin => GetString("KigashimaSourin");
        /// <summary>
        /// The tooltip key for clearing a colour follows the FontAndColor stem and ends in ToolTip
        /// rather than Name or Desc.
        /// </summary>
        public static string FontAndColorClearColorButtonToolTip => GetString("FontAndColorClearColorButtonToolTip");
        /// <summary>
        /// The reset-all-layer-settings command follows the CommandType Name/Desc pattern.
        /// </summary>
        public static string CommandTypeResetAllLayerSettingsName => GetString("CommandTypeResetAllLayerSettingsName");
        public static string CommandTypeResetAllLayerSettingsDesc => GetString("CommandTypeResetAllLayerSettingsDesc");
        public static string HarukaNana => GetString("HarukaNana");
        public static string NekotsukaAru => GetString("NekotsukaAru");
        public static string NekotsukaBi => GetString("NekotsukaBi");
        /// <summary>
        /// The rich-text line-break mode has one Header key and then a pair each for the Enter and
        /// ShiftEnter choices, three lookups per heading.
        /// </summary>
        public static string RichTextEditorLineBreakModeHeader => GetString("RichTextEditorLineBreakModeHeader");
        public static string RichTextEditorLineBreakModeEnterName => GetString("RichTextEditorLineBreakModeEnterName");
        public static string RichTextEditorLineBreakModeEnterDesc => GetString("RichTextEditorLineBreakModeEnterDesc");
        public static string RichTextEditorLineBreakModeShiftEnterName => GetString("RichTextEditorLineBreakModeShiftEnterName");
        public static string RichTextEditorLineBreakModeShiftEnterDesc => GetString("RichTextEditorLineBreakModeShiftEnterDesc");
        /// <summary>
        /// The item-editor entries end in ExpanderHeader or LabelContent rather than Name or Desc.
        /// Each is still a single GetString call on its own name.
        /// </summary>
        public static string ItemEditorRichTextEditorExpanderHeader => GetString("ItemEditorRichTextEditorExpanderHeader");
        public static string ItemEditorRichTextBoxLineBreakModeLabelContent => GetString("ItemEditorRichTextBoxLineBreakModeLabelContent");
        public static string ItemEditorRichTextBoxAllowStyledPastingFromOtherAppsLabelContent => GetString("ItemEditorRichTextBoxAllowStyledPastingFromOtherAppsLabelContent");
        public static string ItemEditorRichTextApplyFontLabelContent => GetString("ItemEditorRichTextApplyFontLabelContent");
        /// <summary>
        /// The writer-settings labels are separate keys for the PNG output, WAV output and file
        /// name. The empty video writer has only a plugin-name key, with no settings labels.
        /// </summary>
        public static string PngWavFileWriterSettingsName => GetString("PngWavFileWriterSettingsName");
        public static string PngWavFileWriterPluginName => GetString("PngWavFileWriterPluginName");
        public static string PngWavFileWriterSettingsPngOutputLabelContent => GetString("PngWavFileWriterSettingsPngOutputLabelContent");
        public static string PngWavFileWriterSettingsWavOutputLabelContent => GetString("PngWavFileWriterSettingsWavOutputLabelContent");
        public static string PngWavFileWriterSettingsFileNameLabelContent => GetString("PngWavFileWriterSettingsFileNameLabelContent");
        public static string EmptyVideoFileWriterPluginName => GetString("EmptyVideoFileWriterPluginName");
        /// <summary>
        /// The command that separates voice text into a text item, and the character key gesture
        /// below it, each have one Name/Desc pair.
        /// </summary>
        public static string CommandTypeSeparateVoiceTextToTextItemName => GetString("CommandTypeSeparateVoiceTextToTextItemName");
        public static string CommandTypeSeparateVoiceTextToTextItemDesc => GetString("CommandTypeSeparateVoiceTextToTextItemDesc");
        public static string CharacterKeyGestureName => GetString("CharacterKeyGestureName");
        public static string CharacterKeyGestureDesc => GetString("CharacterKeyGestureDesc");
        /// <summary>
        /// The two Prompt-suffixed keys come through the same getter as any label, so their text is
        /// whatever GetString returns at each read. None of these getters caches or rewrites it.
        /// </summary>
        public static string AITextGeneratorFailedMessage => GetString("AITextGeneratorFailedMessage");
        public static string AITextGeneratorPrompt => GetString("AITextGeneratorPrompt");
        public static string OpenAIApiKeyIsNotSetMessage => GetString("OpenAIApiKeyIsNotSetMessage");
        public static string OpenAIChatTextCompletionServiceSystemPrompt => GetString("OpenAIChatTextCompletionServiceSystemPrompt");
        /// <summary>
        /// The chat and completion labels are kept apart: each has its own Model, Temperature,
        /// TopP, FrequencyPenalty and PresencePenalty key. A wording change therefore has to be
        /// made in both sets if they are to match.
        /// </summary>
        public static string OpenAIApiKeyContentLabel => GetString("OpenAIApiKeyContentLabel");
        public static string OpenAIChatModelLabel => GetString("OpenAIChatModelLabel");
        public static string OpenAIChatTemperatureLabel => GetString("OpenAIChatTemperatureLabel");
        public static string OpenAIChatTopPLabel => GetString("OpenAIChatTopPLabel");
        public static string OpenAIChatFrequencyPenaltyLabel => GetString("OpenAIChatFrequencyPenaltyLabel");
        public static string OpenAIChatPresencePenaltyLabel => GetString("OpenAIChatPresencePenaltyLabel");
        public static string OpenAICompletionModelLabel => GetString("OpenAICompletionModelLabel");
        public static string OpenAICompletionTemperatureLabel => GetString("OpenAICompletionTemperatureLabel");
        public static string OpenAICompletionTopPLabel => GetString("OpenAICompletionTopPLabel");
        public static string OpenAICompletionFrequencyPenaltyLabel => GetString("OpenAICompletionFrequencyPenaltyLabel");
        public static string OpenAICompletionPresencePenaltyLabel => GetString("OpenAICompletionPresencePenaltyLabel");
        /// <summary>
        /// The line-limit setting has both a LabelContent and a LabelToolTip key, the only label in
        /// this group with a tooltip partner.
        /// </summary>
        public static string TextCompletionServiceSettingsName => GetString("TextCompletionServiceSettingsName");
        public static string TextCompletionServiceSettingsCurrentServiceLabelContent => GetString("TextCompletionServiceSettingsCurrentServiceLabelContent");
        public static string TextCompletionServiceSettingsIsTextGenerationButtonEnabledLabelContent => GetString("TextCompletionServiceSettingsIsTextGenerationButtonEnabledLabelContent");
        public static string TextCompletionServiceSettingsLineLimitLabelContent => GetString("TextCompletionServiceSettingsLineLimitLabelContent");
        public static string TextCompletionServiceSettingsLineLimitLabelToolTip => GetString("TextCompletionServiceSettingsLineLimitLabelToolTip");
        public static string TextCompletionButtonToolTip => GetString("TextCompletionButtonToolTip");
        /// <summary>
        /// The command that builds a face item from a voice item keeps the CommandType Name/Desc
        /// pattern.
        /// </summary>
        public static string CommandTypeCreateFaceItemFromVoiceItemName => GetString("CommandTypeCreateFaceItemFromVoiceItemName");
        public static string CommandTypeCreateFaceItemFromVoiceItemDesc => GetString("CommandTypeCreateFaceItemFromVoiceItemDesc");
        /// <summary>
        /// MaxWidth and WordWrap pairs are repeated for three stems (TextItem, Character and
        /// VoiceItem), giving twelve separate keys that can be worded independently.
        /// </summary>
        public static string TextItemMaxWidthName => GetString("TextItemMaxWidthName");
        public static string TextItemMaxWidthDesc => GetString("TextItemMaxWidthDesc");
        public static string TextItemWordWrapName => GetString("TextItemWordWrapName");
        public static string TextItemWordWrapDesc => GetString("TextItemWordWrapDesc");
        public static string CharacterMaxWidthName => GetString("CharacterMaxWidthName");
        public static string CharacterMaxWidthDesc => GetString("CharacterMaxWidthDesc");
        public static string CharacterWordWrapName => GetString("CharacterWordWrapName");
        public static string CharacterWordWrapDesc => GetString("CharacterWordWrapDesc");
        public static string VoiceItemMaxWidthName => GetString("VoiceItemMaxWidthName");
        public static string VoiceItemMaxWidthDesc => GetString("VoiceItemMaxWidthDesc");
        public static string VoiceItemWordWrapName => GetString("VoiceItemWordWrapName");
        public static string VoiceItemWordWrapDesc => GetString("VoiceItemWordWrapDesc");
        /// <summary>
        /// The three word-wrap choices (NoWrap, WholeWord and Character) each have a Name/Desc
        /// pair. They are separate from the per-item WordWrap setting labels above.
        /// </summary>
        public static string WordWrapNoWrapName => GetString("WordWrapNoWrapName");
        public static string WordWrapNoWrapDesc => GetString("WordWrapNoWrapDesc");
        public static string WordWrapWholeWordName => GetString("WordWrapWholeWordName");
        public static string WordWrapWholeWordDesc => GetString("WordWrapWholeWordDesc");
        public static string WordWrapCharacterName => GetString("WordWrapCharacterName");
        public static string WordWrapCharacterDesc => GetString("WordWrapCharacterDesc");
    }
}
