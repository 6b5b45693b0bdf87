using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Drawing;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// Managed view of the video format; the palette and bit masks live in arrays here but inline
    /// in __Native, so values only move between the two through __MarshalFrom and __MarshalTo.
    /// </summary>
    public struct Videoinfo
    {
        public Rectangle RcSource;    // The bit we really want to use
        public Rectangle RcTarget;    // Where the video should go
        public int BitRate;             // Approximate bit data rate
        public int BitErrorRate;        // Bit error rate for this stream
        /// <summary>
        /// Counted in 100 ns ticks, so 333667 ticks is about 33.37 ms, close to 29.97 frames per
        /// second.
        /// </summary>
        public long AvgTimePerFrame;     // Average time per frame (100ns units)
        public Bitmapinfoheader BmiHeader;
        internal Rgbquad[] _BmiColors;
        // Colors is padded to 256
        /// <summary>max size of pallette</summary>
        public Rgbquad[] BmiColors
        {
            // Created on first read, so a default struct or one given null still has 256 entries
            // when it is marshalled; any array set here needs at least 256 entries, because both
            // copies move 256 entries whatever its length.
            get => _BmiColors ?? (_BmiColors = new Rgbquad[256]);
            set => _BmiColors = value;
        }

        internal int[] _DwBitMasks;
        public int[] DwBitMasks
        {
            // Created on first read with three entries; an array set here needs at least three,
            // because both copies move 12 bytes no matter how long it is.
            get => _DwBitMasks ?? (_DwBitMasks = new int[3]);
            set => _DwBitMasks = value;
        }

        public Truecolorinfo TrueColorInfo;
        
        /// <summary>
        /// Only TrueColorInfo is passed on, because every other field is a plain value or a block
        /// copied inline, with nothing of its own to release.
        /// </summary>
        internal void __MarshalFree(ref Videoinfo.__Native @ref)
        {
            TrueColorInfo.__MarshalFree(ref @ref.TrueColorInfo);
        }

        /// <summary>
        /// Copies native to managed. Plain fields are assigned one by one; the palette and masks
        /// are block-copied because __Native holds them as separate inline fields, not as arrays.
        /// </summary>
        internal unsafe void __MarshalFrom(ref Videoinfo.__Native @ref)
        {
            RcSource = @ref.RcSource;
            RcTarget = @ref.RcTarget;
            BitRate = @ref.BitRate;
            BitErrorRate = @ref.BitErrorRate;
            AvgTimePerFrame = @ref.AvgTimePerFrame;
            BmiHeader = @ref.BmiHeader;
            // Reading BmiColors and DwBitMasks through their getters makes sure the arrays exist
            // before they are pinned; an empty array set by a caller throws at index 0 here
            // instead of copying.
            fixed (void* managedColors = &BmiColors[0], nativeColors = &@ref.BmiColors)
            {
                // 256 entries times the entry size; with the 4-byte stride of the native fields
                // that is 1024 bytes, starting at the first entry and running over the 255 fields
                // that follow it.
                MemoryHelpers.CopyMemory(managedColors, nativeColors, (uint)(256 * Unsafe.SizeOf<Rgbquad>()));
            }
            fixed (void* managedMasks = &DwBitMasks[0], nativeMasks = &@ref.DwBitMasks)
            {
                // 12 bytes is three 4-byte ints, the same as the native mask fields.
                MemoryHelpers.CopyMemory(managedMasks, nativeMasks, 12u);
            }
            // TrueColorInfo goes through its own marshalling because it has a native form of its
            // own, not a plain copy.
            TrueColorInfo.__MarshalFrom(ref @ref.TrueColorInfo);
        }

        /// <summary>
        /// Mirror of __MarshalFrom: the same fields and byte counts, with source and target swapped
        /// for each copy.
        /// </summary>
        internal unsafe void __MarshalTo(ref Videoinfo.__Native @ref)
        {
            @ref.RcSource = RcSource;
            @ref.RcTarget = RcTarget;
            @ref.BitRate = BitRate;
            @ref.BitErrorRate = BitErrorRate;
            @ref.AvgTimePerFrame = AvgTimePerFrame;
            @ref.BmiHeader = BmiHeader;
            // Both arrays are pinned for the length of the copy so the collector cannot move them
            // while a raw pointer is in use.
            fixed (void* managedColors = &BmiColors[0], nativeColors = &@ref.BmiColors)
            {
                // Copies into the native block from the managed array; the array must hold all 256
                // entries or the read runs past its end.
                MemoryHelpers.CopyMemory(nativeColors, managedColors, (uint)(256 * Unsafe.SizeOf<Rgbquad>()));
            }
            fixed (void* managedMasks = &DwBitMasks[0], nativeMasks = &@ref.DwBitMasks)
            {
                // Three masks, 12 bytes, moved from the managed array into the inline native ints.
                MemoryHelpers.CopyMemory(nativeMasks, managedMasks, 12u);
            }
            // Anything TrueColorInfo sets up here is released by __MarshalFree, so the two are
            // meant to be used as a pair.
            TrueColorInfo.__MarshalTo(ref @ref.TrueColorInfo);
        }
        
        /// <summary>
        /// Explicit offsets fix the byte position of each field; any change here must agree with
        /// the native structure and with the byte counts used in the copies above.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, CharSet = CharSet.Unicode)]
        internal struct __Native
        {
            [FieldOffset(0)]
            public Rectangle RcSource;    // The bit we really want to use
            [FieldOffset(16)]
            public Rectangle RcTarget;    // Where the video should go
            [FieldOffset(32)]
            public int BitRate;             // Approximate bit data rate
            [FieldOffset(36)]
            public int BitErrorRate;        // Bit error rate for this stream
            [FieldOffset(40)]
            public long AvgTimePerFrame;     // Average time per frame (100ns units)
            /// <summary>
            /// The header starts at 48 because AvgTimePerFrame is an 8-byte long at offset 40.
            /// </summary>
            [FieldOffset(48)]
            public Bitmapinfoheader BmiHeader;
            /// <summary>
            /// First palette entry; the other 255 follow every 4 bytes up to offset 1108, so a copy
            /// that starts here covers all of them as one block.
            /// </summary>
            [FieldOffset(88)]
            public Rgbquad BmiColors;
            // Colors is padded to 256
            /// <summary>max size of pallette</summary>
            [FieldOffset(92)]
            public Rgbquad __BmiColors1;
            /// <summary>max size of pallette</summary>
            [FieldOffset(96)]
            public Rgbquad __BmiColors2;
            /// <summary>max size of pallette</summary>
            [FieldOffset(100)]
            public Rgbquad __BmiColors3;
            /// <summary>max size of pallette</summary>
            [FieldOffset(104)]
            public Rgbquad __BmiColors4;
            /// <summary>max size of pallette</summary>
            [FieldOffset(108)]
            public Rgbquad __BmiColors5;
            /// <summary>max size of pallette</summary>
            [FieldOffset(112)]
            public Rgbquad __BmiColors6;
            /// <summary>max size of pallette</summary>
            [FieldOffset(116)]
            public Rgbquad __BmiColors7;
            /// <summary>max size of pallette</summary>
            [FieldOffset(120)]
            public Rgbquad __BmiColors8;
            /// <summary>max size of pallette</summary>
            [FieldOffset(124)]
            public Rgbquad __BmiColors9;
            /// <summary>max size of pallette</summary>
            [FieldOffset(128)]
            public Rgbquad __BmiColors10;
            /// <summary>max size of pallette</summary>
            [FieldOffset(132)]
            public Rgbquad __BmiColors11;
            /// <summary>max size of pallette</summary>
            [FieldOffset(136)]
            public Rgbquad __BmiColors12;
            /// <summary>max size of pallette</summary>
            [FieldOffset(140)]
            public Rgbquad __BmiColors13;
            /// <summary>max size of pallette</summary>
            [FieldOffset(144)]
            public Rgbquad __BmiColors14;
            /// <summary>max size of pallette</summary>
            [FieldOffset(148)]
            public Rgbquad __BmiColors15;
            /// <summary>max size of pallette</summary>
            [FieldOffset(152)]
            public Rgbquad __BmiColors16;
            /// <summary>max size of pallette</summary>
            [FieldOffset(156)]
            public Rgbquad __BmiColors17;
            /// <summary>max size of pallette</summary>
            [FieldOffset(160)]
            public Rgbquad __BmiColors18;
            /// <summary>max size of pallette</summary>
            [FieldOffset(164)]
            public Rgbquad __BmiColors19;
            /// <summary>max size of pallette</summary>
            [FieldOffset(168)]
            public Rgbquad __BmiColors20;
            /// <summary>max size of pallette</summary>
            [FieldOffset(172)]
            public Rgbquad __BmiColors21;
            /// <summary>max size of pallette</summary>
            [FieldOffset(176)]
            public Rgbquad __BmiColors22;
            /// <summary>max size of pallette</summary>
            [FieldOffset(180)]
            public Rgbquad __BmiColors23;
            /// <summary>max size of pallette</summary>
            [FieldOffset(184)]
            public Rgbquad __BmiColors24;
            /// <summary>max size of pallette</summary>
            [FieldOffset(188)]
            public Rgbquad __BmiColors25;
            /// <summary>max size of pallette</summary>
            [FieldOffset(192)]
            public Rgbquad __BmiColors26;
            /// <summary>max size of pallette</summary>
            [FieldOffset(196)]
            public Rgbquad __BmiColors27;
            /// <summary>max size of pallette</summary>
            [FieldOffset(200)]
            public Rgbquad __BmiColors28;
            /// <summary>max size of pallette</summary>
            [FieldOffset(204)]
            public Rgbquad __BmiColors29;
            /// <summary>max size of pallette</summary>
            [FieldOffset(208)]
            public Rgbquad __BmiColors30;
            /// <summary>max size of pallette</summary>
            [FieldOffset(212)]
            public Rgbquad __BmiColors31;
            /// <summary>max size of pallette</summary>
            [FieldOffset(216)]
            public Rgbquad __BmiColors32;
            /// <summary>max size of pallette</summary>
            [FieldOffset(220)]
            public Rgbquad __BmiColors33;
            /// <summary>max size of pallette</summary>
            [FieldOffset(224)]
            public Rgbquad __BmiColors34;
            /// <summary>max size of pallette</summary>
            [FieldOffset(228)]
            public Rgbquad __BmiColors35;
            /// <summary>max size of pallette</summary>
            [FieldOffset(232)]
            public Rgbquad __BmiColors36;
            /// <summary>max size of pallette</summary>
            [FieldOffset(236)]
            public Rgbquad __BmiColors37;
            /// <summary>max size of pallette</summary>
            [FieldOffset(240)]
            public Rgbquad __BmiColors38;
            /// <summary>max size of pallette</summary>
            [FieldOffset(244)]
            public Rgbquad __BmiColors39;
            /// <summary>max size of pallette</summary>
            [FieldOffset(248)]
            public Rgbquad __BmiColors40;
            /// <summary>max size of pallette</summary>
            [FieldOffset(252)]
            public Rgbquad __BmiColors41;
            /// <summary>max size of pallette</summary>
            [FieldOffset(256)]
            public Rgbquad __BmiColors42;
            /// <summary>max size of pallette</summary>
            [FieldOffset(260)]
            public Rgbquad __BmiColors43;
            /// <summary>max size of pallette</summary>
            [FieldOffset(264)]
            public Rgbquad __BmiColors44;
            /// <summary>max size of pallette</summary>
            [FieldOffset(268)]
            public Rgbquad __BmiColors45;
            /// <summary>max size of pallette</summary>
            [FieldOffset(272)]
            public Rgbquad __BmiColors46;
            /// <summary>max size of pallette</summary>
            [FieldOffset(276)]
            public Rgbquad __BmiColors47;
            /// <summary>max size of pallette</summary>
            [FieldOffset(280)]
            public Rgbquad __BmiColors48;
            /// <summary>max size of pallette</summary>
            [FieldOffset(284)]
            public Rgbquad __BmiColors49;
            /// <summary>max size of pallette</summary>
            [FieldOffset(288)]
            public Rgbquad __BmiColors50;
            /// <summary>max size of pallette</summary>
            [FieldOffset(292)]
            public Rgbquad __BmiColors51;
            /// <summary>max size of pallette</summary>
            [FieldOffset(296)]
            public Rgbquad __BmiColors52;
            /// <summary>max size of pallette</summary>
            [FieldOffset(300)]
            public Rgbquad __BmiColors53;
            /// <summary>max size of pallette</summary>
            [FieldOffset(304)]
            public Rgbquad __BmiColors54;
            /// <summary>max size of pallette</summary>
            [FieldOffset(308)]
            public Rgbquad __BmiColors55;
            /// <summary>max size of pallette</summary>
            [FieldOffset(312)]
            public Rgbquad __BmiColors56;
            /// <summary>max size of pallette</summary>
            [FieldOffset(316)]
            public Rgbquad __BmiColors57;
            /// <summary>max size of pallette</summary>
            [FieldOffset(320)]
            public Rgbquad __BmiColors58;
            /// <summary>max size of pallette</summary>
            [FieldOffset(324)]
            public Rgbquad __BmiColors59;
            /// <summary>max size of pallette</summary>
            [FieldOffset(328)]
            public Rgbquad __BmiColors60;
            /// <summary>max size of pallette</summary>
            [FieldOffset(332)]
            public Rgbquad __BmiColors61;
            /// <summary>max size of pallette</summary>
            [FieldOffset(336)]
            public Rgbquad __BmiColors62;
            /// <summary>max size of pallette</summary>
            [FieldOffset(340)]
            public Rgbquad __BmiColors63;
            /// <summary>max size of pallette</summary>
            [FieldOffset(344)]
            public Rgbquad __BmiColors64;
            /// <summary>max size of pallette</summary>
            [FieldOffset(348)]
            public Rgbquad __BmiColors65;
            /// <summary>max size of pallette</summary>
            [FieldOffset(352)]
            public Rgbquad __BmiColors66;
            /// <summary>max size of pallette</summary>
            [FieldOffset(356)]
            public Rgbquad __BmiColors67;
            /// <summary>max size of pallette</summary>
            [FieldOffset(360)]
            public Rgbquad __BmiColors68;
            /// <summary>max size of pallette</summary>
            [FieldOffset(364)]
            public Rgbquad __BmiColors69;
            /// <summary>max size of pallette</summary>
            [FieldOffset(368)]
            public Rgbquad __BmiColors70;
            /// <summary>max size of pallette</summary>
            [FieldOffset(372)]
            public Rgbquad __BmiColors71;
            /// <summary>max size of pallette</summary>
            [FieldOffset(376)]
            public Rgbquad __BmiColors72;
            /// <summary>max size of pallette</summary>
            [FieldOffset(380)]
            public Rgbquad __BmiColors73;
            /// <summary>max size of pallette</summary>
            [FieldOffset(384)]
            public Rgbquad __BmiColors74;
            /// <summary>max size of pallette</summary>
            [FieldOffset(388)]
            public Rgbquad __BmiColors75;
            /// <summary>max size of pallette</summary>
            [FieldOffset(392)]
            public Rgbquad __BmiColors76;
            /// <summary>max size of pallette</summary>
            [FieldOffset(396)]
            public Rgbquad __BmiColors77;
            /// <summary>max size of pallette</summary>
            [FieldOffset(400)]
            public Rgbquad __BmiColors78;
            /// <summary>max size of pallette</summary>
            [FieldOffset(404)]
            public Rgbquad __BmiColors79;
            /// <summary>max size of pallette</summary>
            [FieldOffset(408)]
            public Rgbquad __BmiColors80;
            /// <summary>max size of pallette</summary>
            [FieldOffset(412)]
            public Rgbquad __BmiColors81;
            /// <summary>max size of pallette</summary>
            [FieldOffset(416)]
            public Rgbquad __BmiColors82;
            /// <summary>max size of pallette</summary>
            [FieldOffset(420)]
            public Rgbquad __BmiColors83;
            /// <summary>max size of pallette</summary>
            [FieldOffset(424)]
            public Rgbquad __BmiColors84;
            /// <summary>max size of pallette</summary>
            [FieldOffset(428)]
            public Rgbquad __BmiColors85;
            /// <summary>max size of pallette</summary>
            [FieldOffset(432)]
            public Rgbquad __BmiColors86;
            /// <summary>max size of pallette</summary>
            [FieldOffset(436)]
            public Rgbquad __BmiColors87;
            /// <summary>max size of pallette</summary>
            [FieldOffset(440)]
            public Rgbquad __BmiColors88;
            /// <summary>max size of pallette</summary>
            [FieldOffset(444)]
            public Rgbquad __BmiColors89;
            /// <summary>max size of pallette</summary>
            [FieldOffset(448)]
            public Rgbquad __BmiColors90;
            /// <summary>max size of pallette</summary>
            [FieldOffset(452)]
            public Rgbquad __BmiColors91;
            /// <summary>max size of pallette</summary>
            [FieldOffset(456)]
            public Rgbquad __BmiColors92;
            /// <summary>max size of pallette</summary>
            [FieldOffset(460)]
            public Rgbquad __BmiColors93;
            /// <summary>max size of pallette</summary>
            [FieldOffset(464)]
            public Rgbquad __BmiColors94;
            /// <summary>max size of pallette</summary>
            [FieldOffset(468)]
            public Rgbquad __BmiColors95;
            /// <summary>max size of pallette</summary>
            [FieldOffset(472)]
            public Rgbquad __BmiColors96;
            /// <summary>max size of pallette</summary>
            [FieldOffset(476)]
            public Rgbquad __BmiColors97;
            /// <summary>max size of pallette</summary>
            [FieldOffset(480)]
            public Rgbquad __BmiColors98;
            /// <summary>max size of pallette</summary>
            [FieldOffset(484)]
            public Rgbquad __BmiColors99;
            /// <summary>max size of pallette</summary>
            [FieldOffset(488)]
            public Rgbquad __BmiColors100;
            /// <summary>max size of pallette</summary>
            [FieldOffset(492)]
            public Rgbquad __BmiColors101;
            /// <summary>max size of pallette</summary>
            [FieldOffset(496)]
            public Rgbquad __BmiColors102;
            /// <summary>max size of pallette</summary>
            [FieldOffset(500)]
            public Rgbquad __BmiColors103;
            /// <summary>max size of pallette</summary>
            [FieldOffset(504)]
            public Rgbquad __BmiColors104;
            /// <summary>max size of pallette</summary>
            [FieldOffset(508)]
            public Rgbquad __BmiColors105;
            /// <summary>max size of pallette</summary>
            [FieldOffset(512)]
            public Rgbquad __BmiColors106;
            /// <summary>max size of pallette</summary>
            [FieldOffset(516)]
            public Rgbquad __BmiColors107;
            /// <summary>max size of pallette</summary>
            [FieldOffset(520)]
            public Rgbquad __BmiColors108;
            /// <summary>max size of pallette</summary>
            [FieldOffset(524)]
            public Rgbquad __BmiColors109;
            /// <summary>max size of pallette</summary>
            [FieldOffset(528)]
            public Rgbquad __BmiColors110;
            /// <summary>max size of pallette</summary>
            [FieldOffset(532)]
            public Rgbquad __BmiColors111;
            /// <summary>max size of pallette</summary>
            [FieldOffset(536)]
            public Rgbquad __BmiColors112;
            /// <summary>max size of pallette</summary>
            [FieldOffset(540)]
            public Rgbquad __BmiColors113;
            /// <summary>max size of pallette</summary>
            [FieldOffset(544)]
            public Rgbquad __BmiColors114;
            /// <summary>max size of pallette</summary>
            [FieldOffset(548)]
            public Rgbquad __BmiColors115;
            /// <summary>max size of pallette</summary>
            [FieldOffset(552)]
            public Rgbquad __BmiColors116;
            /// <summary>max size of pallette</summary>
            [FieldOffset(556)]
            public Rgbquad __BmiColors117;
            /// <summary>max size of pallette</summary>
            [FieldOffset(560)]
            public Rgbquad __BmiColors118;
            /// <summary>max size of pallette</summary>
            [FieldOffset(564)]
            public Rgbquad __BmiColors119;
            /// <summary>max size of pallette</summary>
            [FieldOffset(568)]
            public Rgbquad __BmiColors120;
            /// <summary>max size of pallette</summary>
            [FieldOffset(572)]
            public Rgbquad __BmiColors121;
            /// <summary>max size of pallette</summary>
            [FieldOffset(576)]
            public Rgbquad __BmiColors122;
            /// <summary>max size of pallette</summary>
            [FieldOffset(580)]
            public Rgbquad __BmiColors123;
            /// <summary>max size of pallette</summary>
            [FieldOffset(584)]
            public Rgbquad __BmiColors124;
            /// <summary>max size of pallette</summary>
            [FieldOffset(588)]
            public Rgbquad __BmiColors125;
            /// <summary>max size of pallette</summary>
            [FieldOffset(592)]
            public Rgbquad __BmiColors126;
            /// <summary>max size of pallette</summary>
            [FieldOffset(596)]
            public Rgbquad __BmiColors127;
            /// <summary>max size of pallette</summary>
            [FieldOffset(600)]
            public Rgbquad __BmiColors128;
            /// <summary>max size of pallette</summary>
            [FieldOffset(604)]
            public Rgbquad __BmiColors129;
            /// <summary>max size of pallette</summary>
            [FieldOffset(608)]
            public Rgbquad __BmiColors130;
            /// <summary>max size of pallette</summary>
            [FieldOffset(612)]
            public Rgbquad __BmiColors131;
            /// <summary>max size of pallette</summary>
            [FieldOffset(616)]
            public Rgbquad __BmiColors132;
            /// <summary>max size of pallette</summary>
            [FieldOffset(620)]
            public Rgbquad __BmiColors133;
            /// <summary>max size of pallette</summary>
            [FieldOffset(624)]
            public Rgbquad __BmiColors134;
            /// <summary>max size of pallette</summary>
            [FieldOffset(628)]
            public Rgbquad __BmiColors135;
            /// <summary>max size of pallette</summary>
            [FieldOffset(632)]
            public Rgbquad __BmiColors136;
            /// <summary>max size of pallette</summary>
            [FieldOffset(636)]
            public Rgbquad __BmiColors137;
            /// <summary>max size of pallette</summary>
            [FieldOffset(640)]
            public Rgbquad __BmiColors138;
            /// <summary>max size of pallette</summary>
            [FieldOffset(644)]
            public Rgbquad __BmiColors139;
            /// <summary>max size of pallette</summary>
            [FieldOffset(648)]
            public Rgbquad __BmiColors140;
            /// <summary>max size of pallette</summary>
            [FieldOffset(652)]
            public Rgbquad __BmiColors141;
            /// <summary>max size of pallette</summary>
            [FieldOffset(656)]
            public Rgbquad __BmiColors142;
            /// <summary>max size of pallette</summary>
            [FieldOffset(660)]
            public Rgbquad __BmiColors143;
            /// <summary>max size of pallette</summary>
            [FieldOffset(664)]
            public Rgbquad __BmiColors144;
            /// <summary>max size of pallette</summary>
            [FieldOffset(668)]
            public Rgbquad __BmiColors145;
            /// <summary>max size of pallette</summary>
            [FieldOffset(672)]
            public Rgbquad __BmiColors146;
            /// <summary>max size of pallette</summary>
            [FieldOffset(676)]
            public Rgbquad __BmiColors147;
            /// <summary>max size of pallette</summary>
            [FieldOffset(680)]
            public Rgbquad __BmiColors148;
            /// <summary>max size of pallette</summary>
            [FieldOffset(684)]
            public Rgbquad __BmiColors149;
            /// <summary>max size of pallette</summary>
            [FieldOffset(688)]
            public Rgbquad __BmiColors150;
            /// <summary>max size of pallette</summary>
            [FieldOffset(692)]
            public Rgbquad __BmiColors151;
            /// <summary>max size of pallette</summary>
            [FieldOffset(696)]
            public Rgbquad __BmiColors152;
            /// <summary>max size of pallette</summary>
            [FieldOffset(700)]
            public Rgbquad __BmiColors153;
            /// <summary>max size of pallette</summary>
            [FieldOffset(704)]
            public Rgbquad __BmiColors154;
            /// <summary>max size of pallette</summary>
            [FieldOffset(708)]
            public Rgbquad __BmiColors155;
            /// <summary>max size of pallette</summary>
            [FieldOffset(712)]
            public Rgbquad __BmiColors156;
            /// <summary>max size of pallette</summary>
            [FieldOffset(716)]
            public Rgbquad __BmiColors157;
            /// <summary>max size of pallette</summary>
            [FieldOffset(720)]
            public Rgbquad __BmiColors158;
            /// <summary>max size of pallette</summary>
            [FieldOffset(724)]
            public Rgbquad __BmiColors159;
            /// <summary>max size of pallette</summary>
            [FieldOffset(728)]
            public Rgbquad __BmiColors160;
            /// <summary>max size of pallette</summary>
            [FieldOffset(732)]
            public Rgbquad __BmiColors161;
            /// <summary>max size of pallette</summary>
            [FieldOffset(736)]
            public Rgbquad __BmiColors162;
            /// <summary>max size of pallette</summary>
            [FieldOffset(740)]
            public Rgbquad __BmiColors163;
            /// <summary>max size of pallette</summary>
            [FieldOffset(744)]
            public Rgbquad __BmiColors164;
            /// <summary>max size of pallette</summary>
            [FieldOffset(748)]
            public Rgbquad __BmiColors165;
            /// <summary>max size of pallette</summary>
            [FieldOffset(752)]
            public Rgbquad __BmiColors166;
            /// <summary>max size of pallette</summary>
            [FieldOffset(756)]
            public Rgbquad __BmiColors167;
            /// <summary>max size of pallette</summary>
            [FieldOffset(760)]
            public Rgbquad __BmiColors168;
            /// <summary>max size of pallette</summary>
            [FieldOffset(764)]
            public Rgbquad __BmiColors169;
            /// <summary>max size of pallette</summary>
            [FieldOffset(768)]
            public Rgbquad __BmiColors170;
            /// <summary>max size of pallette</summary>
            [FieldOffset(772)]
            public Rgbquad __BmiColors171;
            /// <summary>max size of pallette</summary>
            [FieldOffset(776)]
            public Rgbquad __BmiColors172;
            /// <summary>max size of pallette</summary>
            [FieldOffset(780)]
            public Rgbquad __BmiColors173;
            /// <summary>max size of pallette</summary>
            [FieldOffset(784)]
            public Rgbquad __BmiColors174;
            /// <summary>max size of pallette</summary>
            [FieldOffset(788)]
            public Rgbquad __BmiColors175;
            /// <summary>max size of pallette</summary>
            [FieldOffset(792)]
            public Rgbquad __BmiColors176;
            /// <summary>max size of pallette</summary>
            [FieldOffset(796)]
            public Rgbquad __BmiColors177;
            /// <summary>max size of pallette</summary>
            [FieldOffset(800)]
            public Rgbquad __BmiColors178;
            /// <summary>max size of pallette</summary>
            [FieldOffset(804)]
            public Rgbquad __BmiColors179;
            /// <summary>max size of pallette</summary>
            [FieldOffset(808)]
            public Rgbquad __BmiColors180;
            /// <summary>max size of pallette</summary>
            [FieldOffset(812)]
            public Rgbquad __BmiColors181;
            /// <summary>max size of pallette</summary>
            [FieldOffset(816)]
            public Rgbquad __BmiColors182;
            /// <summary>max size of pallette</summary>
            [FieldOffset(820)]
            public Rgbquad __BmiColors183;
            /// <summary>max size of pallette</summary>
            [FieldOffset(824)]
            public Rgbquad __BmiColors184;
            /// <summary>max size of pallette</summary>
            [FieldOffset(828)]
            public Rgbquad __BmiColors185;
            /// <summary>max size of pallette</summary>
            [FieldOffset(832)]
            public Rgbquad __BmiColors186;
            /// <summary>max size of pallette</summary>
            [FieldOffset(836)]
            public Rgbquad __BmiColors187;
            /// <summary>max size of pallette</summary>
            [FieldOffset(840)]
            public Rgbquad __BmiColors188;
            /// <summary>max size of pallette</summary>
            [FieldOffset(844)]
            public Rgbquad __BmiColors189;
            /// <summary>max size of pallette</summary>
            [FieldOffset(848)]
            public Rgbquad __BmiColors190;
            /// <summary>max size of pallette</summary>
            [FieldOffset(852)]
            public Rgbquad __BmiColors191;
            /// <summary>max size of pallette</summary>
            [FieldOffset(856)]
            public Rgbquad __BmiColors192;
            /// <summary>max size of pallette</summary>
            [FieldOffset(860)]
            public Rgbquad __BmiColors193;
            /// <summary>max size of pallette</summary>
            [FieldOffset(864)]
            public Rgbquad __BmiColors194;
            /// <summary>max size of pallette</summary>
            [FieldOffset(868)]
            public Rgbquad __BmiColors195;
            /// <summary>max size of pallette</summary>
            [FieldOffset(872)]
            public Rgbquad __BmiColors196;
            /// <summary>max size of pallette</summary>
            [FieldOffset(876)]
            public Rgbquad __BmiColors197;
            /// <summary>max size of pallette</summary>
            [FieldOffset(880)]
            public Rgbquad __BmiColors198;
            /// <summary>max size of pallette</summary>
            [FieldOffset(884)]
            public Rgbquad __BmiColors199;
            /// <summary>max size of pallette</summary>
            [FieldOffset(888)]
            public Rgbquad __BmiColors200;
            /// <summary>max size of pallette</summary>
            [FieldOffset(892)]
            public Rgbquad __BmiColors201;
            /// <summary>max size of pallette</summary>
            [FieldOffset(896)]
            public Rgbquad __BmiColors202;
            /// <summary>max size of pallette</summary>
            [FieldOffset(900)]
            public Rgbquad __BmiColors203;
            /// <summary>max size of pallette</summary>
            [FieldOffset(904)]
            public Rgbquad __BmiColors204;
            /// <summary>max size of pallette</summary>
            [FieldOffset(908)]
            public Rgbquad __BmiColors205;
            /// <summary>max size of pallette</summary>
            [FieldOffset(912)]
            public Rgbquad __BmiColors206;
            /// <summary>max size of pallette</summary>
            [FieldOffset(916)]
            public Rgbquad __BmiColors207;
            /// <summary>max size of pallette</summary>
            [FieldOffset(920)]
            public Rgbquad __BmiColors208;
            /// <summary>max size of pallette</summary>
            [FieldOffset(924)]
            public Rgbquad __BmiColors209;
            /// <summary>max size of pallette</summary>
            [FieldOffset(928)]
            public Rgbquad __BmiColors210;
            /// <summary>max size of pallette</summary>
            [FieldOffset(932)]
            public Rgbquad __BmiColors211;
            /// <summary>max size of pallette</summary>
            [FieldOffset(936)]
            public Rgbquad __BmiColors212;
            /// <summary>max size of pallette</summary>
            [FieldOffset(940)]
            public Rgbquad __BmiColors213;
            /// <summary>max size of pallette</summary>
            [FieldOffset(944)]
            public Rgbquad __BmiColors214;
            /// <summary>max size of pallette</summary>
            [FieldOffset(948)]
            public Rgbquad __BmiColors215;
            /// <summary>max size of pallette</summary>
            [FieldOffset(952)]
            public Rgbquad __BmiColors216;
            /// <summary>max size of pallette</summary>
            [FieldOffset(956)]
            public Rgbquad __BmiColors217;
            /// <summary>max size of pallette</summary>
            [FieldOffset(960)]
            public Rgbquad __BmiColors218;
            /// <summary>max size of pallette</summary>
            [FieldOffset(964)]
            public Rgbquad __BmiColors219;
            /// <summary>max size of pallette</summary>
            [FieldOffset(968)]
            public Rgbquad __BmiColors220;
            /// <summary>max size of pallette</summary>
            [FieldOffset(972)]
            public Rgbquad __BmiColors221;
            /// <summary>max size of pallette</summary>
            [FieldOffset(976)]
            public Rgbquad __BmiColors222;
            /// <summary>max size of pallette</summary>
            [FieldOffset(980)]
            public Rgbquad __BmiColors223;
            /// <summary>max size of pallette</summary>
            [FieldOffset(984)]
            public Rgbquad __BmiColors224;
            /// <summary>max size of pallette</summary>
            [FieldOffset(988)]
            public Rgbquad __BmiColors225;
            /// <summary>max size of pallette</summary>
            [FieldOffset(992)]
            public Rgbquad __BmiColors226;
            /// <summary>max size of pallette</summary>
            [FieldOffset(996)]
            public Rgbquad __BmiColors227;
            /// <summary>max size of pallette</summary>
            [FieldOffset(1000)]
            public Rgbquad __BmiColors228;
            /// <summary>max size of pallette</summary>
            [FieldOffset(1004)]
            public Rgbquad __BmiColors229;
            /// <summary>max size of pallette</summary>
            [FieldOffset(1008)]
            public Rgbquad __BmiColors230;
            /// <summary>max size of pallette</summary>
            [FieldOffset(1012)]
            public Rgbquad __BmiColors231;
            /// <summary>max size of pallette</summary>
            [FieldOffset(1016)]
            public Rgbquad __BmiColors232;
            /// <summary>max size of pallette</summary>
            [FieldOffset(1020)]
            public Rgbquad __BmiColors233;
            /// <summary>max size of pallette</summary>
            [FieldOffset(1024)]
            public Rgbquad __BmiColors234;
            /// <summary>max size of pallette</summary>
            [FieldOffset(1028)]
            public Rgbquad __BmiColors235;
            /// <summary>max size of pallette</summary>
            [FieldOffset(1032)]
            public Rgbquad __BmiColors236;
            /// <summary>max size of pallette</summary>
            [FieldOffset(1036)]
            public Rgbquad __BmiColors237;
            /// <summary>max size of pallette</summary>
            [FieldOffset(1040)]
            public Rgbquad __BmiColors238;
            /// <summary>max size of pallette</summary>
            [FieldOffset(1044)]
            public Rgbquad __BmiColors239;
            /// <summary>max size of pallette</summary>
            [FieldOffset(1048)]
            public Rgbquad __BmiColors240;
            /// <summary>max size of pallette</summary>
            [FieldOffset(1052)]
            public Rgbquad __BmiColors241;
            /// <summary>max size of pallette</summary>
            [FieldOffset(1056)]
            public Rgbquad __BmiColors242;
            /// <summary>max size of pallette</summary>
            [FieldOffset(1060)]
            public Rgbquad __BmiColors243;
            /// <summary>max size of pallette</summary>
            [FieldOffset(1064)]
            public Rgbquad __BmiColors244;
            /// <summary>max size of pallette</summary>
            [FieldOffset(1068)]
            public Rgbquad __BmiColors245;
            /// <summary>max size of pallette</summary>
            [FieldOffset(1072)]
            public Rgbquad __BmiColors246;
            /// <summary>max size of pallette</summary>
            [FieldOffset(1076)]
            public Rgbquad __BmiColors247;
            /// <summary>max size of pallette</summary>
            [FieldOffset(1080)]
            public Rgbquad __BmiColors248;
            /// <summary>max size of pallette</summary>
            [FieldOffset(1084)]
            public Rgbquad __BmiColors249;
            /// <summary>max size of pallette</summary>
            [FieldOffset(1088)]
            public Rgbquad __BmiColors250;
            /// <summary>max size of pallette</summary>
            [FieldOffset(1092)]
            public Rgbquad __BmiColors251;
            /// <summary>max size of pallette</summary>
            [FieldOffset(1096)]
            public Rgbquad __BmiColors252;
            /// <summary>max size of pallette</summary>
            [FieldOffset(1100)]
            public Rgbquad __BmiColors253;
            /// <summary>max size of pallette</summary>
            [FieldOffset(1104)]
            public Rgbquad __BmiColors254;
            /// <summary>max size of pallette</summary>
            [FieldOffset(1108)]
            public Rgbquad __BmiColors255;
            /// <summary>
            /// First of three 4-byte mask ints; the copies treat this field and the two after it as
            /// one 12-byte block.
            /// </summary>
            [FieldOffset(88)]
            public int DwBitMasks;
            [FieldOffset(92)]
            public int __DwBitMasks1;
            [FieldOffset(96)]
            public int __DwBitMasks2;
            /// <summary>
            /// This field has its own native type, and its values move only through Truecolorinfo's
            /// marshalling methods.
            /// </summary>
            [FieldOffset(88)]
            public Truecolorinfo.__Native TrueColorInfo;
        }
    }
}
