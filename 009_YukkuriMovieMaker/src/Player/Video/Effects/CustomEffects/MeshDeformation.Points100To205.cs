/*
 * Publishes 106 two-component vector values, indexed 100 through 205, as properties of the nested
 * effect implementation, each tagged with CustomEffectProperty under that index. Every property is
 * a thin pass-through to a field with the same number on the shared constants object: the getter
 * returns the stored field, and the setter writes the field and then calls UpdateConstants. The
 * constants object is the only state these properties touch, and all of them share it. Values
 * arrive as Vector2 and are stored as given, with no clamping, rounding or validation of either
 * component.
 */
using System.Numerics;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;

namespace YukkuriMovieMaker.Player.Video.Effects.CustomEffects
{
    partial class MeshDeformation : D2D1CustomShaderEffectBase
    {
        partial class EffectImpl : D2D1CustomShaderEffectImplBase<EffectImpl>
        {
            /// <summary>
            /// The attribute index 100, the 100 in ControlPoint100 and the field P100 all line up,
            /// and this one-to-one agreement holds for every entry down to 205. Editing one of the
            /// three without the others would make an index read or write a different point than
            /// its name says.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 100)]
            public Vector2 ControlPoint100 { get => constants.P100; set { constants.P100 = value; UpdateConstants(); } }
            /// <summary>
            /// The setter writes the field before calling UpdateConstants, so constants.P101
            /// already holds the new vector when that call runs. Reversing the two statements would
            /// make UpdateConstants see the old value.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 101)]
            public Vector2 ControlPoint101 { get => constants.P101; set { constants.P101 = value; UpdateConstants(); } }
            /// <summary>
            /// The getter reads straight from constants.P102 and does no work of its own. A read
            /// after a set returns exactly the assigned vector: assigning (0.25, 0.75) reads back
            /// as (0.25, 0.75).
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 102)]
            public Vector2 ControlPoint102 { get => constants.P102; set { constants.P102 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 103)]
            public Vector2 ControlPoint103 { get => constants.P103; set { constants.P103 = value; UpdateConstants(); } }
            /// <summary>
            /// No equality check guards the setter. Assigning the value the field already holds
            /// still runs UpdateConstants once, so a repeated identical set costs the same as a
            /// real change.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 104)]
            public Vector2 ControlPoint104 { get => constants.P104; set { constants.P104 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 105)]
            public Vector2 ControlPoint105 { get => constants.P105; set { constants.P105 = value; UpdateConstants(); } }
            /// <summary>
            /// Null cannot reach these setters because Vector2 is a value type. The closest thing
            /// to empty input is default(Vector2), which is stored as (0, 0) like any other vector.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 106)]
            public Vector2 ControlPoint106 { get => constants.P106; set { constants.P106 = value; UpdateConstants(); } }
            /// <summary>
            /// Assigning several points in a row calls UpdateConstants once per assignment. For
            /// example, setting ControlPoint107 through ControlPoint116 one after another makes ten
            /// calls, and each call sees all the earlier writes already stored.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 107)]
            public Vector2 ControlPoint107 { get => constants.P107; set { constants.P107 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 108)]
            public Vector2 ControlPoint108 { get => constants.P108; set { constants.P108 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 109)]
            public Vector2 ControlPoint109 { get => constants.P109; set { constants.P109 = value; UpdateConstants(); } }
            /// <summary>
            /// The components are floats and are kept exactly as given. Negative values, values
            /// beyond any image size, infinity and NaN are all stored unchanged before
            /// UpdateConstants is called.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 110)]
            public Vector2 ControlPoint110 { get => constants.P110; set { constants.P110 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 111)]
            public Vector2 ControlPoint111 { get => constants.P111; set { constants.P111 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 112)]
            public Vector2 ControlPoint112 { get => constants.P112; set { constants.P112 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 113)]
            public Vector2 ControlPoint113 { get => constants.P113; set { constants.P113 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 114)]
            public Vector2 ControlPoint114 { get => constants.P114; set { constants.P114 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 115)]
            public Vector2 ControlPoint115 { get => constants.P115; set { constants.P115 = value; UpdateConstants(); } }
            /// <summary>
            /// The attribute's PropertyType.Vector2 matches the property's declared Vector2 type.
            /// Every entry here uses this same pairing, so each index in the range carries a pair
            /// of floats.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 116)]
            public Vector2 ControlPoint116 { get => constants.P116; set { constants.P116 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 117)]
            public Vector2 ControlPoint117 { get => constants.P117; set { constants.P117 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 118)]
            public Vector2 ControlPoint118 { get => constants.P118; set { constants.P118 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 119)]
            public Vector2 ControlPoint119 { get => constants.P119; set { constants.P119 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 120)]
            public Vector2 ControlPoint120 { get => constants.P120; set { constants.P120 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 121)]
            public Vector2 ControlPoint121 { get => constants.P121; set { constants.P121 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 122)]
            public Vector2 ControlPoint122 { get => constants.P122; set { constants.P122 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 123)]
            public Vector2 ControlPoint123 { get => constants.P123; set { constants.P123 = value; UpdateConstants(); } }
            /// <summary>
            /// Each property reads and writes only its own numbered field, so setting
            /// ControlPoint124 leaves every other point's stored value untouched. The only thing
            /// the properties share is the call to UpdateConstants.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 124)]
            public Vector2 ControlPoint124 { get => constants.P124; set { constants.P124 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 125)]
            public Vector2 ControlPoint125 { get => constants.P125; set { constants.P125 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 126)]
            public Vector2 ControlPoint126 { get => constants.P126; set { constants.P126 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 127)]
            public Vector2 ControlPoint127 { get => constants.P127; set { constants.P127 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 128)]
            public Vector2 ControlPoint128 { get => constants.P128; set { constants.P128 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 129)]
            public Vector2 ControlPoint129 { get => constants.P129; set { constants.P129 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 130)]
            public Vector2 ControlPoint130 { get => constants.P130; set { constants.P130 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 131)]
            public Vector2 ControlPoint131 { get => constants.P131; set { constants.P131 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 132)]
            public Vector2 ControlPoint132 { get => constants.P132; set { constants.P132 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 133)]
            public Vector2 ControlPoint133 { get => constants.P133; set { constants.P133 = value; UpdateConstants(); } }
            /// <summary>
            /// Worked trace: assigning new Vector2(10, 20) to ControlPoint134 stores (10, 20) in
            /// constants.P134 and then calls UpdateConstants. A later read of ControlPoint134
            /// returns (10, 20) until another assignment replaces it.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 134)]
            public Vector2 ControlPoint134 { get => constants.P134; set { constants.P134 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 135)]
            public Vector2 ControlPoint135 { get => constants.P135; set { constants.P135 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 136)]
            public Vector2 ControlPoint136 { get => constants.P136; set { constants.P136 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 137)]
            public Vector2 ControlPoint137 { get => constants.P137; set { constants.P137 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 138)]
            public Vector2 ControlPoint138 { get => constants.P138; set { constants.P138 = value; UpdateConstants(); } }
            /// <summary>
            /// Every setter stores first and calls UpdateConstants second. Anything that reads
            /// constants during that call therefore sees the new value for the point just set and
            /// the previously stored values for all other points.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 139)]
            public Vector2 ControlPoint139 { get => constants.P139; set { constants.P139 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 140)]
            public Vector2 ControlPoint140 { get => constants.P140; set { constants.P140 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 141)]
            public Vector2 ControlPoint141 { get => constants.P141; set { constants.P141 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 142)]
            public Vector2 ControlPoint142 { get => constants.P142; set { constants.P142 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 143)]
            public Vector2 ControlPoint143 { get => constants.P143; set { constants.P143 = value; UpdateConstants(); } }
            /// <summary>
            /// The indices run without gaps, each one exactly one greater than the last. Every
            /// entry keeps the same shape: an expression-bodied getter and a two-statement setter
            /// that ends in UpdateConstants.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 144)]
            public Vector2 ControlPoint144 { get => constants.P144; set { constants.P144 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 145)]
            public Vector2 ControlPoint145 { get => constants.P145; set { constants.P145 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 146)]
            public Vector2 ControlPoint146 { get => constants.P146; set { constants.P146 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 147)]
            public Vector2 ControlPoint147 { get => constants.P147; set { constants.P147 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 148)]
            public Vector2 ControlPoint148 { get => constants.P148; set { constants.P148 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 149)]
            public Vector2 ControlPoint149 { get => constants.P149; set { constants.P149 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 150)]
            public Vector2 ControlPoint150 { get => constants.P150; set { constants.P150 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 151)]
            public Vector2 ControlPoint151 { get => constants.P151; set { constants.P151 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 152)]
            public Vector2 ControlPoint152 { get => constants.P152; set { constants.P152 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 153)]
            public Vector2 ControlPoint153 { get => constants.P153; set { constants.P153 = value; UpdateConstants(); } }
            /// <summary>
            /// The value lives only in the constants field, with no separate backing field on the
            /// property. Anything that replaces or resets constants therefore also changes what
            /// every getter here returns.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 154)]
            public Vector2 ControlPoint154 { get => constants.P154; set { constants.P154 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 155)]
            public Vector2 ControlPoint155 { get => constants.P155; set { constants.P155 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 156)]
            public Vector2 ControlPoint156 { get => constants.P156; set { constants.P156 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 157)]
            public Vector2 ControlPoint157 { get => constants.P157; set { constants.P157 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 158)]
            public Vector2 ControlPoint158 { get => constants.P158; set { constants.P158 = value; UpdateConstants(); } }
            /// <summary>
            /// Reading one of these properties before any assignment returns whatever
            /// constants.P159 already holds. The accessors supply no default of their own.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 159)]
            public Vector2 ControlPoint159 { get => constants.P159; set { constants.P159 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 160)]
            public Vector2 ControlPoint160 { get => constants.P160; set { constants.P160 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 161)]
            public Vector2 ControlPoint161 { get => constants.P161; set { constants.P161 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 162)]
            public Vector2 ControlPoint162 { get => constants.P162; set { constants.P162 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 163)]
            public Vector2 ControlPoint163 { get => constants.P163; set { constants.P163 = value; UpdateConstants(); } }
            /// <summary>
            /// If UpdateConstants throws, the new vector has already been written to
            /// constants.P164. The field keeps the new value even though the call did not complete.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 164)]
            public Vector2 ControlPoint164 { get => constants.P164; set { constants.P164 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 165)]
            public Vector2 ControlPoint165 { get => constants.P165; set { constants.P165 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 166)]
            public Vector2 ControlPoint166 { get => constants.P166; set { constants.P166 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 167)]
            public Vector2 ControlPoint167 { get => constants.P167; set { constants.P167 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 168)]
            public Vector2 ControlPoint168 { get => constants.P168; set { constants.P168 = value; UpdateConstants(); } }
            /// <summary>
            /// Setting ControlPoint169 and ControlPoint170 to the same vector is allowed. Nothing
            /// here checks that points differ from one another, so duplicate positions are stored
            /// as given.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 169)]
            public Vector2 ControlPoint169 { get => constants.P169; set { constants.P169 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 170)]
            public Vector2 ControlPoint170 { get => constants.P170; set { constants.P170 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 171)]
            public Vector2 ControlPoint171 { get => constants.P171; set { constants.P171 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 172)]
            public Vector2 ControlPoint172 { get => constants.P172; set { constants.P172 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 173)]
            public Vector2 ControlPoint173 { get => constants.P173; set { constants.P173 = value; UpdateConstants(); } }
            /// <summary>
            /// The getter has no side effects, so reading ControlPoint174 any number of times never
            /// triggers UpdateConstants. Only assignments do.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 174)]
            public Vector2 ControlPoint174 { get => constants.P174; set { constants.P174 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 175)]
            public Vector2 ControlPoint175 { get => constants.P175; set { constants.P175 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 176)]
            public Vector2 ControlPoint176 { get => constants.P176; set { constants.P176 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 177)]
            public Vector2 ControlPoint177 { get => constants.P177; set { constants.P177 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 178)]
            public Vector2 ControlPoint178 { get => constants.P178; set { constants.P178 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 179)]
            public Vector2 ControlPoint179 { get => constants.P179; set { constants.P179 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 180)]
            public Vector2 ControlPoint180 { get => constants.P180; set { constants.P180 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 181)]
            public Vector2 ControlPoint181 { get => constants.P181; set { constants.P181 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 182)]
            public Vector2 ControlPoint182 { get => constants.P182; set { constants.P182 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 183)]
            public Vector2 ControlPoint183 { get => constants.P183; set { constants.P183 = value; UpdateConstants(); } }
            /// <summary>
            /// Declaration order does not matter to the accessors. Setting ControlPoint184 before
            /// ControlPoint183 stores both the same way, because each writes its own distinct
            /// field.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 184)]
            public Vector2 ControlPoint184 { get => constants.P184; set { constants.P184 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 185)]
            public Vector2 ControlPoint185 { get => constants.P185; set { constants.P185 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 186)]
            public Vector2 ControlPoint186 { get => constants.P186; set { constants.P186 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 187)]
            public Vector2 ControlPoint187 { get => constants.P187; set { constants.P187 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 188)]
            public Vector2 ControlPoint188 { get => constants.P188; set { constants.P188 = value; UpdateConstants(); } }
            /// <summary>
            /// Moving many points at once still goes through one setter per point, because these
            /// accessors offer no batch path. The number of UpdateConstants calls therefore equals
            /// the number of assignments.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 189)]
            public Vector2 ControlPoint189 { get => constants.P189; set { constants.P189 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 190)]
            public Vector2 ControlPoint190 { get => constants.P190; set { constants.P190 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 191)]
            public Vector2 ControlPoint191 { get => constants.P191; set { constants.P191 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 192)]
            public Vector2 ControlPoint192 { get => constants.P192; set { constants.P192 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 193)]
            public Vector2 ControlPoint193 { get => constants.P193; set { constants.P193 = value; UpdateConstants(); } }
            /// <summary>
            /// As with index 100, the attribute index 194, the name suffix 194 and the field P194
            /// all agree. A value given for index 194 therefore lands in this point's field.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 194)]
            public Vector2 ControlPoint194 { get => constants.P194; set { constants.P194 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 195)]
            public Vector2 ControlPoint195 { get => constants.P195; set { constants.P195 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 196)]
            public Vector2 ControlPoint196 { get => constants.P196; set { constants.P196 = value; UpdateConstants(); } }
            /// <summary>
            /// The range 100 to 205 has 106 entries, and each index is used by exactly one
            /// property. No two properties in this range claim the same attribute index.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 197)]
            public Vector2 ControlPoint197 { get => constants.P197; set { constants.P197 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 198)]
            public Vector2 ControlPoint198 { get => constants.P198; set { constants.P198 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 199)]
            public Vector2 ControlPoint199 { get => constants.P199; set { constants.P199 = value; UpdateConstants(); } }
            /// <summary>
            /// Index 200 begins the last six entries. Nothing in these accessors treats indices 200
            /// through 205 differently from the earlier points.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 200)]
            public Vector2 ControlPoint200 { get => constants.P200; set { constants.P200 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 201)]
            public Vector2 ControlPoint201 { get => constants.P201; set { constants.P201 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 202)]
            public Vector2 ControlPoint202 { get => constants.P202; set { constants.P202 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 203)]
            public Vector2 ControlPoint203 { get => constants.P203; set { constants.P203 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 204)]
            public Vector2 ControlPoint204 { get => constants.P204; set { constants.P204 = value; UpdateConstants(); } }
            /// <summary>
            /// Index 205 is the highest in this range. Like the others, its setter stores the
            /// vector in constants.P205 and then calls UpdateConstants, with no bounds or validity
            /// check on the value.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 205)]
            public Vector2 ControlPoint205 { get => constants.P205; set { constants.P205 = value; UpdateConstants(); } }
        }
    }
}
