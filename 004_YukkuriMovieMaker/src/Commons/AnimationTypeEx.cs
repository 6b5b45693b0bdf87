/*
 * Classifies AnimationType values by numeric range: easing values are above 10000 and Bezier
 * values are 100000 or more. ToExoString turns a type into an export token.
 */
namespace YukkuriMovieMaker.Commons
{
    public static class AnimationTypeEx
    {
        /// <summary>
        /// For example, 10007 passes both checks because its last digit 7 exceeds 4, while 10003
        /// fails the digit check.
        /// </summary>
        public static bool IsInterpolationEasing(this AnimationType animationType) => animationType.IsEasing() && ((int)animationType % 10) > 4;
        private static bool IsEasing(this AnimationType animationType) => (int)animationType > 10000;
        public static bool IsBeizer(this AnimationType animationType) => (int)animationType >= 100000;
        public static bool IsKeyFrameSupported(this AnimationType animationType) => animationType switch
        {
            AnimationType.なし or AnimationType.移動量指定 or AnimationType.反復移動 or AnimationType.ランダム移動 => false,
            _ => true,
        };
        internal static bool IsInterpolation(this AnimationType animationType) => animationType is AnimationType.補間移動 or AnimationType.加減速移動;
        public static string ToExoString(this AnimationType animationType)
        {
            if (animationType.IsEasing())
            {
                // Underscores are dropped from the enum name before it is wrapped.
                return "15@" + animationType.ToString().Replace("_", "") + "@YMM4イージング";
            }
            else if (animationType == AnimationType.補間移動)
            {
                return "15@補間移動";
            }
            return ((int)animationType).ToString();
        }
    }
}
