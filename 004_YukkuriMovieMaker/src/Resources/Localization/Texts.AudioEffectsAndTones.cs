/*
 * Exposes display strings for tone presets, audio effects and their parameters, a layer label
 * click mode setting and a four-channel linear transfer effect, as static read-only properties on
 * the partial Texts class. Every property is expression-bodied and passes GetString a string
 * literal spelled exactly like the property's own name, so each read makes a fresh call and
 * nothing is stored here. Callers that keep a returned string hold that value only. They must read
 * the property again to pick up whatever GetString returns later.
 */
namespace YukkuriMovieMaker.Resources.Localization
{
    public partial class Texts : global::YukkuriMovieMaker.Plugin.ILocalizePlugin
    {
        /// <summary>
        /// The tone description properties differ only in the literal they pass, running from
        /// ToneFS3Desc to ToneC8Desc. There is no table or loop behind them, so supporting another
        /// tone means adding one more property whose name and literal match.
        /// </summary>
        public static string ToneFS3Desc => GetString("ToneFS3Desc");
        public static string ToneG3Desc => GetString("ToneG3Desc");
        public static string ToneGS3Desc => GetString("ToneGS3Desc");
        public static string ToneA3Desc => GetString("ToneA3Desc");
        public static string ToneAS3Desc => GetString("ToneAS3Desc");
        public static string ToneB3Desc => GetString("ToneB3Desc");
        /// <summary>
        /// Reading ToneC4Desc, for example, runs GetString("ToneC4Desc") and returns that call's
        /// result unchanged. The property adds no formatting, fallback or null handling of its own.
        /// </summary>
        public static string ToneC4Desc => GetString("ToneC4Desc");
        public static string ToneCS4Desc => GetString("ToneCS4Desc");
        public static string ToneD4Desc => GetString("ToneD4Desc");
        public static string ToneDS4Desc => GetString("ToneDS4Desc");
        public static string ToneE4Desc => GetString("ToneE4Desc");
        public static string ToneF4Desc => GetString("ToneF4Desc");
        public static string ToneFS4Desc => GetString("ToneFS4Desc");
        public static string ToneG4Desc => GetString("ToneG4Desc");
        public static string ToneGS4Desc => GetString("ToneGS4Desc");
        public static string ToneA4Desc => GetString("ToneA4Desc");
        public static string ToneAS4Desc => GetString("ToneAS4Desc");
        public static string ToneB4Desc => GetString("ToneB4Desc");
        public static string ToneC5Desc => GetString("ToneC5Desc");
        public static string ToneCS5Desc => GetString("ToneCS5Desc");
        public static string ToneD5Desc => GetString("ToneD5Desc");
        public static string ToneDS5Desc => GetString("ToneDS5Desc");
        public static string ToneE5Desc => GetString("ToneE5Desc");
        public static string ToneF5Desc => GetString("ToneF5Desc");
        public static string ToneFS5Desc => GetString("ToneFS5Desc");
        public static string ToneG5Desc => GetString("ToneG5Desc");
        public static string ToneGS5Desc => GetString("ToneGS5Desc");
        public static string ToneA5Desc => GetString("ToneA5Desc");
        public static string ToneAS5Desc => GetString("ToneAS5Desc");
        public static string ToneB5Desc => GetString("ToneB5Desc");
        public static string ToneC6Desc => GetString("ToneC6Desc");
        public static string ToneCS6Desc => GetString("ToneCS6Desc");
        public static string ToneD6Desc => GetString("ToneD6Desc");
        public static string ToneDS6Desc => GetString("ToneDS6Desc");
        public static string ToneE6Desc => GetString("ToneE6Desc");
        public static string ToneF6Desc => GetString("ToneF6Desc");
        public static string ToneFS6Desc => GetString("ToneFS6Desc");
        public static string ToneG6Desc => GetString("ToneG6Desc");
        public static string ToneGS6Desc => GetString("ToneGS6Desc");
        public static string ToneA6Desc => GetString("ToneA6Desc");
        public static string ToneAS6Desc => GetString("ToneAS6Desc");
        public static string ToneB6Desc => GetString("ToneB6Desc");
        public static string ToneC7Desc => GetString("ToneC7Desc");
        public static string ToneCS7Desc => GetString("ToneCS7Desc");
        public static string ToneD7Desc => GetString("ToneD7Desc");
        public static string ToneDS7Desc => GetString("ToneDS7Desc");
        public static string ToneE7Desc => GetString("ToneE7Desc");
        public static string ToneF7Desc => GetString("ToneF7Desc");
        public static string ToneFS7Desc => GetString("ToneFS7Desc");
        public static string ToneG7Desc => GetString("ToneG7Desc");
        public static string ToneGS7Desc => GetString("ToneGS7Desc");
        public static string ToneA7Desc => GetString("ToneA7Desc");
        public static string ToneAS7Desc => GetString("ToneAS7Desc");
        public static string ToneB7Desc => GetString("ToneB7Desc");
        public static string ToneC8Desc => GetString("ToneC8Desc");
        /// <summary>
        /// Name and Desc properties come in pairs. Renaming a property through a refactoring tool
        /// leaves its string literal as it was, because the key is a literal rather than nameof, so
        /// the looked-up key stays the old one.
        /// </summary>
        public static string AcousticWaveToneName => GetString("AcousticWaveToneName");
        public static string AcousticWaveToneDesc => GetString("AcousticWaveToneDesc");
        /// <summary>
        /// The custom tone has its own Name and Desc keys alongside the fixed tones above,
        /// following the same one-property-per-key rule.
        /// </summary>
        public static string ToneCustomName => GetString("ToneCustomName");
        public static string ToneCustomDesc => GetString("ToneCustomDesc");
        /// <summary>
        /// From here each effect usually starts with an effect-level Name key, followed by a Name
        /// and Desc pair for each of its parameters. Keeping that naming keeps the key list
        /// predictable when adding effects.
        /// </summary>
        public static string MonauralEffectName => GetString("MonauralEffectName");
        public static string MonauralEffectLRRatioName => GetString("MonauralEffectLRRatioName");
        public static string MonauralEffectLRRatioDesc => GetString("MonauralEffectLRRatioDesc");
        public static string PitchEffectName => GetString("PitchEffectName");
        public static string PitchEffectPitchName => GetString("PitchEffectPitchName");
        public static string PitchEffectPitchDesc => GetString("PitchEffectPitchDesc");
        /// <summary>
        /// These two keys cover the playback rate parameter and follow the same parameter Name and
        /// Desc pattern as the pitch keys above.
        /// </summary>
        public static string TimeStretchEffectPlaybackRateName => GetString("TimeStretchEffectPlaybackRateName");
        public static string TimeStretchEffectPlaybackRateDesc => GetString("TimeStretchEffectPlaybackRateDesc");
        public static string BitCrusherEffectName => GetString("BitCrusherEffectName");
        public static string BitCrusherEffectBitDepthName => GetString("BitCrusherEffectBitDepthName");
        public static string BitCrusherEffectBitDepthDesc => GetString("BitCrusherEffectBitDepthDesc");
        /// <summary>
        /// The three click modes each have a Name key and a Desc key. All three names come first,
        /// then all three descriptions, so a new mode needs an entry added in both runs to stay
        /// consistent.
        /// </summary>
        public static string LayerLabelClickModeDefaultName => GetString("LayerLabelClickModeDefaultName");
        public static string LayerLabelClickModeOpenPopupName => GetString("LayerLabelClickModeOpenPopupName");
        public static string LayerLabelClickModeToggleVisibilityName => GetString("LayerLabelClickModeToggleVisibilityName");
        public static string LayerLabelClickModeDefaultDesc => GetString("LayerLabelClickModeDefaultDesc");
        public static string LayerLabelClickModeOpenPopupDesc => GetString("LayerLabelClickModeOpenPopupDesc");
        public static string LayerLabelClickModeToggleVisibilityDesc => GetString("LayerLabelClickModeToggleVisibilityDesc");
        /// <summary>
        /// This key holds the label text for the click mode setting itself rather than for any
        /// single mode.
        /// </summary>
        public static string LayerLabelClickModeLabelContent => GetString("LayerLabelClickModeLabelContent");
        /// <summary>
        /// The low-pass, high-pass, band-pass and notch groups each expose only Frequency and Q
        /// pairs. The shelf and peak groups add a Gain pair, so a new filter of either kind should
        /// copy the matching group.
        /// </summary>
        public static string LowPassFilterEffectName => GetString("LowPassFilterEffectName");
        public static string LowPassFilterEffectFrequencyName => GetString("LowPassFilterEffectFrequencyName");
        public static string LowPassFilterEffectFrequencyDesc => GetString("LowPassFilterEffectFrequencyDesc");
        public static string LowPassFilterEffectQName => GetString("LowPassFilterEffectQName");
        public static string LowPassFilterEffectQDesc => GetString("LowPassFilterEffectQDesc");
        public static string HighPassFilterEffectName => GetString("HighPassFilterEffectName");
        public static string HighPassFilterEffectFrequencyName => GetString("HighPassFilterEffectFrequencyName");
        public static string HighPassFilterEffectFrequencyDesc => GetString("HighPassFilterEffectFrequencyDesc");
        public static string HighPassFilterEffectQName => GetString("HighPassFilterEffectQName");
        public static string HighPassFilterEffectQDesc => GetString("HighPassFilterEffectQDesc");
        public static string HighShelfFilterEffectName => GetString("HighShelfFilterEffectName");
        public static string HighShelfFilterEffectFrequencyName => GetString("HighShelfFilterEffectFrequencyName");
        public static string HighShelfFilterEffectFrequencyDesc => GetString("HighShelfFilterEffectFrequencyDesc");
        public static string HighShelfFilterEffectQName => GetString("HighShelfFilterEffectQName");
        public static string HighShelfFilterEffectQDesc => GetString("HighShelfFilterEffectQDesc");
        public static string HighShelfFilterEffectGainName => GetString("HighShelfFilterEffectGainName");
        public static string HighShelfFilterEffectGainDesc => GetString("HighShelfFilterEffectGainDesc");
        public static string LowShelfFilterEffectName => GetString("LowShelfFilterEffectName");
        public static string LowShelfFilterEffectFrequencyName => GetString("LowShelfFilterEffectFrequencyName");
        public static string LowShelfFilterEffectFrequencyDesc => GetString("LowShelfFilterEffectFrequencyDesc");
        public static string LowShelfFilterEffectQName => GetString("LowShelfFilterEffectQName");
        public static string LowShelfFilterEffectQDesc => GetString("LowShelfFilterEffectQDesc");
        public static string LowShelfFilterEffectGainName => GetString("LowShelfFilterEffectGainName");
        public static string LowShelfFilterEffectGainDesc => GetString("LowShelfFilterEffectGainDesc");
        /// <summary>
        /// This Strength key carries no effect prefix, unlike the keys around it, and it is read by
        /// whatever code names this property.
        /// </summary>
        public static string WetDryFilterStrengthName => GetString("WetDryFilterStrengthName");
        public static string WetDryFilterStrengthDesc => GetString("WetDryFilterStrengthDesc");
        public static string BandPassFilterEffectName => GetString("BandPassFilterEffectName");
        public static string BandPassFilterEffectFrequencyName => GetString("BandPassFilterEffectFrequencyName");
        public static string BandPassFilterEffectFrequencyDesc => GetString("BandPassFilterEffectFrequencyDesc");
        public static string BandPassFilterEffectQName => GetString("BandPassFilterEffectQName");
        public static string BandPassFilterEffectQDesc => GetString("BandPassFilterEffectQDesc");
        public static string NotchFilterEffectName => GetString("NotchFilterEffectName");
        public static string NotchFilterEffectFrequencyName => GetString("NotchFilterEffectFrequencyName");
        public static string NotchFilterEffectFrequencyDesc => GetString("NotchFilterEffectFrequencyDesc");
        public static string NotchFilterEffectQName => GetString("NotchFilterEffectQName");
        public static string NotchFilterEffectQDesc => GetString("NotchFilterEffectQDesc");
        public static string PeakFilterEffectName => GetString("PeakFilterEffectName");
        public static string PeakFilterEffectFrequencyName => GetString("PeakFilterEffectFrequencyName");
        public static string PeakFilterEffectFrequencyDesc => GetString("PeakFilterEffectFrequencyDesc");
        public static string PeakFilterEffectQName => GetString("PeakFilterEffectQName");
        public static string PeakFilterEffectQDesc => GetString("PeakFilterEffectQDesc");
        public static string PeakFilterEffectGainName => GetString("PeakFilterEffectGainName");
        public static string PeakFilterEffectGainDesc => GetString("PeakFilterEffectGainDesc");
        /// <summary>
        /// The compressor has six parameter pairs: ratio, threshold, makeup gain, attack, release
        /// and minimum amplitude in decibels. Each is read independently, and their order here does
        /// not affect lookup.
        /// </summary>
        public static string CompressorEffectName => GetString("CompressorEffectName");
        public static string CompressorEffectRatioName => GetString("CompressorEffectRatioName");
        public static string CompressorEffectRatioDesc => GetString("CompressorEffectRatioDesc");
        public static string CompressorEffectThresholdName => GetString("CompressorEffectThresholdName");
        public static string CompressorEffectThresholdDesc => GetString("CompressorEffectThresholdDesc");
        public static string CompressorEffectMakeupGainName => GetString("CompressorEffectMakeupGainName");
        public static string CompressorEffectMakeupGainDesc => GetString("CompressorEffectMakeupGainDesc");
        public static string CompressorEffectAttackName => GetString("CompressorEffectAttackName");
        public static string CompressorEffectAttackDesc => GetString("CompressorEffectAttackDesc");
        public static string CompressorEffectReleaseName => GetString("CompressorEffectReleaseName");
        public static string CompressorEffectReleaseDesc => GetString("CompressorEffectReleaseDesc");
        public static string CompressorEffectMinAmplitudeDbName => GetString("CompressorEffectMinAmplitudeDbName");
        public static string CompressorEffectMinAmplitudeDbDesc => GetString("CompressorEffectMinAmplitudeDbDesc");
        /// <summary>
        /// The wah-wah group and the auto-wah group below share Min and Max frequency, Q and
        /// Strength keys. Wah-wah adds an LFO frequency, while auto-wah adds attack and release
        /// times, so the two sets are separate and not interchangeable.
        /// </summary>
        public static string WahWahEffectName => GetString("WahWahEffectName");
        public static string WahWahEffectLfoFrequencyName => GetString("WahWahEffectLfoFrequencyName");
        public static string WahWahEffectLfoFrequencyDesc => GetString("WahWahEffectLfoFrequencyDesc");
        public static string WahWahEffectMinFrequencyName => GetString("WahWahEffectMinFrequencyName");
        public static string WahWahEffectMinFrequencyDesc => GetString("WahWahEffectMinFrequencyDesc");
        public static string WahWahEffectMaxFrequencyName => GetString("WahWahEffectMaxFrequencyName");
        public static string WahWahEffectMaxFrequencyDesc => GetString("WahWahEffectMaxFrequencyDesc");
        public static string WahWahEffectQName => GetString("WahWahEffectQName");
        public static string WahWahEffectQDesc => GetString("WahWahEffectQDesc");
        public static string WahWahEffectStrengthName => GetString("WahWahEffectStrengthName");
        public static string WahWahEffectStrengthDesc => GetString("WahWahEffectStrengthDesc");
        public static string AutoWahEffectName => GetString("AutoWahEffectName");
        public static string AutoWahEffectMinFrequencyName => GetString("AutoWahEffectMinFrequencyName");
        public static string AutoWahEffectMinFrequencyDesc => GetString("AutoWahEffectMinFrequencyDesc");
        public static string AutoWahEffectMaxFrequencyName => GetString("AutoWahEffectMaxFrequencyName");
        public static string AutoWahEffectMaxFrequencyDesc => GetString("AutoWahEffectMaxFrequencyDesc");
        public static string AutoWahEffectQName => GetString("AutoWahEffectQName");
        public static string AutoWahEffectQDesc => GetString("AutoWahEffectQDesc");
        public static string AutoWahEffectStrengthName => GetString("AutoWahEffectStrengthName");
        public static string AutoWahEffectStrengthDesc => GetString("AutoWahEffectStrengthDesc");
        public static string AutoWahEffectAttackTimeName => GetString("AutoWahEffectAttackTimeName");
        public static string AutoWahEffectAttackTimeDesc => GetString("AutoWahEffectAttackTimeDesc");
        public static string AutoWahEffectReleaseTimeName => GetString("AutoWahEffectReleaseTimeName");
        public static string AutoWahEffectReleaseTimeDesc => GetString("AutoWahEffectReleaseTimeDesc");
        /// <summary>
        /// The phaser reuses the same parameter shape as wah-wah: LFO frequency, min and max
        /// frequency, Q and strength. Each has its own prefixed key, so the texts can differ per
        /// effect.
        /// </summary>
        public static string PhaserEffectName => GetString("PhaserEffectName");
        public static string PhaserEffectLfoFrequencyName => GetString("PhaserEffectLfoFrequencyName");
        public static string PhaserEffectLfoFrequencyDesc => GetString("PhaserEffectLfoFrequencyDesc");
        public static string PhaserEffectMinFrequencyName => GetString("PhaserEffectMinFrequencyName");
        public static string PhaserEffectMinFrequencyDesc => GetString("PhaserEffectMinFrequencyDesc");
        public static string PhaserEffectMaxFrequencyName => GetString("PhaserEffectMaxFrequencyName");
        public static string PhaserEffectMaxFrequencyDesc => GetString("PhaserEffectMaxFrequencyDesc");
        public static string PhaserEffectQName => GetString("PhaserEffectQName");
        public static string PhaserEffectQDesc => GetString("PhaserEffectQDesc");
        public static string PhaserEffectStrengthName => GetString("PhaserEffectStrengthName");
        public static string PhaserEffectStrengthDesc => GetString("PhaserEffectStrengthDesc");
        /// <summary>
        /// The tremolo has four parameter pairs: frequency, depth, index and strength.
        /// </summary>
        public static string TremoloEffectName => GetString("TremoloEffectName");
        public static string TremoloEffectFrequencyName => GetString("TremoloEffectFrequencyName");
        public static string TremoloEffectFrequencyDesc => GetString("TremoloEffectFrequencyDesc");
        public static string TremoloEffectDepthName => GetString("TremoloEffectDepthName");
        public static string TremoloEffectDepthDesc => GetString("TremoloEffectDepthDesc");
        public static string TremoloEffectIndexName => GetString("TremoloEffectIndexName");
        public static string TremoloEffectIndexDesc => GetString("TremoloEffectIndexDesc");
        public static string TremoloEffectStrengthName => GetString("TremoloEffectStrengthName");
        public static string TremoloEffectStrengthDesc => GetString("TremoloEffectStrengthDesc");
        /// <summary>
        /// The vibrato group lists Strength before LfoFrequency and Width. Property order within
        /// the class has no effect on behavior, since every property is self-contained.
        /// </summary>
        public static string VibratoEffectName => GetString("VibratoEffectName");
        public static string VibratoEffectStrengthName => GetString("VibratoEffectStrengthName");
        public static string VibratoEffectStrengthDesc => GetString("VibratoEffectStrengthDesc");
        public static string VibratoEffectLfoFrequencyName => GetString("VibratoEffectLfoFrequencyName");
        public static string VibratoEffectLfoFrequencyDesc => GetString("VibratoEffectLfoFrequencyDesc");
        public static string VibratoEffectWidthName => GetString("VibratoEffectWidthName");
        public static string VibratoEffectWidthDesc => GetString("VibratoEffectWidthDesc");
        /// <summary>
        /// The flanger has six parameter pairs, the last of which, Inverted, has a Name and Desc
        /// pair like any numeric parameter.
        /// </summary>
        public static string FlangerEffectName => GetString("FlangerEffectName");
        public static string FlangerEffectStrengthName => GetString("FlangerEffectStrengthName");
        public static string FlangerEffectStrengthDesc => GetString("FlangerEffectStrengthDesc");
        public static string FlangerEffectLfoFrequencyName => GetString("FlangerEffectLfoFrequencyName");
        public static string FlangerEffectLfoFrequencyDesc => GetString("FlangerEffectLfoFrequencyDesc");
        public static string FlangerEffectWidthName => GetString("FlangerEffectWidthName");
        public static string FlangerEffectWidthDesc => GetString("FlangerEffectWidthDesc");
        public static string FlangerEffectDepthName => GetString("FlangerEffectDepthName");
        public static string FlangerEffectDepthDesc => GetString("FlangerEffectDepthDesc");
        public static string FlangerEffectFeedbackName => GetString("FlangerEffectFeedbackName");
        public static string FlangerEffectFeedbackDesc => GetString("FlangerEffectFeedbackDesc");
        public static string FlangerEffectInvertedName => GetString("FlangerEffectInvertedName");
        public static string FlangerEffectInvertedDesc => GetString("FlangerEffectInvertedDesc");
        /// <summary>
        /// The delay group and the echo group below expose the same three parameters, strength,
        /// delay and feedback, under separate prefixes.
        /// </summary>
        public static string DelayEffectName => GetString("DelayEffectName");
        public static string DelayEffectStrengthName => GetString("DelayEffectStrengthName");
        public static string DelayEffectStrengthDesc => GetString("DelayEffectStrengthDesc");
        public static string DelayEffectDelayName => GetString("DelayEffectDelayName");
        public static string DelayEffectDelayDesc => GetString("DelayEffectDelayDesc");
        public static string DelayEffectFeedbackName => GetString("DelayEffectFeedbackName");
        public static string DelayEffectFeedbackDesc => GetString("DelayEffectFeedbackDesc");
        public static string EchoEffectName => GetString("EchoEffectName");
        public static string EchoEffectStrengthName => GetString("EchoEffectStrengthName");
        public static string EchoEffectStrengthDesc => GetString("EchoEffectStrengthDesc");
        public static string EchoEffectDelayName => GetString("EchoEffectDelayName");
        public static string EchoEffectDelayDesc => GetString("EchoEffectDelayDesc");
        public static string EchoEffectFeedbackName => GetString("EchoEffectFeedbackName");
        public static string EchoEffectFeedbackDesc => GetString("EchoEffectFeedbackDesc");
        /// <summary>
        /// The distortion keys are split by two unrelated properties, and the mode pair follows
        /// them. Since each property is looked up on its own, this interleaving changes nothing at
        /// run time.
        /// </summary>
        public static string DistortionEffectName => GetString("DistortionEffectName");
        public static string DistortionEffectStrengthName => GetString("DistortionEffectStrengthName");
        public static string DistortionEffectStrengthDesc => GetString("DistortionEffectStrengthDesc");
        public static string DistortionEffectInputGainName => GetString("DistortionEffectInputGainName");
        public static string DistortionEffectInputGainDesc => GetString("DistortionEffectInputGainDesc");
        public static string DistortionEffectOutputGainName => GetString("DistortionEffectOutputGainName");
        public static string DistortionEffectOutputGainDesc => GetString("DistortionEffectOutputGainDesc");
        public static string ITVOICETermsLabel => GetString("ITVOICETermsLabel");
        public static string ITVOICEDescription => GetString("ITVOICEDescription");
        public static string DistortionEffectModeName => GetString("DistortionEffectModeName");
        public static string DistortionEffectModeDesc => GetString("DistortionEffectModeDesc");
        /// <summary>
        /// The tube distortion group repeats strength, input gain and output gain from the plain
        /// distortion group, and adds Q, Dist, Rh and Rl pairs, whose names are used as they stand.
        /// </summary>
        public static string TubeDistortionEffectName => GetString("TubeDistortionEffectName");
        public static string TubeDistortionEffectStrengthName => GetString("TubeDistortionEffectStrengthName");
        public static string TubeDistortionEffectStrengthDesc => GetString("TubeDistortionEffectStrengthDesc");
        public static string TubeDistortionEffectInputGainName => GetString("TubeDistortionEffectInputGainName");
        public static string TubeDistortionEffectInputGainDesc => GetString("TubeDistortionEffectInputGainDesc");
        public static string TubeDistortionEffectOutputGainName => GetString("TubeDistortionEffectOutputGainName");
        public static string TubeDistortionEffectOutputGainDesc => GetString("TubeDistortionEffectOutputGainDesc");
        public static string TubeDistortionEffectQName => GetString("TubeDistortionEffectQName");
        public static string TubeDistortionEffectQDesc => GetString("TubeDistortionEffectQDesc");
        public static string TubeDistortionEffectDistName => GetString("TubeDistortionEffectDistName");
        public static string TubeDistortionEffectDistDesc => GetString("TubeDistortionEffectDistDesc");
        public static string TubeDistortionEffectRhName => GetString("TubeDistortionEffectRhName");
        public static string TubeDistortionEffectRhDesc => GetString("TubeDistortionEffectRhDesc");
        public static string TubeDistortionEffectRlName => GetString("TubeDistortionEffectRlName");
        public static string TubeDistortionEffectRlDesc => GetString("TubeDistortionEffectRlDesc");
        /// <summary>
        /// The robot effect has two parameter pairs, FFT size and hop size, each read through its
        /// own key.
        /// </summary>
        public static string RobotEffectName => GetString("RobotEffectName");
        public static string RobotEffectFftSizeName => GetString("RobotEffectFftSizeName");
        public static string RobotEffectFftSizeDesc => GetString("RobotEffectFftSizeDesc");
        public static string RobotEffectHopSizeName => GetString("RobotEffectHopSizeName");
        public static string RobotEffectHopSizeDesc => GetString("RobotEffectHopSizeDesc");
        /// <summary>
        /// This Name and Desc pair for the bleep tone sits apart from the ToneXXDesc run above and
        /// uses the Name and Desc suffix pattern rather than a description-only key.
        /// </summary>
        public static string ToneBleepName => GetString("ToneBleepName");
        public static string ToneBleepDesc => GetString("ToneBleepDesc");
        public static string JoinToTranslationLabelContent => GetString("JoinToTranslationLabelContent");
        /// <summary>
        /// The linear transfer effect has a Slope and a YIntercept pair for each of red, green,
        /// blue and alpha, which is eight pairs, plus one pair for clamping output. A new channel
        /// parameter therefore needs a Name key and a Desc key.
        /// </summary>
        public static string LinearTransferEffectName => GetString("LinearTransferEffectName");
        public static string LinearTransferEffectRedYInterceptName => GetString("LinearTransferEffectRedYInterceptName");
        public static string LinearTransferEffectRedYInterceptDesc => GetString("LinearTransferEffectRedYInterceptDesc");
        public static string LinearTransferEffectRedSlopeName => GetString("LinearTransferEffectRedSlopeName");
        public static string LinearTransferEffectRedSlopeDesc => GetString("LinearTransferEffectRedSlopeDesc");
        public static string LinearTransferEffectGreenYInterceptName => GetString("LinearTransferEffectGreenYInterceptName");
        public static string LinearTransferEffectGreenYInterceptDesc => GetString("LinearTransferEffectGreenYInterceptDesc");
        public static string LinearTransferEffectGreenSlopeName => GetString("LinearTransferEffectGreenSlopeName");
        public static string LinearTransferEffectGreenSlopeDesc => GetString("LinearTransferEffectGreenSlopeDesc");
        public static string LinearTransferEffectBlueYInterceptName => GetString("LinearTransferEffectBlueYInterceptName");
        public static string LinearTransferEffectBlueYInterceptDesc => GetString("LinearTransferEffectBlueYInterceptDesc");
        public static string LinearTransferEffectBlueSlopeName => GetString("LinearTransferEffectBlueSlopeName");
        public static string LinearTransferEffectBlueSlopeDesc => GetString("LinearTransferEffectBlueSlopeDesc");
        public static string LinearTransferEffectAlphaYInterceptName => GetString("LinearTransferEffectAlphaYInterceptName");
        public static string LinearTransferEffectAlphaYInterceptDesc => GetString("LinearTransferEffectAlphaYInterceptDesc");
        public static string LinearTransferEffectAlphaSlopeName => GetString("LinearTransferEffectAlphaSlopeName");
        public static string LinearTransferEffectAlphaSlopeDesc => GetString("LinearTransferEffectAlphaSlopeDesc");
        public static string LinearTransferEffectClampOutputName => GetString("LinearTransferEffectClampOutputName");
        public static string LinearTransferEffectClampOutputDesc => GetString("LinearTransferEffectClampOutputDesc");
        /// <summary>
        /// These last three properties follow the same rule as the rest: each passes its own name
        /// as the key and returns GetString's result without change.
        /// </summary>
        public static string ChibiShikiJii => GetString("ChibiShikiJii");
        public static string OukaMiko => GetString("OukaMiko");
        public static string Sayo => GetString("Sayo");
    }
}
