/*
 * Exposes points 418 through 523 of the effect's constants as 106 public Vector2 properties, each
 * tagged with a CustomEffectProperty attribute whose index equals the number in its name. Each
 * getter returns the matching P field of the shared constants value. Each setter writes that field
 * and then calls UpdateConstants. A new value moves from the assignment into constants first and
 * only then into UpdateConstants, so that call always sees the value just stored. No setter checks
 * or clamps its input, and none skips the call for an unchanged value, so every assignment costs
 * one UpdateConstants call.
 */
using Vortice.Direct2D1;

namespace YukkuriMovieMaker.Player.Video.Effects.CustomEffects
{
    internal partial class MeshDeformation : D2D1CustomShaderEffectBase
    {

        // エフェクトの実装部分
        partial class EffectImpl : D2D1CustomShaderEffectImplBase<EffectImpl>
        {
            /// <summary>
            /// The number 418 in this attribute is the index this property is declared under, and
            /// it must match both the property name and the P418 field. A property tagged 418 that
            /// read P419 would send everything addressed to index 418 to a different point.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 418)]
            public System.Numerics.Vector2 ConstantVector418
            {
                // Vector2 is a struct, so this getter hands back a copy of P418. Changing X on the
                // returned value leaves constants untouched, and only assigning a whole vector
                // through the setter changes the stored point.
                get => constants.P418;
                // The field is written before UpdateConstants runs, so that call sees the new
                // value. With the two statements swapped, it would work from the previous P418,
                // and the new point would take effect only on some later assignment.
                set { constants.P418 = value; UpdateConstants(); }
            }

            /// <summary>
            /// PropertyType.Vector2 declares a pair of floats, which matches the
            /// System.Numerics.Vector2 type of the property and its field. All three must agree for
            /// every property in this range.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 419)]
            public System.Numerics.Vector2 ConstantVector419
            {
                get => constants.P419;
                // The setter makes no equality check. Assigning (0, 0) to a point that already
                // holds (0, 0) still stores it and still calls UpdateConstants.
                set { constants.P419 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 420)]
            public System.Numerics.Vector2 ConstantVector420
            {
                get => constants.P420;
                // Nothing here clamps or rejects the input. NaN, infinity or a huge coordinate
                // such as (1e30, -1e30) is stored in P420 exactly as given, and UpdateConstants is
                // then called with it in place.
                set { constants.P420 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 421)]
            public System.Numerics.Vector2 ConstantVector421
            {
                get => constants.P421;
                set { constants.P421 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 422)]
            public System.Numerics.Vector2 ConstantVector422
            {
                get => constants.P422;
                set { constants.P422 = value; UpdateConstants(); }
            }

            /// <summary>
            /// The getter and the setter use the same field. After ConstantVector423 = (0.5, 0.25),
            /// a read of ConstantVector423 returns (0.5, 0.25) until another assignment to this
            /// property replaces it.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 423)]
            public System.Numerics.Vector2 ConstantVector423
            {
                get => constants.P423;
                set { constants.P423 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 424)]
            public System.Numerics.Vector2 ConstantVector424
            {
                get => constants.P424;
                set { constants.P424 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 425)]
            public System.Numerics.Vector2 ConstantVector425
            {
                // UpdateConstants takes no arguments, so it cannot be told which point changed.
                // Setting P425 leaves every other stored point as it was, and the call runs with
                // all of them in place.
                get => constants.P425;
                set { constants.P425 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 426)]
            public System.Numerics.Vector2 ConstantVector426
            {
                get => constants.P426;
                set { constants.P426 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 427)]
            public System.Numerics.Vector2 ConstantVector427
            {
                get => constants.P427;
                set { constants.P427 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 428)]
            public System.Numerics.Vector2 ConstantVector428
            {
                get => constants.P428;
                set { constants.P428 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 429)]
            public System.Numerics.Vector2 ConstantVector429
            {
                get => constants.P429;
                // To move a point by an offset, read it, add, and assign once. If
                // ConstantVector429 holds (3, 4), assigning ConstantVector429 + new Vector2(1, 0)
                // stores (4, 4) with a single UpdateConstants call.
                set { constants.P429 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 430)]
            public System.Numerics.Vector2 ConstantVector430
            {
                get => constants.P430;
                set { constants.P430 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 431)]
            public System.Numerics.Vector2 ConstantVector431
            {
                get => constants.P431;
                set { constants.P431 = value; UpdateConstants(); }
            }

