namespace YukkuriMovieMaker.Voice.StyleBertVits2
{
    /// <summary>
    /// One mora of the reading with its tone (0 low, 1 high), as the engine's g2p gives and its
    /// synthesis takes.
    /// </summary>
    record StyleBertVits2MoraTone(string Mora, int Tone);
}
