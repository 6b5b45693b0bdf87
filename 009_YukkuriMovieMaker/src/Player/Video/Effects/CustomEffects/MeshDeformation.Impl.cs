/*
 * Fixes the exact byte image of a constant buffer for the nested EffectImpl class, which derives
 * from D2D1CustomShaderEffectImplBase<EffectImpl>, as one explicitly laid out struct with fields
 * and no methods. It holds 1,025 Vector2 point fields and six int fields, and FieldOffset pins
 * each of them to a byte position. The points come first, in 16-byte steps from offset 0. Then
 * four ints fill one 16-byte block at 16384, and two ints and the last point share the block at
 * 16400. No field overlaps another, and nothing in the struct limits how many points carry meaning
 * or what values they hold. In an instance made with new or default, any field left unassigned
 * reads as zero.
 */
using System.Numerics;
using System.Runtime.InteropServices;

namespace YukkuriMovieMaker.Player.Video.Effects.CustomEffects
{
    partial class MeshDeformation
    {
        partial class EffectImpl : D2D1CustomShaderEffectImplBase<EffectImpl>
        {
            [StructLayout(LayoutKind.Explicit)]
            partial struct ConstantBuffer
            {
                /// <summary>
                /// Each point takes a 16-byte slot even though a Vector2 holds only 8 bytes. This
                /// matches how HLSL places each element of a float2 array in a constant buffer at
                /// the start of its own 16-byte register. Point n (up to 1023) therefore sits at
                /// byte n * 16, for example point 3 at 48 and point 100 at 1600. Bytes 8 to 15 of
                /// every slot belong to no field. The layout is explicit, so only the FieldOffset
                /// values decide where a value lands. Declaration order and field names have no
                /// effect on the bytes.
                /// </summary>
                [FieldOffset(0)]
                public Vector2 Vertex0;
                /// <summary>
                /// Vertex1 starts 16 bytes after Vertex0, not 8, so bytes 8 to 15 lie unused
                /// between them. Vector2 stores X first and then Y, each as a 4-byte float, so
                /// Vertex1.X occupies bytes 16 to 19 and Vertex1.Y bytes 20 to 23.
                /// </summary>
                [FieldOffset(16)]
                public Vector2 Vertex1;
                /// <summary>
                /// Dividing an offset by 16 gives the 16-byte register a value starts in. Here 32 /
                /// 16 = 2, so Vertex2 takes the first 8 bytes of register 2 and leaves the other 8
                /// bytes, 40 to 47, empty.
                /// </summary>
                [FieldOffset(32)]
                public Vector2 Vertex2;
                /// <summary>
                /// Seen as an array of 4-byte floats, point n has X at float index 4n and Y at 4n +
                /// 1. For Vertex3 that is indices 12 and 13, bytes 48 to 55. Indices 14 and 15 fall
                /// in the unused half of its slot.
                /// </summary>
                [FieldOffset(48)]
                public Vector2 Vertex3;
                /// <summary>
                /// Code that writes points through a raw byte, float or Vector2 view of this struct
                /// has to step 16 bytes, four floats or two Vector2 values per point. A stride of 8
                /// bytes would put the second point into Vertex0's unused bytes at 8 and the third
                /// point into Vertex1 at 16. Vertex4 here at 64 would then receive the ninth point
                /// instead of the fifth.
                /// </summary>
                [FieldOffset(64)]
                public Vector2 Vertex4;
                /// <summary>
                /// Explicit layout lets value-type fields share bytes with no error when the type
                /// loads. A mistyped offset here, for example 64 instead of 80, would make Vertex5
                /// an alias of Vertex4, and every write to one would show up in the other.
                /// </summary>
                [FieldOffset(80)]
                public Vector2 Vertex5;
                [FieldOffset(96)]
                public Vector2 Vertex6;
                [FieldOffset(112)]
                public Vector2 Vertex7;
                /// <summary>
                /// 128 is 0x80 in hexadecimal. Each slot start in this run is a multiple of 16, so
                /// its hexadecimal form ends in 0. An offset that has drifted off the 16-byte grid,
                /// such as 0x88 for 136, shows up at once in that form.
                /// </summary>
                [FieldOffset(128)]
                public Vector2 Vertex8;
                /// <summary>
                /// Vertex9 covers bytes 144 to 151, and no field claims bytes 152 to 159. An
                /// instance created with new ConstantBuffer() or default starts with those bytes
                /// zero, as every byte of a default struct is zero.
                /// </summary>
                [FieldOffset(144)]
                public Vector2 Vertex9;
                [FieldOffset(160)]
                public Vector2 Vertex10;
                /// <summary>
                /// The fields are public and plain, so a point is set by assigning into a variable
                /// that holds the struct, for example buffer.Vertex11 = new Vector2(x, y).
                /// Assigning a field on a struct returned by a property is rejected by the
                /// compiler, because it would change only a temporary copy.
                /// </summary>
                [FieldOffset(176)]
                public Vector2 Vertex11;
                [FieldOffset(192)]
                public Vector2 Vertex12;
                [FieldOffset(208)]
                public Vector2 Vertex13;
                [FieldOffset(224)]
                public Vector2 Vertex14;
                /// <summary>
                /// Vertex15 is the last field with the Vertex prefix, and from index 16 on the
                /// fields carry a P prefix. The offsets keep the same 16-byte step across that
                /// change: 240 + 16 = 256 for P16.
                /// </summary>
                [FieldOffset(240)]
                public Vector2 Vertex15;
                /// <summary>
                /// 256 is 0x100, the end of 16 whole slots. The 16 Vertex-prefixed fields before it
                /// hold 16 * 8 = 128 bytes of point data, and the other 128 bytes of those slots
                /// are the unused halves.
                /// </summary>
                [FieldOffset(256)]
                public Vector2 P16;
                /// <summary>
                /// The offset still equals the number in the name times 16: 17 * 16 = 272. A quick
                /// check after any edit is that the FieldOffset divided by 16 gives the suffix, up
                /// to P1023.
                /// </summary>
                [FieldOffset(272)]
                public Vector2 P17;
                /// <summary>
                /// P18 at 288 = 18 * 16 begins register 18. P17's Y float ends at byte 279, so
                /// bytes 280 to 287 are the 8 unused bytes between P17 and this field.
                /// </summary>
                [FieldOffset(288)]
                public Vector2 P18;
                [FieldOffset(304)]
                public Vector2 P19;
                [FieldOffset(320)]
                public Vector2 P20;
                /// <summary>
                /// To find the owner of a byte b below 16384, take b / 16 for the point index and b
                /// % 16 for the position in its slot. Byte 340 gives 21 and 4, the first byte of
                /// P21.Y. Byte 346 gives 21 and 10, which no field owns.
                /// </summary>
                [FieldOffset(336)]
                public Vector2 P21;
                [FieldOffset(352)]
                public Vector2 P22;
                [FieldOffset(368)]
                public Vector2 P23;
                [FieldOffset(384)]
                public Vector2 P24;
                [FieldOffset(400)]
                public Vector2 P25;
                [FieldOffset(416)]
                public Vector2 P26;
                [FieldOffset(432)]
                public Vector2 P27;
                /// <summary>
                /// FieldOffset values are byte counts from the first byte of the struct, not
                /// element counts. So one point to the next in this run adds 16 to the value, not
                /// 1: P28 is at 448 = 0x1C0 and P29 at 464.
                /// </summary>
                [FieldOffset(448)]
                public Vector2 P28;
                [FieldOffset(464)]
                public Vector2 P29;
                [FieldOffset(480)]
                public Vector2 P30;
                [FieldOffset(496)]
                public Vector2 P31;
                /// <summary>
                /// 512 = 32 * 16 is the end of the first 32 slots. The 32 points in them use 256 of
                /// those 512 bytes and leave the other 256 empty, and that half-and-half split
                /// holds for any whole number of slots in this run.
                /// </summary>
                [FieldOffset(512)]
                public Vector2 P32;
                [FieldOffset(528)]
                public Vector2 P33;
                [FieldOffset(544)]
                public Vector2 P34;
                [FieldOffset(560)]
                public Vector2 P35;
                /// <summary>
                /// Vector2 and int are both unmanaged value types, and the struct's fields are only
                /// of those two kinds, so it counts as an unmanaged type. Its bytes can be read
                /// directly, for example through MemoryMarshal.AsBytes over a one-element span,
                /// with no marshalling step in between, and such a view shows the unused halves as
                /// well as the fields.
                /// </summary>
                [FieldOffset(576)]
                public Vector2 P36;
                [FieldOffset(592)]
                public Vector2 P37;
                [FieldOffset(608)]
                public Vector2 P38;
                [FieldOffset(624)]
                public Vector2 P39;
                [FieldOffset(640)]
                public Vector2 P40;
                [FieldOffset(656)]
                public Vector2 P41;
                [FieldOffset(672)]
                public Vector2 P42;
                [FieldOffset(688)]
                public Vector2 P43;
                [FieldOffset(704)]
                public Vector2 P44;
                [FieldOffset(720)]
                public Vector2 P45;
                [FieldOffset(736)]
                public Vector2 P46;
                [FieldOffset(752)]
                public Vector2 P47;
                /// <summary>
                /// 768 = 48 * 16. Viewed as a span of Vector2 values, each 16-byte slot holds two
                /// of them, so P48 is Vector2 index 96 and index 97 is the unused half. In such a
                /// view only the even indices of this run are fields.
                /// </summary>
                [FieldOffset(768)]
                public Vector2 P48;
                [FieldOffset(784)]
                public Vector2 P49;
                [FieldOffset(800)]
                public Vector2 P50;
                [FieldOffset(816)]
                public Vector2 P51;
                [FieldOffset(832)]
                public Vector2 P52;
                [FieldOffset(848)]
                public Vector2 P53;
                [FieldOffset(864)]
                public Vector2 P54;
                [FieldOffset(880)]
                public Vector2 P55;
                [FieldOffset(896)]
                public Vector2 P56;
                [FieldOffset(912)]
                public Vector2 P57;
                [FieldOffset(928)]
                public Vector2 P58;
                [FieldOffset(944)]
                public Vector2 P59;
                [FieldOffset(960)]
                public Vector2 P60;
                [FieldOffset(976)]
                public Vector2 P61;
                [FieldOffset(992)]
                public Vector2 P62;
                [FieldOffset(1008)]
                public Vector2 P63;
                /// <summary>
                /// 1024 = 0x400, one kibibyte, so the first 64 point slots fill exactly the first
                /// kibibyte. Each further 64 points add another kibibyte: P128 begins at 2048 and
                /// P192 at 3072.
                /// </summary>
                [FieldOffset(1024)]
                public Vector2 P64;
                [FieldOffset(1040)]
                public Vector2 P65;
                [FieldOffset(1056)]
                public Vector2 P66;
                [FieldOffset(1072)]
                public Vector2 P67;
                [FieldOffset(1088)]
                public Vector2 P68;
                [FieldOffset(1104)]
                public Vector2 P69;
                [FieldOffset(1120)]
                public Vector2 P70;
                [FieldOffset(1136)]
                public Vector2 P71;
                [FieldOffset(1152)]
                public Vector2 P72;
                [FieldOffset(1168)]
                public Vector2 P73;
                [FieldOffset(1184)]
                public Vector2 P74;
                [FieldOffset(1200)]
                public Vector2 P75;
                [FieldOffset(1216)]
                public Vector2 P76;
                [FieldOffset(1232)]
                public Vector2 P77;
                [FieldOffset(1248)]
                public Vector2 P78;
                [FieldOffset(1264)]
                public Vector2 P79;
                /// <summary>
                /// Each coordinate is a 32-bit float, which holds whole numbers exactly only up to
                /// 16,777,216. A double such as 16,777,217.0 cast to float and written into P80.X
                /// becomes 16,777,216. Fractional values lose digits much sooner as their size
                /// grows.
                /// </summary>
                [FieldOffset(1280)]
                public Vector2 P80;
                [FieldOffset(1296)]
                public Vector2 P81;
                [FieldOffset(1312)]
                public Vector2 P82;
                [FieldOffset(1328)]
                public Vector2 P83;
                [FieldOffset(1344)]
                public Vector2 P84;
                [FieldOffset(1360)]
                public Vector2 P85;
                [FieldOffset(1376)]
                public Vector2 P86;
                [FieldOffset(1392)]
                public Vector2 P87;
                [FieldOffset(1408)]
                public Vector2 P88;
                [FieldOffset(1424)]
                public Vector2 P89;
                [FieldOffset(1440)]
                public Vector2 P90;
                [FieldOffset(1456)]
                public Vector2 P91;
                [FieldOffset(1472)]
                public Vector2 P92;
                [FieldOffset(1488)]
                public Vector2 P93;
                [FieldOffset(1504)]
                public Vector2 P94;
                [FieldOffset(1520)]
                public Vector2 P95;
                /// <summary>
                /// P96 sits at 1536 = 96 * 16 = 0x600. Nothing in this struct checks the values it
                /// holds, so NaN, infinities and negative coordinates are stored exactly as
                /// assigned. Any range rule for the points has to be kept by the code that fills
                /// them.
                /// </summary>
                [FieldOffset(1536)]
                public Vector2 P96;
                [FieldOffset(1552)]
                public Vector2 P97;
                [FieldOffset(1568)]
                public Vector2 P98;
                [FieldOffset(1584)]
                public Vector2 P99;
                [FieldOffset(1600)]
                public Vector2 P100;
                [FieldOffset(1616)]
                public Vector2 P101;
                [FieldOffset(1632)]
                public Vector2 P102;
                [FieldOffset(1648)]
                public Vector2 P103;
                [FieldOffset(1664)]
                public Vector2 P104;
                [FieldOffset(1680)]
                public Vector2 P105;
                [FieldOffset(1696)]
                public Vector2 P106;
                [FieldOffset(1712)]
                public Vector2 P107;
                [FieldOffset(1728)]
                public Vector2 P108;
                [FieldOffset(1744)]
                public Vector2 P109;
                [FieldOffset(1760)]
                public Vector2 P110;
                [FieldOffset(1776)]
                public Vector2 P111;
                /// <summary>
                /// Reading an offset back to an index: 1792 / 16 = 112, which matches the P112
                /// suffix. The same division on the neighbouring offsets 1776 and 1808 gives 111
                /// and 113.
                /// </summary>
                [FieldOffset(1792)]
                public Vector2 P112;
                [FieldOffset(1808)]
                public Vector2 P113;
                [FieldOffset(1824)]
                public Vector2 P114;
                [FieldOffset(1840)]
                public Vector2 P115;
                [FieldOffset(1856)]
                public Vector2 P116;
                [FieldOffset(1872)]
                public Vector2 P117;
                [FieldOffset(1888)]
                public Vector2 P118;
                [FieldOffset(1904)]
                public Vector2 P119;
                [FieldOffset(1920)]
                public Vector2 P120;
                [FieldOffset(1936)]
                public Vector2 P121;
                [FieldOffset(1952)]
                public Vector2 P122;
                [FieldOffset(1968)]
                public Vector2 P123;
                [FieldOffset(1984)]
                public Vector2 P124;
                [FieldOffset(2000)]
                public Vector2 P125;
                [FieldOffset(2016)]
                public Vector2 P126;
                [FieldOffset(2032)]
                public Vector2 P127;
                /// <summary>
                /// 2048 = 0x800 marks one eighth of the 1,024-slot run, since 2048 * 8 = 16384, the
                /// offset where the int fields begin.
                /// </summary>
                [FieldOffset(2048)]
                public Vector2 P128;
                [FieldOffset(2064)]
                public Vector2 P129;
                [FieldOffset(2080)]
                public Vector2 P130;
                [FieldOffset(2096)]
                public Vector2 P131;
                [FieldOffset(2112)]
                public Vector2 P132;
                [FieldOffset(2128)]
                public Vector2 P133;
                [FieldOffset(2144)]
                public Vector2 P134;
                [FieldOffset(2160)]
                public Vector2 P135;
                [FieldOffset(2176)]
                public Vector2 P136;
                [FieldOffset(2192)]
                public Vector2 P137;
                [FieldOffset(2208)]
                public Vector2 P138;
                [FieldOffset(2224)]
                public Vector2 P139;
                [FieldOffset(2240)]
                public Vector2 P140;
                [FieldOffset(2256)]
                public Vector2 P141;
                [FieldOffset(2272)]
                public Vector2 P142;
                [FieldOffset(2288)]
                public Vector2 P143;
                /// <summary>
                /// As floats, P144.X is index 576 and P144.Y is index 577, since 2304 / 4 = 576.
                /// Indices 578 and 579 are the unused half of the slot.
                /// </summary>
                [FieldOffset(2304)]
                public Vector2 P144;
                [FieldOffset(2320)]
                public Vector2 P145;
                [FieldOffset(2336)]
                public Vector2 P146;
                [FieldOffset(2352)]
                public Vector2 P147;
                [FieldOffset(2368)]
                public Vector2 P148;
                [FieldOffset(2384)]
                public Vector2 P149;
                [FieldOffset(2400)]
                public Vector2 P150;
                [FieldOffset(2416)]
                public Vector2 P151;
                [FieldOffset(2432)]
                public Vector2 P152;
                [FieldOffset(2448)]
                public Vector2 P153;
                [FieldOffset(2464)]
                public Vector2 P154;
                [FieldOffset(2480)]
                public Vector2 P155;
                [FieldOffset(2496)]
                public Vector2 P156;
                [FieldOffset(2512)]
                public Vector2 P157;
                [FieldOffset(2528)]
                public Vector2 P158;
                [FieldOffset(2544)]
                public Vector2 P159;
                /// <summary>
                /// 2560 = 160 * 16 = 0xA00. The 160 slots before P160 take 2,560 bytes, of which
                /// 1,280 hold point data and 1,280 are unused.
                /// </summary>
                [FieldOffset(2560)]
                public Vector2 P160;
                [FieldOffset(2576)]
                public Vector2 P161;
                [FieldOffset(2592)]
                public Vector2 P162;
                [FieldOffset(2608)]
                public Vector2 P163;
                [FieldOffset(2624)]
                public Vector2 P164;
                [FieldOffset(2640)]
                public Vector2 P165;
                [FieldOffset(2656)]
                public Vector2 P166;
                [FieldOffset(2672)]
                public Vector2 P167;
                [FieldOffset(2688)]
                public Vector2 P168;
                [FieldOffset(2704)]
                public Vector2 P169;
                [FieldOffset(2720)]
                public Vector2 P170;
                [FieldOffset(2736)]
                public Vector2 P171;
                [FieldOffset(2752)]
                public Vector2 P172;
                [FieldOffset(2768)]
                public Vector2 P173;
                [FieldOffset(2784)]
                public Vector2 P174;
                [FieldOffset(2800)]
                public Vector2 P175;
                /// <summary>
                /// 2816 / 16 = 176 with no remainder. A remainder of 8 would place the field in
                /// what is otherwise the unused half of slot 176, between the data of P175 and the
                /// start of P177.
                /// </summary>
                [FieldOffset(2816)]
                public Vector2 P176;
                [FieldOffset(2832)]
                public Vector2 P177;
                [FieldOffset(2848)]
                public Vector2 P178;
                [FieldOffset(2864)]
                public Vector2 P179;
                [FieldOffset(2880)]
                public Vector2 P180;
                [FieldOffset(2896)]
                public Vector2 P181;
                [FieldOffset(2912)]
                public Vector2 P182;
                [FieldOffset(2928)]
                public Vector2 P183;
                [FieldOffset(2944)]
                public Vector2 P184;
                [FieldOffset(2960)]
                public Vector2 P185;
                [FieldOffset(2976)]
                public Vector2 P186;
                [FieldOffset(2992)]
                public Vector2 P187;
                [FieldOffset(3008)]
                public Vector2 P188;
                [FieldOffset(3024)]
                public Vector2 P189;
                [FieldOffset(3040)]
                public Vector2 P190;
                [FieldOffset(3056)]
                public Vector2 P191;
                /// <summary>
                /// 3072 = 0xC00, three kibibytes, reached after 192 slots. It is three sixteenths
                /// of the 16,384-byte point run, as 3072 / 16384 = 0.1875.
                /// </summary>
                [FieldOffset(3072)]
                public Vector2 P192;
                [FieldOffset(3088)]
                public Vector2 P193;
                [FieldOffset(3104)]
                public Vector2 P194;
                [FieldOffset(3120)]
                public Vector2 P195;
                [FieldOffset(3136)]
                public Vector2 P196;
                [FieldOffset(3152)]
                public Vector2 P197;
                [FieldOffset(3168)]
                public Vector2 P198;
                [FieldOffset(3184)]
                public Vector2 P199;
                [FieldOffset(3200)]
                public Vector2 P200;
                [FieldOffset(3216)]
                public Vector2 P201;
                [FieldOffset(3232)]
                public Vector2 P202;
                [FieldOffset(3248)]
                public Vector2 P203;
                [FieldOffset(3264)]
                public Vector2 P204;
                [FieldOffset(3280)]
                public Vector2 P205;
                [FieldOffset(3296)]
                public Vector2 P206;
                [FieldOffset(3312)]
                public Vector2 P207;
                /// <summary>
                /// 208 * 16 = 3328 = 0xD00. P208.Y lies at bytes 3332 to 3335, and the next field,
                /// P209, starts at 3344.
                /// </summary>
                [FieldOffset(3328)]
                public Vector2 P208;
                [FieldOffset(3344)]
                public Vector2 P209;
                [FieldOffset(3360)]
                public Vector2 P210;
                [FieldOffset(3376)]
                public Vector2 P211;
                [FieldOffset(3392)]
                public Vector2 P212;
                [FieldOffset(3408)]
                public Vector2 P213;
                [FieldOffset(3424)]
                public Vector2 P214;
                [FieldOffset(3440)]
                public Vector2 P215;
                [FieldOffset(3456)]
                public Vector2 P216;
                [FieldOffset(3472)]
                public Vector2 P217;
                [FieldOffset(3488)]
                public Vector2 P218;
                [FieldOffset(3504)]
                public Vector2 P219;
                [FieldOffset(3520)]
                public Vector2 P220;
                [FieldOffset(3536)]
                public Vector2 P221;
                [FieldOffset(3552)]
                public Vector2 P222;
                [FieldOffset(3568)]
                public Vector2 P223;
                /// <summary>
                /// 3584 = 224 * 16 = 0xE00. Seven eighths of the first 4,096 bytes come before this
                /// point, as 3584 / 4096 = 0.875.
                /// </summary>
                [FieldOffset(3584)]
                public Vector2 P224;
                [FieldOffset(3600)]
                public Vector2 P225;
                [FieldOffset(3616)]
                public Vector2 P226;
                [FieldOffset(3632)]
                public Vector2 P227;
                [FieldOffset(3648)]
                public Vector2 P228;
                [FieldOffset(3664)]
                public Vector2 P229;
                [FieldOffset(3680)]
                public Vector2 P230;
                [FieldOffset(3696)]
                public Vector2 P231;
                [FieldOffset(3712)]
                public Vector2 P232;
                [FieldOffset(3728)]
                public Vector2 P233;
                [FieldOffset(3744)]
                public Vector2 P234;
                [FieldOffset(3760)]
                public Vector2 P235;
                [FieldOffset(3776)]
                public Vector2 P236;
                [FieldOffset(3792)]
                public Vector2 P237;
                [FieldOffset(3808)]
                public Vector2 P238;
                [FieldOffset(3824)]
                public Vector2 P239;
                /// <summary>
                /// 3840 = 0xF00. P255 at 4080, 0xFF0, is the last slot inside the first four
                /// kibibytes, and P256 starts the next at 0x1000.
                /// </summary>
                [FieldOffset(3840)]
                public Vector2 P240;
                [FieldOffset(3856)]
                public Vector2 P241;
                [FieldOffset(3872)]
                public Vector2 P242;
                [FieldOffset(3888)]
                public Vector2 P243;
                [FieldOffset(3904)]
                public Vector2 P244;
                [FieldOffset(3920)]
                public Vector2 P245;
                [FieldOffset(3936)]
                public Vector2 P246;
                [FieldOffset(3952)]
                public Vector2 P247;
                [FieldOffset(3968)]
                public Vector2 P248;
                [FieldOffset(3984)]
                public Vector2 P249;
                [FieldOffset(4000)]
                public Vector2 P250;
                [FieldOffset(4016)]
                public Vector2 P251;
                [FieldOffset(4032)]
                public Vector2 P252;
                [FieldOffset(4048)]
                public Vector2 P253;
                [FieldOffset(4064)]
                public Vector2 P254;
                [FieldOffset(4080)]
                public Vector2 P255;
                /// <summary>
                /// 4096 = 0x1000 = 256 * 16, one quarter of the 16,384-byte point run. P256 through
                /// P511 make up the second quarter, which ends just before P512 at 8192.
                /// </summary>
                [FieldOffset(4096)]
                public Vector2 P256;
                [FieldOffset(4112)]
                public Vector2 P257;
                [FieldOffset(4128)]
                public Vector2 P258;
                [FieldOffset(4144)]
                public Vector2 P259;
                [FieldOffset(4160)]
                public Vector2 P260;
                [FieldOffset(4176)]
                public Vector2 P261;
                [FieldOffset(4192)]
                public Vector2 P262;
                [FieldOffset(4208)]
                public Vector2 P263;
                [FieldOffset(4224)]
                public Vector2 P264;
                [FieldOffset(4240)]
                public Vector2 P265;
                [FieldOffset(4256)]
                public Vector2 P266;
                [FieldOffset(4272)]
                public Vector2 P267;
                [FieldOffset(4288)]
                public Vector2 P268;
                [FieldOffset(4304)]
                public Vector2 P269;
                [FieldOffset(4320)]
                public Vector2 P270;
                [FieldOffset(4336)]
                public Vector2 P271;
                /// <summary>
                /// 4352 = 272 * 16. As a byte lookup, byte 4360 gives 4360 / 16 = 272 with
                /// remainder 8, so it lies in P272's unused half and belongs to no field.
                /// </summary>
                [FieldOffset(4352)]
                public Vector2 P272;
                [FieldOffset(4368)]
                public Vector2 P273;
                [FieldOffset(4384)]
                public Vector2 P274;
                [FieldOffset(4400)]
                public Vector2 P275;
                [FieldOffset(4416)]
                public Vector2 P276;
                [FieldOffset(4432)]
                public Vector2 P277;
                [FieldOffset(4448)]
                public Vector2 P278;
                [FieldOffset(4464)]
                public Vector2 P279;
                [FieldOffset(4480)]
                public Vector2 P280;
                [FieldOffset(4496)]
                public Vector2 P281;
                [FieldOffset(4512)]
                public Vector2 P282;
                [FieldOffset(4528)]
                public Vector2 P283;
                [FieldOffset(4544)]
                public Vector2 P284;
                [FieldOffset(4560)]
                public Vector2 P285;
                [FieldOffset(4576)]
                public Vector2 P286;
                [FieldOffset(4592)]
                public Vector2 P287;
                /// <summary>
                /// P288 at 4608 = 288 * 16 = 0x1200. Its X float occupies bytes 4608 to 4611 and
                /// its Y float bytes 4612 to 4615.
                /// </summary>
                [FieldOffset(4608)]
                public Vector2 P288;
                [FieldOffset(4624)]
                public Vector2 P289;
                [FieldOffset(4640)]
                public Vector2 P290;
                [FieldOffset(4656)]
                public Vector2 P291;
                [FieldOffset(4672)]
                public Vector2 P292;
                [FieldOffset(4688)]
                public Vector2 P293;
                [FieldOffset(4704)]
                public Vector2 P294;
                [FieldOffset(4720)]
                public Vector2 P295;
                [FieldOffset(4736)]
                public Vector2 P296;
                [FieldOffset(4752)]
                public Vector2 P297;
                [FieldOffset(4768)]
                public Vector2 P298;
                [FieldOffset(4784)]
                public Vector2 P299;
                [FieldOffset(4800)]
                public Vector2 P300;
                [FieldOffset(4816)]
                public Vector2 P301;
                [FieldOffset(4832)]
                public Vector2 P302;
                [FieldOffset(4848)]
                public Vector2 P303;
                /// <summary>
                /// 4864 = 304 * 16. Viewed as Vector2 values, P304 is index 608, and index 609 is
                /// the empty half of its slot.
                /// </summary>
                [FieldOffset(4864)]
                public Vector2 P304;
                [FieldOffset(4880)]
                public Vector2 P305;
                [FieldOffset(4896)]
                public Vector2 P306;
                [FieldOffset(4912)]
                public Vector2 P307;
                [FieldOffset(4928)]
                public Vector2 P308;
                [FieldOffset(4944)]
                public Vector2 P309;
                [FieldOffset(4960)]
                public Vector2 P310;
                [FieldOffset(4976)]
                public Vector2 P311;
                [FieldOffset(4992)]
                public Vector2 P312;
                [FieldOffset(5008)]
                public Vector2 P313;
                [FieldOffset(5024)]
                public Vector2 P314;
                [FieldOffset(5040)]
                public Vector2 P315;
                [FieldOffset(5056)]
                public Vector2 P316;
                [FieldOffset(5072)]
                public Vector2 P317;
                [FieldOffset(5088)]
                public Vector2 P318;
                [FieldOffset(5104)]
                public Vector2 P319;
                /// <summary>
                /// 5120 = 5 * 1024, so P320 starts the sixth kibibyte. Each kibibyte of this run
                /// carries 64 points, and 320 / 64 = 5.
                /// </summary>
                [FieldOffset(5120)]
                public Vector2 P320;
                [FieldOffset(5136)]
                public Vector2 P321;
                [FieldOffset(5152)]
                public Vector2 P322;
                [FieldOffset(5168)]
                public Vector2 P323;
                [FieldOffset(5184)]
                public Vector2 P324;
                [FieldOffset(5200)]
                public Vector2 P325;
                [FieldOffset(5216)]
                public Vector2 P326;
                [FieldOffset(5232)]
                public Vector2 P327;
                [FieldOffset(5248)]
                public Vector2 P328;
                [FieldOffset(5264)]
                public Vector2 P329;
                [FieldOffset(5280)]
                public Vector2 P330;
                [FieldOffset(5296)]
                public Vector2 P331;
                [FieldOffset(5312)]
                public Vector2 P332;
                [FieldOffset(5328)]
                public Vector2 P333;
                [FieldOffset(5344)]
                public Vector2 P334;
                [FieldOffset(5360)]
                public Vector2 P335;
                /// <summary>
                /// 5376 = 336 * 16. The 336 slots before P336 contain 336 * 8 = 2,688 bytes of
                /// point data and as many unused bytes.
                /// </summary>
                [FieldOffset(5376)]
                public Vector2 P336;
                [FieldOffset(5392)]
                public Vector2 P337;
                [FieldOffset(5408)]
                public Vector2 P338;
                [FieldOffset(5424)]
                public Vector2 P339;
                [FieldOffset(5440)]
                public Vector2 P340;
                [FieldOffset(5456)]
                public Vector2 P341;
                [FieldOffset(5472)]
                public Vector2 P342;
                [FieldOffset(5488)]
                public Vector2 P343;
                [FieldOffset(5504)]
                public Vector2 P344;
                [FieldOffset(5520)]
                public Vector2 P345;
                [FieldOffset(5536)]
                public Vector2 P346;
                [FieldOffset(5552)]
                public Vector2 P347;
                [FieldOffset(5568)]
                public Vector2 P348;
                [FieldOffset(5584)]
                public Vector2 P349;
                [FieldOffset(5600)]
                public Vector2 P350;
                [FieldOffset(5616)]
                public Vector2 P351;
                /// <summary>
                /// P352 begins register 352, as 5632 / 16 = 352. A view that indexes 16-byte
                /// blocks, such as a span of Vector4, reaches this point at index 352. There P352
                /// fills its X and Y, and the unused bytes fill its Z and W.
                /// </summary>
                [FieldOffset(5632)]
                public Vector2 P352;
                [FieldOffset(5648)]
                public Vector2 P353;
                [FieldOffset(5664)]
                public Vector2 P354;
                [FieldOffset(5680)]
                public Vector2 P355;
                [FieldOffset(5696)]
                public Vector2 P356;
                [FieldOffset(5712)]
                public Vector2 P357;
                [FieldOffset(5728)]
                public Vector2 P358;
                [FieldOffset(5744)]
                public Vector2 P359;
                [FieldOffset(5760)]
                public Vector2 P360;
                [FieldOffset(5776)]
                public Vector2 P361;
                [FieldOffset(5792)]
                public Vector2 P362;
                [FieldOffset(5808)]
                public Vector2 P363;
                [FieldOffset(5824)]
                public Vector2 P364;
                [FieldOffset(5840)]
                public Vector2 P365;
                [FieldOffset(5856)]
                public Vector2 P366;
                [FieldOffset(5872)]
                public Vector2 P367;
                /// <summary>
                /// 5888 = 368 * 16 = 0x1700. A mistyped offset such as 5898 would not be a multiple
                /// of 16. It would put P368 at bytes 5898 to 5905, and its last two bytes would
                /// overlap P369.X at 5904 and 5905.
                /// </summary>
                [FieldOffset(5888)]
                public Vector2 P368;
                [FieldOffset(5904)]
                public Vector2 P369;
                [FieldOffset(5920)]
                public Vector2 P370;
                [FieldOffset(5936)]
                public Vector2 P371;
                [FieldOffset(5952)]
                public Vector2 P372;
                [FieldOffset(5968)]
                public Vector2 P373;
                [FieldOffset(5984)]
                public Vector2 P374;
                [FieldOffset(6000)]
                public Vector2 P375;
                [FieldOffset(6016)]
                public Vector2 P376;
                [FieldOffset(6032)]
                public Vector2 P377;
                [FieldOffset(6048)]
                public Vector2 P378;
                [FieldOffset(6064)]
                public Vector2 P379;
                [FieldOffset(6080)]
                public Vector2 P380;
                [FieldOffset(6096)]
                public Vector2 P381;
                [FieldOffset(6112)]
                public Vector2 P382;
                [FieldOffset(6128)]
                public Vector2 P383;
                /// <summary>
                /// 6144 = 0x1800 = 384 * 16, three eighths of the point run, as 6144 / 16384 =
                /// 0.375.
                /// </summary>
                [FieldOffset(6144)]
                public Vector2 P384;
                [FieldOffset(6160)]
                public Vector2 P385;
                [FieldOffset(6176)]
                public Vector2 P386;
                [FieldOffset(6192)]
                public Vector2 P387;
                [FieldOffset(6208)]
                public Vector2 P388;
                [FieldOffset(6224)]
                public Vector2 P389;
                [FieldOffset(6240)]
                public Vector2 P390;
                [FieldOffset(6256)]
                public Vector2 P391;
                [FieldOffset(6272)]
                public Vector2 P392;
                [FieldOffset(6288)]
                public Vector2 P393;
                [FieldOffset(6304)]
                public Vector2 P394;
                [FieldOffset(6320)]
                public Vector2 P395;
                [FieldOffset(6336)]
                public Vector2 P396;
                [FieldOffset(6352)]
                public Vector2 P397;
                [FieldOffset(6368)]
                public Vector2 P398;
                [FieldOffset(6384)]
                public Vector2 P399;
                /// <summary>
                /// P400 at 6400: 400 * 16 = 6400. In float units that is index 1600, so X is float
                /// 1600 and Y is float 1601.
                /// </summary>
                [FieldOffset(6400)]
                public Vector2 P400;
                [FieldOffset(6416)]
                public Vector2 P401;
                [FieldOffset(6432)]
                public Vector2 P402;
                [FieldOffset(6448)]
                public Vector2 P403;
                [FieldOffset(6464)]
                public Vector2 P404;
                [FieldOffset(6480)]
                public Vector2 P405;
                [FieldOffset(6496)]
                public Vector2 P406;
                [FieldOffset(6512)]
                public Vector2 P407;
                [FieldOffset(6528)]
                public Vector2 P408;
                [FieldOffset(6544)]
                public Vector2 P409;
                [FieldOffset(6560)]
                public Vector2 P410;
                [FieldOffset(6576)]
                public Vector2 P411;
                [FieldOffset(6592)]
                public Vector2 P412;
                [FieldOffset(6608)]
                public Vector2 P413;
                [FieldOffset(6624)]
                public Vector2 P414;
                [FieldOffset(6640)]
                public Vector2 P415;
                /// <summary>
                /// 6656 = 416 * 16 = 0x1A00. From here to the halfway offset 8192 there are 96 more
                /// slots, 1,536 bytes, ending with P511.
                /// </summary>
                [FieldOffset(6656)]
                public Vector2 P416;
                [FieldOffset(6672)]
                public Vector2 P417;
                [FieldOffset(6688)]
                public Vector2 P418;
                [FieldOffset(6704)]
                public Vector2 P419;
                [FieldOffset(6720)]
                public Vector2 P420;
                [FieldOffset(6736)]
                public Vector2 P421;
                [FieldOffset(6752)]
                public Vector2 P422;
                [FieldOffset(6768)]
                public Vector2 P423;
                [FieldOffset(6784)]
                public Vector2 P424;
                [FieldOffset(6800)]
                public Vector2 P425;
                [FieldOffset(6816)]
                public Vector2 P426;
                [FieldOffset(6832)]
                public Vector2 P427;
                [FieldOffset(6848)]
                public Vector2 P428;
                [FieldOffset(6864)]
                public Vector2 P429;
                [FieldOffset(6880)]
                public Vector2 P430;
                [FieldOffset(6896)]
                public Vector2 P431;
                /// <summary>
                /// 6912 = 432 * 16. Byte 6920, which is 6912 + 8, is the first unused byte of this
                /// slot, and P433 begins at 6928.
                /// </summary>
                [FieldOffset(6912)]
                public Vector2 P432;
                [FieldOffset(6928)]
                public Vector2 P433;
                [FieldOffset(6944)]
                public Vector2 P434;
                [FieldOffset(6960)]
                public Vector2 P435;
                [FieldOffset(6976)]
                public Vector2 P436;
                [FieldOffset(6992)]
                public Vector2 P437;
                [FieldOffset(7008)]
                public Vector2 P438;
                [FieldOffset(7024)]
                public Vector2 P439;
                [FieldOffset(7040)]
                public Vector2 P440;
                [FieldOffset(7056)]
                public Vector2 P441;
                [FieldOffset(7072)]
                public Vector2 P442;
                [FieldOffset(7088)]
                public Vector2 P443;
                [FieldOffset(7104)]
                public Vector2 P444;
                [FieldOffset(7120)]
                public Vector2 P445;
                [FieldOffset(7136)]
                public Vector2 P446;
                [FieldOffset(7152)]
                public Vector2 P447;
                /// <summary>
                /// 7168 = 7 * 1024 = 0x1C00. P448 opens the eighth kibibyte, as 448 / 64 = 7.
                /// </summary>
                [FieldOffset(7168)]
                public Vector2 P448;
                [FieldOffset(7184)]
                public Vector2 P449;
                [FieldOffset(7200)]
                public Vector2 P450;
                [FieldOffset(7216)]
                public Vector2 P451;
                [FieldOffset(7232)]
                public Vector2 P452;
                [FieldOffset(7248)]
                public Vector2 P453;
                [FieldOffset(7264)]
                public Vector2 P454;
                [FieldOffset(7280)]
                public Vector2 P455;
                [FieldOffset(7296)]
                public Vector2 P456;
                [FieldOffset(7312)]
                public Vector2 P457;
                [FieldOffset(7328)]
                public Vector2 P458;
                [FieldOffset(7344)]
                public Vector2 P459;
                [FieldOffset(7360)]
                public Vector2 P460;
                [FieldOffset(7376)]
                public Vector2 P461;
                [FieldOffset(7392)]
                public Vector2 P462;
                [FieldOffset(7408)]
                public Vector2 P463;
                /// <summary>
                /// P464 at 7424 = 464 * 16. A Vector4 view reads it at index 464, where X and Y are
                /// P464 and Z and W are the unused bytes 7432 to 7439.
                /// </summary>
                [FieldOffset(7424)]
                public Vector2 P464;
                [FieldOffset(7440)]
                public Vector2 P465;
                [FieldOffset(7456)]
                public Vector2 P466;
                [FieldOffset(7472)]
                public Vector2 P467;
                [FieldOffset(7488)]
                public Vector2 P468;
                [FieldOffset(7504)]
                public Vector2 P469;
                [FieldOffset(7520)]
                public Vector2 P470;
                [FieldOffset(7536)]
                public Vector2 P471;
                [FieldOffset(7552)]
                public Vector2 P472;
                [FieldOffset(7568)]
                public Vector2 P473;
                [FieldOffset(7584)]
                public Vector2 P474;
                [FieldOffset(7600)]
                public Vector2 P475;
                [FieldOffset(7616)]
                public Vector2 P476;
                [FieldOffset(7632)]
                public Vector2 P477;
                [FieldOffset(7648)]
                public Vector2 P478;
                [FieldOffset(7664)]
                public Vector2 P479;
                /// <summary>
                /// 7680 = 480 * 16 = 0x1E00. Only 32 slots, 512 bytes, remain before the halfway
                /// offset 8192.
                /// </summary>
                [FieldOffset(7680)]
                public Vector2 P480;
                [FieldOffset(7696)]
                public Vector2 P481;
                [FieldOffset(7712)]
                public Vector2 P482;
                [FieldOffset(7728)]
                public Vector2 P483;
                [FieldOffset(7744)]
                public Vector2 P484;
                [FieldOffset(7760)]
                public Vector2 P485;
                [FieldOffset(7776)]
                public Vector2 P486;
                [FieldOffset(7792)]
                public Vector2 P487;
                [FieldOffset(7808)]
                public Vector2 P488;
                [FieldOffset(7824)]
                public Vector2 P489;
                [FieldOffset(7840)]
                public Vector2 P490;
                [FieldOffset(7856)]
                public Vector2 P491;
                [FieldOffset(7872)]
                public Vector2 P492;
                [FieldOffset(7888)]
                public Vector2 P493;
                [FieldOffset(7904)]
                public Vector2 P494;
                [FieldOffset(7920)]
                public Vector2 P495;
                /// <summary>
                /// 7936 = 496 * 16. Viewed as a span of Vector2 values, P496 is index 992, and
                /// index 993 is its unused half.
                /// </summary>
                [FieldOffset(7936)]
                public Vector2 P496;
                [FieldOffset(7952)]
                public Vector2 P497;
                [FieldOffset(7968)]
                public Vector2 P498;
                [FieldOffset(7984)]
                public Vector2 P499;
                [FieldOffset(8000)]
                public Vector2 P500;
                [FieldOffset(8016)]
                public Vector2 P501;
                [FieldOffset(8032)]
                public Vector2 P502;
                [FieldOffset(8048)]
                public Vector2 P503;
                [FieldOffset(8064)]
                public Vector2 P504;
                [FieldOffset(8080)]
                public Vector2 P505;
                [FieldOffset(8096)]
                public Vector2 P506;
                [FieldOffset(8112)]
                public Vector2 P507;
                [FieldOffset(8128)]
                public Vector2 P508;
                [FieldOffset(8144)]
                public Vector2 P509;
                [FieldOffset(8160)]
                public Vector2 P510;
                /// <summary>
                /// P511 at 8176 is the last slot before the halfway offset. Its data ends at byte
                /// 8183, and 8176 + 16 = 8192 is where P512 begins.
                /// </summary>
                [FieldOffset(8176)]
                public Vector2 P511;
                /// <summary>
                /// Offset 8192 = 512 * 16, the halfway mark of the 1,024 point slots by index.
                /// </summary>
                [FieldOffset(8192)]
                public Vector2 P512;
                /// <summary>
                /// 8208 = 513 * 16. Past the halfway mark the suffix-times-16 rule still gives the
                /// offset, and bytes 8216 to 8223 are this slot's unused half.
                /// </summary>
                [FieldOffset(8208)]
                public Vector2 P513;
                [FieldOffset(8224)]
                public Vector2 P514;
                [FieldOffset(8240)]
                public Vector2 P515;
                [FieldOffset(8256)]
                public Vector2 P516;
                [FieldOffset(8272)]
                public Vector2 P517;
                [FieldOffset(8288)]
                public Vector2 P518;
                [FieldOffset(8304)]
                public Vector2 P519;
                [FieldOffset(8320)]
                public Vector2 P520;
                [FieldOffset(8336)]
                public Vector2 P521;
                [FieldOffset(8352)]
                public Vector2 P522;
                [FieldOffset(8368)]
                public Vector2 P523;
                [FieldOffset(8384)]
                public Vector2 P524;
                [FieldOffset(8400)]
                public Vector2 P525;
                [FieldOffset(8416)]
                public Vector2 P526;
                [FieldOffset(8432)]
                public Vector2 P527;
                [FieldOffset(8448)]
                public Vector2 P528;
                /// <summary>
                /// 8464 = 529 * 16 = 0x2110. Its hexadecimal form still ends in 0, as a slot start
                /// should.
                /// </summary>
                [FieldOffset(8464)]
                public Vector2 P529;
                [FieldOffset(8480)]
                public Vector2 P530;
                [FieldOffset(8496)]
                public Vector2 P531;
                [FieldOffset(8512)]
                public Vector2 P532;
                [FieldOffset(8528)]
                public Vector2 P533;
                [FieldOffset(8544)]
                public Vector2 P534;
                [FieldOffset(8560)]
                public Vector2 P535;
                [FieldOffset(8576)]
                public Vector2 P536;
                [FieldOffset(8592)]
                public Vector2 P537;
                [FieldOffset(8608)]
                public Vector2 P538;
                [FieldOffset(8624)]
                public Vector2 P539;
                [FieldOffset(8640)]
                public Vector2 P540;
                [FieldOffset(8656)]
                public Vector2 P541;
                [FieldOffset(8672)]
                public Vector2 P542;
                [FieldOffset(8688)]
                public Vector2 P543;
                [FieldOffset(8704)]
                public Vector2 P544;
                /// <summary>
                /// 8720 / 16 = 545. Looking up byte 8725 gives slot 545 with remainder 5, which is
                /// the second byte of P545.Y.
                /// </summary>
                [FieldOffset(8720)]
                public Vector2 P545;
                [FieldOffset(8736)]
                public Vector2 P546;
                [FieldOffset(8752)]
                public Vector2 P547;
                [FieldOffset(8768)]
                public Vector2 P548;
                [FieldOffset(8784)]
                public Vector2 P549;
                [FieldOffset(8800)]
                public Vector2 P550;
                [FieldOffset(8816)]
                public Vector2 P551;
                [FieldOffset(8832)]
                public Vector2 P552;
                [FieldOffset(8848)]
                public Vector2 P553;
                [FieldOffset(8864)]
                public Vector2 P554;
                [FieldOffset(8880)]
                public Vector2 P555;
                [FieldOffset(8896)]
                public Vector2 P556;
                [FieldOffset(8912)]
                public Vector2 P557;
                [FieldOffset(8928)]
                public Vector2 P558;
                [FieldOffset(8944)]
                public Vector2 P559;
                [FieldOffset(8960)]
                public Vector2 P560;
                /// <summary>
                /// P561 at 8976 begins register 561, the same number as its suffix. Its X float
                /// covers bytes 8976 to 8979.
                /// </summary>
                [FieldOffset(8976)]
                public Vector2 P561;
                [FieldOffset(8992)]
                public Vector2 P562;
                [FieldOffset(9008)]
                public Vector2 P563;
                [FieldOffset(9024)]
                public Vector2 P564;
                [FieldOffset(9040)]
                public Vector2 P565;
                [FieldOffset(9056)]
                public Vector2 P566;
                [FieldOffset(9072)]
                public Vector2 P567;
                [FieldOffset(9088)]
                public Vector2 P568;
                [FieldOffset(9104)]
                public Vector2 P569;
                [FieldOffset(9120)]
                public Vector2 P570;
                [FieldOffset(9136)]
                public Vector2 P571;
                [FieldOffset(9152)]
                public Vector2 P572;
                [FieldOffset(9168)]
                public Vector2 P573;
                [FieldOffset(9184)]
                public Vector2 P574;
                [FieldOffset(9200)]
                public Vector2 P575;
                /// <summary>
                /// 9216 = 9 * 1024 = 576 * 16. P576 starts the tenth kibibyte, as 576 / 64 = 9.
                /// </summary>
                [FieldOffset(9216)]
                public Vector2 P576;
                [FieldOffset(9232)]
                public Vector2 P577;
                [FieldOffset(9248)]
                public Vector2 P578;
                [FieldOffset(9264)]
                public Vector2 P579;
                [FieldOffset(9280)]
                public Vector2 P580;
                [FieldOffset(9296)]
                public Vector2 P581;
                [FieldOffset(9312)]
                public Vector2 P582;
                [FieldOffset(9328)]
                public Vector2 P583;
                [FieldOffset(9344)]
                public Vector2 P584;
                [FieldOffset(9360)]
                public Vector2 P585;
                [FieldOffset(9376)]
                public Vector2 P586;
                [FieldOffset(9392)]
                public Vector2 P587;
                [FieldOffset(9408)]
                public Vector2 P588;
                [FieldOffset(9424)]
                public Vector2 P589;
                [FieldOffset(9440)]
                public Vector2 P590;
                [FieldOffset(9456)]
                public Vector2 P591;
                /// <summary>
                /// 9472 = 592 * 16. As float indices, P592.X is 2368 and P592.Y is 2369.
                /// </summary>
                [FieldOffset(9472)]
                public Vector2 P592;
                [FieldOffset(9488)]
                public Vector2 P593;
                [FieldOffset(9504)]
                public Vector2 P594;
                [FieldOffset(9520)]
                public Vector2 P595;
                [FieldOffset(9536)]
                public Vector2 P596;
                [FieldOffset(9552)]
                public Vector2 P597;
                [FieldOffset(9568)]
                public Vector2 P598;
                [FieldOffset(9584)]
                public Vector2 P599;
                [FieldOffset(9600)]
                public Vector2 P600;
                [FieldOffset(9616)]
                public Vector2 P601;
                [FieldOffset(9632)]
                public Vector2 P602;
                [FieldOffset(9648)]
                public Vector2 P603;
                [FieldOffset(9664)]
                public Vector2 P604;
                [FieldOffset(9680)]
                public Vector2 P605;
                [FieldOffset(9696)]
                public Vector2 P606;
                [FieldOffset(9712)]
                public Vector2 P607;
                /// <summary>
                /// 9728 = 608 * 16 = 0x2600. Counted from P512 at 8192, this is 96 slots past the
                /// halfway mark: (9728 - 8192) / 16 = 96.
                /// </summary>
                [FieldOffset(9728)]
                public Vector2 P608;
                [FieldOffset(9744)]
                public Vector2 P609;
                [FieldOffset(9760)]
                public Vector2 P610;
                [FieldOffset(9776)]
                public Vector2 P611;
                [FieldOffset(9792)]
                public Vector2 P612;
                [FieldOffset(9808)]
                public Vector2 P613;
                [FieldOffset(9824)]
                public Vector2 P614;
                [FieldOffset(9840)]
                public Vector2 P615;
                [FieldOffset(9856)]
                public Vector2 P616;
                [FieldOffset(9872)]
                public Vector2 P617;
                [FieldOffset(9888)]
                public Vector2 P618;
                [FieldOffset(9904)]
                public Vector2 P619;
                [FieldOffset(9920)]
                public Vector2 P620;
                [FieldOffset(9936)]
                public Vector2 P621;
                [FieldOffset(9952)]
                public Vector2 P622;
                [FieldOffset(9968)]
                public Vector2 P623;
                [FieldOffset(9984)]
                public Vector2 P624;
                /// <summary>
                /// 10000 = 625 * 16, and in hexadecimal it is 0x2710. The hexadecimal form ends in
                /// 0, as a multiple of 16 must.
                /// </summary>
                [FieldOffset(10000)]
                public Vector2 P625;
                [FieldOffset(10016)]
                public Vector2 P626;
                [FieldOffset(10032)]
                public Vector2 P627;
                [FieldOffset(10048)]
                public Vector2 P628;
                [FieldOffset(10064)]
                public Vector2 P629;
                [FieldOffset(10080)]
                public Vector2 P630;
                [FieldOffset(10096)]
                public Vector2 P631;
                [FieldOffset(10112)]
                public Vector2 P632;
                [FieldOffset(10128)]
                public Vector2 P633;
                [FieldOffset(10144)]
                public Vector2 P634;
                [FieldOffset(10160)]
                public Vector2 P635;
                [FieldOffset(10176)]
                public Vector2 P636;
                [FieldOffset(10192)]
                public Vector2 P637;
                [FieldOffset(10208)]
                public Vector2 P638;
                [FieldOffset(10224)]
                public Vector2 P639;
                /// <summary>
                /// 10240 = 10 * 1024 = 0x2800. P640 opens the eleventh kibibyte.
                /// </summary>
                [FieldOffset(10240)]
                public Vector2 P640;
                [FieldOffset(10256)]
                public Vector2 P641;
                [FieldOffset(10272)]
                public Vector2 P642;
                [FieldOffset(10288)]
                public Vector2 P643;
                [FieldOffset(10304)]
                public Vector2 P644;
                [FieldOffset(10320)]
                public Vector2 P645;
                [FieldOffset(10336)]
                public Vector2 P646;
                [FieldOffset(10352)]
                public Vector2 P647;
                [FieldOffset(10368)]
                public Vector2 P648;
                [FieldOffset(10384)]
                public Vector2 P649;
                [FieldOffset(10400)]
                public Vector2 P650;
                [FieldOffset(10416)]
                public Vector2 P651;
                [FieldOffset(10432)]
                public Vector2 P652;
                [FieldOffset(10448)]
                public Vector2 P653;
                [FieldOffset(10464)]
                public Vector2 P654;
                [FieldOffset(10480)]
                public Vector2 P655;
                /// <summary>
                /// 10496 = 656 * 16. The 656 slots before it hold 5,248 bytes of point data and
                /// 5,248 unused bytes.
                /// </summary>
                [FieldOffset(10496)]
                public Vector2 P656;
                [FieldOffset(10512)]
                public Vector2 P657;
                [FieldOffset(10528)]
                public Vector2 P658;
                [FieldOffset(10544)]
                public Vector2 P659;
                [FieldOffset(10560)]
                public Vector2 P660;
                [FieldOffset(10576)]
                public Vector2 P661;
                [FieldOffset(10592)]
                public Vector2 P662;
                [FieldOffset(10608)]
                public Vector2 P663;
                [FieldOffset(10624)]
                public Vector2 P664;
                [FieldOffset(10640)]
                public Vector2 P665;
                [FieldOffset(10656)]
                public Vector2 P666;
                [FieldOffset(10672)]
                public Vector2 P667;
                [FieldOffset(10688)]
                public Vector2 P668;
                [FieldOffset(10704)]
                public Vector2 P669;
                [FieldOffset(10720)]
                public Vector2 P670;
                [FieldOffset(10736)]
                public Vector2 P671;
                /// <summary>
                /// P672 covers bytes 10752 to 10759. With the 16-byte stride, (10752 - 8192) / 16 =
                /// 160 slots separate it from P512.
                /// </summary>
                [FieldOffset(10752)]
                public Vector2 P672;
                [FieldOffset(10768)]
                public Vector2 P673;
                [FieldOffset(10784)]
                public Vector2 P674;
                [FieldOffset(10800)]
                public Vector2 P675;
                [FieldOffset(10816)]
                public Vector2 P676;
                [FieldOffset(10832)]
                public Vector2 P677;
                [FieldOffset(10848)]
                public Vector2 P678;
                [FieldOffset(10864)]
                public Vector2 P679;
                [FieldOffset(10880)]
                public Vector2 P680;
                [FieldOffset(10896)]
                public Vector2 P681;
                [FieldOffset(10912)]
                public Vector2 P682;
                [FieldOffset(10928)]
                public Vector2 P683;
                [FieldOffset(10944)]
                public Vector2 P684;
                [FieldOffset(10960)]
                public Vector2 P685;
                [FieldOffset(10976)]
                public Vector2 P686;
                [FieldOffset(10992)]
                public Vector2 P687;
                /// <summary>
                /// 11008 = 688 * 16. Byte 11015 is the last byte of P688.Y, and bytes 11016 to
                /// 11023 belong to no field.
                /// </summary>
                [FieldOffset(11008)]
                public Vector2 P688;
                [FieldOffset(11024)]
                public Vector2 P689;
                [FieldOffset(11040)]
                public Vector2 P690;
                [FieldOffset(11056)]
                public Vector2 P691;
                [FieldOffset(11072)]
                public Vector2 P692;
                [FieldOffset(11088)]
                public Vector2 P693;
                [FieldOffset(11104)]
                public Vector2 P694;
                [FieldOffset(11120)]
                public Vector2 P695;
                [FieldOffset(11136)]
                public Vector2 P696;
                [FieldOffset(11152)]
                public Vector2 P697;
                [FieldOffset(11168)]
                public Vector2 P698;
                [FieldOffset(11184)]
                public Vector2 P699;
                [FieldOffset(11200)]
                public Vector2 P700;
                [FieldOffset(11216)]
                public Vector2 P701;
                [FieldOffset(11232)]
                public Vector2 P702;
                [FieldOffset(11248)]
                public Vector2 P703;
                /// <summary>
                /// 11264 = 11 * 1024 = 704 * 16 = 0x2C00. P704 opens the twelfth kibibyte.
                /// </summary>
                [FieldOffset(11264)]
                public Vector2 P704;
                [FieldOffset(11280)]
                public Vector2 P705;
                [FieldOffset(11296)]
                public Vector2 P706;
                [FieldOffset(11312)]
                public Vector2 P707;
                [FieldOffset(11328)]
                public Vector2 P708;
                [FieldOffset(11344)]
                public Vector2 P709;
                [FieldOffset(11360)]
                public Vector2 P710;
                [FieldOffset(11376)]
                public Vector2 P711;
                [FieldOffset(11392)]
                public Vector2 P712;
                [FieldOffset(11408)]
                public Vector2 P713;
                [FieldOffset(11424)]
                public Vector2 P714;
                [FieldOffset(11440)]
                public Vector2 P715;
                [FieldOffset(11456)]
                public Vector2 P716;
                [FieldOffset(11472)]
                public Vector2 P717;
                [FieldOffset(11488)]
                public Vector2 P718;
                [FieldOffset(11504)]
                public Vector2 P719;
                /// <summary>
                /// 11520 = 720 * 16. As a Vector2 index that is 1440, and as a float index P720.X
                /// is 2880.
                /// </summary>
                [FieldOffset(11520)]
                public Vector2 P720;
                [FieldOffset(11536)]
                public Vector2 P721;
                [FieldOffset(11552)]
                public Vector2 P722;
                [FieldOffset(11568)]
                public Vector2 P723;
                [FieldOffset(11584)]
                public Vector2 P724;
                [FieldOffset(11600)]
                public Vector2 P725;
                [FieldOffset(11616)]
                public Vector2 P726;
                [FieldOffset(11632)]
                public Vector2 P727;
                [FieldOffset(11648)]
                public Vector2 P728;
                [FieldOffset(11664)]
                public Vector2 P729;
                [FieldOffset(11680)]
                public Vector2 P730;
                [FieldOffset(11696)]
                public Vector2 P731;
                [FieldOffset(11712)]
                public Vector2 P732;
                [FieldOffset(11728)]
                public Vector2 P733;
                [FieldOffset(11744)]
                public Vector2 P734;
                [FieldOffset(11760)]
                public Vector2 P735;
                /// <summary>
                /// 11776 = 736 * 16 = 0x2E00. Only 32 slots, 512 bytes, remain until the
                /// three-quarter offset 12288.
                /// </summary>
                [FieldOffset(11776)]
                public Vector2 P736;
                [FieldOffset(11792)]
                public Vector2 P737;
                [FieldOffset(11808)]
                public Vector2 P738;
                [FieldOffset(11824)]
                public Vector2 P739;
                [FieldOffset(11840)]
                public Vector2 P740;
                [FieldOffset(11856)]
                public Vector2 P741;
                [FieldOffset(11872)]
                public Vector2 P742;
                [FieldOffset(11888)]
                public Vector2 P743;
                [FieldOffset(11904)]
                public Vector2 P744;
                [FieldOffset(11920)]
                public Vector2 P745;
                [FieldOffset(11936)]
                public Vector2 P746;
                [FieldOffset(11952)]
                public Vector2 P747;
                [FieldOffset(11968)]
                public Vector2 P748;
                [FieldOffset(11984)]
                public Vector2 P749;
                [FieldOffset(12000)]
                public Vector2 P750;
                [FieldOffset(12016)]
                public Vector2 P751;
                [FieldOffset(12032)]
                public Vector2 P752;
                [FieldOffset(12048)]
                public Vector2 P753;
                [FieldOffset(12064)]
                public Vector2 P754;
                [FieldOffset(12080)]
                public Vector2 P755;
                [FieldOffset(12096)]
                public Vector2 P756;
                [FieldOffset(12112)]
                public Vector2 P757;
                [FieldOffset(12128)]
                public Vector2 P758;
                [FieldOffset(12144)]
                public Vector2 P759;
                [FieldOffset(12160)]
                public Vector2 P760;
                [FieldOffset(12176)]
                public Vector2 P761;
                [FieldOffset(12192)]
                public Vector2 P762;
                [FieldOffset(12208)]
                public Vector2 P763;
                [FieldOffset(12224)]
                public Vector2 P764;
                [FieldOffset(12240)]
                public Vector2 P765;
                [FieldOffset(12256)]
                public Vector2 P766;
                [FieldOffset(12272)]
                public Vector2 P767;
                /// <summary>
                /// 12288 = 768 * 16 = 0x3000, three quarters of the 16,384-byte point run. P768
                /// through P1023 form the last quarter, 256 slots.
                /// </summary>
                [FieldOffset(12288)]
                public Vector2 P768;
                [FieldOffset(12304)]
                public Vector2 P769;
                [FieldOffset(12320)]
                public Vector2 P770;
                [FieldOffset(12336)]
                public Vector2 P771;
                [FieldOffset(12352)]
                public Vector2 P772;
                [FieldOffset(12368)]
                public Vector2 P773;
                [FieldOffset(12384)]
                public Vector2 P774;
                [FieldOffset(12400)]
                public Vector2 P775;
                [FieldOffset(12416)]
                public Vector2 P776;
                [FieldOffset(12432)]
                public Vector2 P777;
                [FieldOffset(12448)]
                public Vector2 P778;
                [FieldOffset(12464)]
                public Vector2 P779;
                [FieldOffset(12480)]
                public Vector2 P780;
                [FieldOffset(12496)]
                public Vector2 P781;
                [FieldOffset(12512)]
                public Vector2 P782;
                [FieldOffset(12528)]
                public Vector2 P783;
                /// <summary>
                /// 12544 = 784 * 16. As a byte lookup, byte 12548 is 12544 + 4, the first byte of
                /// P784.Y.
                /// </summary>
                [FieldOffset(12544)]
                public Vector2 P784;
                [FieldOffset(12560)]
                public Vector2 P785;
                [FieldOffset(12576)]
                public Vector2 P786;
                [FieldOffset(12592)]
                public Vector2 P787;
                [FieldOffset(12608)]
                public Vector2 P788;
                [FieldOffset(12624)]
                public Vector2 P789;
                [FieldOffset(12640)]
                public Vector2 P790;
                [FieldOffset(12656)]
                public Vector2 P791;
                [FieldOffset(12672)]
                public Vector2 P792;
                [FieldOffset(12688)]
                public Vector2 P793;
                [FieldOffset(12704)]
                public Vector2 P794;
                [FieldOffset(12720)]
                public Vector2 P795;
                [FieldOffset(12736)]
                public Vector2 P796;
                [FieldOffset(12752)]
                public Vector2 P797;
                [FieldOffset(12768)]
                public Vector2 P798;
                [FieldOffset(12784)]
                public Vector2 P799;
                /// <summary>
                /// 12800 = 800 * 16 = 0x3200. As a float index, P800.X is 3200 and P800.Y is 3201.
                /// </summary>
                [FieldOffset(12800)]
                public Vector2 P800;
                [FieldOffset(12816)]
                public Vector2 P801;
                [FieldOffset(12832)]
                public Vector2 P802;
                [FieldOffset(12848)]
                public Vector2 P803;
                [FieldOffset(12864)]
                public Vector2 P804;
                [FieldOffset(12880)]
                public Vector2 P805;
                [FieldOffset(12896)]
                public Vector2 P806;
                [FieldOffset(12912)]
                public Vector2 P807;
                [FieldOffset(12928)]
                public Vector2 P808;
                [FieldOffset(12944)]
                public Vector2 P809;
                [FieldOffset(12960)]
                public Vector2 P810;
                [FieldOffset(12976)]
                public Vector2 P811;
                [FieldOffset(12992)]
                public Vector2 P812;
                [FieldOffset(13008)]
                public Vector2 P813;
                [FieldOffset(13024)]
                public Vector2 P814;
                [FieldOffset(13040)]
                public Vector2 P815;
                /// <summary>
                /// 13056 = 816 * 16 = 0x3300. The 816 slots before it hold 6,528 bytes of point
                /// data.
                /// </summary>
                [FieldOffset(13056)]
                public Vector2 P816;
                [FieldOffset(13072)]
                public Vector2 P817;
                [FieldOffset(13088)]
                public Vector2 P818;
                [FieldOffset(13104)]
                public Vector2 P819;
                [FieldOffset(13120)]
                public Vector2 P820;
                [FieldOffset(13136)]
                public Vector2 P821;
                [FieldOffset(13152)]
                public Vector2 P822;
                [FieldOffset(13168)]
                public Vector2 P823;
                [FieldOffset(13184)]
                public Vector2 P824;
                [FieldOffset(13200)]
                public Vector2 P825;
                [FieldOffset(13216)]
                public Vector2 P826;
                [FieldOffset(13232)]
                public Vector2 P827;
                [FieldOffset(13248)]
                public Vector2 P828;
                [FieldOffset(13264)]
                public Vector2 P829;
                [FieldOffset(13280)]
                public Vector2 P830;
                [FieldOffset(13296)]
                public Vector2 P831;
                /// <summary>
                /// 13312 = 13 * 1024 = 0x3400 = 832 * 16. P832 opens the fourteenth kibibyte.
                /// </summary>
                [FieldOffset(13312)]
                public Vector2 P832;
                [FieldOffset(13328)]
                public Vector2 P833;
                [FieldOffset(13344)]
                public Vector2 P834;
                [FieldOffset(13360)]
                public Vector2 P835;
                [FieldOffset(13376)]
                public Vector2 P836;
                [FieldOffset(13392)]
                public Vector2 P837;
                [FieldOffset(13408)]
                public Vector2 P838;
                [FieldOffset(13424)]
                public Vector2 P839;
                [FieldOffset(13440)]
                public Vector2 P840;
                [FieldOffset(13456)]
                public Vector2 P841;
                [FieldOffset(13472)]
                public Vector2 P842;
                [FieldOffset(13488)]
                public Vector2 P843;
                [FieldOffset(13504)]
                public Vector2 P844;
                [FieldOffset(13520)]
                public Vector2 P845;
                [FieldOffset(13536)]
                public Vector2 P846;
                [FieldOffset(13552)]
                public Vector2 P847;
                /// <summary>
                /// From P848 at 13568 to the end of the point run at 16384 there are 176 slots,
                /// 2,816 bytes, ending with P1023.
                /// </summary>
                [FieldOffset(13568)]
                public Vector2 P848;
                [FieldOffset(13584)]
                public Vector2 P849;
                [FieldOffset(13600)]
                public Vector2 P850;
                [FieldOffset(13616)]
                public Vector2 P851;
                [FieldOffset(13632)]
                public Vector2 P852;
                [FieldOffset(13648)]
                public Vector2 P853;
                [FieldOffset(13664)]
                public Vector2 P854;
                [FieldOffset(13680)]
                public Vector2 P855;
                [FieldOffset(13696)]
                public Vector2 P856;
                [FieldOffset(13712)]
                public Vector2 P857;
                [FieldOffset(13728)]
                public Vector2 P858;
                [FieldOffset(13744)]
                public Vector2 P859;
                [FieldOffset(13760)]
                public Vector2 P860;
                [FieldOffset(13776)]
                public Vector2 P861;
                [FieldOffset(13792)]
                public Vector2 P862;
                [FieldOffset(13808)]
                public Vector2 P863;
                /// <summary>
                /// 13824 = 864 * 16 = 0x3600. Its unused half spans bytes 13832 to 13839.
                /// </summary>
                [FieldOffset(13824)]
                public Vector2 P864;
                [FieldOffset(13840)]
                public Vector2 P865;
                [FieldOffset(13856)]
                public Vector2 P866;
                [FieldOffset(13872)]
                public Vector2 P867;
                [FieldOffset(13888)]
                public Vector2 P868;
                [FieldOffset(13904)]
                public Vector2 P869;
                [FieldOffset(13920)]
                public Vector2 P870;
                [FieldOffset(13936)]
                public Vector2 P871;
                [FieldOffset(13952)]
                public Vector2 P872;
                [FieldOffset(13968)]
                public Vector2 P873;
                [FieldOffset(13984)]
                public Vector2 P874;
                [FieldOffset(14000)]
                public Vector2 P875;
                [FieldOffset(14016)]
                public Vector2 P876;
                [FieldOffset(14032)]
                public Vector2 P877;
                [FieldOffset(14048)]
                public Vector2 P878;
                [FieldOffset(14064)]
                public Vector2 P879;
                /// <summary>
                /// 14080 = 880 * 16. P880.Y sits at bytes 14084 to 14087.
                /// </summary>
                [FieldOffset(14080)]
                public Vector2 P880;
                [FieldOffset(14096)]
                public Vector2 P881;
                [FieldOffset(14112)]
                public Vector2 P882;
                [FieldOffset(14128)]
                public Vector2 P883;
                [FieldOffset(14144)]
                public Vector2 P884;
                [FieldOffset(14160)]
                public Vector2 P885;
                [FieldOffset(14176)]
                public Vector2 P886;
                [FieldOffset(14192)]
                public Vector2 P887;
                [FieldOffset(14208)]
                public Vector2 P888;
                [FieldOffset(14224)]
                public Vector2 P889;
                [FieldOffset(14240)]
                public Vector2 P890;
                [FieldOffset(14256)]
                public Vector2 P891;
                [FieldOffset(14272)]
                public Vector2 P892;
                [FieldOffset(14288)]
                public Vector2 P893;
                [FieldOffset(14304)]
                public Vector2 P894;
                [FieldOffset(14320)]
                public Vector2 P895;
                /// <summary>
                /// 14336 = 14 * 1024 = 0x3800 = 896 * 16. P896 starts the fifteenth kibibyte, as
                /// 896 / 64 = 14.
                /// </summary>
                [FieldOffset(14336)]
                public Vector2 P896;
                [FieldOffset(14352)]
                public Vector2 P897;
                [FieldOffset(14368)]
                public Vector2 P898;
                [FieldOffset(14384)]
                public Vector2 P899;
                [FieldOffset(14400)]
                public Vector2 P900;
                [FieldOffset(14416)]
                public Vector2 P901;
                [FieldOffset(14432)]
                public Vector2 P902;
                [FieldOffset(14448)]
                public Vector2 P903;
                [FieldOffset(14464)]
                public Vector2 P904;
                [FieldOffset(14480)]
                public Vector2 P905;
                [FieldOffset(14496)]
                public Vector2 P906;
                [FieldOffset(14512)]
                public Vector2 P907;
                [FieldOffset(14528)]
                public Vector2 P908;
                [FieldOffset(14544)]
                public Vector2 P909;
                [FieldOffset(14560)]
                public Vector2 P910;
                [FieldOffset(14576)]
                public Vector2 P911;
                /// <summary>
                /// 14592 = 912 * 16 = 0x3900. As a Vector2 index that is 1824.
                /// </summary>
                [FieldOffset(14592)]
                public Vector2 P912;
                [FieldOffset(14608)]
                public Vector2 P913;
                [FieldOffset(14624)]
                public Vector2 P914;
                [FieldOffset(14640)]
                public Vector2 P915;
                [FieldOffset(14656)]
                public Vector2 P916;
                [FieldOffset(14672)]
                public Vector2 P917;
                [FieldOffset(14688)]
                public Vector2 P918;
                [FieldOffset(14704)]
                public Vector2 P919;
                [FieldOffset(14720)]
                public Vector2 P920;
                [FieldOffset(14736)]
                public Vector2 P921;
                [FieldOffset(14752)]
                public Vector2 P922;
                [FieldOffset(14768)]
                public Vector2 P923;
                [FieldOffset(14784)]
                public Vector2 P924;
                [FieldOffset(14800)]
                public Vector2 P925;
                [FieldOffset(14816)]
                public Vector2 P926;
                [FieldOffset(14832)]
                public Vector2 P927;
                /// <summary>
                /// 14848 = 928 * 16. From here 96 slots remain in the point run, through P1023.
                /// </summary>
                [FieldOffset(14848)]
                public Vector2 P928;
                [FieldOffset(14864)]
                public Vector2 P929;
                [FieldOffset(14880)]
                public Vector2 P930;
                [FieldOffset(14896)]
                public Vector2 P931;
                [FieldOffset(14912)]
                public Vector2 P932;
                [FieldOffset(14928)]
                public Vector2 P933;
                [FieldOffset(14944)]
                public Vector2 P934;
                [FieldOffset(14960)]
                public Vector2 P935;
                [FieldOffset(14976)]
                public Vector2 P936;
                [FieldOffset(14992)]
                public Vector2 P937;
                [FieldOffset(15008)]
                public Vector2 P938;
                [FieldOffset(15024)]
                public Vector2 P939;
                [FieldOffset(15040)]
                public Vector2 P940;
                [FieldOffset(15056)]
                public Vector2 P941;
                [FieldOffset(15072)]
                public Vector2 P942;
                [FieldOffset(15088)]
                public Vector2 P943;
                /// <summary>
                /// 15104 = 944 * 16 = 0x3B00. As a float index, P944.X is 3776.
                /// </summary>
                [FieldOffset(15104)]
                public Vector2 P944;
                [FieldOffset(15120)]
                public Vector2 P945;
                [FieldOffset(15136)]
                public Vector2 P946;
                [FieldOffset(15152)]
                public Vector2 P947;
                [FieldOffset(15168)]
                public Vector2 P948;
                [FieldOffset(15184)]
                public Vector2 P949;
                [FieldOffset(15200)]
                public Vector2 P950;
                [FieldOffset(15216)]
                public Vector2 P951;
                [FieldOffset(15232)]
                public Vector2 P952;
                [FieldOffset(15248)]
                public Vector2 P953;
                [FieldOffset(15264)]
                public Vector2 P954;
                [FieldOffset(15280)]
                public Vector2 P955;
                [FieldOffset(15296)]
                public Vector2 P956;
                [FieldOffset(15312)]
                public Vector2 P957;
                [FieldOffset(15328)]
                public Vector2 P958;
                [FieldOffset(15344)]
                public Vector2 P959;
                /// <summary>
                /// 15360 = 15 * 1024 = 960 * 16 = 0x3C00, the start of the last kibibyte of the
                /// point run.
                /// </summary>
                [FieldOffset(15360)]
                public Vector2 P960;
                [FieldOffset(15376)]
                public Vector2 P961;
                [FieldOffset(15392)]
                public Vector2 P962;
                [FieldOffset(15408)]
                public Vector2 P963;
                [FieldOffset(15424)]
                public Vector2 P964;
                [FieldOffset(15440)]
                public Vector2 P965;
                [FieldOffset(15456)]
                public Vector2 P966;
                [FieldOffset(15472)]
                public Vector2 P967;
                [FieldOffset(15488)]
                public Vector2 P968;
                [FieldOffset(15504)]
                public Vector2 P969;
                [FieldOffset(15520)]
                public Vector2 P970;
                [FieldOffset(15536)]
                public Vector2 P971;
                [FieldOffset(15552)]
                public Vector2 P972;
                [FieldOffset(15568)]
                public Vector2 P973;
                [FieldOffset(15584)]
                public Vector2 P974;
                [FieldOffset(15600)]
                public Vector2 P975;
                /// <summary>
                /// 15616 = 976 * 16. As a Vector2 index that is 1952.
                /// </summary>
                [FieldOffset(15616)]
                public Vector2 P976;
                [FieldOffset(15632)]
                public Vector2 P977;
                [FieldOffset(15648)]
                public Vector2 P978;
                [FieldOffset(15664)]
                public Vector2 P979;
                [FieldOffset(15680)]
                public Vector2 P980;
                [FieldOffset(15696)]
                public Vector2 P981;
                [FieldOffset(15712)]
                public Vector2 P982;
                [FieldOffset(15728)]
                public Vector2 P983;
                [FieldOffset(15744)]
                public Vector2 P984;
                [FieldOffset(15760)]
                public Vector2 P985;
                [FieldOffset(15776)]
                public Vector2 P986;
                [FieldOffset(15792)]
                public Vector2 P987;
                [FieldOffset(15808)]
                public Vector2 P988;
                [FieldOffset(15824)]
                public Vector2 P989;
                [FieldOffset(15840)]
                public Vector2 P990;
                [FieldOffset(15856)]
                public Vector2 P991;
                /// <summary>
                /// 15872 = 992 * 16 = 0x3E00. 32 slots, 512 bytes, remain before Horizontal at
                /// 16384.
                /// </summary>
                [FieldOffset(15872)]
                public Vector2 P992;
                [FieldOffset(15888)]
                public Vector2 P993;
                [FieldOffset(15904)]
                public Vector2 P994;
                [FieldOffset(15920)]
                public Vector2 P995;
                [FieldOffset(15936)]
                public Vector2 P996;
                [FieldOffset(15952)]
                public Vector2 P997;
                [FieldOffset(15968)]
                public Vector2 P998;
                [FieldOffset(15984)]
                public Vector2 P999;
                /// <summary>
                /// 16000 = 1000 * 16 is the first four-digit suffix. The suffix-times-16 check
                /// works the same for four digits, up to 1023 * 16 = 16368.
                /// </summary>
                [FieldOffset(16000)]
                public Vector2 P1000;
                [FieldOffset(16016)]
                public Vector2 P1001;
                [FieldOffset(16032)]
                public Vector2 P1002;
                [FieldOffset(16048)]
                public Vector2 P1003;
                [FieldOffset(16064)]
                public Vector2 P1004;
                [FieldOffset(16080)]
                public Vector2 P1005;
                [FieldOffset(16096)]
                public Vector2 P1006;
                [FieldOffset(16112)]
                public Vector2 P1007;
                [FieldOffset(16128)]
                public Vector2 P1008;
                [FieldOffset(16144)]
                public Vector2 P1009;
                [FieldOffset(16160)]
                public Vector2 P1010;
                [FieldOffset(16176)]
                public Vector2 P1011;
                [FieldOffset(16192)]
                public Vector2 P1012;
                [FieldOffset(16208)]
                public Vector2 P1013;
                [FieldOffset(16224)]
                public Vector2 P1014;
                [FieldOffset(16240)]
                public Vector2 P1015;
                [FieldOffset(16256)]
                public Vector2 P1016;
                [FieldOffset(16272)]
                public Vector2 P1017;
                [FieldOffset(16288)]
                public Vector2 P1018;
                [FieldOffset(16304)]
                public Vector2 P1019;
                [FieldOffset(16320)]
                public Vector2 P1020;
                [FieldOffset(16336)]
                public Vector2 P1021;
                [FieldOffset(16352)]
                public Vector2 P1022;
                /// <summary>
                /// P1023 at 16368 is the last point in the 16-byte run. Its slot ends at 16383, and
                /// the next byte, 16384, belongs to Horizontal. Code that places point n at n * 16
                /// would, for n = 1024, write the X float into Horizontal and the Y float into
                /// Vertical rather than into P1024.
                /// </summary>
                [FieldOffset(16368)]
                public Vector2 P1023;
                /// <summary>
                /// P1024 is the last point field, and counting from Vertex0 there are 1,025 point
                /// fields, indices 0 to 1024. Only P1023 and below lie in the 16-byte point run;
                /// 16384 = 1024 * 16 is where Horizontal and Vertical begin, so P1024 sits after
                /// Top instead, at 16408, where it overlaps no other field.
                /// </summary>
                [FieldOffset(16408)]
                public Vector2 P1024;

