namespace YukkuriMovieMaker.KanjiToYomi.Core
{
    /// <summary>
    /// A converter from kanji text to its marked reading (MeCab IPADic / UniDic).
    /// </summary>
    internal interface IKanjiToYomiCore : IDisposable
    {
        Task<string> ConvertAsync(string text);
    }
}
