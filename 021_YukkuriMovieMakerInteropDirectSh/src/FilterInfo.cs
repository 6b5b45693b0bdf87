/*
 * Converts filter information between a managed struct and a native layout. The managed side holds
 * a string name and a graph wrapper. The native side holds an inline 128-character name buffer
 * followed by a graph interface pointer. __MarshalTo writes a shortened, null-terminated copy of
 * the name into the buffer and stores the graph's native pointer. __MarshalFrom reads the buffer
 * back into a string and wraps a non-zero graph pointer. __MarshalFree only keeps Graph alive,
 * because the name lives inside the struct and nothing is allocated.
 */
using System;
using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow;
public struct FilterInfo
{
    /// <summary>
    /// Managed name; on the way out at most 126 of its characters fit into the native buffer.
    /// </summary>
    public string AchName;
    /// <summary>
    /// Wrapper around the native graph pointer; null maps to IntPtr.Zero.
    /// </summary>
    public IFilterGraph Graph;

    /// <summary>
    /// Native structure initialization
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct __Native
    {
        /// <summary>
        /// Slot 0 of 128 consecutive chars forming the inline name buffer. The other 127 fields
        /// exist only to reserve space, and the marshal code reaches them through pointers based on
        /// this field's address.
        /// </summary>
        public char AchName;
        public char __AchName1;
        public char __AchName2;
        public char __AchName3;
        public char __AchName4;
        public char __AchName5;
        public char __AchName6;
        public char __AchName7;
        public char __AchName8;
        public char __AchName9;
        public char __AchName10;
        public char __AchName11;
        public char __AchName12;
        public char __AchName13;
        public char __AchName14;
        public char __AchName15;
        public char __AchName16;
        public char __AchName17;
        public char __AchName18;
        public char __AchName19;
        public char __AchName20;
        public char __AchName21;
        public char __AchName22;
        public char __AchName23;
        public char __AchName24;
        public char __AchName25;
        public char __AchName26;
        public char __AchName27;
        public char __AchName28;
        public char __AchName29;
        public char __AchName30;
        public char __AchName31;
        public char __AchName32;
        public char __AchName33;
        public char __AchName34;
        public char __AchName35;
        public char __AchName36;
        public char __AchName37;
        public char __AchName38;
        public char __AchName39;
        public char __AchName40;
        public char __AchName41;
        public char __AchName42;
        public char __AchName43;
        public char __AchName44;
        public char __AchName45;
        public char __AchName46;
        public char __AchName47;
        public char __AchName48;
        public char __AchName49;
        public char __AchName50;
        public char __AchName51;
        public char __AchName52;
        public char __AchName53;
        public char __AchName54;
        public char __AchName55;
        public char __AchName56;
        public char __AchName57;
        public char __AchName58;
        public char __AchName59;
        public char __AchName60;
        public char __AchName61;
        public char __AchName62;
        public char __AchName63;
        public char __AchName64;
        public char __AchName65;
        public char __AchName66;
        public char __AchName67;
        public char __AchName68;
        public char __AchName69;
        public char __AchName70;
        public char __AchName71;
        public char __AchName72;
        public char __AchName73;
        public char __AchName74;
        public char __AchName75;
        public char __AchName76;
        public char __AchName77;
        public char __AchName78;
        public char __AchName79;
        public char __AchName80;
        public char __AchName81;
        public char __AchName82;
        public char __AchName83;
        public char __AchName84;
        public char __AchName85;
        public char __AchName86;
        public char __AchName87;
        public char __AchName88;
        public char __AchName89;
        public char __AchName90;
        public char __AchName91;
        public char __AchName92;
        public char __AchName93;
        public char __AchName94;
        public char __AchName95;
        public char __AchName96;
        public char __AchName97;
        public char __AchName98;
        public char __AchName99;
        public char __AchName100;
        public char __AchName101;
        public char __AchName102;
        public char __AchName103;
        public char __AchName104;
        public char __AchName105;
        public char __AchName106;
        public char __AchName107;
        public char __AchName108;
        public char __AchName109;
        public char __AchName110;
        public char __AchName111;
        public char __AchName112;
        public char __AchName113;
        public char __AchName114;
        public char __AchName115;
        public char __AchName116;
        public char __AchName117;
        public char __AchName118;
        public char __AchName119;
        public char __AchName120;
        public char __AchName121;
        public char __AchName122;
        public char __AchName123;
        public char __AchName124;
        public char __AchName125;
        public char __AchName126;
        /// <summary>
        /// Slot 127, the last in the buffer; __MarshalTo writes neither text nor terminator here,
        /// since it stops at index 126.
        /// </summary>
        public char __AchName127;
        /// <summary>
        /// Raw graph interface pointer stored right after the name buffer.
        /// </summary>
        public IntPtr Graph;
    }
    internal void __MarshalFree(ref __Native @ref)
    {
        // Keeps Graph reachable until here, so the NativePointer copied in __MarshalTo stays
        // backed while native code uses it.
        GC.KeepAlive(Graph);
    }
    internal unsafe void __MarshalFrom(ref __Native @ref)
    {
        // Pins slot 0 and reads a UTF-16 string starting there through
        // StringHelpers.PtrToStringUni, with 127 as its length argument.
        fixed (char *__from = &@ref.AchName) AchName = StringHelpers.PtrToStringUni((IntPtr) __from, 127);
        // A zero pointer gives null; otherwise a new IFilterGraph wrapper is created around it.
        Graph = (@ref.Graph != IntPtr.Zero) ? new IFilterGraph(@ref.Graph) : null;
    }
    internal unsafe void __MarshalTo(ref __Native @ref)
    {
        // Pins the managed string and the first buffer slot; for a null AchName the source pointer
        // is null and only the terminator step below has effect.
        fixed (char* __from = AchName, __to = &@ref.AchName) {
            // Byte count to copy: two bytes per char, capped at 126 chars (252 bytes). A 4-char
            // name gives 8 bytes; a 200-char name gives min(400, 252) = 252, so only its first 126
            // chars are kept.
            var length = Math.Min((AchName?.Length ?? 0) * 2, ((127 - 1) * 2));
            MemoryHelpers.CopyMemory(__to, __from, length);
            // Writes the terminator right after the copied text: 8 bytes puts it at index 4, 252
            // bytes at index 126, and 0 bytes at index 0, leaving an empty name.
            __to[length / 2] = '\0';
        }
        // Stores the wrapper's native pointer, or zero when Graph is null.
        @ref.Graph = ((Graph == null)? IntPtr.Zero : Graph.NativePointer);
    }
}
