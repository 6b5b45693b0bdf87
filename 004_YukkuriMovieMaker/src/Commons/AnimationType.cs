/*
 * Lists the kinds of animation a value can follow, each with an explicit number, so declaration
 * order never changes a member's value. The plain movement kinds sit in a small range starting at
 * 0. The easing curves fill blocks starting at 10001, and the two Bezier kinds start at 100000.
 */
namespace YukkuriMovieMaker.Commons;

/// <summary>
/// アニメーションのタイプ
/// </summary>
public enum AnimationType
{
    なし = 0,
    直線移動 = 1,
    /// <summary>
    /// 103 breaks from the small numbers around it; only the explicit value identifies this member,
    /// not its place in the list.
    /// </summary>
    加減速移動 = 103,
    瞬間移動 = 3,
    移動量指定 = 5,
    ランダム移動 = 6,
    反復移動 = 8,
    補間移動 = 15,


    /// <summary>
    /// Each easing block holds eight members. The hundreds digit picks the curve family, from Quad
    /// at 0 through Bounce at 9. The units digit picks the variant: 1 to 4 for In, Out, InOut and
    /// OutIn, and 5 to 8 for their _Int forms. For example, Cubic_OutIn = 10104 is family 1,
    /// variant 4.
    /// </summary>
    Quad_In = 10001,
    Quad_Out = 10002,
    Quad_InOut = 10003,
    Quad_OutIn = 10004,
    Quad_In_Int = 10005,
    Quad_Out_Int = 10006,
    Quad_InOut_Int = 10007,
    Quad_OutIn_Int = 10008,

    Cubic_In = 10101,
    Cubic_Out = 10102,
    Cubic_InOut = 10103,
    Cubic_OutIn = 10104,
    Cubic_In_Int = 10105,
    Cubic_Out_Int = 10106,
    Cubic_InOut_Int = 10107,
    Cubic_OutIn_Int = 10108,

    Quart_In = 10201,
    Quart_Out = 10202,
    Quart_InOut = 10203,
    Quart_OutIn = 10204,
    Quart_In_Int = 10205,
    Quart_Out_Int = 10206,
    Quart_InOut_Int = 10207,
    Quart_OutIn_Int = 10208,

    Quint_In = 10301,
    Quint_Out = 10302,
    Quint_InOut = 10303,
    Quint_OutIn = 10304,
    Quint_In_Int = 10305,
    Quint_Out_Int = 10306,
    Quint_InOut_Int = 10307,
    Quint_OutIn_Int = 10308,

    Sine_In = 10401,
    Sine_Out = 10402,
    Sine_InOut = 10403,
    Sine_OutIn = 10404,
    Sine_In_Int = 10405,
    Sine_Out_Int = 10406,
    Sine_InOut_Int = 10407,
    Sine_OutIn_Int = 10408,

    Circ_In = 10501,
    Circ_Out = 10502,
    Circ_InOut = 10503,
    Circ_OutIn = 10504,
    Circ_In_Int = 10505,
    Circ_Out_Int = 10506,
    Circ_InOut_Int = 10507,
    Circ_OutIn_Int = 10508,

    Expo_In = 10601,
    Expo_Out = 10602,
    Expo_InOut = 10603,
    Expo_OutIn = 10604,
    Expo_In_Int = 10605,
    Expo_Out_Int = 10606,
    Expo_InOut_Int = 10607,
    Expo_OutIn_Int = 10608,

    Back_In = 10701,
    Back_Out = 10702,
    Back_InOut = 10703,
    Back_OutIn = 10704,
    Back_In_Int = 10705,
    Back_Out_Int = 10706,
    Back_InOut_Int = 10707,
    Back_OutIn_Int = 10708,

    Elastic_In = 10801,
    Elastic_Out = 10802,
    Elastic_InOut = 10803,
    Elastic_OutIn = 10804,
    Elastic_In_Int = 10805,
    Elastic_Out_Int = 10806,
    Elastic_InOut_Int = 10807,
    Elastic_OutIn_Int = 10808,

    Bounce_In = 10901,
    Bounce_Out = 10902,
    Bounce_InOut = 10903,
    Bounce_OutIn = 10904,
    Bounce_In_Int = 10905,
    Bounce_Out_Int = 10906,
    Bounce_InOut_Int = 10907,
    Bounce_OutIn_Int = 10908,

    Linear_Bezier = 100000,
    Interpolation_Bezier = 100001,
}
