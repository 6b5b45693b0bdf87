/*
 * Holds the numeric constants that the DirectShow interop layer passes to and reads from COM
 * interfaces: filter and pin states, DV codec settings, renderer options, capture and tuner
 * controls, DVD operations, and editing timeline options. Every member has an explicit value, and
 * native code sees only that integer, so renumbering a member changes what is sent even if its
 * name stays. Each enum marked with FlagsAttribute has a None member at 0. Several enums without
 * that attribute still hold single-bit values and mask members that callers combine with bitwise
 * operators. No enum declares an underlying type, so all are 32-bit int.
 */
namespace YukkuriMovieMaker.Interop.DirectShow
{
    using System;

    /// <summary>
    /// Picks one statistic per query; values run 1 through 12 without gaps, and 0 is not a member.
    /// </summary>
    public enum AmAudioRendererStatParam
    {
        AmAudrendStatParamBreakCount = 1,
        AmAudrendStatParamSlaveMode = 2,
        AmAudrendStatParamSilenceDur = 3,
        AmAudrendStatParamLastBufferDur = 4,
        AmAudrendStatParamDiscontinuities = 5,
        AmAudrendStatParamSlaveRate = 6,
        AmAudrendStatParamSlaveDropwriteDur = 7,
        AmAudrendStatParamSlaveHighlowerror = 8,
        AmAudrendStatParamSlaveLasthighlowerror = 9,
        AmAudrendStatParamSlaveAccumerror = 10,
        AmAudrendStatParamBufferfullness = 11,
        AmAudrendStatParamJitter = 12,
    }
    
    /// <summary>
    /// The four decoder choices occupy bits 0 to 3, and the remaining options sit in higher bits,
    /// so a decoder choice can be OR-ed with any of them.
    /// </summary>
    [System.FlagsAttribute()]
    public enum AmDvdGraphFlags
    {
        HwdecPrefer = 1,
        HwdecOnly = 2,
        SwdecPrefer = 4,
        SwdecOnly = 8,
        Novpe = 256,
        DoNotClear = 512,
        Vmr9Only = 2048,
        EvrOnly = 4096,
        EvrQos = 8192,
        AdaptGraph = 16384,
        /// <summary>
        /// Mask is 65535, covering bits 0 to 15, so every other member lies inside it; for example
        /// EvrOnly | AdaptGraph is 4096 + 16384 = 20480, which an AND with Mask leaves unchanged.
        /// </summary>
        Mask = 65535,
        None = 0,
    }
    
    [System.FlagsAttribute()]
    public enum AmDvdStreamFlags
    {
        Video = 1,
        Audio = 2,
        Subpic = 4,
        None = 0,
    }
    
    [System.FlagsAttribute()]
    public enum AmFilesinkFlags
    {
        Overwrite = 1,
        None = 0,
    }
    
    [System.FlagsAttribute()]
    public enum AmFilterFlags
    {
        Removable = 1,
        None = 0,
    }
    
    [System.FlagsAttribute()]
    public enum AmFilterMiscFlags
    {
        AmFilterMiscFlagsIsRenderer = 1,
        AmFilterMiscFlagsIsSource = 2,
        None = 0,
    }
    
    [System.FlagsAttribute()]
    public enum AmGraphConfigReconnectFlags
    {
        Directconnect = 1,
        CacheRemovedFilters = 2,
        UseOnlyCachedFilters = 4,
        None = 0,
    }
    
    [System.FlagsAttribute()]
    public enum AmIntfSearchFlags
    {
        AmIntfSearchInputPin = 1,
        AmIntfSearchOutputPin = 2,
        AmIntfSearchFilter = 4,
        None = 0,
    }
    
    [System.FlagsAttribute()]
    public enum AmOverlayNotifyFlags
    {
        AmOverlayNotifyVisibleChange = 1,
        AmOverlayNotifySourceChange = 2,
        AmOverlayNotifyDestChange = 4,
        None = 0,
    }
    
    [System.FlagsAttribute()]
    public enum AmPinFlowControlBlockFlags
    {
        AmPinFlowControlBlock = 1,
        None = 0,
    }
    
    /// <summary>
    /// These are distinct request codes, not bits: Canstep (3) is not Step (1) combined with Cancel
    /// (2).
    /// </summary>
    public enum AmPropertyFramestep
    {
        Step = 1,
        Cancel = 2,
        Canstep = 3,
        Canstepmultiple = 4,
    }
    
