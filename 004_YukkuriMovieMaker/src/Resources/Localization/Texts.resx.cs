/*
 * Serves localized interface and message texts through static read-only string properties, each of
 * which passes a fixed key literal to GetString and returns its result unchanged. No state is held
 * in these getters: nothing is stored or cached, so every read is a fresh GetString call and the
 * order in which properties are read does not matter. Keys come in families: plugin-type Name/Desc
 * pairs, command Name/Desc pairs, per-engine voice-parameter and emotion pairs, and single keys
 * for labels, tooltips, headers and messages. The class is declared partial and implements
 * Plugin.ILocalizePlugin.
 */
namespace YukkuriMovieMaker.Resources.Localization {
    public partial class Texts : Plugin.ILocalizePlugin {
        /// <summary>
        /// Every getter below has this shape: the property name and the key literal are the same
        /// text but are independent of each other. Renaming the property alone leaves the literal
        /// as it was, so the lookup still uses the old key. The literal has to be edited together
        /// with the resource entry it names.
        /// </summary>
        public static string PluginSettingsName {
            get {
                // There is no backing field here. A caller that keeps the returned string keeps
                // that copy, while a caller that reads the property again gets whatever GetString
                // returns at that moment.
                return GetString("PluginSettingsName");
            }
        }
        
        /// <summary>
        /// These PluginSettingsView keys are distinct from the PluginLoaderSettingsView keys
        /// further down, even where the texts look alike, as with the open-plugin-folder button.
        /// Editing the resource for one leaves the other unchanged.
        /// </summary>
        public static string PluginSettingsViewExpanderHeader {
            get {
                return GetString("PluginSettingsViewExpanderHeader");
            }
        }
        
        /// <summary>
        /// Increase and decrease priority are two separate keys, and both are tooltips. The
        /// PluginLoaderSettingsView pair near the end is button Content, which is yet another pair
        /// of keys.
        /// </summary>
        public static string PluginSettingsViewIncreasePriorityButtonToolTip {
            get {
                return GetString("PluginSettingsViewIncreasePriorityButtonToolTip");
            }
        }
        
        public static string PluginSettingsViewDecreasePriorityButtonToolTip {
            get {
                return GetString("PluginSettingsViewDecreasePriorityButtonToolTip");
            }
        }
        
        public static string PluginSettingsViewOpenPluginFolderButtonContent {
            get {
                return GetString("PluginSettingsViewOpenPluginFolderButtonContent");
            }
        }
        
        /// <summary>
        /// This starts the plugin-type family, in which each type has a Name key and a Desc key.
        /// Counted here, eleven types follow the pattern, Unknown through TextCompletion. Adding a
        /// type means adding both getters and both resource entries.
        /// </summary>
        public static string PluginTypeUnknownName {
            get {
                return GetString("PluginTypeUnknownName");
            }
        }
        
        /// <summary>
        /// Nothing in this class chooses between the plugin-type pairs. A caller that holds a
        /// plugin type picks which getter to read, so the mapping from type to key lives with the
        /// callers.
        /// </summary>
        public static string PluginTypeUnknownDesc {
            get {
                return GetString("PluginTypeUnknownDesc");
            }
        }
        
        public static string PluginTypeVoiceName {
            get {
                return GetString("PluginTypeVoiceName");
            }
        }
        
        public static string PluginTypeVoiceDesc {
            get {
                return GetString("PluginTypeVoiceDesc");
            }
        }
        
        /// <summary>
        /// The image, audio and video sources each get their own pair, as does the Tachie source
        /// below, rather than sharing one. Their wording can therefore be changed independently.
        /// </summary>
        public static string PluginTypeImageSourceName {
            get {
                return GetString("PluginTypeImageSourceName");
            }
        }
        
        public static string PluginTypeImageSourceDesc {
            get {
                return GetString("PluginTypeImageSourceDesc");
            }
        }
        
        public static string PluginTypeAudioSourceName {
            get {
                return GetString("PluginTypeAudioSourceName");
            }
        }
        
        public static string PluginTypeAudioSourceDesc {
            get {
                return GetString("PluginTypeAudioSourceDesc");
            }
        }
        
        public static string PluginTypeVideoSourceName {
            get {
                return GetString("PluginTypeVideoSourceName");
            }
        }
        
        public static string PluginTypeVideoSourceDesc {
            get {
                return GetString("PluginTypeVideoSourceDesc");
            }
        }
        
        public static string PluginTypeTachieSourceName {
            get {
                return GetString("PluginTypeTachieSourceName");
            }
        }
        
        public static string PluginTypeTachieSourceDesc {
            get {
                return GetString("PluginTypeTachieSourceDesc");
            }
        }
        
        /// <summary>
        /// The video writer pair follows the same Name/Desc pattern. Its two keys are read
        /// separately, so a caller needing both makes two GetString calls.
        /// </summary>
        public static string PluginTypeVideoWriterName {
            get {
                return GetString("PluginTypeVideoWriterName");
            }
        }
        
        public static string PluginTypeVideoWriterDesc {
            get {
                return GetString("PluginTypeVideoWriterDesc");
            }
        }
        
        /// <summary>
        /// Audio effects and video effects are separate types with separate keys. Changing the
        /// wording of one does not carry over to the other.
        /// </summary>
        public static string PluginTypeAudioEffectName {
            get {
                return GetString("PluginTypeAudioEffectName");
            }
        }
        
        public static string PluginTypeAudioEffectDesc {
            get {
                return GetString("PluginTypeAudioEffectDesc");
            }
        }
        
        public static string PluginTypeVideoEffectName {
            get {
                return GetString("PluginTypeVideoEffectName");
            }
        }
        
        public static string PluginTypeVideoEffectDesc {
            get {
                return GetString("PluginTypeVideoEffectDesc");
            }
        }
        
