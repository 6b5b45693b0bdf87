// Stand-in for the output of the CsWin32 generator: the PInvoke class with the OS calls the project
// makes (user32, ole32), the shell link and the Japanese IME interfaces. The DllImport declarations
// are the real entry points; they work on Windows only.
using global::System;
using global::System.Runtime.InteropServices;
using Windows.Win32.Foundation;
using Windows.Win32.System.Com;

namespace Windows.Win32
{
    public static unsafe partial class PInvoke
    {
        [DllImport("USER32.dll", ExactSpelling = true, SetLastError = true)]
        public static extern HWND SetFocus(HWND hWnd);

        [DllImport("USER32.dll", ExactSpelling = true, SetLastError = true)]
        public static extern BOOL GetCursorPos(out global::System.Drawing.Point lpPoint);

        [DllImport("USER32.dll", ExactSpelling = true, SetLastError = true)]
        public static extern BOOL SetCursorPos(int X, int Y);

        [DllImport("USER32.dll", ExactSpelling = true)]
        public static extern int ShowCursor(BOOL bShow);

        [DllImport("USER32.dll", ExactSpelling = true, SetLastError = true)]
        public static extern HWND GetTopWindow(HWND hWnd);

        [DllImport("USER32.dll", ExactSpelling = true, SetLastError = true)]
        public static extern HWND GetWindow(HWND hWnd, global::Windows.Win32.UI.WindowsAndMessaging.GET_WINDOW_CMD uCmd);

        [DllImport("OLE32.dll", ExactSpelling = true)]
        private static extern HRESULT CLSIDFromString(char* lpsz, Guid* pclsid);

        public static HRESULT CLSIDFromString(string lpsz, out Guid pclsid)
        {
            fixed (char* p = lpsz)
            fixed (Guid* g = &pclsid)
            {
                return CLSIDFromString(p, g);
            }
        }

        [DllImport("OLE32.dll", ExactSpelling = true)]
        private static extern HRESULT CoCreateInstance(Guid* rclsid, [MarshalAs(UnmanagedType.IUnknown)] object? pUnkOuter, CLSCTX dwClsContext, Guid* riid, [MarshalAs(UnmanagedType.IUnknown)] out object ppv);

        public static HRESULT CoCreateInstance(in Guid rclsid, object? pUnkOuter, CLSCTX dwClsContext, in Guid riid, out object ppv)
        {
            fixed (Guid* c = &rclsid)
            fixed (Guid* i = &riid)
            {
                return CoCreateInstance(c, pUnkOuter, dwClsContext, i, out ppv);
            }
        }

        /// <summary>Creates the object and asks it for T's interface (T carries the interface's Guid).</summary>
        public static HRESULT CoCreateInstance<T>(in Guid rclsid, object? pUnkOuter, CLSCTX dwClsContext, out T ppv) where T : class
        {
            var hr = CoCreateInstance(rclsid, pUnkOuter, dwClsContext, typeof(T).GUID, out object o);
            ppv = hr.Succeeded ? (T)o : null!;
            return hr;
        }

        [DllImport("OLE32.dll", ExactSpelling = true)]
        private static extern HRESULT CoInitialize(void* pvReserved);

        public static HRESULT CoInitialize() => CoInitialize(null);

        [DllImport("OLE32.dll", ExactSpelling = true)]
        public static extern void CoUninitialize();

        [DllImport("OLE32.dll", ExactSpelling = true)]
        public static extern void CoTaskMemFree(void* pv);

        /// <summary>The registry key of the SAPI voice tokens (sapi.h SPCAT_VOICES).</summary>
        public const string SPCAT_VOICES = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Speech\\Voices";

        /// <summary>The stream format that a WAVEFORMATEX describes (sapi.h SPDFID_WaveFormatEx).</summary>
        public static readonly Guid SPDFID_WaveFormatEx = new(0xC31ADBAE, 0x527F, 0x4FF5, 0xA2, 0x30, 0xF6, 0x2B, 0xB6, 0x1F, 0xF7, 0x0C);
    }
}

namespace Windows.Win32.UI.Shell
{
    [ComImport, Guid("000214F9-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public unsafe interface IShellLinkW
    {
        /// <summary>
        /// The pfd parameter is a bare void* here, while the Windows declaration takes a pointer to
        /// WIN32_FIND_DATAW.
        /// </summary>
        void GetPath(char* pszFile, int cch, void* pfd, uint fFlags);
        void GetIDList(out nint ppidl);
        void SetIDList(nint pidl);
        void GetDescription(char* pszName, int cch);
        void SetDescription([MarshalAs(UnmanagedType.LPWStr)] string pszName);
        void GetWorkingDirectory(char* pszDir, int cch);
        void SetWorkingDirectory([MarshalAs(UnmanagedType.LPWStr)] string pszDir);
        void GetArguments(char* pszArgs, int cch);
        void SetArguments([MarshalAs(UnmanagedType.LPWStr)] string pszArgs);
        void GetHotkey(out ushort pwHotkey);
        void SetHotkey(ushort wHotkey);
        void GetShowCmd(out int piShowCmd);
        void SetShowCmd(int iShowCmd);
        void GetIconLocation(char* pszIconPath, int cch, out int piIcon);
        void SetIconLocation([MarshalAs(UnmanagedType.LPWStr)] string pszIconPath, int iIcon);
        void SetRelativePath([MarshalAs(UnmanagedType.LPWStr)] string pszPathRel, uint dwReserved);
        void Resolve(HWND hwnd, uint fFlags);
        void SetPath([MarshalAs(UnmanagedType.LPWStr)] string pszFile);
    }
}

namespace Windows.Win32.UI.Input.Ime
{
    public unsafe struct WDD
    {
        public ushort wDispPos;
        public ushort wReadPos;
        public ushort cchDisp;
        public ushort cchRead;
        public uint WDD_nReserve1;
        public ushort nPos;
        public ushort _bitfield;
        public void* pReserved;
    }

    public unsafe struct MORRSLT
    {
        public uint dwSize;
        public PWSTR pwchOutput;
        public ushort cchOutput;
        public PWSTR pwchRead;
        public ushort cchRead;
        public ushort* pchInputPos;
        public ushort* pchOutputIdxWDD;
        public ushort* pchReadIdxWDD;
        public ushort* paMonoRubyPos;
        public WDD* pWDD;
        public int cWDD;
        public void* pPrivate;
        public char BLKBuff;
    }

    [ComImport, Guid("019F7152-E6DB-11D0-83C3-00C04FDDB82E"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public unsafe interface IFELanguage
    {
        void Open();
        void Close();
        void GetJMorphResult(uint dwRequest, uint dwCMode, int cwchInput, PCWSTR pwchInput, uint* pfCInfo, MORRSLT** ppResult);
        void GetConversionModeCaps(out uint pdwCaps);
        void GetPhonetic([MarshalAs(UnmanagedType.BStr)] string @string, int start, int length, [MarshalAs(UnmanagedType.BStr)] out string phonetic);
        void GetConversion([MarshalAs(UnmanagedType.BStr)] string @string, int start, int length, [MarshalAs(UnmanagedType.BStr)] out string result);
    }
}

namespace Windows.Win32.UI.WindowsAndMessaging
{
    public enum GET_WINDOW_CMD : uint { GW_HWNDFIRST = 0, GW_HWNDLAST = 1, GW_HWNDNEXT = 2, GW_HWNDPREV = 3, GW_OWNER = 4, GW_CHILD = 5, GW_ENABLEDPOPUP = 6 }
}
