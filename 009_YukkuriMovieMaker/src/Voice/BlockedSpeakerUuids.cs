/*
 * Holds a fixed list of blocked speaker UUIDs and answers whether a given speaker UUID is on it,
 * or is one of Anneli's.
 */
namespace YukkuriMovieMaker.Voice;

/// <summary>
/// 利用を止められたVOICEVOX互換エンジンの話者(UUID)。
/// 一覧の配布元はこのソースにないため、ここに載せたものだけを止める。
/// </summary>
internal static class BlockedSpeakerUuids
{
    /// <summary>Anneliの話者UUID(不明のため空)</summary>
    static readonly Guid[] anneli = [];
    /// <summary>
    /// Copies Anneli's entries into the blocked list, so any UUID that IsAnneli matches is blocked
    /// as well.
    /// </summary>
    static readonly Guid[] blocked = [.. anneli];

    /// <summary>
    /// The check is synchronous; Task.FromResult returns an already completed task.
    /// </summary>
    public static Task<bool> IsBlockedAsync(Guid speakerUuid) => Task.FromResult(blocked.Contains(speakerUuid));

    public static bool IsAnneli(Guid speakerUuid) => anneli.Contains(speakerUuid);
}