        /// <summary>
        /// Tool is the tenth pair of the family. The next key breaks the run of plugin-type pairs.
        /// </summary>
        public static string PluginTypeToolName {
            get {
                return GetString("PluginTypeToolName");
            }
        }
        
        public static string PluginTypeToolDesc {
            get {
                return GetString("PluginTypeToolDesc");
            }
        }
        
        /// <summary>
        /// CommandLine sits among the plugin-type pairs but has no Desc partner and no PluginType
        /// prefix. A name built as PluginType + type + Name never produces this key, so it has to
        /// be read on its own.
        /// </summary>
        public static string CommandLine {
            get {
                return GetString("CommandLine");
            }
        }
        
        /// <summary>
        /// This is the eleventh plugin-type pair. Because it comes after CommandLine, the plugin
        /// types are not one unbroken block in file order.
        /// </summary>
        public static string PluginTypeTextCompletionName {
            get {
                return GetString("PluginTypeTextCompletionName");
            }
        }
        
        public static string PluginTypeTextCompletionDesc {
            get {
                return GetString("PluginTypeTextCompletionDesc");
            }
        }
        
        /// <summary>
        /// This is a single key for a help-page text in the text-completion settings. The literal
        /// must be copied character for character, because GetString receives exactly this string.
        /// </summary>
        public static string TexrtCompletionServiceSettingsOpenHelpPageText {
            get {
                return GetString("TexrtCompletionServiceSettingsOpenHelpPageText");
            }
        }
        
        /// <summary>
        /// The KoKr language entry has a Name and a Desc key, read separately like the other pairs.
        /// </summary>
        public static string LanguageKoKrName {
            get {
                return GetString("LanguageKoKrName");
            }
        }
        
        public static string LanguageKoKrDesc {
            get {
                return GetString("LanguageKoKrDesc");
            }
        }

        /// <summary>
        /// The sepia effect has two parameters, Strength and SepiaIntensity. Each has its own
        /// Name/Desc pair, which makes four keys, and the two parameters share no text.
        /// </summary>
        public static string SepiaEffectStrengthName {
            get {
                return GetString("SepiaEffectStrengthName");
            }
        }

        public static string SepiaEffectStrengthDesc {
            get {
                return GetString("SepiaEffectStrengthDesc");
            }
        }

        public static string SepiaEffectSepiaIntensityName {
            get {
                return GetString("SepiaEffectSepiaIntensityName");
            }
        }

        public static string SepiaEffectSepiaIntensityDesc {
            get {
                return GetString("SepiaEffectSepiaIntensityDesc");
            }
        }

        /// <summary>
        /// This getter only returns text. Raising or handling the unauthorized-access case named in
        /// the key is left to whoever reads it.
        /// </summary>
        public static string AnimationTachieManagerUnauthorizedAccessExceptionMessage {
            get {
                return GetString("AnimationTachieManagerUnauthorizedAccessExceptionMessage");
            }
        }
        
        /// <summary>
        /// An empty voice has two keys, one for the plugin name and one for the voice name. The two
        /// are separate lookups.
        /// </summary>
        public static string EmptyVoicePluginName {
            get {
                return GetString("EmptyVoicePluginName");
            }
        }
        
        public static string EmptyVoiceName {
            get {
                return GetString("EmptyVoiceName");
            }
        }
        
        /// <summary>
        /// This is a label text with no Desc partner.
        /// </summary>
        public static string UIScaleLabelContent {
            get {
                return GetString("UIScaleLabelContent");
            }
        }
        
        /// <summary>
        /// This tooltip key is separate from the key-frame command names below. Changing it does
        /// not change any command text.
        /// </summary>
        public static string KeyFrameToolTip {
            get {
                return GetString("KeyFrameToolTip");
            }
        }

        /// <summary>
        /// Key-frame commands start here. The first two use the CommandName/CommandDesc form, while
        /// the four current-frame and cursor-position commands below drop the Name suffix and keep
        /// Desc. That is six commands and twelve keys, so code that derives key names from a
        /// command must handle both forms.
        /// </summary>
        public static string CommandTypeAddKeyFrameCommandName {
            get {
                return GetString("CommandTypeAddKeyFrameCommandName");
            }
        }

        public static string CommandTypeAddKeyFrameCommandDesc {
            get {
                return GetString("CommandTypeAddKeyFrameCommandDesc");
            }
        }

        /// <summary>
        /// Remove mirrors Add in the CommandName/CommandDesc form. The two commands do not share
        /// keys.
        /// </summary>
        public static string CommandTypeRemoveKeyFrameCommandName {
            get {
                return GetString("CommandTypeRemoveKeyFrameCommandName");
            }
        }

        public static string CommandTypeRemoveKeyFrameCommandDesc {
            get {
                return GetString("CommandTypeRemoveKeyFrameCommandDesc");
            }
        }
        
        /// <summary>
        /// From here on, the name key has no Name suffix. For this command the name key is
        /// CommandTypeAddKeyFrameAtCurrentFrame and the description key is that text plus Desc.
        /// </summary>
        public static string CommandTypeAddKeyFrameAtCurrentFrame {
            get {
                return GetString("CommandTypeAddKeyFrameAtCurrentFrame");
            }
        }
        
        public static string CommandTypeAddKeyFrameAtCurrentFrameDesc {
            get {
                return GetString("CommandTypeAddKeyFrameAtCurrentFrameDesc");
            }
        }
        
        public static string CommandTypeRemoveKeyFrameAtCurrentFrame {
            get {
                return GetString("CommandTypeRemoveKeyFrameAtCurrentFrame");
            }
        }
        
        public static string CommandTypeRemoveKeyFrameAtCurrentFrameDesc {
            get {
                return GetString("CommandTypeRemoveKeyFrameAtCurrentFrameDesc");
            }
        }
        