    /// <summary>
    /// Capability bits occupy 0 to 2 and requirement bits occupy 16 and 17, so value &amp; 65535
    /// keeps only the capabilities and value &amp; ~65535 keeps only the requirements.
    /// </summary>
    [System.FlagsAttribute()]
    public enum AmPushsourceFlags
    {
        AmPushsourcecapsInternalRm = 1,
        AmPushsourcecapsNotLive = 2,
        AmPushsourcecapsPrivateClock = 4,
        AmPushsourcereqsUseStreamClock = 65536,
        AmPushsourcereqsUseClockChain = 131072,
        None = 0,
    }
    
    [System.FlagsAttribute()]
    public enum AmRensderexflags
    {
        AmRenderexRendertoexistingrenderers = 1,
        None = 0,
    }
    
    [System.FlagsAttribute()]
    public enum AmStreamInfoFlags
    {
        StartDefined = 1,
        StopDefined = 2,
        Discarding = 4,
        StopSendExtra = 16,
        None = 0,
    }
    
    public enum Amoverlayfx
    {
        FxNofx = 0,
        FxMirrorleftright = 2,
        FxMirrorupdown = 4,
        FxDeinterlace = 8,
    }
    
    public enum AmpropertyPin
    {
        Category = 0,
        Medium = 1,
    }
    
    [System.FlagsAttribute()]
    public enum AmresctlReserveflags
    {
        /// <summary>
        /// Reserve shares 0 with None, so reserving is expressed only by leaving the Unreserve bit
        /// clear, and Enum.HasFlag with Reserve returns true for every value.
        /// </summary>
        AmresctlReserveflagsReserve = 0,
        AmresctlReserveflagsUnreserve = 1,
        None = 0,
    }
    
    [System.FlagsAttribute()]
    public enum Amstreamselectenableflags
    {
        AmstreamselectenableEnable = 1,
        AmstreamselectenableEnableall = 2,
        None = 0,
    }
    
    [System.FlagsAttribute()]
    public enum Amstreamselectinfoflags
    {
        AmstreamselectinfoEnabled = 1,
        AmstreamselectinfoExclusive = 2,
        None = 0,
    }
    
    /// <summary>
    /// The standards below are single bits, but the enum lacks FlagsAttribute, so a combination of
    /// them prints as a bare number.
    /// </summary>
    public enum AnalogVideoStandard
    {
        None = 0,
        NtscM = 1,
        NtscMJ = 2,
        Ntsc433 = 4,
        PalB = 16,
        PalD = 32,
        PalG = 64,
        PalH = 128,
        PalI = 256,
        PalM = 512,
        PalN = 1024,
        Pal60 = 2048,
        SecamB = 4096,
        SecamD = 8192,
        SecamG = 16384,
        SecamH = 32768,
        SecamK = 65536,
        SecamK1 = 131072,
        SecamL = 262144,
        SecamL1 = 524288,
        PalNCombo = 1048576,
        /// <summary>
        /// 1052167 is NtscM | NtscMJ | Ntsc433 (7) plus PalM | PalN | Pal60 (3584) plus PalNCombo
        /// (1048576).
        /// </summary>
        MaskMceNtsc = 1052167,
        /// <summary>
        /// 496 is 16 + 32 + 64 + 128 + 256, that is PalB | PalD | PalG | PalH | PalI.
        /// </summary>
        MaskMcePal = 496,
        /// <summary>
        /// 1044480 is the sum of every Secam bit from 4096 through 524288, so ANDing with it keeps
        /// only Secam standards.
        /// </summary>
        MaskMceSecam = 1044480,
    }
    
    public enum CameraControlFlags
    {
        FlagsAuto = 1,
        FlagsManual = 2,
    }
    
    public enum CompressionCaps
    {
        CanQuality = 1,
        CanCrunch = 2,
        CanKeyFrame = 4,
        CanBFrame = 8,
        CanWindow = 16,
    }
    
    public enum DecimationUsage
    {
        Legacy = 0,
        UseDecoderOnly = 1,
        UseVideoportOnly = 2,
        UseOverlayOnly = 3,
        Default = 4,
    }
    
    public enum Dexterf
    {
        Jump = 0,
        Interpolate = 1,
    }
    
