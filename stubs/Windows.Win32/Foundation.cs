// Stand-in for the output of the CsWin32 generator (Microsoft.Windows.CsWin32): the handle, string and
// result types of Windows.Win32.Foundation and the helpers the generated code leans on. Plain data
// types; nothing here calls the OS.
using global::System;
using global::System.Runtime.InteropServices;

namespace Windows.Win32.Foundation
{
    public readonly partial struct HRESULT : IEquatable<HRESULT>
    {
        public readonly int Value;
        public HRESULT(int value) => Value = value;
        public static readonly HRESULT S_OK = new(0);
        public bool Succeeded => Value >= 0;
        public bool Failed => Value < 0;
        public HRESULT ThrowOnFailure()
        {
            Marshal.ThrowExceptionForHR(Value);
            return this;
        }
        public static implicit operator int(HRESULT value) => value.Value;
        public static explicit operator HRESULT(int value) => new(value);
        public static bool operator ==(HRESULT left, HRESULT right) => left.Value == right.Value;
        public static bool operator !=(HRESULT left, HRESULT right) => !(left == right);
        public bool Equals(HRESULT other) => Value == other.Value;
        public override bool Equals(object? obj) => obj is HRESULT other && Equals(other);
        public override int GetHashCode() => Value;
        public override string ToString() => $"0x{Value:X8}";
    }

    public readonly partial struct BOOL : IEquatable<BOOL>
    {
        public readonly int Value;
        public BOOL(int value) => Value = value;
        public BOOL(bool value) => Value = value ? 1 : 0;
        public static implicit operator bool(BOOL value) => value.Value != 0;
        public static implicit operator BOOL(bool value) => new(value);
        public static explicit operator BOOL(int value) => new(value);
        public bool Equals(BOOL other) => Value == other.Value;
        public override bool Equals(object? obj) => obj is BOOL other && Equals(other);
        public override int GetHashCode() => Value;
    }

    public readonly partial struct HANDLE : IEquatable<HANDLE>
    {
        public readonly nint Value;
        public HANDLE(nint value) => Value = value;
        public bool IsNull => Value == 0;
        public static implicit operator nint(HANDLE value) => value.Value;
        public static explicit operator HANDLE(nint value) => new(value);
        public bool Equals(HANDLE other) => Value == other.Value;
        public override bool Equals(object? obj) => obj is HANDLE other && Equals(other);
        public override int GetHashCode() => Value.GetHashCode();
    }

    public readonly partial struct HWND : IEquatable<HWND>
    {
        public readonly nint Value;
        public HWND(nint value) => Value = value;
        public static HWND Null => default;
        public bool IsNull => Value == 0;
        public static implicit operator nint(HWND value) => value.Value;
        public static explicit operator HWND(nint value) => new(value);
        public static implicit operator HANDLE(HWND value) => new(value.Value);
        public bool Equals(HWND other) => Value == other.Value;
        public override bool Equals(object? obj) => obj is HWND other && Equals(other);
        public override int GetHashCode() => Value.GetHashCode();
    }

    public unsafe readonly partial struct PWSTR : IEquatable<PWSTR>
    {
        public readonly char* Value;
        public PWSTR(char* value) => Value = value;
        public static implicit operator char*(PWSTR value) => value.Value;
        public static implicit operator PWSTR(char* value) => new(value);
        public static implicit operator PCWSTR(PWSTR value) => new(value.Value);
        public int Length => Value is null ? 0 : new ReadOnlySpan<char>(Value, int.MaxValue).IndexOf('\0');
        public override string? ToString() => Value is null ? null : new string(Value);
        public bool Equals(PWSTR other) => Value == other.Value;
        public override bool Equals(object? obj) => obj is PWSTR other && Equals(other);
        public override int GetHashCode() => ((nint)Value).GetHashCode();
    }

    public unsafe readonly partial struct PCWSTR : IEquatable<PCWSTR>
    {
        public readonly char* Value;
        public PCWSTR(char* value) => Value = value;
        public static implicit operator char*(PCWSTR value) => value.Value;
        public static explicit operator PCWSTR(char* value) => new(value);
        public int Length => Value is null ? 0 : new ReadOnlySpan<char>(Value, int.MaxValue).IndexOf('\0');
        public override string? ToString() => Value is null ? null : new string(Value);
        public bool Equals(PCWSTR other) => Value == other.Value;
        public override bool Equals(object? obj) => obj is PCWSTR other && Equals(other);
        public override int GetHashCode() => ((nint)Value).GetHashCode();
    }

    public unsafe readonly partial struct BSTR : IEquatable<BSTR>
    {
        public readonly char* Value;
        public BSTR(char* value) => Value = value;
        public static explicit operator nint(BSTR value) => (nint)value.Value;
        public int Length => Value is null ? 0 : *(((int*)Value) - 1) / sizeof(char);
        public override string? ToString() => Value is null ? null : new string(Value, 0, Length);
        public bool Equals(BSTR other) => Value == other.Value;
        public override bool Equals(object? obj) => obj is BSTR other && Equals(other);
        public override int GetHashCode() => ((nint)Value).GetHashCode();
    }

    /// <summary>Owns a BSTR and frees it with SysFreeString (Windows only) when released.</summary>
    public partial class SysFreeStringSafeHandle : SafeHandle
    {
        public SysFreeStringSafeHandle() : base(0, true) { }
        public SysFreeStringSafeHandle(nint preexistingHandle, bool ownsHandle = true) : base(0, ownsHandle) => SetHandle(preexistingHandle);
        public override bool IsInvalid => handle == 0;
        protected override bool ReleaseHandle()
        {
            // This stub frees through Marshal.FreeBSTR, while the generated handle calls
            // SysFreeString directly. On Windows, Marshal.FreeBSTR ends in SysFreeString.
            Marshal.FreeBSTR(handle);
            return true;
        }
    }
}

namespace Windows.Win32
{
    /// <summary>Marks a COM struct that carries its interface id (generator helper).</summary>
    public interface IComIID { }

    /// <summary>A trailing array of a native struct whose length the struct itself tells (generator helper).</summary>
    public struct VariableLengthInlineArray<T> where T : unmanaged
    {
        public T e0;
        [global::System.Diagnostics.CodeAnalysis.UnscopedRef]
        public ref T this[int index] => ref global::System.Runtime.CompilerServices.Unsafe.Add(ref e0, index);
    }
}