        /// <summary>
        /// The cursor-position variants mirror the current-frame ones: add and remove each get a
        /// name key and a Desc key, four keys for the two commands.
        /// </summary>
        public static string CommandTypeAddKeyFrameAtCursorPosition {
            get {
                return GetString("CommandTypeAddKeyFrameAtCursorPosition");
            }
        }
        
        public static string CommandTypeAddKeyFrameAtCursorPositionDesc {
            get {
                return GetString("CommandTypeAddKeyFrameAtCursorPositionDesc");
            }
        }
        
        public static string CommandTypeRemoveKeyFrameAtCursorPosition {
            get {
                return GetString("CommandTypeRemoveKeyFrameAtCursorPosition");
            }
        }
        
        public static string CommandTypeRemoveKeyFrameAtCursorPositionDesc {
            get {
                return GetString("CommandTypeRemoveKeyFrameAtCursorPositionDesc");
            }
        }
        
        /// <summary>
        /// ChugokuUsagi is a lone key with no Name/Desc partner and no group prefix, so it is read
        /// by itself.
        /// </summary>
        public static string ChugokuUsagi {
            get {
                return GetString("ChugokuUsagi");
            }
        }
        
        /// <summary>
        /// A group sharing one engine prefix starts here. It holds a characters label, six voice
        /// parameters with Name and Desc keys each, three tooltips, a loading message, a
        /// speaker-count label, an engine label, an about header and a description.
        /// </summary>
        public static string COEIROINK2SettingsViewCharactersLabelContent {
            get {
                return GetString("COEIROINK2SettingsViewCharactersLabelContent");
            }
        }
        
        /// <summary>
        /// Parameter keys belong to one engine. The Speed and Intonation keys here are different
        /// keys from the Speed and Intonation keys under other prefixes later, so each engine's
        /// wording is changed on its own.
        /// </summary>
        public static string COEIROINK2VoiceParameterStyleName {
            get {
                return GetString("COEIROINK2VoiceParameterStyleName");
            }
        }
        
        public static string COEIROINK2VoiceParameterStyleDesc {
            get {
                return GetString("COEIROINK2VoiceParameterStyleDesc");
            }
        }
        
        public static string COEIROINK2VoiceParameterSpeedName {
            get {
                return GetString("COEIROINK2VoiceParameterSpeedName");
            }
        }
        
        public static string COEIROINK2VoiceParameterSpeedDesc {
            get {
                return GetString("COEIROINK2VoiceParameterSpeedDesc");
            }
        }
        
        public static string COEIROINK2VoiceParameterPitchName {
            get {
                return GetString("COEIROINK2VoiceParameterPitchName");
            }
        }
        
        public static string COEIROINK2VoiceParameterPitchDesc {
            get {
                return GetString("COEIROINK2VoiceParameterPitchDesc");
            }
        }
        
        public static string COEIROINK2VoiceParameterIntonationName {
            get {
                return GetString("COEIROINK2VoiceParameterIntonationName");
            }
        }
        
        public static string COEIROINK2VoiceParameterIntonationDesc {
            get {
                return GetString("COEIROINK2VoiceParameterIntonationDesc");
            }
        }
        
        /// <summary>
        /// Pre- and post-phoneme length are two parameters with separate pairs. Swapping their
        /// getters would swap the labels with no error, since both return plain strings.
        /// </summary>
        public static string COEIROINK2VoiceParameterPrePhonemeLengthName {
            get {
                return GetString("COEIROINK2VoiceParameterPrePhonemeLengthName");
            }
        }
        
        public static string COEIROINK2VoiceParameterPrePhonemeLengthDesc {
            get {
                return GetString("COEIROINK2VoiceParameterPrePhonemeLengthDesc");
            }
        }
        
        public static string COEIROINK2VoiceParameterPostPhonemeLengthName {
            get {
                return GetString("COEIROINK2VoiceParameterPostPhonemeLengthName");
            }
        }
        
        public static string COEIROINK2VoiceParameterPostPhonemeLengthDesc {
            get {
                return GetString("COEIROINK2VoiceParameterPostPhonemeLengthDesc");
            }
        }
        
        /// <summary>
        /// The edit-pronunciation button text is Content, not a tooltip. The split and connect
        /// entries that follow are tooltips.
        /// </summary>
        public static string COEIROINK2EditPronounceButtonContent {
            get {
                return GetString("COEIROINK2EditPronounceButtonContent");
            }
        }
        
        public static string COEIROINK2SplitAccentPhrasesButtonToolTip {
            get {
                return GetString("COEIROINK2SplitAccentPhrasesButtonToolTip");
            }
        }
        
        public static string COEIROINK2ConnectAccentPhrasesButtonToolTip {
            get {
                return GetString("COEIROINK2ConnectAccentPhrasesButtonToolTip");
            }
        }
        
        /// <summary>
        /// These three tooltip keys carry a different engine prefix although they sit inside the
        /// group above. The connect tooltip here is a separate key from the one just above it, so
        /// the two texts can differ.
        /// </summary>
        public static string VOICEVOXConnectAccentPhrasesButtonToolTip {
            get {
                return GetString("VOICEVOXConnectAccentPhrasesButtonToolTip");
            }
        }
        
        public static string VOICEVOXAccentPositionSliderToolTip {
            get {
                return GetString("VOICEVOXAccentPositionSliderToolTip");
            }
        }
        
        public static string VOICEVOXPlayFromButtonToolTip {
            get {
                return GetString("VOICEVOXPlayFromButtonToolTip");
            }
        }
        
        /// <summary>
        /// The group's own prefix resumes after the three differently prefixed tooltips. The
        /// loading message, speaker-count label, engine label, about header and description use the
        /// same prefix as the parameter keys.
        /// </summary>
        public static string COEIROINK2LoadingMessage {
            get {
                return GetString("COEIROINK2LoadingMessage");
            }
        }
        
