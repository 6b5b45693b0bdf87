/*
 * Mirrors a 256-byte signature block between a managed value and its fixed-size native layout. The
 * public struct keeps the bytes in a heap array that is created on first read. The nested native
 * struct spells the same block out as 256 consecutive byte fields, so the block is stored inline
 * with a fixed size. One direction fills the native struct before it goes to native code and the
 * other reads it back, each with a single 256-byte copy. No native memory is allocated, so freeing
 * has nothing to release.
 */
using System.Runtime.InteropServices;
using System.Security;
using SharpGen.Runtime;
using DrawingPoint = System.Drawing.Point;
using DrawingPointF = System.Drawing.PointF;
using DrawingRectangle = System.Drawing.Rectangle;
using DrawingRectangleF = System.Drawing.RectangleF;

namespace YukkuriMovieMaker.Interop.DirectShow;
#region Structures

/// <summary>
/// <p>The AMCOPPSignature structure specifies the DRM information to be used by encryption and decryption parties.</p>
/// </summary>
public partial struct AMCOPPSignature
{
    /// <summary>
    /// Backing array, null until the getter runs or a value is set. Copying the struct copies only
    /// this reference, so two copies read and change the same bytes.
    /// </summary>
    internal byte[] _Signature;
    /// <summary>
    /// The Signature data.
    /// </summary>
    public byte[] Signature
    {
        // Allocates a zeroed 256-byte array, the size of the native block, on first read, so the
        // marshalling copies always have a buffer to pin. Because this is a struct, the assignment
        // lands in the instance the getter runs on. If it runs on a temporary or defensive copy,
        // such as one made for a readonly field, the array is lost and each read allocates a fresh
        // one.
        get => _Signature ?? (_Signature = new byte[256]);
        // Stores the caller's array as given, with no copy or length check. Setting null makes the
        // next read allocate a fresh zeroed array. Both copies read or write 256 bytes from
        // element 0, so an assigned array must hold at least 256 elements.
        set => _Signature = value;
    }

