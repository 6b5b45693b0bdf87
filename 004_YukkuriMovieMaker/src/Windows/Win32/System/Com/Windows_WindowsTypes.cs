/*
 * Adds overloads to raw COM interface structs for ITypeInfo, ITypeLib, IUnknown, IEnumSTATSTG and
 * IStorage, and defines the SAFEARRAY header. Each wrapper takes in/out references, spans or
 * strings, pins them with fixed and forwards to the pointer-taking overload of the same name. BSTR
 * results come back as SysFreeStringSafeHandle objects that the caller owns. Each generic
 * QueryInterface<T> takes the IID from T's type and nulls the out pointer on failure.
 * OverloadResolutionPriority(1) makes these wrappers win when a call fits both forms.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;

namespace Windows.Win32.System.Com
{
	[global::System.Runtime.InteropServices.Guid("00020401-0000-0000-C000-000000000046")]
	[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.264+4d6898735f.RR")]
	public unsafe partial struct ITypeInfo_unmanaged
	{
		/// <summary>
		/// Vtable pointer at the start of the native object; the struct is reached through pointers
		/// to that object.
		/// </summary>
		private void** lpVtbl;

		[OverloadResolutionPriority(1)]
		public HRESULT QueryInterface(in Guid riid, out void* ppvObject)
		{
			// fixed pins the caller's riid and out variable so their addresses stay put during the
			// native call; on success ppvObject holds the new interface pointer.
			fixed (void** pppvObject = &ppvObject)
			fixed (Guid* priid = &riid)
			return QueryInterface(priid, pppvObject);
		}

		[OverloadResolutionPriority(1)]
		public void GetTypeAttr(out TYPEATTR* ppTypeAttr)
		{
			// The callee hands back a pointer to its own TYPEATTR, which goes back through
			// ReleaseTypeAttr when done.
			fixed (TYPEATTR** pppTypeAttr = &ppTypeAttr)
			GetTypeAttr(pppTypeAttr);
		}

		/// <summary>
		/// The span's length is passed as the most names to return, and pcNames reports how many
		/// entries were written.
		/// </summary>
		public void GetNames(int memid, Span<BSTR> rgBstrNames, out uint pcNames)
		{
			// An empty span pins to a null pointer and a count of 0.
			fixed (BSTR* prgBstrNames = &rgBstrNames.GetPinnableReference())
			GetNames(memid, prgBstrNames, (uint)rgBstrNames.Length, out pcNames);
		}

		[OverloadResolutionPriority(1)]
		public void GetImplTypeFlags(uint index, out IMPLTYPEFLAGS pImplTypeFlags)
		{
			fixed (IMPLTYPEFLAGS* ppImplTypeFlags = &pImplTypeFlags)
			GetImplTypeFlags(index, ppImplTypeFlags);
		}

		/// <summary>
		/// Every name in the span is passed with the span's length as the count; the callee fills
		/// one id per name, and the member id (the first) comes back.
		/// </summary>
		public void GetIDsOfNames(ReadOnlySpan<PWSTR> rgszNames, out int pMemId)
		{
			// Sizing to at least one keeps memIds[0] valid for an empty span; with three names the
			// callee writes three ids starting at the address of element 0.
			int[] memIds = new int[Math.Max(1, rgszNames.Length)];
			fixed (PWSTR* prgszNames = &rgszNames.GetPinnableReference())
			{
				GetIDsOfNames(prgszNames, (uint)rgszNames.Length, out memIds[0]);
			}
			pMemId = memIds[0];
		}

		/// <summary>
		/// Each BSTR is wrapped in a handle built with ownsHandle true, so the handle's release
		/// runs when it is disposed and the caller owns all three strings.
		/// </summary>
		[OverloadResolutionPriority(1)]
		public void GetDocumentation(int memid, out SysFreeStringSafeHandle pBstrName, out SysFreeStringSafeHandle pBstrDocString, out uint pdwHelpContext, out SysFreeStringSafeHandle pBstrHelpFile)
		{
			BSTR pBstrName_local;
			BSTR pBstrDocString_local;
			BSTR pBstrHelpFile_local;
			GetDocumentation(memid, &pBstrName_local, &pBstrDocString_local, out pdwHelpContext, &pBstrHelpFile_local);
			pBstrName = new SysFreeStringSafeHandle((nint)pBstrName_local, true);
			pBstrDocString = new SysFreeStringSafeHandle((nint)pBstrDocString_local, true);
			pBstrHelpFile = new SysFreeStringSafeHandle((nint)pBstrHelpFile_local, true);
		}

		public void GetDocumentation(int memid, out uint pdwHelpContext)
		{
			// Null for all three string outputs asks only for the help context, so no strings come
			// back to free.
			GetDocumentation(memid, null, null, out pdwHelpContext, null);
		}

		[OverloadResolutionPriority(1)]
		public void GetDllEntry(int memid, INVOKEKIND invKind, out SysFreeStringSafeHandle pBstrDllName, out SysFreeStringSafeHandle pBstrName, out ushort pwOrdinal)
		{
			BSTR pBstrDllName_local;
			BSTR pBstrName_local;
			// Same wrapping as GetDocumentation: both names come back owned by the caller through
			// the handles.
			GetDllEntry(memid, invKind, &pBstrDllName_local, &pBstrName_local, out pwOrdinal);
			pBstrDllName = new SysFreeStringSafeHandle((nint)pBstrDllName_local, true);
			pBstrName = new SysFreeStringSafeHandle((nint)pBstrName_local, true);
		}

		public void GetDllEntry(int memid, INVOKEKIND invKind, out ushort pwOrdinal)
		{
			// Nulls for the DLL and entry names return just the ordinal.
			GetDllEntry(memid, invKind, null, null, out pwOrdinal);
		}

		[OverloadResolutionPriority(1)]
		public void AddressOfMember(int memid, INVOKEKIND invKind, out void* ppv)
		{
			// Pins the out variable so the callee can write the member's address into it.
			fixed (void** pppv = &ppv)
			AddressOfMember(memid, invKind, pppv);
		}

		[OverloadResolutionPriority(1)]
		public void CreateInstance(IUnknown* pUnkOuter, in Guid riid, out void* ppvObj)
		{
			// pUnkOuter passes straight through; only riid and the out pointer need pinning.
			fixed (void** pppvObj = &ppvObj)
			fixed (Guid* priid = &riid)
			CreateInstance(pUnkOuter, priid, pppvObj);
		}

		[OverloadResolutionPriority(1)]
		public void GetMops(int memid, out SysFreeStringSafeHandle pBstrMops)
		{
			BSTR pBstrMops_local;
			GetMops(memid, &pBstrMops_local);
			// The returned string is owned by the caller through the handle.
			pBstrMops = new SysFreeStringSafeHandle((nint)pBstrMops_local, true);
		}

		[OverloadResolutionPriority(1)]
		public void ReleaseTypeAttr(in TYPEATTR pTypeAttr)
		{
			// The address of the in argument is what gets released, so pass the TYPEATTR that the
			// pointer from GetTypeAttr refers to, such as *ptr; a copy would hand the callee a
			// different address.
			fixed (TYPEATTR* ppTypeAttr = &pTypeAttr)
			ReleaseTypeAttr(ppTypeAttr);
		}
	}

	public unsafe partial struct ITypeInfo_unmanaged : IComIID
	{
		/// <summary>The IID of the COM interface.</summary>
		public static readonly Guid IID_Guid = new Guid(0x00020401, 0x0000, 0x0000, 0xC0, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x46);

		public HRESULT QueryInterface<T>(out T* ppv) where T : unmanaged
		{
			// The IID comes from T's Guid attribute rather than IID_Guid; for ITypeInfo_unmanaged
			// both name the same interface.
			Guid guid = typeof(T).GUID;
			void* pv;
			HRESULT hr = QueryInterface(&guid, &pv);
			// On failure the out pointer is set to null, so it is never left unassigned, and the
			// HRESULT is still returned for the caller to check.
			if (hr.Succeeded)
			{
				ppv = (T*)pv;
			}
			else
			{
				ppv = null;
			}
			return hr;
		}
	}

	[global::System.Runtime.InteropServices.Guid("00020402-0000-0000-C000-000000000046")]
	[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.264+4d6898735f.RR")]
	public unsafe partial struct ITypeLib_unmanaged
	{
		private void** lpVtbl;

		[OverloadResolutionPriority(1)]
		public HRESULT QueryInterface(in Guid riid, out void* ppvObject)
		{
			fixed (void** pppvObject = &ppvObject)
			fixed (Guid* priid = &riid)
			return QueryInterface(priid, pppvObject);
		}

		[OverloadResolutionPriority(1)]
		public void GetTypeInfoType(uint index, out TYPEKIND pTKind)
		{
			fixed (TYPEKIND* ppTKind = &pTKind)
			GetTypeInfoType(index, ppTKind);
		}

		[OverloadResolutionPriority(1)]
		public void GetTypeInfoOfGuid(in Guid guid, out ITypeInfo_unmanaged* ppTinfo)
		{
			fixed (Guid* pguid = &guid)
			GetTypeInfoOfGuid(pguid, out ppTinfo);
		}

		[OverloadResolutionPriority(1)]
		public void GetLibAttr(out TLIBATTR* ppTLibAttr)
		{
			// As with GetTypeAttr, the returned TLIBATTR pointer belongs to the library until it
			// is given back through ReleaseTLibAttr.
			fixed (TLIBATTR** pppTLibAttr = &ppTLibAttr)
			GetLibAttr(pppTLibAttr);
		}

		[OverloadResolutionPriority(1)]
		public void GetDocumentation(int index, out SysFreeStringSafeHandle pBstrName, out SysFreeStringSafeHandle pBstrDocString, out uint pdwHelpContext, out SysFreeStringSafeHandle pBstrHelpFile)
		{
			BSTR pBstrName_local;
			BSTR pBstrDocString_local;
			BSTR pBstrHelpFile_local;
			GetDocumentation(index, &pBstrName_local, &pBstrDocString_local, out pdwHelpContext, &pBstrHelpFile_local);
			pBstrName = new SysFreeStringSafeHandle((nint)pBstrName_local, true);
			pBstrDocString = new SysFreeStringSafeHandle((nint)pBstrDocString_local, true);
			pBstrHelpFile = new SysFreeStringSafeHandle((nint)pBstrHelpFile_local, true);
		}

		public void GetDocumentation(int index, out uint pdwHelpContext)
		{
			GetDocumentation(index, null, null, out pdwHelpContext, null);
		}

		[OverloadResolutionPriority(1)]
		public void IsName(ref Span<char> szNameBuf, uint lHashVal, out BOOL pfName)
		{
			// The buffer must hold a '\0' somewhere, or this throws before any native call. Only a
			// default span equals null and skips the check, so a span over an empty array still
			// throws.
			if (szNameBuf != null && szNameBuf.LastIndexOf('\0') == -1)
			{
				throw new ArgumentException("Required null terminator missing.", nameof(szNameBuf));
			}
			fixed (char* pszNameBuf = &szNameBuf.GetPinnableReference())
			fixed (BOOL* ppfName = &pfName)
			{
				PWSTR pszNameBuf_local = pszNameBuf;
				IsName(pszNameBuf_local, lHashVal, ppfName);
				// After the call the span is cut to the null-terminated text now in the buffer,
				// since the callee may rewrite the name; a 10-char buffer holding "Foo\0" comes
				// back 3 chars long.
				szNameBuf = szNameBuf.Slice(0, pszNameBuf_local.Length);
			}
		}

		[OverloadResolutionPriority(1)]
		public void FindName(ref Span<char> szNameBuf, uint lHashVal, out ITypeInfo_unmanaged* ppTInfo, out int rgMemId, ref ushort pcFound)
		{
			if (szNameBuf != null && szNameBuf.LastIndexOf('\0') == -1)
			{
				throw new ArgumentException("Required null terminator missing.", nameof(szNameBuf));
			}
			fixed (char* pszNameBuf = &szNameBuf.GetPinnableReference())
			{
				PWSTR pszNameBuf_local = pszNameBuf;
				// ppTInfo and rgMemId each hold a single result, so pcFound, the capacity going in
				// and the number of matches coming out, must not exceed 1 on entry.
				FindName(pszNameBuf_local, lHashVal, out ppTInfo, out rgMemId, ref pcFound);
				szNameBuf = szNameBuf.Slice(0, pszNameBuf_local.Length);
			}
		}

		[OverloadResolutionPriority(1)]
		public void ReleaseTLibAttr(in TLIBATTR pTLibAttr)
		{
			// Pass the TLIBATTR that the pointer from GetLibAttr refers to, not a copy, since its
			// address is what is released.
			fixed (TLIBATTR* ppTLibAttr = &pTLibAttr)
			ReleaseTLibAttr(ppTLibAttr);
		}
	}

	public unsafe partial struct ITypeLib_unmanaged : IComIID
	{
		/// <summary>The IID of the COM interface.</summary>
		public static readonly Guid IID_Guid = new Guid(0x00020402, 0x0000, 0x0000, 0xC0, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x46);

		public HRESULT QueryInterface<T>(out T* ppv) where T : unmanaged
		{
			Guid guid = typeof(T).GUID;
			void* pv;
			HRESULT hr = QueryInterface(&guid, &pv);
			if (hr.Succeeded)
			{
				ppv = (T*)pv;
			}
			else
			{
				ppv = null;
			}
			return hr;
		}
	}

	[global::System.Runtime.InteropServices.Guid("00000000-0000-0000-C000-000000000046")]
	[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.264+4d6898735f.RR")]
	public unsafe partial struct IUnknown
	{
		private void** lpVtbl;

		/// <summary>
		/// Mirrors the first three slots of a COM vtable, in the order QueryInterface, AddRef,
		/// Release; field order is slot order and must match the native table.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct Vtbl
		{
			/// <summary>
			/// Stdcall function pointers whose first argument is the object itself.
			/// </summary>
			internal delegate* unmanaged[Stdcall]<IUnknown*, Guid*, void**, HRESULT> QueryInterface_1;
			internal delegate* unmanaged[Stdcall]<IUnknown*, uint> AddRef_2;
			internal delegate* unmanaged[Stdcall]<IUnknown*, uint> Release_3;
		}

		[OverloadResolutionPriority(1)]
		public HRESULT QueryInterface(in Guid riid, out void* ppvObject)
		{
			fixed (void** pppvObject = &ppvObject)
			fixed (Guid* priid = &riid)
			return QueryInterface(priid, pppvObject);
		}
	}

	public unsafe partial struct IUnknown : IComIID
	{
		/// <summary>The IID of the COM interface.</summary>
		public static readonly Guid IID_Guid = new Guid(0x00000000, 0x0000, 0x0000, 0xC0, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x46);

		public HRESULT QueryInterface<T>(out T* ppv) where T : unmanaged
		{
			Guid guid = typeof(T).GUID;
			void* pv;
			HRESULT hr = QueryInterface(&guid, &pv);
			if (hr.Succeeded)
			{
				ppv = (T*)pv;
			}
			else
			{
				ppv = null;
			}
			return hr;
		}
	}

	[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.264+4d6898735f.RR")]
	public unsafe struct SAFEARRAY
	{
		public ushort cDims;
		public ADVANCED_FEATURE_FLAGS fFeatures;
		public uint cbElements;
		public uint cLocks;
		public void* pvData;
		public VariableLengthInlineArray<SAFEARRAYBOUND> rgsabound;

		/// <summary>
		/// The formula counts the first SAFEARRAYBOUND inside sizeof(SAFEARRAY) and adds the rest:
		/// count 3 gives sizeof(SAFEARRAY) + 2 * sizeof(SAFEARRAYBOUND), while a count of 0 or 1
		/// gives the base size.
		/// </summary>
		public static int SizeOf(int count)
		{
			int size = sizeof(SAFEARRAY);
			if (count > 1)
			{
				// checked makes a huge count throw OverflowException instead of wrapping to a
				// wrong size.
				size += checked((count - 1) * sizeof(SAFEARRAYBOUND));
			}
			else if (count < 0)
			{
				// A negative count cannot be a number of bounds and throws.
				throw new ArgumentOutOfRangeException();
			}
			return size;
		}
	}
}
namespace Windows.Win32.System.Com.StructuredStorage
{
	[global::System.Runtime.InteropServices.Guid("0000000D-0000-0000-C000-000000000046")]
	[SupportedOSPlatform("windows5.0")]
	[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.264+4d6898735f.RR")]
	public unsafe partial struct IEnumSTATSTG_unmanaged
	{
		private void** lpVtbl;

		[OverloadResolutionPriority(1)]
		public HRESULT QueryInterface(in Guid riid, out void* ppvObject)
		{
			fixed (void** pppvObject = &ppvObject)
			fixed (Guid* priid = &riid)
			return QueryInterface(priid, pppvObject);
		}

		/// <summary>
		/// Asks for as many entries as the span holds; pceltFetched reports how many were filled,
		/// which can be fewer when the enumeration ends.
		/// </summary>
		public void Next(Span<STATSTG> rgelt, out uint pceltFetched)
		{
			fixed (uint* ppceltFetched = &pceltFetched)
			fixed (STATSTG* prgelt = &rgelt.GetPinnableReference())
			Next((uint)rgelt.Length, prgelt, ppceltFetched);
		}

		public void Next(Span<STATSTG> rgelt)
		{
			// No fetched count comes back here, so the caller cannot tell how many entries were
			// filled.
			fixed (STATSTG* prgelt = &rgelt.GetPinnableReference())
			Next((uint)rgelt.Length, prgelt, null);
		}
	}

	public unsafe partial struct IEnumSTATSTG_unmanaged : IComIID
	{
		/// <summary>The IID of the COM interface.</summary>
		public static readonly Guid IID_Guid = new Guid(0x0000000D, 0x0000, 0x0000, 0xC0, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x46);

		public HRESULT QueryInterface<T>(out T* ppv) where T : unmanaged
		{
			Guid guid = typeof(T).GUID;
			void* pv;
			HRESULT hr = QueryInterface(&guid, &pv);
			if (hr.Succeeded)
			{
				ppv = (T*)pv;
			}
			else
			{
				ppv = null;
			}
			return hr;
		}
	}

	[global::System.Runtime.InteropServices.Guid("0000000B-0000-0000-C000-000000000046")]
	[SupportedOSPlatform("windows5.0")]
	[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.264+4d6898735f.RR")]
	public unsafe partial struct IStorage_unmanaged
	{
		private void** lpVtbl;

		[OverloadResolutionPriority(1)]
		public HRESULT QueryInterface(in Guid riid, out void* ppvObject)
		{
			fixed (void** pppvObject = &ppvObject)
			fixed (Guid* priid = &riid)
			return QueryInterface(priid, pppvObject);
		}

		[OverloadResolutionPriority(1)]
		public void CreateStream(string pwcsName, STGM grfMode, uint reserved1, uint reserved2, out IStream_unmanaged* ppstm)
		{
			// fixed on a string pins its characters, which .NET keeps null-terminated, giving the
			// callee a wide C string; a null string pins to a null pointer.
			fixed (char* ppwcsName = pwcsName)
			CreateStream(ppwcsName, grfMode, reserved1, reserved2, out ppstm);
		}

		public void OpenStream(string pwcsName, STGM grfMode, uint reserved2, out IStream_unmanaged* ppstm)
		{
			// The reserved pointer argument between name and mode goes as null.
			fixed (char* ppwcsName = pwcsName)
			OpenStream(ppwcsName, null, grfMode, reserved2, out ppstm);
		}

		[OverloadResolutionPriority(1)]
		public void CreateStorage(string pwcsName, STGM grfMode, uint reserved1, uint reserved2, out IStorage_unmanaged* ppstg)
		{
			fixed (char* ppwcsName = pwcsName)
			CreateStorage(ppwcsName, grfMode, reserved1, reserved2, out ppstg);
		}

		[OverloadResolutionPriority(1)]
		public void OpenStorage(string pwcsName, IStorage_unmanaged* pstgPriority, STGM grfMode, in ushort* snbExclude, uint reserved, out IStorage_unmanaged* ppstg)
		{
			// snbExclude is itself a pointer; pinning the in argument hands the callee its
			// address.
			fixed (ushort** psnbExclude = &snbExclude)
			fixed (char* ppwcsName = pwcsName)
			OpenStorage(ppwcsName, pstgPriority, grfMode, psnbExclude, reserved, out ppstg);
		}

		public void CopyTo([Optional] ReadOnlySpan<Guid> rgiidExclude, in ushort* snbExclude, IStorage_unmanaged* pstgDest)
		{
			// An empty rgiidExclude pins to a null pointer with a count of 0.
			fixed (ushort** psnbExclude = &snbExclude)
			fixed (Guid* prgiidExclude = &rgiidExclude.GetPinnableReference())
			CopyTo((uint)rgiidExclude.Length, prgiidExclude, psnbExclude, pstgDest);
		}

		[OverloadResolutionPriority(1)]
		public void MoveElementTo(string pwcsName, IStorage_unmanaged* pstgDest, string pwcsNewName, uint grfFlags)
		{
			fixed (char* ppwcsNewName = pwcsNewName)
			fixed (char* ppwcsName = pwcsName)
			MoveElementTo(ppwcsName, pstgDest, ppwcsNewName, grfFlags);
		}

		public void EnumElements(out IEnumSTATSTG_unmanaged* ppenum)
		{
			// Zeros and null fill the reserved arguments; the enumerator comes back in ppenum.
			EnumElements(0, null, 0, out ppenum);
		}

		[OverloadResolutionPriority(1)]
		public void DestroyElement(string pwcsName)
		{
			fixed (char* ppwcsName = pwcsName)
			DestroyElement(ppwcsName);
		}

		[OverloadResolutionPriority(1)]
		public void RenameElement(string pwcsOldName, string pwcsNewName)
		{
			fixed (char* ppwcsNewName = pwcsNewName)
			fixed (char* ppwcsOldName = pwcsOldName)
			RenameElement(ppwcsOldName, ppwcsNewName);
		}

		[OverloadResolutionPriority(1)]
		public void SetElementTimes(string pwcsName, in global::System.Runtime.InteropServices.ComTypes.FILETIME pctime, in global::System.Runtime.InteropServices.ComTypes.FILETIME patime, in global::System.Runtime.InteropServices.ComTypes.FILETIME pmtime)
		{
			// All three times are passed by address, so each in argument is pinned.
			fixed (global::System.Runtime.InteropServices.ComTypes.FILETIME* ppmtime = &pmtime)
			fixed (global::System.Runtime.InteropServices.ComTypes.FILETIME* ppatime = &patime)
			fixed (global::System.Runtime.InteropServices.ComTypes.FILETIME* ppctime = &pctime)
			fixed (char* ppwcsName = pwcsName)
			SetElementTimes(ppwcsName, ppctime, ppatime, ppmtime);
		}

		[OverloadResolutionPriority(1)]
		public void SetClass(in Guid clsid)
		{
			fixed (Guid* pclsid = &clsid)
			SetClass(pclsid);
		}

		[OverloadResolutionPriority(1)]
		public void Stat(out STATSTG pstatstg, uint grfStatFlag)
		{
			fixed (STATSTG* ppstatstg = &pstatstg)
			Stat(ppstatstg, grfStatFlag);
		}
	}

	public unsafe partial struct IStorage_unmanaged : IComIID
	{
		/// <summary>The IID of the COM interface.</summary>
		public static readonly Guid IID_Guid = new Guid(0x0000000B, 0x0000, 0x0000, 0xC0, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x46);

		public HRESULT QueryInterface<T>(out T* ppv) where T : unmanaged
		{
			Guid guid = typeof(T).GUID;
			void* pv;
			HRESULT hr = QueryInterface(&guid, &pv);
			if (hr.Succeeded)
			{
				ppv = (T*)pv;
			}
			else
			{
				ppv = null;
			}
			return hr;
		}
	}
}
