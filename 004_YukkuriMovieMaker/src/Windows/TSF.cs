using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Microsoft.Win32;

namespace YukkuriMovieMaker.Windows
{
    /// <summary>
    /// Asks the Text Services Framework which keyboard input processor is active. Written from its
    /// one caller (TSF3MSIMEHelper); it only answers on Windows.
    /// </summary>
    [SupportedOSPlatform("windows6.2")]
    public static class TSF
    {
        /// <summary>
        /// The Japanese Microsoft IME's text service.
        /// </summary>
        static readonly Guid MSIMEClsid = new("03B5835F-F03C-411B-9CE2-AA23E1171E36");
        static readonly Guid CLSID_TF_InputProcessorProfiles = new("33C53A50-F456-4884-B049-85FD643ECFED");
        static readonly Guid GUID_TFCAT_TIP_KEYBOARD = new("34745C63-B2F0-4784-8B67-5E12C8701A31");

        /// <summary>
        /// The active keyboard input processor is the Microsoft IME (Japanese).
        /// </summary>
        public static bool IsMSIME()
        {
            try
            {
                var manager = (ITfInputProcessorProfileMgr)Activator.CreateInstance(Type.GetTypeFromCLSID(CLSID_TF_InputProcessorProfiles)!)!;
                try
                {
                    var category = GUID_TFCAT_TIP_KEYBOARD;
                    return manager.GetActiveProfile(ref category, out var profile) >= 0 && profile.clsid == MSIMEClsid;
                }
                finally
                {
                    Marshal.ReleaseComObject(manager);
                }
            }
            catch (COMException)
            {
                return false;
            }
        }

        /// <summary>
        /// The Microsoft IME in use is the newer one (built on TSF 3, Windows 10 2004 and later),
        /// i.e. the user has not chosen "use the previous version", which Windows records as a
        /// NoTsf3Override value of 1 under the IME's key.
        /// </summary>
        public static bool IsTSF3MSIME()
        {
            if (Environment.OSVersion.Version.Build < 19041)
            {
                return false;
            }
            using var key = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\input\tsf\tsf3override\{" + MSIMEClsid.ToString().ToUpperInvariant() + "}");
            return key is null || !key.GetValueNames()
                .Where(x => x.StartsWith("NoTsf3Override", StringComparison.OrdinalIgnoreCase))
                .Any(x => key.GetValue(x) is int value && value != 0);
        }

        [StructLayout(LayoutKind.Sequential)]
        struct TF_INPUTPROCESSORPROFILE
        {
            public uint dwProfileType;
            public ushort langid;
            public Guid clsid;
            public Guid guidProfile;
            public Guid catid;
            public IntPtr hklSubstitute;
            public uint dwCaps;
            public IntPtr hkl;
            public uint dwFlags;
        }

        /// <summary>
        /// msctf.h; only GetActiveProfile is called, the slots before it keep the vtable order.
        /// </summary>
        [ComImport, Guid("71C6E74C-0F28-11D8-A82A-00065B84435C"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        interface ITfInputProcessorProfileMgr
        {
            void ActivateProfile();
            void DeactivateProfile();
            void GetProfile();
            void EnumProfiles();
            void ReleaseInputProcessor();
            void RegisterProfile();
            void UnregisterProfile();
            [PreserveSig]
            int GetActiveProfile(ref Guid catid, out TF_INPUTPROCESSORPROFILE profile);
        }
    }
}
