/*
 * Bit flags for optional VOICEVOX engine features; None (0) means no feature.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace YukkuriMovieMaker.Voice.VOICEVOX
{
    [Flags]
    public enum VOICEVOXEngineFeature
    {
        None = 0,
        Kana = 1,
        CpuNumThreadsEngineArgs = 2,
    }
}
