/*
 * OpenAI text-to-speech models, each on its own bit so one Flags value can hold both.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace YukkuriMovieMaker.Voice.OpenAI
{
    [Flags]
    public enum OpenAITTSModel
    {
        [Display(Name = "tts-1")]
        tts_1 = 0x01,
        [Display(Name = "gpt-4o-mini-tts")]
        gpt_4o_mini_tts = 0x02,
    }
}
