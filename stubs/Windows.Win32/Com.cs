// Stand-in for the output of the CsWin32 generator: the COM declarations of Windows.Win32.System.Com
// (and StructuredStorage) that 004's generated pieces extend and that the callers use. The pointer
// members of the *_unmanaged structs would call through the native vtable; here they throw, since COM
// is available on Windows only.
using global::System;
using global::System.Runtime.InteropServices;
using Windows.Win32.Foundation;
using Windows.Win32.System.Com.StructuredStorage;

namespace Windows.Win32.System.Com
{
    [Flags]
    public enum CLSCTX : uint
    {
        CLSCTX_INPROC_SERVER = 0x1, CLSCTX_INPROC_HANDLER = 0x2, CLSCTX_LOCAL_SERVER = 0x4, CLSCTX_REMOTE_SERVER = 0x10,
        CLSCTX_ALL = 0x17, CLSCTX_SERVER = 0x15,
    }

    public enum TYPEKIND { TKIND_ENUM = 0, TKIND_RECORD = 1, TKIND_MODULE = 2, TKIND_INTERFACE = 3, TKIND_DISPATCH = 4, TKIND_COCLASS = 5, TKIND_ALIAS = 6, TKIND_UNION = 7, TKIND_MAX = 8 }
    public enum INVOKEKIND { INVOKE_FUNC = 1, INVOKE_PROPERTYGET = 2, INVOKE_PROPERTYPUT = 4, INVOKE_PROPERTYPUTREF = 8 }
    [Flags] public enum IMPLTYPEFLAGS { IMPLTYPEFLAG_FDEFAULT = 0x1, IMPLTYPEFLAG_FSOURCE = 0x2, IMPLTYPEFLAG_FRESTRICTED = 0x4, IMPLTYPEFLAG_FDEFAULTVTABLE = 0x8 }
    [Flags] public enum ADVANCED_FEATURE_FLAGS : ushort { FADF_AUTO = 0x1, FADF_STATIC = 0x2, FADF_EMBEDDED = 0x4, FADF_FIXEDSIZE = 0x10, FADF_RECORD = 0x20, FADF_HAVEIID = 0x40, FADF_HAVEVARTYPE = 0x80, FADF_BSTR = 0x100, FADF_UNKNOWN = 0x200, FADF_DISPATCH = 0x400, FADF_VARIANT = 0x800 }
    public enum STATFLAG { STATFLAG_DEFAULT = 0, STATFLAG_NONAME = 1, STATFLAG_NOOPEN = 2 }

    public struct SAFEARRAYBOUND { public uint cElements; public int lLbound; }

    public struct TYPEATTR
    {
        public Guid guid; public uint lcid; public uint dwReserved; public int memidConstructor; public int memidDestructor;
        public PWSTR lpstrSchema; public uint cbSizeInstance; public TYPEKIND typekind; public ushort cFuncs; public ushort cVars;
        public ushort cImplTypes; public ushort cbSizeVft; public ushort cbAlignment; public ushort wTypeFlags; public ushort wMajorVerNum; public ushort wMinorVerNum;
    }

    public struct TLIBATTR { public Guid guid; public uint lcid; public int syskind; public ushort wMajorVerNum; public ushort wMinorVerNum; public ushort wLibFlags; }

    public struct STATSTG
    {
        public PWSTR pwcsName; public uint type; public ulong cbSize;
        public global::System.Runtime.InteropServices.ComTypes.FILETIME mtime, ctime, atime;
        public STGM grfMode; public uint grfLocksSupported; public Guid clsid; public uint grfStateBits; public uint reserved;
    }

    public unsafe partial struct IUnknown
    {
        /// <summary>
        /// Here QueryInterface throws PlatformNotSupportedException instead of calling through the
        /// vtable and returning its HRESULT, as the generated IUnknown does.
        /// </summary>
        public HRESULT QueryInterface(Guid* riid, void** ppvObject) => throw Com.NotSupported();
    }

