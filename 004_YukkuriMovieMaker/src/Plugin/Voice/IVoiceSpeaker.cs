/*
 * Describes one selectable speaker of a voice engine: its identity, license and text format. It
 * also declares the calls that convert text to readings, migrate parameters and synthesize audio
 * into a file.
 */
namespace YukkuriMovieMaker.Plugin.Voice;

public interface IVoiceSpeaker
{
    string EngineName { get; }
    string SpeakerName { get; }
    string API { get; }
    /// <summary>
    /// API and ID are the pair that VoiceDescription stores as API and Arg.
    /// </summary>
    string ID { get; }
    bool IsVoiceDataCachingRequired { get; }
    SupportedTextFormat Format { get; }
    IVoiceLicense License { get; }

    /// <summary>
    /// ライセンスなどに記述できるキャラクター作者名
    /// ライセンスから抽出可能な場合は記述不要
    /// </summary>
    string? SpeakerAuthor => null;

    /// <summary>
    /// キャラクターのコンテンツID
    /// </summary>
    string? SpeakerContentId => null;

    /// <summary>
    /// ライセンスなどに記述できるエンジン作者名
    /// </summary>
    string? EngineAuthor => null;

    /// <summary>
    /// エンジンのコンテンツID
    /// </summary>
    string? EngineContentId => null;

    IVoiceResource Resource { get; }

    /// <summary>
    /// Tells whether this speaker corresponds to a given API and ID pair, such as one restored into
    /// a VoiceDescription.
    /// </summary>
    bool IsMatch(string api, string id);
    IVoiceParameter CreateVoiceParameter();
    IVoiceParameter MigrateParameter(IVoiceParameter currentParameter);
    Task<string> ConvertKanjiToYomiAsync(string text, IVoiceParameter voiceParameter);
    Task<IVoicePronounce> CreateVoiceAsync(string text, IVoicePronounce pronounce, IVoiceParameter parameter, string filePath);
}