    [System.FlagsAttribute()]
    public enum DexterfTrackSearchFlags
    {
        /// <summary>
        /// Bounding is -1, every bit set, so OR-ing it with any member still gives -1; ExactlyAt
        /// and None are both 0, leaving Forwards as the only single bit.
        /// </summary>
        Bounding = -1,
        ExactlyAt = 0,
        Forwards = 1,
        None = 0,
    }
    
    public enum Dvdecoderresolution
    {
        /// <summary>
        /// These values 1000 to 1003 match Dvresolution, so a cast between the two enums maps
        /// DvresolutionFull to the 720x480 member and DvresolutionDc to the 88x60 member.
        /// </summary>
        Dvdecoderresolution720x480 = 1000,
        Dvdecoderresolution360x240 = 1001,
        Dvdecoderresolution180x120 = 1002,
        Dvdecoderresolution88x60 = 1003,
    }
    
    public enum Dvencoderformat
    {
        /// <summary>
        /// Encoder formats 2007 to 2009 fall between the video formats at 2000 and 2001 and the
        /// resolutions at 2012 to 2015, so the three encoder enums share no values.
        /// </summary>
        DvencoderformatDvsd = 2007,
        DvencoderformatDvhd = 2008,
        DvencoderformatDvsl = 2009,
    }
    
    public enum Dvencoderresolution
    {
        Dvencoderresolution720x480 = 2012,
        Dvencoderresolution360x240 = 2013,
        Dvencoderresolution180x120 = 2014,
        Dvencoderresolution88x60 = 2015,
    }
    
    public enum Dvencodervideoformat
    {
        DvencodervideoformatNtsc = 2000,
        DvencodervideoformatPal = 2001,
    }
    
    public enum Dvresolution
    {
        DvresolutionFull = 1000,
        DvresolutionHalf = 1001,
        DvresolutionQuarter = 1002,
        DvresolutionDc = 1003,
    }
    
    /// <summary>
    /// Numeric order follows the state order, stopped 0, paused 1, running 2.
    /// </summary>
    public enum FilterState
    {
        StateStopped = 0,
        StatePaused = 1,
        StateRunning = 2,
    }
    
    public enum InterleavingMode
    {
        InterleaveNone = 0,
        InterleaveCapture = 1,
        InterleaveFull = 2,
        InterleaveNoneBuffered = 3,
    }
    
    public enum MidlIFilterMapper0001
    {
        /// <summary>
        /// Higher numbers rank higher: Preferred 8388608 beats Normal 6291456, which beats Unlikely
        /// 4194304.
        /// </summary>
        MeritPreferred = 8388608,
        MeritNormal = 6291456,
        MeritUnlikely = 4194304,
        MeritDoNotUse = 2097152,
        MeritSwCompressor = 1048576,
        /// <summary>
        /// HwCompressor is SwCompressor plus 80, so it ranks just above the software compressor.
        /// </summary>
        MeritHwCompressor = 1048656,
    }
    
    public enum MidlMidlItfQedit000000000004
    {
        DexterAudioJump = 0,
        DexterAudioInterpolate = 1,
    }
    
    public enum MidlMidlItfQedit000000000006
    {
        TimelineInsertModeInsert = 1,
        TimelineInsertModeOverlay = 2,
    }
    
    public enum MidlMidlItfQedit000000000009
    {
        ResizefStretch = 0,
        ResizefCrop = 1,
        ResizefPreserveaspectratio = 2,
        ResizefPreserveaspectratioNoletterbox = 3,
    }
    
    public enum MidlMidlItfQedit000000000010
    {
        ConnectfDynamicNone = 0,
        ConnectfDynamicSources = 1,
        ConnectfDynamicEffects = 2,
    }
    
    public enum MidlMidlItfQedit000000000011
    {
        SfnValidatefCheck = 1,
        SfnValidatefPopup = 2,
        SfnValidatefTellme = 4,
        SfnValidatefReplace = 8,
        SfnValidatefUselocal = 16,
        SfnValidatefNofind = 32,
        SfnValidatefIgnoremuted = 64,
        /// <summary>
        /// SfnValidatefEnd is 65, which equals SfnValidatefCheck | SfnValidatefIgnoremuted rather
        /// than a bit of its own.
        /// </summary>
        SfnValidatefEnd = 65,
    }
    