            /// <summary>
            /// The indices in this range are contiguous and each is used once. 418 through 523
            /// gives 523 - 418 + 1 = 106 properties, each bound to the field with the same number.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 432)]
            public System.Numerics.Vector2 ConstantVector432
            {
                get => constants.P432;
                set { constants.P432 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 433)]
            public System.Numerics.Vector2 ConstantVector433
            {
                get => constants.P433;
                set { constants.P433 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 434)]
            public System.Numerics.Vector2 ConstantVector434
            {
                get => constants.P434;
                set { constants.P434 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 435)]
            public System.Numerics.Vector2 ConstantVector435
            {
                get => constants.P435;
                set { constants.P435 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 436)]
            public System.Numerics.Vector2 ConstantVector436
            {
                get => constants.P436;
                // Reading never triggers work. The getter has no side effects and does not call
                // UpdateConstants, so polling ConstantVector436 repeatedly costs only a field read
                // and a copy.
                set { constants.P436 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 437)]
            public System.Numerics.Vector2 ConstantVector437
            {
                get => constants.P437;
                set { constants.P437 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 438)]
            public System.Numerics.Vector2 ConstantVector438
            {
                get => constants.P438;
                set { constants.P438 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 439)]
            public System.Numerics.Vector2 ConstantVector439
            {
                get => constants.P439;
                set { constants.P439 = value; UpdateConstants(); }
            }

            /// <summary>
            /// Assignments in a row each pay for their own update. Setting ConstantVector440, 441
            /// and 442 one after another calls UpdateConstants three times, and only the third call
            /// sees all three new values.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 440)]
            public System.Numerics.Vector2 ConstantVector440
            {
                get => constants.P440;
                set { constants.P440 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 441)]
            public System.Numerics.Vector2 ConstantVector441
            {
                get => constants.P441;
                set { constants.P441 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 442)]
            public System.Numerics.Vector2 ConstantVector442
            {
                get => constants.P442;
                set { constants.P442 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 443)]
            public System.Numerics.Vector2 ConstantVector443
            {
                get => constants.P443;
                set { constants.P443 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 444)]
            public System.Numerics.Vector2 ConstantVector444
            {
                get => constants.P444;
                // If UpdateConstants throws, P444 already holds the new value because the store
                // happens first. A later read returns the new point even though the update did not
                // finish.
                set { constants.P444 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 445)]
            public System.Numerics.Vector2 ConstantVector445
            {
                get => constants.P445;
                set { constants.P445 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 446)]
            public System.Numerics.Vector2 ConstantVector446
            {
                get => constants.P446;
                set { constants.P446 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 447)]
            public System.Numerics.Vector2 ConstantVector447
            {
                get => constants.P447;
                set { constants.P447 = value; UpdateConstants(); }
            }

            /// <summary>
            /// Before any assignment, the getter returns whatever constants.P448 already holds. It
            /// adds no fallback or default of its own.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 448)]
            public System.Numerics.Vector2 ConstantVector448
            {
                get => constants.P448;
                set { constants.P448 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 449)]
            public System.Numerics.Vector2 ConstantVector449
            {
                get => constants.P449;
                set { constants.P449 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 450)]
            public System.Numerics.Vector2 ConstantVector450
            {
                get => constants.P450;
                set { constants.P450 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 451)]
            public System.Numerics.Vector2 ConstantVector451
            {
                get => constants.P451;
                set { constants.P451 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 452)]
            public System.Numerics.Vector2 ConstantVector452
            {
                get => constants.P452;
                // The attribute index and the name suffix are equal for every property here. The
                // number 452 therefore locates the property, its field and its declared index from
                // any one of the three.
                set { constants.P452 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 453)]
            public System.Numerics.Vector2 ConstantVector453
            {
                get => constants.P453;
                set { constants.P453 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 454)]
            public System.Numerics.Vector2 ConstantVector454
            {
                get => constants.P454;
                set { constants.P454 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 455)]
            public System.Numerics.Vector2 ConstantVector455
            {
                get => constants.P455;
                set { constants.P455 = value; UpdateConstants(); }
            }

