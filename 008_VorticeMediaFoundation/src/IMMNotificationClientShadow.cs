/*
 * Exposes managed IMMNotificationClient objects to native callers as COM objects. One static
 * vtable holds unmanaged entry points. Each entry point recovers the managed callback from the
 * native this pointer, converts the raw arguments and forwards the call. Raw arguments are UTF-16
 * string pointers, which become strings, and ints, which become DataFlow and Role values. An entry
 * point returns the success code when the managed method returns normally; if the managed method
 * throws, it returns a failure code built from the exception.
 */
namespace Vortice.MediaFoundation;

internal partial class IMMNotificationClientShadow : SharpGen.Runtime.ComObjectShadow
{
    /// <summary>
    /// Always returns the single static table, so every shadow of this type gives native callers
    /// the same function pointers.
    /// </summary>
    protected override SharpGen.Runtime.CppObjectVtbl Vtbl
    {
        get
        {
            return VtblInstance;
        }
    }

    /// <summary>
    /// Created once during static initialization and shared by all instances; it is never replaced.
    /// </summary>
    private static readonly IMMNotificationClientShadow.IMMNotificationClientVtbl VtblInstance = new IMMNotificationClientShadow.IMMNotificationClientVtbl(0);

    [System.Diagnostics.DebuggerTypeProxy(typeof(SharpGen.Runtime.CppObjectVtbl.CppObjectVtblDebugView))]
    protected internal partial class IMMNotificationClientVtbl : SharpGen.Runtime.ComObjectVtbl
    {
        /// <summary>
        /// UnmanagedCallersOnly with stdcall lets native code call this through a function pointer
        /// in the table; managed code cannot call it directly.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static unsafe int OnDeviceStateChanged_(global::System.IntPtr thisObject, void* _pwstrDeviceId, int _newState)
        {
            // Runs before the try block, so an exception while resolving the callback is not
            // turned into a result code here.
            var ___this__ = SharpGen.Runtime.CppObjectVtbl.ToCallback<IMMNotificationClient>(thisObject);
            // Inside the try, any exception is first passed to the callback if it implements
            // IExceptionCallback, and then mapped to a failure code.
            try
            {
                string __pwstrDeviceId = default(string);
                var __arg0 = new global::System.IntPtr(_pwstrDeviceId);
                // The new state stays a plain int and is forwarded without conversion, unlike the
                // flow and role in the default-device callback.
                var __arg1 = _newState;

                // PtrToStringUni reads up to the first null character; a null pointer gives a null
                // string, which is forwarded as is.
                __pwstrDeviceId = global::System.Runtime.InteropServices.Marshal.PtrToStringUni(__arg0);
                ___this__.OnDeviceStateChanged(__pwstrDeviceId, __arg1);

                // Reached only when the managed method returned without throwing.
                return global::SharpGen.Runtime.Result.Ok.Code;
            }
            catch(global::System.Exception __exception__)
            {
                (___this__ as global::SharpGen.Runtime.IExceptionCallback)?.RaiseException(__exception__);
                // The failure code comes from the exception itself, so the callback's exception
                // type decides what native code sees.
                return global::SharpGen.Runtime.Result.GetResultFromException(__exception__).Code;
            }
        }

        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static unsafe int OnDeviceAdded_(global::System.IntPtr thisObject, void* _pwstrDeviceId)
        {
            // Same pattern as OnDeviceStateChanged_, with the device id as the only argument.
            var ___this__ = SharpGen.Runtime.CppObjectVtbl.ToCallback<IMMNotificationClient>(thisObject);
            try
            {
                string __pwstrDeviceId = default(string);
                var __arg0 = new global::System.IntPtr(_pwstrDeviceId);

                __pwstrDeviceId = global::System.Runtime.InteropServices.Marshal.PtrToStringUni(__arg0);
                ___this__.OnDeviceAdded(__pwstrDeviceId);

                return global::SharpGen.Runtime.Result.Ok.Code;
            }
            catch(global::System.Exception __exception__)
            {
                (___this__ as global::SharpGen.Runtime.IExceptionCallback)?.RaiseException(__exception__);
                return global::SharpGen.Runtime.Result.GetResultFromException(__exception__).Code;
            }
        }

        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static unsafe int OnDeviceRemoved_(global::System.IntPtr thisObject, void* _pwstrDeviceId)
        {
            // Same pattern as OnDeviceAdded_, forwarding to OnDeviceRemoved instead.
            var ___this__ = SharpGen.Runtime.CppObjectVtbl.ToCallback<IMMNotificationClient>(thisObject);
            try
            {
                string __pwstrDeviceId = default(string);
                var __arg0 = new global::System.IntPtr(_pwstrDeviceId);

                __pwstrDeviceId = global::System.Runtime.InteropServices.Marshal.PtrToStringUni(__arg0);
                ___this__.OnDeviceRemoved(__pwstrDeviceId);

                return global::SharpGen.Runtime.Result.Ok.Code;
            }
            catch(global::System.Exception __exception__)
            {
                (___this__ as global::SharpGen.Runtime.IExceptionCallback)?.RaiseException(__exception__);
                return global::SharpGen.Runtime.Result.GetResultFromException(__exception__).Code;
            }
        }

        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static unsafe int OnDefaultDeviceChanged_(global::System.IntPtr thisObject, int _flow, int _role, void* _pwstrDefaultDeviceId)
        {
            var ___this__ = SharpGen.Runtime.CppObjectVtbl.ToCallback<IMMNotificationClient>(thisObject);
            try
            {
                // These casts do no range check; an int outside the defined members still reaches
                // the managed method as that raw value.
                var __arg0 = (global::Vortice.MediaFoundation.DataFlow)(_flow);
                var __arg1 = (global::Vortice.MediaFoundation.Role)(_role);
                string __pwstrDefaultDeviceId = default(string);
                var __arg2 = new global::System.IntPtr(_pwstrDefaultDeviceId);

                // The default device id is converted after the two enum casts; the order does not
                // matter because none of the conversions depend on each other.
                __pwstrDefaultDeviceId = global::System.Runtime.InteropServices.Marshal.PtrToStringUni(__arg2);
                ___this__.OnDefaultDeviceChanged(__arg0, __arg1, __pwstrDefaultDeviceId);

                return global::SharpGen.Runtime.Result.Ok.Code;
            }
            catch(global::System.Exception __exception__)
            {
                (___this__ as global::SharpGen.Runtime.IExceptionCallback)?.RaiseException(__exception__);
                return global::SharpGen.Runtime.Result.GetResultFromException(__exception__).Code;
            }
        }

        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static unsafe int OnPropertyValueChanged_(global::System.IntPtr thisObject, void* _pwstrDeviceId, global::SharpGen.Runtime.Win32.PropertyKey _key)
        {
            // The property key arrives by value as a struct and is forwarded unchanged along with
            // the converted device id.
            var ___this__ = SharpGen.Runtime.CppObjectVtbl.ToCallback<IMMNotificationClient>(thisObject);
            try
            {
                string __pwstrDeviceId = default(string);
                var __arg0 = new global::System.IntPtr(_pwstrDeviceId);
                var __arg1 = _key;

                __pwstrDeviceId = global::System.Runtime.InteropServices.Marshal.PtrToStringUni(__arg0);
                ___this__.OnPropertyValueChanged(__pwstrDeviceId, __arg1);

                return global::SharpGen.Runtime.Result.Ok.Code;
            }
            catch(global::System.Exception __exception__)
            {
                (___this__ as global::SharpGen.Runtime.IExceptionCallback)?.RaiseException(__exception__);
                // As in the other entry points, a callback that throws is reported to the native
                // caller only through this returned code.
                return global::SharpGen.Runtime.Result.GetResultFromException(__exception__).Code;
            }
        }
    }

}
