// Declarations the binding's generator (SharpGen, from strmif.h/control.h/qedit.h) would have
// produced: the vtable methods the hand-written shims call. Slot numbers follow the interface
// order of the Windows SDK headers; the calls only work on Windows.
using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    public partial class IAMLatency
    {
        /// <summary>
        /// IAMLatency derives straight from IUnknown, whose three methods take slots 0 to 2, so its
        /// first own method is slot 3. The latency is a reference time in 100-nanosecond units, so
        /// 1 ms reads as 10000.
        /// </summary>
        public unsafe long GetLatency()
        {
            // The callee writes through this local's address. A failing HRESULT throws from
            // CheckError, so a value the callee did not write is never returned.
            long value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[3])(NativePointer, &value)).CheckError();
            return value;
        }
    }

    public partial class IAMPushSource
    {
        /// <summary>
        /// Slot 3 holds the GetLatency method that IAMPushSource inherits from IAMLatency, so its
        /// own methods begin at 4.
        /// </summary>
        public unsafe uint GetPushSourceFlags()
        {
            uint value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[4])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe void SetPushSourceFlags(uint value)
        {
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, uint, int>)this[5])(NativePointer, value)).CheckError();
        }

        /// <summary>
        /// Stream offsets are reference times in 100-nanosecond units, so half a second is 5000000.
        /// </summary>
        public unsafe void SetStreamOffset(long value)
        {
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, long, int>)this[6])(NativePointer, value)).CheckError();
        }

        public unsafe long GetStreamOffset()
        {
            long value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[7])(NativePointer, &value)).CheckError();
            return value;
        }

        /// <summary>
        /// The max-offset getter (8) comes before its setter (9), the reverse of the stream-offset
        /// pair at 6 and 7. Each index follows the header order, not a get/set pattern.
        /// </summary>
        public unsafe long GetMaxStreamOffset()
        {
            long value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[8])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe void SetMaxStreamOffset(long value)
        {
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, long, int>)this[9])(NativePointer, value)).CheckError();
        }
    }

    public partial class IMediaPosition
    {
        /// <summary>
        /// IMediaPosition derives from IDispatch, whose four methods fill slots 3 to 6, so its
        /// first own method is slot 7. REFTIME is a double in seconds, so a 90-second clip returns
        /// 90.0, not a 100-nanosecond count.
        /// </summary>
        public unsafe double GetDuration()
        {
            double value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[7])(NativePointer, &value)).CheckError();
            return value;
        }

        /// <summary>
        /// Slots 8, 11, 13 and 14 belong to methods not declared here. The indices are absolute
        /// vtable positions, so they must not be renumbered to close the gaps.
        /// </summary>
        public unsafe double GetCurrentPosition()
        {
            double value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[9])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe double GetStopTime()
        {
            double value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[10])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe double GetPrerollTime()
        {
            double value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[12])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe double GetRate()
        {
            double value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[15])(NativePointer, &value)).CheckError();
            return value;
        }
    }

    public partial class IBasicAudio
    {
        /// <summary>
        /// Slot 7 before the volume getter and slot 9 before the balance getter belong to setters
        /// not declared here.
        /// </summary>
        public unsafe int GetVolume()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[8])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe int GetBalance()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[10])(NativePointer, &value)).CheckError();
            return value;
        }
    }

    public partial class IMediaEvent
    {
        /// <summary>
        /// OAEVENT is a LONG_PTR, so the value is read into a pointer-sized nint. On 64-bit the
        /// callee writes 8 bytes through this address, which a 4-byte int local could not hold.
        /// </summary>
        public unsafe nint GetEventHandle()
        {
            nint value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[7])(NativePointer, &value)).CheckError();
            return value;
        }
    }

    public partial class IMediaEventEx
    {
        /// <summary>
        /// IMediaEventEx inherits all of IMediaEvent's slots, so its own methods continue after
        /// them. The notify-flag pair takes slots 14 and 15.
        /// </summary>
        public unsafe void SetNotifyFlags(int value)
        {
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, int, int>)this[14])(NativePointer, value)).CheckError();
        }

        public unsafe int GetNotifyFlags()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[15])(NativePointer, &value)).CheckError();
            return value;
        }
    }

    public partial class IQualProp
    {
        /// <summary>
        /// IQualProp derives directly from IUnknown, so its six getters fill slots 3 to 8 in header
        /// order.
        /// </summary>
        public unsafe int GetFramesDroppedInRenderer()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[3])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe int GetFramesDrawn()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[4])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe int GetAvgFrameRate()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[5])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe int GetJitter()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[6])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe int GetAvgSyncOffset()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[7])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe int GetDevSyncOffset()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[8])(NativePointer, &value)).CheckError();
            return value;
        }
    }

    public partial class IAMStats
    {
        /// <summary>
        /// IAMStats is an IDispatch interface, so its count getter sits above the four dispatch
        /// slots, at 8.
        /// </summary>
        public unsafe int GetCount()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[8])(NativePointer, &value)).CheckError();
            return value;
        }
    }

    public partial class IAMOverlayFX
    {
        public unsafe void SetOverlayFX(int value)
        {
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, int, int>)this[4])(NativePointer, value)).CheckError();
        }

        public unsafe int GetOverlayFX()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[5])(NativePointer, &value)).CheckError();
            return value;
        }
    }

    public partial class IAMStreamControl
    {
        /// <summary>
        /// AmStreamInfo is written directly by the callee, so its managed layout has to match the
        /// native struct exactly.
        /// </summary>
        public unsafe AmStreamInfo GetInfo()
        {
            AmStreamInfo value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[5])(NativePointer, &value)).CheckError();
            return value;
        }
    }

    public partial class IAMTimecodeReader
    {
        public unsafe int GetVITCLine()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[6])(NativePointer, &value)).CheckError();
            return value;
        }

        /// <summary>
        /// The struct is filled in place through its address. TimecodeSample must therefore keep
        /// the native field layout byte for byte.
        /// </summary>
        public unsafe TimecodeSample GetTimecode()
        {
            TimecodeSample value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[7])(NativePointer, &value)).CheckError();
            return value;
        }
    }

    public partial class IAMTimecodeGenerator
    {
        public unsafe int GetVITCLine()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[6])(NativePointer, &value)).CheckError();
            return value;
        }

        /// <summary>
        /// fixed pins the caller's struct, so its address stays valid while the callee reads it.
        /// Passing by ref avoids copying the struct onto the call.
        /// </summary>
        public unsafe void SetTimecode(ref TimecodeSample value)
        {
            fixed (void* p = &value)
            {
                ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[7])(NativePointer, p)).CheckError();
            }
        }

        /// <summary>
        /// In the generator the timecode getter is slot 8, not 7 as in the reader, because this
        /// interface has a setter at 7 ahead of it.
        /// </summary>
        public unsafe TimecodeSample GetTimecode()
        {
            TimecodeSample value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[8])(NativePointer, &value)).CheckError();
            return value;
        }
    }

    public partial class IAMTimecodeDisplay
    {
        public unsafe int GetTCDisplayEnable()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[3])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe void SetTCDisplayEnable(int value)
        {
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, int, int>)this[4])(NativePointer, value)).CheckError();
        }
    }

    public partial class IDeferredCommand
    {
        /// <summary>
        /// Two results are in play here. The call's own HRESULT is checked and throws on failure.
        /// The returned Result is the deferred command's stored status, and it is handed back as
        /// is, even when it is a failure code.
        /// </summary>
        public unsafe Result GetHResult()
        {
            Result value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[6])(NativePointer, &value)).CheckError();
            return value;
        }
    }

    public partial class IReferenceClockTimerControl
    {
        /// <summary>
        /// The resolution is a reference time in 100-nanosecond units, so 10000 means 1 ms.
        /// </summary>
        public unsafe void SetDefaultTimerResolution(long value)
        {
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, long, int>)this[3])(NativePointer, value)).CheckError();
        }

        public unsafe long GetDefaultTimerResolution()
        {
            long value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[4])(NativePointer, &value)).CheckError();
            return value;
        }
    }

    public partial class IPinConnection
    {
        /// <summary>
        /// This returns the HRESULT unchecked. S_OK and S_FALSE are both success codes but mean yes
        /// and no, so CheckError could not tell them apart. The caller must compare the result
        /// against S_OK.
        /// </summary>
        public unsafe Result IsEndPin_()
        {
            return (Result)((delegate* unmanaged[Stdcall]<IntPtr, int>)this[5])(NativePointer);
        }
    }

    public partial class IMemInputPin
    {
        /// <summary>
        /// A null out pointer comes back as null, not as a wrapper around address zero. Under COM
        /// rules a returned interface pointer carries a reference the caller owns.
        /// </summary>
        public unsafe IMemAllocator GetAllocator()
        {
            IntPtr value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[3])(NativePointer, &value)).CheckError();
            return value == IntPtr.Zero ? null : new IMemAllocator(value);
        }

        /// <summary>
        /// Slot 4, between the allocator getter and this one, belongs to a method not declared
        /// here.
        /// </summary>
        public unsafe AllocatorProperties GetAllocatorRequirements()
        {
            AllocatorProperties value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[5])(NativePointer, &value)).CheckError();
            return value;
        }
    }

    public partial class IMemAllocatorCallbackTemp
    {
        public unsafe int GetFreeCount()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[10])(NativePointer, &value)).CheckError();
            return value;
        }
    }

    public partial class IMediaSample2Config
    {
        /// <summary>
        /// The surface comes back as a plain IUnknown wrapper. Reaching a specific interface on it
        /// needs QueryInterface.
        /// </summary>
        public unsafe SharpGen.Runtime.IUnknown GetSurface()
        {
            IntPtr value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[3])(NativePointer, &value)).CheckError();
            return value == IntPtr.Zero ? null : new ComObject(value);
        }
    }

    public partial class IFileSinkFilter2
    {
        public unsafe void SetMode(int value)
        {
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, int, int>)this[5])(NativePointer, value)).CheckError();
        }

        public unsafe int GetMode()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[6])(NativePointer, &value)).CheckError();
            return value;
        }
    }

    public partial class IAMVideoCompression
    {
        public unsafe int GetKeyFrameRate()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[4])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe int GetPFramesPerKeyFrame()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[6])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe double GetQuality()
        {
            double value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[8])(NativePointer, &value)).CheckError();
            return value;
        }

        /// <summary>
        /// The window size is a 64-bit unsigned count, so the local is a ulong matching the 8 bytes
        /// the callee writes.
        /// </summary>
        public unsafe ulong GetWindowSize()
        {
            ulong value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[10])(NativePointer, &value)).CheckError();
            return value;
        }
    }

    public partial class IAMTVAudio
    {
        public unsafe int GetHardwareSupportedTVAudioModes()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[3])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe int GetAvailableTVAudioModes()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[4])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe int GetTVAudioMode()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[5])(NativePointer, &value)).CheckError();
            return value;
        }
    }

    public partial class IAMTuner
    {
        public unsafe int GetCountryCode()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[7])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe int GetTuningSpace()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[9])(NativePointer, &value)).CheckError();
            return value;
        }

        /// <summary>
        /// The mode is read straight into the enum, so AMTunerModeType must stay as wide as the
        /// native 4-byte enum.
        /// </summary>
        public unsafe AMTunerModeType GetMode()
        {
            AMTunerModeType value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[14])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe int GetAvailableModes()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[15])(NativePointer, &value)).CheckError();
            return value;
        }
    }

    public partial class IAMTVTuner
    {
        /// <summary>
        /// IAMTVTuner extends IAMTuner, so its slots continue past the tuner's and the format
        /// getter lands at 18.
        /// </summary>
        public unsafe int GetAvailableTVFormats()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[18])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe int GetTVFormat()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[19])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe int GetNumInputConnections()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[22])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe int GetConnectInput()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[26])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe int GetVideoFrequency()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[27])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe int GetAudioFrequency()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[28])(NativePointer, &value)).CheckError();
            return value;
        }
    }

    public partial class IConfigInterleaving
    {
        /// <summary>
        /// InterleavingMode is written directly by the callee and must keep the native 4-byte enum
        /// width.
        /// </summary>
        public unsafe InterleavingMode GetMode()
        {
            InterleavingMode value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[4])(NativePointer, &value)).CheckError();
            return value;
        }
    }

    public partial class IConfigAviMux
    {
        public unsafe void SetMasterStream(int value)
        {
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, int, int>)this[3])(NativePointer, value)).CheckError();
        }

        public unsafe int GetMasterStream()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[4])(NativePointer, &value)).CheckError();
            return value;
        }

        /// <summary>
        /// RawBool is the 4-byte Win32 BOOL. A C# bool is one byte and would not match the native
        /// argument.
        /// </summary>
        public unsafe void SetOutputCompatibilityIndex(RawBool value)
        {
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, RawBool, int>)this[5])(NativePointer, value)).CheckError();
        }

        public unsafe RawBool GetOutputCompatibilityIndex()
        {
            RawBool value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[6])(NativePointer, &value)).CheckError();
            return value;
        }
    }

    public partial class IMediaDet
    {
        /// <summary>
        /// The filter comes back as a plain IUnknown. A caller must query it for the filter
        /// interface it needs.
        /// </summary>
        public unsafe SharpGen.Runtime.IUnknown GetFilter()
        {
            IntPtr value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[3])(NativePointer, &value)).CheckError();
            return value == IntPtr.Zero ? null : new ComObject(value);
        }

        public unsafe int GetOutputStreams()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[5])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe int GetCurrentStream()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[6])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe Guid GetStreamType()
        {
            Guid value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[8])(NativePointer, &value)).CheckError();
            return value;
        }

        /// <summary>
        /// Stream length is a double in seconds, unlike the 100-nanosecond long values elsewhere in
        /// this file.
        /// </summary>
        public unsafe double GetStreamLength()
        {
            double value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[10])(NativePointer, &value)).CheckError();
            return value;
        }

        /// <summary>
        /// AM_MEDIA_TYPE holds pointers, so the callee fills the native layout first. __MarshalFrom
        /// then builds the managed value from it.
        /// </summary>
        public unsafe AmMediaType GetStreamMediaType()
        {
            var native = default(AmMediaType.__Native);
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[15])(NativePointer, &native)).CheckError();
            var value = default(AmMediaType);
            value.__MarshalFrom(ref native);
            return value;
        }

        public unsafe ISampleGrabber GetSampleGrabber()
        {
            IntPtr value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[16])(NativePointer, &value)).CheckError();
            return value == IntPtr.Zero ? null : new ISampleGrabber(value);
        }

        public unsafe double GetFrameRate()
        {
            double value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[17])(NativePointer, &value)).CheckError();
            return value;
        }
    }

    public partial class IResize
    {
        public unsafe AmMediaType GetMediaType()
        {
            var native = default(AmMediaType.__Native);
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[6])(NativePointer, &native)).CheckError();
            var value = default(AmMediaType);
            value.__MarshalFrom(ref native);
            return value;
        }
    }

    public partial class IRenderEngine
    {
        /// <summary>
        /// A null timeline is passed as a null pointer instead of throwing here, so whether null is
        /// accepted is up to the native side.
        /// </summary>
        public unsafe void SetTimelineObject(IAMTimeline value)
        {
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, IntPtr, int>)this[3])(NativePointer, value == null ? IntPtr.Zero : value.NativePointer)).CheckError();
        }

        public unsafe IAMTimeline GetTimelineObject()
        {
            IntPtr value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[4])(NativePointer, &value)).CheckError();
            return value == IntPtr.Zero ? null : new IAMTimeline(value);
        }

        public unsafe IGraphBuilder GetFilterGraph()
        {
            IntPtr value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[5])(NativePointer, &value)).CheckError();
            return value == IntPtr.Zero ? null : new IGraphBuilder(value);
        }

        /// <summary>
        /// A null graph is passed through as a null pointer, the same as the timeline setter above.
        /// </summary>
        public unsafe void SetFilterGraph(IGraphBuilder value)
        {
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, IntPtr, int>)this[6])(NativePointer, value == null ? IntPtr.Zero : value.NativePointer)).CheckError();
        }
    }

    public partial class IVideoWindow
    {
        /// <summary>
        /// The own properties start after the IDispatch slots. Up to slot 32 each getter sits on
        /// the even slot after its setter. The odd slots between hold setters that are not declared
        /// here.
        /// </summary>
        public unsafe int GetWindowStyle()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[10])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe int GetWindowStyleEx()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[12])(NativePointer, &value)).CheckError();
            return value;
        }

        /// <summary>
        /// The value is an automation long boolean, so test it for nonzero rather than comparing it
        /// with 1.
        /// </summary>
        public unsafe int GetAutoShow()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[14])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe int GetWindowState()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[16])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe int GetBackgroundPalette()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[18])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe int GetVisible()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[20])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe int GetLeft()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[22])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe int GetWidth()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[24])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe int GetTop()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[26])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe int GetHeight()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[28])(NativePointer, &value)).CheckError();
            return value;
        }

        /// <summary>
        /// OAHWND is pointer-sized, so the owner handle is read into nint. This keeps the full
        /// handle on 64-bit, where an int would be too small for the 8 bytes written.
        /// </summary>
        public unsafe nint GetOwner()
        {
            nint value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[30])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe nint GetMessageDrain()
        {
            nint value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[32])(NativePointer, &value)).CheckError();
            return value;
        }

        /// <summary>
        /// Slot 33 directly follows 32. From here the getter comes before its setter, so the
        /// even-slot pattern above no longer applies (33, 35).
        /// </summary>
        public unsafe int GetBorderColor()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[33])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe int GetFullScreenMode()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[35])(NativePointer, &value)).CheckError();
            return value;
        }

        /// <summary>
        /// Despite the Is prefix, the flag comes back through an out long and failures throw. Test
        /// the value for nonzero.
        /// </summary>
        public unsafe int IsCursorHidden_()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[45])(NativePointer, &value)).CheckError();
            return value;
        }
    }

    public partial class IBasicVideo
    {
        /// <summary>
        /// Average time per frame is a REFTIME double in seconds, so 25 frames per second reads as
        /// 0.04.
        /// </summary>
        public unsafe double GetAvgTimePerFrame()
        {
            double value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[7])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe int GetBitRate()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[8])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe int GetBitErrorRate()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[9])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe int GetVideoWidth()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[10])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe int GetVideoHeight()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[11])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe int GetSourceLeft()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[13])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe int GetSourceWidth()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[15])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe int GetSourceTop()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[17])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe int GetSourceHeight()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[19])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe int GetDestinationLeft()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[21])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe int GetDestinationWidth()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[23])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe int GetDestinationTop()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[25])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe int GetDestinationHeight()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[27])(NativePointer, &value)).CheckError();
            return value;
        }

        /// <summary>
        /// Like IsEndPin_, this returns the HRESULT unchecked, because S_FALSE is a success code
        /// that answers no. Callers compare against S_OK instead of relying on an exception.
        /// </summary>
        public unsafe Result IsUsingDefaultSource_()
        {
            return (Result)((delegate* unmanaged[Stdcall]<IntPtr, int>)this[37])(NativePointer);
        }

        public unsafe Result IsUsingDefaultDestination_()
        {
            return (Result)((delegate* unmanaged[Stdcall]<IntPtr, int>)this[38])(NativePointer);
        }
    }

}