        public static string COEIROINK2SpeakersCountLabel {
            get {
                return GetString("COEIROINK2SpeakersCountLabel");
            }
        }
        
        public static string COEIROINK2UseEngineLabelContent {
            get {
                return GetString("COEIROINK2UseEngineLabelContent");
            }
        }
        
        public static string COEIROINK2AboutGroupHeader {
            get {
                return GetString("COEIROINK2AboutGroupHeader");
            }
        }
        
        public static string COEIROINK2Description {
            get {
                return GetString("COEIROINK2Description");
            }
        }
        
        /// <summary>
        /// This character-name key has no Desc. The same single-key form appears twice more later
        /// for other characters under this prefix.
        /// </summary>
        public static string VOICEPEAKTohokuKiritanName {
            get {
                return GetString("VOICEPEAKTohokuKiritanName");
            }
        }
        
        /// <summary>
        /// This is the first emotion list under this prefix: Bright, Dere, Dull and Teary, each
        /// with a Name and a Desc key, eight keys in all. Two later lists of five and six emotions
        /// use the same Emotion + word + Name/Desc pattern.
        /// </summary>
        public static string VOICEPEAKEmotionBrightName {
            get {
                return GetString("VOICEPEAKEmotionBrightName");
            }
        }
        
        public static string VOICEPEAKEmotionBrightDesc {
            get {
                return GetString("VOICEPEAKEmotionBrightDesc");
            }
        }
        
        public static string VOICEPEAKEmotionDereName {
            get {
                return GetString("VOICEPEAKEmotionDereName");
            }
        }
        
        public static string VOICEPEAKEmotionDereDesc {
            get {
                return GetString("VOICEPEAKEmotionDereDesc");
            }
        }
        
        public static string VOICEPEAKEmotionDullName {
            get {
                return GetString("VOICEPEAKEmotionDullName");
            }
        }
        
        public static string VOICEPEAKEmotionDullDesc {
            get {
                return GetString("VOICEPEAKEmotionDullDesc");
            }
        }
        
        public static string VOICEPEAKEmotionTearyName {
            get {
                return GetString("VOICEPEAKEmotionTearyName");
            }
        }
        
        public static string VOICEPEAKEmotionTearyDesc {
            get {
                return GetString("VOICEPEAKEmotionTearyDesc");
            }
        }
        
        /// <summary>
        /// The interpolation menu header and the short name are separate keys. The short form is
        /// its own entry, not a shortened copy of the header text.
        /// </summary>
        public static string AnimationSliderInterpolationMenuHeader {
            get {
                return GetString("AnimationSliderInterpolationMenuHeader");
            }
        }
        
        public static string AnimationTypeInterpolationShortName {
            get {
                return GetString("AnimationTypeInterpolationShortName");
            }
        }
        
        /// <summary>
        /// Six messages cover reading a scenario file: bad data, an unclosed double quotation, an
        /// unescaped double quotation, wrapping in double quotations, a non-CSV file and an
        /// unsupported format. Which one applies is decided by the code that reads the file, not
        /// here.
        /// </summary>
        public static string ScenarioFileBadDataMessage {
            get {
                return GetString("ScenarioFileBadDataMessage");
            }
        }
        
        public static string ScenarioFileDoubleQuotationNotClosedMessage {
            get {
                return GetString("ScenarioFileDoubleQuotationNotClosedMessage");
            }
        }
        
        public static string ScenarioFileDoubleQuotationNotEscapedMessage {
            get {
                return GetString("ScenarioFileDoubleQuotationNotEscapedMessage");
            }
        }
        
        public static string ScenarioFileWrapDoubleQuotationMessage {
            get {
                return GetString("ScenarioFileWrapDoubleQuotationMessage");
            }
        }
        
        public static string ScenarioFileNotCSVFileMsssage {
            get {
                return GetString("ScenarioFileNotCSVFileMsssage");
            }
        }
        
        public static string SenarioFileNotSupportedFormat {
            get {
                return GetString("SenarioFileNotSupportedFormat");
            }
        }
        
        /// <summary>
        /// The shadow effect's zoom parameter is a single Name/Desc pair.
        /// </summary>
        public static string ShadowEffectZoomName {
            get {
                return GetString("ShadowEffectZoomName");
            }
        }
        
        public static string ShadowEffectZoomDesc {
            get {
                return GetString("ShadowEffectZoomDesc");
            }
        }
        
        /// <summary>
        /// This confirmation text for deleting a frame-size preset only returns a string. Asking
        /// the user and acting on the answer happen where it is read.
        /// </summary>
        public static string ConfirmDeleteFrameSizePresetMessage {
            get {
                return GetString("ConfirmDeleteFrameSizePresetMessage");
            }
        }
        
        /// <summary>
        /// This is the first of six alignment commands, each a Name/Desc pair, aligning
        /// position-and-length, head or tail to the item above or below. They are not contiguous:
        /// the visibility commands and a template label separate the position-and-length pair, and
        /// head and tail come near the end.
        /// </summary>
        public static string CommandTypeAlignPositionAndLengthToAboveItemName {
            get {
                return GetString("CommandTypeAlignPositionAndLengthToAboveItemName");
            }
        }
        
        public static string CommandTypeAlignPositionAndLengthToAboveItemDesc {
            get {
                return GetString("CommandTypeAlignPositionAndLengthToAboveItemDesc");
            }
        }
        
        /// <summary>
        /// Enable, disable and toggle visibility are three separate commands with three Name/Desc
        /// pairs. The toggle text is its own key and is not composed from the other two.
        /// </summary>
        public static string CommandTypeEnableVisibilityName {
            get {
                return GetString("CommandTypeEnableVisibilityName");
            }
        }
        
        public static string CommandTypeEnableVisibilityDesc {
            get {
                return GetString("CommandTypeEnableVisibilityDesc");
            }
        }
        
