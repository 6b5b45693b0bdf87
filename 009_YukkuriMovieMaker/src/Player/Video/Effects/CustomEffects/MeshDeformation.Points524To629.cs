/*
 * Maps 106 Vector2 effect properties, indices 524 through 629, onto the same-numbered fields P524
 * through P629 of the constants member of the nested EffectImpl. Each getter only reads its field
 * and has no side effect. Each setter first stores the whole new vector in its field and then
 * calls UpdateConstants, so that call always runs after the field holds the new value. No property
 * keeps a copy of its own value. constants is the one place the values live, and one assignment
 * touches exactly one field.
 */
using System.Numerics;
using Vortice.Direct2D1;

namespace YukkuriMovieMaker.Player.Video.Effects.CustomEffects
{
    internal partial class MeshDeformation : D2D1CustomShaderEffectBase
    {
        private partial class EffectImpl : D2D1CustomShaderEffectImplBase<EffectImpl>
        {
            /// <summary>
            /// The number in the attribute equals the numeric suffix of both the property name and
            /// the field it reads and writes, here 524. Keeping the three in step matters: a
            /// mismatch would make index 524 read and write another index's field.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 524)]
            public Vector2 ConstantVector524 { get => constants.P524; set { constants.P524 = value; UpdateConstants(); } }
            /// <summary>
            /// Setting this to (3, 4) writes P525 only. P524 and P526 keep whatever they held,
            /// since every setter here assigns a single field.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 525)]
            public Vector2 ConstantVector525 { get => constants.P525; set { constants.P525 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 526)]
            public Vector2 ConstantVector526 { get => constants.P526; set { constants.P526 = value; UpdateConstants(); } }
            /// <summary>
            /// The setter does no equality check. Assigning the value P527 already holds still
            /// calls UpdateConstants once.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 527)]
            public Vector2 ConstantVector527 { get => constants.P527; set { constants.P527 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 528)]
            public Vector2 ConstantVector528 { get => constants.P528; set { constants.P528 = value; UpdateConstants(); } }
            /// <summary>
            /// Nothing is clamped or validated. A vector with NaN or infinite components is stored
            /// in P529 as given and followed by the same UpdateConstants call as any other value.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 529)]
            public Vector2 ConstantVector529 { get => constants.P529; set { constants.P529 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 530)]
            public Vector2 ConstantVector530 { get => constants.P530; set { constants.P530 = value; UpdateConstants(); } }
            /// <summary>
            /// Vector2 is a value type, so the getter hands back a copy of P531. To change one
            /// component, assign a whole new Vector2, for example new Vector2(ConstantVector531.X,
            /// 10f), which rewrites both components of the field.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 531)]
            public Vector2 ConstantVector531 { get => constants.P531; set { constants.P531 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 532)]
            public Vector2 ConstantVector532 { get => constants.P532; set { constants.P532 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 533)]
            public Vector2 ConstantVector533 { get => constants.P533; set { constants.P533 = value; UpdateConstants(); } }
            /// <summary>
            /// Reading ConstantVector534 does not call UpdateConstants; only the setter does.
            /// Repeated reads therefore only copy the stored vector.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 534)]
            public Vector2 ConstantVector534 { get => constants.P534; set { constants.P534 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 535)]
            public Vector2 ConstantVector535 { get => constants.P535; set { constants.P535 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 536)]
            public Vector2 ConstantVector536 { get => constants.P536; set { constants.P536 = value; UpdateConstants(); } }
            /// <summary>
            /// The order inside the setter matters. The field is written before UpdateConstants
            /// runs, so that call sees the value just assigned to P537, not the previous one.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 537)]
            public Vector2 ConstantVector537 { get => constants.P537; set { constants.P537 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 538)]
            public Vector2 ConstantVector538 { get => constants.P538; set { constants.P538 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 539)]
            public Vector2 ConstantVector539 { get => constants.P539; set { constants.P539 = value; UpdateConstants(); } }
            /// <summary>
            /// Updating many indices costs one UpdateConstants call per assignment. For instance,
            /// setting indices 540 through 549 in turn makes ten calls, each after one more field
            /// has changed.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 540)]
            public Vector2 ConstantVector540 { get => constants.P540; set { constants.P540 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 541)]
            public Vector2 ConstantVector541 { get => constants.P541; set { constants.P541 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 542)]
            public Vector2 ConstantVector542 { get => constants.P542; set { constants.P542 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 543)]
            public Vector2 ConstantVector543 { get => constants.P543; set { constants.P543 = value; UpdateConstants(); } }
            /// <summary>
            /// Worked case: after ConstantVector544 = new Vector2(0.5f, -2f), reading
            /// ConstantVector544 returns (0.5, -2) until another assignment, because the getter
            /// reads P544 directly.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 544)]
            public Vector2 ConstantVector544 { get => constants.P544; set { constants.P544 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 545)]
            public Vector2 ConstantVector545 { get => constants.P545; set { constants.P545 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 546)]
            public Vector2 ConstantVector546 { get => constants.P546; set { constants.P546 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 547)]
            public Vector2 ConstantVector547 { get => constants.P547; set { constants.P547 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 548)]
            public Vector2 ConstantVector548 { get => constants.P548; set { constants.P548 = value; UpdateConstants(); } }
            /// <summary>
            /// The attribute declares PropertyType.Vector2, which matches the property's C# type.
            /// Every attribute in this range uses that same type.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 549)]
            public Vector2 ConstantVector549 { get => constants.P549; set { constants.P549 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 550)]
            public Vector2 ConstantVector550 { get => constants.P550; set { constants.P550 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 551)]
            public Vector2 ConstantVector551 { get => constants.P551; set { constants.P551 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 552)]
            public Vector2 ConstantVector552 { get => constants.P552; set { constants.P552 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 553)]
            public Vector2 ConstantVector553 { get => constants.P553; set { constants.P553 = value; UpdateConstants(); } }
            /// <summary>
            /// Index 554 sits inside a run with no gaps. Each integer from 524 to 629 appears
            /// exactly once, so the indices neither repeat nor skip.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 554)]
            public Vector2 ConstantVector554 { get => constants.P554; set { constants.P554 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 555)]
            public Vector2 ConstantVector555 { get => constants.P555; set { constants.P555 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 556)]
            public Vector2 ConstantVector556 { get => constants.P556; set { constants.P556 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 557)]
            public Vector2 ConstantVector557 { get => constants.P557; set { constants.P557 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 558)]
            public Vector2 ConstantVector558 { get => constants.P558; set { constants.P558 = value; UpdateConstants(); } }
            /// <summary>
            /// If UpdateConstants throws during an assignment here, P559 already holds the new
            /// value, because the store comes first in the setter.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 559)]
            public Vector2 ConstantVector559 { get => constants.P559; set { constants.P559 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 560)]
            public Vector2 ConstantVector560 { get => constants.P560; set { constants.P560 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 561)]
            public Vector2 ConstantVector561 { get => constants.P561; set { constants.P561 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 562)]
            public Vector2 ConstantVector562 { get => constants.P562; set { constants.P562 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 563)]
            public Vector2 ConstantVector563 { get => constants.P563; set { constants.P563 = value; UpdateConstants(); } }
            /// <summary>
            /// Like its neighbours, this property reads and writes only P564. Neither accessor
            /// touches any other field of constants.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 564)]
            public Vector2 ConstantVector564 { get => constants.P564; set { constants.P564 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 565)]
            public Vector2 ConstantVector565 { get => constants.P565; set { constants.P565 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 566)]
            public Vector2 ConstantVector566 { get => constants.P566; set { constants.P566 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 567)]
            public Vector2 ConstantVector567 { get => constants.P567; set { constants.P567 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 568)]
            public Vector2 ConstantVector568 { get => constants.P568; set { constants.P568 = value; UpdateConstants(); } }
            /// <summary>
            /// Assigning default(Vector2), that is (0, 0), is handled like any other value: P569
            /// becomes zero and UpdateConstants is still called.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 569)]
            public Vector2 ConstantVector569 { get => constants.P569; set { constants.P569 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 570)]
            public Vector2 ConstantVector570 { get => constants.P570; set { constants.P570 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 571)]
            public Vector2 ConstantVector571 { get => constants.P571; set { constants.P571 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 572)]
            public Vector2 ConstantVector572 { get => constants.P572; set { constants.P572 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 573)]
            public Vector2 ConstantVector573 { get => constants.P573; set { constants.P573 = value; UpdateConstants(); } }
            /// <summary>
            /// Setting this twice in a row, first to (1, 1) and then to (2, 2), leaves P574 at (2,
            /// 2). It makes two UpdateConstants calls, and the first of them sees (1, 1).
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 574)]
            public Vector2 ConstantVector574 { get => constants.P574; set { constants.P574 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 575)]
            public Vector2 ConstantVector575 { get => constants.P575; set { constants.P575 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 576)]
            public Vector2 ConstantVector576 { get => constants.P576; set { constants.P576 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 577)]
            public Vector2 ConstantVector577 { get => constants.P577; set { constants.P577 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 578)]
            public Vector2 ConstantVector578 { get => constants.P578; set { constants.P578 = value; UpdateConstants(); } }
            /// <summary>
            /// Get and set go through the same field P579, so a value written through
            /// ConstantVector579 is the value read back, with no other step in either accessor.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 579)]
            public Vector2 ConstantVector579 { get => constants.P579; set { constants.P579 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 580)]
            public Vector2 ConstantVector580 { get => constants.P580; set { constants.P580 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 581)]
            public Vector2 ConstantVector581 { get => constants.P581; set { constants.P581 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 582)]
            public Vector2 ConstantVector582 { get => constants.P582; set { constants.P582 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 583)]
            public Vector2 ConstantVector583 { get => constants.P583; set { constants.P583 = value; UpdateConstants(); } }
            /// <summary>
            /// Writing to ConstantVector584 changes state held in constants. All 106 properties in
            /// this range read and write that one member, each through its own field.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 584)]
            public Vector2 ConstantVector584 { get => constants.P584; set { constants.P584 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 585)]
            public Vector2 ConstantVector585 { get => constants.P585; set { constants.P585 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 586)]
            public Vector2 ConstantVector586 { get => constants.P586; set { constants.P586 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 587)]
            public Vector2 ConstantVector587 { get => constants.P587; set { constants.P587 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 588)]
            public Vector2 ConstantVector588 { get => constants.P588; set { constants.P588 = value; UpdateConstants(); } }
            /// <summary>
            /// Within this range, only this property's accessors name P589. The field can therefore
            /// only be changed here through ConstantVector589.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 589)]
            public Vector2 ConstantVector589 { get => constants.P589; set { constants.P589 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 590)]
            public Vector2 ConstantVector590 { get => constants.P590; set { constants.P590 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 591)]
            public Vector2 ConstantVector591 { get => constants.P591; set { constants.P591 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 592)]
            public Vector2 ConstantVector592 { get => constants.P592; set { constants.P592 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 593)]
            public Vector2 ConstantVector593 { get => constants.P593; set { constants.P593 = value; UpdateConstants(); } }
            /// <summary>
            /// For index 594 the pattern holds unchanged: the attribute index, the property suffix
            /// and the field suffix are all 594.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 594)]
            public Vector2 ConstantVector594 { get => constants.P594; set { constants.P594 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 595)]
            public Vector2 ConstantVector595 { get => constants.P595; set { constants.P595 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 596)]
            public Vector2 ConstantVector596 { get => constants.P596; set { constants.P596 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 597)]
            public Vector2 ConstantVector597 { get => constants.P597; set { constants.P597 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 598)]
            public Vector2 ConstantVector598 { get => constants.P598; set { constants.P598 = value; UpdateConstants(); } }
            /// <summary>
            /// Property names are built from the index alone. ConstantVector599 and
            /// ConstantVector600 differ only in the number, so a transposed digit when editing
            /// these lines points a property at the wrong field.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 599)]
            public Vector2 ConstantVector599 { get => constants.P599; set { constants.P599 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 600)]
            public Vector2 ConstantVector600 { get => constants.P600; set { constants.P600 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 601)]
            public Vector2 ConstantVector601 { get => constants.P601; set { constants.P601 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 602)]
            public Vector2 ConstantVector602 { get => constants.P602; set { constants.P602 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 603)]
            public Vector2 ConstantVector603 { get => constants.P603; set { constants.P603 = value; UpdateConstants(); } }
            /// <summary>
            /// A new Vector2 assigned here replaces both components of P604 at once. This property
            /// has no way to write X without also writing Y.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 604)]
            public Vector2 ConstantVector604 { get => constants.P604; set { constants.P604 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 605)]
            public Vector2 ConstantVector605 { get => constants.P605; set { constants.P605 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 606)]
            public Vector2 ConstantVector606 { get => constants.P606; set { constants.P606 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 607)]
            public Vector2 ConstantVector607 { get => constants.P607; set { constants.P607 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 608)]
            public Vector2 ConstantVector608 { get => constants.P608; set { constants.P608 = value; UpdateConstants(); } }
            /// <summary>
            /// The setter discards any value UpdateConstants returns. The only way a problem in
            /// that call can reach the caller is an exception propagating out of the assignment.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 609)]
            public Vector2 ConstantVector609 { get => constants.P609; set { constants.P609 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 610)]
            public Vector2 ConstantVector610 { get => constants.P610; set { constants.P610 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 611)]
            public Vector2 ConstantVector611 { get => constants.P611; set { constants.P611 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 612)]
            public Vector2 ConstantVector612 { get => constants.P612; set { constants.P612 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 613)]
            public Vector2 ConstantVector613 { get => constants.P613; set { constants.P613 = value; UpdateConstants(); } }
            /// <summary>
            /// Sequence example: assigning 614, then 613, then 614 again makes three
            /// UpdateConstants calls. The last call sees the second value written to P614.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 614)]
            public Vector2 ConstantVector614 { get => constants.P614; set { constants.P614 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 615)]
            public Vector2 ConstantVector615 { get => constants.P615; set { constants.P615 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 616)]
            public Vector2 ConstantVector616 { get => constants.P616; set { constants.P616 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 617)]
            public Vector2 ConstantVector617 { get => constants.P617; set { constants.P617 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 618)]
            public Vector2 ConstantVector618 { get => constants.P618; set { constants.P618 = value; UpdateConstants(); } }
            /// <summary>
            /// No setter here reads another field, so the order in which indices are set does not
            /// change the stored result. Setting 619 before or after 618 ends with the same values
            /// in both fields.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 619)]
            public Vector2 ConstantVector619 { get => constants.P619; set { constants.P619 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 620)]
            public Vector2 ConstantVector620 { get => constants.P620; set { constants.P620 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 621)]
            public Vector2 ConstantVector621 { get => constants.P621; set { constants.P621 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 622)]
            public Vector2 ConstantVector622 { get => constants.P622; set { constants.P622 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 623)]
            public Vector2 ConstantVector623 { get => constants.P623; set { constants.P623 = value; UpdateConstants(); } }
            /// <summary>
            /// Reading ConstantVector624 right after a write returns what was written, because
            /// neither accessor changes P624 between the store and the read.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 624)]
            public Vector2 ConstantVector624 { get => constants.P624; set { constants.P624 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 625)]
            public Vector2 ConstantVector625 { get => constants.P625; set { constants.P625 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 626)]
            public Vector2 ConstantVector626 { get => constants.P626; set { constants.P626 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 627)]
            public Vector2 ConstantVector627 { get => constants.P627; set { constants.P627 = value; UpdateConstants(); } }
            /// <summary>
            /// Index 628 is the second-to-last in the run. Every attribute from 524 through 629 has
            /// the same shape: PropertyType.Vector2 with the matching index.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 628)]
            public Vector2 ConstantVector628 { get => constants.P628; set { constants.P628 = value; UpdateConstants(); } }
            /// <summary>
            /// Index 629 is the highest here. Like index 524, it maps to its own field P629 and
            /// uses the same store-then-UpdateConstants setter.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 629)]
            public Vector2 ConstantVector629 { get => constants.P629; set { constants.P629 = value; UpdateConstants(); } }
        }
    }
}
