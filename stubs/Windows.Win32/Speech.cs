// Stand-in for the output of the CsWin32 generator: the SAPI declarations of Windows.Win32.Media.Speech
// and Windows.Win32.Media.Audio that 004's generated extension methods and 009's in-process SAPI client call
// (SAPIComVoices). The speech engines are Windows COM servers; these interfaces are only declarations.
using global::System;
using global::System.Runtime.InteropServices;
using Windows.Win32.Foundation;
using Windows.Win32.Media.Audio;
using Windows.Win32.System.Com;
using Windows.Win32.System.Com.StructuredStorage;

namespace Windows.Win32.Media.Audio
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct WAVEFORMATEX
    {
        public ushort wFormatTag;
        public ushort nChannels;
        public uint nSamplesPerSec;
        public uint nAvgBytesPerSec;
        public ushort nBlockAlign;
        public ushort wBitsPerSample;
        public ushort cbSize;
    }
}

namespace Windows.Win32.Media.Speech
{
    public enum SPVPRIORITY { SPVPRI_NORMAL = 0, SPVPRI_ALERT = 1, SPVPRI_OVER = 2 }

    /// <summary>
    /// Only the first ten event ids are listed here. sapi.h goes on with further text-to-speech ids
    /// and the recognition events, so an id read from an event can have no named member in this
    /// stub.
    /// </summary>
    public enum SPEVENTENUM
    {
        SPEI_UNDEFINED = 0, SPEI_START_INPUT_STREAM = 1, SPEI_END_INPUT_STREAM = 2, SPEI_VOICE_CHANGE = 3, SPEI_TTS_BOOKMARK = 4,
        SPEI_WORD_BOUNDARY = 5, SPEI_PHONEME = 6, SPEI_SENTENCE_BOUNDARY = 7, SPEI_VISEME = 8, SPEI_TTS_AUDIO_LEVEL = 9,
    }

    public struct SPEVENT
    {
        /// <summary>
        /// In sapi.h the first 32 bits hold two 16-bit bitfields: the event id, then the lParam
        /// type. Here the event id is _bitfield and the lParam type falls into ulStreamNum_low,
        /// while ulStreamNum is the separate 32-bit field that follows.
        /// </summary>
        public ushort _bitfield;
        public ushort ulStreamNum_low;
        public uint ulStreamNum;
        public ulong ullAudioStreamOffset;
        public WPARAM wParam;
        public LPARAM lParam;
    }

    /// <summary>
    /// In this stub WPARAM and LPARAM are declared in Windows.Win32.Media.Speech. The generated
    /// types live in Windows.Win32.Foundation.
    /// </summary>
    public struct WPARAM { public nuint Value; }
    public struct LPARAM { public nint Value; }

    public struct SPEVENTSOURCEINFO { public ulong ullEventInterest; public ulong ullQueuedInterest; public uint ulCount; }

    public struct SPVOICESTATUS
    {
        public uint ulCurrentStream, ulLastStreamQueued;
        public HRESULT hrLastResult;
        public uint dwRunningState, ulInputWordPos, ulInputWordLen, ulInputSentPos, ulInputSentLen;
        public int lBookmarkId;
        public ushort PhonemeId;
        public int VisemeId;
        public uint dwReserved1, dwReserved2;
    }