        public static string CommandTypeDisableVisibilityName {
            get {
                return GetString("CommandTypeDisableVisibilityName");
            }
        }
        
        public static string CommandTypeDisableVisibilityDesc {
            get {
                return GetString("CommandTypeDisableVisibilityDesc");
            }
        }
        
        public static string CommandTypeToggleVisibilityName {
            get {
                return GetString("CommandTypeToggleVisibilityName");
            }
        }
        
        public static string CommandTypeToggleVisibilityDesc {
            get {
                return GetString("CommandTypeToggleVisibilityDesc");
            }
        }
        
        /// <summary>
        /// This is a single label key for the template editor shortcut, with no Desc partner.
        /// </summary>
        public static string TemplateEditorShortcutLabelContent {
            get {
                return GetString("TemplateEditorShortcutLabelContent");
            }
        }
        
        /// <summary>
        /// This is the below counterpart of the position-and-length pair above. With it the
        /// position-and-length commands are complete, while head and tail follow near the end.
        /// </summary>
        public static string CommandTypeAlignPositionAndLengthToBelowItemName {
            get {
                return GetString("CommandTypeAlignPositionAndLengthToBelowItemName");
            }
        }
        
        public static string CommandTypeAlignPositionAndLengthToBelowItemDesc {
            get {
                return GetString("CommandTypeAlignPositionAndLengthToBelowItemDesc");
            }
        }
        
        /// <summary>
        /// A second character-name key under the emotion prefix, again with no Desc, comes just
        /// before the second emotion list.
        /// </summary>
        public static string VOICEPEAKKoharuRikkaName {
            get {
                return GetString("VOICEPEAKKoharuRikkaName");
            }
        }
        
        /// <summary>
        /// The second emotion list has five pairs, Hightension, Livid, Lamenting, Despising and
        /// Narration, for ten keys.
        /// </summary>
        public static string VOICEPEAKEmotionHightensionName {
            get {
                return GetString("VOICEPEAKEmotionHightensionName");
            }
        }
        
        public static string VOICEPEAKEmotionHightensionDesc {
            get {
                return GetString("VOICEPEAKEmotionHightensionDesc");
            }
        }
        
        public static string VOICEPEAKEmotionLividName {
            get {
                return GetString("VOICEPEAKEmotionLividName");
            }
        }
        
        public static string VOICEPEAKEmotionLividDesc {
            get {
                return GetString("VOICEPEAKEmotionLividDesc");
            }
        }
        
        public static string VOICEPEAKEmotionLamentingName {
            get {
                return GetString("VOICEPEAKEmotionLamentingName");
            }
        }
        
        public static string VOICEPEAKEmotionLamentingDesc {
            get {
                return GetString("VOICEPEAKEmotionLamentingDesc");
            }
        }
        
        public static string VOICEPEAKEmotionDespisingName {
            get {
                return GetString("VOICEPEAKEmotionDespisingName");
            }
        }
        
        public static string VOICEPEAKEmotionDespisingDesc {
            get {
                return GetString("VOICEPEAKEmotionDespisingDesc");
            }
        }
        
        public static string VOICEPEAKEmotionNarrationName {
            get {
                return GetString("VOICEPEAKEmotionNarrationName");
            }
        }
        
        public static string VOICEPEAKEmotionNarrationDesc {
            get {
                return GetString("VOICEPEAKEmotionNarrationDesc");
            }
        }
        
        /// <summary>
        /// Another engine prefix starts here. It has four voice parameters, SpeakerX, SpeakerY,
        /// Speed and Style, each a Name/Desc pair, followed by eight style values.
        /// </summary>
        public static string KoemotionVoiceParameterSpeakerXName {
            get {
                return GetString("KoemotionVoiceParameterSpeakerXName");
            }
        }
        
        public static string KoemotionVoiceParameterSpeakerXDesc {
            get {
                return GetString("KoemotionVoiceParameterSpeakerXDesc");
            }
        }
        
        public static string KoemotionVoiceParameterSpeakerYName {
            get {
                return GetString("KoemotionVoiceParameterSpeakerYName");
            }
        }
        
        public static string KoemotionVoiceParameterSpeakerYDesc {
            get {
                return GetString("KoemotionVoiceParameterSpeakerYDesc");
            }
        }
        
        public static string KoemotionVoiceParameterSpeedName {
            get {
                return GetString("KoemotionVoiceParameterSpeedName");
            }
        }
        
        public static string KoemotionVoiceParameterSpeedDesc {
            get {
                return GetString("KoemotionVoiceParameterSpeedDesc");
            }
        }
        
        /// <summary>
        /// Style is a parameter pair here, and it is also the word inside the eight style-value
        /// keys below. The parameter keys and the value keys are different families.
        /// </summary>
        public static string KoemotionVoiceParameterStyleName {
            get {
                return GetString("KoemotionVoiceParameterStyleName");
            }
        }
        
        public static string KoemotionVoiceParameterStyleDesc {
            get {
                return GetString("KoemotionVoiceParameterStyleDesc");
            }
        }
        
        /// <summary>
        /// Auto is the first of eight style values, and each value has its own pair. A list built
        /// from them shows eight entries backed by sixteen keys.
        /// </summary>
        public static string KoemotionStyleAutoName {
            get {
                return GetString("KoemotionStyleAutoName");
            }
        }
        
        public static string KoemotionStyleAutoDesc {
            get {
                return GetString("KoemotionStyleAutoDesc");
            }
        }
        
        public static string KoemotionStyleTalkName {
            get {
                return GetString("KoemotionStyleTalkName");
            }
        }
        
        public static string KoemotionStyleTalkDesc {
            get {
                return GetString("KoemotionStyleTalkDesc");
            }
        }
        
        public static string KoemotionStyleHappyName {
            get {
                return GetString("KoemotionStyleHappyName");
            }
        }
        
