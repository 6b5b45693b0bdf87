/*
 * Exposes a consecutive run of two-component float values, indices 736 through 841, as properties
 * of the nested effect implementation, and backs each one with a same-numbered field of the shared
 * constants value. Each setter writes its own field first and then calls UpdateConstants, so the
 * refreshed constant data already holds the new pair. Each getter only reads the stored field
 * back. All these properties share the one constants value, so the order in which they are set
 * doesn't change the final state. Even so, every single assignment triggers its own
 * UpdateConstants call.
 */
using System.Numerics;
using Vortice.Direct2D1;

namespace YukkuriMovieMaker.Player.Video.Effects.CustomEffects;

internal partial class MeshDeformation : D2D1CustomShaderEffectBase
{
    private partial class EffectImpl : D2D1CustomShaderEffectImplBase<EffectImpl>
    {
        /// <summary>
        /// First entry of the run. The attribute index 736, the property suffix and the field P736
        /// all carry the same number. Keep these three in step: an index that disagrees with its
        /// field sends the value into another slot without any error.
        /// </summary>
        [CustomEffectProperty(PropertyType.Vector2, 736)]
        public Vector2 ConstantVector736 { get => constants.P736; set { constants.P736 = value; UpdateConstants(); } }
        /// <summary>
        /// The getter returns whatever constants.P737 currently holds and calls nothing else, so
        /// reading a property has no side effects and never refreshes the constant data.
        /// </summary>
        [CustomEffectProperty(PropertyType.Vector2, 737)]
        public Vector2 ConstantVector737 { get => constants.P737; set { constants.P737 = value; UpdateConstants(); } }
        /// <summary>
        /// Assignment comes before UpdateConstants on purpose. If the order were reversed, the
        /// refresh would carry the previous pair, and the new value would show up only after some
        /// later setter ran.
        /// </summary>
        [CustomEffectProperty(PropertyType.Vector2, 738)]
        public Vector2 ConstantVector738 { get => constants.P738; set { constants.P738 = value; UpdateConstants(); } }
        /// <summary>
        /// The setter does no range or value checks. Negative numbers, NaN and infinities are
        /// stored in P739 exactly as given and go out with the next UpdateConstants call.
        /// </summary>
        [CustomEffectProperty(PropertyType.Vector2, 739)]
        public Vector2 ConstantVector739 { get => constants.P739; set { constants.P739 = value; UpdateConstants(); } }
        /// <summary>
        /// Vector2 is a struct, so the setter copies both floats into P740. Changing the caller's
        /// own variable afterwards leaves the stored pair untouched until the property is set
        /// again.
        /// </summary>
        [CustomEffectProperty(PropertyType.Vector2, 740)]
        public Vector2 ConstantVector740 { get => constants.P740; set { constants.P740 = value; UpdateConstants(); } }
        /// <summary>
        /// The setter doesn't compare against the stored value. Assigning the same pair to
        /// ConstantVector741 twice still runs UpdateConstants both times.
        /// </summary>
        [CustomEffectProperty(PropertyType.Vector2, 741)]
        public Vector2 ConstantVector741 { get => constants.P741; set { constants.P741 = value; UpdateConstants(); } }
        /// <summary>
        /// PropertyType.Vector2 in the attribute agrees with the property's Vector2 type and with
        /// the field P742 that the setter assigns. All three describe the same two-float shape.
        /// </summary>
        [CustomEffectProperty(PropertyType.Vector2, 742)]
        public Vector2 ConstantVector742 { get => constants.P742; set { constants.P742 = value; UpdateConstants(); } }
        /// <summary>
        /// Worked example: setting ConstantVector743 to (3, -2) stores X = 3 and Y = -2 in
        /// constants.P743, then calls UpdateConstants. Reading the property right after that
        /// returns (3, -2).
        /// </summary>
        [CustomEffectProperty(PropertyType.Vector2, 743)]
        public Vector2 ConstantVector743 { get => constants.P743; set { constants.P743 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 744)]
        public Vector2 ConstantVector744 { get => constants.P744; set { constants.P744 = value; UpdateConstants(); } }
        /// <summary>
        /// Position in the run is the index minus 736, plus one. For index 745 that is 745 - 736 +
        /// 1 = 10, so this is the tenth vector.
        /// </summary>
        [CustomEffectProperty(PropertyType.Vector2, 745)]
        public Vector2 ConstantVector745 { get => constants.P745; set { constants.P745 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 746)]
        public Vector2 ConstantVector746 { get => constants.P746; set { constants.P746 = value; UpdateConstants(); } }
        /// <summary>
        /// Setting two vectors in a row, such as 746 and then 747, makes two UpdateConstants calls.
        /// The first call already carries the new 746 but still the old 747.
        /// </summary>
        [CustomEffectProperty(PropertyType.Vector2, 747)]
        public Vector2 ConstantVector747 { get => constants.P747; set { constants.P747 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 748)]
        public Vector2 ConstantVector748 { get => constants.P748; set { constants.P748 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 749)]
        public Vector2 ConstantVector749 { get => constants.P749; set { constants.P749 = value; UpdateConstants(); } }
        /// <summary>
        /// Index 750 is the fifteenth entry, since 750 - 736 + 1 = 15. The pattern stays unbroken:
        /// attribute index, property suffix and field suffix are all 750.
        /// </summary>
        [CustomEffectProperty(PropertyType.Vector2, 750)]
        public Vector2 ConstantVector750 { get => constants.P750; set { constants.P750 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 751)]
        public Vector2 ConstantVector751 { get => constants.P751; set { constants.P751 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 752)]
        public Vector2 ConstantVector752 { get => constants.P752; set { constants.P752 = value; UpdateConstants(); } }
        /// <summary>
        /// Before any setter runs, reading this property yields whatever constants.P753 already
        /// contains, because the getter never supplies a value of its own.
        /// </summary>
        [CustomEffectProperty(PropertyType.Vector2, 753)]
        public Vector2 ConstantVector753 { get => constants.P753; set { constants.P753 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 754)]
        public Vector2 ConstantVector754 { get => constants.P754; set { constants.P754 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 755)]
        public Vector2 ConstantVector755 { get => constants.P755; set { constants.P755 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 756)]
        public Vector2 ConstantVector756 { get => constants.P756; set { constants.P756 = value; UpdateConstants(); } }
        /// <summary>
        /// Each property touches exactly one field. Setting ConstantVector757 changes only P757,
        /// and every other vector in constants keeps its stored pair.
        /// </summary>
        [CustomEffectProperty(PropertyType.Vector2, 757)]
        public Vector2 ConstantVector757 { get => constants.P757; set { constants.P757 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 758)]
        public Vector2 ConstantVector758 { get => constants.P758; set { constants.P758 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 759)]
        public Vector2 ConstantVector759 { get => constants.P759; set { constants.P759 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 760)]
        public Vector2 ConstantVector760 { get => constants.P760; set { constants.P760 = value; UpdateConstants(); } }
        /// <summary>
        /// To add another vector after this run, give it a new field in constants, a fresh index
        /// and a property whose setter also calls UpdateConstants after the assignment. Leaving out
        /// that call would store the value but never refresh the constant data.
        /// </summary>
        [CustomEffectProperty(PropertyType.Vector2, 761)]
        public Vector2 ConstantVector761 { get => constants.P761; set { constants.P761 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 762)]
        public Vector2 ConstantVector762 { get => constants.P762; set { constants.P762 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 763)]
        public Vector2 ConstantVector763 { get => constants.P763; set { constants.P763 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 764)]
        public Vector2 ConstantVector764 { get => constants.P764; set { constants.P764 = value; UpdateConstants(); } }
        /// <summary>
        /// Only the setter reaches UpdateConstants. Code that writes constants.P765 directly,
        /// bypassing this property, changes the stored pair without refreshing the constant data.
        /// </summary>
        [CustomEffectProperty(PropertyType.Vector2, 765)]
        public Vector2 ConstantVector765 { get => constants.P765; set { constants.P765 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 766)]
        public Vector2 ConstantVector766 { get => constants.P766; set { constants.P766 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 767)]
        public Vector2 ConstantVector767 { get => constants.P767; set { constants.P767 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 768)]
        public Vector2 ConstantVector768 { get => constants.P768; set { constants.P768 = value; UpdateConstants(); } }
        /// <summary>
        /// The getter hands back a copy of the stored pair. Modifying the X or Y of the returned
        /// Vector2 changes only that copy, not P769.
        /// </summary>
        [CustomEffectProperty(PropertyType.Vector2, 769)]
        public Vector2 ConstantVector769 { get => constants.P769; set { constants.P769 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 770)]
        public Vector2 ConstantVector770 { get => constants.P770; set { constants.P770 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 771)]
        public Vector2 ConstantVector771 { get => constants.P771; set { constants.P771 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 772)]
        public Vector2 ConstantVector772 { get => constants.P772; set { constants.P772 = value; UpdateConstants(); } }
        /// <summary>
        /// Worked example: reading ConstantVector773 after setting it to (0.5, 0.25) returns (0.5,
        /// 0.25). A later set to (1, 1) replaces both components together, since the whole pair is
        /// assigned at once.
        /// </summary>
        [CustomEffectProperty(PropertyType.Vector2, 773)]
        public Vector2 ConstantVector773 { get => constants.P773; set { constants.P773 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 774)]
        public Vector2 ConstantVector774 { get => constants.P774; set { constants.P774 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 775)]
        public Vector2 ConstantVector775 { get => constants.P775; set { constants.P775 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 776)]
        public Vector2 ConstantVector776 { get => constants.P776; set { constants.P776 = value; UpdateConstants(); } }
        /// <summary>
        /// The index keeps rising by one per property. Index 777 sits 41 places after 736, which
        /// makes it the forty-second entry of the run.
        /// </summary>
        [CustomEffectProperty(PropertyType.Vector2, 777)]
        public Vector2 ConstantVector777 { get => constants.P777; set { constants.P777 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 778)]
        public Vector2 ConstantVector778 { get => constants.P778; set { constants.P778 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 779)]
        public Vector2 ConstantVector779 { get => constants.P779; set { constants.P779 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 780)]
        public Vector2 ConstantVector780 { get => constants.P780; set { constants.P780 = value; UpdateConstants(); } }
        /// <summary>
        /// As with every entry here, the value passes through unchanged. No scaling, clamping or
        /// conversion happens between the setter's argument and the field P781.
        /// </summary>
        [CustomEffectProperty(PropertyType.Vector2, 781)]
        public Vector2 ConstantVector781 { get => constants.P781; set { constants.P781 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 782)]
        public Vector2 ConstantVector782 { get => constants.P782; set { constants.P782 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 783)]
        public Vector2 ConstantVector783 { get => constants.P783; set { constants.P783 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 784)]
        public Vector2 ConstantVector784 { get => constants.P784; set { constants.P784 = value; UpdateConstants(); } }
        /// <summary>
        /// Setting a component to zero is stored like any other value. (0, 0) written here replaces
        /// P785 and triggers the same UpdateConstants call.
        /// </summary>
        [CustomEffectProperty(PropertyType.Vector2, 785)]
        public Vector2 ConstantVector785 { get => constants.P785; set { constants.P785 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 786)]
        public Vector2 ConstantVector786 { get => constants.P786; set { constants.P786 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 787)]
        public Vector2 ConstantVector787 { get => constants.P787; set { constants.P787 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 788)]
        public Vector2 ConstantVector788 { get => constants.P788; set { constants.P788 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 789)]
        public Vector2 ConstantVector789 { get => constants.P789; set { constants.P789 = value; UpdateConstants(); } }
        /// <summary>
        /// Index 790 is the fifty-fifth entry, since 790 - 736 + 1 = 55. Its field P790 holds the
        /// pair that ConstantVector790 exposes.
        /// </summary>
        [CustomEffectProperty(PropertyType.Vector2, 790)]
        public Vector2 ConstantVector790 { get => constants.P790; set { constants.P790 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 791)]
        public Vector2 ConstantVector791 { get => constants.P791; set { constants.P791 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 792)]
        public Vector2 ConstantVector792 { get => constants.P792; set { constants.P792 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 793)]
        public Vector2 ConstantVector793 { get => constants.P793; set { constants.P793 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 794)]
        public Vector2 ConstantVector794 { get => constants.P794; set { constants.P794 = value; UpdateConstants(); } }
        /// <summary>
        /// Setting many vectors one by one costs one UpdateConstants call each. Updating all
        /// entries from 736 to 841 in a loop makes 106 calls, and only the last one carries the
        /// full new set.
        /// </summary>
        [CustomEffectProperty(PropertyType.Vector2, 795)]
        public Vector2 ConstantVector795 { get => constants.P795; set { constants.P795 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 796)]
        public Vector2 ConstantVector796 { get => constants.P796; set { constants.P796 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 797)]
        public Vector2 ConstantVector797 { get => constants.P797; set { constants.P797 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 798)]
        public Vector2 ConstantVector798 { get => constants.P798; set { constants.P798 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 799)]
        public Vector2 ConstantVector799 { get => constants.P799; set { constants.P799 = value; UpdateConstants(); } }
        /// <summary>
        /// Index 800 is the sixty-fifth entry, since 800 - 736 + 1 = 65. Its attribute, property
        /// name and field P800 all agree on that number.
        /// </summary>
        [CustomEffectProperty(PropertyType.Vector2, 800)]
        public Vector2 ConstantVector800 { get => constants.P800; set { constants.P800 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 801)]
        public Vector2 ConstantVector801 { get => constants.P801; set { constants.P801 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 802)]
        public Vector2 ConstantVector802 { get => constants.P802; set { constants.P802 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 803)]
        public Vector2 ConstantVector803 { get => constants.P803; set { constants.P803 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 804)]
        public Vector2 ConstantVector804 { get => constants.P804; set { constants.P804 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 805)]
        public Vector2 ConstantVector805 { get => constants.P805; set { constants.P805 = value; UpdateConstants(); } }
        /// <summary>
        /// Each index in this run appears on exactly one property. Giving a second property the
        /// index 806 would make two properties claim the same slot.
        /// </summary>
        [CustomEffectProperty(PropertyType.Vector2, 806)]
        public Vector2 ConstantVector806 { get => constants.P806; set { constants.P806 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 807)]
        public Vector2 ConstantVector807 { get => constants.P807; set { constants.P807 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 808)]
        public Vector2 ConstantVector808 { get => constants.P808; set { constants.P808 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 809)]
        public Vector2 ConstantVector809 { get => constants.P809; set { constants.P809 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 810)]
        public Vector2 ConstantVector810 { get => constants.P810; set { constants.P810 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 811)]
        public Vector2 ConstantVector811 { get => constants.P811; set { constants.P811 = value; UpdateConstants(); } }
        /// <summary>
        /// Reading and writing are symmetric. Whatever pair the setter stored in P812 is exactly
        /// what the getter returns until another assignment replaces it.
        /// </summary>
        [CustomEffectProperty(PropertyType.Vector2, 812)]
        public Vector2 ConstantVector812 { get => constants.P812; set { constants.P812 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 813)]
        public Vector2 ConstantVector813 { get => constants.P813; set { constants.P813 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 814)]
        public Vector2 ConstantVector814 { get => constants.P814; set { constants.P814 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 815)]
        public Vector2 ConstantVector815 { get => constants.P815; set { constants.P815 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 816)]
        public Vector2 ConstantVector816 { get => constants.P816; set { constants.P816 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 817)]
        public Vector2 ConstantVector817 { get => constants.P817; set { constants.P817 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 818)]
        public Vector2 ConstantVector818 { get => constants.P818; set { constants.P818 = value; UpdateConstants(); } }
        /// <summary>
        /// The property index 819 follows from the fixed offset: entry 84 of the run is 736 + 84 -
        /// 1 = 819.
        /// </summary>
        [CustomEffectProperty(PropertyType.Vector2, 819)]
        public Vector2 ConstantVector819 { get => constants.P819; set { constants.P819 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 820)]
        public Vector2 ConstantVector820 { get => constants.P820; set { constants.P820 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 821)]
        public Vector2 ConstantVector821 { get => constants.P821; set { constants.P821 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 822)]
        public Vector2 ConstantVector822 { get => constants.P822; set { constants.P822 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 823)]
        public Vector2 ConstantVector823 { get => constants.P823; set { constants.P823 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 824)]
        public Vector2 ConstantVector824 { get => constants.P824; set { constants.P824 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 825)]
        public Vector2 ConstantVector825 { get => constants.P825; set { constants.P825 = value; UpdateConstants(); } }
        /// <summary>
        /// Worked example: setting ConstantVector826 to (-1, 4) and then to (2, 2) leaves P826 at
        /// (2, 2). UpdateConstants runs after each assignment, so the refreshed data last carries
        /// (2, 2).
        /// </summary>
        [CustomEffectProperty(PropertyType.Vector2, 826)]
        public Vector2 ConstantVector826 { get => constants.P826; set { constants.P826 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 827)]
        public Vector2 ConstantVector827 { get => constants.P827; set { constants.P827 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 828)]
        public Vector2 ConstantVector828 { get => constants.P828; set { constants.P828 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 829)]
        public Vector2 ConstantVector829 { get => constants.P829; set { constants.P829 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 830)]
        public Vector2 ConstantVector830 { get => constants.P830; set { constants.P830 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 831)]
        public Vector2 ConstantVector831 { get => constants.P831; set { constants.P831 = value; UpdateConstants(); } }
        /// <summary>
        /// Index 832 is the ninety-seventh entry, since 832 - 736 + 1 = 97. Nine properties remain
        /// after this one before the run ends.
        /// </summary>
        [CustomEffectProperty(PropertyType.Vector2, 832)]
        public Vector2 ConstantVector832 { get => constants.P832; set { constants.P832 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 833)]
        public Vector2 ConstantVector833 { get => constants.P833; set { constants.P833 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 834)]
        public Vector2 ConstantVector834 { get => constants.P834; set { constants.P834 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 835)]
        public Vector2 ConstantVector835 { get => constants.P835; set { constants.P835 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 836)]
        public Vector2 ConstantVector836 { get => constants.P836; set { constants.P836 = value; UpdateConstants(); } }
        /// <summary>
        /// Keeping index, property suffix and field suffix equal here matters as much as anywhere
        /// else in the run. Index 837 must map to P837 and nothing else.
        /// </summary>
        [CustomEffectProperty(PropertyType.Vector2, 837)]
        public Vector2 ConstantVector837 { get => constants.P837; set { constants.P837 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 838)]
        public Vector2 ConstantVector838 { get => constants.P838; set { constants.P838 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 839)]
        public Vector2 ConstantVector839 { get => constants.P839; set { constants.P839 = value; UpdateConstants(); } }
        [CustomEffectProperty(PropertyType.Vector2, 840)]
        public Vector2 ConstantVector840 { get => constants.P840; set { constants.P840 = value; UpdateConstants(); } }
        /// <summary>
        /// Last entry of the run. Index 841 is entry 106, since 841 - 736 + 1 = 106. Like every
        /// setter above, it writes P841 before calling UpdateConstants.
        /// </summary>
        [CustomEffectProperty(PropertyType.Vector2, 841)]
        public Vector2 ConstantVector841 { get => constants.P841; set { constants.P841 = value; UpdateConstants(); } }
    }
}
