// Declarations the binding's generator would have produced (strmif.h, qedit.h, uuids.h):
// the media type GUIDs, the seeking flags, the class factory and the vtable methods with
// parameters that the DirectShow file source calls. COM calls only work on Windows.
using System;
using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>AM_SEEKING_SEEKING_FLAGS (strmif.h).</summary>
    [Flags]
    public enum AmSeekingSeekingFlags
    {
        NoPositioning = 0,
        /// <summary>
        /// Incremental (0x3) sets both low bits and equals the mask, so
        /// HasFlag(AbsolutePositioning) is also true for it. Compare (flags &amp;
        /// PositioningBitsMask) with a value instead.
        /// </summary>
        AbsolutePositioning = 0x1,
        RelativePositioning = 0x2,
        IncrementalPositioning = 0x3,
        PositioningBitsMask = 0x3,
        SeekToKeyFrame = 0x4,
        /// <summary>
        /// With ReturnTime, the positions actually reached are written back, which is why
        /// SetPositions takes them by ref.
        /// </summary>
        ReturnTime = 0x8,
        Segment = 0x10,
        NoFlush = 0x20,
    }

    /// <summary>Major types (uuids.h).</summary>
    public static class MediaType
    {
        public static readonly Guid Video = new("73646976-0000-0010-8000-00AA00389B71");
        public static readonly Guid Audio = new("73647561-0000-0010-8000-00AA00389B71");
    }

    /// <summary>Subtypes (uuids.h).</summary>
    public static class MediaSubType
    {
        public static readonly Guid RGB24 = new("e436eb7d-524f-11ce-9f53-0020af0ba770");
        public static readonly Guid RGB32 = new("e436eb7e-524f-11ce-9f53-0020af0ba770");
        public static readonly Guid ARGB32 = new("773c9ac0-3274-11d0-b724-00aa006c1a01");
    }

    /// <summary>Format types (uuids.h).</summary>
    public static class FormatType
    {
        public static readonly Guid VideoInfo = new("05589f80-c356-11ce-bf01-00aa0055595a");
        public static readonly Guid VideoInfo2 = new("f72a76a0-eb0a-11d0-ace4-0000c0cc16ba");
        public static readonly Guid WaveEx = new("05589f81-c356-11ce-bf01-00aa0055595a");
    }

    /// <summary>Creates the DirectShow objects by class id (CoCreateInstance, in-process).</summary>
    public static class DS
    {
        private static readonly Guid CLSID_FilterGraph = new("e436ebb3-524f-11ce-9f53-0020af0ba770");
        private static readonly Guid CLSID_CaptureGraphBuilder2 = new("BF87B6E1-8C27-11d0-B3F0-00AA003761C5");
        private static readonly Guid CLSID_SampleGrabber = new("C1F400A0-3F08-11d3-9F0B-006008039E37");
        private static readonly Guid CLSID_NullRenderer = new("C1F400A4-3F08-11d3-9F0B-006008039E37");
        /// <summary>
        /// Loads the server DLL into this process.
        /// </summary>
        private const int CLSCTX_INPROC_SERVER = 1;

        [DllImport("ole32.dll", ExactSpelling = true)]
        private static extern int CoCreateInstance(in Guid rclsid, IntPtr pUnkOuter, int dwClsContext, in Guid riid, out IntPtr ppv);

        private static IntPtr Create(Guid clsid, Type itf)
        {
            // The type's GUID must be the interface IID, because the returned pointer is cast to
            // that wrapper. A failure code such as "class not registered" throws.
            var iid = itf.GUID;
            ((Result)CoCreateInstance(clsid, IntPtr.Zero, CLSCTX_INPROC_SERVER, iid, out var ptr)).CheckError();
            return ptr;
        }

        public static IGraphBuilder CreateFilterGraph() => new(Create(CLSID_FilterGraph, typeof(IGraphBuilder)));

        public static ICaptureGraphBuilder2 CreateCaptureGraphBuilder2() => new(Create(CLSID_CaptureGraphBuilder2, typeof(ICaptureGraphBuilder2)));

        public static ISampleGrabber CreateSampleGrabber() => new(Create(CLSID_SampleGrabber, typeof(ISampleGrabber)));

        public static IBaseFilter CreateNullRenderer() => new(Create(CLSID_NullRenderer, typeof(IBaseFilter)));

        /// <summary>FreeMediaType of the base classes: frees the format block and releases pUnk.</summary>
        public static void FreeAmMediaType(AmMediaType mt)
        {
            // The format block is freed with the COM task allocator, so it must have come from
            // that allocator.
            if (mt.PbFormat != IntPtr.Zero)
            {
                Marshal.FreeCoTaskMem(mt.PbFormat);
            }
            (mt.Unk as ComObject)?.Dispose();
        }
    }

    public partial class IMediaControl
    {
        /// <summary>GetState(msTimeout, out OAFilterState); intermediate states are success codes.</summary>
        public unsafe int GetState(int msTimeout)
        {
            // OAFilterState: 0 stopped, 1 paused, 2 running. An unfinished transition returns a
            // success code, so the state may not be final even though nothing throws.
            int state;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, int, void*, int>)this[10])(NativePointer, msTimeout, &state)).CheckError();
            return state;
        }
    }

    public partial class IMediaSeeking
    {
        public unsafe void SetPositions(ref long current, AmSeekingSeekingFlags currentFlags, ref long stop, AmSeekingSeekingFlags stopFlags)
        {
            // Pinned, so the native side can write the actual positions back into current and
            // stop.
            fixed (long* pCurrent = &current, pStop = &stop)
            {
                ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int, void*, int, int>)this[14])(NativePointer, pCurrent, (int)currentFlags, pStop, (int)stopFlags)).CheckError();
            }
        }
    }

    public partial class IFilterGraph
    {
        public unsafe void AddFilter(IBaseFilter filter, string name)
        {
            // A pinned string is passed as a null-terminated UTF-16 pointer; a null name is passed
            // as a null pointer.
            fixed (char* pName = name)
            {
                ((Result)((delegate* unmanaged[Stdcall]<IntPtr, IntPtr, void*, int>)this[3])(NativePointer, filter == null ? IntPtr.Zero : filter.NativePointer, pName)).CheckError();
            }
        }
    }

    public partial class IGraphBuilder
    {
        /// <summary>
        /// IGraphBuilder follows the eight methods of IFilterGraph (slots 3-10), so AddSourceFilter
        /// is slot 14.
        /// </summary>
        public unsafe IBaseFilter AddSourceFilter(string fileName, string filterName)
        {
            IntPtr filter;
            fixed (char* pFile = fileName, pName = filterName)
            {
                ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, void*, void*, int>)this[14])(NativePointer, pFile, pName, &filter)).CheckError();
            }
            return filter == IntPtr.Zero ? null : new IBaseFilter(filter);
        }
    }

    public partial class ICaptureGraphBuilder2
    {
        public unsafe void RenderStream(Guid? category, Guid? type, ComObject source, IBaseFilter compressor, IBaseFilter renderer)
        {
            // Copied to locals so that &c and &t have stack addresses; a missing Guid is sent as a
            // null pointer.
            var c = category.GetValueOrDefault();
            var t = type.GetValueOrDefault();
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, void*, IntPtr, IntPtr, IntPtr, int>)this[7])(
                NativePointer,
                category.HasValue ? &c : null,
                type.HasValue ? &t : null,
                source == null ? IntPtr.Zero : source.NativePointer,
                compressor == null ? IntPtr.Zero : compressor.NativePointer,
                renderer == null ? IntPtr.Zero : renderer.NativePointer)).CheckError();
        }
    }

    public partial class ISampleGrabber
    {
        public unsafe void SetMediaType(ref AmMediaType type)
        {
            var native = default(AmMediaType.__Native);
            type.__MarshalTo(ref native);
            // The native copy is freed before CheckError, so a failure that throws does not leak
            // it.
            var result = (Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[4])(NativePointer, &native);
            type.__MarshalFree(ref native);
            result.CheckError();
        }

        /// <summary>
        /// Fails until the grabber's input pin is connected.
        /// </summary>
        public unsafe void GetConnectedMediaType(ref AmMediaType type)
        {
            var native = default(AmMediaType.__Native);
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[5])(NativePointer, &native)).CheckError();
            type.__MarshalFrom(ref native);
        }

        /// <summary>With a zero buffer only the needed size is written back.</summary>
        public unsafe void GetCurrentBuffer(ref int bufferSize, IntPtr buffer)
        {
            // Call once with a zero buffer to read the needed size, then again with a buffer of
            // that size. Samples must be buffered via SetBufferSamples(true).
            fixed (int* pSize = &bufferSize)
            {
                ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, IntPtr, int>)this[7])(NativePointer, pSize, buffer)).CheckError();
            }
        }
    }
}
