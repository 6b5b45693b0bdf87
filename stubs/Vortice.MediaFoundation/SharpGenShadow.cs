// Stand-in for the older SharpGen.Runtime shadow API (ComObjectShadow, CppObjectVtbl, ComObjectVtbl as a
// base class) that 008's IMMNotificationClientShadow.cs was generated against; the served
// SharpGen.Runtime 2.4.2-beta has a static ComObjectVtbl and no CppObjectVtbl. Internal, so the
// served types stay the ones other assemblies see. Native callers reach these only on Windows.
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SharpGen.Runtime;

/// <summary>A native vtable: an unmanaged array of function pointers filled slot by slot.</summary>
internal unsafe class CppObjectVtbl
{
    private readonly nint[] methods;
    private int count;

    public CppObjectVtbl(int numberOfCallbackMethods)
    {
        methods = new nint[numberOfCallbackMethods];
        Pointer = (nint)NativeMemory.AllocZeroed((nuint)(numberOfCallbackMethods * sizeof(nint)));
    }

    /// <summary>Address of the native table.</summary>
    public nint Pointer { get; }

    public void AddMethod(void* function)
    {
        methods[count] = (nint)function;
        ((nint*)Pointer)[count] = (nint)function;
        count++;
    }

    /// <summary>
    /// The native "this" of a shadow points at { vtable, GCHandle of the shadow }; the shadow hands
    /// back the managed object it stands for.
    /// </summary>
    public static T ToCallback<T>(nint thisObject) where T : class
    {
        var handle = GCHandle.FromIntPtr(((nint*)thisObject)[1]);
        return (T)((ComObjectShadow)handle.Target!).Callback!;
    }

    internal sealed class CppObjectVtblDebugView
    {
        private readonly CppObjectVtbl vtbl;
        public CppObjectVtblDebugView(CppObjectVtbl vtbl) => this.vtbl = vtbl;
        public nint[] Methods => vtbl.methods[..vtbl.count];
    }
}

/// <summary>The vtable of a COM object: IUnknown's three slots come first.</summary>
[DebuggerTypeProxy(typeof(CppObjectVtblDebugView))]
internal unsafe class ComObjectVtbl : CppObjectVtbl
{
    public ComObjectVtbl(int numberOfCallbackMethods) : base(numberOfCallbackMethods + 3)
    {
        AddMethod((delegate* unmanaged[Stdcall]<nint, Guid*, void**, int>)&QueryInterfaceImpl);
        AddMethod((delegate* unmanaged[Stdcall]<nint, uint>)&AddRefImpl);
        AddMethod((delegate* unmanaged[Stdcall]<nint, uint>)&ReleaseImpl);
    }

    private const int E_NOINTERFACE = unchecked((int)0x80004002);

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static int QueryInterfaceImpl(nint thisObject, Guid* guid, void** output)
    {
        // Only IUnknown and the interface the shadow was made for are answered: both are this object.
        var shadow = (ComObjectShadow)GCHandle.FromIntPtr(((nint*)thisObject)[1]).Target!;
        if (*guid == ComObjectShadow.IUnknownGuid || *guid == shadow.InterfaceGuid)
        {
            *output = (void*)thisObject;
            shadow.AddRef();
            return 0;
        }
        *output = null;
        return E_NOINTERFACE;
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static uint AddRefImpl(nint thisObject)
        => ((ComObjectShadow)GCHandle.FromIntPtr(((nint*)thisObject)[1]).Target!).AddRef();

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static uint ReleaseImpl(nint thisObject)
        => ((ComObjectShadow)GCHandle.FromIntPtr(((nint*)thisObject)[1]).Target!).Release();
}

/// <summary>
/// A native-callable face of a managed callback: a small native block { vtable, GCHandle } that
/// COM code can call through.
/// </summary>
internal abstract unsafe class ComObjectShadow : IDisposable
{
    internal static readonly Guid IUnknownGuid = new("00000000-0000-0000-C000-000000000046");

    private GCHandle handle;
    private nint native;
    private int refCount = 1;

    protected abstract CppObjectVtbl Vtbl { get; }

    public ICallbackable? Callback { get; private set; }

    internal Guid InterfaceGuid { get; private set; }

    internal uint AddRef() => (uint)Interlocked.Increment(ref refCount);

    internal uint Release()
    {
        var count = Interlocked.Decrement(ref refCount);
        if (count == 0)
        {
            Dispose();
        }
        return (uint)Math.Max(count, 0);
    }

    public void Dispose()
    {
        if (native != 0)
        {
            NativeMemory.Free((void*)native);
            native = 0;
        }
        if (handle.IsAllocated)
        {
            handle.Free();
        }
    }
}
