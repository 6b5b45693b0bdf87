/*
 * Wraps raw native interface pointers in typed SharpGen ComObject classes, one per DirectShow
 * interface, each tagged with its interface Guid. A caller turns an nint into a wrapper either
 * through the explicit cast, which maps a zero pointer to null, or through the constructor, which
 * takes the pointer as given. Each property forwards its read to a matching Get method, and the
 * two read-write properties also forward writes to a Set method. Nothing is cached, so every
 * property access reaches the native object again.
 */
using System.Runtime.InteropServices;
using SharpGen.Runtime;


namespace YukkuriMovieMaker.Interop.DirectShow {
	[Guid("C6E13350-30AC-11d0-A18C-00A0C9118956")]
	public partial class IAMAnalogVideoDecoder : ComObject {
		/// <summary>
		/// The constructor hands the pointer straight to the base class with no zero check, so
		/// unlike the cast below it will build a wrapper around a zero pointer.
		/// </summary>
		public IAMAnalogVideoDecoder(nint nativePtr) : base(nativePtr) { }
		/// <summary>
		/// Tracing the cast: (IAMAnalogVideoDecoder)(nint)0 yields null, while any nonzero value
		/// yields a newly constructed wrapper, so casting the same pointer twice produces two
		/// separate instances.
		/// </summary>
		public static explicit operator IAMAnalogVideoDecoder(nint nativePtr) => nativePtr == 0 ? null : new IAMAnalogVideoDecoder(nativePtr);
		/// <summary>
		/// Each read calls GetAvailableTVFormats anew, so two reads of this property query the
		/// native object twice and can return different values if the device state changed in
		/// between.
		/// </summary>
		public int AvailableTVFormats => GetAvailableTVFormats();
		public int TVFormat => GetTVFormat();
		public int HorizontalLocked => GetHorizontalLocked();
		public int VCRHorizontalLocking => GetVCRHorizontalLocking();
		public int NumberOfLines => GetNumberOfLines();
		public int OutputEnable => GetOutputEnable();
	}

	[Guid("C6E133B0-30AC-11d0-A18C-00A0C9118956")]
	public partial class IAMAnalogVideoEncoder : ComObject {
		public IAMAnalogVideoEncoder(nint nativePtr) : base(nativePtr) { }
		public static explicit operator IAMAnalogVideoEncoder(nint nativePtr) => nativePtr == 0 ? null : new IAMAnalogVideoEncoder(nativePtr);
		/// <summary>
		/// These members share their names with the decoder class above, but the two classes are
		/// unrelated types whose only common base here is ComObject, so one cannot be cast to the
		/// other.
		/// </summary>
		public int AvailableTVFormats => GetAvailableTVFormats();
		public int TVFormat => GetTVFormat();
		public int CopyProtection => GetCopyProtection();
		public int CCEnable => GetCCEnable();
	}

	[Guid("cf7b26fc-9a00-485b-8147-3e789d5e8f67")]
	public partial class IAMAsyncReaderTimestampScaling : ComObject {
		public IAMAsyncReaderTimestampScaling(nint nativePtr) : base(nativePtr) { }
		public static explicit operator IAMAsyncReaderTimestampScaling(nint nativePtr) => nativePtr == 0 ? null : new IAMAsyncReaderTimestampScaling(nativePtr);
		/// <summary>
		/// Both the getter and the setter pass straight through, and the value stays typed as
		/// RawBool rather than bool.
		/// </summary>
		public RawBool TimestampMode { get => GetTimestampMode(); set => SetTimestampMode(value); }
	}

	[Guid("54C39221-8380-11d0-B3F0-00AA003761C5")]
	public partial class IAMAudioInputMixer : ComObject {
		public IAMAudioInputMixer(nint nativePtr) : base(nativePtr) { }
		public static explicit operator IAMAudioInputMixer(nint nativePtr) => nativePtr == 0 ? null : new IAMAudioInputMixer(nativePtr);
		public RawBool Enable => GetEnable();
		public RawBool Mono => GetMono();
		/// <summary>
		/// Unlike the RawBool flags around them, the mix level, pan, treble and bass values come
		/// back as double.
		/// </summary>
		public double MixLevel => GetMixLevel();
		public double Pan => GetPan();
		public RawBool Loudness => GetLoudness();
		public double Treble => GetTreble();
		public double TrebleRange => GetTrebleRange();
		public double Bass => GetBass();
		public double BassRange => GetBassRange();
	}

	[Guid("22320CB2-D41A-11d2-BF7C-D7CB9DF0BF93")]
	public partial class IAMAudioRendererStats : ComObject {
		public IAMAudioRendererStats(nint nativePtr) : base(nativePtr) { }
		/// <summary>
		/// This class declares no properties, only construction through the constructor or the
		/// zero-checking cast.
		/// </summary>
		public static explicit operator IAMAudioRendererStats(nint nativePtr) => nativePtr == 0 ? null : new IAMAudioRendererStats(nativePtr);
	}