            /// <summary>
            /// Each setter writes only its own field. Assigning ConstantVector456 leaves P455 and
            /// P457 untouched, so neighbouring points change only when their own properties are
            /// assigned.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 456)]
            public System.Numerics.Vector2 ConstantVector456
            {
                get => constants.P456;
                set { constants.P456 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 457)]
            public System.Numerics.Vector2 ConstantVector457
            {
                get => constants.P457;
                set { constants.P457 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 458)]
            public System.Numerics.Vector2 ConstantVector458
            {
                get => constants.P458;
                set { constants.P458 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 459)]
            public System.Numerics.Vector2 ConstantVector459
            {
                get => constants.P459;
                set { constants.P459 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 460)]
            public System.Numerics.Vector2 ConstantVector460
            {
                get => constants.P460;
                // Assigning one point from another copies it. After ConstantVector460 =
                // ConstantVector459, later changes to 459 do not move 460, because Vector2 has
                // value semantics.
                set { constants.P460 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 461)]
            public System.Numerics.Vector2 ConstantVector461
            {
                get => constants.P461;
                set { constants.P461 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 462)]
            public System.Numerics.Vector2 ConstantVector462
            {
                get => constants.P462;
                set { constants.P462 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 463)]
            public System.Numerics.Vector2 ConstantVector463
            {
                get => constants.P463;
                set { constants.P463 = value; UpdateConstants(); }
            }

            /// <summary>
            /// Swapping two points needs a temporary and two assignments. With 463 at (1, 2) and
            /// 464 at (5, 6), the swap stores (5, 6) and then (1, 2), calling UpdateConstants
            /// twice, and between the two calls both points hold (5, 6).
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 464)]
            public System.Numerics.Vector2 ConstantVector464
            {
                get => constants.P464;
                set { constants.P464 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 465)]
            public System.Numerics.Vector2 ConstantVector465
            {
                get => constants.P465;
                set { constants.P465 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 466)]
            public System.Numerics.Vector2 ConstantVector466
            {
                get => constants.P466;
                set { constants.P466 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 467)]
            public System.Numerics.Vector2 ConstantVector467
            {
                get => constants.P467;
                set { constants.P467 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 468)]
            public System.Numerics.Vector2 ConstantVector468
            {
                get => constants.P468;
                // All properties in this range read and write the single constants value, which is
                // the only state they share. No accessor here keeps a separate copy of any point.
                set { constants.P468 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 469)]
            public System.Numerics.Vector2 ConstantVector469
            {
                get => constants.P469;
                set { constants.P469 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 470)]
            public System.Numerics.Vector2 ConstantVector470
            {
                get => constants.P470;
                set { constants.P470 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 471)]
            public System.Numerics.Vector2 ConstantVector471
            {
                get => constants.P471;
                set { constants.P471 = value; UpdateConstants(); }
            }

            /// <summary>
            /// Vector2.One, Vector2.Zero and explicit vectors are accepted alike. Assigning
            /// Vector2.One stores (1, 1) in P472 and calls UpdateConstants, exactly as new
            /// Vector2(1, 1) would.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 472)]
            public System.Numerics.Vector2 ConstantVector472
            {
                get => constants.P472;
                set { constants.P472 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 473)]
            public System.Numerics.Vector2 ConstantVector473
            {
                get => constants.P473;
                set { constants.P473 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 474)]
            public System.Numerics.Vector2 ConstantVector474
            {
                get => constants.P474;
                set { constants.P474 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 475)]
            public System.Numerics.Vector2 ConstantVector475
            {
                get => constants.P475;
                set { constants.P475 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 476)]
            public System.Numerics.Vector2 ConstantVector476
            {
                get => constants.P476;
                // Scaling a point works like offsetting it. With (2, 6) in P476, assigning
                // ConstantVector476 * 0.5f stores (1, 3) and calls UpdateConstants once.
                set { constants.P476 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 477)]
            public System.Numerics.Vector2 ConstantVector477
            {
                get => constants.P477;
                set { constants.P477 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 478)]
            public System.Numerics.Vector2 ConstantVector478
            {
                get => constants.P478;
                set { constants.P478 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 479)]
            public System.Numerics.Vector2 ConstantVector479
            {
                get => constants.P479;
                set { constants.P479 = value; UpdateConstants(); }
            }

