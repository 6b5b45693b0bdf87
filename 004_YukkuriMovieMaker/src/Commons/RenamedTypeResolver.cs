/*
 * Rewrites the assembly-qualified type names of video effects that moved from the main assembly to
 * the community plugin assembly, and leaves every other name unchanged. Only the first two
 * comma-separated parts are examined.
 */
using Microsoft.Win32;

namespace YukkuriMovieMaker.Commons
{
    /// <summary>
    /// 変更されたアセンブリ型を解決するのに使うクラス
    /// </summary>
    public class RenamedTypeResolver
    {
        /// <summary>
        /// Short names: each one maps from {name}Effect in the old namespace to {name}.{name}Effect
        /// in the new one.
        /// </summary>
        static readonly string[] communityEffects = [
            "Binarization",
            "CircularBlur",
            "ColorCorrection",
            "ColorShift",
            "InnerOutline",
            "LongShadow",
            "Ripple",
            "SpiralTransform",
            "StripeGlitchNoise",
            "ThreeDimensional",
            "Wave"
        ];
        static readonly string communityEffectNamespace = "YukkuriMovieMaker.Plugin.Community.Effect.Video";
        static readonly string communityEffectAssembly = "YukkuriMovieMaker.Plugin.Community";
        static readonly string YMMVideoEffectNamespace = "YukkuriMovieMaker.Project.Effects";
        static readonly string YMMAssembly = "YukkuriMovieMaker";

        /// <summary>
        /// 変更されたアセンブリ型を解決します
        /// </summary>
        /// <param name="assemblyQualifiedName"></param>
        /// <returns></returns>
        public static string ResolveTypeName(string assemblyQualifiedName)
        {
            var elem = assemblyQualifiedName.Split(',');
            // A name with no assembly part is returned as given.
            if (elem.Length < 2) return assemblyQualifiedName;

            var fullName = elem[0];
            var assemblyName = elem[1];
            // The assembly part is trimmed because it follows ", " with a leading space; fullName
            // is compared untrimmed.
            if (assemblyName.Trim() == YMMAssembly)
            {
                //移動したエフェクトの型名を移動先の型名に変換
                var UpdateAssembly = communityEffects.FirstOrDefault(x => YMMVideoEffectNamespace + "." + x + "Effect" == fullName);
                if (UpdateAssembly != null)
                {
                    // Example: "YukkuriMovieMaker.Project.Effects.RippleEffect, YukkuriMovieMaker"
                    // plus any further parts becomes
                    // "YukkuriMovieMaker.Plugin.Community.Effect.Video.Ripple.RippleEffect,
                    // YukkuriMovieMaker.Plugin.Community", and the further parts are dropped.
                    return $"{communityEffectNamespace}.{UpdateAssembly}.{UpdateAssembly}Effect, {communityEffectAssembly}";
                }
            }

            return assemblyQualifiedName;
        }
    }
}
