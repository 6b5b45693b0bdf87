// Declarations the binding's generator (SharpGen, from strmif.h/control.h/qedit.h) would have
// produced: the vtable methods the hand-written shims call. Slot numbers follow the interface
// order of the Windows SDK headers; the calls only work on Windows.
using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    public partial class IAMSetErrorLog
    {
        /// <summary>
        /// Calls vtable slot 3 as a stdcall function, passing the object's own pointer and the
        /// address of a stack local that receives an interface pointer. The returned HRESULT is
        /// cast to Result, and CheckError throws on a failure code, so the local is only read after
        /// success. A zero pointer comes back as null; any other pointer is wrapped in a new
        /// IAMErrorLog.
        /// </summary>
        public unsafe IAMErrorLog GetErrorLog()
        {
            // The native method writes its out-parameter here; the local's address is the second
            // argument in the call below.
            IntPtr value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[3])(NativePointer, &value)).CheckError();
            return value == IntPtr.Zero ? null : new IAMErrorLog(value);
        }
    }

    public partial class IBaseVideoMixer
    {
        /// <summary>
        /// The int goes by value as the second stdcall argument. The HRESULT is the only result,
        /// and a failure code makes CheckError throw.
        /// </summary>
        public unsafe void SetLeadPin(int value)
        {
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, int, int>)this[3])(NativePointer, value)).CheckError();
        }

        /// <summary>
        /// Uses the same out-parameter pattern as the other getters: the slot writes a 32-bit int
        /// into the local, and that int is returned only if CheckError did not throw.
        /// </summary>
        public unsafe int GetLeadPin()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[4])(NativePointer, &value)).CheckError();
            return value;
        }

        /// <summary>
        /// Slot 5 reports the count through the out-pointer. The int is passed back unchanged, so
        /// any range check is up to the caller.
        /// </summary>
        public unsafe int GetInputPinCount()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[5])(NativePointer, &value)).CheckError();
            return value;
        }

        /// <summary>
        /// Returns the raw int the slot writes rather than a bool. Callers test it themselves, for
        /// example treating nonzero as true.
        /// </summary>
        public unsafe int IsUsingClock_()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[6])(NativePointer, &value)).CheckError();
            return value;
        }

        /// <summary>
        /// Slot 8, not 7: each index is the method's fixed position in the native vtable. Changing
        /// an index sends the same arguments to a different native method.
        /// </summary>
        public unsafe int GetClockPeriod()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[8])(NativePointer, &value)).CheckError();
            return value;
        }

        /// <summary>
        /// Writes through slot 9, next to the getter at slot 8, with the int passed by value.
        /// </summary>
        public unsafe void SetClockPeriod(int value)
        {
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, int, int>)this[9])(NativePointer, value)).CheckError();
        }
    }

    public partial class IIPDVDec
    {
        /// <summary>
        /// Slot 3 is the first slot after the three IUnknown methods at 0 to 2, so it is the first
        /// method this interface adds. The int is returned as written.
        /// </summary>
        public unsafe int GetIPDisplay()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[3])(NativePointer, &value)).CheckError();
            return value;
        }
    }

    public partial class IFilterMapper3
    {
        /// <summary>
        /// Slot 7 writes an interface pointer. Zero becomes null; anything else is wrapped as
        /// ICreateDevEnum.
        /// </summary>
        public unsafe ICreateDevEnum GetICreateDevEnum()
        {
            IntPtr value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[7])(NativePointer, &value)).CheckError();
            return value == IntPtr.Zero ? null : new ICreateDevEnum(value);
        }
    }

    public partial class IFilterInfo
    {
        /// <summary>
        /// The pointer is wrapped as a plain ComObject, not a typed wrapper. A caller must query it
        /// for a specific interface before calling that interface's methods.
        /// </summary>
        public unsafe SharpGen.Runtime.IUnknown GetFilter()
        {
            IntPtr value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[10])(NativePointer, &value)).CheckError();
            return value == IntPtr.Zero ? null : new ComObject(value);
        }

        /// <summary>
        /// Wraps the result as IDispatch, so its members are reached through the dispatch
        /// interface. A zero pointer gives null.
        /// </summary>
        public unsafe IDispatch GetPins()
        {
            IntPtr value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[11])(NativePointer, &value)).CheckError();
            return value == IntPtr.Zero ? null : new IDispatch(value);
        }

        /// <summary>
        /// Returns the int written by slot 12 as is, with no conversion to bool.
        /// </summary>
        public unsafe int GetIsFileSource_()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[12])(NativePointer, &value)).CheckError();
            return value;
        }
    }

    public partial class IPinInfo
    {
        /// <summary>
        /// Like IFilterInfo.GetFilter, this gives an untyped ComObject, or null when the slot
        /// writes zero.
        /// </summary>
        public unsafe SharpGen.Runtime.IUnknown GetPin()
        {
            IntPtr value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[7])(NativePointer, &value)).CheckError();
            return value == IntPtr.Zero ? null : new ComObject(value);
        }

        /// <summary>
        /// A success HRESULT with a zero pointer yields null. A failure HRESULT throws before the
        /// pointer is examined, so null never signals an error here.
        /// </summary>
        public unsafe IDispatch GetConnectedTo()
        {
            IntPtr value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[8])(NativePointer, &value)).CheckError();
            return value == IntPtr.Zero ? null : new IDispatch(value);
        }

        /// <summary>
        /// Slot 9 returns an automation object wrapped as IDispatch. A zero pointer becomes null.
        /// </summary>
        public unsafe IDispatch GetConnectionMediaType()
        {
            IntPtr value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[9])(NativePointer, &value)).CheckError();
            return value == IntPtr.Zero ? null : new IDispatch(value);
        }

        /// <summary>
        /// Slot 10 returns a dispatch object, not an IFilterInfo wrapper, even though the name
        /// suggests one. Callers must use it through IDispatch.
        /// </summary>
        public unsafe IDispatch GetFilterInfo()
        {
            IntPtr value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[10])(NativePointer, &value)).CheckError();
            return value == IntPtr.Zero ? null : new IDispatch(value);
        }

        /// <summary>
        /// Returns the int from slot 12 with no mapping to an enum type.
        /// </summary>
        public unsafe int GetDirection()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[12])(NativePointer, &value)).CheckError();
            return value;
        }

        /// <summary>
        /// Slot 14 gives an IDispatch wrapper, or null for a zero pointer.
        /// </summary>
        public unsafe IDispatch GetMediaTypes()
        {
            IntPtr value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[14])(NativePointer, &value)).CheckError();
            return value == IntPtr.Zero ? null : new IDispatch(value);
        }
    }

    public partial class IAMTimelineObj
    {
        /// <summary>
        /// This getter at slot 9 pairs with the setter at slot 10. A zero pointer is returned as
        /// null, not as an empty wrapper.
        /// </summary>
        public unsafe IPropertySetter GetPropertySetter()
        {
            IntPtr value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[9])(NativePointer, &value)).CheckError();
            return value == IntPtr.Zero ? null : new IPropertySetter(value);
        }

        /// <summary>
        /// A null argument is sent as a zero pointer. Otherwise the wrapper's NativePointer goes
        /// straight to the native method, so native code gets the exact pointer the wrapper holds.
        /// </summary>
        public unsafe void SetPropertySetter(IPropertySetter value)
        {
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, IntPtr, int>)this[10])(NativePointer, value == null ? IntPtr.Zero : value.NativePointer)).CheckError();
        }

        /// <summary>
        /// Slot 11 returns an untyped ComObject. The caller must query it for an interface before
        /// use.
        /// </summary>
        public unsafe SharpGen.Runtime.IUnknown GetSubObject()
        {
            IntPtr value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[11])(NativePointer, &value)).CheckError();
            return value == IntPtr.Zero ? null : new ComObject(value);
        }

        /// <summary>
        /// Unlike SetPropertySetter, this gets the native pointer by calling
        /// MarshallingHelpers.ToCallbackPtr on the IUnknown argument, not by reading NativePointer.
        /// </summary>
        public unsafe void SetSubObject(SharpGen.Runtime.IUnknown value)
        {
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, IntPtr, int>)this[12])(NativePointer, MarshallingHelpers.ToCallbackPtr<SharpGen.Runtime.IUnknown>(value))).CheckError();
        }

        /// <summary>
        /// Slot 38 writes an IAMTimeline pointer, which is wrapped in a new IAMTimeline or returned
        /// as null when it is zero.
        /// </summary>
        public unsafe IAMTimeline GetTimelineNoRef()
        {
            IntPtr value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[38])(NativePointer, &value)).CheckError();
            return value == IntPtr.Zero ? null : new IAMTimeline(value);
        }

        /// <summary>
        /// Slot 39 returns the owning group, wrapped as IAMTimelineGroup, or null when the slot
        /// writes zero.
        /// </summary>
        public unsafe IAMTimelineGroup GetGroupIBelongTo()
        {
            IntPtr value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[39])(NativePointer, &value)).CheckError();
            return value == IntPtr.Zero ? null : new IAMTimelineGroup(value);
        }
    }

    public partial class IAMTimelineGroup
    {
        /// <summary>
        /// A null timeline is passed as a zero pointer; otherwise the wrapper's NativePointer is
        /// passed.
        /// </summary>
        public unsafe void SetTimeline(IAMTimeline value)
        {
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, IntPtr, int>)this[3])(NativePointer, value == null ? IntPtr.Zero : value.NativePointer)).CheckError();
        }

        /// <summary>
        /// The getter at slot 4 pairs with the setter at slot 3 and returns null when the pointer
        /// is zero.
        /// </summary>
        public unsafe IAMTimeline GetTimeline()
        {
            IntPtr value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[4])(NativePointer, &value)).CheckError();
            return value == IntPtr.Zero ? null : new IAMTimeline(value);
        }

        /// <summary>
        /// A media type has a separate native layout. The slot fills an AmMediaType.__Native on the
        /// stack, and __MarshalFrom then copies its fields into the managed AmMediaType that is
        /// returned.
        /// </summary>
        public unsafe AmMediaType GetMediaType()
        {
            // default zero-initialises the native struct, so any field the native method leaves
            // alone reads as zero.
            var native = default(AmMediaType.__Native);
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[6])(NativePointer, &native)).CheckError();
            var value = default(AmMediaType);
            // Runs only after CheckError has passed, so a failed call never converts a half-filled
            // struct.
            value.__MarshalFrom(ref native);
            return value;
        }

        /// <summary>
        /// Turns the argument into its native layout, passes that layout's address to slot 7, and
        /// releases it afterwards.
        /// </summary>
        public unsafe void SetMediaType(ref AmMediaType value)
        {
            var native = default(AmMediaType.__Native);
            // Fills the stack-allocated native struct from the managed value before the call.
            value.__MarshalTo(ref native);
            // Keeps the HRESULT in a local instead of checking it at once, so the native copy is
            // released before any exception.
            var result = (Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[7])(NativePointer, &native);
            // Runs before CheckError, so the release happens whether the call succeeded or failed.
            value.__MarshalFree(ref native);
            // Throws only after cleanup. Moving this line above __MarshalFree would skip the
            // release whenever the call fails.
            result.CheckError();
        }

        /// <summary>
        /// Slot 15 writes an int that is returned unchanged.
        /// </summary>
        public unsafe int GetOutputBuffering()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[15])(NativePointer, &value)).CheckError();
            return value;
        }

        /// <summary>
        /// The setter at slot 16 takes the int by value; its only result is the HRESULT.
        /// </summary>
        public unsafe void SetOutputBuffering(int value)
        {
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, int, int>)this[16])(NativePointer, value)).CheckError();
        }
    }

    public partial class IDxtAlphaSetter
    {
        /// <summary>
        /// Slot 13 writes an int, returned only when CheckError does not throw.
        /// </summary>
        public unsafe int GetAlpha()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[13])(NativePointer, &value)).CheckError();
            return value;
        }

        /// <summary>
        /// Here the out-parameter is an 8-byte double. The delegate type still says void*, so the
        /// local's type alone sets how many bytes are read back.
        /// </summary>
        public unsafe double GetAlphaRamp()
        {
            double value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[15])(NativePointer, &value)).CheckError();
            return value;
        }
    }

    public partial class IDxtCompositor
    {
        /// <summary>
        /// These getters use the odd slots 13, 15, and so on up to 27, two apart. Each slot in
        /// between holds another native method, so shifting any index by one calls the wrong
        /// method.
        /// </summary>
        public unsafe int GetOffsetX()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[13])(NativePointer, &value)).CheckError();
            return value;
        }

        /// <summary>
        /// Slot 15, two past GetOffsetX, following the same spacing.
        /// </summary>
        public unsafe int GetOffsetY()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[15])(NativePointer, &value)).CheckError();
            return value;
        }

        /// <summary>
        /// Slot 17 returns the width as a raw int, with no unit conversion.
        /// </summary>
        public unsafe int GetWidth()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[17])(NativePointer, &value)).CheckError();
            return value;
        }

        /// <summary>
        /// Slot 19 returns the height as written.
        /// </summary>
        public unsafe int GetHeight()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[19])(NativePointer, &value)).CheckError();
            return value;
        }

        /// <summary>
        /// The source-side values continue the spacing at slot 21.
        /// </summary>
        public unsafe int GetSrcOffsetX()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[21])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe int GetSrcOffsetY()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[23])(NativePointer, &value)).CheckError();
            return value;
        }

        /// <summary>
        /// Slot 25 returns the source width as an int.
        /// </summary>
        public unsafe int GetSrcWidth()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[25])(NativePointer, &value)).CheckError();
            return value;
        }

        /// <summary>
        /// Slot 27 is the last getter of this interface in this file.
        /// </summary>
        public unsafe int GetSrcHeight()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[27])(NativePointer, &value)).CheckError();
            return value;
        }
    }

    public partial class IDxtJpeg
    {
        /// <summary>
        /// IDxtJpeg getters start at slot 13 and step by two, except the step from 13 to 17 before
        /// GetScaleX.
        /// </summary>
        public unsafe int GetMaskNum()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[13])(NativePointer, &value)).CheckError();
            return value;
        }

        /// <summary>
        /// Reads an 8-byte double through the pointer. Replacing the local with an int would read
        /// only part of the value.
        /// </summary>
        public unsafe double GetScaleX()
        {
            double value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[17])(NativePointer, &value)).CheckError();
            return value;
        }

        /// <summary>
        /// Slot 19 is the double counterpart of GetScaleX.
        /// </summary>
        public unsafe double GetScaleY()
        {
            double value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[19])(NativePointer, &value)).CheckError();
            return value;
        }

        /// <summary>
        /// Returns an int from slot 21, separate from IDxtCompositor.GetOffsetX, which uses slot 13
        /// of its own vtable.
        /// </summary>
        public unsafe int GetOffsetX()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[21])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe int GetOffsetY()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[23])(NativePointer, &value)).CheckError();
            return value;
        }

        /// <summary>
        /// Slots 25 and 27 return replicate counts as raw ints.
        /// </summary>
        public unsafe int GetReplicateX()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[25])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe int GetReplicateY()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[27])(NativePointer, &value)).CheckError();
            return value;
        }

        /// <summary>
        /// Returns the colour as one packed int, with no split into channels.
        /// </summary>
        public unsafe int GetBorderColor()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[29])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe int GetBorderWidth()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[31])(NativePointer, &value)).CheckError();
            return value;
        }

        /// <summary>
        /// Slot 33 is the highest index used for IDxtJpeg in this file.
        /// </summary>
        public unsafe int GetBorderSoftness()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[33])(NativePointer, &value)).CheckError();
            return value;
        }
    }

    public partial class IDxtKey
    {
        /// <summary>
        /// IDxtKey keeps the two-apart spacing from slot 13 to 23.
        /// </summary>
        public unsafe int GetKeyType()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[13])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe int GetHue()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[15])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe int GetLuminance()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[17])(NativePointer, &value)).CheckError();
            return value;
        }

        /// <summary>
        /// Returns the colour as a raw int from slot 19.
        /// </summary>
        public unsafe int GetRgb()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[19])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe int GetSimilarity()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[21])(NativePointer, &value)).CheckError();
            return value;
        }

        /// <summary>
        /// The local is a RawBool, so the native four-byte boolean is returned without turning it
        /// into a .NET bool.
        /// </summary>
        public unsafe RawBool GetInvert()
        {
            RawBool value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[23])(NativePointer, &value)).CheckError();
            return value;
        }
    }

    public partial class IAMAnalogVideoDecoder
    {
        /// <summary>
        /// Slot 3 writes an int that holds the available formats and is returned unchanged.
        /// </summary>
        public unsafe int GetAvailableTVFormats()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[3])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe int GetTVFormat()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[5])(NativePointer, &value)).CheckError();
            return value;
        }

        /// <summary>
        /// Returns an int, not a bool, from slot 6.
        /// </summary>
        public unsafe int GetHorizontalLocked()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[6])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe int GetVCRHorizontalLocking()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[8])(NativePointer, &value)).CheckError();
            return value;
        }

        /// <summary>
        /// Slot 9 returns a line count as a plain int, with no range check.
        /// </summary>
        public unsafe int GetNumberOfLines()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[9])(NativePointer, &value)).CheckError();
            return value;
        }

        /// <summary>
        /// Slot 11 returns the output-enable value as a raw int.
        /// </summary>
        public unsafe int GetOutputEnable()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[11])(NativePointer, &value)).CheckError();
            return value;
        }
    }

    public partial class IAMAnalogVideoEncoder
    {
        /// <summary>
        /// The encoder's first two getters use slots 3 and 5, the same indices as the decoder. The
        /// two classes still call different vtables.
        /// </summary>
        public unsafe int GetAvailableTVFormats()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[3])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe int GetTVFormat()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[5])(NativePointer, &value)).CheckError();
            return value;
        }

        /// <summary>
        /// Slot 7 returns an int as written.
        /// </summary>
        public unsafe int GetCopyProtection()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[7])(NativePointer, &value)).CheckError();
            return value;
        }

        /// <summary>
        /// Slot 9 returns an int, not a bool.
        /// </summary>
        public unsafe int GetCCEnable()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[9])(NativePointer, &value)).CheckError();
            return value;
        }
    }

    public partial class IAMAsyncReaderTimestampScaling
    {
        /// <summary>
        /// Getter and setter share the RawBool type, so a value read from slot 3 can be passed back
        /// to slot 4 unchanged.
        /// </summary>
        public unsafe RawBool GetTimestampMode()
        {
            RawBool value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[3])(NativePointer, &value)).CheckError();
            return value;
        }

        /// <summary>
        /// The RawBool goes by value as the second stdcall argument.
        /// </summary>
        public unsafe void SetTimestampMode(RawBool value)
        {
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, RawBool, int>)this[4])(NativePointer, value)).CheckError();
        }
    }

    public partial class IAMAudioInputMixer
    {
        /// <summary>
        /// Reads a RawBool from slot 4.
        /// </summary>
        public unsafe RawBool GetEnable()
        {
            RawBool value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[4])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe RawBool GetMono()
        {
            RawBool value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[6])(NativePointer, &value)).CheckError();
            return value;
        }

        /// <summary>
        /// Double getters read 8 bytes through the pointer. Slots 8 and 10 are spaced two apart.
        /// </summary>
        public unsafe double GetMixLevel()
        {
            double value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[8])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe double GetPan()
        {
            double value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[10])(NativePointer, &value)).CheckError();
            return value;
        }

        /// <summary>
        /// Slot 12 returns a RawBool.
        /// </summary>
        public unsafe RawBool GetLoudness()
        {
            RawBool value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[12])(NativePointer, &value)).CheckError();
            return value;
        }

        /// <summary>
        /// Slots 14 and 15 are next to each other, so a value and its range are read from
        /// neighbouring slots.
        /// </summary>
        public unsafe double GetTreble()
        {
            double value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[14])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe double GetTrebleRange()
        {
            double value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[15])(NativePointer, &value)).CheckError();
            return value;
        }

        /// <summary>
        /// Bass follows the same pattern at slots 17 and 18.
        /// </summary>
        public unsafe double GetBass()
        {
            double value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[17])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe double GetBassRange()
        {
            double value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[18])(NativePointer, &value)).CheckError();
            return value;
        }
    }

    public partial class IAMBufferNegotiation
    {
        /// <summary>
        /// AllocatorProperties is filled directly through its address with no marshal step, unlike
        /// AmMediaType. Its managed layout must therefore match what the native method writes.
        /// </summary>
        public unsafe AllocatorProperties GetAllocatorProperties()
        {
            AllocatorProperties value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[4])(NativePointer, &value)).CheckError();
            return value;
        }
    }

    public partial class IAMClockSlave
    {
        /// <summary>
        /// Slot 3 sets the value and slot 4 reads it back, both as 32-bit ints.
        /// </summary>
        public unsafe void SetErrorTolerance(int value)
        {
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, int, int>)this[3])(NativePointer, value)).CheckError();
        }

        /// <summary>
        /// Returns the int from slot 4 after CheckError.
        /// </summary>
        public unsafe int GetErrorTolerance()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[4])(NativePointer, &value)).CheckError();
            return value;
        }
    }

    public partial class IAMCollection
    {
        /// <summary>
        /// Slot 7 writes the element count, returned with no range check.
        /// </summary>
        public unsafe int GetCount()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[7])(NativePointer, &value)).CheckError();
            return value;
        }

        /// <summary>
        /// The enumerator comes back as an untyped ComObject. The caller queries it for an
        /// enumeration interface; a zero pointer gives null.
        /// </summary>
        public unsafe SharpGen.Runtime.IUnknown GetNewEnum()
        {
            IntPtr value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[9])(NativePointer, &value)).CheckError();
            return value == IntPtr.Zero ? null : new ComObject(value);
        }
    }

    public partial class IAMDevMemoryControl
    {
        /// <summary>
        /// Slot 5 writes a device id that is returned as an int.
        /// </summary>
        public unsafe int GetDevId()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[5])(NativePointer, &value)).CheckError();
            return value;
        }
    }

    public partial class IAMDroppedFrames
    {
        /// <summary>
        /// Slots 3 and 4 give the dropped and not-dropped counts as separate ints. They are
        /// separate native calls, so the two values are not read at one moment.
        /// </summary>
        public unsafe int GetNumDropped()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[3])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe int GetNumNotDropped()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[4])(NativePointer, &value)).CheckError();
            return value;
        }

        /// <summary>
        /// Slot 6 returns the average size as an int.
        /// </summary>
        public unsafe int GetAverageFrameSize()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[6])(NativePointer, &value)).CheckError();
            return value;
        }
    }

    public partial class IAMExtDevice
    {
        /// <summary>
        /// Slot 7 returns the power state as a raw int.
        /// </summary>
        public unsafe int GetDevicePower()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[7])(NativePointer, &value)).CheckError();
            return value;
        }

        /// <summary>
        /// Slot 10 writes an int that is returned unchanged.
        /// </summary>
        public unsafe int GetDevicePort()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[10])(NativePointer, &value)).CheckError();
            return value;
        }
    }

    public partial class IAMExtTransport
    {
        /// <summary>
        /// Transport getters read ints from scattered slots: 5, 7, 16, 23 and 29.
        /// </summary>
        public unsafe int GetMediaState()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[5])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe int GetLocalControl()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[7])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe int GetMode()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[16])(NativePointer, &value)).CheckError();
            return value;
        }

        /// <summary>
        /// The only double in this class; it reads 8 bytes from slot 18.
        /// </summary>
        public unsafe double GetRate()
        {
            double value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[18])(NativePointer, &value)).CheckError();
            return value;
        }

        public unsafe int GetAntiClogControl()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[23])(NativePointer, &value)).CheckError();
            return value;
        }

        /// <summary>
        /// Slot 29 is the highest index used for IAMExtTransport in this file.
        /// </summary>
        public unsafe int GetEditStart()
        {
            int value;
            ((Result)((delegate* unmanaged[Stdcall]<IntPtr, void*, int>)this[29])(NativePointer, &value)).CheckError();
            return value;
        }
    }

    public partial class IAMFilterMiscFlags
    {
        /// <summary>
        /// This slot returns the flags itself, not an HRESULT. There is no out-parameter and no
        /// CheckError, so a uint comes straight back and nothing here throws.
        /// </summary>
        public unsafe uint GetMiscFlags()
        {
            return ((delegate* unmanaged[Stdcall]<IntPtr, uint>)this[3])(NativePointer);
        }
    }

}