    [ComImport, Guid("5EFF4AEF-8487-11D2-961C-00C04F8EE628"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISpNotifySource
    {
        void SetNotifySink(object pNotifySink);
        void SetNotifyWindowMessage(HWND hWnd, uint Msg, WPARAM wParam, LPARAM lParam);
        unsafe void SetNotifyCallbackFunction(void* pfnCallback, WPARAM wParam, LPARAM lParam);
        unsafe void SetNotifyCallbackInterface(void* pSpCallback, WPARAM wParam, LPARAM lParam);
        void SetNotifyWin32Event();
        [PreserveSig] HRESULT WaitForNotifyEvent(uint dwMilliseconds);
        [PreserveSig] HANDLE GetNotifyEventHandle();
    }

    [ComImport, Guid("BE7A9CCE-5F9E-11D2-960F-00C04F8EE628"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public unsafe interface ISpEventSource : ISpNotifySource
    {
        new void SetNotifySink(object pNotifySink);
        new void SetNotifyWindowMessage(HWND hWnd, uint Msg, WPARAM wParam, LPARAM lParam);
        new void SetNotifyCallbackFunction(void* pfnCallback, WPARAM wParam, LPARAM lParam);
        new void SetNotifyCallbackInterface(void* pSpCallback, WPARAM wParam, LPARAM lParam);
        new void SetNotifyWin32Event();
        [PreserveSig] new HRESULT WaitForNotifyEvent(uint dwMilliseconds);
        [PreserveSig] new HANDLE GetNotifyEventHandle();
        void SetInterest(ulong ullEventInterest, ulong ullQueuedInterest);
        void GetEvents(uint ulCount, SPEVENT* pEventArray, ref uint pulFetched);
        void GetInfo(SPEVENTSOURCEINFO* pInfo);
    }

    [ComImport, Guid("14056581-E16C-11D2-BB90-00C04F8EE6C0"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public unsafe interface ISpDataKey
    {
        void SetData(char* pszValueName, uint cbData, in byte pData);
        void GetData(char* pszValueName, ref uint pcbData, ref byte pData);
        void SetStringValue(char* pszValueName, char* pszValue);
        void GetStringValue(char* pszValueName, PWSTR* ppszValue);
        void SetDWORD(char* pszValueName, uint dwValue);
        void GetDWORD(char* pszValueName, ref uint pdwValue);
        void OpenKey(char* pszSubKeyName, out ISpDataKey ppSubKey);
        void CreateKey(char* pszSubKey, out ISpDataKey ppSubKey);
        void DeleteKey(char* pszSubKey);
        void DeleteValue(char* pszValueName);
        void EnumKeys(uint Index, PWSTR* ppszSubKeyName);
        void EnumValues(uint Index, PWSTR* ppszValueName);
    }

    [ComImport, Guid("2D3D3845-39AF-4850-BBF9-40B49780011D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public unsafe interface ISpObjectTokenCategory : ISpDataKey
    {
        new void SetData(char* pszValueName, uint cbData, in byte pData);
        new void GetData(char* pszValueName, ref uint pcbData, ref byte pData);
        new void SetStringValue(char* pszValueName, char* pszValue);
        new void GetStringValue(char* pszValueName, PWSTR* ppszValue);
        new void SetDWORD(char* pszValueName, uint dwValue);
        new void GetDWORD(char* pszValueName, ref uint pdwValue);
        new void OpenKey(char* pszSubKeyName, out ISpDataKey ppSubKey);
        new void CreateKey(char* pszSubKey, out ISpDataKey ppSubKey);
        new void DeleteKey(char* pszSubKey);
        new void DeleteValue(char* pszValueName);
        new void EnumKeys(uint Index, PWSTR* ppszSubKeyName);
        new void EnumValues(uint Index, PWSTR* ppszValueName);
        void SetId(char* pszCategoryId, BOOL fCreateIfNotExist);
        void GetId(PWSTR* ppszCoMemCategoryId);
        /// <summary>
        /// spdkl is a plain uint here, while the SAPI declaration uses the SPDATAKEYLOCATION enum.
        /// </summary>
        void GetDataKey(uint spdkl, out ISpDataKey ppDataKey);
        void EnumTokens(char* pzsReqAttribs, char* pszOptAttribs, out IEnumSpObjectTokens ppEnum);
        void SetDefaultTokenId(char* pszTokenId);
        void GetDefaultTokenId(PWSTR* ppszCoMemTokenId);
    }

    [ComImport, Guid("14056589-E16C-11D2-BB90-00C04F8EE6C0"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public unsafe interface ISpObjectToken : ISpDataKey
    {
        new void SetData(char* pszValueName, uint cbData, in byte pData);
        new void GetData(char* pszValueName, ref uint pcbData, ref byte pData);
        new void SetStringValue(char* pszValueName, char* pszValue);
        new void GetStringValue(char* pszValueName, PWSTR* ppszValue);
        new void SetDWORD(char* pszValueName, uint dwValue);
        new void GetDWORD(char* pszValueName, ref uint pdwValue);
        new void OpenKey(char* pszSubKeyName, out ISpDataKey ppSubKey);
        new void CreateKey(char* pszSubKey, out ISpDataKey ppSubKey);
        new void DeleteKey(char* pszSubKey);
        new void DeleteValue(char* pszValueName);
        new void EnumKeys(uint Index, PWSTR* ppszSubKeyName);
        new void EnumValues(uint Index, PWSTR* ppszValueName);
        void SetId(char* pszCategoryId, char* pszTokenId, BOOL fCreateIfNotExist);
        void GetId(PWSTR* ppszCoMemTokenId);
        void GetCategory(out ISpObjectTokenCategory ppTokenCategory);
        void CreateInstance([MarshalAs(UnmanagedType.IUnknown)] object? pUnkOuter, uint dwClsContext, Guid* riid, void** ppvObject);
        void GetStorageFileName(Guid* clsidCaller, char* pszValueName, char* pszFileNameSpecifier, uint nFolder, PWSTR* ppszFilePath);
        void RemoveStorageFileName(Guid* clsidCaller, char* pszKeyName, BOOL fDeleteFile);
        void Remove(Guid* pclsidCaller);
        void IsUISupported(char* pszTypeOfUI, void* pvExtraData, uint cbExtraData, [MarshalAs(UnmanagedType.IUnknown)] object punkObject, BOOL* pfSupported);
        void DisplayUI(HWND hwndParent, char* pszTitle, char* pszTypeOfUI, void* pvExtraData, uint cbExtraData, [MarshalAs(UnmanagedType.IUnknown)] object punkObject);
        void MatchesAttributes(char* pszAttributes, BOOL* pfMatches);
    }

    [ComImport, Guid("06B64F9E-7FDA-11D2-B4F2-00C04F797396"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IEnumSpObjectTokens
    {
        void Next(uint celt, [MarshalAs(UnmanagedType.LPArray)] ISpObjectToken[] pelt, out uint pceltFetched);
        void Skip(uint celt);
        void Reset();
        void Clone(out IEnumSpObjectTokens ppEnum);
        void Item(uint Index, out ISpObjectToken ppToken);
        void GetCount(out uint pCount);
    }

    [ComImport, Guid("BED530BE-2606-4F4D-A1C0-54C5CDA5566F"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public unsafe interface ISpStreamFormat : IStream
    {
        [PreserveSig] new HRESULT Read(void* pv, uint cb, uint* pcbRead);
        [PreserveSig] new HRESULT Write(void* pv, uint cb, uint* pcbWritten);
        new void Seek(long dlibMove, global::System.IO.SeekOrigin dwOrigin, ulong* plibNewPosition);
        new void SetSize(ulong libNewSize);
        new void CopyTo(IStream pstm, ulong cb, ulong* pcbRead, ulong* pcbWritten);
        new void Commit(STGC grfCommitFlags);
        new void Revert();
        new void LockRegion(ulong libOffset, ulong cb, LOCKTYPE dwLockType);
        new void UnlockRegion(ulong libOffset, ulong cb, uint dwLockType);
        new void Stat(STATSTG* pstatstg, STATFLAG grfStatFlag);
        new void Clone(out IStream ppstm);
        void GetFormat(Guid* pguidFormatId, WAVEFORMATEX** ppCoMemWaveFormatEx);
    }

    public enum SPFILEMODE { SPFM_OPEN_READONLY = 0, SPFM_OPEN_READWRITE = 1, SPFM_CREATE = 2, SPFM_CREATE_ALWAYS = 3, SPFM_NUM_MODES = 4 }

    [ComImport, Guid("12E3CCA9-7518-44C5-A5E7-BA5A79CB929E"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public unsafe interface ISpStream : ISpStreamFormat
    {
        [PreserveSig] new HRESULT Read(void* pv, uint cb, uint* pcbRead);
        [PreserveSig] new HRESULT Write(void* pv, uint cb, uint* pcbWritten);
        new void Seek(long dlibMove, global::System.IO.SeekOrigin dwOrigin, ulong* plibNewPosition);
        new void SetSize(ulong libNewSize);
        new void CopyTo(IStream pstm, ulong cb, ulong* pcbRead, ulong* pcbWritten);
        new void Commit(STGC grfCommitFlags);
        new void Revert();
        new void LockRegion(ulong libOffset, ulong cb, LOCKTYPE dwLockType);
        new void UnlockRegion(ulong libOffset, ulong cb, uint dwLockType);
        new void Stat(STATSTG* pstatstg, STATFLAG grfStatFlag);
        new void Clone(out IStream ppstm);
        new void GetFormat(Guid* pguidFormatId, WAVEFORMATEX** ppCoMemWaveFormatEx);
        void SetBaseStream(IStream pStream, Guid* rguidFormat, WAVEFORMATEX* pWaveFormatEx);
        void GetBaseStream(out IStream ppStream);
        void BindToFile(PCWSTR pszFileName, SPFILEMODE eMode, Guid* pFormatId, WAVEFORMATEX* pWaveFormatEx, ulong ullEventInterest);
        void Close();
    }

    /// <summary>The SAPI voice (coclass CLSID_SpVoice).</summary>
    [ComImport, Guid("96749377-3391-11D2-9EE3-00C04F797396")]
    public partial class SpVoice { }

    /// <summary>The token category of a registry key (coclass CLSID_SpObjectTokenCategory).</summary>
    [ComImport, Guid("A910187F-0C7A-45AC-92CC-59EDAFB77B53")]
    public partial class SpObjectTokenCategory { }

    /// <summary>A stream over a wave file (coclass CLSID_SpStream).</summary>
    [ComImport, Guid("715D9C59-4442-11D2-9605-00C04F8EE628")]
    public partial class SpStream { }

    [ComImport, Guid("6C44DF74-72B9-4992-A1EC-EF996E0422D4"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public unsafe interface ISpVoice : ISpEventSource
    {
        new void SetNotifySink(object pNotifySink);
        new void SetNotifyWindowMessage(HWND hWnd, uint Msg, WPARAM wParam, LPARAM lParam);
        new void SetNotifyCallbackFunction(void* pfnCallback, WPARAM wParam, LPARAM lParam);
        new void SetNotifyCallbackInterface(void* pSpCallback, WPARAM wParam, LPARAM lParam);
        new void SetNotifyWin32Event();
        [PreserveSig] new HRESULT WaitForNotifyEvent(uint dwMilliseconds);
        [PreserveSig] new HANDLE GetNotifyEventHandle();
        new void SetInterest(ulong ullEventInterest, ulong ullQueuedInterest);
        new void GetEvents(uint ulCount, SPEVENT* pEventArray, ref uint pulFetched);
        new void GetInfo(SPEVENTSOURCEINFO* pInfo);
        void SetOutput([MarshalAs(UnmanagedType.IUnknown)] object? pUnkOutput, BOOL fAllowFormatChanges);
        void GetOutputObjectToken(out ISpObjectToken ppObjectToken);
        void GetOutputStream(out ISpStreamFormat ppStream);
        void Pause();
        void Resume();
        void SetVoice(ISpObjectToken pToken);
        void GetVoice(out ISpObjectToken ppToken);
        void Speak(PCWSTR pwcs, uint dwFlags, uint* pulStreamNumber);
        void SpeakStream(object pStream, uint dwFlags, uint* pulStreamNumber);
        void GetStatus(SPVOICESTATUS* pStatus, PWSTR* ppszLastBookmark);
        void Skip(PCWSTR pItemType, int lNumItems, ref uint pulNumSkipped);
        void SetPriority(SPVPRIORITY ePriority);
        void GetPriority(SPVPRIORITY* pePriority);
        void SetAlertBoundary(SPEVENTENUM eBoundary);
        void GetAlertBoundary(SPEVENTENUM* peBoundary);
        void SetRate(int RateAdjust);
        void GetRate(out int pRateAdjust);
        void SetVolume(ushort usVolume);
        void GetVolume(out ushort pusVolume);
        void WaitUntilDone(uint msTimeout);
        void SetSyncSpeakTimeout(uint msTimeout);
        void GetSyncSpeakTimeout(out uint pmsTimeout);
        [PreserveSig] HANDLE SpeakCompleteEvent();
        void IsUISupported(PCWSTR pszTypeOfUI, void* pvExtraData, uint cbExtraData, BOOL* pfSupported);
        void DisplayUI(HWND hwndParent, PCWSTR pszTitle, PCWSTR pszTypeOfUI, void* pvExtraData, uint cbExtraData);
    }
}
