/*
 * Holds a bitmap colour description, three 32-bit bit masks and a 256-entry Rgbquad colour table,
 * and copies it to and from a fixed-layout native form. The managed struct keeps both parts in
 * lazily created arrays. The nested __Native struct lays the same data out inline: three int
 * fields, then 256 Rgbquad fields. __MarshalTo pins each array and copies its bytes into the
 * inline fields. __MarshalFrom does the reverse, and __MarshalFree has nothing to release.
 */
using System.Runtime.InteropServices;
#pragma warning disable 1591

namespace YukkuriMovieMaker.Interop.DirectShow
{
    public partial struct Truecolorinfo
    {
        /// <summary>
        /// Backing array for DwBitMasks. It stays null until the getter or setter runs, and the
        /// marshal methods read it only through the property.
        /// </summary>
        internal int[] _DwBitMasks;
        /// <summary>
        /// Bit masks as three ints. Both marshal methods copy exactly 12 bytes starting at element
        /// 0, so this array needs at least three elements.
        /// </summary>
        public int[] DwBitMasks
        {
            get
            {
                // Creates the three-element array on first read. This lets a default-initialised
                // struct be marshalled without a null reference, because the marshal methods take
                // &DwBitMasks[0] through this getter.
                return _DwBitMasks ?? (_DwBitMasks = new int[3]);
            }

            // Stores the caller's array reference as is, with no length check. The caller and this
            // struct then share it, and __MarshalFrom writes into that same array. Copies of this
            // struct also share the array, since only the reference is copied.
            set
            {
                _DwBitMasks = value;
            }
        }