            /// <summary>
            /// Compound assignment goes through both accessors. With (2, 2) stored,
            /// ConstantVector480 += new Vector2(0, 1) reads P480, adds, stores (2, 3), and makes
            /// one UpdateConstants call.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 480)]
            public System.Numerics.Vector2 ConstantVector480
            {
                get => constants.P480;
                set { constants.P480 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 481)]
            public System.Numerics.Vector2 ConstantVector481
            {
                get => constants.P481;
                set { constants.P481 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 482)]
            public System.Numerics.Vector2 ConstantVector482
            {
                get => constants.P482;
                set { constants.P482 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 483)]
            public System.Numerics.Vector2 ConstantVector483
            {
                get => constants.P483;
                set { constants.P483 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 484)]
            public System.Numerics.Vector2 ConstantVector484
            {
                get => constants.P484;
                // Filling every point in this range one property at a time makes 106
                // UpdateConstants calls, one per assignment, each made after its own field has
                // been stored.
                set { constants.P484 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 485)]
            public System.Numerics.Vector2 ConstantVector485
            {
                get => constants.P485;
                set { constants.P485 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 486)]
            public System.Numerics.Vector2 ConstantVector486
            {
                get => constants.P486;
                set { constants.P486 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 487)]
            public System.Numerics.Vector2 ConstantVector487
            {
                get => constants.P487;
                set { constants.P487 = value; UpdateConstants(); }
            }

            /// <summary>
            /// One value written to two points gives two independent copies. ConstantVector488 =
            /// ConstantVector487 = new Vector2(7, 7) sets 487 first and 488 second, and each setter
            /// calls UpdateConstants once.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 488)]
            public System.Numerics.Vector2 ConstantVector488
            {
                get => constants.P488;
                set { constants.P488 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 489)]
            public System.Numerics.Vector2 ConstantVector489
            {
                get => constants.P489;
                set { constants.P489 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 490)]
            public System.Numerics.Vector2 ConstantVector490
            {
                get => constants.P490;
                set { constants.P490 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 491)]
            public System.Numerics.Vector2 ConstantVector491
            {
                get => constants.P491;
                set { constants.P491 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 492)]
            public System.Numerics.Vector2 ConstantVector492
            {
                get => constants.P492;
                // Only the setter reaches UpdateConstants. A change made by writing constants.P492
                // directly skips the update that this setter adds after every store.
                set { constants.P492 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 493)]
            public System.Numerics.Vector2 ConstantVector493
            {
                get => constants.P493;
                set { constants.P493 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 494)]
            public System.Numerics.Vector2 ConstantVector494
            {
                get => constants.P494;
                set { constants.P494 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 495)]
            public System.Numerics.Vector2 ConstantVector495
            {
                get => constants.P495;
                set { constants.P495 = value; UpdateConstants(); }
            }

            /// <summary>
            /// Both accessors are public. Code that can reach this class can read or overwrite
            /// P496, and nothing here limits who assigns or how often.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 496)]
            public System.Numerics.Vector2 ConstantVector496
            {
                get => constants.P496;
                set { constants.P496 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 497)]
            public System.Numerics.Vector2 ConstantVector497
            {
                get => constants.P497;
                set { constants.P497 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 498)]
            public System.Numerics.Vector2 ConstantVector498
            {
                get => constants.P498;
                set { constants.P498 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 499)]
            public System.Numerics.Vector2 ConstantVector499
            {
                get => constants.P499;
                set { constants.P499 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 500)]
            public System.Numerics.Vector2 ConstantVector500
            {
                get => constants.P500;
                // The type is written as System.Numerics.Vector2 in full. It therefore names that
                // type even if another imported namespace declares its own Vector2.
                set { constants.P500 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 501)]
            public System.Numerics.Vector2 ConstantVector501
            {
                get => constants.P501;
                set { constants.P501 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 502)]
            public System.Numerics.Vector2 ConstantVector502
            {
                get => constants.P502;
                set { constants.P502 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 503)]
            public System.Numerics.Vector2 ConstantVector503
            {
                get => constants.P503;
                set { constants.P503 = value; UpdateConstants(); }
            }