	[Guid("56ED71A0-AF5F-11D0-B3F0-00AA003761C5")]
	public partial class IAMBufferNegotiation : ComObject {
		public IAMBufferNegotiation(nint nativePtr) : base(nativePtr) { }
		public static explicit operator IAMBufferNegotiation(nint nativePtr) => nativePtr == 0 ? null : new IAMBufferNegotiation(nativePtr);
		/// <summary>
		/// The property has the same name as its type, which C# permits, so AllocatorProperties
		/// here can refer to either, depending on context.
		/// </summary>
		public AllocatorProperties AllocatorProperties => GetAllocatorProperties();
	}

	[Guid("C6E13370-30AC-11d0-A18C-00A0C9118956")]
	public partial class IAMCameraControl : ComObject {
		public IAMCameraControl(nint nativePtr) : base(nativePtr) { }
		/// <summary>
		/// Like several classes below, this one has no property forwarding, only the two ways of
		/// wrapping a pointer.
		/// </summary>
		public static explicit operator IAMCameraControl(nint nativePtr) => nativePtr == 0 ? null : new IAMCameraControl(nativePtr);
	}

	[Guid("6feded3e-0ff1-4901-a2f1-43f7012c8515")]
	public partial class IAMCertifiedOutputProtection : ComObject {
		public IAMCertifiedOutputProtection(nint nativePtr) : base(nativePtr) { }
		public static explicit operator IAMCertifiedOutputProtection(nint nativePtr) => nativePtr == 0 ? null : new IAMCertifiedOutputProtection(nativePtr);
	}

	[Guid("4d5466b0-a49c-11d1-abe8-00a0c905f375")]
	public partial class IAMClockAdjust : ComObject {
		public IAMClockAdjust(nint nativePtr) : base(nativePtr) { }
		public static explicit operator IAMClockAdjust(nint nativePtr) => nativePtr == 0 ? null : new IAMClockAdjust(nativePtr);
	}

	[Guid("9FD52741-176D-4b36-8F51-CA8F933223BE")]
	public partial class IAMClockSlave : ComObject {
		public IAMClockSlave(nint nativePtr) : base(nativePtr) { }
		public static explicit operator IAMClockSlave(nint nativePtr) => nativePtr == 0 ? null : new IAMClockSlave(nativePtr);
		/// <summary>
		/// This is one of only two read-write properties in the file, and assigning it calls
		/// SetErrorTolerance at once on the native object.
		/// </summary>
		public int ErrorTolerance { get => GetErrorTolerance(); set => SetErrorTolerance(value); }
	}

	[Guid("56a868b9-0ad4-11ce-b03a-0020af0ba770")]
	public partial class IAMCollection : IDispatch {
		/// <summary>
		/// This class derives from IDispatch instead of ComObject, so its base constructor is
		/// IDispatch's, while the zero-to-null rule in the cast stays the same.
		/// </summary>
		public IAMCollection(nint nativePtr) : base(nativePtr) { }
		public static explicit operator IAMCollection(nint nativePtr) => nativePtr == 0 ? null : new IAMCollection(nativePtr);
		public int Count => GetCount();
		/// <summary>
		/// NewEnum returns a general IUnknown wrapper, and a caller who needs a more specific
		/// interface has to obtain it from that object.
		/// </summary>
		public IUnknown NewEnum => GetNewEnum();
	}

	[Guid("670d1d20-a068-11d0-b3f0-00aa003761c5")]
	public partial class IAMCopyCaptureFileProgress : ComObject {
		public IAMCopyCaptureFileProgress(nint nativePtr) : base(nativePtr) { }
		public static explicit operator IAMCopyCaptureFileProgress(nint nativePtr) => nativePtr == 0 ? null : new IAMCopyCaptureFileProgress(nativePtr);
	}

	[Guid("C6E13380-30AC-11d0-A18C-00A0C9118956")]
	public partial class IAMCrossbar : ComObject {
		public IAMCrossbar(nint nativePtr) : base(nativePtr) { }
		public static explicit operator IAMCrossbar(nint nativePtr) => nativePtr == 0 ? null : new IAMCrossbar(nativePtr);
	}

	[Guid("c0dff467-d499-4986-972b-e1d9090fa941")]
	public partial class IAMDecoderCaps : ComObject {
		public IAMDecoderCaps(nint nativePtr) : base(nativePtr) { }
		public static explicit operator IAMDecoderCaps(nint nativePtr) => nativePtr == 0 ? null : new IAMDecoderCaps(nativePtr);
	}

	[Guid("f90a6130-b658-11d2-ae49-0000f8754b99")]
	public partial class IAMDeviceRemoval : ComObject {
		public IAMDeviceRemoval(nint nativePtr) : base(nativePtr) { }
		public static explicit operator IAMDeviceRemoval(nint nativePtr) => nativePtr == 0 ? null : new IAMDeviceRemoval(nativePtr);
	}