    public enum MidlMidlItfQedit000000000012
    {
        DxtkeyRgb = 0,
        DxtkeyNonred = 1,
        DxtkeyLuminance = 2,
        DxtkeyAlpha = 3,
        DxtkeyHue = 4,
    }
    
    public enum MidlMidlItfQedit000100970001
    {
        /// <summary>
        /// Negative values have the high bit set, marking failure codes under the COM HRESULT
        /// convention; they run consecutively from -2147220480 to -2147220476.
        /// </summary>
        ENotintree = -2147220480,
        ERenderEngineIsBroken = -2147220479,
        EMustInitRenderer = -2147220478,
        ENotdetermined = -2147220477,
        ENoTimeline = -2147220476,
        /// <summary>
        /// Positive value, so under the same convention it counts as success and a FAILED check
        /// does not catch it.
        /// </summary>
        SWarnOutputreset = 40404,
    }
    
    public enum MidlMidlItfStrmif000000230001
    {
        /// <summary>
        /// Each member is its own bit, so one pin registration can carry several of them OR-ed
        /// together.
        /// </summary>
        RegPinflagBZero = 1,
        RegPinflagBRenderer = 2,
        RegPinflagBMany = 4,
        RegPinflagBOutput = 8,
    }
    
    public enum MidlMidlItfStrmif000000260001
    {
        CkNocolorkey = 0,
        CkIndex = 1,
        CkRgb = 2,
    }
    
    public enum MidlMidlItfStrmif000000260002
    {
        AdviseNone = 0,
        AdviseClipping = 1,
        AdvisePalette = 2,
        AdviseColorkey = 4,
        AdvisePosition = 8,
        AdviseDisplayChange = 16,
    }
    
    public enum MidlMidlItfStrmif000001220001
    {
        /// <summary>
        /// A lone member used as a constant, not a choice among values.
        /// </summary>
        MaxNumberOfStreams = 16,
    }
    
    public enum PhysicalConnectorType
    {
        ConnVideoTuner = 1,
        ConnVideoComposite = 2,
        ConnVideoSVideo = 3,
        ConnVideoRgb = 4,
        ConnVideoYryby = 5,
        ConnVideoSerialDigital = 6,
        ConnVideoParallelDigital = 7,
        ConnVideoScsi = 8,
        ConnVideoAux = 9,
        ConnVideo1394 = 10,
        ConnVideoUsb = 11,
        ConnVideoVideoDecoder = 12,
        ConnVideoVideoEncoder = 13,
        ConnVideoScart = 14,
        ConnVideoBlack = 15,
        /// <summary>
        /// Audio connectors start at 4096 and video connectors end at 15, so value &gt;= 4096
        /// separates audio inputs from video inputs.
        /// </summary>
        ConnAudioTuner = 4096,
        ConnAudioLine = 4097,
        ConnAudioMic = 4098,
        ConnAudioAESDigital = 4099,
        ConnAudioSPDIFDigital = 4100,
        ConnAudioScsi = 4101,
        ConnAudioAux = 4102,
        ConnAudio1394 = 4103,
        ConnAudioUsb = 4104,
        ConnAudioAudioDecoder = 4105,
    }
    
    /// <summary>
    /// Input is 0, so a zero-initialized field reads as PindirInput.
    /// </summary>
    public enum PinDirection
    {
        PindirInput = 0,
        PindirOutput = 1,
    }
    
    public enum QualityMessageType
    {
        Famine = 0,
        Flood = 1,
    }
    
    [System.FlagsAttribute()]
    public enum RemFilterFlags
    {
        RemfilterfLeaveconnected = 1,
        None = 0,
    }
    
    public enum TVAudioMode
    {
        AmtvaudioModeMono = 1,
        AmtvaudioModeStereo = 2,
        AmtvaudioModeLangA = 16,
        AmtvaudioModeLangB = 32,
        AmtvaudioModeLangC = 64,
        AmtvaudioPresetStereo = 512,
        AmtvaudioPresetLangA = 4096,
        AmtvaudioPresetLangB = 8192,
        AmtvaudioPresetLangC = 16384,
    }
    
    [System.FlagsAttribute()]
    public enum TagAMMediaeventFlags
    {
        AmMediaeventNonotify = 1,
        None = 0,
    }
    
