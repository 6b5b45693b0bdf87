/*
 * Display languages whose values match the Windows locale identifiers of the named cultures, for
 * example JaJp = 1041. Each native name is written out literally rather than read from Texts, and
 * Default is 0.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Settings
{
    public enum Language
    {
        [Display(Name = nameof(Texts.LanguageDefaultName), Description = nameof(Texts.LanguageDefaultDesc), ResourceType = typeof(Texts), Order = 0)]
        Default = 0,
        [Display(Name = "اللغة العربية", Order = 1)]
        ArSa = 1025,
        [Display(Name = "English", Order = 2)]
        EnUs = 1033,
        [Display(Name = "Español", Order = 3)]
        EsEs = 1034,
        [Display(Name = "日本語", Order = 4)]
        JaJp = 1041,
        [Display(Name = "한국어", Order = 5)]
        KoKr = 1042,
        [Display(Name = "简体中文", Order = 6)]
        ZhCn = 2052,
        /// <summary>
        /// ZhTw shares Order 6 with ZhCn, so Order does not fix their relative position in a sorted
        /// list.
        /// </summary>
        [Display(Name = "繁體中文", Order = 6)]
        ZhTw = 1028,
        [Display(Name = "Bahasa Indonesia", Order = 7)]
        IdId = 1057,
    }
}