        public static string KoemotionStyleHappyDesc {
            get {
                return GetString("KoemotionStyleHappyDesc");
            }
        }
        
        public static string KoemotionStyleSadName {
            get {
                return GetString("KoemotionStyleSadName");
            }
        }
        
        public static string KoemotionStyleSadDesc {
            get {
                return GetString("KoemotionStyleSadDesc");
            }
        }
        
        public static string KoemotionStyleAngryName {
            get {
                return GetString("KoemotionStyleAngryName");
            }
        }
        
        public static string KoemotionStyleAngryDesc {
            get {
                return GetString("KoemotionStyleAngryDesc");
            }
        }
        
        public static string KoemotionStyleFearName {
            get {
                return GetString("KoemotionStyleFearName");
            }
        }
        
        public static string KoemotionStyleFearDesc {
            get {
                return GetString("KoemotionStyleFearDesc");
            }
        }
        
        public static string KoemotionStyleSurprisedName {
            get {
                return GetString("KoemotionStyleSurprisedName");
            }
        }
        
        public static string KoemotionStyleSurprisedDesc {
            get {
                return GetString("KoemotionStyleSurprisedDesc");
            }
        }
        
        /// <summary>
        /// This Whisper pair is separate from the Whisper emotion pair under the other prefix near
        /// the end. They are distinct keys and may read differently.
        /// </summary>
        public static string KoemotionStyleWhisperName {
            get {
                return GetString("KoemotionStyleWhisperName");
            }
        }
        
        public static string KoemotionStyleWhisperDesc {
            get {
                return GetString("KoemotionStyleWhisperDesc");
            }
        }
        
        /// <summary>
        /// These are the settings-view texts under one prefix: an API key label, a free-plan
        /// header, a free-plan label and its tooltip, free-plan details, an expander header and its
        /// content, and a help link title. That makes eight keys, none of them paired as Name/Desc.
        /// </summary>
        public static string RinnaSettingsAPIKeyLabelContent {
            get {
                return GetString("RinnaSettingsAPIKeyLabelContent");
            }
        }
        
        public static string RinnaSettingsAboutKoeiromapFreeGroupHeader {
            get {
                return GetString("RinnaSettingsAboutKoeiromapFreeGroupHeader");
            }
        }
        
        public static string RinnaSettingsIsFreePlanLabelContent {
            get {
                return GetString("RinnaSettingsIsFreePlanLabelContent");
            }
        }
        
        /// <summary>
        /// The free-plan label and its tooltip are two keys. Changing the label does not update the
        /// tooltip.
        /// </summary>
        public static string RinnaSettingsIsFreePlanLabelToolTip {
            get {
                return GetString("RinnaSettingsIsFreePlanLabelToolTip");
            }
        }
        
        public static string RinnaSettingsKoeiromapFreeDetails {
            get {
                return GetString("RinnaSettingsKoeiromapFreeDetails");
            }
        }
        
        public static string RinnaSettingsAboutKoeiromapAndKoemotionExpanderHeader {
            get {
                return GetString("RinnaSettingsAboutKoeiromapAndKoemotionExpanderHeader");
            }
        }
        
        /// <summary>
        /// The expander content is a separate key from its header, so the longer body text is
        /// looked up on its own.
        /// </summary>
        public static string RinnaSettingsAboutKoeiromapAndKoemotionExpanderContent {
            get {
                return GetString("RinnaSettingsAboutKoeiromapAndKoemotionExpanderContent");
            }
        }
        
        public static string RinnaSettingsHelpLinkTitle {
            get {
                return GetString("RinnaSettingsHelpLinkTitle");
            }
        }
        
        /// <summary>
        /// The command for generating a scenario line has its Name/Desc pair in the CommandType
        /// form used by the other commands.
        /// </summary>
        public static string CommandTypeGenerateScenarioLineByAIName {
            get {
                return GetString("CommandTypeGenerateScenarioLineByAIName");
            }
        }
        
        public static string CommandTypeGenerateScenarioLineByAIDesc {
            get {
                return GetString("CommandTypeGenerateScenarioLineByAIDesc");
            }
        }
        
        /// <summary>
        /// These are three unrelated message keys: a failure to load required files, a
        /// rate-limit-exceeded message for an external API, and an engine exception message. Each
        /// is plain text returned for its caller to show.
        /// </summary>
        public static string CouldNotLoadRequireFilesMessage {
            get {
                return GetString("CouldNotLoadRequireFilesMessage");
            }
        }
        
        public static string OpenAIApiRateLimitExceededMessage {
            get {
                return GetString("OpenAIApiRateLimitExceededMessage");
            }
        }
        
        public static string VOICEPEAKExceptionMessage {
            get {
                return GetString("VOICEPEAKExceptionMessage");
            }
        }
        
        /// <summary>
        /// Eight voice parameters share this prefix, each a Name/Desc pair: Speed, Intonation,
        /// InputPitch, ShortPause, LongPause, VoicePitch, VoiceFormant and Refine. An about header,
        /// about text and help text follow them.
        /// </summary>
        public static string TALQuVoiceParameterSpeedName {
            get {
                return GetString("TALQuVoiceParameterSpeedName");
            }
        }
        
        public static string TALQuVoiceParameterSpeedDesc {
            get {
                return GetString("TALQuVoiceParameterSpeedDesc");
            }
        }
        
        public static string TALQuVoiceParameterIntonationName {
            get {
                return GetString("TALQuVoiceParameterIntonationName");
            }
        }
        
        public static string TALQuVoiceParameterIntonationDesc {
            get {
                return GetString("TALQuVoiceParameterIntonationDesc");
            }
        }
        
        /// <summary>
        /// InputPitch and VoicePitch are distinct parameters with distinct keys, and their pairs
        /// are not interchangeable.
        /// </summary>
        public static string TALQuVoiceParameterInputPitchName {
            get {
                return GetString("TALQuVoiceParameterInputPitchName");
            }
        }
        
