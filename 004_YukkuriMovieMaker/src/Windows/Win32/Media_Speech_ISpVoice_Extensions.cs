/*
 * Extension methods on the speech voice COM interface that let callers pass managed references and
 * strings where the interface methods take raw pointers. Each wrapper pins its ref, out or string
 * arguments with fixed and casts the pinned addresses to the pointer types the interface expects.
 * It passes every other argument through unchanged, and the pinned memory stays put only while the
 * fixed block runs. Of the two handle wrappers, the notify event handle is wrapped with ownsHandle
 * false, so disposing the SafeFileHandle leaves the handle open. The speak-complete event handle
 * is wrapped with ownsHandle true, so disposing it closes the handle.
 */
namespace Windows.Win32;

/// <summary>
/// <see langword="unsafe"/>/pointer/array <see cref="ISpVoice"/>extension methods.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.106+a37a0b4b70")]
public static class Media_Speech_ISpVoice_Extensions
{
	/// <inheritdoc cref="ISpVoice.GetNotifyEventHandle()"/>
	public static global::Microsoft.Win32.SafeHandles.SafeFileHandle GetNotifyEventHandle_SafeHandle(this global::Windows.Win32.Media.Speech.ISpVoice @this) => new(((global::Windows.Win32.Foundation.HANDLE)@this.GetNotifyEventHandle()), false);

	/// <inheritdoc cref="ISpNotifySource.GetEvents(uint, SPEVENT*, uint*)"/>
	public static unsafe void GetEvents(this global::Windows.Win32.Media.Speech.ISpVoice @this, uint ulCount, ref global::Windows.Win32.Media.Speech.SPEVENT pEventArray, ref uint pulFetched)
	{
		// The pinned address of pEventArray is passed as the start of the event buffer, so the
		// caller's ref should be the first element of storage sized for ulCount entries.
		fixed (global::Windows.Win32.Media.Speech.SPEVENT* pEventArray_local = &pEventArray)
		{
			// pulFetched is forwarded by reference as is, because the interface overload called
			// here already takes it as ref.
			@this.GetEvents(ulCount, (global::Windows.Win32.Media.Speech.SPEVENT*)pEventArray_local, ref pulFetched);
		}
	}

	/// <inheritdoc cref="ISpNotifySource.GetInfo(SPEVENTSOURCEINFO*)"/>
	public static unsafe void GetInfo(this global::Windows.Win32.Media.Speech.ISpVoice @this, ref global::Windows.Win32.Media.Speech.SPEVENTSOURCEINFO pInfo)
	{
		// Pinning pInfo lets the native method fill the caller's struct in place.
		fixed (global::Windows.Win32.Media.Speech.SPEVENTSOURCEINFO* pInfo_local = &pInfo)
		{
			@this.GetInfo((global::Windows.Win32.Media.Speech.SPEVENTSOURCEINFO*)pInfo_local);
		}
	}

