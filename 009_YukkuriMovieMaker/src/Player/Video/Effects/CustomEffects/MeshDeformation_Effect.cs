/*
 * Exposes 106 two-component vector parameters, numbered 842 through 947, on the nested
 * implementation class of the MeshDeformation Direct2D custom shader effect. Each property carries
 * a CustomEffectProperty attribute with PropertyType.Vector2 and an index equal to its own numeric
 * suffix. Each is backed by the matching PNNN member of the shared constants value. A read returns
 * that member directly. A write stores the new vector into it and then calls UpdateConstants, so
 * every change goes through that call only after the stored data already holds the new value.
 */
using Vortice.Direct2D1;
using YukkuriMovieMaker.Player.Video;
using System.Numerics;

namespace YukkuriMovieMaker.Player.Video.Effects.CustomEffects;

partial class MeshDeformation : D2D1CustomShaderEffectBase
{

    private partial class EffectImpl : D2D1CustomShaderEffectImplBase<MeshDeformation.EffectImpl>
    {

        /// <summary>
        /// Index 842 opens a run that ends at 947 with no gaps, so there are 947 − 842 + 1 = 106
        /// properties. On every entry, the attribute's index, the property name's suffix and the
        /// constants member's suffix are the same number. When editing an entry, change all three
        /// together so they stay in step.
        /// </summary>
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 842)]
        public Vector2 VectorParameter842 { get => constants.P842; set { constants.P842 = value; UpdateConstants(); } }
        /// <summary>
        /// The getter reads constants.P843 directly and does not call UpdateConstants, so reading
        /// any of these properties has no side effects and can be repeated freely.
        /// </summary>
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 843)]
        public Vector2 VectorParameter843 { get => constants.P843; set { constants.P843 = value; UpdateConstants(); } }
        /// <summary>
        /// In the setter, the assignment to constants.P844 comes before UpdateConstants, so that
        /// call already sees the new vector. Swapping the two steps would let it run on the
        /// previous value.
        /// </summary>
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 844)]
        public Vector2 VectorParameter844 { get => constants.P844; set { constants.P844 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 845)]
        public Vector2 VectorParameter845 { get => constants.P845; set { constants.P845 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 846)]
        public Vector2 VectorParameter846 { get => constants.P846; set { constants.P846 = value; UpdateConstants(); } }
        /// <summary>
        /// No setter compares the incoming vector with the stored one, so assigning the current
        /// value again still triggers UpdateConstants.
        /// </summary>
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 847)]
        public Vector2 VectorParameter847 { get => constants.P847; set { constants.P847 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 848)]
        public Vector2 VectorParameter848 { get => constants.P848; set { constants.P848 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 849)]
        public Vector2 VectorParameter849 { get => constants.P849; set { constants.P849 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 850)]
        public Vector2 VectorParameter850 { get => constants.P850; set { constants.P850 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 851)]
        public Vector2 VectorParameter851 { get => constants.P851; set { constants.P851 = value; UpdateConstants(); } }
        /// <summary>
        /// Values are stored as given, with no clamping, range check or rejection of NaN or
        /// infinite components, so any Vector2 passes straight into constants.P852.
        /// </summary>
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 852)]
        public Vector2 VectorParameter852 { get => constants.P852; set { constants.P852 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 853)]
        public Vector2 VectorParameter853 { get => constants.P853; set { constants.P853 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 854)]
        public Vector2 VectorParameter854 { get => constants.P854; set { constants.P854 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 855)]
        public Vector2 VectorParameter855 { get => constants.P855; set { constants.P855 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 856)]
        public Vector2 VectorParameter856 { get => constants.P856; set { constants.P856 = value; UpdateConstants(); } }
        /// <summary>
        /// Vector2 is a struct that the property returns by value, so C# does not allow assigning
        /// VectorParameter857.X on its own. Read the vector, change the component, and assign the
        /// whole vector back; this runs the setter, and so UpdateConstants, once.
        /// </summary>
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 857)]
        public Vector2 VectorParameter857 { get => constants.P857; set { constants.P857 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 858)]
        public Vector2 VectorParameter858 { get => constants.P858; set { constants.P858 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 859)]
        public Vector2 VectorParameter859 { get => constants.P859; set { constants.P859 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 860)]
        public Vector2 VectorParameter860 { get => constants.P860; set { constants.P860 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 861)]
        public Vector2 VectorParameter861 { get => constants.P861; set { constants.P861 = value; UpdateConstants(); } }
        /// <summary>
        /// Setting several properties one after another calls UpdateConstants once per assignment.
        /// For example, updating all 106 vectors makes 106 calls, each after its own member has
        /// been written.
        /// </summary>
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 862)]
        public Vector2 VectorParameter862 { get => constants.P862; set { constants.P862 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 863)]
        public Vector2 VectorParameter863 { get => constants.P863; set { constants.P863 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 864)]
        public Vector2 VectorParameter864 { get => constants.P864; set { constants.P864 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 865)]
        public Vector2 VectorParameter865 { get => constants.P865; set { constants.P865 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 866)]
        public Vector2 VectorParameter866 { get => constants.P866; set { constants.P866 = value; UpdateConstants(); } }
        /// <summary>
        /// The attribute's first argument, PropertyType.Vector2, matches the property's declared
        /// type Vector2 here as in every other entry. Changing one without the other would leave
        /// the attribute describing a type the property does not have.
        /// </summary>
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 867)]
        public Vector2 VectorParameter867 { get => constants.P867; set { constants.P867 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 868)]
        public Vector2 VectorParameter868 { get => constants.P868; set { constants.P868 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 869)]
        public Vector2 VectorParameter869 { get => constants.P869; set { constants.P869 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 870)]
        public Vector2 VectorParameter870 { get => constants.P870; set { constants.P870 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 871)]
        public Vector2 VectorParameter871 { get => constants.P871; set { constants.P871 = value; UpdateConstants(); } }
        /// <summary>
        /// VectorParameter872 sits at position 872 − 842 + 1 = 31 in the run, which helps when
        /// locating an entry by index rather than by name.
        /// </summary>
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 872)]
        public Vector2 VectorParameter872 { get => constants.P872; set { constants.P872 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 873)]
        public Vector2 VectorParameter873 { get => constants.P873; set { constants.P873 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 874)]
        public Vector2 VectorParameter874 { get => constants.P874; set { constants.P874 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 875)]
        public Vector2 VectorParameter875 { get => constants.P875; set { constants.P875 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 876)]
        public Vector2 VectorParameter876 { get => constants.P876; set { constants.P876 = value; UpdateConstants(); } }
        /// <summary>
        /// Each property reads and writes exactly one constants member, P877 here. No property
        /// touches another's member, so setting one vector leaves the other 105 unchanged.
        /// </summary>
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 877)]
        public Vector2 VectorParameter877 { get => constants.P877; set { constants.P877 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 878)]
        public Vector2 VectorParameter878 { get => constants.P878; set { constants.P878 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 879)]
        public Vector2 VectorParameter879 { get => constants.P879; set { constants.P879 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 880)]
        public Vector2 VectorParameter880 { get => constants.P880; set { constants.P880 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 881)]
        public Vector2 VectorParameter881 { get => constants.P881; set { constants.P881 = value; UpdateConstants(); } }
        /// <summary>
        /// The setter is the only code here that writes constants.P882, so the getter reflects the
        /// last value assigned through VectorParameter882.
        /// </summary>
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 882)]
        public Vector2 VectorParameter882 { get => constants.P882; set { constants.P882 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 883)]
        public Vector2 VectorParameter883 { get => constants.P883; set { constants.P883 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 884)]
        public Vector2 VectorParameter884 { get => constants.P884; set { constants.P884 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 885)]
        public Vector2 VectorParameter885 { get => constants.P885; set { constants.P885 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 886)]
        public Vector2 VectorParameter886 { get => constants.P886; set { constants.P886 = value; UpdateConstants(); } }
        /// <summary>
        /// These properties are public, but they belong to a private nested class, so only code
        /// inside MeshDeformation can reach them.
        /// </summary>
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 887)]
        public Vector2 VectorParameter887 { get => constants.P887; set { constants.P887 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 888)]
        public Vector2 VectorParameter888 { get => constants.P888; set { constants.P888 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 889)]
        public Vector2 VectorParameter889 { get => constants.P889; set { constants.P889 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 890)]
        public Vector2 VectorParameter890 { get => constants.P890; set { constants.P890 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 891)]
        public Vector2 VectorParameter891 { get => constants.P891; set { constants.P891 = value; UpdateConstants(); } }
        /// <summary>
        /// VectorParameter892 is the 51st entry, since 892 − 842 = 50 entries come before it.
        /// </summary>
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 892)]
        public Vector2 VectorParameter892 { get => constants.P892; set { constants.P892 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 893)]
        public Vector2 VectorParameter893 { get => constants.P893; set { constants.P893 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 894)]
        public Vector2 VectorParameter894 { get => constants.P894; set { constants.P894 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 895)]
        public Vector2 VectorParameter895 { get => constants.P895; set { constants.P895 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 896)]
        public Vector2 VectorParameter896 { get => constants.P896; set { constants.P896 = value; UpdateConstants(); } }
        /// <summary>
        /// Property names are VectorParameter plus the index, and backing members are P plus the
        /// index. VectorParameter897 therefore maps to constants.P897 and to attribute index 897.
        /// </summary>
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 897)]
        public Vector2 VectorParameter897 { get => constants.P897; set { constants.P897 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 898)]
        public Vector2 VectorParameter898 { get => constants.P898; set { constants.P898 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 899)]
        public Vector2 VectorParameter899 { get => constants.P899; set { constants.P899 = value; UpdateConstants(); } }
        /// <summary>
        /// VectorParameter900 is the 59th entry (900 − 842 = 58 before it), a little past the
        /// middle of the 106. The midpoint falls between 894 and 895, the 53rd and 54th entries.
        /// </summary>
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 900)]
        public Vector2 VectorParameter900 { get => constants.P900; set { constants.P900 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 901)]
        public Vector2 VectorParameter901 { get => constants.P901; set { constants.P901 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 902)]
        public Vector2 VectorParameter902 { get => constants.P902; set { constants.P902 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 903)]
        public Vector2 VectorParameter903 { get => constants.P903; set { constants.P903 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 904)]
        public Vector2 VectorParameter904 { get => constants.P904; set { constants.P904 = value; UpdateConstants(); } }
        /// <summary>
        /// UpdateConstants is called with no arguments, so the setter passes along no hint of which
        /// vector changed after constants.P905 is written.
        /// </summary>
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 905)]
        public Vector2 VectorParameter905 { get => constants.P905; set { constants.P905 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 906)]
        public Vector2 VectorParameter906 { get => constants.P906; set { constants.P906 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 907)]
        public Vector2 VectorParameter907 { get => constants.P907; set { constants.P907 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 908)]
        public Vector2 VectorParameter908 { get => constants.P908; set { constants.P908 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 909)]
        public Vector2 VectorParameter909 { get => constants.P909; set { constants.P909 = value; UpdateConstants(); } }
        /// <summary>
        /// The getter returns a copy of the Vector2 in constants.P910, so changing the returned
        /// value does not alter the stored one until it is assigned back through the setter.
        /// </summary>
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 910)]
        public Vector2 VectorParameter910 { get => constants.P910; set { constants.P910 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 911)]
        public Vector2 VectorParameter911 { get => constants.P911; set { constants.P911 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 912)]
        public Vector2 VectorParameter912 { get => constants.P912; set { constants.P912 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 913)]
        public Vector2 VectorParameter913 { get => constants.P913; set { constants.P913 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 914)]
        public Vector2 VectorParameter914 { get => constants.P914; set { constants.P914 = value; UpdateConstants(); } }
        /// <summary>
        /// If UpdateConstants throws, the exception leaves the setter after constants.P915 has
        /// already been written. The stored value therefore stays updated even when that call
        /// fails.
        /// </summary>
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 915)]
        public Vector2 VectorParameter915 { get => constants.P915; set { constants.P915 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 916)]
        public Vector2 VectorParameter916 { get => constants.P916; set { constants.P916 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 917)]
        public Vector2 VectorParameter917 { get => constants.P917; set { constants.P917 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 918)]
        public Vector2 VectorParameter918 { get => constants.P918; set { constants.P918 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 919)]
        public Vector2 VectorParameter919 { get => constants.P919; set { constants.P919 = value; UpdateConstants(); } }
        /// <summary>
        /// The attribute index is a compile-time constant, so the 106 indices are fixed at build
        /// time. Extending the run past 947 needs a new attribute, property and constants member
        /// added together.
        /// </summary>
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 920)]
        public Vector2 VectorParameter920 { get => constants.P920; set { constants.P920 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 921)]
        public Vector2 VectorParameter921 { get => constants.P921; set { constants.P921 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 922)]
        public Vector2 VectorParameter922 { get => constants.P922; set { constants.P922 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 923)]
        public Vector2 VectorParameter923 { get => constants.P923; set { constants.P923 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 924)]
        public Vector2 VectorParameter924 { get => constants.P924; set { constants.P924 = value; UpdateConstants(); } }
        /// <summary>
        /// Reading VectorParameter925 and then setting it to the vector just read stores the same
        /// bits back, because getter and setter use the same member with no conversion.
        /// UpdateConstants still runs.
        /// </summary>
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 925)]
        public Vector2 VectorParameter925 { get => constants.P925; set { constants.P925 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 926)]
        public Vector2 VectorParameter926 { get => constants.P926; set { constants.P926 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 927)]
        public Vector2 VectorParameter927 { get => constants.P927; set { constants.P927 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 928)]
        public Vector2 VectorParameter928 { get => constants.P928; set { constants.P928 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 929)]
        public Vector2 VectorParameter929 { get => constants.P929; set { constants.P929 = value; UpdateConstants(); } }
        /// <summary>
        /// Null cannot be passed, because Vector2 is a non-nullable value type. Every setter
        /// receives a concrete vector, and Vector2.Zero is the type's default.
        /// </summary>
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 930)]
        public Vector2 VectorParameter930 { get => constants.P930; set { constants.P930 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 931)]
        public Vector2 VectorParameter931 { get => constants.P931; set { constants.P931 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 932)]
        public Vector2 VectorParameter932 { get => constants.P932; set { constants.P932 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 933)]
        public Vector2 VectorParameter933 { get => constants.P933; set { constants.P933 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 934)]
        public Vector2 VectorParameter934 { get => constants.P934; set { constants.P934 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 935)]
        public Vector2 VectorParameter935 { get => constants.P935; set { constants.P935 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 936)]
        public Vector2 VectorParameter936 { get => constants.P936; set { constants.P936 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 937)]
        public Vector2 VectorParameter937 { get => constants.P937; set { constants.P937 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 938)]
        public Vector2 VectorParameter938 { get => constants.P938; set { constants.P938 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 939)]
        public Vector2 VectorParameter939 { get => constants.P939; set { constants.P939 = value; UpdateConstants(); } }
        /// <summary>
        /// VectorParameter940 is the 99th entry, and only the seven entries 941 through 947 follow
        /// it.
        /// </summary>
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 940)]
        public Vector2 VectorParameter940 { get => constants.P940; set { constants.P940 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 941)]
        public Vector2 VectorParameter941 { get => constants.P941; set { constants.P941 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 942)]
        public Vector2 VectorParameter942 { get => constants.P942; set { constants.P942 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 943)]
        public Vector2 VectorParameter943 { get => constants.P943; set { constants.P943 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 944)]
        public Vector2 VectorParameter944 { get => constants.P944; set { constants.P944 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 945)]
        public Vector2 VectorParameter945 { get => constants.P945; set { constants.P945 = value; UpdateConstants(); } }
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 946)]
        public Vector2 VectorParameter946 { get => constants.P946; set { constants.P946 = value; UpdateConstants(); } }
        /// <summary>
        /// Index 947 closes the run as the 106th entry, with the same read and
        /// write-then-UpdateConstants shape as the first. The inclusive range 842 to 947 covers
        /// every property in this class.
        /// </summary>
        [CustomEffectProperty(Vortice.Direct2D1.PropertyType.Vector2, 947)]
        public Vector2 VectorParameter947 { get => constants.P947; set { constants.P947 = value; UpdateConstants(); } }

    }

}
