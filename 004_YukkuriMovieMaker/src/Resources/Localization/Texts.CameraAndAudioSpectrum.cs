/*
 * Exposes a batch of localized texts as static read-only string properties on the partial Texts
 * class, which also implements ILocalizePlugin. Each property is an expression-bodied getter that
 * passes a string literal to GetString and returns that call's result unchanged. The literal is
 * the property's own name, so the key and the member name match one for one. Nothing is cached
 * here, and the getters share no state: every read of any property makes a fresh GetString call
 * with its key, and no property depends on another or on the order in which they are read.
 */
#region
using System.Resources;
using System.Runtime.CompilerServices;
using YukkuriMovieMaker.Generator;
using YukkuriMovieMaker.Plugin;
#endregion
namespace YukkuriMovieMaker.Resources.Localization;

public partial class Texts : ILocalizePlugin
{
    /// <summary>
    /// Every member below follows the same pattern: the property name and its key are written
    /// twice, once as an identifier and once as a literal, and only the literal decides which entry
    /// is looked up. Because the key is a plain string, not nameof, renaming the property changes
    /// what callers write but not which key is requested. A typo in the literal is never caught at
    /// compile time. Keep the two spellings in step when adding or editing an entry.
    /// </summary>
    public static string VOICEPEAKEmotionSasayakiName => GetString("VOICEPEAKEmotionSasayakiName");
    /// <summary>
    /// Most settings in this file come as a pair of keys, one ending in Name and one in Desc. When
    /// adding a setting that follows that shape, add both properties, each with its own matching
    /// literal key, so that every Name property has a Desc partner beside it.
    /// </summary>
    public static string VOICEPEAKEmotionSasayakiDesc => GetString("VOICEPEAKEmotionSasayakiDesc");
    public static string VOICEPEAKEmotionGenkiName => GetString("VOICEPEAKEmotionGenkiName");
    public static string VOICEPEAKEmotionGenkiDesc => GetString("VOICEPEAKEmotionGenkiDesc");
    /// <summary>
    /// These two keys have a Name property only, with no Desc partner, unlike the pairs just above.
    /// Not every Name key here needs a Desc key; check the neighbouring entries before assuming a
    /// pair.
    /// </summary>
    public static string VOICEPEAKHarunoSoraName => GetString("VOICEPEAKHarunoSoraName");
    public static string VOICEPEAKPoronchanName => GetString("VOICEPEAKPoronchanName");
    /// <summary>
    /// A lone key placed between unrelated groups. The placement of a property in this file has no
    /// effect on lookup, because each getter is independent and resolves only its own literal key.
    /// </summary>
    public static string FeedbackWindowSuggestionsExpanderHeader => GetString("FeedbackWindowSuggestionsExpanderHeader");
    /// <summary>
    /// Three keys share one prefix and all end in MenuHeader. The first names both parts,
    /// intonation and length, in one key, while the next two name each part on its own, so all
    /// three exist as separate strings.
    /// </summary>
    public static string VOICEVOXAudioQueryEditorResetIntonationAndLengthMenuHeader => GetString("VOICEVOXAudioQueryEditorResetIntonationAndLengthMenuHeader");
    public static string VOICEVOXAudioQueryEditorResetIntonationMenuHeader => GetString("VOICEVOXAudioQueryEditorResetIntonationMenuHeader");
    public static string VOICEVOXAudioQueryEditorResetLengthMenuHeader => GetString("VOICEVOXAudioQueryEditorResetLengthMenuHeader");
    /// <summary>
    /// Starts a long run of keys that share one editor prefix. The suffix of each key tells its
    /// role: ButtonToolTip, MenuHeader, Header or ButtonContent. A new key for this editor should
    /// keep the prefix and pick the matching suffix.
    /// </summary>
    public static string AquesTalkVoicePronounceEditorAddSeparatorButtonToolTip => GetString("AquesTalkVoicePronounceEditorAddSeparatorButtonToolTip");
    public static string AquesTalkVoicePronounceEditorChangeMoraButtonToolTip => GetString("AquesTalkVoicePronounceEditorChangeMoraButtonToolTip");
    public static string AquesTalkVoicePronounceEditorAutomaticMoraMenuHeader => GetString("AquesTalkVoicePronounceEditorAutomaticMoraMenuHeader");
    public static string AquesTalkVoicePronounceEditorVoicedMoraHeader => GetString("AquesTalkVoicePronounceEditorVoicedMoraHeader");
    public static string AquesTalkVoicePronounceEditorVoicelessMoraHeader => GetString("AquesTalkVoicePronounceEditorVoicelessMoraHeader");
    public static string AquesTalkVoicePronounceEditorNasalMoraHeader => GetString("AquesTalkVoicePronounceEditorNasalMoraHeader");
    public static string AquesTalkVoicePronounceEditorChangeMoraHeader => GetString("AquesTalkVoicePronounceEditorChangeMoraHeader");
    public static string AquesTalkVoicePronounceEditorOpenButtonContent => GetString("AquesTalkVoicePronounceEditorOpenButtonContent");
    /// <summary>
    /// The eight keys from here on, all ending in SeparatorMenuHeader, differ only in the word
    /// before that suffix: None, Plus, Slash, SemiColon, Comma, Toten, Kuten and Question. Each is
    /// a separate key with its own property.
    /// </summary>
    public static string AquesTalkVoicePronounceEditorNoneSeparatorMenuHeader => GetString("AquesTalkVoicePronounceEditorNoneSeparatorMenuHeader");
    public static string AquesTalkVoicePronounceEditorPlusSeparatorMenuHeader => GetString("AquesTalkVoicePronounceEditorPlusSeparatorMenuHeader");
    public static string AquesTalkVoicePronounceEditorSlashSeparatorMenuHeader => GetString("AquesTalkVoicePronounceEditorSlashSeparatorMenuHeader");
    public static string AquesTalkVoicePronounceEditorSemiColonSeparatorMenuHeader => GetString("AquesTalkVoicePronounceEditorSemiColonSeparatorMenuHeader");
    public static string AquesTalkVoicePronounceEditorCommaSeparatorMenuHeader => GetString("AquesTalkVoicePronounceEditorCommaSeparatorMenuHeader");
    public static string AquesTalkVoicePronounceEditorTotenSeparatorMenuHeader => GetString("AquesTalkVoicePronounceEditorTotenSeparatorMenuHeader");
    public static string AquesTalkVoicePronounceEditorKutenSeparatorMenuHeader => GetString("AquesTalkVoicePronounceEditorKutenSeparatorMenuHeader");
    public static string AquesTalkVoicePronounceEditorQuestionSeparatorMenuHeader => GetString("AquesTalkVoicePronounceEditorQuestionSeparatorMenuHeader");
    /// <summary>
    /// Play and Stop tooltip keys form a pair, as do the SetAccent and RemoveAccent keys after
    /// them.
    /// </summary>
    public static string AquesTalkVoicePronounceEditorPlayButtonToolTip => GetString("AquesTalkVoicePronounceEditorPlayButtonToolTip");
    public static string AquesTalkVoicePronounceEditorStopButtonToolTip => GetString("AquesTalkVoicePronounceEditorStopButtonToolTip");
    public static string AquesTalkVoicePronounceEditorSetAccentToolTip => GetString("AquesTalkVoicePronounceEditorSetAccentToolTip");
    public static string AquesTalkVoicePronounceEditorRemoveAccentToolTip => GetString("AquesTalkVoicePronounceEditorRemoveAccentToolTip");
    /// <summary>
    /// The Monotonize entry has two keys for one menu item, a MenuHeader and a MenuToolTip, rather
    /// than the Name and Desc pair used for settings elsewhere.
    /// </summary>
    public static string AquesTalkVoicePronounceEditorMonotonizeMenuHeader => GetString("AquesTalkVoicePronounceEditorMonotonizeMenuHeader");
    public static string AquesTalkVoicePronounceEditorMonotonizeMenuToolTip => GetString("AquesTalkVoicePronounceEditorMonotonizeMenuToolTip");
    /// <summary>
    /// A message key rather than a label. The property takes no arguments and returns the looked-up
    /// text as it is, so if the message needs values inserted, that has to happen at the caller.
    /// </summary>
    public static string AIVOICEControllerInitializeFailedMessage => GetString("AIVOICEControllerInitializeFailedMessage");
    /// <summary>
    /// The SVG shape keys begin here: one ShapeType key, then Name and Desc pairs for a file path
    /// and a zoom parameter.
    /// </summary>
    public static string ShapeTypeSVGName => GetString("ShapeTypeSVGName");
    public static string SVGShapeParameterFilePathName => GetString("SVGShapeParameterFilePathName");
    public static string SVGShapeParameterFilePathDesc => GetString("SVGShapeParameterFilePathDesc");
    public static string SVGShapeParameterZoomName => GetString("SVGShapeParameterZoomName");
    public static string SVGShapeParameterZoomDesc => GetString("SVGShapeParameterZoomDesc");
    /// <summary>
    /// The audio spectrum shape keys open with a single PluginName key and no Desc, followed by
    /// Name and Desc pairs for five parameters: file path, frequency resolution, volume, content
    /// offset and spectrum type.
    /// </summary>
    public static string AudioSpectrumShapePluginName => GetString("AudioSpectrumShapePluginName");
    public static string AudioSpectrumShapeParameterFilePathName => GetString("AudioSpectrumShapeParameterFilePathName");
    public static string AudioSpectrumShapeParameterFilePathDesc => GetString("AudioSpectrumShapeParameterFilePathDesc");
    public static string AudioSpectrumShapeParameterFrequencyResolutionName => GetString("AudioSpectrumShapeParameterFrequencyResolutionName");
    public static string AudioSpectrumShapeParameterFrequencyResolutionDesc => GetString("AudioSpectrumShapeParameterFrequencyResolutionDesc");
    public static string AudioSpectrumShapeParameterVolumeName => GetString("AudioSpectrumShapeParameterVolumeName");
    public static string AudioSpectrumShapeParameterVolumeDesc => GetString("AudioSpectrumShapeParameterVolumeDesc");
    public static string AudioSpectrumShapeParameterContentOffsetName => GetString("AudioSpectrumShapeParameterContentOffsetName");
    public static string AudioSpectrumShapeParameterContentOffsetDesc => GetString("AudioSpectrumShapeParameterContentOffsetDesc");
    public static string AudioSpectrumShapeParameterSpectrumTypeName => GetString("AudioSpectrumShapeParameterSpectrumTypeName");
    public static string AudioSpectrumShapeParameterSpectrumTypeDesc => GetString("AudioSpectrumShapeParameterSpectrumTypeDesc");
    /// <summary>
    /// The bar variant repeats the opening pattern: a PluginName key, then Name and Desc pairs for
    /// its own two parameters, thickness and bar spacing.
    /// </summary>
    public static string BarAudioSpectrumPluginName => GetString("BarAudioSpectrumPluginName");
    public static string BarAudioSpectrumParameterThicknessName => GetString("BarAudioSpectrumParameterThicknessName");
    public static string BarAudioSpectrumParameterThicknessDesc => GetString("BarAudioSpectrumParameterThicknessDesc");
    public static string BarAudioSpectrumParameterBarSpacingName => GetString("BarAudioSpectrumParameterBarSpacingName");
    public static string BarAudioSpectrumParameterBarSpacingDesc => GetString("BarAudioSpectrumParameterBarSpacingDesc");
    /// <summary>
    /// These keys label choices rather than parameters. The Linear and Circular layout options each
    /// get a Name and a Desc key.
    /// </summary>
    public static string AudioSpectrumLayoutLinearName => GetString("AudioSpectrumLayoutLinearName");
    public static string AudioSpectrumLayoutLinearDesc => GetString("AudioSpectrumLayoutLinearDesc");
    public static string AudioSpectrumLayoutCircularName => GetString("AudioSpectrumLayoutCircularName");
    public static string AudioSpectrumLayoutCircularDesc => GetString("AudioSpectrumLayoutCircularDesc");
    /// <summary>
    /// The bar direction choices come next: three options, Upward, Downward and Both, each with a
    /// Name and a Desc key.
    /// </summary>
    public static string AudioSpectrumBarDirectionUpwardName => GetString("AudioSpectrumBarDirectionUpwardName");
    public static string AudioSpectrumBarDirectionUpwardDesc => GetString("AudioSpectrumBarDirectionUpwardDesc");
    public static string AudioSpectrumBarDirectionDownwardName => GetString("AudioSpectrumBarDirectionDownwardName");
    public static string AudioSpectrumBarDirectionDownwardDesc => GetString("AudioSpectrumBarDirectionDownwardDesc");
    public static string AudioSpectrumBarDirectionBothName => GetString("AudioSpectrumBarDirectionBothName");
    public static string AudioSpectrumBarDirectionBothDesc => GetString("AudioSpectrumBarDirectionBothDesc");
    /// <summary>
    /// The keys for parameters shared under the LayoutAudioSpectrum prefix: layout, direction,
    /// width, height and colour, each a Name and Desc pair.
    /// </summary>
    public static string LayoutAudioSpectrumParameterLayoutName => GetString("LayoutAudioSpectrumParameterLayoutName");
    public static string LayoutAudioSpectrumParameterLayoutDesc => GetString("LayoutAudioSpectrumParameterLayoutDesc");
    public static string LayoutAudioSpectrumParameterDirectionName => GetString("LayoutAudioSpectrumParameterDirectionName");
    public static string LayoutAudioSpectrumParameterDirectionDesc => GetString("LayoutAudioSpectrumParameterDirectionDesc");
    public static string LayoutAudioSpectrumParameterWidthName => GetString("LayoutAudioSpectrumParameterWidthName");
    public static string LayoutAudioSpectrumParameterWidthDesc => GetString("LayoutAudioSpectrumParameterWidthDesc");
    public static string LayoutAudioSpectrumParameterHeightName => GetString("LayoutAudioSpectrumParameterHeightName");
    public static string LayoutAudioSpectrumParameterHeightDesc => GetString("LayoutAudioSpectrumParameterHeightDesc");
    public static string LayoutAudioSpectrumParameterColorName => GetString("LayoutAudioSpectrumParameterColorName");
    public static string LayoutAudioSpectrumParameterColorDesc => GetString("LayoutAudioSpectrumParameterColorDesc");
    /// <summary>
    /// The Bezier variant has only a PluginName key here, with no parameter keys of its own in this
    /// file.
    /// </summary>
    public static string BezierAudioSpectrumPluginName => GetString("BezierAudioSpectrumPluginName");
    /// <summary>
    /// The blocks variant adds a PluginName key and Name and Desc pairs for block width, block
    /// height and block count.
    /// </summary>
    public static string BlocksAudioSpectrumPluginName => GetString("BlocksAudioSpectrumPluginName");
    public static string BlocksAudioSpectrumParameterBlockWidthName => GetString("BlocksAudioSpectrumParameterBlockWidthName");
    public static string BlocksAudioSpectrumParameterBlockWidthDesc => GetString("BlocksAudioSpectrumParameterBlockWidthDesc");
    public static string BlocksAudioSpectrumParameterBlockHeightName => GetString("BlocksAudioSpectrumParameterBlockHeightName");
    public static string BlocksAudioSpectrumParameterBlockHeightDesc => GetString("BlocksAudioSpectrumParameterBlockHeightDesc");
    public static string BlocksAudioSpectrumParameterBlocksName => GetString("BlocksAudioSpectrumParameterBlocksName");
    public static string BlocksAudioSpectrumParameterBlocksDesc => GetString("BlocksAudioSpectrumParameterBlocksDesc");
    /// <summary>
    /// The Fan and Wedge keys mirror each other. Both carry an IsShowCutLine Name and Desc pair,
    /// with only the prefix changed.
    /// </summary>
    public static string FanShapeParameterIsShowCutLineName => GetString("FanShapeParameterIsShowCutLineName");
    public static string FanShapeParameterIsShowCutLineDesc => GetString("FanShapeParameterIsShowCutLineDesc");
    public static string WedgeShapeParameterIsShowCutLineName => GetString("WedgeShapeParameterIsShowCutLineName");
    public static string WedgeShapeParameterIsShowCutLineDesc => GetString("WedgeShapeParameterIsShowCutLineDesc");
    /// <summary>
    /// The star shape keys: an inflation ratio pair, a pair for the corner round target, and, after
    /// the Common pair, one Name and Desc pair for each target option.
    /// </summary>
    public static string StarShapeParameterInflationRatioName => GetString("StarShapeParameterInflationRatioName");
    public static string StarShapeParameterInflationRatioDesc => GetString("StarShapeParameterInflationRatioDesc");
    /// <summary>
    /// This pair uses the Common prefix instead of a shape name, so one key serves every shape that
    /// reads it rather than one shape per key.
    /// </summary>
    public static string CommonShapeParameterBaseStrokeRoundName => GetString("CommonShapeParameterBaseStrokeRoundName");
    public static string CommonShapeParameterBaseStrokeRoundDesc => GetString("CommonShapeParameterBaseStrokeRoundDesc");
    public static string StarShapeParameterCornerRoundTargetName => GetString("StarShapeParameterCornerRoundTargetName");
    public static string StarShapeParameterCornerRoundTargetDesc => GetString("StarShapeParameterCornerRoundTargetDesc");
    /// <summary>
    /// Three option keys for the corner round target, Both, Outer and Inner, each with a Name and a
    /// Desc.
    /// </summary>
    public static string StarCornerRoundTargetBothName => GetString("StarCornerRoundTargetBothName");
    public static string StarCornerRoundTargetBothDesc => GetString("StarCornerRoundTargetBothDesc");
    public static string StarCornerRoundTargetOuterName => GetString("StarCornerRoundTargetOuterName");
    public static string StarCornerRoundTargetOuterDesc => GetString("StarCornerRoundTargetOuterDesc");
    public static string StarCornerRoundTargetInnerName => GetString("StarCornerRoundTargetInnerName");
    public static string StarCornerRoundTargetInnerDesc => GetString("StarCornerRoundTargetInnerDesc");
    /// <summary>
    /// The XYToPolar transform has an effect Name key without a Desc, then pairs for X range, sync
    /// rotation and clockwise. Its Z range pair sits further down, apart from this group.
    /// </summary>
    public static string XYToPolarTransformEffectName => GetString("XYToPolarTransformEffectName");
    public static string XYToPolarTransformEffectXRangeName => GetString("XYToPolarTransformEffectXRangeName");
    public static string XYToPolarTransformEffectXRangeDesc => GetString("XYToPolarTransformEffectXRangeDesc");
    public static string XYToPolarTransformEffectSyncRotationName => GetString("XYToPolarTransformEffectSyncRotationName");
    public static string XYToPolarTransformEffectSyncRotationDesc => GetString("XYToPolarTransformEffectSyncRotationDesc");
    public static string XYToPolarTransformEffectClockwiseName => GetString("XYToPolarTransformEffectClockwiseName");
    public static string XYToPolarTransformEffectClockwiseDesc => GetString("XYToPolarTransformEffectClockwiseDesc");
    /// <summary>
    /// The polar draw position keys: an effect Name, then Angle, Radius and SyncRotation pairs. A
    /// second angle pair, Angle2, appears later in the file.
    /// </summary>
    public static string PolarDrawPositionEffectName => GetString("PolarDrawPositionEffectName");
    public static string PolarDrawPositionEffectAngleName => GetString("PolarDrawPositionEffectAngleName");
    public static string PolarDrawPositionEffectAngleDesc => GetString("PolarDrawPositionEffectAngleDesc");
    public static string PolarDrawPositionEffectRadiusName => GetString("PolarDrawPositionEffectRadiusName");
    public static string PolarDrawPositionEffectRadiusDesc => GetString("PolarDrawPositionEffectRadiusDesc");
    public static string PolarDrawPositionEffectSyncRotationName => GetString("PolarDrawPositionEffectSyncRotationName");
    public static string PolarDrawPositionEffectSyncRotationDesc => GetString("PolarDrawPositionEffectSyncRotationDesc");
    /// <summary>
    /// Name-only keys with no Desc partner, like the two Name-only entries near the top.
    /// </summary>
    public static string VOICEPEAKKyomachiSeikaName => GetString("VOICEPEAKKyomachiSeikaName");
    public static string VOICEPEAKTohokuItakoName => GetString("VOICEPEAKTohokuItakoName");
    public static string VOICEPEAKEmotionHonwakaName => GetString("VOICEPEAKEmotionHonwakaName");
    public static string VOICEPEAKEmotionTooimeName => GetString("VOICEPEAKEmotionTooimeName");
    public static string VOICEPEAKEmotionSweetName => GetString("VOICEPEAKEmotionSweetName");
    public static string VOICEPEAKEmotionAdultName => GetString("VOICEPEAKEmotionAdultName");
    public static string VOICEPEAKEmotionMurmurName => GetString("VOICEPEAKEmotionMurmurName");
    public static string VOICEPEAKEmotionPowerfulName => GetString("VOICEPEAKEmotionPowerfulName");
    public static string VOICEPEAKEmotionPeevedName => GetString("VOICEPEAKEmotionPeevedName");
    /// <summary>
    /// These four keys have no Name or Desc suffix. Each key is just the bare property name.
    /// </summary>
    public static string KuritaMaron => GetString("KuritaMaron");
    public static string Aierutan => GetString("Aierutan");
    public static string ManbetsuHanamaru => GetString("ManbetsuHanamaru");
    public static string KotoyomiNia => GetString("KotoyomiNia");
    /// <summary>
    /// Two command type entries, DisableOtherLayers and EnableAllLayers, each with a Name and a
    /// Desc key.
    /// </summary>
    public static string CommandTypeDisableOtherLayersName => GetString("CommandTypeDisableOtherLayersName");
    public static string CommandTypeDisableOtherLayersDesc => GetString("CommandTypeDisableOtherLayersDesc");
    public static string CommandTypeEnableAllLayersName => GetString("CommandTypeEnableAllLayersName");
    public static string CommandTypeEnableAllLayersDesc => GetString("CommandTypeEnableAllLayersDesc");
    /// <summary>
    /// Z Name and Desc pairs for five owners in turn: VisualItem, VoiceItemJimaku, Character,
    /// CharacterTachie and DrawPositionEffect.
    /// </summary>
    public static string VisualItemZName => GetString("VisualItemZName");
    public static string VisualItemZDesc => GetString("VisualItemZDesc");
    public static string VoiceItemJimakuZName => GetString("VoiceItemJimakuZName");
    public static string VoiceItemJimakuZDesc => GetString("VoiceItemJimakuZDesc");
    public static string CharacterZName => GetString("CharacterZName");
    public static string CharacterZDesc => GetString("CharacterZDesc");
    public static string CharacterTachieZName => GetString("CharacterTachieZName");
    public static string CharacterTachieZDesc => GetString("CharacterTachieZDesc");
    public static string DrawPositionEffectZName => GetString("DrawPositionEffectZName");
    public static string DrawPositionEffectZDesc => GetString("DrawPositionEffectZDesc");
    /// <summary>
    /// The camera position effect opens with an effect Name and a GroupName key, then six Name and
    /// Desc pairs: X, Y, Z, RotationX, RotationY and RotationZ.
    /// </summary>
    public static string CameraPositionEffectName => GetString("CameraPositionEffectName");
    public static string CameraPositionEffectGroupName => GetString("CameraPositionEffectGroupName");
    public static string CameraPositionEffectXName => GetString("CameraPositionEffectXName");
    public static string CameraPositionEffectXDesc => GetString("CameraPositionEffectXDesc");
    public static string CameraPositionEffectYName => GetString("CameraPositionEffectYName");
    public static string CameraPositionEffectYDesc => GetString("CameraPositionEffectYDesc");
    public static string CameraPositionEffectZName => GetString("CameraPositionEffectZName");
    public static string CameraPositionEffectZDesc => GetString("CameraPositionEffectZDesc");
    public static string CameraPositionEffectRotationXName => GetString("CameraPositionEffectRotationXName");
    public static string CameraPositionEffectRotationXDesc => GetString("CameraPositionEffectRotationXDesc");
    public static string CameraPositionEffectRotationYName => GetString("CameraPositionEffectRotationYName");
    public static string CameraPositionEffectRotationYDesc => GetString("CameraPositionEffectRotationYDesc");
    public static string CameraPositionEffectRotationZName => GetString("CameraPositionEffectRotationZName");
    public static string CameraPositionEffectRotationZDesc => GetString("CameraPositionEffectRotationZDesc");
    /// <summary>
    /// The wraparound effect follows the camera position layout, with the same Name and GroupName
    /// keys and the six axis and rotation pairs, and adds a Radius pair between them.
    /// </summary>
    public static string CameraWraparoundEffectName => GetString("CameraWraparoundEffectName");
    public static string CameraWraparoundEffectGroupName => GetString("CameraWraparoundEffectGroupName");
    public static string CameraWraparoundEffectXName => GetString("CameraWraparoundEffectXName");
    public static string CameraWraparoundEffectXDesc => GetString("CameraWraparoundEffectXDesc");
    public static string CameraWraparoundEffectYName => GetString("CameraWraparoundEffectYName");
    public static string CameraWraparoundEffectYDesc => GetString("CameraWraparoundEffectYDesc");
    public static string CameraWraparoundEffectZName => GetString("CameraWraparoundEffectZName");
    public static string CameraWraparoundEffectZDesc => GetString("CameraWraparoundEffectZDesc");
    public static string CameraWraparoundEffectRadiusName => GetString("CameraWraparoundEffectRadiusName");
    public static string CameraWraparoundEffectRadiusDesc => GetString("CameraWraparoundEffectRadiusDesc");
    public static string CameraWraparoundEffectRotationXName => GetString("CameraWraparoundEffectRotationXName");
    public static string CameraWraparoundEffectRotationXDesc => GetString("CameraWraparoundEffectRotationXDesc");
    public static string CameraWraparoundEffectRotationYName => GetString("CameraWraparoundEffectRotationYName");
    public static string CameraWraparoundEffectRotationYDesc => GetString("CameraWraparoundEffectRotationYDesc");
    public static string CameraWraparoundEffectRotationZName => GetString("CameraWraparoundEffectRotationZName");
    public static string CameraWraparoundEffectRotationZDesc => GetString("CameraWraparoundEffectRotationZDesc");
    /// <summary>
    /// Horizontal and Vertical are bare keys without a Name or Desc suffix, closing the wraparound
    /// group.
    /// </summary>
    public static string CameraWraparoundEffectHorizontal => GetString("CameraWraparoundEffectHorizontal");
    public static string CameraWraparoundEffectVertical => GetString("CameraWraparoundEffectVertical");
    /// <summary>
    /// Z pairs for random and repeat move effects. The in-out move effect uses a numbered key,
    /// Value3, in place of Z.
    /// </summary>
    public static string RandomMoveEffectZName => GetString("RandomMoveEffectZName");
    public static string RandomMoveEffectZDesc => GetString("RandomMoveEffectZDesc");
    public static string InOutMoveEffectValue3Name => GetString("InOutMoveEffectValue3Name");
    public static string InOutMoveEffectValue3Desc => GetString("InOutMoveEffectValue3Desc");
    public static string RepeatMoveEffectZName => GetString("RepeatMoveEffectZName");
    public static string RepeatMoveEffectZDesc => GetString("RepeatMoveEffectZDesc");
    /// <summary>
    /// Angle2 belongs with the polar draw position keys above and ZRange with the XYToPolar keys.
    /// Being listed here instead changes nothing, since lookup depends only on the literal key.
    /// </summary>
    public static string PolarDrawPositionEffectAngle2Name => GetString("PolarDrawPositionEffectAngle2Name");
    public static string PolarDrawPositionEffectAngle2Desc => GetString("PolarDrawPositionEffectAngle2Desc");
    public static string XYToPolarTransformEffectZRangeName => GetString("XYToPolarTransformEffectZRangeName");
    public static string XYToPolarTransformEffectZRangeDesc => GetString("XYToPolarTransformEffectZRangeDesc");
    /// <summary>
    /// IsZOrderEnabled Name and Desc pairs for five owners. GroupItem appears here even though it
    /// has no Z pair in the earlier Z group.
    /// </summary>
    public static string VisualItemIsZOrderEnabledName => GetString("VisualItemIsZOrderEnabledName");
    public static string VisualItemIsZOrderEnabledDesc => GetString("VisualItemIsZOrderEnabledDesc");
    public static string VoiceItemJimakuIsZOrderEnabledName => GetString("VoiceItemJimakuIsZOrderEnabledName");
    public static string VoiceItemJimakuIsZOrderEnabledDesc => GetString("VoiceItemJimakuIsZOrderEnabledDesc");
    public static string CharacterIsZOrderEnabledName => GetString("CharacterIsZOrderEnabledName");
    public static string CharacterIsZOrderEnabledDesc => GetString("CharacterIsZOrderEnabledDesc");
    public static string CharacterTachieIsZOrderEnabledName => GetString("CharacterTachieIsZOrderEnabledName");
    public static string CharacterTachieIsZOrderEnabledDesc => GetString("CharacterTachieIsZOrderEnabledDesc");
    public static string GroupItemIsZOrderEnabledName => GetString("GroupItemIsZOrderEnabledName");
    public static string GroupItemIsZOrderEnabledDesc => GetString("GroupItemIsZOrderEnabledDesc");
    /// <summary>
    /// The camera look-at effect: effect Name and GroupName keys, X, Y, Z position pairs, LookAtX,
    /// LookAtY, LookAtZ target pairs and a RotationZ pair.
    /// </summary>
    public static string CameraLookAtEffectName => GetString("CameraLookAtEffectName");
    public static string CameraLookAtEffectGroupName => GetString("CameraLookAtEffectGroupName");
    public static string CameraLookAtEffectXName => GetString("CameraLookAtEffectXName");
    public static string CameraLookAtEffectXDesc => GetString("CameraLookAtEffectXDesc");
    public static string CameraLookAtEffectYName => GetString("CameraLookAtEffectYName");
    public static string CameraLookAtEffectYDesc => GetString("CameraLookAtEffectYDesc");
    public static string CameraLookAtEffectZName => GetString("CameraLookAtEffectZName");
    public static string CameraLookAtEffectZDesc => GetString("CameraLookAtEffectZDesc");
    public static string CameraLookAtEffectLookAtXName => GetString("CameraLookAtEffectLookAtXName");
    public static string CameraLookAtEffectLookAtXDesc => GetString("CameraLookAtEffectLookAtXDesc");
    public static string CameraLookAtEffectLookAtYName => GetString("CameraLookAtEffectLookAtYName");
    public static string CameraLookAtEffectLookAtYDesc => GetString("CameraLookAtEffectLookAtYDesc");
    public static string CameraLookAtEffectLookAtZName => GetString("CameraLookAtEffectLookAtZName");
    public static string CameraLookAtEffectLookAtZDesc => GetString("CameraLookAtEffectLookAtZDesc");
    public static string CameraLookAtEffectRotationZName => GetString("CameraLookAtEffectRotationZName");
    public static string CameraLookAtEffectRotationZDesc => GetString("CameraLookAtEffectRotationZDesc");
    /// <summary>
    /// A bare key with no suffix, like the Horizontal and Vertical keys of the wraparound group.
    /// </summary>
    public static string CameraLookAtEffectLookAt => GetString("CameraLookAtEffectLookAt");
    /// <summary>
    /// The circular duplicator keys: effect Name and GroupName, then Count, Radius,
    /// CircumferenceRate, IsSyncedAngle and Angle pairs.
    /// </summary>
    public static string CircularDuplicatorEffectName => GetString("CircularDuplicatorEffectName");
    public static string CircularDuplicatorEffectGroupName => GetString("CircularDuplicatorEffectGroupName");
    public static string CircularDuplicatorEffectCountName => GetString("CircularDuplicatorEffectCountName");
    public static string CircularDuplicatorEffectCountDesc => GetString("CircularDuplicatorEffectCountDesc");
    public static string CircularDuplicatorEffectRadiusName => GetString("CircularDuplicatorEffectRadiusName");
    public static string CircularDuplicatorEffectRadiusDesc => GetString("CircularDuplicatorEffectRadiusDesc");
    public static string CircularDuplicatorEffectCircumferenceRateName => GetString("CircularDuplicatorEffectCircumferenceRateName");
    public static string CircularDuplicatorEffectCircumferenceRateDesc => GetString("CircularDuplicatorEffectCircumferenceRateDesc");
    public static string CircularDuplicatorEffectIsSyncedAngleName => GetString("CircularDuplicatorEffectIsSyncedAngleName");
    public static string CircularDuplicatorEffectIsSyncedAngleDesc => GetString("CircularDuplicatorEffectIsSyncedAngleDesc");
    public static string CircularDuplicatorEffectAngleName => GetString("CircularDuplicatorEffectAngleName");
    /// <summary>
    /// The last entry in this group. New keys can go anywhere in the class body, since no code here
    /// depends on the order of the members.
    /// </summary>
    public static string CircularDuplicatorEffectAngleDesc => GetString("CircularDuplicatorEffectAngleDesc");
}
