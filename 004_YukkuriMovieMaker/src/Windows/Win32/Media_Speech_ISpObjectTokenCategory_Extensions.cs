/*
 * Wraps the ISpObjectTokenCategory methods as extension methods that take managed strings and
 * ref/out variables in place of raw pointers. Each wrapper pins its arguments with fixed, forwards
 * the pointers to the interface method of the same name, and drops the pins when the call returns,
 * so the callee may use those pointers only during the call. A null string is pinned as a null
 * pointer, and out PWSTR results come back as raw pointers that the wrapper never turns into
 * managed strings.
 */
using Windows.Win32.Foundation;
using Windows.Win32.Media.Speech;
#nullable enable

namespace Windows.Win32;

/// <summary>
///  Provides metadata about how the <see cref = "Windows.Win32.Media.Speech.ISpObjectTokenCategory" /> interface
///  methods are  supposed to be called, via extension methods.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.106+a37a0b4b70")]
public static class Media_Speech_ISpObjectTokenCategory_Extensions
{
    /// <summary>
    /// cbData is passed through unchecked, so pData must be the first of at least cbData readable
    /// bytes, such as element zero of an array of that length.
    /// </summary>
    public unsafe static void SetData(this ISpObjectTokenCategory @this, string pszValueName, uint cbData, in byte pData)
    {
        fixed (char* pszValueName1 = pszValueName)
            @this.SetData(pszValueName1, cbData, in pData);
    }

    /// <summary>
    /// Both the size and the buffer go by reference, so the callee can read the caller's byte count
    /// and write back into that variable and into the buffer that starts at pData.
    /// </summary>
    public unsafe static void GetData(this ISpObjectTokenCategory @this, string pszValueName, ref uint pcbData, ref byte pData)
    {
        fixed (char* pszValueName1 = pszValueName)
            @this.GetData(pszValueName1, ref pcbData, ref pData);
    }

    /// <summary>
    /// .NET keeps string contents null-terminated in memory, so a pinned non-null string is a valid
    /// wide C string; a null pszValue reaches the callee as a null pointer.
    /// </summary>
    public unsafe static void SetStringValue(this ISpObjectTokenCategory @this, string pszValueName, string? pszValue)
    {
        fixed (char* pszValue1 = pszValue)
        fixed (char* pszValueName1 = pszValueName)
            @this.SetStringValue(pszValueName1, pszValue1);
    }

    /// <summary>
    /// Pinning the out variable's address lets the callee store a PWSTR straight into it; the
    /// wrapper neither reads nor frees that string.
    /// </summary>
    public unsafe static void GetStringValue(this ISpObjectTokenCategory @this, string pszValueName, out PWSTR ppszValue)
    {
        fixed (PWSTR* ppszValue1 = &ppszValue)
        fixed (char* pszValueName1 = pszValueName)
            @this.GetStringValue(pszValueName1, ppszValue1);
    }

    public unsafe static void SetDWORD(this ISpObjectTokenCategory @this, string pszValueName, uint dwValue)
    {
        fixed (char* pszValueName1 = pszValueName)
            @this.SetDWORD(pszValueName1, dwValue);
    }

    public unsafe static void GetDWORD(this ISpObjectTokenCategory @this, string pszValueName, ref uint pdwValue)
    {
        fixed (char* pszValueName1 = pszValueName)
            @this.GetDWORD(pszValueName1, ref pdwValue);
    }

    public unsafe static void OpenKey(this ISpObjectTokenCategory @this, string pszSubKeyName, out ISpDataKey ppSubKey)
    {
        fixed (char* pszSubKeyName1 = pszSubKeyName)
            @this.OpenKey(pszSubKeyName1, out ppSubKey);
    }

    public unsafe static void CreateKey(this ISpObjectTokenCategory @this, string pszSubKey, out ISpDataKey ppSubKey)
    {
        fixed (char* pszSubKey1 = pszSubKey)
            @this.CreateKey(pszSubKey1, out ppSubKey);
    }

    public unsafe static void DeleteKey(this ISpObjectTokenCategory @this, string pszSubKey)
    {
        fixed (char* pszSubKey1 = pszSubKey)
            @this.DeleteKey(pszSubKey1);
    }

    public unsafe static void DeleteValue(this ISpObjectTokenCategory @this, string pszValueName)
    {
        fixed (char* pszValueName1 = pszValueName)
            @this.DeleteValue(pszValueName1);
    }

    /// <summary>
    /// Index is forwarded unchanged and picks which name is written to the out variable; the
    /// wrapper keeps no enumeration state between calls.
    /// </summary>
    public unsafe static void EnumKeys(this ISpObjectTokenCategory @this, uint Index, out PWSTR ppszSubKeyName)
    {
        fixed (PWSTR* ppszSubKeyName1 = &ppszSubKeyName)
            @this.EnumKeys(Index, ppszSubKeyName1);
    }

    public unsafe static void EnumValues(this ISpObjectTokenCategory @this, uint Index, out PWSTR ppszValueName)
    {
        fixed (PWSTR* ppszValueName1 = &ppszValueName)
            @this.EnumValues(Index, ppszValueName1);
    }

    public unsafe static void SetId(this ISpObjectTokenCategory @this, string? pszCategoryId, BOOL fCreateIfNotExist)
    {
        fixed (char* pszCategoryId1 = pszCategoryId)
            @this.SetId(pszCategoryId1, fCreateIfNotExist);
    }

    public unsafe static void GetId(this ISpObjectTokenCategory @this, out PWSTR ppszCoMemCategoryId)
    {
        fixed (PWSTR* ppszCoMemCategoryId1 = &ppszCoMemCategoryId)
            @this.GetId(ppszCoMemCategoryId1);
    }

    /// <summary>
    /// Either attribute string may be null and is then sent as a null pointer; the enumerator comes
    /// back as a managed reference, not a raw pointer.
    /// </summary>
    public unsafe static void EnumTokens(this ISpObjectTokenCategory @this, string? pzsReqAttribs, string? pszOptAttribs, out IEnumSpObjectTokens ppEnum)
    {
        fixed (char* pszOptAttribs1 = pszOptAttribs)
        fixed (char* pzsReqAttribs1 = pzsReqAttribs)
            @this.EnumTokens(pzsReqAttribs1, pszOptAttribs1, out ppEnum);
    }

    public unsafe static void SetDefaultTokenId(this ISpObjectTokenCategory @this, string pszTokenId)
    {
        fixed (char* pszTokenId1 = pszTokenId)
            @this.SetDefaultTokenId(pszTokenId1);
    }

    public unsafe static void GetDefaultTokenId(this ISpObjectTokenCategory @this, out PWSTR ppszCoMemTokenId)
    {
        fixed (PWSTR* ppszCoMemTokenId1 = &ppszCoMemTokenId)
            @this.GetDefaultTokenId(ppszCoMemTokenId1);
    }
}
