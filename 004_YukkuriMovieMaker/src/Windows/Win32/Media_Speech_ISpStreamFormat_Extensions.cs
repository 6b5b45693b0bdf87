using Windows.Win32.Media.Audio;
using Windows.Win32.Media.Speech;
using Windows.Win32.System.Com;
#nullable enable

namespace Windows.Win32;

/// <summary>
///  Provides metadata about how the <see cref = "Windows.Win32.Media.Speech.ISpStreamFormat" /> interface
///  methods are  supposed to be called, via extension methods.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.106+a37a0b4b70")]
public static class Media_Speech_ISpStreamFormat_Extensions
{
    /// <summary>
    /// pstatstg is pinned so the callee fills the caller's struct in place, with no copy back.
    /// </summary>
    public unsafe static void Stat(this ISpStreamFormat @this, out STATSTG pstatstg, STATFLAG grfStatFlag)
    {
        fixed (STATSTG* pstatstg1 = &pstatstg)
            @this.Stat(pstatstg1, grfStatFlag);
    }

    /// <summary>
    /// The callee stores a WAVEFORMATEX pointer in ppCoMemWaveFormatEx. This wrapper never frees
    /// it, so the caller must release it.
    /// </summary>
    public unsafe static void GetFormat(this ISpStreamFormat @this, in global::System.Guid pguidFormatId, out WAVEFORMATEX* ppCoMemWaveFormatEx)
    {
        fixed (WAVEFORMATEX** ppCoMemWaveFormatEx1 = &ppCoMemWaveFormatEx)
        fixed (global::System.Guid* pguidFormatId1 = &pguidFormatId)
            @this.GetFormat(pguidFormatId1, ppCoMemWaveFormatEx1);
    }
}