    [System.FlagsAttribute()]
    public enum TagAMSamplePropertyFlags
    {
        AmSampleSplicepoint = 1,
        AmSamplePreroll = 2,
        AmSampleDatadiscontinuity = 4,
        AmSampleTypechanged = 8,
        AmSampleTimevalid = 16,
        AmSampleTimediscontinuity = 64,
        AmSampleFlushOnPause = 128,
        AmSampleStopvalid = 256,
        AmSampleEndofstream = 512,
        /// <summary>
        /// AmStreamMedia and AmStreamControl are 0 and 1, the same numbers as None and
        /// AmSampleSplicepoint, so a value of 1 cannot show by itself which meaning applies.
        /// </summary>
        AmStreamMedia = 0,
        AmStreamControl = 1,
        None = 0,
    }
    
    public enum TimelineMajorType
    {
        /// <summary>
        /// Single-bit values without FlagsAttribute; Group jumps to 128, leaving 32 and 64
        /// undefined.
        /// </summary>
        Composite = 1,
        Track = 2,
        Source = 4,
        Transition = 8,
        Effect = 16,
        Group = 128,
    }
    
    public enum TunerInputType
    {
        TunerInputCable = 0,
        TunerInputAntenna = 1,
    }
    
    public enum VMRDeinterlacePrefs
    {
        DeinterlacePrefNextBest = 1,
        DeinterlacePrefBob = 2,
        DeinterlacePrefWeave = 4,
        /// <summary>
        /// Mask 7 equals NextBest | Bob | Weave.
        /// </summary>
        DeinterlacePrefMask = 7,
    }
    
    public enum VMRDeinterlaceTech
    {
        DeinterlaceTechUnknown = 0,
        DeinterlaceTechBOBLineReplicate = 1,
        DeinterlaceTechBOBVerticalStretch = 2,
        DeinterlaceTechMedianFiltering = 4,
        DeinterlaceTechEdgeFiltering = 16,
        DeinterlaceTechFieldAdaptive = 32,
        DeinterlaceTechPixelAdaptive = 64,
        DeinterlaceTechMotionVectorSteered = 128,
    }
    
    public enum VMRMixerPrefs
    {
        /// <summary>
        /// Values form four groups, each isolated by its own mask member; for example
        /// RenderTargetYUV | BiLinearFiltering is 4096 + 16 = 4112, and 4112 &amp;
        /// MixerPrefRenderTargetMask gives 4096.
        /// </summary>
        MixerPrefNoDecimation = 1,
        MixerPrefDecimateOutput = 2,
        MixerPrefARAdjustXorY = 4,
        MixerPrefDecimationReserved = 8,
        /// <summary>
        /// 15 covers bits 0 to 3, the decimation choices including the reserved bit.
        /// </summary>
        MixerPrefDecimateMask = 15,
        MixerPrefBiLinearFiltering = 16,
        MixerPrefPointFiltering = 32,
        /// <summary>
        /// 240 covers bits 4 to 7, of which only 16 and 32 are named.
        /// </summary>
        MixerPrefFilteringMask = 240,
        MixerPrefRenderTargetRGB = 256,
        MixerPrefRenderTargetYUV = 4096,
        MixerPrefRenderTargetYUV420 = 512,
        MixerPrefRenderTargetYUV422 = 1024,
        MixerPrefRenderTargetYUV444 = 2048,
        MixerPrefRenderTargetReserved = 57344,
        /// <summary>
        /// 65280 covers bits 8 to 15: RGB 256, YUV420 512, YUV422 1024, YUV444 2048, YUV 4096 and
        /// Reserved 57344 add up to exactly this.
        /// </summary>
        MixerPrefRenderTargetMask = 65280,
        MixerPrefDynamicSwitchToBOB = 65536,
        MixerPrefDynamicDecimateBy2 = 131072,
        MixerPrefDynamicReserved = 786432,
        /// <summary>
        /// 983040 is 65536 + 131072 + 786432, the two dynamic options plus their reserved bits.
        /// </summary>
        MixerPrefDynamicMask = 983040,
    }
    
    public enum VMRMode
    {
        Windowed = 1,
        Windowless = 2,
        Renderless = 4,
        /// <summary>
        /// Mask 7 equals Windowed | Windowless | Renderless.
        /// </summary>
        Mask = 7,
    }
    
    public enum VMRPresentationFlags
    {
        VMRSampleSyncPoint = 1,
        VMRSamplePreroll = 2,
        VMRSampleDiscontinuity = 4,
        VMRSampleTimeValid = 8,
        VMRSampleSrcDstRectsValid = 16,
    }
    