    public unsafe partial struct ITypeInfo_unmanaged
    {
        /// <summary>
        /// Only some of ITypeInfo's methods are declared in this stub. Members such as GetFuncDesc,
        /// GetVarDesc and GetRefTypeOfImplType are absent.
        /// </summary>
        public HRESULT QueryInterface(Guid* riid, void** ppvObject) => throw Com.NotSupported();
        public void GetTypeAttr(TYPEATTR** ppTypeAttr) => throw Com.NotSupported();
        public void GetNames(int memid, BSTR* rgBstrNames, uint cMaxNames, out uint pcNames) => throw Com.NotSupported();
        public void GetImplTypeFlags(uint index, IMPLTYPEFLAGS* pImplTypeFlags) => throw Com.NotSupported();
        public void GetIDsOfNames(PWSTR* rgszNames, uint cNames, out int pMemId) => throw Com.NotSupported();
        public void GetDocumentation(int memid, BSTR* pBstrName, BSTR* pBstrDocString, out uint pdwHelpContext, BSTR* pBstrHelpFile) => throw Com.NotSupported();
        public void GetDllEntry(int memid, INVOKEKIND invKind, BSTR* pBstrDllName, BSTR* pBstrName, out ushort pwOrdinal) => throw Com.NotSupported();
        public void AddressOfMember(int memid, INVOKEKIND invKind, void** ppv) => throw Com.NotSupported();
        public void CreateInstance(IUnknown* pUnkOuter, Guid* riid, void** ppvObj) => throw Com.NotSupported();
        public void GetMops(int memid, BSTR* pBstrMops) => throw Com.NotSupported();
        public void ReleaseTypeAttr(TYPEATTR* pTypeAttr) => throw Com.NotSupported();
    }

    public unsafe partial struct ITypeLib_unmanaged
    {
        /// <summary>
        /// ITypeLib's GetTypeInfoCount, GetTypeInfo and GetTypeComp are not declared in this stub.
        /// </summary>
        public HRESULT QueryInterface(Guid* riid, void** ppvObject) => throw Com.NotSupported();
        public void GetTypeInfoType(uint index, TYPEKIND* pTKind) => throw Com.NotSupported();
        public void GetTypeInfoOfGuid(Guid* guid, out ITypeInfo_unmanaged* ppTinfo) => throw Com.NotSupported();
        public void GetLibAttr(TLIBATTR** ppTLibAttr) => throw Com.NotSupported();
        public void GetDocumentation(int index, BSTR* pBstrName, BSTR* pBstrDocString, out uint pdwHelpContext, BSTR* pBstrHelpFile) => throw Com.NotSupported();
        public void ReleaseTLibAttr(TLIBATTR* pTLibAttr) => throw Com.NotSupported();
        public void IsName(PWSTR szNameBuf, uint lHashVal, BOOL* pfName) => throw Com.NotSupported();
        public void FindName(PWSTR szNameBuf, uint lHashVal, out ITypeInfo_unmanaged* ppTInfo, out int rgMemId, ref ushort pcFound) => throw Com.NotSupported();
    }

