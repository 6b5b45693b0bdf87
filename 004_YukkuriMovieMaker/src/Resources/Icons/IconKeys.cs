/*
 * Holds icon resource keys, each prefixed MDI_, and converts kebab-case icon names into that form.
 * The YMM4 class gives fixed keys for item kinds and templates.
 */
using System.Linq;

namespace YukkuriMovieMaker.Resources.Icons
{
    public static partial class IconKeys
    {
        /// <summary>
        /// Example: "message-text-outline" becomes "MDI_MessageTextOutline", the same key as
        /// VoiceItem. Each hyphen-separated segment must be non-empty, or s[0] throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static string CreateKeyFromKebabCase(string kebabCase)
        {
            return "MDI_" + string.Concat(kebabCase.Split('-').Select(s =>
                char.ToUpperInvariant(s[0]) + s.Substring(1)
            ));
        }

        public const string Select = "MDI_Select";

        public static class YMM4
        {
            public const string VoiceItem = "MDI_MessageTextOutline";
            public const string TextItem = "MDI_FormatText";
            public const string VideoItem = "MDI_Video";
            public const string AudioItem = "MDI_Music";
            public const string ImageItem = "MDI_Image";
            public const string ShapeItem = "MDI_ShapePlus";
            public const string TachieItem = "MDI_Account";
            public const string FaceItem = "MDI_EmoticonOutline";
            public const string EffectItem = "MDI_ImageAutoAdjust";
            public const string TransitionItem = "MDI_GradientHorizontal";
            public const string SceneItem = "MDI_ChartTimeline";
            public const string FrameBufferItem = "MDI_ImageMultiple";
            public const string GroupItem = "MDI_SelectGroup";
            public const string Template = "MDI_Book";
        }
    }
}