        public static string TALQuVoiceParameterInputPitchDesc {
            get {
                return GetString("TALQuVoiceParameterInputPitchDesc");
            }
        }
        
        /// <summary>
        /// Short pause and long pause are two parameters, each with its own Name/Desc pair.
        /// </summary>
        public static string TALQuVoiceParameterShortPauseName {
            get {
                return GetString("TALQuVoiceParameterShortPauseName");
            }
        }
        
        public static string TALQuVoiceParameterShortPauseDesc {
            get {
                return GetString("TALQuVoiceParameterShortPauseDesc");
            }
        }
        
        public static string TALQuVoiceParameterLongPauseName {
            get {
                return GetString("TALQuVoiceParameterLongPauseName");
            }
        }
        
        public static string TALQuVoiceParameterLongPauseDesc {
            get {
                return GetString("TALQuVoiceParameterLongPauseDesc");
            }
        }
        
        public static string TALQuVoiceParameterVoicePitchName {
            get {
                return GetString("TALQuVoiceParameterVoicePitchName");
            }
        }
        
        public static string TALQuVoiceParameterVoicePitchDesc {
            get {
                return GetString("TALQuVoiceParameterVoicePitchDesc");
            }
        }
        
        public static string TALQuVoiceParameterVoiceFormantName {
            get {
                return GetString("TALQuVoiceParameterVoiceFormantName");
            }
        }
        
        public static string TALQuVoiceParameterVoiceFormantDesc {
            get {
                return GetString("TALQuVoiceParameterVoiceFormantDesc");
            }
        }
        
        public static string TALQuVoiceParameterRefineName {
            get {
                return GetString("TALQuVoiceParameterRefineName");
            }
        }
        
        public static string TALQuVoiceParameterRefineDesc {
            get {
                return GetString("TALQuVoiceParameterRefineDesc");
            }
        }
        
        /// <summary>
        /// The about header, about text and help text are single keys without Desc partners.
        /// </summary>
        public static string TALQuSettingsAboutHeader {
            get {
                return GetString("TALQuSettingsAboutHeader");
            }
        }
        
        public static string TALQuSettingsAboutText {
            get {
                return GetString("TALQuSettingsAboutText");
            }
        }
        
        public static string TALQuSettingsHelpText {
            get {
                return GetString("TALQuSettingsHelpText");
            }
        }
        
        /// <summary>
        /// Two audio bit-rate options have Name/Desc pairs. The digits are part of the key literal,
        /// and the getter does not parse them.
        /// </summary>
        public static string AudioBitRatekb512Name {
            get {
                return GetString("AudioBitRatekb512Name");
            }
        }
        
        public static string AudioBitRatekb512Desc {
            get {
                return GetString("AudioBitRatekb512Desc");
            }
        }
        
        public static string AudioBitRatekb384Name {
            get {
                return GetString("AudioBitRatekb384Name");
            }
        }
        
        public static string AudioBitRatekb384Desc {
            get {
                return GetString("AudioBitRatekb384Desc");
            }
        }
        
        /// <summary>
        /// There are five voice-combo-box texts: a reload tooltip, two context-menu headers (all
        /// voices and plugin voices), a failure message and a confirmation message.
        /// </summary>
        public static string VoiceComboBoxReloadVoicesButtonToolTop {
            get {
                return GetString("VoiceComboBoxReloadVoicesButtonToolTop");
            }
        }
        
        public static string VoiceComboBoxReloadVoicesContextMenuHeader {
            get {
                return GetString("VoiceComboBoxReloadVoicesContextMenuHeader");
            }
        }
        
        public static string VoiceComboBoxReloadPluginVoicesContextMenuHeader {
            get {
                return GetString("VoiceComboBoxReloadPluginVoicesContextMenuHeader");
            }
        }
        
        public static string VoiceComboBoxReloadVoicesFailedMessage {
            get {
                return GetString("VoiceComboBoxReloadVoicesFailedMessage");
            }
        }
        
        /// <summary>
        /// The confirmation text is separate from the failure text. Each is read where its case
        /// arises.
        /// </summary>
        public static string VoiceComboBoxReloadAllVoicesConfirmMessage {
            get {
                return GetString("VoiceComboBoxReloadAllVoicesConfirmMessage");
            }
        }
        
        /// <summary>
        /// There are seven keys for the plugin loader settings: a plugin list, three categories
        /// (audio, video, image), two priority buttons and an open-folder button.
        /// </summary>
        public static string PluginLoaderSettingsViewPluginList {
            get {
                return GetString("PluginLoaderSettingsViewPluginList");
            }
        }
        
        public static string PluginLoaderSettingsViewAudioCategory {
            get {
                return GetString("PluginLoaderSettingsViewAudioCategory");
            }
        }
        
        public static string PluginLoaderSettingsViewVideoCategory {
            get {
                return GetString("PluginLoaderSettingsViewVideoCategory");
            }
        }
        
        public static string PluginLoaderSettingsViewImageCategory {
            get {
                return GetString("PluginLoaderSettingsViewImageCategory");
            }
        }
        
        /// <summary>
        /// Increase and decrease here are Content keys, separate from the ToolTip keys at the top
        /// of the class.
        /// </summary>
        public static string PluginLoaderSettingsViewIncreasePriorityButtonContent {
            get {
                return GetString("PluginLoaderSettingsViewIncreasePriorityButtonContent");
            }
        }
        
        public static string PluginLoaderSettingsViewDecreasePriorityButtonContent {
            get {
                return GetString("PluginLoaderSettingsViewDecreasePriorityButtonContent");
            }
        }
        
        public static string PluginLoaderSettingsViewOpenPluginFolderButtonContent {
            get {
                return GetString("PluginLoaderSettingsViewOpenPluginFolderButtonContent");
            }
        }
        
