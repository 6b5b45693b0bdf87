/*
 * Wraps the ISpObjectToken methods as extension methods that accept managed strings, Guids passed
 * with in, and ref/out variables instead of raw pointers. Each wrapper pins every pointer argument
 * with fixed, calls the interface method of the same name, and releases the pins when that call
 * returns. Null strings become null pointers, and PWSTR results are written by the callee into the
 * caller's out variable and left as raw pointers.
 */
using Windows.Win32.Foundation;
using Windows.Win32.Media.Speech;
#nullable enable

namespace Windows.Win32;

/// <summary>
///  Provides metadata about how the <see cref = "Windows.Win32.Media.Speech.ISpObjectToken" /> interface
///  methods are  supposed to be called, via extension methods.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.106+a37a0b4b70")]
public static class Media_Speech_ISpObjectToken_Extensions
{
    /// <summary>
    /// cbData is passed through unchecked, so pData must be the first of at least cbData readable
    /// bytes.
    /// </summary>
    public unsafe static void SetData(this ISpObjectToken @this, string pszValueName, uint cbData, in byte pData)
    {
        fixed (char* pszValueName1 = pszValueName)
            @this.SetData(pszValueName1, cbData, in pData);
    }

    public unsafe static void GetData(this ISpObjectToken @this, string pszValueName, ref uint pcbData, ref byte pData)
    {
        fixed (char* pszValueName1 = pszValueName)
            @this.GetData(pszValueName1, ref pcbData, ref pData);
    }

    public unsafe static void SetStringValue(this ISpObjectToken @this, string pszValueName, string? pszValue)
    {
        fixed (char* pszValue1 = pszValue)
        fixed (char* pszValueName1 = pszValueName)
            @this.SetStringValue(pszValueName1, pszValue1);
    }

    /// <summary>
    /// The callee writes the PWSTR into the pinned out variable; the wrapper never copies or frees
    /// it.
    /// </summary>
    public unsafe static void GetStringValue(this ISpObjectToken @this, string pszValueName, out PWSTR ppszValue)
    {
        fixed (PWSTR* ppszValue1 = &ppszValue)
        fixed (char* pszValueName1 = pszValueName)
            @this.GetStringValue(pszValueName1, ppszValue1);
    }

    public unsafe static void SetDWORD(this ISpObjectToken @this, string pszValueName, uint dwValue)
    {
        fixed (char* pszValueName1 = pszValueName)
            @this.SetDWORD(pszValueName1, dwValue);
    }

    public unsafe static void GetDWORD(this ISpObjectToken @this, string pszValueName, ref uint pdwValue)
    {
        fixed (char* pszValueName1 = pszValueName)
            @this.GetDWORD(pszValueName1, ref pdwValue);
    }

    public unsafe static void OpenKey(this ISpObjectToken @this, string pszSubKeyName, out ISpDataKey ppSubKey)
    {
        fixed (char* pszSubKeyName1 = pszSubKeyName)
            @this.OpenKey(pszSubKeyName1, out ppSubKey);
    }

    public unsafe static void CreateKey(this ISpObjectToken @this, string pszSubKey, out ISpDataKey ppSubKey)
    {
        fixed (char* pszSubKey1 = pszSubKey)
            @this.CreateKey(pszSubKey1, out ppSubKey);
    }

    public unsafe static void DeleteKey(this ISpObjectToken @this, string pszSubKey)
    {
        fixed (char* pszSubKey1 = pszSubKey)
            @this.DeleteKey(pszSubKey1);
    }

    public unsafe static void DeleteValue(this ISpObjectToken @this, string pszValueName)
    {
        fixed (char* pszValueName1 = pszValueName)
            @this.DeleteValue(pszValueName1);
    }

    public unsafe static void EnumKeys(this ISpObjectToken @this, uint Index, out PWSTR ppszSubKeyName)
    {
        fixed (PWSTR* ppszSubKeyName1 = &ppszSubKeyName)
            @this.EnumKeys(Index, ppszSubKeyName1);
    }

    public unsafe static void EnumValues(this ISpObjectToken @this, uint Index, out PWSTR ppszValueName)
    {
        fixed (PWSTR* ppszValueName1 = &ppszValueName)
            @this.EnumValues(Index, ppszValueName1);
    }

    /// <summary>
    /// Both ids are pinned on their own and either may be null; fCreateIfNotExist is a Win32 BOOL
    /// passed through untouched.
    /// </summary>
    public unsafe static void SetId(this ISpObjectToken @this, string? pszCategoryId, string? pszTokenId, BOOL fCreateIfNotExist)
    {
        fixed (char* pszTokenId1 = pszTokenId)
        fixed (char* pszCategoryId1 = pszCategoryId)
            @this.SetId(pszCategoryId1, pszTokenId1, fCreateIfNotExist);
    }

