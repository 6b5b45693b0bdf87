/*
 * Declares COM interop interfaces for SAPI automation objects: a token collection that can be
 * indexed by Item and enumerated, a token whose attributes can be read or matched, and a file
 * stream that can be opened and closed. Each interface is IDispatch-based, so each call is
 * dispatched by its member's DispId.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SpeechLib;

[TypeIdentifier]
[DefaultMember("Item")]
[Guid("9285B776-2E7B-4BC0-B53E-580EB6FA967F")]
[ComImport]
[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
public interface ISpeechObjectTokens : IEnumerable
{
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(0)]
	[return: MarshalAs(UnmanagedType.Interface)]
	SpObjectToken Item([In] int Index);

	/// <summary>
	/// DispId -4 is the standard COM enumerator id, which lets foreach walk the collection.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(-4)]
	new IEnumerator GetEnumerator();
}
[TypeIdentifier]
[Guid("C74A3ADC-B727-4500-A84A-B526721C8B8C")]
[ComImport]
[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
public interface ISpeechObjectToken
{
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(6)]
	[return: MarshalAs(UnmanagedType.BStr)]
	string GetAttribute([In][MarshalAs(UnmanagedType.BStr)] string AttributeName);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(13)]
	bool MatchesAttributes([In][MarshalAs(UnmanagedType.BStr)] string Attributes);
}
[Guid("AF67F125-AB39-4E93-B4A2-CC2E66E182A7")]
[ComImport]
[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
[TypeIdentifier]
public interface ISpeechFileStream : ISpeechBaseStream
{
	/// <summary>
	/// If the arguments are omitted, FileMode defaults to opening for read and DoEvents defaults to
	/// false.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(100)]
	void Open([In][MarshalAs(UnmanagedType.BStr)] string FileName, [In] SpeechStreamFileMode FileMode = SpeechStreamFileMode.SSFMOpenForRead, [In] bool DoEvents = false);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(101)]
	void Close();
}