	[Guid("c6545bf0-e76b-11d0-bd52-00a0c911ce86")]
	public partial class IAMDevMemoryAllocator : ComObject {
		public IAMDevMemoryAllocator(nint nativePtr) : base(nativePtr) { }
		public static explicit operator IAMDevMemoryAllocator(nint nativePtr) => nativePtr == 0 ? null : new IAMDevMemoryAllocator(nativePtr);
	}

	[Guid("c6545bf1-e76b-11d0-bd52-00a0c911ce86")]
	public partial class IAMDevMemoryControl : ComObject {
		public IAMDevMemoryControl(nint nativePtr) : base(nativePtr) { }
		public static explicit operator IAMDevMemoryControl(nint nativePtr) => nativePtr == 0 ? null : new IAMDevMemoryControl(nativePtr);
		public int DevId => GetDevId();
	}

	[Guid("C6E13344-30AC-11d0-A18C-00A0C9118956")]
	public partial class IAMDroppedFrames : ComObject {
		public IAMDroppedFrames(nint nativePtr) : base(nativePtr) { }
		public static explicit operator IAMDroppedFrames(nint nativePtr) => nativePtr == 0 ? null : new IAMDroppedFrames(nativePtr);
		/// <summary>
		/// NumDropped and NumNotDropped are separate native calls, so a ratio built from them is
		/// not taken at one instant. For example, frames counted between the two reads appear in
		/// only the second value.
		/// </summary>
		public int NumDropped => GetNumDropped();
		public int NumNotDropped => GetNumNotDropped();
		public int AverageFrameSize => GetAverageFrameSize();
	}

	[Guid("E43E73A2-0EFA-11d3-9601-00A0C9441E20")]
	public partial class IAMErrorLog : ComObject {
		public IAMErrorLog(nint nativePtr) : base(nativePtr) { }
		public static explicit operator IAMErrorLog(nint nativePtr) => nativePtr == 0 ? null : new IAMErrorLog(nativePtr);
	}

	[Guid("B5730A90-1A2C-11cf-8C23-00AA006B6814")]
	public partial class IAMExtDevice : ComObject {
		public IAMExtDevice(nint nativePtr) : base(nativePtr) { }
		public static explicit operator IAMExtDevice(nint nativePtr) => nativePtr == 0 ? null : new IAMExtDevice(nativePtr);
		public int DevicePower => GetDevicePower();
		public int DevicePort => GetDevicePort();
	}

	[Guid("A03CD5F0-3045-11cf-8C44-00AA006B6814")]
	public partial class IAMExtTransport : ComObject {
		public IAMExtTransport(nint nativePtr) : base(nativePtr) { }
		public static explicit operator IAMExtTransport(nint nativePtr) => nativePtr == 0 ? null : new IAMExtTransport(nativePtr);
		public int MediaState => GetMediaState();
		public int LocalControl => GetLocalControl();
		public int Mode => GetMode();
		/// <summary>
		/// Rate is the only double in this class; the other transport values are int.
		/// </summary>
		public double Rate => GetRate();
		public int AntiClogControl => GetAntiClogControl();
		/// <summary>
		/// EditStart follows the same forwarding pattern, and each read calls GetEditStart again.
		/// </summary>
		public int EditStart => GetEditStart();
	}

	[Guid("56a868fd-0ad4-11ce-b0a3-0020af0ba770")]
	public partial class IAMFilterGraphCallback : ComObject {
		public IAMFilterGraphCallback(nint nativePtr) : base(nativePtr) { }
		public static explicit operator IAMFilterGraphCallback(nint nativePtr) => nativePtr == 0 ? null : new IAMFilterGraphCallback(nativePtr);
	}

	[Guid("2dd74950-a890-11d1-abe8-00a0c905f375")]
	public partial class IAMFilterMiscFlags : ComObject {
		public IAMFilterMiscFlags(nint nativePtr) : base(nativePtr) { }
		public static explicit operator IAMFilterMiscFlags(nint nativePtr) => nativePtr == 0 ? null : new IAMFilterMiscFlags(nativePtr);
		/// <summary>
		/// MiscFlags is the only unsigned value in the file, so a caller testing flag bits against
		/// it should use uint masks to avoid sign conversions.
		/// </summary>
		public uint MiscFlags => GetMiscFlags();
	}

	[Guid("4995f511-9ddb-4f12-bd3b-f04611807b79")]
	public partial class IAMGraphBuilderCallback : ComObject {
		public IAMGraphBuilderCallback(nint nativePtr) : base(nativePtr) { }
		/// <summary>
		/// The last wrapper repeats the same rule: the cast turns zero into null, and any other
		/// pointer gets a new wrapper.
		/// </summary>
		public static explicit operator IAMGraphBuilderCallback(nint nativePtr) => nativePtr == 0 ? null : new IAMGraphBuilderCallback(nativePtr);
	}
}