    #region Marshalling
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal partial struct __Native
    {
        /// <summary>
        /// Sequential layout places these byte fields back to back with no padding, since a byte's
        /// alignment is 1. This field's address is therefore the start of a contiguous 256-byte
        /// block, and the copies pin only this field and treat it as the whole signature.
        /// </summary>
        public byte Signature;
        /// <summary>
        /// Fields 1 to 255 exist only to reserve space after the first byte, and nothing reads them
        /// by name. Removing any of them shrinks the native size that both 256-byte copies rely on.
        /// </summary>
        public byte __Signature1;
        public byte __Signature2;
        public byte __Signature3;
        public byte __Signature4;
        public byte __Signature5;
        public byte __Signature6;
        public byte __Signature7;
        public byte __Signature8;
        public byte __Signature9;
        public byte __Signature10;
        public byte __Signature11;
        public byte __Signature12;
        public byte __Signature13;
        public byte __Signature14;
        public byte __Signature15;
        public byte __Signature16;
        public byte __Signature17;
        public byte __Signature18;
        public byte __Signature19;
        public byte __Signature20;
        public byte __Signature21;
        public byte __Signature22;
        public byte __Signature23;
        public byte __Signature24;
        public byte __Signature25;
        public byte __Signature26;
        public byte __Signature27;
        public byte __Signature28;
        public byte __Signature29;
        public byte __Signature30;
        public byte __Signature31;
        public byte __Signature32;
        public byte __Signature33;
        public byte __Signature34;
        public byte __Signature35;
        public byte __Signature36;
        public byte __Signature37;
        public byte __Signature38;
        public byte __Signature39;
        public byte __Signature40;
        public byte __Signature41;
        public byte __Signature42;
        public byte __Signature43;
        public byte __Signature44;
        public byte __Signature45;
        public byte __Signature46;
        public byte __Signature47;
        public byte __Signature48;
        public byte __Signature49;
        public byte __Signature50;
        public byte __Signature51;
        public byte __Signature52;
        public byte __Signature53;
        public byte __Signature54;
        public byte __Signature55;
        public byte __Signature56;
        public byte __Signature57;
        public byte __Signature58;
        public byte __Signature59;
        public byte __Signature60;
        public byte __Signature61;
        public byte __Signature62;
        public byte __Signature63;
        public byte __Signature64;
        public byte __Signature65;
        public byte __Signature66;
        public byte __Signature67;
        public byte __Signature68;
        public byte __Signature69;
        public byte __Signature70;
        public byte __Signature71;
        public byte __Signature72;
        public byte __Signature73;
        public byte __Signature74;
        public byte __Signature75;
        public byte __Signature76;
        public byte __Signature77;
        public byte __Signature78;
        public byte __Signature79;
        public byte __Signature80;
        public byte __Signature81;
        public byte __Signature82;
        public byte __Signature83;
        public byte __Signature84;
        public byte __Signature85;
        public byte __Signature86;
        public byte __Signature87;
        public byte __Signature88;
        public byte __Signature89;
        public byte __Signature90;
        public byte __Signature91;
        public byte __Signature92;
        public byte __Signature93;
        public byte __Signature94;
        public byte __Signature95;
        public byte __Signature96;
        public byte __Signature97;
        public byte __Signature98;
        public byte __Signature99;
        public byte __Signature100;
        public byte __Signature101;
        public byte __Signature102;
        public byte __Signature103;
        public byte __Signature104;
        public byte __Signature105;
        public byte __Signature106;
        public byte __Signature107;
        public byte __Signature108;
        public byte __Signature109;
        public byte __Signature110;
        public byte __Signature111;
        public byte __Signature112;
        public byte __Signature113;
        public byte __Signature114;
        public byte __Signature115;
        public byte __Signature116;
        public byte __Signature117;
        public byte __Signature118;
        public byte __Signature119;
        public byte __Signature120;
        public byte __Signature121;
        public byte __Signature122;
        public byte __Signature123;
        public byte __Signature124;
        public byte __Signature125;
        public byte __Signature126;
        public byte __Signature127;
        public byte __Signature128;
        public byte __Signature129;
        public byte __Signature130;
        public byte __Signature131;
        public byte __Signature132;
        public byte __Signature133;
        public byte __Signature134;
        public byte __Signature135;
        public byte __Signature136;
        public byte __Signature137;
        public byte __Signature138;
        public byte __Signature139;
        public byte __Signature140;
        public byte __Signature141;
        public byte __Signature142;
        public byte __Signature143;
        public byte __Signature144;
        public byte __Signature145;
        public byte __Signature146;
        public byte __Signature147;
        public byte __Signature148;
        public byte __Signature149;
        public byte __Signature150;
        public byte __Signature151;
        public byte __Signature152;
        public byte __Signature153;
        public byte __Signature154;
        public byte __Signature155;
        public byte __Signature156;
        public byte __Signature157;
        public byte __Signature158;
        public byte __Signature159;
        public byte __Signature160;
        public byte __Signature161;
        public byte __Signature162;
        public byte __Signature163;
        public byte __Signature164;
        public byte __Signature165;
        public byte __Signature166;
        public byte __Signature167;
        public byte __Signature168;
        public byte __Signature169;
        public byte __Signature170;
        public byte __Signature171;
        public byte __Signature172;
        public byte __Signature173;
        public byte __Signature174;
        public byte __Signature175;
        public byte __Signature176;
        public byte __Signature177;
        public byte __Signature178;
        public byte __Signature179;
        public byte __Signature180;
        public byte __Signature181;
        public byte __Signature182;
        public byte __Signature183;
        public byte __Signature184;
        public byte __Signature185;
        public byte __Signature186;
        public byte __Signature187;
        public byte __Signature188;
        public byte __Signature189;
        public byte __Signature190;
        public byte __Signature191;
        public byte __Signature192;
        public byte __Signature193;
        public byte __Signature194;
        public byte __Signature195;
        public byte __Signature196;
        public byte __Signature197;
        public byte __Signature198;
        public byte __Signature199;
        public byte __Signature200;
        public byte __Signature201;
        public byte __Signature202;
        public byte __Signature203;
        public byte __Signature204;
        public byte __Signature205;
        public byte __Signature206;
        public byte __Signature207;
        public byte __Signature208;
        public byte __Signature209;
        public byte __Signature210;
        public byte __Signature211;
        public byte __Signature212;
        public byte __Signature213;
        public byte __Signature214;
        public byte __Signature215;
        public byte __Signature216;
        public byte __Signature217;
        public byte __Signature218;
        public byte __Signature219;
        public byte __Signature220;
        public byte __Signature221;
        public byte __Signature222;
        public byte __Signature223;
        public byte __Signature224;
        public byte __Signature225;
        public byte __Signature226;
        public byte __Signature227;
        public byte __Signature228;
        public byte __Signature229;
        public byte __Signature230;
        public byte __Signature231;
        public byte __Signature232;
        public byte __Signature233;
        public byte __Signature234;
        public byte __Signature235;
        public byte __Signature236;
        public byte __Signature237;
        public byte __Signature238;
        public byte __Signature239;
        public byte __Signature240;
        public byte __Signature241;
        public byte __Signature242;
        public byte __Signature243;
        public byte __Signature244;
        public byte __Signature245;
        public byte __Signature246;
        public byte __Signature247;
        public byte __Signature248;
        public byte __Signature249;
        public byte __Signature250;
        public byte __Signature251;
        public byte __Signature252;
        public byte __Signature253;
        public byte __Signature254;
        /// <summary>
        /// Last field, at offset 255. Together with the first field this makes 256 bytes, the same
        /// count used by both copies and by the getter's allocation.
        /// </summary>
        public byte __Signature255;
    }

    /// <summary>
    /// Empty because marshalling allocates nothing native: the signature lives inline in the native
    /// struct, so there is no pointer or handle to release.
    /// </summary>
    internal void __MarshalFree(ref __Native @ref)
    {
    }
    
    internal unsafe void __MarshalFrom(ref __Native @ref)
    {
        // fixed pins both the managed array and the native struct, so the garbage collector cannot
        // move either while the raw pointers are in use. CopyMemory takes the destination first,
        // so here the managed array is written.
        fixed (void* pSignature = &this.Signature[0], pNativeSignature = &@ref.Signature)
            MemoryHelpers.CopyMemory(pSignature, pNativeSignature, 256u);
    }
    
    internal unsafe void __MarshalTo(ref __Native @ref)
    {
        // Same pinning as the read direction, but with the pointer arguments swapped so the native
        // block is the destination. For example, a 256-byte array whose element 0 is 1 and element
        // 255 is 7 arrives with Signature equal to 1 and __Signature255 equal to 7.
        fixed (void* pSignature = &this.Signature[0], pNativeSignature = &@ref.Signature)
            MemoryHelpers.CopyMemory(pNativeSignature, pSignature, 256u);
    }

    #endregion
}
#endregion