    public unsafe static void GetId(this ISpObjectToken @this, out PWSTR ppszCoMemTokenId)
    {
        fixed (PWSTR* ppszCoMemTokenId1 = &ppszCoMemTokenId)
            @this.GetId(ppszCoMemTokenId1);
    }

    /// <summary>
    /// riid is an in parameter, so its address can be pinned without copying the Guid; pinning
    /// ppvObject lets the callee store the new interface pointer directly into the caller's void*
    /// variable, which is why the parameter is ref rather than out.
    /// </summary>
    public unsafe static void CreateInstance(this ISpObjectToken @this, object? pUnkOuter, uint dwClsContext, in global::System.Guid riid, ref void* ppvObject)
    {
        fixed (void** ppvObject1 = &ppvObject)
        fixed (global::System.Guid* riid1 = &riid)
            @this.CreateInstance(pUnkOuter, dwClsContext, riid1, ppvObject1);
    }

    /// <summary>
    /// Four pins are taken at once: the caller Guid, the value name, the optional file-name
    /// specifier (null becomes a null pointer) and the out path variable. nFolder is forwarded
    /// unchanged, and the path comes back as a raw PWSTR.
    /// </summary>
    public unsafe static void GetStorageFileName(this ISpObjectToken @this, in global::System.Guid clsidCaller, string pszValueName, string? pszFileNameSpecifier, uint nFolder, out PWSTR ppszFilePath)
    {
        fixed (PWSTR* ppszFilePath1 = &ppszFilePath)
        fixed (char* pszFileNameSpecifier1 = pszFileNameSpecifier)
        fixed (char* pszValueName1 = pszValueName)
        fixed (global::System.Guid* clsidCaller1 = &clsidCaller)
            @this.GetStorageFileName(clsidCaller1, pszValueName1, pszFileNameSpecifier1, nFolder, ppszFilePath1);
    }

    /// <summary>
    /// clsidCaller is pinned by address like the Guid in GetStorageFileName, and fDeleteFile is
    /// forwarded as a Win32 BOOL.
    /// </summary>
    public unsafe static void RemoveStorageFileName(this ISpObjectToken @this, in global::System.Guid clsidCaller, string pszKeyName, BOOL fDeleteFile)
    {
        fixed (char* pszKeyName1 = pszKeyName)
        fixed (global::System.Guid* clsidCaller1 = &clsidCaller)
            @this.RemoveStorageFileName(clsidCaller1, pszKeyName1, fDeleteFile);
    }

    /// <summary>
    /// pvExtraData is already a raw pointer and is not pinned here, so the caller must keep it
    /// valid and at least cbExtraData bytes long; pfSupported is pinned so the callee can write its
    /// answer into the caller's BOOL.
    /// </summary>
    public unsafe static void IsUISupported(this ISpObjectToken @this, string? pszTypeOfUI, void* pvExtraData, uint cbExtraData, object punkObject, ref BOOL pfSupported)
    {
        fixed (BOOL* pfSupported1 = &pfSupported)
        fixed (char* pszTypeOfUI1 = pszTypeOfUI)
            @this.IsUISupported(pszTypeOfUI1, pvExtraData, cbExtraData, punkObject, pfSupported1);
    }

    /// <summary>
    /// Only the two strings are pinned; hwndParent and the extra-data pointer go through as given,
    /// with the same buffer rule as IsUISupported.
    /// </summary>
    public unsafe static void DisplayUI(this ISpObjectToken @this, HWND hwndParent, string? pszTitle, string? pszTypeOfUI, void* pvExtraData, uint cbExtraData, object punkObject)
    {
        fixed (char* pszTitle1 = pszTitle)
        fixed (char* pszTypeOfUI1 = pszTypeOfUI)
            @this.DisplayUI(hwndParent, pszTitle1, pszTypeOfUI1, pvExtraData, cbExtraData, punkObject);
    }

    /// <summary>
    /// A null attribute string becomes a null pointer, and the result is written through the pinned
    /// pfMatches into the caller's BOOL.
    /// </summary>
    public unsafe static void MatchesAttributes(this ISpObjectToken @this, string? pszAttributes, ref BOOL pfMatches)
    {
        fixed (BOOL* pfMatches1 = &pfMatches)
        fixed (char* pszAttributes1 = pszAttributes)
            @this.MatchesAttributes(pszAttributes1, pfMatches1);
    }
}
