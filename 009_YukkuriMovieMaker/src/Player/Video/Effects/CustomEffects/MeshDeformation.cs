/*
 * Feeds an array of 2D offsets and six integer parameters into a Direct2D custom shader effect
 * through indexed effect values. The outer class turns typed properties into index-based GetValue
 * and SetValue calls. Offsets use indices from 0 upward, and the integer parameters use indices
 * 1025 to 1030. Writing Deltas compares each incoming offset with a local cache and forwards only
 * the changed ones. Reading Deltas pulls Horizontal × Vertical offsets straight back from the
 * effect. The nested EffectImpl receives each indexed offset as a ControlPoint property, stores it
 * in one field of a ConstantBuffer, and calls UpdateConstants after every individual write.
 */
using System.Numerics;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using PropertyType = Vortice.Direct2D1.PropertyType;

namespace YukkuriMovieMaker.Player.Video.Effects.CustomEffects
{
    partial class MeshDeformation : D2D1CustomShaderEffectBase
    {
        /// <summary>
        /// Holds the last offset pushed through the Deltas setter for each index, laid out the same
        /// way as the effect property indices. It starts as 1024 zero vectors. Its length also caps
        /// a single set: an input index of 1024 or more throws IndexOutOfRangeException when the
        /// cache is read. Only the setter updates it, so it reflects writes made through Deltas,
        /// not values put on the effect another way.
        /// </summary>
        readonly Vector2[] deltas = new Vector2[1024];
        /// <summary>
        /// Builds the implementation through Create&lt;EffectImpl&gt; with the given devices and
        /// passes it to the base constructor. The indexed GetIntValue, GetVector2Value and SetValue
        /// calls in this class then go through the base class.
        /// </summary>
        public MeshDeformation(IGraphicsDevicesAndContext devices) : base(Create<EffectImpl>(devices))
        {
        }

        /// <summary>
        /// The getter and setter are not symmetric. Reading returns a fresh array sized by the grid
        /// parameters and filled from the effect. Writing walks the caller's array against the
        /// local cache and sends only differences.
        /// </summary>
        public Vector2[] Deltas
        {
            // Each read allocates a new array, so changing it does not affect the effect; write it
            // back through the setter to apply changes.
            get
            {
                // The count comes from the effect's current Horizontal and Vertical values, so set
                // those before reading. For example, Horizontal 4 and Vertical 3 give n = 12 and
                // read indices 0 to 11. If either value is zero, the result is an empty array. A
                // negative product makes the array allocation throw.
                var n = Horizontal * Vertical;
                var d = new Vector2[n];
                for (var i = 0; i < n; i++)
                {
                    // Reads from the effect, not from the deltas cache, so the result shows
                    // whatever value the effect currently holds at index i.
                    d[i] = GetVector2Value(i);
                }
                return d;
            }
            // Order matters for a caller that also changes the grid. Setting Horizontal and
            // Vertical does not resize or clear anything here, so the offsets written earlier stay
            // in the cache and on the effect.
            set
            {
                // Walks the whole incoming array, whatever Horizontal and Vertical are, so entries
                // past the grid size are still sent. The array must be non-null and hold at most
                // 1024 entries.
                for (var i = 0; i < value.Length; i++)
                {
                    var v = value[i];
                    // Uses exact component-wise Vector2 equality against the cache, so only
                    // changed entries reach SetValue. This spares the implementation one
                    // UpdateConstants call for each unchanged point. Because the cache starts as
                    // zero vectors, a zero offset in a slot never written before is also skipped.
                    // For example, setting [(0,0), (2,1)] on a fresh instance sends only index 1.
                    if (!(v == deltas[i]))
                    {
                        // Index i goes to effect property i, which is ControlPoint i in
                        // EffectImpl, so the array position alone decides which control point
                        // changes.
                        SetValue(i, v);
                        // The cache is updated only after SetValue returns. If SetValue throws,
                        // the slot keeps its old cached value and the next set tries it again.
                        deltas[i] = v;
                    }
                }
            }
        }
        /// <summary>
        /// The integer parameters sit at indices 1025 to 1030, above every index Deltas can reach
        /// (at most 1023 because of the cache length), so they never overlap an offset slot. Unlike
        /// Deltas, each getter and setter goes straight to the effect with no local cache or change
        /// check.
        /// </summary>
        public int Horizontal { get => GetIntValue(1025); set => SetValue(1025, value); }
        /// <summary>
        /// Together with Horizontal, this sets how many offsets the Deltas getter reads back; their
        /// product is the array length it returns.
        /// </summary>
        public int Vertical { get => GetIntValue(1026); set => SetValue(1026, value); }
        /// <summary>
        /// Width, Height, Left and Top are stored and read back at indices 1027 to 1030 without any
        /// conversion or check, and no other member of this class uses them.
        /// </summary>
        public int Width { get => GetIntValue(1027); set => SetValue(1027, value); }
        public int Height { get => GetIntValue(1028); set => SetValue(1028, value); }
        public int Left { get => GetIntValue(1029); set => SetValue(1029, value); }
        public int Top { get => GetIntValue(1030); set => SetValue(1030, value); }