                /// <summary>
                /// Horizontal opens the first block after the point run. Horizontal, Vertical,
                /// Width and Height are four 4-byte ints at 16384, 16388, 16392 and 16396. Together
                /// they fill bytes 16384 to 16399 with no gap, one full 16-byte register, number
                /// 1024. Viewed as an array of ints, Horizontal is index 4096.
                /// </summary>
                [FieldOffset(16384)]
                public int Horizontal;
                /// <summary>
                /// Vertical, like the other int fields, is a signed 32-bit value from
                /// -2,147,483,648 to 2,147,483,647. Nothing in the struct rejects zero or negative
                /// values, so any limit on them is left to the code that sets them.
                /// </summary>
                [FieldOffset(16388)]
                public int Vertical;
                /// <summary>
                /// Width at 16392 sits 8 bytes into register 1024, where a 4-byte int fits without
                /// reaching register 1025 at 16400.
                /// </summary>
                [FieldOffset(16392)]
                public int Width;
                /// <summary>
                /// Height ends at byte 16399, the last byte of register 1024. The next field, Left
                /// at 16400, therefore begins a new 16-byte block with no padding between them.
                /// </summary>
                [FieldOffset(16396)]
                public int Height;
                /// <summary>
                /// Left at 16400 opens register 1025, which it shares with Top at 16404 and P1024
                /// at 16408 to 16415. These last two blocks are the only fully used ones in the
                /// struct. The point run before them leaves 8 of every 16 bytes unused, 1024 * 8 =
                /// 8,192 bytes in all.
                /// </summary>
                [FieldOffset(16400)]
                public int Left;
                /// <summary>
                /// Top is the last int field; P1024 follows it, so the struct ends at 16408 + 8 =
                /// 16416 bytes. That is 1,026 registers of 16 bytes, well under the Direct3D limit
                /// of 4,096 registers for one constant buffer. Because this is a struct, passing it
                /// by value copies all 16416 bytes. Passing it by ref or in avoids that copy where
                /// it matters.
                /// </summary>
                [FieldOffset(16404)]
                public int Top;

            }
        }
    }
}
