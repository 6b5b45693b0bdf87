using System.Net.Http;

namespace YukkuriMovieMaker.Commons
{
    /// <summary>
    /// アプリ全体で共有する<see cref="HttpClient"/>を提供する
    /// </summary>
    public static class HttpClientFactory
    {
        /// <summary>
        /// 共有の<see cref="HttpClient"/>（破棄しないでください）
        /// </summary>
        public static HttpClient Client { get; } = new();
    }
}