        [CustomEffect(1)]
        partial class EffectImpl : D2D1CustomShaderEffectImplBase<EffectImpl>
        {
            /// <summary>
            /// A value-type buffer that backs every ControlPoint property. Each property reads or
            /// writes exactly one of its fields, and every setter then calls UpdateConstants, so
            /// the buffer is handed on after each single-point change rather than once per batch.
            /// </summary>
            ConstantBuffer constants;

            /// <summary>
            /// The second argument of the property attribute is the effect index, and it matches
            /// the number in the property name. So SetValue(i, v) from the outer Deltas setter
            /// lands in ControlPoint i, and setting k changed points causes k UpdateConstants
            /// calls.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 0)]
            public Vector2 ControlPoint0 { get => constants.Vertex0; set { constants.Vertex0 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 1)]
            public Vector2 ControlPoint1 { get => constants.Vertex1; set { constants.Vertex1 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 2)]
            public Vector2 ControlPoint2 { get => constants.Vertex2; set { constants.Vertex2 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 3)]
            public Vector2 ControlPoint3 { get => constants.Vertex3; set { constants.Vertex3 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 4)]
            public Vector2 ControlPoint4 { get => constants.Vertex4; set { constants.Vertex4 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 5)]
            public Vector2 ControlPoint5 { get => constants.Vertex5; set { constants.Vertex5 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 6)]
            public Vector2 ControlPoint6 { get => constants.Vertex6; set { constants.Vertex6 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 7)]
            public Vector2 ControlPoint7 { get => constants.Vertex7; set { constants.Vertex7 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 8)]
            public Vector2 ControlPoint8 { get => constants.Vertex8; set { constants.Vertex8 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 9)]
            public Vector2 ControlPoint9 { get => constants.Vertex9; set { constants.Vertex9 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 10)]
            public Vector2 ControlPoint10 { get => constants.Vertex10; set { constants.Vertex10 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 11)]
            public Vector2 ControlPoint11 { get => constants.Vertex11; set { constants.Vertex11 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 12)]
            public Vector2 ControlPoint12 { get => constants.Vertex12; set { constants.Vertex12 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 13)]
            public Vector2 ControlPoint13 { get => constants.Vertex13; set { constants.Vertex13 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 14)]
            public Vector2 ControlPoint14 { get => constants.Vertex14; set { constants.Vertex14 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 15)]
            public Vector2 ControlPoint15 { get => constants.Vertex15; set { constants.Vertex15 = value; UpdateConstants(); } }
            /// <summary>
            /// From index 16 onward the backing fields follow the P naming instead of Vertex. The
            /// mapping from index to property to field continues without a gap, so index 16 writes
            /// P16.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 16)]
            public Vector2 ControlPoint16 { get => constants.P16; set { constants.P16 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 17)]
            public Vector2 ControlPoint17 { get => constants.P17; set { constants.P17 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 18)]
            public Vector2 ControlPoint18 { get => constants.P18; set { constants.P18 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 19)]
            public Vector2 ControlPoint19 { get => constants.P19; set { constants.P19 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 20)]
            public Vector2 ControlPoint20 { get => constants.P20; set { constants.P20 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 21)]
            public Vector2 ControlPoint21 { get => constants.P21; set { constants.P21 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 22)]
            public Vector2 ControlPoint22 { get => constants.P22; set { constants.P22 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 23)]
            public Vector2 ControlPoint23 { get => constants.P23; set { constants.P23 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 24)]
            public Vector2 ControlPoint24 { get => constants.P24; set { constants.P24 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 25)]
            public Vector2 ControlPoint25 { get => constants.P25; set { constants.P25 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 26)]
            public Vector2 ControlPoint26 { get => constants.P26; set { constants.P26 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 27)]
            public Vector2 ControlPoint27 { get => constants.P27; set { constants.P27 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 28)]
            public Vector2 ControlPoint28 { get => constants.P28; set { constants.P28 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 29)]
            public Vector2 ControlPoint29 { get => constants.P29; set { constants.P29 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 30)]
            public Vector2 ControlPoint30 { get => constants.P30; set { constants.P30 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 31)]
            public Vector2 ControlPoint31 { get => constants.P31; set { constants.P31 = value; UpdateConstants(); } }
            /// <summary>
            /// Every property from here on keeps the same pattern: Vector2 type, index equal to the
            /// name's number, a plain field read in the getter, and a field write followed by
            /// UpdateConstants in the setter.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 32)]
            public Vector2 ControlPoint32 { get => constants.P32; set { constants.P32 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 33)]
            public Vector2 ControlPoint33 { get => constants.P33; set { constants.P33 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 34)]
            public Vector2 ControlPoint34 { get => constants.P34; set { constants.P34 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 35)]
            public Vector2 ControlPoint35 { get => constants.P35; set { constants.P35 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 36)]
            public Vector2 ControlPoint36 { get => constants.P36; set { constants.P36 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 37)]
            public Vector2 ControlPoint37 { get => constants.P37; set { constants.P37 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 38)]
            public Vector2 ControlPoint38 { get => constants.P38; set { constants.P38 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 39)]
            public Vector2 ControlPoint39 { get => constants.P39; set { constants.P39 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 40)]
            public Vector2 ControlPoint40 { get => constants.P40; set { constants.P40 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 41)]
            public Vector2 ControlPoint41 { get => constants.P41; set { constants.P41 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 42)]
            public Vector2 ControlPoint42 { get => constants.P42; set { constants.P42 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 43)]
            public Vector2 ControlPoint43 { get => constants.P43; set { constants.P43 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 44)]
            public Vector2 ControlPoint44 { get => constants.P44; set { constants.P44 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 45)]
            public Vector2 ControlPoint45 { get => constants.P45; set { constants.P45 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 46)]
            public Vector2 ControlPoint46 { get => constants.P46; set { constants.P46 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 47)]
            public Vector2 ControlPoint47 { get => constants.P47; set { constants.P47 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 48)]
            public Vector2 ControlPoint48 { get => constants.P48; set { constants.P48 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 49)]
            public Vector2 ControlPoint49 { get => constants.P49; set { constants.P49 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 50)]
            public Vector2 ControlPoint50 { get => constants.P50; set { constants.P50 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 51)]
            public Vector2 ControlPoint51 { get => constants.P51; set { constants.P51 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 52)]
            public Vector2 ControlPoint52 { get => constants.P52; set { constants.P52 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 53)]
            public Vector2 ControlPoint53 { get => constants.P53; set { constants.P53 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 54)]
            public Vector2 ControlPoint54 { get => constants.P54; set { constants.P54 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 55)]
            public Vector2 ControlPoint55 { get => constants.P55; set { constants.P55 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 56)]
            public Vector2 ControlPoint56 { get => constants.P56; set { constants.P56 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 57)]
            public Vector2 ControlPoint57 { get => constants.P57; set { constants.P57 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 58)]
            public Vector2 ControlPoint58 { get => constants.P58; set { constants.P58 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 59)]
            public Vector2 ControlPoint59 { get => constants.P59; set { constants.P59 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 60)]
            public Vector2 ControlPoint60 { get => constants.P60; set { constants.P60 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 61)]
            public Vector2 ControlPoint61 { get => constants.P61; set { constants.P61 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 62)]
            public Vector2 ControlPoint62 { get => constants.P62; set { constants.P62 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 63)]
            public Vector2 ControlPoint63 { get => constants.P63; set { constants.P63 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 64)]
            public Vector2 ControlPoint64 { get => constants.P64; set { constants.P64 = value; UpdateConstants(); } }
            /// <summary>
            /// A Deltas array of 66 or more entries reaches this slot and beyond. Entries still go
            /// out only when they differ from the outer cache, so a long array with few changes
            /// causes few writes here.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 65)]
            public Vector2 ControlPoint65 { get => constants.P65; set { constants.P65 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 66)]
            public Vector2 ControlPoint66 { get => constants.P66; set { constants.P66 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 67)]
            public Vector2 ControlPoint67 { get => constants.P67; set { constants.P67 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 68)]
            public Vector2 ControlPoint68 { get => constants.P68; set { constants.P68 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 69)]
            public Vector2 ControlPoint69 { get => constants.P69; set { constants.P69 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 70)]
            public Vector2 ControlPoint70 { get => constants.P70; set { constants.P70 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 71)]
            public Vector2 ControlPoint71 { get => constants.P71; set { constants.P71 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 72)]
            public Vector2 ControlPoint72 { get => constants.P72; set { constants.P72 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 73)]
            public Vector2 ControlPoint73 { get => constants.P73; set { constants.P73 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 74)]
            public Vector2 ControlPoint74 { get => constants.P74; set { constants.P74 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 75)]
            public Vector2 ControlPoint75 { get => constants.P75; set { constants.P75 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 76)]
            public Vector2 ControlPoint76 { get => constants.P76; set { constants.P76 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 77)]
            public Vector2 ControlPoint77 { get => constants.P77; set { constants.P77 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 78)]
            public Vector2 ControlPoint78 { get => constants.P78; set { constants.P78 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 79)]
            public Vector2 ControlPoint79 { get => constants.P79; set { constants.P79 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 80)]
            public Vector2 ControlPoint80 { get => constants.P80; set { constants.P80 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 81)]
            public Vector2 ControlPoint81 { get => constants.P81; set { constants.P81 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 82)]
            public Vector2 ControlPoint82 { get => constants.P82; set { constants.P82 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 83)]
            public Vector2 ControlPoint83 { get => constants.P83; set { constants.P83 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 84)]
            public Vector2 ControlPoint84 { get => constants.P84; set { constants.P84 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 85)]
            public Vector2 ControlPoint85 { get => constants.P85; set { constants.P85 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 86)]
            public Vector2 ControlPoint86 { get => constants.P86; set { constants.P86 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 87)]
            public Vector2 ControlPoint87 { get => constants.P87; set { constants.P87 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 88)]
            public Vector2 ControlPoint88 { get => constants.P88; set { constants.P88 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 89)]
            public Vector2 ControlPoint89 { get => constants.P89; set { constants.P89 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 90)]
            public Vector2 ControlPoint90 { get => constants.P90; set { constants.P90 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 91)]
            public Vector2 ControlPoint91 { get => constants.P91; set { constants.P91 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 92)]
            public Vector2 ControlPoint92 { get => constants.P92; set { constants.P92 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 93)]
            public Vector2 ControlPoint93 { get => constants.P93; set { constants.P93 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 94)]
            public Vector2 ControlPoint94 { get => constants.P94; set { constants.P94 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 95)]
            public Vector2 ControlPoint95 { get => constants.P95; set { constants.P95 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 96)]
            public Vector2 ControlPoint96 { get => constants.P96; set { constants.P96 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 97)]
            public Vector2 ControlPoint97 { get => constants.P97; set { constants.P97 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 98)]
            public Vector2 ControlPoint98 { get => constants.P98; set { constants.P98 = value; UpdateConstants(); } }
            /// <summary>
            /// Index 99 is the last ControlPoint declared in this class, so Deltas entries 0 to 99
            /// each have a matching property and a ConstantBuffer field here. For example, a 10 ×
            /// 10 grid uses exactly indices 0 to 99.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 99)]
            public Vector2 ControlPoint99 { get => constants.P99; set { constants.P99 = value; UpdateConstants(); } }
        }
    }
}
