/*
 * Exposes a fixed set of localized strings as read-only static properties of Texts, each
 * implemented by passing a string key to GetString and returning whatever that call yields. In
 * every property here the key literal is exactly the property's own name, so the name also serves
 * as the resource identifier. None of these getters stores its result: each read performs a fresh
 * GetString call, so two reads of the same property make two lookups. Most entries come in Name
 * and Desc pairs for one setting or choice, with standalone entries for plugin names, group
 * headings, units, tooltips and a few settings-view labels.
 */
namespace YukkuriMovieMaker.Resources.Localization
{
    /// <summary>
    /// Localization Resource
    /// </summary>
    /// <remarks>
    /// <b>日本語：</b>
    /// <para>ローカライズ用のリソース</para>
    /// </remarks>
    public partial class Texts
    {
        //<auto-gen>

        public static partial string CenterPointVerticalCustomName => GetString("CenterPointVerticalCustomName");
        /// <summary>
        /// This is the Desc partner of CenterPointVerticalCustomName. The two keys of a pair differ
        /// only in their final Name or Desc segment, so a caller that shows a label and its
        /// description performs two separate lookups, one per key.
        /// </summary>
        public static partial string CenterPointVerticalCustomDesc => GetString("CenterPointVerticalCustomDesc");
        /// <summary>
        /// The vertical center-point entries cover five choices, Custom, Origin, Top, Center and
        /// Bottom, each with a Name and a Desc, for ten properties in all. Adding a sixth choice
        /// means adding both halves, each with a key that matches its property name.
        /// </summary>
        public static partial string CenterPointVerticalOriginName => GetString("CenterPointVerticalOriginName");
        public static partial string CenterPointVerticalOriginDesc => GetString("CenterPointVerticalOriginDesc");
        /// <summary>
        /// The key is a plain string literal, so the compiler never checks it against the property
        /// name. Renaming CenterPointVerticalTopName while leaving the literal unchanged would keep
        /// the getter asking GetString for the old key, and the new name would then point at the
        /// old entry.
        /// </summary>
        public static partial string CenterPointVerticalTopName => GetString("CenterPointVerticalTopName");
        public static partial string CenterPointVerticalTopDesc => GetString("CenterPointVerticalTopDesc");
        /// <summary>
        /// Each getter is expression-bodied with no backing field, so reading
        /// CenterPointVerticalCenterName twice calls GetString twice with the same key. If
        /// GetString returns something different between those reads, the second read shows the new
        /// value and the first is not updated.
        /// </summary>
        public static partial string CenterPointVerticalCenterName => GetString("CenterPointVerticalCenterName");
        public static partial string CenterPointVerticalCenterDesc => GetString("CenterPointVerticalCenterDesc");
        public static partial string CenterPointVerticalBottomName => GetString("CenterPointVerticalBottomName");
        public static partial string CenterPointVerticalBottomDesc => GetString("CenterPointVerticalBottomDesc");
        /// <summary>
        /// The horizontal entries mirror the vertical ones, with Left and Right in place of Top and
        /// Bottom: again five choices, Custom, Origin, Left, Center and Right, each with a Name and
        /// a Desc.
        /// </summary>
        public static partial string CenterPointHorizontalCustomName => GetString("CenterPointHorizontalCustomName");
        public static partial string CenterPointHorizontalCustomDesc => GetString("CenterPointHorizontalCustomDesc");
        public static partial string CenterPointHorizontalOriginName => GetString("CenterPointHorizontalOriginName");
        public static partial string CenterPointHorizontalOriginDesc => GetString("CenterPointHorizontalOriginDesc");
        public static partial string CenterPointHorizontalLeftName => GetString("CenterPointHorizontalLeftName");
        public static partial string CenterPointHorizontalLeftDesc => GetString("CenterPointHorizontalLeftDesc");
        public static partial string CenterPointHorizontalCenterName => GetString("CenterPointHorizontalCenterName");
        public static partial string CenterPointHorizontalCenterDesc => GetString("CenterPointHorizontalCenterDesc");
        public static partial string CenterPointHorizontalRightName => GetString("CenterPointHorizontalRightName");
        public static partial string CenterPointHorizontalRightDesc => GetString("CenterPointHorizontalRightDesc");
        /// <summary>
        /// These two pairs carry an Effect segment and are separate keys from the
        /// CenterPointHorizontal and CenterPointVertical entries above. Keys match on their full
        /// text, so CenterPointEffectHorizontalName and CenterPointHorizontalCenterName resolve on
        /// their own even though their wording overlaps.
        /// </summary>
        public static partial string CenterPointEffectHorizontalName => GetString("CenterPointEffectHorizontalName");
        public static partial string CenterPointEffectHorizontalDesc => GetString("CenterPointEffectHorizontalDesc");
        public static partial string CenterPointEffectVerticalName => GetString("CenterPointEffectVerticalName");
        public static partial string CenterPointEffectVerticalDesc => GetString("CenterPointEffectVerticalDesc");
        /// <summary>
        /// H264ProfileDefault has a single Name and Desc pair. The digits are part of the key just
        /// as the letters are, so GetString receives "H264ProfileDefaultName" character for
        /// character.
        /// </summary>
        public static partial string H264ProfileDefaultName => GetString("H264ProfileDefaultName");
        public static partial string H264ProfileDefaultDesc => GetString("H264ProfileDefaultDesc");
        /// <summary>
        /// DrawLazyEffectEffectName and DrawLazyEffectEffectGroupName have no Desc partner. The
        /// doubled EffectEffect segment is written identically in property and key, so the lookup
        /// uses that exact spelling, and shortening it on one side only would change which key is
        /// asked for.
        /// </summary>
        public static partial string DrawLazyEffectEffectName => GetString("DrawLazyEffectEffectName");
        public static partial string DrawLazyEffectEffectGroupName => GetString("DrawLazyEffectEffectGroupName");
        /// <summary>
        /// The DrawLazyEffectEffectIs entries form six flag pairs, XYZ, Rotation, Opacity, Zoom,
        /// Invert and Camera, each a Name followed by its Desc, twelve properties in all.
        /// </summary>
        public static partial string DrawLazyEffectEffectIsXYZName => GetString("DrawLazyEffectEffectIsXYZName");
        public static partial string DrawLazyEffectEffectIsXYZDesc => GetString("DrawLazyEffectEffectIsXYZDesc");
        public static partial string DrawLazyEffectEffectIsRotationName => GetString("DrawLazyEffectEffectIsRotationName");
        public static partial string DrawLazyEffectEffectIsRotationDesc => GetString("DrawLazyEffectEffectIsRotationDesc");
        public static partial string DrawLazyEffectEffectIsOpacityName => GetString("DrawLazyEffectEffectIsOpacityName");
        public static partial string DrawLazyEffectEffectIsOpacityDesc => GetString("DrawLazyEffectEffectIsOpacityDesc");
        public static partial string DrawLazyEffectEffectIsZoomName => GetString("DrawLazyEffectEffectIsZoomName");
        public static partial string DrawLazyEffectEffectIsZoomDesc => GetString("DrawLazyEffectEffectIsZoomDesc");
        public static partial string DrawLazyEffectEffectIsInvertName => GetString("DrawLazyEffectEffectIsInvertName");
        public static partial string DrawLazyEffectEffectIsInvertDesc => GetString("DrawLazyEffectEffectIsInvertDesc");
        public static partial string DrawLazyEffectEffectIsCameraName => GetString("DrawLazyEffectEffectIsCameraName");
        public static partial string DrawLazyEffectEffectIsCameraDesc => GetString("DrawLazyEffectEffectIsCameraDesc");
        /// <summary>
        /// OpacityEffectIsAbsolute is one Name and Desc pair. Like every entry here it is static,
        /// so callers read Texts.OpacityEffectIsAbsoluteName without creating a Texts instance.
        /// </summary>
        public static partial string OpacityEffectIsAbsoluteName => GetString("OpacityEffectIsAbsoluteName");
        public static partial string OpacityEffectIsAbsoluteDesc => GetString("OpacityEffectIsAbsoluteDesc");
        /// <summary>
        /// RandomDuplicatorEffectName and RandomDuplicatorGroupName stand alone with no Desc. The
        /// second key lacks the Effect segment that the first one has, and GetString receives each
        /// key exactly as written.
        /// </summary>
        public static partial string RandomDuplicatorEffectName => GetString("RandomDuplicatorEffectName");
        public static partial string RandomDuplicatorGroupName => GetString("RandomDuplicatorGroupName");
        /// <summary>
        /// Count and Range each supply a Name and Desc pair under the RandomDuplicatorEffect
        /// prefix.
        /// </summary>
        public static partial string RandomDuplicatorEffectCountName => GetString("RandomDuplicatorEffectCountName");
        public static partial string RandomDuplicatorEffectCountDesc => GetString("RandomDuplicatorEffectCountDesc");
        public static partial string RandomDuplicatorEffectRangeName => GetString("RandomDuplicatorEffectRangeName");
        public static partial string RandomDuplicatorEffectRangeDesc => GetString("RandomDuplicatorEffectRangeDesc");
        /// <summary>
        /// RandomDuplicatorRandomGroupName is a heading key distinct from
        /// RandomDuplicatorGroupName; the two are different strings, so each is looked up
        /// independently.
        /// </summary>
        public static partial string RandomDuplicatorRandomGroupName => GetString("RandomDuplicatorRandomGroupName");
        /// <summary>
        /// RandomMove and RandomRotation each follow the Name and Desc pattern, adding four
        /// properties.
        /// </summary>
        public static partial string RandomDuplicatorEffectRandomMoveName => GetString("RandomDuplicatorEffectRandomMoveName");
        public static partial string RandomDuplicatorEffectRandomMoveDesc => GetString("RandomDuplicatorEffectRandomMoveDesc");
        public static partial string RandomDuplicatorEffectRandomRotationName => GetString("RandomDuplicatorEffectRandomRotationName");
        public static partial string RandomDuplicatorEffectRandomRotationDesc => GetString("RandomDuplicatorEffectRandomRotationDesc");
        /// <summary>
        /// UnitPixelPerSec and UnitDegreePerSec carry neither a Name nor a Desc suffix; their keys
        /// are the bare property names. They sit among the RandomDuplicator entries without sharing
        /// that prefix.
        /// </summary>
        public static partial string UnitPixelPerSec => GetString("UnitPixelPerSec");
        public static partial string UnitDegreePerSec => GetString("UnitDegreePerSec");
        /// <summary>
        /// IsThreeDimensional and IsRotation close the RandomDuplicator entries, each again a Name
        /// and Desc pair.
        /// </summary>
        public static partial string RandomDuplicatorEffectIsThreeDimensionalName => GetString("RandomDuplicatorEffectIsThreeDimensionalName");
        public static partial string RandomDuplicatorEffectIsThreeDimensionalDesc => GetString("RandomDuplicatorEffectIsThreeDimensionalDesc");
        public static partial string RandomDuplicatorEffectIsRotationName => GetString("RandomDuplicatorEffectIsRotationName");
        public static partial string RandomDuplicatorEffectIsRotationDesc => GetString("RandomDuplicatorEffectIsRotationDesc");
        /// <summary>
        /// EffectCategoryLayoutName and EffectCategoryCameraName are single Name entries with no
        /// Desc partner.
        /// </summary>
        public static partial string EffectCategoryLayoutName => GetString("EffectCategoryLayoutName");
        public static partial string EffectCategoryCameraName => GetString("EffectCategoryCameraName");
        /// <summary>
        /// BaseItemRemark has one Name and Desc pair.
        /// </summary>
        public static partial string BaseItemRemarkName => GetString("BaseItemRemarkName");
        public static partial string BaseItemRemarkDesc => GetString("BaseItemRemarkDesc");
        /// <summary>
        /// The TextureEffect entries hold three pairs, Rotation, ContentOffset and IsInverted, six
        /// properties in all.
        /// </summary>
        public static partial string TextureEffectRotationName => GetString("TextureEffectRotationName");
        public static partial string TextureEffectRotationDesc => GetString("TextureEffectRotationDesc");
        public static partial string TextureEffectContentOffsetName => GetString("TextureEffectContentOffsetName");
        public static partial string TextureEffectContentOffsetDesc => GetString("TextureEffectContentOffsetDesc");
        public static partial string TextureEffectIsInvertedName => GetString("TextureEffectIsInvertedName");
        public static partial string TextureEffectIsInvertedDesc => GetString("TextureEffectIsInvertedDesc");
        /// <summary>
        /// InOutGetUpEffectIs3D and RotateEffectIs3D are separate pairs. The trailing 3D is part of
        /// each key verbatim, so it must match exactly for the lookup to hit the same entry.
        /// </summary>
        public static partial string InOutGetUpEffectIs3DName => GetString("InOutGetUpEffectIs3DName");
        public static partial string InOutGetUpEffectIs3DDesc => GetString("InOutGetUpEffectIs3DDesc");
        public static partial string RotateEffectIs3DName => GetString("RotateEffectIs3DName");
        public static partial string RotateEffectIs3DDesc => GetString("RotateEffectIs3DDesc");
        /// <summary>
        /// Three AudioSpectrumShapeParameter pairs follow: FrequencyRange, FrequencyPosition and
        /// Smooth.
        /// </summary>
        public static partial string AudioSpectrumShapeParameterFrequencyRangeName => GetString("AudioSpectrumShapeParameterFrequencyRangeName");
        public static partial string AudioSpectrumShapeParameterFrequencyRangeDesc => GetString("AudioSpectrumShapeParameterFrequencyRangeDesc");
        public static partial string AudioSpectrumShapeParameterFrequencyPositionName => GetString("AudioSpectrumShapeParameterFrequencyPositionName");
        public static partial string AudioSpectrumShapeParameterFrequencyPositionDesc => GetString("AudioSpectrumShapeParameterFrequencyPositionDesc");
        public static partial string AudioSpectrumShapeParameterSmoothName => GetString("AudioSpectrumShapeParameterSmoothName");
        public static partial string AudioSpectrumShapeParameterSmoothDesc => GetString("AudioSpectrumShapeParameterSmoothDesc");
        /// <summary>
        /// BaseLineOriginX and BaseLineOriginY form two pairs whose keys differ only in the axis
        /// letter, so swapping that letter would silently swap the two lookups.
        /// </summary>
        public static partial string BaseLineOriginXName => GetString("BaseLineOriginXName");
        public static partial string BaseLineOriginXDesc => GetString("BaseLineOriginXDesc");
        public static partial string BaseLineOriginYName => GetString("BaseLineOriginYName");
        public static partial string BaseLineOriginYDesc => GetString("BaseLineOriginYDesc");
        /// <summary>
        /// TransitionItemName has no Desc partner, while the ItemTemplateGroupTransitionItem and
        /// CommandTypeAddTransitionItem entries right after it each come as a Name and Desc pair.
        /// </summary>
        public static partial string TransitionItemName => GetString("TransitionItemName");
        public static partial string ItemTemplateGroupTransitionItemName => GetString("ItemTemplateGroupTransitionItemName");
        public static partial string ItemTemplateGroupTransitionItemDesc => GetString("ItemTemplateGroupTransitionItemDesc");
        public static partial string CommandTypeAddTransitionItemName => GetString("CommandTypeAddTransitionItemName");
        public static partial string CommandTypeAddTransitionItemDesc => GetString("CommandTypeAddTransitionItemDesc");
        /// <summary>
        /// PushTransitionPluginName stands alone, and the Angle parameter under the same prefix has
        /// its own Name and Desc.
        /// </summary>
        public static partial string PushTransitionPluginName => GetString("PushTransitionPluginName");
        public static partial string PushTransitionParameterAngleName => GetString("PushTransitionParameterAngleName");
        public static partial string PushTransitionParameterAngleDesc => GetString("PushTransitionParameterAngleDesc");
        /// <summary>
        /// TransitionItemTransitionType is a Name and Desc pair; TransitionItemGroupName after it
        /// has no Desc.
        /// </summary>
        public static partial string TransitionItemTransitionTypeName => GetString("TransitionItemTransitionTypeName");
        public static partial string TransitionItemTransitionTypeDesc => GetString("TransitionItemTransitionTypeDesc");
        public static partial string TransitionItemGroupName => GetString("TransitionItemGroupName");
        /// <summary>
        /// EasingType and EasingMode are two pairs under the shared TransitionParameter prefix
        /// rather than under any single plugin's prefix.
        /// </summary>
        public static partial string TransitionParameterEasingTypeName => GetString("TransitionParameterEasingTypeName");
        public static partial string TransitionParameterEasingTypeDesc => GetString("TransitionParameterEasingTypeDesc");
        public static partial string TransitionParameterEasingModeName => GetString("TransitionParameterEasingModeName");
        public static partial string TransitionParameterEasingModeDesc => GetString("TransitionParameterEasingModeDesc");
        /// <summary>
        /// FadeTransitionPluginName is a name entry only; SlideTransition gets a plugin name plus
        /// an Angle pair.
        /// </summary>
        public static partial string FadeTransitionPluginName => GetString("FadeTransitionPluginName");
        public static partial string SlideTransitionPluginName => GetString("SlideTransitionPluginName");
        public static partial string SlideTransitionParameterAngleName => GetString("SlideTransitionParameterAngleName");
        public static partial string SlideTransitionParameterAngleDesc => GetString("SlideTransitionParameterAngleDesc");
        /// <summary>
        /// TransitionParameterTarget is a Name and Desc pair, followed by its two choices, Before
        /// and After, each with a Name and a Desc.
        /// </summary>
        public static partial string TransitionParameterTargetName => GetString("TransitionParameterTargetName");
        public static partial string TransitionParameterTargetDesc => GetString("TransitionParameterTargetDesc");
        public static partial string TransitionTargetBeforeName => GetString("TransitionTargetBeforeName");
        public static partial string TransitionTargetBeforeDesc => GetString("TransitionTargetBeforeDesc");
        public static partial string TransitionTargetAfterName => GetString("TransitionTargetAfterName");
        public static partial string TransitionTargetAfterDesc => GetString("TransitionTargetAfterDesc");
        /// <summary>
        /// TransitionItemBeforeVideoEffectName and TransitionItemAfterVideoEffectName are Name
        /// entries with no Desc.
        /// </summary>
        public static partial string TransitionItemBeforeVideoEffectName => GetString("TransitionItemBeforeVideoEffectName");
        public static partial string TransitionItemAfterVideoEffectName => GetString("TransitionItemAfterVideoEffectName");
        /// <summary>
        /// NoneTransition has a plugin name plus an OverlayTarget pair.
        /// </summary>
        public static partial string NoneTransitionPluginName => GetString("NoneTransitionPluginName");
        public static partial string NoneTransitionParameterOverlayTargetName => GetString("NoneTransitionParameterOverlayTargetName");
        public static partial string NoneTransitionParameterOverlayTargetDesc => GetString("NoneTransitionParameterOverlayTargetDesc");
        /// <summary>
        /// DoubleSlideDoor and DoubleOpenDoor each give a plugin name and an Angle pair, three
        /// properties apiece and six in all.
        /// </summary>
        public static partial string DoubleSlideDoorTransitionPluginName => GetString("DoubleSlideDoorTransitionPluginName");
        public static partial string DoubleSlideDoorTransitionParameterAngleName => GetString("DoubleSlideDoorTransitionParameterAngleName");
        public static partial string DoubleSlideDoorTransitionParameterAngleDesc => GetString("DoubleSlideDoorTransitionParameterAngleDesc");
        public static partial string DoubleOpenDoorTransitionPluginName => GetString("DoubleOpenDoorTransitionPluginName");
        public static partial string DoubleOpenDoorTransitionParameterAngleName => GetString("DoubleOpenDoorTransitionParameterAngleName");
        public static partial string DoubleOpenDoorTransitionParameterAngleDesc => GetString("DoubleOpenDoorTransitionParameterAngleDesc");
        /// <summary>
        /// SliceTransition gives a plugin name and two pairs, Slices and Angle.
        /// </summary>
        public static partial string SliceTransitionPluginName => GetString("SliceTransitionPluginName");
        public static partial string SliceTransitionParameterSlicesName => GetString("SliceTransitionParameterSlicesName");
        public static partial string SliceTransitionParameterSlicesDesc => GetString("SliceTransitionParameterSlicesDesc");
        public static partial string SliceTransitionParameterAngleName => GetString("SliceTransitionParameterAngleName");
        public static partial string SliceTransitionParameterAngleDesc => GetString("SliceTransitionParameterAngleDesc");
        /// <summary>
        /// SwitchTransitionPluginName and RuleImageTransitionPluginName stand alone. The IsReversed
        /// pair that follows uses RuleImageTransitionEffect as its prefix, so its keys carry the
        /// Effect segment that the plugin-name key does not.
        /// </summary>
        public static partial string SwitchTransitionPluginName => GetString("SwitchTransitionPluginName");
        public static partial string RuleImageTransitionPluginName => GetString("RuleImageTransitionPluginName");
        public static partial string RuleImageTransitionEffectIsReversedName => GetString("RuleImageTransitionEffectIsReversedName");
        public static partial string RuleImageTransitionEffectIsReversedDesc => GetString("RuleImageTransitionEffectIsReversedDesc");
        /// <summary>
        /// OutlineEffectIsAngular is one Name and Desc pair.
        /// </summary>
        public static partial string OutlineEffectIsAngularName => GetString("OutlineEffectIsAngularName");
        public static partial string OutlineEffectIsAngularDesc => GetString("OutlineEffectIsAngularDesc");
        /// <summary>
        /// GroupItemCompositeCenter lists two choices, ScreenCenter and ImageCenter, then the pair
        /// for the setting itself. Declaration order does not affect lookups, since each getter
        /// runs independently of the others.
        /// </summary>
        public static partial string GroupItemCompositeCenterScreenCenterName => GetString("GroupItemCompositeCenterScreenCenterName");
        public static partial string GroupItemCompositeCenterScreenCenterDesc => GetString("GroupItemCompositeCenterScreenCenterDesc");
        public static partial string GroupItemCompositeCenterImageCenterName => GetString("GroupItemCompositeCenterImageCenterName");
        public static partial string GroupItemCompositeCenterImageCenterDesc => GetString("GroupItemCompositeCenterImageCenterDesc");
        public static partial string GroupItemCompositeCenterName => GetString("GroupItemCompositeCenterName");
        public static partial string GroupItemCompositeCenterDesc => GetString("GroupItemCompositeCenterDesc");
        /// <summary>
        /// These four settings-view keys end in LabelContent, GroupHeader, GroupMessage and
        /// LinkTitle rather than Name or Desc. The suffix is part of the key, so a Name form of any
        /// of them would be a different key.
        /// </summary>
        public static partial string OpenAITTSSettingsApiKeyLabelContent => GetString("OpenAITTSSettingsApiKeyLabelContent");
        public static partial string OpenAITTSSettingsAboutGroupHeader => GetString("OpenAITTSSettingsAboutGroupHeader");
        public static partial string OpenAITTSSettingsAboutGroupMessage => GetString("OpenAITTSSettingsAboutGroupMessage");
        public static partial string OpenAITTSSettingsHelpLinkTitle => GetString("OpenAITTSSettingsHelpLinkTitle");
        /// <summary>
        /// The Speed parameter follows the usual Name and Desc pattern.
        /// </summary>
        public static partial string OpenAIVoiceParameterSpeedName => GetString("OpenAIVoiceParameterSpeedName");
        public static partial string OpenAIVoiceParameterSpeedDesc => GetString("OpenAIVoiceParameterSpeedDesc");
        /// <summary>
        /// This key ends in TermsSummary and has no partner entry.
        /// </summary>
        public static partial string VOICEVOXNemoTermsSummary => GetString("VOICEVOXNemoTermsSummary");
        /// <summary>
        /// InOutRotateEffectIs3D is a pair distinct from the RotateEffectIs3D keys earlier, because
        /// keys are matched on their full text and the InOut prefix makes them different strings.
        /// </summary>
        public static partial string InOutRotateEffectIs3DName => GetString("InOutRotateEffectIs3DName");
        public static partial string InOutRotateEffectIs3DDesc => GetString("InOutRotateEffectIs3DDesc");
        /// <summary>
        /// SolidColorBrush has a plugin name plus a Color pair. The BrushType pair that follows has
        /// no plugin prefix.
        /// </summary>
        public static partial string SolidColorBrushPluginName => GetString("SolidColorBrushPluginName");
        public static partial string SolidColorBrushParameterColorName => GetString("SolidColorBrushParameterColorName");
        public static partial string SolidColorBrushParameterColorDesc => GetString("SolidColorBrushParameterColorDesc");
        public static partial string BrushTypeName => GetString("BrushTypeName");
        public static partial string BrushTypeDesc => GetString("BrushTypeDesc");
        /// <summary>
        /// LinearGradientBrush has a plugin name plus four pairs, GradientStops, Size, Angle and
        /// Offset, nine properties in all.
        /// </summary>
        public static partial string LinearGradientBrushPluginName => GetString("LinearGradientBrushPluginName");
        public static partial string LinearGradientBrushParameterGradientStopsName => GetString("LinearGradientBrushParameterGradientStopsName");
        public static partial string LinearGradientBrushParameterGradientStopsDesc => GetString("LinearGradientBrushParameterGradientStopsDesc");
        public static partial string LinearGradientBrushParameterSizeName => GetString("LinearGradientBrushParameterSizeName");
        public static partial string LinearGradientBrushParameterSizeDesc => GetString("LinearGradientBrushParameterSizeDesc");
        public static partial string LinearGradientBrushParameterAngleName => GetString("LinearGradientBrushParameterAngleName");
        public static partial string LinearGradientBrushParameterAngleDesc => GetString("LinearGradientBrushParameterAngleDesc");
        public static partial string LinearGradientBrushParameterOffsetName => GetString("LinearGradientBrushParameterOffsetName");
        public static partial string LinearGradientBrushParameterOffsetDesc => GetString("LinearGradientBrushParameterOffsetDesc");
        /// <summary>
        /// These two keys end in ToolTip and have no Name or Desc suffix.
        /// </summary>
        public static partial string GradientStopsEditorViewAddColorToolTip => GetString("GradientStopsEditorViewAddColorToolTip");
        public static partial string GradientStopsEditorViewRemoveColorToolTip => GetString("GradientStopsEditorViewRemoveColorToolTip");
        /// <summary>
        /// The Radiul prefix is written identically in every property and key here, so GetString
        /// receives it unchanged. The set is a plugin name followed by eight pairs: GradientStops,
        /// CenterX, CenterY, OriginX, OriginY, Zoom, RadiusX and RadiusY.
        /// </summary>
        public static partial string RadiulGradientBrushPluginName => GetString("RadiulGradientBrushPluginName");
        public static partial string RadiulGradientBrushParameterGradientStopsName => GetString("RadiulGradientBrushParameterGradientStopsName");
        public static partial string RadiulGradientBrushParameterGradientStopsDesc => GetString("RadiulGradientBrushParameterGradientStopsDesc");
        public static partial string RadiulGradientBrushParameterCenterXName => GetString("RadiulGradientBrushParameterCenterXName");
        public static partial string RadiulGradientBrushParameterCenterXDesc => GetString("RadiulGradientBrushParameterCenterXDesc");
        public static partial string RadiulGradientBrushParameterCenterYName => GetString("RadiulGradientBrushParameterCenterYName");
        public static partial string RadiulGradientBrushParameterCenterYDesc => GetString("RadiulGradientBrushParameterCenterYDesc");
        public static partial string RadiulGradientBrushParameterOriginXName => GetString("RadiulGradientBrushParameterOriginXName");
        public static partial string RadiulGradientBrushParameterOriginXDesc => GetString("RadiulGradientBrushParameterOriginXDesc");
        public static partial string RadiulGradientBrushParameterOriginYName => GetString("RadiulGradientBrushParameterOriginYName");
        public static partial string RadiulGradientBrushParameterOriginYDesc => GetString("RadiulGradientBrushParameterOriginYDesc");
        public static partial string RadiulGradientBrushParameterZoomName => GetString("RadiulGradientBrushParameterZoomName");
        public static partial string RadiulGradientBrushParameterZoomDesc => GetString("RadiulGradientBrushParameterZoomDesc");
        public static partial string RadiulGradientBrushParameterRadiusXName => GetString("RadiulGradientBrushParameterRadiusXName");
        public static partial string RadiulGradientBrushParameterRadiusXDesc => GetString("RadiulGradientBrushParameterRadiusXDesc");
        public static partial string RadiulGradientBrushParameterRadiusYName => GetString("RadiulGradientBrushParameterRadiusYName");
        public static partial string RadiulGradientBrushParameterRadiusYDesc => GetString("RadiulGradientBrushParameterRadiusYDesc");
        /// <summary>
        /// StripeBrush has a plugin name plus six pairs, Color1, Width1, Color2, Width2, Angle and
        /// Offset. These keys omit the Parameter segment that the other brush keys here carry, so
        /// StripeBrushAngleName and StripeBrushParameterAngleName would be different keys.
        /// </summary>
        public static partial string StripeBrushPluginName => GetString("StripeBrushPluginName");
        public static partial string StripeBrushColor1Name => GetString("StripeBrushColor1Name");
        public static partial string StripeBrushColor1Desc => GetString("StripeBrushColor1Desc");
        public static partial string StripeBrushWidth1Name => GetString("StripeBrushWidth1Name");
        public static partial string StripeBrushWidth1Desc => GetString("StripeBrushWidth1Desc");
        public static partial string StripeBrushColor2Name => GetString("StripeBrushColor2Name");
        public static partial string StripeBrushColor2Desc => GetString("StripeBrushColor2Desc");
        public static partial string StripeBrushWidth2Name => GetString("StripeBrushWidth2Name");
        public static partial string StripeBrushWidth2Desc => GetString("StripeBrushWidth2Desc");
        public static partial string StripeBrushAngleName => GetString("StripeBrushAngleName");
        public static partial string StripeBrushAngleDesc => GetString("StripeBrushAngleDesc");
        public static partial string StripeBrushOffsetName => GetString("StripeBrushOffsetName");
        public static partial string StripeBrushOffsetDesc => GetString("StripeBrushOffsetDesc");
        /// <summary>
        /// DotBrush has a plugin name plus seven pairs: Foreground, Background, Radius, Span,
        /// Angle, X and Y, fifteen properties in all.
        /// </summary>
        public static partial string DotBrushPluginName => GetString("DotBrushPluginName");
        public static partial string DotBrushParameterForegroundName => GetString("DotBrushParameterForegroundName");
        public static partial string DotBrushParameterForegroundDesc => GetString("DotBrushParameterForegroundDesc");
        public static partial string DotBrushParameterBackgroundName => GetString("DotBrushParameterBackgroundName");
        public static partial string DotBrushParameterBackgroundDesc => GetString("DotBrushParameterBackgroundDesc");
        public static partial string DotBrushParameterRadiusName => GetString("DotBrushParameterRadiusName");
        public static partial string DotBrushParameterRadiusDesc => GetString("DotBrushParameterRadiusDesc");
        public static partial string DotBrushParameterSpanName => GetString("DotBrushParameterSpanName");
        public static partial string DotBrushParameterSpanDesc => GetString("DotBrushParameterSpanDesc");
        public static partial string DotBrushParameterAngleName => GetString("DotBrushParameterAngleName");
        public static partial string DotBrushParameterAngleDesc => GetString("DotBrushParameterAngleDesc");
        public static partial string DotBrushParameterXName => GetString("DotBrushParameterXName");
        public static partial string DotBrushParameterXDesc => GetString("DotBrushParameterXDesc");
        public static partial string DotBrushParameterYName => GetString("DotBrushParameterYName");
        public static partial string DotBrushParameterYDesc => GetString("DotBrushParameterYDesc");
        /// <summary>
        /// CheckeredBrush has a plugin name plus four pairs, Color1, Color2, Size and Angle.
        /// </summary>
        public static partial string CheckeredBrushPluginName => GetString("CheckeredBrushPluginName");
        public static partial string CheckeredBrushParameterColor1Name => GetString("CheckeredBrushParameterColor1Name");
        public static partial string CheckeredBrushParameterColor1Desc => GetString("CheckeredBrushParameterColor1Desc");
        public static partial string CheckeredBrushParameterColor2Name => GetString("CheckeredBrushParameterColor2Name");
        public static partial string CheckeredBrushParameterColor2Desc => GetString("CheckeredBrushParameterColor2Desc");
        public static partial string CheckeredBrushParameterSizeName => GetString("CheckeredBrushParameterSizeName");
        public static partial string CheckeredBrushParameterSizeDesc => GetString("CheckeredBrushParameterSizeDesc");
        public static partial string CheckeredBrushParameterAngleName => GetString("CheckeredBrushParameterAngleName");
        public static partial string CheckeredBrushParameterAngleDesc => GetString("CheckeredBrushParameterAngleDesc");
        /// <summary>
        /// BitmapBrush has a plugin name plus eight pairs: FilePath, X, Y, Zoom, Angle,
        /// ContentOffset, PlaybackRate and IsInverted, seventeen properties in all.
        /// </summary>
        public static partial string BitmapBrushPluginName => GetString("BitmapBrushPluginName");
        public static partial string BitmapBrushParameterFilePathName => GetString("BitmapBrushParameterFilePathName");
        public static partial string BitmapBrushParameterFilePathDesc => GetString("BitmapBrushParameterFilePathDesc");
        public static partial string BitmapBrushParameterXName => GetString("BitmapBrushParameterXName");
        public static partial string BitmapBrushParameterXDesc => GetString("BitmapBrushParameterXDesc");
        public static partial string BitmapBrushParameterYName => GetString("BitmapBrushParameterYName");
        public static partial string BitmapBrushParameterYDesc => GetString("BitmapBrushParameterYDesc");
        public static partial string BitmapBrushParameterZoomName => GetString("BitmapBrushParameterZoomName");
        public static partial string BitmapBrushParameterZoomDesc => GetString("BitmapBrushParameterZoomDesc");
        public static partial string BitmapBrushParameterAngleName => GetString("BitmapBrushParameterAngleName");
        public static partial string BitmapBrushParameterAngleDesc => GetString("BitmapBrushParameterAngleDesc");
        public static partial string BitmapBrushParameterContentOffsetName => GetString("BitmapBrushParameterContentOffsetName");
        public static partial string BitmapBrushParameterContentOffsetDesc => GetString("BitmapBrushParameterContentOffsetDesc");
        public static partial string BitmapBrushParameterPlaybackRateName => GetString("BitmapBrushParameterPlaybackRateName");
        public static partial string BitmapBrushParameterPlaybackRateDesc => GetString("BitmapBrushParameterPlaybackRateDesc");
        public static partial string BitmapBrushParameterIsInvertedName => GetString("BitmapBrushParameterIsInvertedName");
        public static partial string BitmapBrushParameterIsInvertedDesc => GetString("BitmapBrushParameterIsInvertedDesc");
        /// <summary>
        /// The last six keys each end in BrushGroupName and have no Desc: StrokeShapeParameterBase,
        /// FillBackgroundEffect, FrameLineEffect, OutlineEffectStroke, ShadowEffect and
        /// InnerShadowEffect. Each is a heading key looked up on its own.
        /// </summary>
        public static partial string StrokeShapeParameterBaseBrushGroupName => GetString("StrokeShapeParameterBaseBrushGroupName");
        public static partial string FillBackgroundEffectBrushGroupName => GetString("FillBackgroundEffectBrushGroupName");
        public static partial string FrameLineEffectBrushGroupName => GetString("FrameLineEffectBrushGroupName");
        public static partial string OutlineEffectStrokeBrushGroupName => GetString("OutlineEffectStrokeBrushGroupName");
        public static partial string ShadowEffectBrushGroupName => GetString("ShadowEffectBrushGroupName");
        public static partial string InnerShadowEffectBrushGroupName => GetString("InnerShadowEffectBrushGroupName");

        //</auto-gen>
    }
}
