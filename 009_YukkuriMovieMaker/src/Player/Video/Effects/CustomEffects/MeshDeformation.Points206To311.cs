/*
 * Exposes 106 two-float vector values, indices 206 through 311, as properties of the nested effect
 * implementation. Each property is backed by the field of the shared constants store that has the
 * same number. Every property here follows one pattern: the getter copies the stored vector out
 * with no side effect, and the setter writes the field first and then calls UpdateConstants. As a
 * result, each assignment is followed by exactly one such call. The CustomEffectProperty attribute
 * on each property carries the Vector2 type tag and an index equal to the property's numeric
 * suffix, so the attribute number, the property name and the field name agree throughout the run.
 */
using System.Windows;
using Vortice.Direct2D1;

namespace YukkuriMovieMaker.Player.Video.Effects.CustomEffects
{
    internal partial class MeshDeformation : D2D1CustomShaderEffectBase
    {
        partial class EffectImpl : D2D1CustomShaderEffectImplBase<EffectImpl>
        {
            /// <summary>
            /// Index 206 opens this run: the attribute number, the property suffix and the field
            /// suffix all read 206, so ShaderVector206 is stored in P206. PropertyType.Vector2
            /// describes the same two-float shape as the System.Numerics.Vector2 type the property
            /// uses.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 206)]
            public System.Numerics.Vector2 ShaderVector206
            {
                // Reading only copies P206 out and makes no UpdateConstants call, so polling this
                // getter has no side effects. Vector2 is a struct, so changing X on the returned
                // copy leaves P206 untouched; to change it, assign a whole vector through the
                // setter.
                get => constants.P206;
                set
                {
                    // The field is written before UpdateConstants runs, so that call already finds
                    // the new P206 in place. If UpdateConstants throws, P206 still holds the new
                    // value, because the assignment has already completed.
                    constants.P206 = value;
                    // There is no equality check, so assigning the vector that P206 already holds
                    // still triggers a full UpdateConstants call.
                    UpdateConstants();
                }
            }
            /// <summary>
            /// This property is at position 1 of the run, so its index is 206 + 1 = 207. The same
            /// offset rule gives position 105 for the last property, index 311.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 207)]
            public System.Numerics.Vector2 ShaderVector207
            {
                get => constants.P207;
                set
                {
                    // Only P207 changes here; P206 and P208 keep their values. Setting two points
                    // therefore takes two separate assignments and makes two UpdateConstants
                    // calls.
                    constants.P207 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 208)]
            public System.Numerics.Vector2 ShaderVector208
            {
                get => constants.P208;
                set
                {
                    // Vector2 is a value type, so the setter stores its own copy. A caller that
                    // later changes its local vector does not change P208.
                    constants.P208 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 209)]
            public System.Numerics.Vector2 ShaderVector209
            {
                get => constants.P209;
                set
                {
                    // The setter checks no range. Negative coordinates, NaN and infinity are all
                    // written into P209 exactly as passed, before UpdateConstants runs.
                    constants.P209 = value;
                    UpdateConstants();
                }
            }
            /// <summary>
            /// Worked example: assigning (0.5, 0.25) to ShaderVector210 sets P210.X to 0.5 and
            /// P210.Y to 0.25 in one assignment, then makes a single UpdateConstants call.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 210)]
            public System.Numerics.Vector2 ShaderVector210
            {
                get => constants.P210;
                set
                {
                    constants.P210 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 211)]
            public System.Numerics.Vector2 ShaderVector211
            {
                get => constants.P211;
                set
                {
                    constants.P211 = value;
                    UpdateConstants();
                }
            }
            /// <summary>
            /// Index 212 is position 6 of the run. The mapping from position to index is linear
            /// with no gaps, so no number between 206 and 311 is skipped or repeated in these
            /// properties.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 212)]
            public System.Numerics.Vector2 ShaderVector212
            {
                get => constants.P212;
                set
                {
                    constants.P212 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 213)]
            public System.Numerics.Vector2 ShaderVector213
            {
                get => constants.P213;
                set
                {
                    constants.P213 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 214)]
            public System.Numerics.Vector2 ShaderVector214
            {
                // The getter never calls UpdateConstants. During a batch of writes, reading P214
                // shows whatever the latest setter stored.
                get => constants.P214;
                set
                {
                    constants.P214 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 215)]
            public System.Numerics.Vector2 ShaderVector215
            {
                get => constants.P215;
                set
                {
                    // The assignment replaces both components together; this property cannot set
                    // only P215.Y. To change Y alone, read the current vector, keep its X, and
                    // assign the rebuilt pair.
                    constants.P215 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 216)]
            public System.Numerics.Vector2 ShaderVector216
            {
                get => constants.P216;
                set
                {
                    constants.P216 = value;
                    // A batch update pays one UpdateConstants call per setter. For example,
                    // writing the 10 points 216 through 225 one after another triggers 10 calls,
                    // not one.
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 217)]
            public System.Numerics.Vector2 ShaderVector217
            {
                get => constants.P217;
                set
                {
                    constants.P217 = value;
                    UpdateConstants();
                }
            }
            /// <summary>
            /// Attribute arguments are compile-time constants stored in metadata, and the compiler
            /// does not check that 218 matches the property or field suffix. A typo in any one of
            /// the three numbers would still compile.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 218)]
            public System.Numerics.Vector2 ShaderVector218
            {
                get => constants.P218;
                set
                {
                    constants.P218 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 219)]
            public System.Numerics.Vector2 ShaderVector219
            {
                get => constants.P219;
                set
                {
                    constants.P219 = value;
                    UpdateConstants();
                }
            }
            /// <summary>
            /// Worked example: this is position 14, and 206 + 14 = 220. The property, the field
            /// P220 and the attribute index all carry that number.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 220)]
            public System.Numerics.Vector2 ShaderVector220
            {
                get => constants.P220;
                set
                {
                    constants.P220 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 221)]
            public System.Numerics.Vector2 ShaderVector221
            {
                get => constants.P221;
                set
                {
                    constants.P221 = value;
                    // Assigning ShaderVector221 = ShaderVector220 copies P220 into P221 and calls
                    // UpdateConstants once. Later changes to P220 do not carry over into P221,
                    // because the vector was copied by value.
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 222)]
            public System.Numerics.Vector2 ShaderVector222
            {
                get => constants.P222;
                set
                {
                    constants.P222 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 223)]
            public System.Numerics.Vector2 ShaderVector223
            {
                get => constants.P223;
                set
                {
                    constants.P223 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 224)]
            public System.Numerics.Vector2 ShaderVector224
            {
                // This getter changes nothing itself. Two reads in a row can differ only if other
                // code writes P224 between them.
                get => constants.P224;
                set
                {
                    constants.P224 = value;
                    UpdateConstants();
                }
            }
            /// <summary>
            /// Index 225 closes the first twenty points of the run, 206 through 225.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 225)]
            public System.Numerics.Vector2 ShaderVector225
            {
                get => constants.P225;
                set
                {
                    constants.P225 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 226)]
            public System.Numerics.Vector2 ShaderVector226
            {
                get => constants.P226;
                set
                {
                    // Setting (0, 0) is stored like any other value. Zero is not treated as unset
                    // or skipped, and UpdateConstants still runs afterwards.
                    constants.P226 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 227)]
            public System.Numerics.Vector2 ShaderVector227
            {
                get => constants.P227;
                set
                {
                    constants.P227 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 228)]
            public System.Numerics.Vector2 ShaderVector228
            {
                get => constants.P228;
                set
                {
                    constants.P228 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 229)]
            public System.Numerics.Vector2 ShaderVector229
            {
                get => constants.P229;
                set
                {
                    constants.P229 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 230)]
            public System.Numerics.Vector2 ShaderVector230
            {
                get => constants.P230;
                set
                {
                    // Worked example: setting (-1, 3) stores X = -1 and Y = 3 in P230 unchanged.
                    // This setter clamps to no range.
                    constants.P230 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 231)]
            public System.Numerics.Vector2 ShaderVector231
            {
                get => constants.P231;
                set
                {
                    constants.P231 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 232)]
            public System.Numerics.Vector2 ShaderVector232
            {
                get => constants.P232;
                set
                {
                    constants.P232 = value;
                    // Because the call sits inside the setter, a write to P232 through this
                    // property is always followed by UpdateConstants, unless that call itself
                    // throws.
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 233)]
            public System.Numerics.Vector2 ShaderVector233
            {
                get => constants.P233;
                set
                {
                    constants.P233 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 234)]
            public System.Numerics.Vector2 ShaderVector234
            {
                get => constants.P234;
                set
                {
                    constants.P234 = value;
                    UpdateConstants();
                }
            }
            /// <summary>
            /// Properties 206 to 235 make up the first 30 of the 106 here; the remaining 76 run
            /// from 236 to 311.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 235)]
            public System.Numerics.Vector2 ShaderVector235
            {
                get => constants.P235;
                set
                {
                    constants.P235 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 236)]
            public System.Numerics.Vector2 ShaderVector236
            {
                get => constants.P236;
                set
                {
                    constants.P236 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 237)]
            public System.Numerics.Vector2 ShaderVector237
            {
                // After ShaderVector237 is assigned (2, 5), reading it returns (2, 5) as long as
                // nothing else writes P237 in between, since both accessors use that one field.
                get => constants.P237;
                set
                {
                    constants.P237 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 238)]
            public System.Numerics.Vector2 ShaderVector238
            {
                get => constants.P238;
                set
                {
                    constants.P238 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 239)]
            public System.Numerics.Vector2 ShaderVector239
            {
                get => constants.P239;
                set
                {
                    constants.P239 = value;
                    UpdateConstants();
                }
            }
            /// <summary>
            /// Worked example: 240 - 206 = 34, so this is position 34, the 35th property of the
            /// run.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 240)]
            public System.Numerics.Vector2 ShaderVector240
            {
                get => constants.P240;
                set
                {
                    constants.P240 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 241)]
            public System.Numerics.Vector2 ShaderVector241
            {
                get => constants.P241;
                set
                {
                    constants.P241 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 242)]
            public System.Numerics.Vector2 ShaderVector242
            {
                get => constants.P242;
                set
                {
                    // Two back-to-back assignments of different vectors leave only the second one
                    // in P242. Both still trigger UpdateConstants: the first call runs with the
                    // first value in place, the second with the second.
                    constants.P242 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 243)]
            public System.Numerics.Vector2 ShaderVector243
            {
                get => constants.P243;
                set
                {
                    constants.P243 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 244)]
            public System.Numerics.Vector2 ShaderVector244
            {
                get => constants.P244;
                set
                {
                    constants.P244 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 245)]
            public System.Numerics.Vector2 ShaderVector245
            {
                get => constants.P245;
                set
                {
                    constants.P245 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 246)]
            public System.Numerics.Vector2 ShaderVector246
            {
                get => constants.P246;
                set
                {
                    constants.P246 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 247)]
            public System.Numerics.Vector2 ShaderVector247
            {
                get => constants.P247;
                set
                {
                    constants.P247 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 248)]
            public System.Numerics.Vector2 ShaderVector248
            {
                get => constants.P248;
                set
                {
                    // The setter raises no event of its own, so UpdateConstants is the only
                    // follow-up to writing P248.
                    constants.P248 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 249)]
            public System.Numerics.Vector2 ShaderVector249
            {
                get => constants.P249;
                set
                {
                    constants.P249 = value;
                    UpdateConstants();
                }
            }
            /// <summary>
            /// Worked example: 250 - 206 = 44, so ShaderVector250 is position 44, the 45th
            /// property, and maps to P250.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 250)]
            public System.Numerics.Vector2 ShaderVector250
            {
                get => constants.P250;
                set
                {
                    constants.P250 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 251)]
            public System.Numerics.Vector2 ShaderVector251
            {
                get => constants.P251;
                set
                {
                    constants.P251 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 252)]
            public System.Numerics.Vector2 ShaderVector252
            {
                get => constants.P252;
                set
                {
                    constants.P252 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 253)]
            public System.Numerics.Vector2 ShaderVector253
            {
                get => constants.P253;
                set
                {
                    constants.P253 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 254)]
            public System.Numerics.Vector2 ShaderVector254
            {
                get => constants.P254;
                set
                {
                    constants.P254 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 255)]
            public System.Numerics.Vector2 ShaderVector255
            {
                get => constants.P255;
                set
                {
                    constants.P255 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 256)]
            public System.Numerics.Vector2 ShaderVector256
            {
                get => constants.P256;
                set
                {
                    constants.P256 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 257)]
            public System.Numerics.Vector2 ShaderVector257
            {
                get => constants.P257;
                set
                {
                    constants.P257 = value;
                    UpdateConstants();
                }
            }
            /// <summary>
            /// Index 258 is position 52, the last of the first 53 properties. Index 259 starts the
            /// second 53, so the run splits evenly here.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 258)]
            public System.Numerics.Vector2 ShaderVector258
            {
                get => constants.P258;
                set
                {
                    constants.P258 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 259)]
            public System.Numerics.Vector2 ShaderVector259
            {
                get => constants.P259;
                set
                {
                    constants.P259 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 260)]
            public System.Numerics.Vector2 ShaderVector260
            {
                get => constants.P260;
                set
                {
                    // Copying one point onto another takes two property calls, a get and a set.
                    // The get makes no UpdateConstants call and the set makes one.
                    constants.P260 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 261)]
            public System.Numerics.Vector2 ShaderVector261
            {
                get => constants.P261;
                set
                {
                    constants.P261 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 262)]
            public System.Numerics.Vector2 ShaderVector262
            {
                get => constants.P262;
                set
                {
                    constants.P262 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 263)]
            public System.Numerics.Vector2 ShaderVector263
            {
                get => constants.P263;
                set
                {
                    constants.P263 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 264)]
            public System.Numerics.Vector2 ShaderVector264
            {
                // Components are 32-bit floats. A value computed as the double 1.0 / 3 must be
                // converted to float before it fits and is stored as about 0.33333334, so reading
                // P264 back will not return the double exactly.
                get => constants.P264;
                set
                {
                    constants.P264 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 265)]
            public System.Numerics.Vector2 ShaderVector265
            {
                get => constants.P265;
                set
                {
                    // A NaN component goes into P265 unchanged. Since NaN never equals itself,
                    // comparing the stored point with == to a copy of itself yields false.
                    constants.P265 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 266)]
            public System.Numerics.Vector2 ShaderVector266
            {
                get => constants.P266;
                set
                {
                    constants.P266 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 267)]
            public System.Numerics.Vector2 ShaderVector267
            {
                get => constants.P267;
                set
                {
                    constants.P267 = value;
                    UpdateConstants();
                }
            }
            /// <summary>
            /// Index 268 is position 62: 206 + 62 = 268.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 268)]
            public System.Numerics.Vector2 ShaderVector268
            {
                get => constants.P268;
                set
                {
                    constants.P268 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 269)]
            public System.Numerics.Vector2 ShaderVector269
            {
                get => constants.P269;
                set
                {
                    constants.P269 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 270)]
            public System.Numerics.Vector2 ShaderVector270
            {
                get => constants.P270;
                set
                {
                    // Worked order: if P270 is set and then P271, the UpdateConstants call after
                    // the P270 write runs with only P270 changed. The call after the second write
                    // runs with both new points in place.
                    constants.P270 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 271)]
            public System.Numerics.Vector2 ShaderVector271
            {
                get => constants.P271;
                set
                {
                    constants.P271 = value;
                    // The properties are independent, so the order in which points are set does
                    // not change their final stored values. Order only decides which intermediate
                    // UpdateConstants calls see a partly updated set.
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 272)]
            public System.Numerics.Vector2 ShaderVector272
            {
                get => constants.P272;
                set
                {
                    constants.P272 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 273)]
            public System.Numerics.Vector2 ShaderVector273
            {
                get => constants.P273;
                set
                {
                    constants.P273 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 274)]
            public System.Numerics.Vector2 ShaderVector274
            {
                get => constants.P274;
                set
                {
                    constants.P274 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 275)]
            public System.Numerics.Vector2 ShaderVector275
            {
                get => constants.P275;
                set
                {
                    constants.P275 = value;
                    UpdateConstants();
                }
            }
            /// <summary>
            /// A negative zero component is stored as -0. It compares equal to 0 with ==, so code
            /// comparing points by value treats the two alike.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 276)]
            public System.Numerics.Vector2 ShaderVector276
            {
                get => constants.P276;
                set
                {
                    constants.P276 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 277)]
            public System.Numerics.Vector2 ShaderVector277
            {
                get => constants.P277;
                set
                {
                    constants.P277 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 278)]
            public System.Numerics.Vector2 ShaderVector278
            {
                get => constants.P278;
                set
                {
                    constants.P278 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 279)]
            public System.Numerics.Vector2 ShaderVector279
            {
                get => constants.P279;
                set
                {
                    constants.P279 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 280)]
            public System.Numerics.Vector2 ShaderVector280
            {
                get => constants.P280;
                set
                {
                    // Worked example: to raise Y of P280 from 1 to 2, read (x, 1), build (x, 2)
                    // and assign it. That costs one UpdateConstants call; the read costs none.
                    constants.P280 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 281)]
            public System.Numerics.Vector2 ShaderVector281
            {
                get => constants.P281;
                set
                {
                    constants.P281 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 282)]
            public System.Numerics.Vector2 ShaderVector282
            {
                get => constants.P282;
                set
                {
                    constants.P282 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 283)]
            public System.Numerics.Vector2 ShaderVector283
            {
                get => constants.P283;
                set
                {
                    constants.P283 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 284)]
            public System.Numerics.Vector2 ShaderVector284
            {
                get => constants.P284;
                set
                {
                    constants.P284 = value;
                    UpdateConstants();
                }
            }
            /// <summary>
            /// Index 285 is position 79. From here 26 more points remain, 286 through 311.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 285)]
            public System.Numerics.Vector2 ShaderVector285
            {
                get => constants.P285;
                set
                {
                    constants.P285 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 286)]
            public System.Numerics.Vector2 ShaderVector286
            {
                get => constants.P286;
                set
                {
                    constants.P286 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 287)]
            public System.Numerics.Vector2 ShaderVector287
            {
                get => constants.P287;
                set
                {
                    constants.P287 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 288)]
            public System.Numerics.Vector2 ShaderVector288
            {
                get => constants.P288;
                set
                {
                    // Float overflow in the caller's arithmetic, for example 3e38f * 10, yields
                    // infinity. That value is written into P288 as-is, because the setter tests
                    // nothing.
                    constants.P288 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 289)]
            public System.Numerics.Vector2 ShaderVector289
            {
                get => constants.P289;
                set
                {
                    constants.P289 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 290)]
            public System.Numerics.Vector2 ShaderVector290
            {
                // This expression-bodied getter adds no caching or conversion; the vector returned
                // is the current content of P290.
                get => constants.P290;
                set
                {
                    constants.P290 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 291)]
            public System.Numerics.Vector2 ShaderVector291
            {
                get => constants.P291;
                set
                {
                    constants.P291 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 292)]
            public System.Numerics.Vector2 ShaderVector292
            {
                get => constants.P292;
                set
                {
                    // Setting the same point to the same value ten times makes ten UpdateConstants
                    // calls, since nothing compares the incoming value with the stored P292 first.
                    constants.P292 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 293)]
            public System.Numerics.Vector2 ShaderVector293
            {
                get => constants.P293;
                set
                {
                    constants.P293 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 294)]
            public System.Numerics.Vector2 ShaderVector294
            {
                get => constants.P294;
                set
                {
                    constants.P294 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 295)]
            public System.Numerics.Vector2 ShaderVector295
            {
                get => constants.P295;
                set
                {
                    constants.P295 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 296)]
            public System.Numerics.Vector2 ShaderVector296
            {
                get => constants.P296;
                set
                {
                    constants.P296 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 297)]
            public System.Numerics.Vector2 ShaderVector297
            {
                get => constants.P297;
                set
                {
                    constants.P297 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 298)]
            public System.Numerics.Vector2 ShaderVector298
            {
                get => constants.P298;
                set
                {
                    constants.P298 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 299)]
            public System.Numerics.Vector2 ShaderVector299
            {
                get => constants.P299;
                set
                {
                    constants.P299 = value;
                    UpdateConstants();
                }
            }
            /// <summary>
            /// Index 300 begins the last 12 points of the run, 300 through 311.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 300)]
            public System.Numerics.Vector2 ShaderVector300
            {
                get => constants.P300;
                set
                {
                    constants.P300 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 301)]
            public System.Numerics.Vector2 ShaderVector301
            {
                get => constants.P301;
                set
                {
                    // Only P301 is written; the other 105 points in this run keep whatever values
                    // they held before.
                    constants.P301 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 302)]
            public System.Numerics.Vector2 ShaderVector302
            {
                get => constants.P302;
                set
                {
                    constants.P302 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 303)]
            public System.Numerics.Vector2 ShaderVector303
            {
                get => constants.P303;
                set
                {
                    constants.P303 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 304)]
            public System.Numerics.Vector2 ShaderVector304
            {
                get => constants.P304;
                set
                {
                    constants.P304 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 305)]
            public System.Numerics.Vector2 ShaderVector305
            {
                get => constants.P305;
                set
                {
                    constants.P305 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 306)]
            public System.Numerics.Vector2 ShaderVector306
            {
                get => constants.P306;
                set
                {
                    constants.P306 = value;
                    // UpdateConstants comes after the write, so P306 is already in place when it
                    // runs. If the two statements were swapped, UpdateConstants would run before
                    // the new value was stored.
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 307)]
            public System.Numerics.Vector2 ShaderVector307
            {
                get => constants.P307;
                set
                {
                    constants.P307 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 308)]
            public System.Numerics.Vector2 ShaderVector308
            {
                get => constants.P308;
                set
                {
                    constants.P308 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 309)]
            public System.Numerics.Vector2 ShaderVector309
            {
                get => constants.P309;
                set
                {
                    constants.P309 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, 310)]
            public System.Numerics.Vector2 ShaderVector310
            {
                get => constants.P310;
                set
                {
                    constants.P310 = value;
                    UpdateConstants();
                }
            }
            /// <summary>
            /// Index 311 is the last in this run. It is position 105 (311 - 206), giving 106 points
            /// in total. A property added after it keeps the pattern by using 312 for the attribute
            /// index, the property suffix and the field suffix alike.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 311)]
            public System.Numerics.Vector2 ShaderVector311
            {
                // Returns a copy of P311. Modifying the result does not write back, because
                // Vector2 is a value type.
                get => constants.P311;
                set
                {
                    constants.P311 = value;
                    // Setting this last point leaves P206 through P310 untouched and makes one
                    // UpdateConstants call for this single write.
                    UpdateConstants();
                }
            }
        }
    }
}
