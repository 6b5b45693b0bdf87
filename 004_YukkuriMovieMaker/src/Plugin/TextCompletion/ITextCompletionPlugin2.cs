using System.Threading.Tasks;
using System.Drawing;

namespace YukkuriMovieMaker.Plugin.TextCompletion;

/// <summary>
/// image may be null, in which case only the text is sent.
/// </summary>
public interface ITextCompletionPlugin2 : ITextCompletionPlugin
{
    /// <summary>
    /// 文字列と画像情報を送ってLLMに処理させて、返ってきた文字列を返す。
    /// </summary>
    /// <param name="systemPrompt">指示</param>
    /// <param name="text">入力文字列</param>
    /// <param name="image">入力画像</param>
    /// <returns>LLMが生成した文字列</returns>
    Task<string> ProcessAsync(string systemPrompt, string text, Bitmap? image);
}
