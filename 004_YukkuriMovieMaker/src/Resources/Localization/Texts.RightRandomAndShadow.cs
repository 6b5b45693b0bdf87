#pragma warning disable
using YukkuriMovieMaker.Generator;
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.Resources.Localization
{
    public partial class Texts : ILocalizePlugin
    {
        /// <summary>
        /// Returns the text stored under the key ShadowEffectBlurDesc. Reading
        /// Texts.ShadowEffectBlurDesc amounts to calling GetString("ShadowEffectBlurDesc") and
        /// handing its result straight back.
        /// </summary>
        public static string ShadowEffectBlurDesc
        {
            // Only a getter is declared, so callers cannot assign this text through the property.
            // Its value comes from GetString on every read.
            get
            {
                // The key is a plain string literal rather than nameof(...). Renaming the property
                // with a refactoring tool therefore leaves this literal unchanged, and the renamed
                // property keeps reading the old key.
                return GetString("ShadowEffectBlurDesc");
            }
        }

        /// <summary>
        /// Follows the same pattern as the entry above with its own key. The two blur descriptions
        /// are separate keys, so editing one text has no effect on the other.
        /// </summary>
        public static string EffectItemBlurDesc
        {
            get
            {
                return GetString("EffectItemBlurDesc");
            }
        }

        /// <summary>
        /// The resampler-mode entries from here on come in Name/Desc pairs. The two members of a
        /// pair differ only in the suffix of their key, so each pair is two independent lookups
        /// that can be changed separately.
        /// </summary>
        public static string ResamplerModeCubicName
        {
            get
            {
                // For example, Texts.ResamplerModeCubicName evaluates
                // GetString("ResamplerModeCubicName"). That is a different call from the one made
                // by ResamplerModeCubicDesc just below, even though the two keys share a prefix.
                return GetString("ResamplerModeCubicName");
            }
        }

        public static string ResamplerModeCubicDesc
        {
            get
            {
                return GetString("ResamplerModeCubicDesc");
            }
        }

        /// <summary>
        /// The key keeps the whole compound name as one token, MitchellNetravali with no separator.
        /// A lookup spelled with a space or underscore would be a different key.
        /// </summary>
        public static string ResamplerModeMitchellNetravaliName
        {
            get
            {
                return GetString("ResamplerModeMitchellNetravaliName");
            }
        }

        public static string ResamplerModeMitchellNetravaliDesc
        {
            get
            {
                return GetString("ResamplerModeMitchellNetravaliDesc");
            }
        }

        /// <summary>
        /// Windowed-resampler labels follow, one Name/Desc pair per mode. Each read is a fresh
        /// GetString call, so nothing is shared between pairs.
        /// </summary>
        public static string ResamplerModeBlackmanName
        {
            get
            {
                return GetString("ResamplerModeBlackmanName");
            }
        }

        public static string ResamplerModeBlackmanDesc
        {
            get
            {
                return GetString("ResamplerModeBlackmanDesc");
            }
        }

        /// <summary>
        /// Reading this property has no side effect beyond the GetString call. It can be read any
        /// number of times in any order.
        /// </summary>
        public static string ResamplerModeHammingName
        {
            get
            {
                return GetString("ResamplerModeHammingName");
            }
        }

        public static string ResamplerModeHammingDesc
        {
            get
            {
                return GetString("ResamplerModeHammingDesc");
            }
        }

        public static string ResamplerModeHanningName
        {
            get
            {
                return GetString("ResamplerModeHanningName");
            }
        }

        public static string ResamplerModeHanningDesc
        {
            get
            {
                return GetString("ResamplerModeHanningDesc");
            }
        }

        /// <summary>
        /// This is the last resampler pair in this block. Adding another mode here means adding a
        /// getter whose literal matches the new key exactly, because the literal is the only link
        /// between property and text.
        /// </summary>
        public static string ResamplerModeLanczosName
        {
            get
            {
                return GetString("ResamplerModeLanczosName");
            }
        }

        public static string ResamplerModeLanczosDesc
        {
            get
            {
                return GetString("ResamplerModeLanczosDesc");
            }
        }

        /// <summary>
        /// A mosaic-type pair. The circle mosaic pair further down in this file uses the same
        /// MosaicType prefix with a different shape word in the key.
        /// </summary>
        public static string MosaicTypeVoronoiName
        {
            get
            {
                return GetString("MosaicTypeVoronoiName");
            }
        }

        public static string MosaicTypeVoronoiDesc
        {
            get
            {
                return GetString("MosaicTypeVoronoiDesc");
            }
        }

        /// <summary>
        /// The waveform-visibility pair is keyed by the full option path in one identifier. The
        /// returned text carries no information about the setting's current state, only its label
        /// or description.
        /// </summary>
        public static string TimelineWaveformVisibilityOnMouseOverName
        {
            get
            {
                return GetString("TimelineWaveformVisibilityOnMouseOverName");
            }
        }

        public static string TimelineWaveformVisibilityOnMouseOverDesc
        {
            get
            {
                return GetString("TimelineWaveformVisibilityOnMouseOverDesc");
            }
        }

        /// <summary>
        /// A menu-header string. Because it is static, callers read it as
        /// Texts.VisibleWhenMouseOverMenuHeader without creating any instance.
        /// </summary>
        public static string VisibleWhenMouseOverMenuHeader
        {
            get
            {
                return GetString("VisibleWhenMouseOverMenuHeader");
            }
        }

        /// <summary>
        /// The key literal uses the spelling Pallet exactly as the property does. Any lookup
        /// spelled another way would name a different key.
        /// </summary>
        public static string ColorSettingsMaterialPalletName
        {
            get
            {
                return GetString("ColorSettingsMaterialPalletName");
            }
        }

        /// <summary>
        /// The eye-animation entries that follow belong to three different prefixes: FaceParameter,
        /// PsdAnimationMode and PsdTachieFaceParameter. Each prefix has its own key, so
        /// similar-looking texts can still differ.
        /// </summary>
        public static string FaceParameterEyeAnimationName
        {
            get
            {
                return GetString("FaceParameterEyeAnimationName");
            }
        }

        public static string FaceParameterEyeAnimationDesc
        {
            get
            {
                return GetString("FaceParameterEyeAnimationDesc");
            }
        }

        /// <summary>
        /// This pair is keyed under PsdAnimationMode, separate from the face-parameter keys around
        /// it. A caller must pick the property whose prefix matches its own context.
        /// </summary>
        public static string PsdAnimationModeEyeName
        {
            get
            {
                return GetString("PsdAnimationModeEyeName");
            }
        }

        public static string PsdAnimationModeEyeDesc
        {
            get
            {
                return GetString("PsdAnimationModeEyeDesc");
            }
        }

        /// <summary>
        /// Same Name/Desc shape as the pair above, with the PsdTachieFaceParameter prefix. The two
        /// pairs never read each other's keys.
        /// </summary>
        public static string PsdTachieFaceParameterEyeAnimationName
        {
            get
            {
                return GetString("PsdTachieFaceParameterEyeAnimationName");
            }
        }

        public static string PsdTachieFaceParameterEyeAnimationDesc
        {
            get
            {
                return GetString("PsdTachieFaceParameterEyeAnimationDesc");
            }
        }

        /// <summary>
        /// The blink-interval description is declared before its Name and before the blink-start
        /// entry. Declaration order inside the class has no effect on lookup, because each getter
        /// resolves only its own literal.
        /// </summary>
        public static string CharacterParameterEyeBlinkIntervalDesc
        {
            get
            {
                return GetString("CharacterParameterEyeBlinkIntervalDesc");
            }
        }

        /// <summary>
        /// Blink-start label. This key is distinct from both blink-interval keys around it.
        /// </summary>
        public static string CharacterParameterEyeBlinkStartName
        {
            get
            {
                return GetString("CharacterParameterEyeBlinkStartName");
            }
        }

        /// <summary>
        /// Name counterpart of the blink-interval description declared two entries above. The two
        /// are linked only by their shared key prefix, not by code.
        /// </summary>
        public static string CharacterParameterEyeBlinkIntervalName
        {
            get
            {
                return GetString("CharacterParameterEyeBlinkIntervalName");
            }
        }

        /// <summary>
        /// The key is taken literally as MillialName. Nothing here derives it from any other
        /// member.
        /// </summary>
        public static string MillialName
        {
            get
            {
                return GetString("MillialName");
            }
        }

        /// <summary>
        /// The unit labels that follow return text only. Any number placed beside them is formatted
        /// by callers, since this getter passes GetString's string through untouched.
        /// </summary>
        public static string MilliSecUnit
        {
            get
            {
                return GetString("MilliSecUnit");
            }
        }

        /// <summary>
        /// Count-unit label. Like the other unit strings, it is returned as a whole and never
        /// combined with a value here.
        /// </summary>
        public static string UnitCount
        {
            get
            {
                return GetString("UnitCount");
            }
        }

        /// <summary>
        /// Seconds-unit label. It is kept apart from the milliseconds unit above, so the two can be
        /// edited independently.
        /// </summary>
        public static string SecUnit
        {
            get
            {
                return GetString("SecUnit");
            }
        }

        /// <summary>
        /// Returns the text under DefaultFont. This getter adds no font logic; whatever text
        /// GetString yields for the key is what callers receive.
        /// </summary>
        public static string DefaultFont
        {
            get
            {
                return GetString("DefaultFont");
            }
        }

        /// <summary>
        /// Tooltip text for the effect-menu button. Tooltips in this class are ordinary string
        /// properties, not a separate type.
        /// </summary>
        public static string EffectMenuButtonToolTip
        {
            get
            {
                return GetString("EffectMenuButtonToolTip");
            }
        }

        /// <summary>
        /// The automatic-zoom key repeats "AutomaticZoom" twice, once for the effect and once for
        /// the mode. The literal must keep both occurrences.
        /// </summary>
        public static string AutomaticZoomEffectAutomaticZoomModeName
        {
            get
            {
                return GetString("AutomaticZoomEffectAutomaticZoomModeName");
            }
        }

        public static string AutomaticZoomEffectAutomaticZoomModeDesc
        {
            get
            {
                return GetString("AutomaticZoomEffectAutomaticZoomModeDesc");
            }
        }

        /// <summary>
        /// A Name/Desc pair for the morphology mode, following the same two-key arrangement as the
        /// resampler pairs.
        /// </summary>
        public static string MorphologyEffectModeName
        {
            get
            {
                return GetString("MorphologyEffectModeName");
            }
        }

        public static string MorphologyEffectModeDesc
        {
            get
            {
                return GetString("MorphologyEffectModeDesc");
            }
        }

        /// <summary>
        /// A single direction label for a timer shape. No Desc partner appears beside it in this
        /// file.
        /// </summary>
        public static string TimerShapeParameterDirectionName
        {
            get
            {
                return GetString("TimerShapeParameterDirectionName");
            }
        }

        /// <summary>
        /// The mosaic entries from here to the in/out label share the Mosaic stem. Each still has
        /// its own full key, so related labels can diverge in text.
        /// </summary>
        public static string MosaicEffectName
        {
            get
            {
                return GetString("MosaicEffectName");
            }
        }

        public static string MosaicGroupName
        {
            get
            {
                return GetString("MosaicGroupName");
            }
        }

        /// <summary>
        /// Description of the in/out mosaic value. It is separate from the plain mosaic keys above
        /// it.
        /// </summary>
        public static string InOutMosaicEffectValueDesc
        {
            get
            {
                return GetString("InOutMosaicEffectValueDesc");
            }
        }

        public static string SizeMosaicParameterBaseSizeDesc
        {
            get
            {
                return GetString("SizeMosaicParameterBaseSizeDesc");
            }
        }

        /// <summary>
        /// Description for choosing a mosaic type. The individual type names, such as the Voronoi
        /// and circle pairs, are separate properties.
        /// </summary>
        public static string MosaicEffectMosaicTypeDesc
        {
            get
            {
                return GetString("MosaicEffectMosaicTypeDesc");
            }
        }

        /// <summary>
        /// The Out label is declared before the In label. Since each getter stands alone, swapping
        /// their order would change nothing at run time.
        /// </summary>
        public static string OutMosaicEffectLabel
        {
            get
            {
                return GetString("OutMosaicEffectLabel");
            }
        }

        public static string InMosaicEffectLabel
        {
            get
            {
                return GetString("InMosaicEffectLabel");
            }
        }

        /// <summary>
        /// Name of the in/out mosaic effect, distinct from the InOutMosaicEffectValueDesc key
        /// above.
        /// </summary>
        public static string InOutMosaicEffectName
        {
            get
            {
                return GetString("InOutMosaicEffectName");
            }
        }

        /// <summary>
        /// The key literal matches the property name exactly. The getter does nothing beyond that
        /// single lookup.
        /// </summary>
        public static string MochikoSan
        {
            get
            {
                return GetString("MochikoSan");
            }
        }

        /// <summary>
        /// The command-type entries that follow pair a Name with a Desc for each command. Each
        /// command's pair is independent of every other command's.
        /// </summary>
        public static string CommandTypeRedoName
        {
            get
            {
                return GetString("CommandTypeRedoName");
            }
        }

        public static string CommandTypeRedoDesc
        {
            get
            {
                return GetString("CommandTypeRedoDesc");
            }
        }

        /// <summary>
        /// A command pair for opening the user directory. Only the label and description come from
        /// here; this getter opens nothing.
        /// </summary>
        public static string CommandTypeOpenUserDirectoryName
        {
            get
            {
                return GetString("CommandTypeOpenUserDirectoryName");
            }
        }

        public static string CommandTypeOpenUserDirectoryDesc
        {
            get
            {
                return GetString("CommandTypeOpenUserDirectoryDesc");
            }
        }

        /// <summary>
        /// Label content for the proxy user-name field. The getter returns the label text only and
        /// never touches any proxy value.
        /// </summary>
        public static string ProxyUserNameLabelContent
        {
            get
            {
                return GetString("ProxyUserNameLabelContent");
            }
        }

        /// <summary>
        /// Group name under the YukkuriGroupName key.
        /// </summary>
        public static string YukkuriGroupName
        {
            get
            {
                return GetString("YukkuriGroupName");
            }
        }

        /// <summary>
        /// Two separate keys, YukkuriMovieMaker and YukkuriMovieMaker4, are declared back to back.
        /// They are looked up independently, so their texts can differ.
        /// </summary>
        public static string YukkuriMovieMaker
        {
            get
            {
                return GetString("YukkuriMovieMaker");
            }
        }

        public static string YukkuriMovieMaker4
        {
            get
            {
                return GetString("YukkuriMovieMaker4");
            }
        }

        /// <summary>
        /// A menu-header string for creating a shortcut. As with every entry here, the getter only
        /// supplies the text.
        /// </summary>
        public static string CreateExecuteShortcutMenuHeader
        {
            get
            {
                return GetString("CreateExecuteShortcutMenuHeader");
            }
        }

        /// <summary>
        /// The message entries from here down are returned exactly as GetString gives them. If a
        /// text contains placeholders, the caller must fill them, because this getter applies no
        /// formatting.
        /// </summary>
        public static string UpdatableDialogMessage
        {
            get
            {
                return GetString("UpdatableDialogMessage");
            }
        }

        /// <summary>
        /// Message text under MissingFilesMessage. No file check happens in this getter.
        /// </summary>
        public static string MissingFilesMessage
        {
            get
            {
                return GetString("MissingFilesMessage");
            }
        }

        /// <summary>
        /// The key begins with YMM4 in capitals, exactly as the property name does.
        /// </summary>
        public static string YMM4RunningMessage
        {
            get
            {
                return GetString("YMM4RunningMessage");
            }
        }

        /// <summary>
        /// A Name/Desc pair for the command that opens the about window. The window's own title is
        /// the separate AboutWindowTitle key below.
        /// </summary>
        public static string CommandTypeOpenAboutWindowName
        {
            get
            {
                return GetString("CommandTypeOpenAboutWindowName");
            }
        }

        public static string CommandTypeOpenAboutWindowDesc
        {
            get
            {
                return GetString("CommandTypeOpenAboutWindowDesc");
            }
        }

        /// <summary>
        /// Window title string. It is independent of the command labels just above, even though
        /// they concern the same window.
        /// </summary>
        public static string AboutWindowTitle
        {
            get
            {
                return GetString("AboutWindowTitle");
            }
        }

        /// <summary>
        /// A log-message string and a user-facing failure message follow under different keys.
        /// Callers choose between them by property, not by any flag here.
        /// </summary>
        public static string CreateVoiceFileFailedLogMessage
        {
            get
            {
                return GetString("CreateVoiceFileFailedLogMessage");
            }
        }

        /// <summary>
        /// Failure message under CreateYukkuriVoiceFailedMessage. Like the log message above, it is
        /// returned raw.
        /// </summary>
        public static string CreateYukkuriVoiceFailedMessage
        {
            get
            {
                return GetString("CreateYukkuriVoiceFailedMessage");
            }
        }

        /// <summary>
        /// Two voice-name entries, each with its own key and no shared logic.
        /// </summary>
        public static string YukkuriMarisaName
        {
            get
            {
                return GetString("YukkuriMarisaName");
            }
        }

        public static string YukkuriReimuName
        {
            get
            {
                return GetString("YukkuriReimuName");
            }
        }

        /// <summary>
        /// Menu-header text for the FAQ entry.
        /// </summary>
        public static string FAQMenuHeader
        {
            get
            {
                return GetString("FAQMenuHeader");
            }
        }

        /// <summary>
        /// A short name for the random animation type. The longer random-related labels below use
        /// other keys.
        /// </summary>
        public static string AnimationTypeRandomShortName
        {
            get
            {
                return GetString("AnimationTypeRandomShortName");
            }
        }

        /// <summary>
        /// The license expander header and the license group-box header are two distinct keys, so
        /// the same wording can be kept or changed in each place separately.
        /// </summary>
        public static string LicenseExpanderHeader
        {
            get
            {
                return GetString("LicenseExpanderHeader");
            }
        }

        public static string AboutLicenseGroupBoxHeader
        {
            get
            {
                return GetString("AboutLicenseGroupBoxHeader");
            }
        }

        /// <summary>
        /// A Name/Desc pair for the light theme. Only text is returned; choosing a theme happens
        /// elsewhere.
        /// </summary>
        public static string ThemeLightName
        {
            get
            {
                return GetString("ThemeLightName");
            }
        }

        public static string ThemeLightDesc
        {
            get
            {
                return GetString("ThemeLightDesc");
            }
        }

        /// <summary>
        /// The random-related entries from here through the crash-effect vector pairs share the
        /// word Random. Each one still resolves its own unique literal.
        /// </summary>
        public static string NoiseTypeRandomName
        {
            get
            {
                return GetString("NoiseTypeRandomName");
            }
        }

        public static string NoiseTypeRandomDesc
        {
            get
            {
                return GetString("NoiseTypeRandomDesc");
            }
        }

        /// <summary>
        /// Group name for random effects. It is a different key from the individual effect names
        /// that follow.
        /// </summary>
        public static string RandomGroupName
        {
            get
            {
                return GetString("RandomGroupName");
            }
        }

        /// <summary>
        /// Menu-header text for the random option on the animation slider. It is separate from
        /// AnimationTypeRandomShortName above.
        /// </summary>
        public static string AnimationSliderRandomMenuHeader
        {
            get
            {
                return GetString("AnimationSliderRandomMenuHeader");
            }
        }

        public static string RandomMoveEffectName
        {
            get
            {
                return GetString("RandomMoveEffectName");
            }
        }

        /// <summary>
        /// Crash-effect and in/out crash-effect rotate entries are parallel Name/Desc pairs. Their
        /// keys differ by the InOut prefix.
        /// </summary>
        public static string CrashEffectRandomRotateName
        {
            get
            {
                return GetString("CrashEffectRandomRotateName");
            }
        }

        public static string CrashEffectRandomRotateDesc
        {
            get
            {
                return GetString("CrashEffectRandomRotateDesc");
            }
        }

        /// <summary>
        /// In/out counterpart of the crash-rotate pair above. Editing one pair's text leaves the
        /// other unchanged.
        /// </summary>
        public static string InOutCrashEffectRandomRotateName
        {
            get
            {
                return GetString("InOutCrashEffectRandomRotateName");
            }
        }

        public static string InOutCrashEffectRandomRotateDesc
        {
            get
            {
                return GetString("InOutCrashEffectRandomRotateDesc");
            }
        }

        /// <summary>
        /// The random move, rotate, zoom, skew and opacity effect names are five consecutive keys
        /// with no Desc partner in this block.
        /// </summary>
        public static string RandomRotateEffectName
        {
            get
            {
                return GetString("RandomRotateEffectName");
            }
        }

        public static string RandomZoomEffectName
        {
            get
            {
                return GetString("RandomZoomEffectName");
            }
        }

        public static string RandomSkewEffectName
        {
            get
            {
                return GetString("RandomSkewEffectName");
            }
        }

        public static string RandomOpacityEffectName
        {
            get
            {
                return GetString("RandomOpacityEffectName");
            }
        }

        /// <summary>
        /// Vector counterparts to the rotate pairs above, again split into plain and InOut keys.
        /// </summary>
        public static string CrashEffectRandomVectorName
        {
            get
            {
                return GetString("CrashEffectRandomVectorName");
            }
        }

        public static string CrashEffectRandomVectorDesc
        {
            get
            {
                return GetString("CrashEffectRandomVectorDesc");
            }
        }

        public static string InOutCrashEffectRandomVectorName
        {
            get
            {
                return GetString("InOutCrashEffectRandomVectorName");
            }
        }

        public static string InOutCrashEffectRandomVectorDesc
        {
            get
            {
                return GetString("InOutCrashEffectRandomVectorDesc");
            }
        }

        /// <summary>
        /// Column header for a voice-service region setting. The getter supplies only the header
        /// text.
        /// </summary>
        public static string AmazonPollyAccountSettingsRegionColumnHeader
        {
            get
            {
                return GetString("AmazonPollyAccountSettingsRegionColumnHeader");
            }
        }

        /// <summary>
        /// Message text returned for a rejected voice request. Any decision about when to show it
        /// is made by the caller.
        /// </summary>
        public static string CoeFontBadRequestOrNGWordMessage
        {
            get
            {
                return GetString("CoeFontBadRequestOrNGWordMessage");
            }
        }

        /// <summary>
        /// Failure message for resampling. It is an independent key from the resampler-mode names
        /// at the top of this file.
        /// </summary>
        public static string ResamplingFailureMessage
        {
            get
            {
                return GetString("ResamplingFailureMessage");
            }
        }

        /// <summary>
        /// A Name/Desc pair for resetting layout presets. The load-preset command pair further down
        /// uses different keys.
        /// </summary>
        public static string AreaLayoutPresetsResetName
        {
            get
            {
                return GetString("AreaLayoutPresetsResetName");
            }
        }

        public static string AreaLayoutPresetsResetDesc
        {
            get
            {
                return GetString("AreaLayoutPresetsResetDesc");
            }
        }

        /// <summary>
        /// A general resource-download failure message. The FFmpeg-specific failure text is the
        /// next, separate key.
        /// </summary>
        public static string DownloadResourcesFailureMessage
        {
            get
            {
                return GetString("DownloadResourcesFailureMessage");
            }
        }

        public static string FFmpegDownloadFailedMessage
        {
            get
            {
                return GetString("FFmpegDownloadFailedMessage");
            }
        }

        /// <summary>
        /// Window title shown while resources are checked. It shares no code with the failure
        /// messages around it.
        /// </summary>
        public static string CheckingResourcesWindowTitle
        {
            get
            {
                return GetString("CheckingResourcesWindowTitle");
            }
        }

        public static string TimelineResourceSettingsName
        {
            get
            {
                return GetString("TimelineResourceSettingsName");
            }
        }

        /// <summary>
        /// Log text for retry counts. Any count value is inserted by the caller, since this getter
        /// returns the text unchanged.
        /// </summary>
        public static string RetryCountLogMessage
        {
            get
            {
                return GetString("RetryCountLogMessage");
            }
        }

        /// <summary>
        /// The audio and video looping entries are two parallel Name/Desc pairs keyed by item type.
        /// </summary>
        public static string AudioItemIsLoopedName
        {
            get
            {
                return GetString("AudioItemIsLoopedName");
            }
        }

        public static string AudioItemIsLoopedDesc
        {
            get
            {
                return GetString("AudioItemIsLoopedDesc");
            }
        }

        /// <summary>
        /// Video counterpart of the audio looping pair above.
        /// </summary>
        public static string VideoItemIsLoopedName
        {
            get
            {
                return GetString("VideoItemIsLoopedName");
            }
        }

        public static string VideoItemIsLoopedDesc
        {
            get
            {
                return GetString("VideoItemIsLoopedDesc");
            }
        }

        /// <summary>
        /// Expander header for layout options.
        /// </summary>
        public static string LayoutExpanderHeader
        {
            get
            {
                return GetString("LayoutExpanderHeader");
            }
        }

        /// <summary>
        /// A Name/Desc pair for the command that loads a layout preset. It is keyed apart from the
        /// preset-reset pair above.
        /// </summary>
        public static string CommandTypeLoadAreaLayoutPresetName
        {
            get
            {
                return GetString("CommandTypeLoadAreaLayoutPresetName");
            }
        }

        public static string CommandTypeLoadAreaLayoutPresetDesc
        {
            get
            {
                return GetString("CommandTypeLoadAreaLayoutPresetDesc");
            }
        }

        /// <summary>
        /// Enable-layers entries exist for both the face parameter and the item parameter. The two
        /// prefixes give them distinct keys.
        /// </summary>
        public static string PsdTachieFaceParameterEnableLayersName
        {
            get
            {
                return GetString("PsdTachieFaceParameterEnableLayersName");
            }
        }

        public static string PsdTachieFaceParameterEnableLayersDesc
        {
            get
            {
                return GetString("PsdTachieFaceParameterEnableLayersDesc");
            }
        }

        /// <summary>
        /// Item-parameter version of the enable-layers pair, separate from the face-parameter pair
        /// above.
        /// </summary>
        public static string PsdTachieItemParameterEnableLayersName
        {
            get
            {
                return GetString("PsdTachieItemParameterEnableLayersName");
            }
        }

        public static string PsdTachieItemParameterEnableLayersDesc
        {
            get
            {
                return GetString("PsdTachieItemParameterEnableLayersDesc");
            }
        }

        /// <summary>
        /// The layer-related strings from here to LayerNameLabel cover headers, labels, command
        /// pairs, a tooltip and a window title. Each has its own key.
        /// </summary>
        public static string VoiceListLayerHeader
        {
            get
            {
                return GetString("VoiceListLayerHeader");
            }
        }

        public static string CharacterLayerName
        {
            get
            {
                return GetString("CharacterLayerName");
            }
        }

        public static string LayerLabelName
        {
            get
            {
                return GetString("LayerLabelName");
            }
        }

        public static string BaseItemLayerName
        {
            get
            {
                return GetString("BaseItemLayerName");
            }
        }

        public static string BaseItemLayerDesc
        {
            get
            {
                return GetString("BaseItemLayerDesc");
            }
        }

        public static string LayerHeightLabelContent
        {
            get
            {
                return GetString("LayerHeightLabelContent");
            }
        }

        /// <summary>
        /// The size-down and size-up layer commands are separate Name/Desc pairs. Neither getter
        /// changes any layer height; both only return text.
        /// </summary>
        public static string CommandTypeSizeDownLayerName
        {
            get
            {
                return GetString("CommandTypeSizeDownLayerName");
            }
        }

        public static string CommandTypeSizeDownLayerDesc
        {
            get
            {
                return GetString("CommandTypeSizeDownLayerDesc");
            }
        }

        public static string CommandTypeSizeUpLayerName
        {
            get
            {
                return GetString("CommandTypeSizeUpLayerName");
            }
        }

        public static string CommandTypeSizeUpLayerDesc
        {
            get
            {
                return GetString("CommandTypeSizeUpLayerDesc");
            }
        }

        /// <summary>
        /// A command pair for opening the layer-setting editor. The window title for layer settings
        /// is the separate LayerSettingsWindowTitle key.
        /// </summary>
        public static string CommandTypeOpenLayerSettingEditorWindowName
        {
            get
            {
                return GetString("CommandTypeOpenLayerSettingEditorWindowName");
            }
        }

        public static string CommandTypeOpenLayerSettingEditorWindowDesc
        {
            get
            {
                return GetString("CommandTypeOpenLayerSettingEditorWindowDesc");
            }
        }

        /// <summary>
        /// Tooltip text for a disabled layer.
        /// </summary>
        public static string DisabledLayerToolTip
        {
            get
            {
                return GetString("DisabledLayerToolTip");
            }
        }

        public static string LayerSettingsWindowTitle
        {
            get
            {
                return GetString("LayerSettingsWindowTitle");
            }
        }

        /// <summary>
        /// Name for a group item's range, under the GroupItemGroupRangeName key.
        /// </summary>
        public static string GroupItemGroupRangeName
        {
            get
            {
                return GetString("GroupItemGroupRangeName");
            }
        }

        public static string LayerNameLabel
        {
            get
            {
                return GetString("LayerNameLabel");
            }
        }

        /// <summary>
        /// The voice-engine style and parameter entries from here down to the sad-style parameters
        /// each pair a Name with a Desc where both appear. The keys keep their mixed-case product
        /// prefixes exactly.
        /// </summary>
        public static string AIVOICEVoiceStyleJSParameterSadnessName
        {
            get
            {
                return GetString("AIVOICEVoiceStyleJSParameterSadnessName");
            }
        }

        public static string AIVOICEVoiceStyleJSParameterSadnessDesc
        {
            get
            {
                return GetString("AIVOICEVoiceStyleJSParameterSadnessDesc");
            }
        }

        public static string CeVIORosa
        {
            get
            {
                return GetString("CeVIORosa");
            }
        }

        /// <summary>
        /// Three locking labels follow, each with its own key. Reading them does not lock or unlock
        /// anything.
        /// </summary>
        public static string CharacterIsJimakuLockedName
        {
            get
            {
                return GetString("CharacterIsJimakuLockedName");
            }
        }

        public static string CharacterIsTachieLockedName
        {
            get
            {
                return GetString("CharacterIsTachieLockedName");
            }
        }

        public static string BaseItemIsLockedName
        {
            get
            {
                return GetString("BaseItemIsLockedName");
            }
        }

        public static string AquesTalkRobot1
        {
            get
            {
                return GetString("AquesTalkRobot1");
            }
        }

        public static string CoeFontSadStyle
        {
            get
            {
                return GetString("CoeFontSadStyle");
            }
        }

        /// <summary>
        /// P4-parameter pairs are declared for several voices. Each voice's pair is keyed
        /// separately, so texts can differ per voice.
        /// </summary>
        public static string CeVIOVoiceParameterSasaraP4Name
        {
            get
            {
                return GetString("CeVIOVoiceParameterSasaraP4Name");
            }
        }

        public static string CeVIOVoiceParameterSasaraP4Desc
        {
            get
            {
                return GetString("CeVIOVoiceParameterSasaraP4Desc");
            }
        }

        public static string CeVIOAIVoiceParameterMakiP4Name
        {
            get
            {
                return GetString("CeVIOAIVoiceParameterMakiP4Name");
            }
        }

        public static string CeVIOAIVoiceParameterMakiP4Desc
        {
            get
            {
                return GetString("CeVIOAIVoiceParameterMakiP4Desc");
            }
        }

        public static string CeVIOAIVoiceParameterROSAP4Name
        {
            get
            {
                return GetString("CeVIOAIVoiceParameterROSAP4Name");
            }
        }

        public static string CeVIOAIVoiceParameterROSAP4Desc
        {
            get
            {
                return GetString("CeVIOAIVoiceParameterROSAP4Desc");
            }
        }

        public static string CeVIOAIVoiceParameterKarinP4Name
        {
            get
            {
                return GetString("CeVIOAIVoiceParameterKarinP4Name");
            }
        }

        public static string CeVIOAIVoiceParameterKarinP4Desc
        {
            get
            {
                return GetString("CeVIOAIVoiceParameterKarinP4Desc");
            }
        }

        /// <summary>
        /// A sad-parameter Name/Desc pair keyed under its own prefix, distinct from the other
        /// sad-style entries above.
        /// </summary>
        public static string CoeAvatarVoiceParameterSadName
        {
            get
            {
                return GetString("CoeAvatarVoiceParameterSadName");
            }
        }

        public static string CoeAvatarVoiceParameterSadDesc
        {
            get
            {
                return GetString("CoeAvatarVoiceParameterSadDesc");
            }
        }

        /// <summary>
        /// Position pair for the copy-and-reverse effect.
        /// </summary>
        public static string CopyAndReverseEffectPositionName
        {
            get
            {
                return GetString("CopyAndReverseEffectPositionName");
            }
        }

        public static string CopyAndReverseEffectPositionDesc
        {
            get
            {
                return GetString("CopyAndReverseEffectPositionDesc");
            }
        }

        /// <summary>
        /// Crop-by-angle X and Y descriptions are separate keys and can be edited independently.
        /// </summary>
        public static string CropByAngleEffectXDesc
        {
            get
            {
                return GetString("CropByAngleEffectXDesc");
            }
        }

        public static string CropByAngleEffectYDesc
        {
            get
            {
                return GetString("CropByAngleEffectYDesc");
            }
        }

        /// <summary>
        /// Name text for the keep-position option of the center-point effect.
        /// </summary>
        public static string CenterPointEffectIsKeepPositionName
        {
            get
            {
                return GetString("CenterPointEffectIsKeepPositionName");
            }
        }

        /// <summary>
        /// Message text for restoring a project file.
        /// </summary>
        public static string RestoreProjectFileMessage
        {
            get
            {
                return GetString("RestoreProjectFileMessage");
            }
        }

        /// <summary>
        /// A short name for the delta animation type. The slider menu header for delta, further
        /// down, uses a different key.
        /// </summary>
        public static string AnimationTypeDeltaShortName
        {
            get
            {
                return GetString("AnimationTypeDeltaShortName");
            }
        }

        /// <summary>
        /// The move-group and in/out move entries share a stem but resolve distinct keys.
        /// </summary>
        public static string MoveGroupName
        {
            get
            {
                return GetString("MoveGroupName");
            }
        }

        public static string InOutMoveEffectLabel
        {
            get
            {
                return GetString("InOutMoveEffectLabel");
            }
        }

        public static string InOutMoveEffectName
        {
            get
            {
                return GetString("InOutMoveEffectName");
            }
        }

        public static string MoveToGroupName
        {
            get
            {
                return GetString("MoveToGroupName");
            }
        }

        /// <summary>
        /// Jump-effect X and Y descriptions exist in plain and InOut forms, four keys in all,
        /// declared with the in/out and plain variants interleaved.
        /// </summary>
        public static string InOutJumpEffectXDesc
        {
            get
            {
                return GetString("InOutJumpEffectXDesc");
            }
        }

        public static string JumpEffectXDesc
        {
            get
            {
                return GetString("JumpEffectXDesc");
            }
        }

        public static string InOutJumpEffectYDesc
        {
            get
            {
                return GetString("InOutJumpEffectYDesc");
            }
        }

        public static string JumpEffectYDesc
        {
            get
            {
                return GetString("JumpEffectYDesc");
            }
        }

        /// <summary>
        /// Base-speed names for the X and Y axes of basic noise, as two independent keys.
        /// </summary>
        public static string BasicNoiseParameterBaseSpeedXName
        {
            get
            {
                return GetString("BasicNoiseParameterBaseSpeedXName");
            }
        }

        public static string BasicNoiseParameterBaseSpeedYName
        {
            get
            {
                return GetString("BasicNoiseParameterBaseSpeedYName");
            }
        }

        /// <summary>
        /// Delta menu header, separate from AnimationTypeDeltaShortName above.
        /// </summary>
        public static string AnimationSliderDeltaMenuHeader
        {
            get
            {
                return GetString("AnimationSliderDeltaMenuHeader");
            }
        }

        /// <summary>
        /// The temporary-file strings that follow are three different messages. None of these
        /// getters touches any file.
        /// </summary>
        public static string CreateTemporaryFileFailedMessage
        {
            get
            {
                return GetString("CreateTemporaryFileFailedMessage");
            }
        }

        public static string FFmpegDeletingTemporaryFilesProgressMessage
        {
            get
            {
                return GetString("FFmpegDeletingTemporaryFilesProgressMessage");
            }
        }

        public static string ClearTemporaryFilesMessage
        {
            get
            {
                return GetString("ClearTemporaryFilesMessage");
            }
        }

        /// <summary>
        /// Tooltip text for the pause button.
        /// </summary>
        public static string PauseButtonToolTip
        {
            get
            {
                return GetString("PauseButtonToolTip");
            }
        }

        /// <summary>
        /// Message text for partial output failures.
        /// </summary>
        public static string OutputFailedPartOfFilesMessage
        {
            get
            {
                return GetString("OutputFailedPartOfFilesMessage");
            }
        }

        /// <summary>
        /// Three per-character description keys use the spelling Devided and differ only by their
        /// Character, TextItem or VoiceItem prefix. The literals must keep that spelling to reach
        /// the same texts.
        /// </summary>
        public static string CharacterIsDevidedPerCharacterDesc
        {
            get
            {
                return GetString("CharacterIsDevidedPerCharacterDesc");
            }
        }

        public static string TextItemIsDevidedPerCharacterDesc
        {
            get
            {
                return GetString("TextItemIsDevidedPerCharacterDesc");
            }
        }

        public static string VoiceItemIsDevidedPerCharacterDesc
        {
            get
            {
                return GetString("VoiceItemIsDevidedPerCharacterDesc");
            }
        }

        /// <summary>
        /// Name/Desc pair for the linear-burn blend mode.
        /// </summary>
        public static string BlendLinearBurnName
        {
            get
            {
                return GetString("BlendLinearBurnName");
            }
        }

        public static string BlendLinearBurnDesc
        {
            get
            {
                return GetString("BlendLinearBurnDesc");
            }
        }

        /// <summary>
        /// The Right-side entries from here to SkewCenterPointRightDesc cover many features. Each
        /// one is a separate key, so the word "right" may be worded differently per feature.
        /// </summary>
        public static string BackgroundImageEffectRightName
        {
            get
            {
                return GetString("BackgroundImageEffectRightName");
            }
        }

        /// <summary>
        /// Center-point mode pairs for right-center, right-bottom and right-top are spread through
        /// this block rather than grouped. Declaration order does not affect lookup.
        /// </summary>
        public static string CenterPointModeRightCenterName
        {
            get
            {
                return GetString("CenterPointModeRightCenterName");
            }
        }

        public static string CenterPointModeRightCenterDesc
        {
            get
            {
                return GetString("CenterPointModeRightCenterDesc");
            }
        }

        public static string CropEffectRightName
        {
            get
            {
                return GetString("CropEffectRightName");
            }
        }

        public static string CropEffectRightDesc
        {
            get
            {
                return GetString("CropEffectRightDesc");
            }
        }

        public static string FillBackgroundEffectRightName
        {
            get
            {
                return GetString("FillBackgroundEffectRightName");
            }
        }

        public static string FrameLineEffectRightName
        {
            get
            {
                return GetString("FrameLineEffectRightName");
            }
        }

        public static string FrameLineTypeRightName
        {
            get
            {
                return GetString("FrameLineTypeRightName");
            }
        }

        public static string FrameLineTypeRightDesc
        {
            get
            {
                return GetString("FrameLineTypeRightDesc");
            }
        }

        /// <summary>
        /// The key repeats Right because the TopBottomLeftRight prefix is followed by the chosen
        /// side, Right.
        /// </summary>
        public static string TopBottomLeftRightRightName
        {
            get
            {
                return GetString("TopBottomLeftRightRightName");
            }
        }

        public static string TopBottomLeftRightRightDesc
        {
            get
            {
                return GetString("TopBottomLeftRightRightDesc");
            }
        }

        public static string MarginEffectRightName
        {
            get
            {
                return GetString("MarginEffectRightName");
            }
        }

        /// <summary>
        /// Split-selection mode for keeping only the right side. It is a separate key from the
        /// select-right-items command that follows.
        /// </summary>
        public static string ItemSplitSelectionModeRightOnlyName
        {
            get
            {
                return GetString("ItemSplitSelectionModeRightOnlyName");
            }
        }

        public static string ItemSplitSelectionModeRightOnlyDesc
        {
            get
            {
                return GetString("ItemSplitSelectionModeRightOnlyDesc");
            }
        }

        public static string CommandTypeSelectRightItemsName
        {
            get
            {
                return GetString("CommandTypeSelectRightItemsName");
            }
        }

        public static string CommandTypeSelectRightItemsDesc
        {
            get
            {
                return GetString("CommandTypeSelectRightItemsDesc");
            }
        }

        /// <summary>
        /// Desc keys for background image, fill background, frame line and margin are declared
        /// after their Name keys, with other entries in between. They pair with those names only by
        /// prefix.
        /// </summary>
        public static string BackgroundImageEffectRightDesc
        {
            get
            {
                return GetString("BackgroundImageEffectRightDesc");
            }
        }

        public static string FillBackgroundEffectRightDesc
        {
            get
            {
                return GetString("FillBackgroundEffectRightDesc");
            }
        }

        public static string FrameLineEffectRightDesc
        {
            get
            {
                return GetString("FrameLineEffectRightDesc");
            }
        }

        public static string MarginEffectRightDesc
        {
            get
            {
                return GetString("MarginEffectRightDesc");
            }
        }

        public static string CenterPointModeRightBottomName
        {
            get
            {
                return GetString("CenterPointModeRightBottomName");
            }
        }

        public static string CenterPointModeRightBottomDesc
        {
            get
            {
                return GetString("CenterPointModeRightBottomDesc");
            }
        }

        /// <summary>
        /// Name/Desc pair for placing an editor label on the right.
        /// </summary>
        public static string EditorLabelPositionRightName
        {
            get
            {
                return GetString("EditorLabelPositionRightName");
            }
        }

        public static string EditorLabelPositionRightDesc
        {
            get
            {
                return GetString("EditorLabelPositionRightDesc");
            }
        }

        /// <summary>
        /// Menu-header text for right alignment.
        /// </summary>
        public static string AlignRightMenuHeader
        {
            get
            {
                return GetString("AlignRightMenuHeader");
            }
        }

        public static string CenterPointModeRightTopName
        {
            get
            {
                return GetString("CenterPointModeRightTopName");
            }
        }

        public static string CenterPointModeRightTopDesc
        {
            get
            {
                return GetString("CenterPointModeRightTopDesc");
            }
        }

        /// <summary>
        /// Base-point pairs for right-bottom, right-top and right-center, each with its own key.
        /// </summary>
        public static string BasePointRightBottomName
        {
            get
            {
                return GetString("BasePointRightBottomName");
            }
        }

        public static string BasePointRightBottomDesc
        {
            get
            {
                return GetString("BasePointRightBottomDesc");
            }
        }

        public static string BasePointRightTopName
        {
            get
            {
                return GetString("BasePointRightTopName");
            }
        }

        public static string BasePointRightTopDesc
        {
            get
            {
                return GetString("BasePointRightTopDesc");
            }
        }

        public static string BasePointRightCenterName
        {
            get
            {
                return GetString("BasePointRightCenterName");
            }
        }

        public static string BasePointRightCenterDesc
        {
            get
            {
                return GetString("BasePointRightCenterDesc");
            }
        }

        /// <summary>
        /// Right base-line pair and right skew center-point pair. These are separate from the
        /// base-point keys above.
        /// </summary>
        public static string BaseLineRightName
        {
            get
            {
                return GetString("BaseLineRightName");
            }
        }

        public static string BaseLineRightDesc
        {
            get
            {
                return GetString("BaseLineRightDesc");
            }
        }

        public static string SkewCenterPointRightName
        {
            get
            {
                return GetString("SkewCenterPointRightName");
            }
        }

        public static string SkewCenterPointRightDesc
        {
            get
            {
                return GetString("SkewCenterPointRightDesc");
            }
        }

        /// <summary>
        /// The key literal matches the property name exactly. The getter does nothing beyond the
        /// lookup.
        /// </summary>
        public static string AmehareHau
        {
            get
            {
                return GetString("AmehareHau");
            }
        }

        /// <summary>
        /// The shadow entries from here down split into plain shadow and inner shadow keys,
        /// including separate X, Y and color descriptions for each.
        /// </summary>
        public static string ShadowEffectName
        {
            get
            {
                return GetString("ShadowEffectName");
            }
        }

        public static string ShadowGroupName
        {
            get
            {
                return GetString("ShadowGroupName");
            }
        }

        /// <summary>
        /// Style shadow and style shadow-light pairs. They are keyed under Style, apart from the
        /// shadow-effect keys.
        /// </summary>
        public static string StyleShadowName
        {
            get
            {
                return GetString("StyleShadowName");
            }
        }

        public static string StyleShadowDesc
        {
            get
            {
                return GetString("StyleShadowDesc");
            }
        }

        public static string InnerShadowEffectName
        {
            get
            {
                return GetString("InnerShadowEffectName");
            }
        }

        public static string InnerShadowGroupName
        {
            get
            {
                return GetString("InnerShadowGroupName");
            }
        }

        public static string StyleShadowLightName
        {
            get
            {
                return GetString("StyleShadowLightName");
            }
        }

        public static string StyleShadowLightDesc
        {
            get
            {
                return GetString("StyleShadowLightDesc");
            }
        }

        /// <summary>
        /// Inner-shadow and plain-shadow descriptions alternate for X, Y and color. Each line reads
        /// only its own key.
        /// </summary>
        public static string InnerShadowEffectXDesc
        {
            get
            {
                return GetString("InnerShadowEffectXDesc");
            }
        }

        public static string ShadowEffectXDesc
        {
            get
            {
                return GetString("ShadowEffectXDesc");
            }
        }

        public static string InnerShadowEffectYDesc
        {
            get
            {
                return GetString("InnerShadowEffectYDesc");
            }
        }

        public static string ShadowEffectYDesc
        {
            get
            {
                return GetString("ShadowEffectYDesc");
            }
        }

        public static string InnerShadowEffectColorDesc
        {
            get
            {
                return GetString("InnerShadowEffectColorDesc");
            }
        }

        public static string ShadowEffectColorDesc
        {
            get
            {
                return GetString("ShadowEffectColorDesc");
            }
        }

        /// <summary>
        /// Bitrate tooltip and label keys come in two families. One uses VideoBitRate, and the
        /// other uses an FFmpeg prefix whose tooltip key is spelled FFmpegVIdeoBitrate with a
        /// capital I. Each getter reads its literal exactly as written.
        /// </summary>
        public static string VideoBitRateLabelToolTip
        {
            get
            {
                return GetString("VideoBitRateLabelToolTip");
            }
        }

        public static string FFmpegVIdeoBitrateLabelToolTip
        {
            get
            {
                return GetString("FFmpegVIdeoBitrateLabelToolTip");
            }
        }

        public static string VideoBitRateLabelContent
        {
            get
            {
                return GetString("VideoBitRateLabelContent");
            }
        }

        public static string FFmpegVideoBitrateLabelContent
        {
            get
            {
                return GetString("FFmpegVideoBitrateLabelContent");
            }
        }

        /// <summary>
        /// Name/Desc pair for the quality-based bitrate control mode.
        /// </summary>
        public static string VideoBitRateControlModeQualityName
        {
            get
            {
                return GetString("VideoBitRateControlModeQualityName");
            }
        }

        public static string VideoBitRateControlModeQualityDesc
        {
            get
            {
                return GetString("VideoBitRateControlModeQualityDesc");
            }
        }

        /// <summary>
        /// A language-variant voice entry keyed exactly as its property.
        /// </summary>
        public static string CeVIOEnglish
        {
            get
            {
                return GetString("CeVIOEnglish");
            }
        }

        /// <summary>
        /// The round and circle entries that follow span gradients, shapes, mask shapes, mosaic
        /// types and easing. Each has its own prefix and key.
        /// </summary>
        public static string GradientTypeRoundName
        {
            get
            {
                return GetString("GradientTypeRoundName");
            }
        }

        public static string GradientTypeRoundDesc
        {
            get
            {
                return GetString("GradientTypeRoundDesc");
            }
        }

        public static string ShapeTypeCircleName
        {
            get
            {
                return GetString("ShapeTypeCircleName");
            }
        }

        public static string ShapeTypeCircleDesc
        {
            get
            {
                return GetString("ShapeTypeCircleDesc");
            }
        }

        public static string MaskShapeTypeCircleName
        {
            get
            {
                return GetString("MaskShapeTypeCircleName");
            }
        }

        public static string MaskShapeTypeCircleDesc
        {
            get
            {
                return GetString("MaskShapeTypeCircleDesc");
            }
        }

        public static string MosaicTypeCircleName
        {
            get
            {
                return GetString("MosaicTypeCircleName");
            }
        }

        public static string MosaicTypeCircleDesc
        {
            get
            {
                return GetString("MosaicTypeCircleDesc");
            }
        }

        /// <summary>
        /// The slider menu header and the easing-type name both use Circ. They are separate keys
        /// from the Circle shape entries above.
        /// </summary>
        public static string AnimationSliderCircMenuHeader
        {
            get
            {
                return GetString("AnimationSliderCircMenuHeader");
            }
        }

        public static string EasingTypeCircName
        {
            get
            {
                return GetString("EasingTypeCircName");
            }
        }

        /// <summary>
        /// Outline opacity description, outline effect name and outline group name are three
        /// independent keys.
        /// </summary>
        public static string OutlineEffectOpacityDesc
        {
            get
            {
                return GetString("OutlineEffectOpacityDesc");
            }
        }

        public static string OutlineEffectName
        {
            get
            {
                return GetString("OutlineEffectName");
            }
        }

        public static string OutlineGroupName
        {
            get
            {
                return GetString("OutlineGroupName");
            }
        }

        /// <summary>
        /// The horizontal-axis entries that follow span tiling, zoom, orientation and several zoom
        /// effects. They share no lookup.
        /// </summary>
        public static string TilingEffectXName
        {
            get
            {
                return GetString("TilingEffectXName");
            }
        }

        public static string ZoomEffectHLabel
        {
            get
            {
                return GetString("ZoomEffectHLabel");
            }
        }

        /// <summary>
        /// Name/Desc pair for horizontal orientation when adding items.
        /// </summary>
        public static string AddItemsOrientationHorizontalName
        {
            get
            {
                return GetString("AddItemsOrientationHorizontalName");
            }
        }

        public static string AddItemsOrientationHorizontalDesc
        {
            get
            {
                return GetString("AddItemsOrientationHorizontalDesc");
            }
        }

        /// <summary>
        /// Zoom-X names for the in/out, random, repeat and plain zoom effects, each with its own
        /// key.
        /// </summary>
        public static string InOutZoomEffectXName
        {
            get
            {
                return GetString("InOutZoomEffectXName");
            }
        }

        public static string RandomZoomEffectZoomXName
        {
            get
            {
                return GetString("RandomZoomEffectZoomXName");
            }
        }

        public static string RepeatZoomEffectZoomXName
        {
            get
            {
                return GetString("RepeatZoomEffectZoomXName");
            }
        }

        public static string ZoomEffectZoomXName
        {
            get
            {
                return GetString("ZoomEffectZoomXName");
            }
        }

        /// <summary>
        /// The last three entries are Y-axis rotate descriptions for the in/out, repeat and plain
        /// rotate effects.
        /// </summary>
        public static string InOutRotateEffectValueYDesc
        {
            get
            {
                return GetString("InOutRotateEffectValueYDesc");
            }
        }

        public static string RepeatRotateEffectYDesc
        {
            get
            {
                return GetString("RepeatRotateEffectYDesc");
            }
        }

        /// <summary>
        /// Like every getter in this file, this one returns GetString's result for its own name as
        /// the key and adds no logic around it.
        /// </summary>
        public static string RotateEffectYDesc
        {
            get
            {
                return GetString("RotateEffectYDesc");
            }
        }
    }
}
