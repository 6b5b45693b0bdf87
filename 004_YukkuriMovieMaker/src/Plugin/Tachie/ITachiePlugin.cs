/*
 * A character-image plug-in creates three parameter kinds, one per character, one per item and one
 * per face, and a source that renders on given devices. For exo export it turns item, face and
 * voice descriptions, together with the frame rate, into ExoItems. It may also supply a script
 * file.
 */
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Plugin.Tachie;

public interface ITachiePlugin : IPlugin
{
    /// <summary>
    /// 新しいIParameterインスタンスを作って返す
    /// </summary>
    ITachieCharacterParameter CreateCharacterParameter();
    /// <summary>
    /// 新しいIParameterインスタンスを作って返す
    /// </summary>
    ITachieItemParameter CreateItemParameter();
    /// <summary>
    /// 顔情報用のパラメーターを作成する
    /// </summary>
    ITachieFaceParameter CreateFaceParameter();
    /// <summary>
    /// ITachieSourceを作成して返す
    /// </summary>
    ITachieSource CreateTachieSource(IGraphicsDevicesAndContext devices);

    /// <summary>
    /// Styleを使うExo用のパラメーターを作成して返す
    /// </summary>
    /// <param name="tachieItemDescriptions">{object}.tachieItemStyleパラメーターにどのような値を作成するのか、タイミングとともに指定する</param>
    /// <returns>オブジェクト名と対応するExoItemのIEnumerable</returns>
    IEnumerable<ExoItem> CreateExoItems(int FPS, IEnumerable<TachieItemExoDescription> tachieItemDescriptions, IEnumerable<TachieFaceItemExoDescription> faceItemDescriptions, IEnumerable<TachieVoiceItemExoDescription> voiceDescriptions);

    /// <summary>
    /// ファイル読み書きを行うスクリプトファイル
    /// </summary>
    bool HasScriptFile { get; }

    /// <summary>
    /// Given the target folder; HasScriptFile reports whether the plug-in has a script to create
    /// there.
    /// </summary>
    void CreateScriptFile(string scriptDirectoryPath);
}