        /// <summary>
        /// The open-plugin-directory command has its Name/Desc pair in the CommandType form. It is
        /// separate from the open-folder button texts above.
        /// </summary>
        public static string CommandTypeOpenPluginDirectoryName {
            get {
                return GetString("CommandTypeOpenPluginDirectoryName");
            }
        }
        
        public static string CommandTypeOpenPluginDirectoryDesc {
            get {
                return GetString("CommandTypeOpenPluginDirectoryDesc");
            }
        }
        
        /// <summary>
        /// This is a single status message for the voice resource check.
        /// </summary>
        public static string VoiceResourceCheckingMessage {
            get {
                return GetString("VoiceResourceCheckingMessage");
            }
        }

        /// <summary>
        /// Five keys share one prefix for a settings view: a character label, a reload tooltip, a
        /// reloading message, a characters message and help text.
        /// </summary>
        public static string SAPI5SettingsViewCharacterLabelContent {
            get {
                return GetString("SAPI5SettingsViewCharacterLabelContent");
            }
        }

        public static string SAPI5SettingsViewReloadButtonToolTip {
            get {
                return GetString("SAPI5SettingsViewReloadButtonToolTip");
            }
        }

        public static string SAPI5SettingsViewReloadingMessage {
            get {
                return GetString("SAPI5SettingsViewReloadingMessage");
            }
        }

        public static string SAPI5SettingsViewCharactersMessage {
            get {
                return GetString("SAPI5SettingsViewCharactersMessage");
            }
        }

        public static string SAPI5SettingsViewHelpText {
            get {
                return GetString("SAPI5SettingsViewHelpText");
            }
        }

        /// <summary>
        /// The voice settings category has a Name/Desc pair.
        /// </summary>
        public static string SettingsCategoryVoiceName {
            get {
                return GetString("SettingsCategoryVoiceName");
            }
        }

        public static string SettingsCategoryVoiceDesc {
            get {
                return GetString("SettingsCategoryVoiceDesc");
            }
        }

        /// <summary>
        /// The third emotion list has six pairs: Robot, Mellow, Punpun, Genius, Whisper and Cool.
        /// With the two earlier lists, this prefix has fifteen emotions and thirty emotion keys.
        /// </summary>
        public static string VOICEPEAKEmotionRobotName {
            get {
                return GetString("VOICEPEAKEmotionRobotName");
            }
        }

        public static string VOICEPEAKEmotionRobotDesc {
            get {
                return GetString("VOICEPEAKEmotionRobotDesc");
            }
        }

        public static string VOICEPEAKEmotionMellowName {
            get {
                return GetString("VOICEPEAKEmotionMellowName");
            }
        }

        public static string VOICEPEAKEmotionMellowDesc {
            get {
                return GetString("VOICEPEAKEmotionMellowDesc");
            }
        }

        public static string VOICEPEAKEmotionPunpunName {
            get {
                return GetString("VOICEPEAKEmotionPunpunName");
            }
        }

        public static string VOICEPEAKEmotionPunpunDesc {
            get {
                return GetString("VOICEPEAKEmotionPunpunDesc");
            }
        }

        public static string VOICEPEAKEmotionGeniusName {
            get {
                return GetString("VOICEPEAKEmotionGeniusName");
            }
        }

        public static string VOICEPEAKEmotionGeniusDesc {
            get {
                return GetString("VOICEPEAKEmotionGeniusDesc");
            }
        }

        public static string VOICEPEAKEmotionWhisperName {
            get {
                return GetString("VOICEPEAKEmotionWhisperName");
            }
        }

        public static string VOICEPEAKEmotionWhisperDesc {
            get {
                return GetString("VOICEPEAKEmotionWhisperDesc");
            }
        }

        public static string VOICEPEAKEmotionCoolName {
            get {
                return GetString("VOICEPEAKEmotionCoolName");
            }
        }

        public static string VOICEPEAKEmotionCoolDesc {
            get {
                return GetString("VOICEPEAKEmotionCoolDesc");
            }
        }

        /// <summary>
        /// Head and tail alignment, each to the item above or below, makes four commands and eight
        /// keys. With the two position-and-length commands earlier, this gives the six alignment
        /// commands.
        /// </summary>
        public static string CommandTypeAlignHeadToAboveItemName {
            get {
                return GetString("CommandTypeAlignHeadToAboveItemName");
            }
        }

        public static string CommandTypeAlignHeadToAboveItemDesc {
            get {
                return GetString("CommandTypeAlignHeadToAboveItemDesc");
            }
        }

        public static string CommandTypeAlignHeadToBelowItemName {
            get {
                return GetString("CommandTypeAlignHeadToBelowItemName");
            }
        }

        public static string CommandTypeAlignHeadToBelowItemDesc {
            get {
                return GetString("CommandTypeAlignHeadToBelowItemDesc");
            }
        }

        public static string CommandTypeAlignTailToAboveItemName {
            get {
                return GetString("CommandTypeAlignTailToAboveItemName");
            }
        }

        public static string CommandTypeAlignTailToAboveItemDesc {
            get {
                return GetString("CommandTypeAlignTailToAboveItemDesc");
            }
        }

        public static string CommandTypeAlignTailToBelowItemName {
            get {
                return GetString("CommandTypeAlignTailToBelowItemName");
            }
        }

        public static string CommandTypeAlignTailToBelowItemDesc {
            get {
                return GetString("CommandTypeAlignTailToBelowItemDesc");
            }
        }
        
        /// <summary>
        /// A third character-name key under the emotion prefix, again with no Desc, is the last
        /// getter in the class.
        /// </summary>
        public static string VOICEPEAKOtomachiUnaName {
            get {
                return GetString("VOICEPEAKOtomachiUnaName");
            }
        }
    }
}