	/// <inheritdoc cref="ISpVoice.Speak(global::Windows.Win32.Foundation.PCWSTR, uint, uint*)"/>
	public static unsafe void Speak(this global::Windows.Win32.Media.Speech.ISpVoice @this, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPWStr)] string pwcs, uint dwFlags, uint* pulStreamNumber)
	{
		// Pinning a string yields a pointer to its first character, and .NET strings carry a
		// terminating null, so the text reaches native code as a null-terminated wide string
		// without a copy.
		fixed (char* pwcs_local = pwcs)
		{
			// The text pointer is valid only until the fixed block ends, so native code must not
			// keep it after Speak returns; pulStreamNumber is already a pointer and passes through
			// untouched.
			@this.Speak((global::Windows.Win32.Foundation.PCWSTR)pwcs_local, dwFlags, pulStreamNumber);
		}
	}

	/// <inheritdoc cref="ISpVoice.GetStatus(SPVOICESTATUS*, PWSTR*)"/>
	public static unsafe void GetStatus(this global::Windows.Win32.Media.Speech.ISpVoice @this, ref global::Windows.Win32.Media.Speech.SPVOICESTATUS pStatus, out global::Windows.Win32.Foundation.PWSTR ppszLastBookmark)
	{
		// The out bookmark slot and the status struct are pinned in nested fixed statements so the
		// native call can write both, and it is that call which assigns ppszLastBookmark.
		fixed (global::Windows.Win32.Foundation.PWSTR* ppszLastBookmark_local = &ppszLastBookmark)
		fixed (global::Windows.Win32.Media.Speech.SPVOICESTATUS* pStatus_local = &pStatus)
		{
			@this.GetStatus((global::Windows.Win32.Media.Speech.SPVOICESTATUS*)pStatus_local, (global::Windows.Win32.Foundation.PWSTR*)ppszLastBookmark_local);
		}
	}

	/// <inheritdoc cref="ISpVoice.Skip(global::Windows.Win32.Foundation.PCWSTR, int, uint*)"/>
	public static unsafe void Skip(this global::Windows.Win32.Media.Speech.ISpVoice @this, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPWStr)] string pItemType, int lNumItems, ref uint pulNumSkipped)
	{
		// lNumItems is signed and forwarded unchanged, and pulNumSkipped goes by reference to the
		// matching overload.
		fixed (char* pItemType_local = pItemType)
		{
			@this.Skip((global::Windows.Win32.Foundation.PCWSTR)pItemType_local, lNumItems, ref pulNumSkipped);
		}
	}

	/// <inheritdoc cref="ISpVoice.GetPriority(SPVPRIORITY*)"/>
	public static unsafe void GetPriority(this global::Windows.Win32.Media.Speech.ISpVoice @this, ref global::Windows.Win32.Media.Speech.SPVPRIORITY pePriority)
	{
		// Pinning the enum variable lets the native method write the priority straight into it.
		fixed (global::Windows.Win32.Media.Speech.SPVPRIORITY* pePriority_local = &pePriority)
		{
			@this.GetPriority((global::Windows.Win32.Media.Speech.SPVPRIORITY*)pePriority_local);
		}
	}

	/// <inheritdoc cref="ISpVoice.GetAlertBoundary(SPEVENTENUM*)"/>
	public static unsafe void GetAlertBoundary(this global::Windows.Win32.Media.Speech.ISpVoice @this, ref global::Windows.Win32.Media.Speech.SPEVENTENUM peBoundary)
	{
		// The boundary value is written back through the pinned address into the caller's
		// variable.
		fixed (global::Windows.Win32.Media.Speech.SPEVENTENUM* peBoundary_local = &peBoundary)
		{
			@this.GetAlertBoundary((global::Windows.Win32.Media.Speech.SPEVENTENUM*)peBoundary_local);
		}
	}

	/// <inheritdoc cref="ISpVoice.SpeakCompleteEvent()"/>
	public static global::Microsoft.Win32.SafeHandles.SafeFileHandle SpeakCompleteEvent_SafeHandle(this global::Windows.Win32.Media.Speech.ISpVoice @this) => new(((global::Windows.Win32.Foundation.HANDLE)@this.SpeakCompleteEvent()), true);

	/// <inheritdoc cref="ISpVoice.IsUISupported(global::Windows.Win32.Foundation.PCWSTR, void*, uint, BOOL*)"/>
	public static unsafe void IsUISupported(this global::Windows.Win32.Media.Speech.ISpVoice @this, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPWStr)] string pszTypeOfUI, void* pvExtraData, uint cbExtraData, ref global::Windows.Win32.Foundation.BOOL pfSupported)
	{
		// pfSupported is pinned so the native call can set it, while pvExtraData and cbExtraData
		// are already raw and pass through as given.
		fixed (global::Windows.Win32.Foundation.BOOL* pfSupported_local = &pfSupported)
		fixed (char* pszTypeOfUI_local = pszTypeOfUI)
		{
			@this.IsUISupported((global::Windows.Win32.Foundation.PCWSTR)pszTypeOfUI_local, pvExtraData, cbExtraData, (global::Windows.Win32.Foundation.BOOL*)pfSupported_local);
		}
	}

	/// <inheritdoc cref="ISpVoice.DisplayUI(HWND, global::Windows.Win32.Foundation.PCWSTR, global::Windows.Win32.Foundation.PCWSTR, void*, uint)"/>
	public static unsafe void DisplayUI(this global::Windows.Win32.Media.Speech.ISpVoice @this, global::Windows.Win32.Foundation.HWND hwndParent, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPWStr)] string? pszTitle, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPWStr)] string pszTypeOfUI, void* pvExtraData, uint cbExtraData)
	{
		// pszTitle may be null; fixed on a null string gives a null pointer, so the title reaches
		// DisplayUI as a null PCWSTR.
		fixed (char* pszTypeOfUI_local = pszTypeOfUI)
		fixed (char* pszTitle_local = pszTitle)
		{
			@this.DisplayUI(hwndParent, (global::Windows.Win32.Foundation.PCWSTR)pszTitle_local, (global::Windows.Win32.Foundation.PCWSTR)pszTypeOfUI_local, pvExtraData, cbExtraData);
		}
	}
}