        /// <summary>
        /// Backing array for BmiColors. It is null until first accessed, like _DwBitMasks.
        /// </summary>
        internal Rgbquad[] _BmiColors;
        /// <summary>
        /// Colour table. Marshalling copies 256 entries' worth of bytes from element 0, so an
        /// assigned array needs at least 256 elements. An empty array makes &amp;BmiColors[0] throw
        /// IndexOutOfRangeException.
        /// </summary>
        public Rgbquad[] BmiColors
        {
            get
            {
                // Allocates 256 default Rgbquad entries on first read. That count matches the 256
                // inline fields in __Native and the 256 used in the copy size.
                return _BmiColors ?? (_BmiColors = new Rgbquad[256]);
            }

            set
            {
                // Replaces the table reference without copying or resizing. Its length is not
                // checked against the 256 entries the marshal methods copy.
                _BmiColors = value;
            }
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal partial struct __Native
        {
            /// <summary>
            /// First of three consecutive ints that stand for the bit-mask array. The marshal
            /// methods take this field's address and copy 12 bytes, which covers __DwBitMasks1 and
            /// __DwBitMasks2 as well.
            /// </summary>
            public int DwBitMasks;
            /// <summary>
            /// Second mask slot. It is never named in code and is reached only through the block
            /// copy that starts at DwBitMasks.
            /// </summary>
            public int __DwBitMasks1;
            public int __DwBitMasks2;
            /// <summary>
            /// First of 256 inline Rgbquad fields, standing for BmiColors[0]. Its address is the
            /// start of the block copy, so the following fields must stay in this order with no
            /// others placed between them.
            /// </summary>
            public Rgbquad BmiColors;
            /// <summary>
            /// Second colour slot, index 1. This slot and those after it up to index 255 are
            /// reached only through the block copy from BmiColors.
            /// </summary>
            public Rgbquad __BmiColors1;
            public Rgbquad __BmiColors2;
            public Rgbquad __BmiColors3;
            public Rgbquad __BmiColors4;
            public Rgbquad __BmiColors5;
            public Rgbquad __BmiColors6;
            public Rgbquad __BmiColors7;
            public Rgbquad __BmiColors8;
            public Rgbquad __BmiColors9;
            public Rgbquad __BmiColors10;
            public Rgbquad __BmiColors11;
            public Rgbquad __BmiColors12;
            public Rgbquad __BmiColors13;
            public Rgbquad __BmiColors14;
            public Rgbquad __BmiColors15;
            public Rgbquad __BmiColors16;
            public Rgbquad __BmiColors17;
            public Rgbquad __BmiColors18;
            public Rgbquad __BmiColors19;
            public Rgbquad __BmiColors20;
            public Rgbquad __BmiColors21;
            public Rgbquad __BmiColors22;
            public Rgbquad __BmiColors23;
            public Rgbquad __BmiColors24;
            public Rgbquad __BmiColors25;
            public Rgbquad __BmiColors26;
            public Rgbquad __BmiColors27;
            public Rgbquad __BmiColors28;
            public Rgbquad __BmiColors29;
            public Rgbquad __BmiColors30;
            public Rgbquad __BmiColors31;
            public Rgbquad __BmiColors32;
            public Rgbquad __BmiColors33;
            public Rgbquad __BmiColors34;
            public Rgbquad __BmiColors35;
            public Rgbquad __BmiColors36;
            public Rgbquad __BmiColors37;
            public Rgbquad __BmiColors38;
            public Rgbquad __BmiColors39;
            public Rgbquad __BmiColors40;
            public Rgbquad __BmiColors41;
            public Rgbquad __BmiColors42;
            public Rgbquad __BmiColors43;
            public Rgbquad __BmiColors44;
            public Rgbquad __BmiColors45;
            public Rgbquad __BmiColors46;
            public Rgbquad __BmiColors47;
            public Rgbquad __BmiColors48;
            public Rgbquad __BmiColors49;
            public Rgbquad __BmiColors50;
            public Rgbquad __BmiColors51;
            public Rgbquad __BmiColors52;
            public Rgbquad __BmiColors53;
            public Rgbquad __BmiColors54;
            public Rgbquad __BmiColors55;
            public Rgbquad __BmiColors56;
            public Rgbquad __BmiColors57;
            public Rgbquad __BmiColors58;
            public Rgbquad __BmiColors59;
            public Rgbquad __BmiColors60;
            public Rgbquad __BmiColors61;
            public Rgbquad __BmiColors62;
            public Rgbquad __BmiColors63;
            public Rgbquad __BmiColors64;
            public Rgbquad __BmiColors65;
            public Rgbquad __BmiColors66;
            public Rgbquad __BmiColors67;
            public Rgbquad __BmiColors68;
            public Rgbquad __BmiColors69;
            public Rgbquad __BmiColors70;
            public Rgbquad __BmiColors71;
            public Rgbquad __BmiColors72;
            public Rgbquad __BmiColors73;
            public Rgbquad __BmiColors74;
            public Rgbquad __BmiColors75;
            public Rgbquad __BmiColors76;
            public Rgbquad __BmiColors77;
            public Rgbquad __BmiColors78;
            public Rgbquad __BmiColors79;
            public Rgbquad __BmiColors80;
            public Rgbquad __BmiColors81;
            public Rgbquad __BmiColors82;
            public Rgbquad __BmiColors83;
            public Rgbquad __BmiColors84;
            public Rgbquad __BmiColors85;
            public Rgbquad __BmiColors86;
            public Rgbquad __BmiColors87;
            public Rgbquad __BmiColors88;
            public Rgbquad __BmiColors89;
            public Rgbquad __BmiColors90;
            public Rgbquad __BmiColors91;
            public Rgbquad __BmiColors92;
            public Rgbquad __BmiColors93;
            public Rgbquad __BmiColors94;
            public Rgbquad __BmiColors95;
            public Rgbquad __BmiColors96;
            public Rgbquad __BmiColors97;
            public Rgbquad __BmiColors98;
            public Rgbquad __BmiColors99;
            public Rgbquad __BmiColors100;
            public Rgbquad __BmiColors101;
            public Rgbquad __BmiColors102;
            public Rgbquad __BmiColors103;
            public Rgbquad __BmiColors104;
            public Rgbquad __BmiColors105;
            public Rgbquad __BmiColors106;
            public Rgbquad __BmiColors107;
            public Rgbquad __BmiColors108;
            public Rgbquad __BmiColors109;
            public Rgbquad __BmiColors110;
            public Rgbquad __BmiColors111;
            public Rgbquad __BmiColors112;
            public Rgbquad __BmiColors113;
            public Rgbquad __BmiColors114;
            public Rgbquad __BmiColors115;
            public Rgbquad __BmiColors116;
            public Rgbquad __BmiColors117;
            public Rgbquad __BmiColors118;
            public Rgbquad __BmiColors119;
            public Rgbquad __BmiColors120;
            public Rgbquad __BmiColors121;
            public Rgbquad __BmiColors122;
            public Rgbquad __BmiColors123;
            public Rgbquad __BmiColors124;
            public Rgbquad __BmiColors125;
            public Rgbquad __BmiColors126;
            public Rgbquad __BmiColors127;
            public Rgbquad __BmiColors128;
            public Rgbquad __BmiColors129;
            public Rgbquad __BmiColors130;
            public Rgbquad __BmiColors131;
            public Rgbquad __BmiColors132;
            public Rgbquad __BmiColors133;
            public Rgbquad __BmiColors134;
            public Rgbquad __BmiColors135;
            public Rgbquad __BmiColors136;
            public Rgbquad __BmiColors137;
            public Rgbquad __BmiColors138;
            public Rgbquad __BmiColors139;
            public Rgbquad __BmiColors140;
            public Rgbquad __BmiColors141;
            public Rgbquad __BmiColors142;
            public Rgbquad __BmiColors143;
            public Rgbquad __BmiColors144;
            public Rgbquad __BmiColors145;
            public Rgbquad __BmiColors146;
            public Rgbquad __BmiColors147;
            public Rgbquad __BmiColors148;
            public Rgbquad __BmiColors149;
            public Rgbquad __BmiColors150;
            public Rgbquad __BmiColors151;
            public Rgbquad __BmiColors152;
            public Rgbquad __BmiColors153;
            public Rgbquad __BmiColors154;
            public Rgbquad __BmiColors155;
            public Rgbquad __BmiColors156;
            public Rgbquad __BmiColors157;
            public Rgbquad __BmiColors158;
            public Rgbquad __BmiColors159;
            public Rgbquad __BmiColors160;
            public Rgbquad __BmiColors161;
            public Rgbquad __BmiColors162;
            public Rgbquad __BmiColors163;
            public Rgbquad __BmiColors164;
            public Rgbquad __BmiColors165;
            public Rgbquad __BmiColors166;
            public Rgbquad __BmiColors167;
            public Rgbquad __BmiColors168;
            public Rgbquad __BmiColors169;
            public Rgbquad __BmiColors170;
            public Rgbquad __BmiColors171;
            public Rgbquad __BmiColors172;
            public Rgbquad __BmiColors173;
            public Rgbquad __BmiColors174;
            public Rgbquad __BmiColors175;
            public Rgbquad __BmiColors176;
            public Rgbquad __BmiColors177;
            public Rgbquad __BmiColors178;
            public Rgbquad __BmiColors179;
            public Rgbquad __BmiColors180;
            public Rgbquad __BmiColors181;
            public Rgbquad __BmiColors182;
            public Rgbquad __BmiColors183;
            public Rgbquad __BmiColors184;
            public Rgbquad __BmiColors185;
            public Rgbquad __BmiColors186;
            public Rgbquad __BmiColors187;
            public Rgbquad __BmiColors188;
            public Rgbquad __BmiColors189;
            public Rgbquad __BmiColors190;
            public Rgbquad __BmiColors191;
            public Rgbquad __BmiColors192;
            public Rgbquad __BmiColors193;
            public Rgbquad __BmiColors194;
            public Rgbquad __BmiColors195;
            public Rgbquad __BmiColors196;
            public Rgbquad __BmiColors197;
            public Rgbquad __BmiColors198;
            public Rgbquad __BmiColors199;
            public Rgbquad __BmiColors200;
            public Rgbquad __BmiColors201;
            public Rgbquad __BmiColors202;
            public Rgbquad __BmiColors203;
            public Rgbquad __BmiColors204;
            public Rgbquad __BmiColors205;
            public Rgbquad __BmiColors206;
            public Rgbquad __BmiColors207;
            public Rgbquad __BmiColors208;
            public Rgbquad __BmiColors209;
            public Rgbquad __BmiColors210;
            public Rgbquad __BmiColors211;
            public Rgbquad __BmiColors212;
            public Rgbquad __BmiColors213;
            public Rgbquad __BmiColors214;
            public Rgbquad __BmiColors215;
            public Rgbquad __BmiColors216;
            public Rgbquad __BmiColors217;
            public Rgbquad __BmiColors218;
            public Rgbquad __BmiColors219;
            public Rgbquad __BmiColors220;
            public Rgbquad __BmiColors221;
            public Rgbquad __BmiColors222;
            public Rgbquad __BmiColors223;
            public Rgbquad __BmiColors224;
            public Rgbquad __BmiColors225;
            public Rgbquad __BmiColors226;
            public Rgbquad __BmiColors227;
            public Rgbquad __BmiColors228;
            public Rgbquad __BmiColors229;
            public Rgbquad __BmiColors230;
            public Rgbquad __BmiColors231;
            public Rgbquad __BmiColors232;
            public Rgbquad __BmiColors233;
            public Rgbquad __BmiColors234;
            public Rgbquad __BmiColors235;
            public Rgbquad __BmiColors236;
            public Rgbquad __BmiColors237;
            public Rgbquad __BmiColors238;
            public Rgbquad __BmiColors239;
            public Rgbquad __BmiColors240;
            public Rgbquad __BmiColors241;
            public Rgbquad __BmiColors242;
            public Rgbquad __BmiColors243;
            public Rgbquad __BmiColors244;
            public Rgbquad __BmiColors245;
            public Rgbquad __BmiColors246;
            public Rgbquad __BmiColors247;
            public Rgbquad __BmiColors248;
            public Rgbquad __BmiColors249;
            public Rgbquad __BmiColors250;
            public Rgbquad __BmiColors251;
            public Rgbquad __BmiColors252;
            public Rgbquad __BmiColors253;
            public Rgbquad __BmiColors254;
            /// <summary>
            /// Last colour slot, index 255. With BmiColors as index 0 this gives 256 entries, the
            /// count used in both copy sizes.
            /// </summary>
            public Rgbquad __BmiColors255;
        }

        /// <summary>
        /// Empty because __MarshalTo only copies values into the inline fields and allocates
        /// nothing that would need freeing afterwards.
        /// </summary>
        internal void __MarshalFree(ref __Native @ref)
        {
        }

        /// <summary>
        /// Fills the managed arrays from a native struct. Reading DwBitMasks and BmiColors through
        /// their getters creates the arrays if they are null, so element 0 exists before it is
        /// pinned. The two copies are independent, and each one overwrites the existing array in
        /// place rather than replacing it.
        /// </summary>
        internal unsafe void __MarshalFrom(ref __Native @ref)
        {
            // Pins the managed array and takes the address of the first native mask field. The
            // copy then moves 12 bytes, three ints of four bytes each, from native to managed. The
            // destination is the first pointer argument.
            fixed (void* _DwBitMasks_ = &DwBitMasks[0], _refDwBitMasks = &@ref.DwBitMasks)
                SharpGen.Runtime.MemoryHelpers.CopyMemory(_DwBitMasks_, _refDwBitMasks, 12u);
            // The byte count scales with the runtime size of Rgbquad: 256 times
            // Unsafe.SizeOf<Rgbquad>(). For example, a 4-byte Rgbquad gives 1024 bytes. A managed
            // array shorter than 256 entries would be overrun.
            fixed (void* _BmiColors_ = &BmiColors[0], _refBmiColors = &@ref.BmiColors)
                SharpGen.Runtime.MemoryHelpers.CopyMemory(_BmiColors_, _refBmiColors, (uint) (256 * System.Runtime.CompilerServices.Unsafe.SizeOf<Rgbquad>()));
        }

        /// <summary>
        /// Mirror of __MarshalFrom. It writes the managed arrays into the inline native fields. The
        /// CopyMemory arguments are swapped so that the native side is the destination, and the
        /// getters again make sure both arrays exist before they are pinned.
        /// </summary>
        internal unsafe void __MarshalTo(ref __Native @ref)
        {
            // Copies 12 bytes from the pinned managed mask array into DwBitMasks and the two slots
            // after it.
            fixed (void* _DwBitMasks_ = &DwBitMasks[0], _refDwBitMasks = &@ref.DwBitMasks)
                SharpGen.Runtime.MemoryHelpers.CopyMemory(_refDwBitMasks, _DwBitMasks_, 12u);
            // Copies 256 entries' worth of bytes from the managed table into the inline colour
            // fields, starting at BmiColors. The size is computed the same way as in
            // __MarshalFrom, so both directions move the same byte count.
            fixed (void* _BmiColors_ = &BmiColors[0], _refBmiColors = &@ref.BmiColors)
                SharpGen.Runtime.MemoryHelpers.CopyMemory(_refBmiColors, _BmiColors_, (uint) (256 * System.Runtime.CompilerServices.Unsafe.SizeOf<Rgbquad>()));
        }
    }
}
