namespace YukkuriMovieMaker.Voice
{
    /// <summary>
    /// A speaker's terms of use as the engine's speaker_info gives them, keyed by speaker_uuid.
    /// </summary>
    public record VOICEVOXSpeakerInfo(string SpeakerUuid, string Policy);

    /// <summary>
    /// Who made a speaker and the content id that credits it.
    /// </summary>
    public record VOICEVOXSpeakerDetails(string Author, string ContentId);
}
