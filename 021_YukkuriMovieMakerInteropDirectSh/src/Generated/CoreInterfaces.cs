// Declarations the binding's generator (SharpGen, from strmif.h/control.h/qedit.h) would have
// produced: the vtable methods the hand-written shims call. Slot numbers follow the interface
// order of the Windows SDK headers; the calls only work on Windows.
using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    public partial class IDispatch
    {
        /// <summary>
        /// Slots 0-2 hold IUnknown's QueryInterface, AddRef and Release, so an interface derived
        /// directly from IUnknown starts at slot 3. A wrong slot calls a different method with the
        /// wrong arguments.
        /// </summary>
        public unsafe uint GetTypeInfoCount()
        {
            uint value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[3])(NativePointer, &value)).CheckError();
            return value;
        }
    }

    public partial class IMediaControl
    {
        /// <summary>
        /// IMediaControl derives from IDispatch, whose four methods fill slots 3-6, so Run is slot
        /// 7. CheckError throws only on failure codes; success codes such as S_FALSE pass.
        /// </summary>
        public unsafe void Run()
        {
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, int>)this[7])(NativePointer)).CheckError();
        }

        public unsafe void Pause()
        {
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, int>)this[8])(NativePointer)).CheckError();
        }

        public unsafe void Stop()
        {
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, int>)this[9])(NativePointer)).CheckError();
        }

        public unsafe IDispatch GetFilterCollection()
        {
            IntPtr value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[13])(NativePointer, &value)).CheckError();
            // A null pointer becomes null instead of a wrapper. By COM convention the pointer
            // arrives with a reference already added, and the wrapper holds it.
            return value == IntPtr.Zero ? null : new IDispatch(value);
        }

        public unsafe IDispatch GetRegFilterCollection()
        {
            IntPtr value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[14])(NativePointer, &value)).CheckError();
            return value == IntPtr.Zero ? null : new IDispatch(value);
        }

        public unsafe void StopWhenReady()
        {
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, int>)this[15])(NativePointer)).CheckError();
        }
    }

    public partial class IMediaFilter
    {
        /// <summary>
        /// IMediaFilter derives from IPersist (GetClassID at slot 3), so SetSyncSource is slot 8.
        /// Passing null sends a null pointer.
        /// </summary>
        public unsafe void SetSyncSource(IReferenceClock value)
        {
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, IntPtr, int>)this[8])(NativePointer, value == null ? IntPtr.Zero : value.NativePointer)).CheckError();
        }

        public unsafe IReferenceClock GetSyncSource()
        {
            IntPtr value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[9])(NativePointer, &value)).CheckError();
            return value == IntPtr.Zero ? null : new IReferenceClock(value);
        }
    }

    public partial class IMediaSeeking
    {
        /// <summary>
        /// Returns the capability bits as one int.
        /// </summary>
        public unsafe int GetCapabilities()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[3])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe Guid GetTimeFormatW()
        {
            Guid value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[7])(NativePointer, &value)).CheckError();
            return value;
        }

        /// <summary>
        /// Times are in the current time format, by default 100-ns units: 10 s is 100,000,000.
        /// </summary>
        public unsafe long GetDuration()
        {
            long value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[10])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe long GetStopPosition()
        {
            long value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[11])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe long GetCurrentPosition()
        {
            long value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[12])(NativePointer, &value)).CheckError();
            return value;
        }

        /// <summary>
        /// The rate is passed by value as a double; 1.0 is normal speed.
        /// </summary>
        public unsafe void SetRate(double value)
        {
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, double, int>)this[17])(NativePointer, value)).CheckError();
        }

        public unsafe double GetRate()
        {
            double value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[18])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe long GetPreroll()
        {
            long value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[19])(NativePointer, &value)).CheckError();
            return value;
        }
    }

    public partial class IMediaSample
    {
        /// <summary>
        /// The pointer points into the sample's own buffer and is only valid while the sample is
        /// held.
        /// </summary>
        public unsafe Result GetPointer(out IntPtr value)
        {
            fixed (void* p = &value)
            {
                return (Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[3])(NativePointer, p);
            }
        }

        /// <summary>
        /// The size comes back as the return value, not as an HRESULT, so it is not checked.
        /// </summary>
        public unsafe int GetSize()
        {
            return ((delegate* unmanaged[Stdcall]<IntPtr, int>)this[4])(NativePointer);
        }

        /// <summary>
        /// S_OK means true and S_FALSE means false, both success codes, so the Result is returned
        /// unchecked for the caller to compare with S_OK.
        /// </summary>
        public unsafe Result IsSyncPoint_()
        {
            return (Result)((delegate* unmanaged[Stdcall]<IntPtr, int>)this[7])(NativePointer);
        }

        public unsafe Result IsPreroll_()
        {
            return (Result)((delegate* unmanaged[Stdcall]<IntPtr, int>)this[9])(NativePointer);
        }

        public unsafe int GetActualDataLength()
        {
            return ((delegate* unmanaged[Stdcall]<IntPtr, int>)this[11])(NativePointer);
        }

        public unsafe void SetActualDataLength(int value)
        {
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, int, int>)this[12])(NativePointer, value)).CheckError();
        }

        public unsafe Result IsDiscontinuity_()
        {
            return (Result)((delegate* unmanaged[Stdcall]<IntPtr, int>)this[15])(NativePointer);
        }
    }

    public partial class ISampleGrabber
    {
        /// <summary>
        /// Win32 BOOL is a 32-bit int, so bool is passed as 1 or 0.
        /// </summary>
        public unsafe void SetOneShot(bool value)
        {
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, int, int>)this[3])(NativePointer, value ? 1 : 0)).CheckError();
        }

        public unsafe void SetBufferSamples(bool value)
        {
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, int, int>)this[6])(NativePointer, value ? 1 : 0)).CheckError();
        }

        /// <summary>
        /// Fails unless buffering has been switched on with SetBufferSamples(true).
        /// </summary>
        public unsafe IMediaSample GetCurrentSample()
        {
            IntPtr value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[8])(NativePointer, &value)).CheckError();
            return value == IntPtr.Zero ? null : new IMediaSample(value);
        }
    }

    public partial class ICaptureGraphBuilder
    {
        public unsafe void SetFiltergraph(IGraphBuilder value)
        {
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, IntPtr, int>)this[3])(NativePointer, value == null ? IntPtr.Zero : value.NativePointer)).CheckError();
        }

        public unsafe IGraphBuilder GetFiltergraph()
        {
            IntPtr value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[4])(NativePointer, &value)).CheckError();
            return value == IntPtr.Zero ? null : new IGraphBuilder(value);
        }
    }

    public partial class ICaptureGraphBuilder2
    {
        public unsafe void SetFiltergraph(IGraphBuilder value)
        {
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, IntPtr, int>)this[3])(NativePointer, value == null ? IntPtr.Zero : value.NativePointer)).CheckError();
        }

        public unsafe IGraphBuilder GetFiltergraph()
        {
            IntPtr value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[4])(NativePointer, &value)).CheckError();
            return value == IntPtr.Zero ? null : new IGraphBuilder(value);
        }
    }

    public partial class IReferenceClock
    {
        /// <summary>
        /// The clock time is in 100-ns units.
        /// </summary>
        public unsafe long GetTime()
        {
            long value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[3])(NativePointer, &value)).CheckError();
            return value;
        }
    }

}