    public enum VMRRenderPrefs
    {
        /// <summary>
        /// Three members are 0 and mean only that neither the offscreen bit (1) nor the overlay bit
        /// (2) is set.
        /// </summary>
        RenderPrefsRestrictToInitialMonitor = 0,
        RenderPrefsForceOffscreen = 1,
        RenderPrefsForceOverlays = 2,
        RenderPrefsAllowOverlays = 0,
        RenderPrefsAllowOffscreen = 0,
        RenderPrefsDoNotRenderColorKeyAndBorder = 8,
        RenderPrefsReserved = 16,
        RenderPrefsPreferAGPMemWhenMixing = 32,
        /// <summary>
        /// 63 covers bits 0 to 5, including the unnamed bit 4.
        /// </summary>
        RenderPrefsMask = 63,
    }
    
    public enum VMRSurfaceAllocationFlags
    {
        /// <summary>
        /// Members are bits 0 to 5 and are combined with OR even though the enum lacks
        /// FlagsAttribute.
        /// </summary>
        AmapPixelformatValid = 1,
        Amap3dTarget = 2,
        AmapAllowSysmem = 4,
        AmapForceSysmem = 8,
        AmapDirectedFlip = 16,
        AmapDxvaTarget = 32,
    }
    
    /// <summary>
    /// Each operation is one bit, from 1 (bit 0) to 16777216 (bit 24), so the 25 operations fit in
    /// one int with room above.
    /// </summary>
    [System.FlagsAttribute()]
    public enum ValidUopFlag
    {
        UopFlagPlayTitleOrAtTime = 1,
        UopFlagPlayChapter = 2,
        UopFlagPlayTitle = 4,
        UopFlagStop = 8,
        UopFlagReturnFromSubMenu = 16,
        UopFlagPlayChapterOrAtTime = 32,
        UopFlagPlayPrevOrReplayChapter = 64,
        UopFlagPlayNextChapter = 128,
        UopFlagPlayForwards = 256,
        UopFlagPlayBackwards = 512,
        UopFlagShowMenuTitle = 1024,
        UopFlagShowMenuRoot = 2048,
        UopFlagShowMenuSubPic = 4096,
        UopFlagShowMenuAudio = 8192,
        UopFlagShowMenuAngle = 16384,
        UopFlagShowMenuChapter = 32768,
        UopFlagResume = 65536,
        UopFlagSelectOrActivateButton = 131072,
        UopFlagStillOff = 262144,
        UopFlagPauseOn = 524288,
        UopFlagSelectAudioStream = 1048576,
        UopFlagSelectSubPicStream = 2097152,
        UopFlagSelectAngle = 4194304,
        UopFlagSelectKaraokeAudioPresentationMode = 8388608,
        UopFlagSelectVideoModePreference = 16777216,
        None = 0,
    }
    
    public enum VfwCaptureDialogs
    {
        /// <summary>
        /// Each dialog is a separate bit, so one value can name several dialogs.
        /// </summary>
        Source = 1,
        Format = 2,
        Display = 4,
    }
    
    public enum VfwCompressDialogs
    {
        /// <summary>
        /// The Query members use bits 4 and 8, apart from the Config and About bits they pair with.
        /// </summary>
        Config = 1,
        About = 2,
        QueryConfig = 4,
        QueryAbout = 8,
    }
    
    public enum VideoControlFlags
    {
        FlipHorizontal = 1,
        FlipVertical = 2,
        ExternalTriggerEnable = 4,
        Trigger = 8,
    }
    
    public enum VideoCopyProtectionType
    {
        VideoCopyProtectionMacrovisionBasic = 0,
        VideoCopyProtectionMacrovisionCBI = 1,
    }
    
    public enum VideoProcAmpFlags
    {
        FlagsAuto = 1,
        FlagsManual = 2,
    }
    
    public enum VideoencoderBitrateMode
    {
        ConstantBitRate = 0,
        VariableBitRateAverage = 1,
        VariableBitRatePeak = 2,
    }
    
    public enum VmrAspectRatioMode
    {
        /// <summary>
        /// LetterBox is 1, so a zero-initialized value selects RmodeNone.
        /// </summary>
        RmodeNone = 0,
        RmodeLetterBox = 1,
    }
}
