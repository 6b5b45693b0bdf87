/*
 * Lists the audio bit rates offered for FFmpeg output, with each member's value being the rate in
 * kilobits per second and its display name and description taken from the Texts resources. The
 * settings class writes a chosen rate as "b:a" in the form "<value>k", and normalization later
 * turns that into bits per second, so kb192 becomes 192000.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Plugin.FileSource.FFmpeg
{
    public enum AudioBitRate
    {
        [Display(Name = nameof(Texts.AudioBitRatekb576Name), Description = nameof(Texts.AudioBitRatekb576Desc), ResourceType = typeof(Texts))]
        kb576 = 576,
        [Display(Name = nameof(Texts.AudioBitRatekb512Name), Description = nameof(Texts.AudioBitRatekb512Desc), ResourceType = typeof(Texts))]
        kb512 = 512,
        [Display(Name = nameof(Texts.AudioBitRatekb384Name), Description = nameof(Texts.AudioBitRatekb384Desc), ResourceType = typeof(Texts))]
        kb384 = 384,
        [Display(Name = nameof(Texts.AudioBitRatekb320Name), Description = nameof(Texts.AudioBitRatekb320Desc), ResourceType = typeof(Texts))]
        kb320 = 320,
        [Display(Name = nameof(Texts.AudioBitRatekb256Name), Description = nameof(Texts.AudioBitRatekb256Desc), ResourceType = typeof(Texts))]
        kb256 = 256,
        [Display(Name = nameof(Texts.AudioBitRatekb192Name), Description = nameof(Texts.AudioBitRatekb192Desc), ResourceType = typeof(Texts))]
        kb192 = 192,
        [Display(Name = nameof(Texts.AudioBitRatekb160Name), Description = nameof(Texts.AudioBitRatekb160Desc), ResourceType = typeof(Texts))]
        kb160 = 160,
        [Display(Name = nameof(Texts.AudioBitRatekb128Name), Description = nameof(Texts.AudioBitRatekb128Desc), ResourceType = typeof(Texts))]
        kb128 = 128,
        [Display(Name = nameof(Texts.AudioBitRatekb96Name), Description = nameof(Texts.AudioBitRatekb96Desc), ResourceType = typeof(Texts))]
        kb96 = 96,
        [Display(Name = nameof(Texts.AudioBitRatekb32Name), Description = nameof(Texts.AudioBitRatekb32Desc), ResourceType = typeof(Texts))]
        kb32 = 32,
        /// <summary>
        /// None has the value 0 and adds no b:a argument at all, which leaves the bit rate to the
        /// user's audio options.
        /// </summary>
        [Display(Name = nameof(Texts.AudioBitRateNoneName), Description = nameof(Texts.AudioBitRateNoneDesc), ResourceType = typeof(Texts))]
        None = 0,
    }
}