            /// <summary>
            /// The getter and the setter touch P500 and nothing else here. No other point, flag or
            /// counter changes when this property is used, apart from whatever UpdateConstants
            /// itself does.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 504)]
            public System.Numerics.Vector2 ConstantVector504
            {
                get => constants.P504;
                set { constants.P504 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 505)]
            public System.Numerics.Vector2 ConstantVector505
            {
                get => constants.P505;
                set { constants.P505 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 506)]
            public System.Numerics.Vector2 ConstantVector506
            {
                get => constants.P506;
                set { constants.P506 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 507)]
            public System.Numerics.Vector2 ConstantVector507
            {
                get => constants.P507;
                set { constants.P507 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 508)]
            public System.Numerics.Vector2 ConstantVector508
            {
                get => constants.P508;
                // Values derived from points are computed on copies. With (0, 0) in 508 and (4, 2)
                // in 509, (ConstantVector508 + ConstantVector509) / 2 gives (2, 1), and neither
                // point changes unless the result is assigned.
                set { constants.P508 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 509)]
            public System.Numerics.Vector2 ConstantVector509
            {
                get => constants.P509;
                set { constants.P509 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 510)]
            public System.Numerics.Vector2 ConstantVector510
            {
                get => constants.P510;
                set { constants.P510 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 511)]
            public System.Numerics.Vector2 ConstantVector511
            {
                get => constants.P511;
                set { constants.P511 = value; UpdateConstants(); }
            }

            /// <summary>
            /// The index 512 follows 511 with no gap, as every index in this range does. A gap
            /// would leave an index with no property, and a repeated index would give one index two
            /// properties.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 512)]
            public System.Numerics.Vector2 ConstantVector512
            {
                get => constants.P512;
                set { constants.P512 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 513)]
            public System.Numerics.Vector2 ConstantVector513
            {
                get => constants.P513;
                set { constants.P513 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 514)]
            public System.Numerics.Vector2 ConstantVector514
            {
                get => constants.P514;
                set { constants.P514 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 515)]
            public System.Numerics.Vector2 ConstantVector515
            {
                get => constants.P515;
                set { constants.P515 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 516)]
            public System.Numerics.Vector2 ConstantVector516
            {
                get => constants.P516;
                // Assigning default(Vector2) stores (0, 0) in P516 and calls UpdateConstants like
                // any other value. The setter treats zero no differently from a nonzero point.
                set { constants.P516 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 517)]
            public System.Numerics.Vector2 ConstantVector517
            {
                get => constants.P517;
                set { constants.P517 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 518)]
            public System.Numerics.Vector2 ConstantVector518
            {
                get => constants.P518;
                set { constants.P518 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 519)]
            public System.Numerics.Vector2 ConstantVector519
            {
                get => constants.P519;
                set { constants.P519 = value; UpdateConstants(); }
            }

            /// <summary>
            /// The setter neither rounds nor clamps. Vector2.Lerp(new Vector2(0, 0), new
            /// Vector2(10, 20), 0.25f) gives (2.5, 5), and assigning that to ConstantVector520
            /// stores exactly (2.5, 5) in P520.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 520)]
            public System.Numerics.Vector2 ConstantVector520
            {
                get => constants.P520;
                set { constants.P520 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 521)]
            public System.Numerics.Vector2 ConstantVector521
            {
                get => constants.P521;
                set { constants.P521 = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Vector2, 522)]
            public System.Numerics.Vector2 ConstantVector522
            {
                get => constants.P522;
                set { constants.P522 = value; UpdateConstants(); }
            }

            /// <summary>
            /// 523 ends the run that starts at 418. A point added beyond it needs its own attribute
            /// index, field and property, kept in step with each other as they are here.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 523)]
            public System.Numerics.Vector2 ConstantVector523
            {
                // As with every earlier point, the getter returns a copy of P523 and has no side
                // effect.
                get => constants.P523;
                // The last setter keeps the same order as the first: it stores P523 and then calls
                // UpdateConstants. After the final assignment in a batch, that call sees every
                // point set before it.
                set { constants.P523 = value; UpdateConstants(); }
            }
        }
    }
}
