/*
 * Simulates a shell file drop by posting WM_DROPFILES to a window. DropFile allocates one block of
 * unmanaged memory holding a DROPFILES header. The header is followed by the UTF-16 file list, and
 * the block's pointer is the message's wParam.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace YukkuriMovieMaker.Commons
{
    internal static class WinAPIDropFilesProvider
    {
        const int WM_DROPFILES = 0x233;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct DropFiles
        {
            public uint pFiles;
            public int x;
            public int y;
            [MarshalAs(UnmanagedType.Bool)]
            public bool fNC;
            [MarshalAs(UnmanagedType.Bool)]
            public bool fWide;
        };

        [DllImport("User32.dll", EntryPoint = "PostMessage")]
        static extern IntPtr PostMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        public static void DropFile(nint hWnd, IEnumerable<string> files)
        {
            // Names are joined with NUL and the list ends with a double NUL. For example "a","b"
            // gives "a\0b\0\0", 10 bytes. An empty sequence makes Aggregate throw.
            var f = files.Aggregate((a, b) => a + '\0' + b) + "\0\0";
            var a = Encoding.Unicode.GetBytes(f);

            var s = Marshal.SizeOf<DropFiles>();
            // pFiles is the byte offset from the header's start to the list, here the header size.
            // fWide marks the names as UTF-16.
            var d = new DropFiles { pFiles = (uint)s, x = 0, y = 0, fNC = false, fWide = true };
            IntPtr ptr = Marshal.AllocHGlobal(s + a.Length);

            Marshal.StructureToPtr(d, ptr, true);
            Marshal.Copy(a, 0, new IntPtr(ptr.ToInt64() + d.pFiles), a.Length);
            PostMessage(hWnd, WM_DROPFILES, ptr, IntPtr.Zero);
        }
    }
}
