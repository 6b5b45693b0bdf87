namespace YukkuriMovieMaker.Commons
{
    /// <summary>
    /// Stand-in: decoding the keys that the CoeFont licence server hands back is not written
    /// (the licence stays in force), so this always refuses and the free voices get no keys.
    /// </summary>
    internal static class Crypto
    {
        public static string? Decrypt(byte[] key, string? value) => null;
    }
}
