/*
 * Exposes a contiguous block of 106 two-component vectors, indexed 630 through 735, as properties
 * of the nested EffectImpl of the mesh deformation effect. Each property is tagged with
 * CustomEffectProperty of type Vector2 and its own index. Every property passes straight through
 * to the same-numbered member of the shared constants value: reading returns that member as
 * stored, and writing stores the new vector and then calls UpdateConstants. No property keeps a
 * copy of its own, so all state for these vectors lives in constants.
 */
using Vortice.Direct2D1;
using Vortice.DXGI;
using System.Numerics;

namespace YukkuriMovieMaker.Player.Video.Effects.CustomEffects
{
    partial class MeshDeformation : D2D1CustomShaderEffectBase
    {
        partial class EffectImpl : D2D1CustomShaderEffectImplBase<EffectImpl>
        {
            /// <summary>
            /// The number in the attribute is the property index, and it matches the suffix of both
            /// the property name and the constants member, so ConstantVector630 maps index 630 to
            /// constants.P630. Adding or renumbering an entry means changing all three together, or
            /// a write through one index lands in a different slot of constants.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 630)]
            public Vector2 ConstantVector630
            {
                // Reads have no side effect and do not call UpdateConstants. The value is whatever
                // constants.P630 currently holds, for example the last vector written through the
                // setter.
                get => constants.P630;
                // The field is assigned before UpdateConstants runs, so that call already sees the
                // new value in constants. Nothing checks for an unchanged value: assigning the
                // same vector twice still calls UpdateConstants twice, and setting all 106 vectors
                // in this block calls it 106 times.
                set { constants.P630 = value; UpdateConstants(); }
            }
            [CustomEffectProperty(PropertyType.Vector2, 631)]
            public Vector2 ConstantVector631
            {
                get => constants.P631;
                // Vector2 is a value type, so the setter stores a copy of both floats. Changing
                // the caller's variable afterwards leaves constants.P631 as it was.
                set { constants.P631 = value; UpdateConstants(); }
            }
            [CustomEffectProperty(PropertyType.Vector2, 632)]
            public Vector2 ConstantVector632
            {
                get => constants.P632;
                set { constants.P632 = value; UpdateConstants(); }
            }
            [CustomEffectProperty(PropertyType.Vector2, 633)]
            public Vector2 ConstantVector633
            {
                get => constants.P633;
                set { constants.P633 = value; UpdateConstants(); }
            }
            [CustomEffectProperty(PropertyType.Vector2, 634)]
            public Vector2 ConstantVector634
            {
                get => constants.P634;
                set { constants.P634 = value; UpdateConstants(); }
            }
            [CustomEffectProperty(PropertyType.Vector2, 635)]
            public Vector2 ConstantVector635
            {
                get => constants.P635;
                set { constants.P635 = value; UpdateConstants(); }
            }
            [CustomEffectProperty(PropertyType.Vector2, 636)]
            public Vector2 ConstantVector636
            {
                get => constants.P636;
                set { constants.P636 = value; UpdateConstants(); }
            }
            [CustomEffectProperty(PropertyType.Vector2, 637)]
            public Vector2 ConstantVector637
            {
                get => constants.P637;
                set { constants.P637 = value; UpdateConstants(); }
            }
            [CustomEffectProperty(PropertyType.Vector2, 638)]
            public Vector2 ConstantVector638
            {
                get => constants.P638;
                set { constants.P638 = value; UpdateConstants(); }
            }
            [CustomEffectProperty(PropertyType.Vector2, 639)]
            public Vector2 ConstantVector639
            {
                get => constants.P639;
                set { constants.P639 = value; UpdateConstants(); }
            }
            [CustomEffectProperty(PropertyType.Vector2, 640)]
            public Vector2 ConstantVector640
            {
                get => constants.P640;
                set { constants.P640 = value; UpdateConstants(); }
            }
            [CustomEffectProperty(PropertyType.Vector2, 641)]
            public Vector2 ConstantVector641
            {
                get => constants.P641;
                set { constants.P641 = value; UpdateConstants(); }
            }
            [CustomEffectProperty(PropertyType.Vector2, 642)]
            public Vector2 ConstantVector642
            {
                get => constants.P642;
                set { constants.P642 = value; UpdateConstants(); }
            }
            [CustomEffectProperty(PropertyType.Vector2, 643)]
            public Vector2 ConstantVector643
            {
                get => constants.P643;
                set { constants.P643 = value; UpdateConstants(); }
            }
            [CustomEffectProperty(PropertyType.Vector2, 644)]
            public Vector2 ConstantVector644
            {
                get => constants.P644;
                // Any Vector2 is accepted, including NaN, infinity or negative components. The
                // setter does no range check or clamping before storing into constants.P644.
                set { constants.P644 = value; UpdateConstants(); }
            }
            [CustomEffectProperty(PropertyType.Vector2, 645)]
            public Vector2 ConstantVector645
            {
                get => constants.P645;
                set { constants.P645 = value; UpdateConstants(); }
            }
            [CustomEffectProperty(PropertyType.Vector2, 646)]
            public Vector2 ConstantVector646
            {
                get => constants.P646;
                set { constants.P646 = value; UpdateConstants(); }
            }
            [CustomEffectProperty(PropertyType.Vector2, 647)]
            public Vector2 ConstantVector647
            {
                get => constants.P647;
                set { constants.P647 = value; UpdateConstants(); }
            }
            [CustomEffectProperty(PropertyType.Vector2, 648)]
            public Vector2 ConstantVector648
            {
                get => constants.P648;
                set { constants.P648 = value; UpdateConstants(); }
            }
            [CustomEffectProperty(PropertyType.Vector2, 649)]
            public Vector2 ConstantVector649
            {
                get => constants.P649;
                set { constants.P649 = value; UpdateConstants(); }
            }
            [CustomEffectProperty(PropertyType.Vector2, 650)]
            public Vector2 ConstantVector650
            {
                get => constants.P650;
                set { constants.P650 = value; UpdateConstants(); }
            }
            [CustomEffectProperty(PropertyType.Vector2, 651)]
            public Vector2 ConstantVector651
            {
                get => constants.P651;
                set { constants.P651 = value; UpdateConstants(); }
            }
            [CustomEffectProperty(PropertyType.Vector2, 652)]
            public Vector2 ConstantVector652
            {
                get => constants.P652;
                set { constants.P652 = value; UpdateConstants(); }
            }
            [CustomEffectProperty(PropertyType.Vector2, 653)]
            public Vector2 ConstantVector653
            {
                get => constants.P653;
                set { constants.P653 = value; UpdateConstants(); }
            }
            [CustomEffectProperty(PropertyType.Vector2, 654)]
            public Vector2 ConstantVector654
            {
                get => constants.P654;
                set { constants.P654 = value; UpdateConstants(); }
            }
            [CustomEffectProperty(PropertyType.Vector2, 655)]
            public Vector2 ConstantVector655
            {
                get => constants.P655;
                set { constants.P655 = value; UpdateConstants(); }
            }
            [CustomEffectProperty(PropertyType.Vector2, 656)]
            public Vector2 ConstantVector656
            {
                get => constants.P656;
                set { constants.P656 = value; UpdateConstants(); }
            }
            [CustomEffectProperty(PropertyType.Vector2, 657)]
            public Vector2 ConstantVector657
            {
                get => constants.P657;
                set { constants.P657 = value; UpdateConstants(); }
            }
            [CustomEffectProperty(PropertyType.Vector2, 658)]
            public Vector2 ConstantVector658
            {
                get => constants.P658;
                set { constants.P658 = value; UpdateConstants(); }
            }
            [CustomEffectProperty(PropertyType.Vector2, 659)]
            public Vector2 ConstantVector659
            {
                get => constants.P659;
                set { constants.P659 = value; UpdateConstants(); }
            }
            /// <summary>
            /// From index 660 on, each property is written on a single line. The getter and setter
            /// behave exactly as in the multi-line entries above: they read constants.P660, or
            /// store into it and then call UpdateConstants.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 660)] public Vector2 ConstantVector660 { get => constants.P660; set { constants.P660 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 661)] public Vector2 ConstantVector661 { get => constants.P661; set { constants.P661 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 662)] public Vector2 ConstantVector662 { get => constants.P662; set { constants.P662 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 663)] public Vector2 ConstantVector663 { get => constants.P663; set { constants.P663 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 664)] public Vector2 ConstantVector664 { get => constants.P664; set { constants.P664 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 665)] public Vector2 ConstantVector665 { get => constants.P665; set { constants.P665 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 666)] public Vector2 ConstantVector666 { get => constants.P666; set { constants.P666 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 667)] public Vector2 ConstantVector667 { get => constants.P667; set { constants.P667 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 668)] public Vector2 ConstantVector668 { get => constants.P668; set { constants.P668 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 669)] public Vector2 ConstantVector669 { get => constants.P669; set { constants.P669 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 670)] public Vector2 ConstantVector670 { get => constants.P670; set { constants.P670 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 671)] public Vector2 ConstantVector671 { get => constants.P671; set { constants.P671 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 672)] public Vector2 ConstantVector672 { get => constants.P672; set { constants.P672 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 673)] public Vector2 ConstantVector673 { get => constants.P673; set { constants.P673 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 674)] public Vector2 ConstantVector674 { get => constants.P674; set { constants.P674 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 675)] public Vector2 ConstantVector675 { get => constants.P675; set { constants.P675 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 676)] public Vector2 ConstantVector676 { get => constants.P676; set { constants.P676 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 677)] public Vector2 ConstantVector677 { get => constants.P677; set { constants.P677 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 678)] public Vector2 ConstantVector678 { get => constants.P678; set { constants.P678 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 679)] public Vector2 ConstantVector679 { get => constants.P679; set { constants.P679 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 680)] public Vector2 ConstantVector680 { get => constants.P680; set { constants.P680 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 681)] public Vector2 ConstantVector681 { get => constants.P681; set { constants.P681 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 682)] public Vector2 ConstantVector682 { get => constants.P682; set { constants.P682 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 683)] public Vector2 ConstantVector683 { get => constants.P683; set { constants.P683 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 684)] public Vector2 ConstantVector684 { get => constants.P684; set { constants.P684 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 685)] public Vector2 ConstantVector685 { get => constants.P685; set { constants.P685 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 686)] public Vector2 ConstantVector686 { get => constants.P686; set { constants.P686 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 687)] public Vector2 ConstantVector687 { get => constants.P687; set { constants.P687 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 688)] public Vector2 ConstantVector688 { get => constants.P688; set { constants.P688 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 689)] public Vector2 ConstantVector689 { get => constants.P689; set { constants.P689 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 690)] public Vector2 ConstantVector690 { get => constants.P690; set { constants.P690 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 691)] public Vector2 ConstantVector691 { get => constants.P691; set { constants.P691 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 692)] public Vector2 ConstantVector692 { get => constants.P692; set { constants.P692 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 693)] public Vector2 ConstantVector693 { get => constants.P693; set { constants.P693 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 694)] public Vector2 ConstantVector694 { get => constants.P694; set { constants.P694 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 695)] public Vector2 ConstantVector695 { get => constants.P695; set { constants.P695 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 696)] public Vector2 ConstantVector696 { get => constants.P696; set { constants.P696 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 697)] public Vector2 ConstantVector697 { get => constants.P697; set { constants.P697 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 698)] public Vector2 ConstantVector698 { get => constants.P698; set { constants.P698 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 699)] public Vector2 ConstantVector699 { get => constants.P699; set { constants.P699 = value; UpdateConstants(); } }
            /// <summary>
            /// Worked example: setting ConstantVector700 to (0.5, 0.25) stores X = 0.5 and Y = 0.25
            /// into constants.P700, then calls UpdateConstants. A later read of ConstantVector700
            /// returns (0.5, 0.25) until the next write to that member.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 700)] public Vector2 ConstantVector700 { get => constants.P700; set { constants.P700 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 701)] public Vector2 ConstantVector701 { get => constants.P701; set { constants.P701 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 702)] public Vector2 ConstantVector702 { get => constants.P702; set { constants.P702 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 703)] public Vector2 ConstantVector703 { get => constants.P703; set { constants.P703 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 704)] public Vector2 ConstantVector704 { get => constants.P704; set { constants.P704 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 705)] public Vector2 ConstantVector705 { get => constants.P705; set { constants.P705 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 706)] public Vector2 ConstantVector706 { get => constants.P706; set { constants.P706 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 707)] public Vector2 ConstantVector707 { get => constants.P707; set { constants.P707 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 708)] public Vector2 ConstantVector708 { get => constants.P708; set { constants.P708 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 709)] public Vector2 ConstantVector709 { get => constants.P709; set { constants.P709 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 710)] public Vector2 ConstantVector710 { get => constants.P710; set { constants.P710 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 711)] public Vector2 ConstantVector711 { get => constants.P711; set { constants.P711 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 712)] public Vector2 ConstantVector712 { get => constants.P712; set { constants.P712 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 713)] public Vector2 ConstantVector713 { get => constants.P713; set { constants.P713 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 714)] public Vector2 ConstantVector714 { get => constants.P714; set { constants.P714 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 715)] public Vector2 ConstantVector715 { get => constants.P715; set { constants.P715 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 716)] public Vector2 ConstantVector716 { get => constants.P716; set { constants.P716 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 717)] public Vector2 ConstantVector717 { get => constants.P717; set { constants.P717 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 718)] public Vector2 ConstantVector718 { get => constants.P718; set { constants.P718 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 719)] public Vector2 ConstantVector719 { get => constants.P719; set { constants.P719 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 720)] public Vector2 ConstantVector720 { get => constants.P720; set { constants.P720 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 721)] public Vector2 ConstantVector721 { get => constants.P721; set { constants.P721 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 722)] public Vector2 ConstantVector722 { get => constants.P722; set { constants.P722 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 723)] public Vector2 ConstantVector723 { get => constants.P723; set { constants.P723 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 724)] public Vector2 ConstantVector724 { get => constants.P724; set { constants.P724 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 725)] public Vector2 ConstantVector725 { get => constants.P725; set { constants.P725 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 726)] public Vector2 ConstantVector726 { get => constants.P726; set { constants.P726 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 727)] public Vector2 ConstantVector727 { get => constants.P727; set { constants.P727 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 728)] public Vector2 ConstantVector728 { get => constants.P728; set { constants.P728 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 729)] public Vector2 ConstantVector729 { get => constants.P729; set { constants.P729 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 730)] public Vector2 ConstantVector730 { get => constants.P730; set { constants.P730 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 731)] public Vector2 ConstantVector731 { get => constants.P731; set { constants.P731 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 732)] public Vector2 ConstantVector732 { get => constants.P732; set { constants.P732 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 733)] public Vector2 ConstantVector733 { get => constants.P733; set { constants.P733 = value; UpdateConstants(); } }
            [CustomEffectProperty(PropertyType.Vector2, 734)] public Vector2 ConstantVector734 { get => constants.P734; set { constants.P734 = value; UpdateConstants(); } }
            /// <summary>
            /// Index 735 closes this block. Indices 630 to 735 each appear exactly once, with no
            /// gaps or repeats, so this part contributes 106 consecutive Vector2 properties.
            /// </summary>
            [CustomEffectProperty(PropertyType.Vector2, 735)] public Vector2 ConstantVector735 { get => constants.P735; set { constants.P735 = value; UpdateConstants(); } }
        }
    }
}
