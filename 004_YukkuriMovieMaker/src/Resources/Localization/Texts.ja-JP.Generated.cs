/*
 * Exposes a flat set of read-only static string properties on Texts. Each one passes a key
 * literal, spelled exactly like the property's own name, to GetString and returns whatever that
 * call yields. No field, constructor or other state appears here, and every getter is
 * expression-bodied, so the lookup runs again on every read instead of once. Callers reach a text
 * by property name without any instance, and that single GetString call is the only path data
 * takes. The order of the properties has no effect on behaviour; they are grouped only by shared
 * name prefixes.
 */
namespace YukkuriMovieMaker.Resources.Localization;

public partial class Texts
{
    /// <summary>
    /// Every member below follows this shape: one GetString call whose argument is a string literal
    /// rather than nameof. A rename done through a refactoring tool therefore changes the property
    /// but not the key. For example, renaming this property still requests "NurseroboTypeT".
    /// Editing only the literal changes which entry is requested while callers see the same
    /// property name. Nothing here stores the result, so two reads of the same property return
    /// whatever GetString produces at each moment.
    /// </summary>
    public static string NurseroboTypeT => GetString("NurseroboTypeT");
    /// <summary>
    /// Name and Desc keys come as separate properties here and in many later groups. The pairing
    /// exists only in the key text, so a caller that needs both reads two properties and triggers
    /// two GetString calls. Adding a Name without its Desc, or the reverse, compiles fine, because
    /// nothing in this class links the two.
    /// </summary>
    public static string LanguageZhCnName => GetString("LanguageZhCnName");
    public static string LanguageZhCnDesc => GetString("LanguageZhCnDesc");
    public static string LanguageZhTwName => GetString("LanguageZhTwName");
    public static string LanguageZhTwDesc => GetString("LanguageZhTwDesc");
    /// <summary>
    /// These two Label keys differ only in their In/Out prefix. Each is a distinct literal, so a
    /// caller that wants both must read both properties; neither is derived from the other.
    /// </summary>
    public static string InMoveFromOutsideImageEffectLabel => GetString("InMoveFromOutsideImageEffectLabel");
    public static string OutMoveFromOutsideImageEffectLabel => GetString("OutMoveFromOutsideImageEffectLabel");
    /// <summary>
    /// Half-tone group: one effect-name key plus Size, Color, Distance and Strength, each as a
    /// Name/Desc pair, nine properties in all. Its Layout pair sits further down, separated from
    /// these lines, which is harmless because placement in the class does not affect lookup.
    /// </summary>
    public static string HalfToneEffectName => GetString("HalfToneEffectName");
    public static string HalfToneEffectSizeName => GetString("HalfToneEffectSizeName");
    public static string HalfToneEffectSizeDesc => GetString("HalfToneEffectSizeDesc");
    public static string HalfToneEffectColorName => GetString("HalfToneEffectColorName");
    public static string HalfToneEffectColorDesc => GetString("HalfToneEffectColorDesc");
    public static string HalfToneEffectDistanceName => GetString("HalfToneEffectDistanceName");
    public static string HalfToneEffectDistanceDesc => GetString("HalfToneEffectDistanceDesc");
    public static string HalfToneEffectStrengthName => GetString("HalfToneEffectStrengthName");
    public static string HalfToneEffectStrengthDesc => GetString("HalfToneEffectStrengthDesc");
    /// <summary>
    /// Monocolorization group: an effect-name key followed by Color, Strength and KeepBrightness
    /// pairs, seven properties. KeepBrightness, like every other entry, is only a string key here;
    /// no option or value behaviour lives in this class.
    /// </summary>
    public static string MonocolorizationEffectName => GetString("MonocolorizationEffectName");
    public static string MonocolorizationEffectColorName => GetString("MonocolorizationEffectColorName");
    public static string MonocolorizationEffectColorDesc => GetString("MonocolorizationEffectColorDesc");
    public static string MonocolorizationEffectStrengthName => GetString("MonocolorizationEffectStrengthName");
    public static string MonocolorizationEffectStrengthDesc => GetString("MonocolorizationEffectStrengthDesc");
    public static string MonocolorizationEffectKeepBrightnessName => GetString("MonocolorizationEffectKeepBrightnessName");
    public static string MonocolorizationEffectKeepBrightnessDesc => GetString("MonocolorizationEffectKeepBrightnessDesc");
    /// <summary>
    /// The outline variant repeats several setting words from the plain half-tone group, such as
    /// Size, Color, Distance and Strength, but every key carries the longer HalfToneOutlineEffect
    /// prefix. For example, HalfToneOutlineEffectSizeName and HalfToneEffectSizeName are different
    /// literals and request different entries, even if the texts behind them happen to match. This
    /// group's Layout pair appears further down with the other layout keys.
    /// </summary>
    public static string HalfToneOutlineEffectName => GetString("HalfToneOutlineEffectName");
    /// <summary>
    /// The two GroupName keys have no Desc partner, unlike the setting keys that follow. A Desc
    /// property for a group would need both a new property and a matching entry for GetString to
    /// find.
    /// </summary>
    public static string HalfToneOutlineEffectHalfToneGroupName => GetString("HalfToneOutlineEffectHalfToneGroupName");
    public static string HalfToneOutlineEffectOutlineGroupName => GetString("HalfToneOutlineEffectOutlineGroupName");
    public static string HalfToneOutlineEffectSizeName => GetString("HalfToneOutlineEffectSizeName");
    public static string HalfToneOutlineEffectSizeDesc => GetString("HalfToneOutlineEffectSizeDesc");
    public static string HalfToneOutlineEffectColorName => GetString("HalfToneOutlineEffectColorName");
    public static string HalfToneOutlineEffectColorDesc => GetString("HalfToneOutlineEffectColorDesc");
    public static string HalfToneOutlineEffectDistanceName => GetString("HalfToneOutlineEffectDistanceName");
    public static string HalfToneOutlineEffectDistanceDesc => GetString("HalfToneOutlineEffectDistanceDesc");
    public static string HalfToneOutlineEffectStrengthName => GetString("HalfToneOutlineEffectStrengthName");
    public static string HalfToneOutlineEffectStrengthDesc => GetString("HalfToneOutlineEffectStrengthDesc");
    /// <summary>
    /// StrokeThickness, Opacity and Blur extend the outline group beyond the settings it shares
    /// with the plain half-tone group, and each is again a Name/Desc pair with its own full-prefix
    /// literal.
    /// </summary>
    public static string HalfToneOutlineEffectStrokeThicknessName => GetString("HalfToneOutlineEffectStrokeThicknessName");
    public static string HalfToneOutlineEffectStrokeThicknessDesc => GetString("HalfToneOutlineEffectStrokeThicknessDesc");
    public static string HalfToneOutlineEffectOpacityName => GetString("HalfToneOutlineEffectOpacityName");
    public static string HalfToneOutlineEffectOpacityDesc => GetString("HalfToneOutlineEffectOpacityDesc");
    public static string HalfToneOutlineEffectBlurName => GetString("HalfToneOutlineEffectBlurName");
    public static string HalfToneOutlineEffectBlurDesc => GetString("HalfToneOutlineEffectBlurDesc");
    /// <summary>
    /// First run of blend-mode keys: fifteen Name/Desc pairs from ColorBurn through Division,
    /// thirty properties. Five more blend pairs appear later, starting with DestinationOver. Both
    /// runs use the same Blend prefix, so a new blend key can be placed in either run without any
    /// difference in behaviour.
    /// </summary>
    public static string BlendColorBurnName => GetString("BlendColorBurnName");
    public static string BlendColorBurnDesc => GetString("BlendColorBurnDesc");
    public static string BlendDarkerColorName => GetString("BlendDarkerColorName");
    public static string BlendDarkerColorDesc => GetString("BlendDarkerColorDesc");
    public static string BlendColorDodgeName => GetString("BlendColorDodgeName");
    public static string BlendColorDodgeDesc => GetString("BlendColorDodgeDesc");
    public static string BlendLinearDodgeName => GetString("BlendLinearDodgeName");
    public static string BlendLinearDodgeDesc => GetString("BlendLinearDodgeDesc");
    public static string BlendLighterColorName => GetString("BlendLighterColorName");
    public static string BlendLighterColorDesc => GetString("BlendLighterColorDesc");
    public static string BlendSoftLightName => GetString("BlendSoftLightName");
    public static string BlendSoftLightDesc => GetString("BlendSoftLightDesc");
    public static string BlendHardLightName => GetString("BlendHardLightName");
    public static string BlendHardLightDesc => GetString("BlendHardLightDesc");
    public static string BlendVividLightName => GetString("BlendVividLightName");
    public static string BlendVividLightDesc => GetString("BlendVividLightDesc");
    public static string BlendPinLightName => GetString("BlendPinLightName");
    public static string BlendPinLightDesc => GetString("BlendPinLightDesc");
    public static string BlendHardMixName => GetString("BlendHardMixName");
    public static string BlendHardMixDesc => GetString("BlendHardMixDesc");
    public static string BlendExclusionName => GetString("BlendExclusionName");
    public static string BlendExclusionDesc => GetString("BlendExclusionDesc");
    public static string BlendHueName => GetString("BlendHueName");
    public static string BlendHueDesc => GetString("BlendHueDesc");
    public static string BlendSaturationName => GetString("BlendSaturationName");
    public static string BlendSaturationDesc => GetString("BlendSaturationDesc");
    public static string BlendDissolveName => GetString("BlendDissolveName");
    public static string BlendDissolveDesc => GetString("BlendDissolveDesc");
    public static string BlendDivisionName => GetString("BlendDivisionName");
    public static string BlendDivisionDesc => GetString("BlendDivisionDesc");
    /// <summary>
    /// A lone outline-only pair whose prefix matches no neighbouring group. Its position between
    /// the blend keys and the highlights group has no bearing on lookup.
    /// </summary>
    public static string OutlineEffectIsOutlineOnlyName => GetString("OutlineEffectIsOutlineOnlyName");
    public static string OutlineEffectIsOutlineOnlyDesc => GetString("OutlineEffectIsOutlineOnlyDesc");
    /// <summary>
    /// The prefix on this group, including its spelling, is identical in each property name and
    /// each literal. Changing the spelling in one place but not the other keeps compiling yet
    /// requests a different key: changing only the literal alters the entry fetched, and changing
    /// only the name breaks callers.
    /// </summary>
    public static string HightlightsAndShadowsEffectName => GetString("HightlightsAndShadowsEffectName");
    /// <summary>
    /// Two CategoryName keys, Brightness here and Clarity further down, split the group. Like the
    /// group names elsewhere they have no Desc partner. Highlights and Shadows follow as pairs,
    /// then Clarity and MaskBlurRadius.
    /// </summary>
    public static string HightlightsAndShadowsEffectBrightnessCategoryName => GetString("HightlightsAndShadowsEffectBrightnessCategoryName");
    public static string HightlightsAndShadowsEffectHighlightsName => GetString("HightlightsAndShadowsEffectHighlightsName");
    public static string HightlightsAndShadowsEffectHighlightsDesc => GetString("HightlightsAndShadowsEffectHighlightsDesc");
    public static string HightlightsAndShadowsEffectShadowsName => GetString("HightlightsAndShadowsEffectShadowsName");
    public static string HightlightsAndShadowsEffectShadowsDesc => GetString("HightlightsAndShadowsEffectShadowsDesc");
    public static string HightlightsAndShadowsEffectClarityCategoryName => GetString("HightlightsAndShadowsEffectClarityCategoryName");
    public static string HightlightsAndShadowsEffectClarityName => GetString("HightlightsAndShadowsEffectClarityName");
    public static string HightlightsAndShadowsEffectClarityDesc => GetString("HightlightsAndShadowsEffectClarityDesc");
    public static string HightlightsAndShadowsEffectMaskBlurRadiusName => GetString("HightlightsAndShadowsEffectMaskBlurRadiusName");
    public static string HightlightsAndShadowsEffectMaskBlurRadiusDesc => GetString("HightlightsAndShadowsEffectMaskBlurRadiusDesc");
    /// <summary>
    /// Posterize group: an effect name, a GroupName without a Desc, and one Name/Desc pair per
    /// channel letter R, G and B. Each channel has its own literal, so all three must exist as
    /// entries for every channel to resolve.
    /// </summary>
    public static string PosterizeEffectName => GetString("PosterizeEffectName");
    public static string PosterizeGroupName => GetString("PosterizeGroupName");
    public static string PosterizeEffectRName => GetString("PosterizeEffectRName");
    public static string PosterizeEffectRDesc => GetString("PosterizeEffectRDesc");
    public static string PosterizeEffectGName => GetString("PosterizeEffectGName");
    public static string PosterizeEffectGDesc => GetString("PosterizeEffectGDesc");
    public static string PosterizeEffectBName => GetString("PosterizeEffectBName");
    public static string PosterizeEffectBDesc => GetString("PosterizeEffectBDesc");
    /// <summary>
    /// Three small groups follow, Exposure, Tint and Sharpen. Each starts with an effect-name key
    /// followed by Name/Desc pairs: one pair for Exposure's Value, one for Tint's Color, and two
    /// for Sharpen, Sharpness and Threshold.
    /// </summary>
    public static string ExposureEffectName => GetString("ExposureEffectName");
    public static string ExposureEffectValueName => GetString("ExposureEffectValueName");
    public static string ExposureEffectValueDesc => GetString("ExposureEffectValueDesc");
    public static string TintEffectName => GetString("TintEffectName");
    public static string TintEffectColorName => GetString("TintEffectColorName");
    public static string TintEffectColorDesc => GetString("TintEffectColorDesc");
    public static string SharpenEffectName => GetString("SharpenEffectName");
    public static string SharpenEffectSharpnessName => GetString("SharpenEffectSharpnessName");
    public static string SharpenEffectSharpnessDesc => GetString("SharpenEffectSharpnessDesc");
    public static string SharpenEffectThresholdName => GetString("SharpenEffectThresholdName");
    public static string SharpenEffectThresholdDesc => GetString("SharpenEffectThresholdDesc");
    /// <summary>
    /// Gamma group: effect name, a GroupName without Desc, then four pairs, one for overall Gamma
    /// and one each for Red, Green and Blue, ten properties in all.
    /// </summary>
    public static string GammaCorrectionEffectName => GetString("GammaCorrectionEffectName");
    public static string GammaCorrectionGroupName => GetString("GammaCorrectionGroupName");
    public static string GammaCorrectionEffectGammaName => GetString("GammaCorrectionEffectGammaName");
    public static string GammaCorrectionEffectGammaDesc => GetString("GammaCorrectionEffectGammaDesc");
    public static string GammaCorrectionEffectRedName => GetString("GammaCorrectionEffectRedName");
    public static string GammaCorrectionEffectRedDesc => GetString("GammaCorrectionEffectRedDesc");
    public static string GammaCorrectionEffectGreenName => GetString("GammaCorrectionEffectGreenName");
    public static string GammaCorrectionEffectGreenDesc => GetString("GammaCorrectionEffectGreenDesc");
    public static string GammaCorrectionEffectBlueName => GetString("GammaCorrectionEffectBlueName");
    public static string GammaCorrectionEffectBlueDesc => GetString("GammaCorrectionEffectBlueDesc");
    /// <summary>
    /// Three layout choices, Triangle, Rectangle and Rhombus, each as a Name/Desc pair. They are
    /// keyed apart from the two effects that use a Layout setting: the HalfToneEffectLayout and
    /// HalfToneOutlineEffectLayout pairs right after are separate literals.
    /// </summary>
    public static string HalfToneLayoutTriangleName => GetString("HalfToneLayoutTriangleName");
    public static string HalfToneLayoutTriangleDesc => GetString("HalfToneLayoutTriangleDesc");
    public static string HalfToneLayoutRectangleName => GetString("HalfToneLayoutRectangleName");
    public static string HalfToneLayoutRectangleDesc => GetString("HalfToneLayoutRectangleDesc");
    public static string HalfToneLayoutRhombusName => GetString("HalfToneLayoutRhombusName");
    public static string HalfToneLayoutRhombusDesc => GetString("HalfToneLayoutRhombusDesc");
    public static string HalfToneEffectLayoutName => GetString("HalfToneEffectLayoutName");
    public static string HalfToneEffectLayoutDesc => GetString("HalfToneEffectLayoutDesc");
    public static string HalfToneOutlineEffectLayoutName => GetString("HalfToneOutlineEffectLayoutName");
    public static string HalfToneOutlineEffectLayoutDesc => GetString("HalfToneOutlineEffectLayoutDesc");
    /// <summary>
    /// Second run of blend-mode keys: DestinationOver, DestinationOut, SourceAtop, XOR and
    /// MaskInvert, five Name/Desc pairs. XOR is written in capitals in both the property and the
    /// literal, and the two must stay identical for the key to keep matching.
    /// </summary>
    public static string BlendDestinationOverName => GetString("BlendDestinationOverName");
    public static string BlendDestinationOverDesc => GetString("BlendDestinationOverDesc");
    public static string BlendDestinationOutName => GetString("BlendDestinationOutName");
    public static string BlendDestinationOutDesc => GetString("BlendDestinationOutDesc");
    public static string BlendSourceAtopName => GetString("BlendSourceAtopName");
    public static string BlendSourceAtopDesc => GetString("BlendSourceAtopDesc");
    public static string BlendXORName => GetString("BlendXORName");
    public static string BlendXORDesc => GetString("BlendXORDesc");
    public static string BlendMaskInvertName => GetString("BlendMaskInvertName");
    public static string BlendMaskInvertDesc => GetString("BlendMaskInvertDesc");
    /// <summary>
    /// A run of keys sharing one prefix starts here and continues through the settings-view texts.
    /// Speed and Pitch come first as parameter pairs, each key spelling out the full prefix.
    /// </summary>
    public static string VOICEPEAKVoiceParameterSpeedName => GetString("VOICEPEAKVoiceParameterSpeedName");
    public static string VOICEPEAKVoiceParameterSpeedDesc => GetString("VOICEPEAKVoiceParameterSpeedDesc");
    public static string VOICEPEAKVoiceParameterPitchName => GetString("VOICEPEAKVoiceParameterPitchName");
    public static string VOICEPEAKVoiceParameterPitchDesc => GetString("VOICEPEAKVoiceParameterPitchDesc");
    /// <summary>
    /// Fifteen emotion Name/Desc pairs, from Happy through Tsuntsun. Some of these words are
    /// romanized terms, and they are used exactly as written; each literal must match its entry
    /// character for character, since nothing here normalizes case or spelling.
    /// </summary>
    public static string VOICEPEAKEmotionHappyName => GetString("VOICEPEAKEmotionHappyName");
    public static string VOICEPEAKEmotionHappyDesc => GetString("VOICEPEAKEmotionHappyDesc");
    public static string VOICEPEAKEmotionFunName => GetString("VOICEPEAKEmotionFunName");
    public static string VOICEPEAKEmotionFunDesc => GetString("VOICEPEAKEmotionFunDesc");
    public static string VOICEPEAKEmotionAngryName => GetString("VOICEPEAKEmotionAngryName");
    public static string VOICEPEAKEmotionAngryDesc => GetString("VOICEPEAKEmotionAngryDesc");
    public static string VOICEPEAKEmotionSadName => GetString("VOICEPEAKEmotionSadName");
    public static string VOICEPEAKEmotionSadDesc => GetString("VOICEPEAKEmotionSadDesc");
    public static string VOICEPEAKEmotionCryingName => GetString("VOICEPEAKEmotionCryingName");
    public static string VOICEPEAKEmotionCryingDesc => GetString("VOICEPEAKEmotionCryingDesc");
    public static string VOICEPEAKEmotionSulkyName => GetString("VOICEPEAKEmotionSulkyName");
    public static string VOICEPEAKEmotionSulkyDesc => GetString("VOICEPEAKEmotionSulkyDesc");
    public static string VOICEPEAKEmotionOchoushimonoName => GetString("VOICEPEAKEmotionOchoushimonoName");
    public static string VOICEPEAKEmotionOchoushimonoDesc => GetString("VOICEPEAKEmotionOchoushimonoDesc");
    public static string VOICEPEAKEmotionAstonishedName => GetString("VOICEPEAKEmotionAstonishedName");
    public static string VOICEPEAKEmotionAstonishedDesc => GetString("VOICEPEAKEmotionAstonishedDesc");
    public static string VOICEPEAKEmotionFirmName => GetString("VOICEPEAKEmotionFirmName");
    public static string VOICEPEAKEmotionFirmDesc => GetString("VOICEPEAKEmotionFirmDesc");
    public static string VOICEPEAKEmotionLiveName => GetString("VOICEPEAKEmotionLiveName");
    public static string VOICEPEAKEmotionLiveDesc => GetString("VOICEPEAKEmotionLiveDesc");
    public static string VOICEPEAKEmotionSoftName => GetString("VOICEPEAKEmotionSoftName");
    public static string VOICEPEAKEmotionSoftDesc => GetString("VOICEPEAKEmotionSoftDesc");
    public static string VOICEPEAKEmotionAmaamaName => GetString("VOICEPEAKEmotionAmaamaName");
    public static string VOICEPEAKEmotionAmaamaDesc => GetString("VOICEPEAKEmotionAmaamaDesc");
    public static string VOICEPEAKEmotionAoriName => GetString("VOICEPEAKEmotionAoriName");
    public static string VOICEPEAKEmotionAoriDesc => GetString("VOICEPEAKEmotionAoriDesc");
    public static string VOICEPEAKEmotionHisohisoName => GetString("VOICEPEAKEmotionHisohisoName");
    public static string VOICEPEAKEmotionHisohisoDesc => GetString("VOICEPEAKEmotionHisohisoDesc");
    public static string VOICEPEAKEmotionTsuntsunName => GetString("VOICEPEAKEmotionTsuntsunName");
    public static string VOICEPEAKEmotionTsuntsunDesc => GetString("VOICEPEAKEmotionTsuntsunDesc");
    /// <summary>
    /// From here to the settings keys, every entry is a Name key with no Desc partner. A single
    /// literal per voice label is all this class offers for these entries.
    /// </summary>
    public static string VOICEPEAKAsumiShuoName => GetString("VOICEPEAKAsumiShuoName");
    public static string VOICEPEAKAsumiRiriseName => GetString("VOICEPEAKAsumiRiriseName");
    public static string VOICEPEAKFrimomenName => GetString("VOICEPEAKFrimomenName");
    public static string VOICEPEAKTohokuZunkoName => GetString("VOICEPEAKTohokuZunkoName");
    public static string VOICEPEAKZundamonName => GetString("VOICEPEAKZundamonName");
    /// <summary>
    /// Each of the two child series starts with an unnumbered key and then goes from 1 to 9, ten
    /// keys per series. The adult series below start directly at 1 and have no unnumbered key. So a
    /// caller that builds a key from a number can map 0 to nothing in the adult series, and to
    /// nothing in the child series unless the unnumbered entry is chosen explicitly.
    /// </summary>
    public static string VOICEPEAKJapaneseMaleChildName => GetString("VOICEPEAKJapaneseMaleChildName");
    public static string VOICEPEAKJapaneseMaleChild1Name => GetString("VOICEPEAKJapaneseMaleChild1Name");
    public static string VOICEPEAKJapaneseMaleChild2Name => GetString("VOICEPEAKJapaneseMaleChild2Name");
    public static string VOICEPEAKJapaneseMaleChild3Name => GetString("VOICEPEAKJapaneseMaleChild3Name");
    public static string VOICEPEAKJapaneseMaleChild4Name => GetString("VOICEPEAKJapaneseMaleChild4Name");
    public static string VOICEPEAKJapaneseMaleChild5Name => GetString("VOICEPEAKJapaneseMaleChild5Name");
    public static string VOICEPEAKJapaneseMaleChild6Name => GetString("VOICEPEAKJapaneseMaleChild6Name");
    public static string VOICEPEAKJapaneseMaleChild7Name => GetString("VOICEPEAKJapaneseMaleChild7Name");
    public static string VOICEPEAKJapaneseMaleChild8Name => GetString("VOICEPEAKJapaneseMaleChild8Name");
    public static string VOICEPEAKJapaneseMaleChild9Name => GetString("VOICEPEAKJapaneseMaleChild9Name");
    public static string VOICEPEAKJapaneseFemaleChildName => GetString("VOICEPEAKJapaneseFemaleChildName");
    public static string VOICEPEAKJapaneseFemaleChild1Name => GetString("VOICEPEAKJapaneseFemaleChild1Name");
    public static string VOICEPEAKJapaneseFemaleChild2Name => GetString("VOICEPEAKJapaneseFemaleChild2Name");
    public static string VOICEPEAKJapaneseFemaleChild3Name => GetString("VOICEPEAKJapaneseFemaleChild3Name");
    public static string VOICEPEAKJapaneseFemaleChild4Name => GetString("VOICEPEAKJapaneseFemaleChild4Name");
    public static string VOICEPEAKJapaneseFemaleChild5Name => GetString("VOICEPEAKJapaneseFemaleChild5Name");
    public static string VOICEPEAKJapaneseFemaleChild6Name => GetString("VOICEPEAKJapaneseFemaleChild6Name");
    public static string VOICEPEAKJapaneseFemaleChild7Name => GetString("VOICEPEAKJapaneseFemaleChild7Name");
    public static string VOICEPEAKJapaneseFemaleChild8Name => GetString("VOICEPEAKJapaneseFemaleChild8Name");
    public static string VOICEPEAKJapaneseFemaleChild9Name => GetString("VOICEPEAKJapaneseFemaleChild9Name");
    /// <summary>
    /// Adult series: nine numbered keys each for male and female, 1 through 9. No index or
    /// collection is exposed, so reaching entry 7, for example, means naming the property that ends
    /// in 7Name directly.
    /// </summary>
    public static string VOICEPEAKJapaneseMale1Name => GetString("VOICEPEAKJapaneseMale1Name");
    public static string VOICEPEAKJapaneseMale2Name => GetString("VOICEPEAKJapaneseMale2Name");
    public static string VOICEPEAKJapaneseMale3Name => GetString("VOICEPEAKJapaneseMale3Name");
    public static string VOICEPEAKJapaneseMale4Name => GetString("VOICEPEAKJapaneseMale4Name");
    public static string VOICEPEAKJapaneseMale5Name => GetString("VOICEPEAKJapaneseMale5Name");
    public static string VOICEPEAKJapaneseMale6Name => GetString("VOICEPEAKJapaneseMale6Name");
    public static string VOICEPEAKJapaneseMale7Name => GetString("VOICEPEAKJapaneseMale7Name");
    public static string VOICEPEAKJapaneseMale8Name => GetString("VOICEPEAKJapaneseMale8Name");
    public static string VOICEPEAKJapaneseMale9Name => GetString("VOICEPEAKJapaneseMale9Name");
    public static string VOICEPEAKJapaneseFemale1Name => GetString("VOICEPEAKJapaneseFemale1Name");
    public static string VOICEPEAKJapaneseFemale2Name => GetString("VOICEPEAKJapaneseFemale2Name");
    public static string VOICEPEAKJapaneseFemale3Name => GetString("VOICEPEAKJapaneseFemale3Name");
    public static string VOICEPEAKJapaneseFemale4Name => GetString("VOICEPEAKJapaneseFemale4Name");
    public static string VOICEPEAKJapaneseFemale5Name => GetString("VOICEPEAKJapaneseFemale5Name");
    public static string VOICEPEAKJapaneseFemale6Name => GetString("VOICEPEAKJapaneseFemale6Name");
    public static string VOICEPEAKJapaneseFemale7Name => GetString("VOICEPEAKJapaneseFemale7Name");
    public static string VOICEPEAKJapaneseFemale8Name => GetString("VOICEPEAKJapaneseFemale8Name");
    public static string VOICEPEAKJapaneseFemale9Name => GetString("VOICEPEAKJapaneseFemale9Name");
    public static string VOICEPEAKSettingsName => GetString("VOICEPEAKSettingsName");
    public static string VOICEPEAKLoadingMessage => GetString("VOICEPEAKLoadingMessage");
    public static string VOICEPEAKCharactersMessage => GetString("VOICEPEAKCharactersMessage");
    public static string VOICEPEAKSettingsViewExpanderHeader => GetString("VOICEPEAKSettingsViewExpanderHeader");
    public static string VOICEPEAKSettingsViewCharactersCountLabelContent => GetString("VOICEPEAKSettingsViewCharactersCountLabelContent");
    public static string VOICEPEAKSettingsViewGroupBoxHeader => GetString("VOICEPEAKSettingsViewGroupBoxHeader");
    public static string VOICEPEAKSettingsViewAbout => GetString("VOICEPEAKSettingsViewAbout");
    public static string VOICEPEAKSettingsViewCopyrights => GetString("VOICEPEAKSettingsViewCopyrights");
    public static string VOICEPEAKSettingsViewHelpTitle => GetString("VOICEPEAKSettingsViewHelpTitle");
    public static string VOICEPEAKSettingsViewReloadButtonToolTip => GetString("VOICEPEAKSettingsViewReloadButtonToolTip");
    /// <summary>
    /// A second settings-view group with its own prefix. It holds texts for an expander header, two
    /// character labels, reload tooltip and reloading message, characters message, about texts and
    /// a help title. Its keys follow the same literal-equals-name rule as the rest.
    /// </summary>
    public static string CeVIOSettingsViewExpanderHeader => GetString("CeVIOSettingsViewExpanderHeader");
    public static string CeVIOSettingsViewCeVIOCharacterLabelContent => GetString("CeVIOSettingsViewCeVIOCharacterLabelContent");
    public static string CeVIOSettingsViewCeVIOAICharacterLabelContent => GetString("CeVIOSettingsViewCeVIOAICharacterLabelContent");
    public static string CeVIOSettingsViewReloadButtonToolTip => GetString("CeVIOSettingsViewReloadButtonToolTip");
    public static string CeVIOSettingsViewReloadingMessage => GetString("CeVIOSettingsViewReloadingMessage");
    public static string CeVIOSettingsViewCharactersMessage => GetString("CeVIOSettingsViewCharactersMessage");
    public static string CeVIOSettingsViewAbout => GetString("CeVIOSettingsViewAbout");
    public static string CeVIOSettingsViewAboutMessage => GetString("CeVIOSettingsViewAboutMessage");
    public static string CeVIOSettingsViewHelpTitle => GetString("CeVIOSettingsViewHelpTitle");
    /// <summary>
    /// A third settings group, seven keys covering characters message and label, reloading message,
    /// reload tooltip, about header and message, and help title. Its About key is named
    /// GroupBoxHeader instead of matching the sibling groups, so each group's key names are looked
    /// up independently and cannot be shared.
    /// </summary>
    public static string AIVOICESettingsCharactersMessage => GetString("AIVOICESettingsCharactersMessage");
    public static string AIVOICESettingsViewCharactersLabelContent => GetString("AIVOICESettingsViewCharactersLabelContent");
    public static string AIVOICESettingsReloadingMessage => GetString("AIVOICESettingsReloadingMessage");
    public static string AIVOICESettingsReloadButtonToolTip => GetString("AIVOICESettingsReloadButtonToolTip");
    public static string AIVOICESettingsViewAboutGroupBoxHeader => GetString("AIVOICESettingsViewAboutGroupBoxHeader");
    public static string AIVOICESettingsViewAboutMessage => GetString("AIVOICESettingsViewAboutMessage");
    public static string AIVOICESettingsViewHelpTitle => GetString("AIVOICESettingsViewHelpTitle");
    /// <summary>
    /// The last property is a single Speed Name key under yet another prefix, with no Desc partner.
    /// New properties can go after it or anywhere else in the class, provided each literal matches
    /// an entry that GetString can resolve.
    /// </summary>
    public static string YomiteProgramVoiceParameterSpeedName => GetString("YomiteProgramVoiceParameterSpeedName");
}