    [ComImport, Guid("0000010b-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPersistFile
    {
        void GetClassID(out Guid pClassID);
        [PreserveSig] HRESULT IsDirty();
        void Load([MarshalAs(UnmanagedType.LPWStr)] string pszFileName, STGM dwMode);
        void Save([MarshalAs(UnmanagedType.LPWStr)] string? pszFileName, BOOL fRemember);
        void SaveCompleted([MarshalAs(UnmanagedType.LPWStr)] string pszFileName);
        void GetCurFile(out PWSTR ppszFileName);
    }

    public enum STGC { STGC_DEFAULT = 0, STGC_OVERWRITE = 1, STGC_ONLYIFCURRENT = 2, STGC_DANGEROUSLYCOMMITMERELYTODISKCACHE = 4, STGC_CONSOLIDATE = 8 }
    public enum LOCKTYPE { LOCK_WRITE = 1, LOCK_EXCLUSIVE = 2, LOCK_ONLYONCE = 4 }

    [ComImport, Guid("0C733A30-2A1C-11CE-ADE5-00AA0044773D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public unsafe interface ISequentialStream
    {
        [PreserveSig] HRESULT Read(void* pv, uint cb, uint* pcbRead);
        [PreserveSig] HRESULT Write(void* pv, uint cb, uint* pcbWritten);
    }

    [ComImport, Guid("0000000C-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public unsafe interface IStream : ISequentialStream
    {
        [PreserveSig] new HRESULT Read(void* pv, uint cb, uint* pcbRead);
        [PreserveSig] new HRESULT Write(void* pv, uint cb, uint* pcbWritten);
        void Seek(long dlibMove, global::System.IO.SeekOrigin dwOrigin, ulong* plibNewPosition);
        void SetSize(ulong libNewSize);
        void CopyTo(IStream pstm, ulong cb, ulong* pcbRead, ulong* pcbWritten);
        void Commit(STGC grfCommitFlags);
        void Revert();
        void LockRegion(ulong libOffset, ulong cb, LOCKTYPE dwLockType);
        void UnlockRegion(ulong libOffset, ulong cb, uint dwLockType);
        void Stat(STATSTG* pstatstg, STATFLAG grfStatFlag);
        void Clone(out IStream ppstm);
    }

    internal static class Com
    {
        public static PlatformNotSupportedException NotSupported() => new("COM is available on Windows only.");
    }
}

namespace Windows.Win32.System.Com.StructuredStorage
{
    /// <summary>
    /// Only some STGM flags appear here. The Windows enum also defines values such as
    /// STGM_DIRECT_SWMR, STGM_DELETEONRELEASE and STGM_SIMPLE.
    /// </summary>
    [Flags]
    public enum STGM : uint
    {
        STGM_READ = 0, STGM_WRITE = 0x1, STGM_READWRITE = 0x2, STGM_SHARE_DENY_NONE = 0x40, STGM_SHARE_DENY_READ = 0x30,
        STGM_SHARE_DENY_WRITE = 0x20, STGM_SHARE_EXCLUSIVE = 0x10, STGM_CREATE = 0x1000, STGM_TRANSACTED = 0x10000,
    }

    public unsafe struct IStream_unmanaged { private void** lpVtbl; }

    public unsafe partial struct IEnumSTATSTG_unmanaged
    {
        /// <summary>
        /// Only QueryInterface and Next are declared here. IEnumSTATSTG's Skip, Reset and Clone are
        /// absent from this stub.
        /// </summary>
        public HRESULT QueryInterface(Guid* riid, void** ppvObject) => throw Com.NotSupported();
        public HRESULT Next(uint celt, STATSTG* rgelt, uint* pceltFetched) => throw Com.NotSupported();
    }

    public unsafe partial struct IStorage_unmanaged
    {
        /// <summary>
        /// IStorage's Commit, Revert and SetStateBits are not declared in this stub.
        /// </summary>
        public HRESULT QueryInterface(Guid* riid, void** ppvObject) => throw Com.NotSupported();
        public void CreateStream(char* pwcsName, STGM grfMode, uint reserved1, uint reserved2, out IStream_unmanaged* ppstm) => throw Com.NotSupported();
        public void OpenStream(char* pwcsName, void* reserved1, STGM grfMode, uint reserved2, out IStream_unmanaged* ppstm) => throw Com.NotSupported();
        public void CreateStorage(char* pwcsName, STGM grfMode, uint reserved1, uint reserved2, out IStorage_unmanaged* ppstg) => throw Com.NotSupported();
        public void OpenStorage(char* pwcsName, IStorage_unmanaged* pstgPriority, STGM grfMode, ushort** snbExclude, uint reserved, out IStorage_unmanaged* ppstg) => throw Com.NotSupported();
        public void CopyTo(uint ciidExclude, Guid* rgiidExclude, ushort** snbExclude, IStorage_unmanaged* pstgDest) => throw Com.NotSupported();
        public void MoveElementTo(char* pwcsName, IStorage_unmanaged* pstgDest, char* pwcsNewName, uint grfFlags) => throw Com.NotSupported();
        public void EnumElements(uint reserved1, void* reserved2, uint reserved3, out IEnumSTATSTG_unmanaged* ppenum) => throw Com.NotSupported();
        public void DestroyElement(char* pwcsName) => throw Com.NotSupported();
        public void RenameElement(char* pwcsOldName, char* pwcsNewName) => throw Com.NotSupported();
        public void SetElementTimes(char* pwcsName, global::System.Runtime.InteropServices.ComTypes.FILETIME* pctime, global::System.Runtime.InteropServices.ComTypes.FILETIME* patime, global::System.Runtime.InteropServices.ComTypes.FILETIME* pmtime) => throw Com.NotSupported();
        public void SetClass(Guid* clsid) => throw Com.NotSupported();
        public void Stat(STATSTG* pstatstg, uint grfStatFlag) => throw Com.NotSupported();
    }
}
