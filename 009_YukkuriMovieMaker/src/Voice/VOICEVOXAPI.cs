/*
 * Wraps the HTTP API of a VOICEVOX engine. Each call builds a URL by appending an endpoint name
 * and query string straight onto the given base url, so that url must already end with "/". JSON
 * calls go through GetJsonWithGetMethodAsync or GetJsonWithPostMethodAsync on the shared
 * HttpClientFactory.Client; these run ThrowIfFailedAsync and then EnsureSuccessStatusCode, and
 * turn transport errors into VOICEVOXConnectionException. The synthesis calls post directly and
 * stream the audio into a file. NeedLaunchLocalServer checks whether a loopback url's port has no
 * local listener.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Json;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Voice.VOICEVOX;

namespace YukkuriMovieMaker.Voice;
internal static partial class VOICEVOXAPI
{
    /// <summary>
    /// Used only when serializing audio queries for synthesis. TypeNameHandling.None keeps
    /// Newtonsoft from adding "$type" entries to the body sent to the engine.
    /// </summary>
    private static readonly JsonSerializerSettings audioQuerySerializerSettings = new() { TypeNameHandling = TypeNameHandling.None };
    public static readonly string DummyUuid = "c7b58856-bd56-4aa1-afb7-b8415f824b06";

    /// <summary>
    /// Each prefix ends with ":", so only loopback urls with an explicit port are matched, and the
    /// port digits begin right after the prefix.
    /// </summary>
    private static readonly string[] LocalhostPrefixes = new[]
    {
        "http://127.0.0.1:",
        "https://127.0.0.1:",
        "http://localhost:",
        "https://localhost:",
        "http://[::1]:",
        "https://[::1]:",
    };

    public static bool NeedLaunchLocalServer(string url)
    {
        var prefix = LocalhostPrefixes.FirstOrDefault(url.StartsWith);
        if (prefix is null)//ローカルホストじゃないとき
        {
            return false;
        }

        var match = PortRegex().Match(url, prefix.Length);
        if (!match.Success)
        {
            return false;
        }
        // A digit run too large for an int makes int.Parse throw.
        var port = int.Parse(match.Value);

        // Checks TCP listeners on every local address. True means nothing listens on that port
        // yet.
        return !IPGlobalProperties.GetIPGlobalProperties()
            .GetActiveTcpListeners()
            .Select(x => x.Port)
            .Any(x => x == port);
    }

    public static async Task<string> AudioQueryJsonAsync(string url, string text, string speaker)
    {
        // Posts with no body. The text is URL-encoded but the speaker is inserted as given, and
        // the raw JSON is returned unparsed.
        return await GetJsonWithPostMethodAsync($"{url}audio_query?text={HttpUtility.UrlEncode(text)}&speaker={speaker}", null);
    }

    //アクセント句の取得
    public static async Task<IEnumerable<VOICEVOXAccentPhrase>> AccentPhrasesAsync(string url, string text, string speaker, bool isKana)
    {
        // is_kana is written as the lowercase literal, because bool.ToString would give "True".
        var json = await GetJsonWithPostMethodAsync($"{url}accent_phrases" +
            $"?text={HttpUtility.UrlEncode(text)}" +
            $"&speaker={speaker}" +
            $"&is_kana={(isKana ? "true" : "false")}", null);
        return Json.Json.LoadFromText<VOICEVOXAccentPhrase[]>(json);
    }

    //アクセント句のモーラデータの取得
    public static async Task<VOICEVOXAccentPhrase[]> MoraDataAsync(string url, string speaker, VOICEVOXAccentPhrase[] phrases)
    {
        // The phrases go in the JSON body, and the engine returns them with mora values filled in.
        // The mora_length and mora_pitch methods below differ only in the endpoint path.
        var json = await GetJsonWithPostMethodAsync(url + "mora_data" +
            "?speaker=" + speaker,
            new StringContent(
                Json.Json.GetJsonText(phrases),
                Encoding.UTF8,
                "application/json"));
        return Json.Json.LoadFromText<VOICEVOXAccentPhrase[]>(json);
    }
    public static async Task<VOICEVOXAccentPhrase[]> MoraLengthAsync(string url, string speaker, VOICEVOXAccentPhrase[] phrases)
    {
        var json = await GetJsonWithPostMethodAsync(url + "mora_length" +
            "?speaker=" + speaker,
            new StringContent(
                Json.Json.GetJsonText(phrases),
                Encoding.UTF8,
                "application/json"));
        return Json.Json.LoadFromText<VOICEVOXAccentPhrase[]>(json);
    }
    public static async Task<VOICEVOXAccentPhrase[]> MoraPitchAsync(string url, string speaker, VOICEVOXAccentPhrase[] phrases)
    {
        var json = await GetJsonWithPostMethodAsync(url + "mora_pitch" +
            "?speaker=" + speaker,
            new StringContent(
                Json.Json.GetJsonText(phrases),
                Encoding.UTF8,
                "application/json"));
        return Json.Json.LoadFromText<VOICEVOXAccentPhrase[]>(json);
    }

    //話者一覧の取得
    public static async Task<string> SpeakersAsync(string url)
    {
        // Returns raw JSON text and leaves parsing to the caller.
        return await GetJsonWithGetMethodAsync(url + "speakers");
    }

    //話者情報の取得
    public static async Task<string> SpeakerInfo(string url, string speakerUuid, VOICEVOXResourceFormat format)
    {
        // The enum value is interpolated through ToString, so the member name becomes the query
        // value.
        return await GetJsonWithGetMethodAsync(
            $"{url}speaker_info?speaker_uuid={speakerUuid}&resource_format={format}");
    }

    //変換した音声をファイルに保存する
    public static async Task SynthesisAsync(string url, string speaker, IVOICEVOXAudioQuery audioQuery, string filePath)
    {
        // Posts directly instead of through GetJsonWithPostMethodAsync, so transport errors
        // surface as HttpRequestException rather than VOICEVOXConnectionException, and only 422
        // gets a message from the body.
        var client = HttpClientFactory.Client;
        var content = new StringContent(Json.Json.GetJsonText(audioQuery, audioQuerySerializerSettings), Encoding.UTF8, "application/json");
        using var response = await client.PostAsync(url + "synthesis?speaker=" + speaker, content);

        //失敗したこと
        if (response.StatusCode == HttpStatusCode.UnprocessableEntity)
        {
            var json = await response.Content.ReadAsStringAsync();
            var jObject = JObject.Parse(json);
            Log.Default.Write("VOICEVOX / " + Texts.CreateVoiceFailedMessage + "\r\n" + json);

            // Takes the "msg" of the first element of the "detail" array. If either is absent, the
            // ?. chain leaves that part of the message empty.
            throw new Exception($"{Texts.CreateVoiceFailedMessage}\r\n{jObject["detail"]?.FirstOrDefault()?["msg"]}");
        }

        // Any other non-success status throws here, before the output file is opened, so no file
        // is created or truncated on such a response.
        response.EnsureSuccessStatusCode();
        // FileMode.Create overwrites an existing file at filePath.
        using var dst = new FileStream(filePath, FileMode.Create, FileAccess.Write);
        using var src = await response.Content.ReadAsStreamAsync();
        await src.CopyToAsync(dst);
    }

    //モーフィングした音声をファイルに保存する
    public static async Task SynthesisMorphingAsync(
        string url,
        string baseSpeaker,
        string targetSpeaker,
        string morphRate,
        IVOICEVOXAudioQuery audioQuery,
        string filePath)
    {
        var client = HttpClientFactory.Client;
        var content = new StringContent(Json.Json.GetJsonText(audioQuery, audioQuerySerializerSettings), Encoding.UTF8, "application/json");
        // The morph rate is appended as a preformatted string without URL encoding.
        using var response = await client.PostAsync(url
            + "synthesis_morphing"
            + "?base_speaker=" + baseSpeaker
            + "&target_speaker=" + targetSpeaker
            + "&morph_rate=" + morphRate, content);

        //失敗したこと
        if (response.StatusCode == HttpStatusCode.UnprocessableEntity)
        {
            var json = await response.Content.ReadAsStringAsync();
            var jObject = JObject.Parse(json);
            Log.Default.Write("VOICEVOX / " + Texts.CreateVoiceFailedMessage + "\r\n" + json);

            throw new Exception($"{Texts.CreateVoiceFailedMessage}\r\n{jObject["detail"]?.FirstOrDefault()?["msg"]}");
        }

        response.EnsureSuccessStatusCode();
        using var dst = new FileStream(filePath, FileMode.Create, FileAccess.Write);
        using var src = await response.Content.ReadAsStreamAsync();
        await src.CopyToAsync(dst);
    }

    //スタイルの情報を事前に初期化する
    public static async Task InitializeSpeakerAsync(string url, string speaker)
    {
        try
        {
            var speakerInitialized = await GetJsonWithGetMethodAsync(url
                + "is_initialized_speaker"
                + "?speaker=" + speaker);
            // Compares the raw response body text. Any body other than exactly "true", including
            // "false", triggers initialization.
            if (speakerInitialized != "true")
            {
                await GetJsonWithPostMethodAsync(url
                    + "initialize_speaker"
                    + "?speaker=" + speaker, null);
            }
        }
        //エンジンに接続できないときは例外を再送出
        catch (VOICEVOXConnectionException)
        {
            throw;
        }
        catch
        {

        }
    }
    
    //エンジンのバージョン取得
    public static async Task<JObject?> EngineManifestAsync(string url)
    {
        try
        {
            var text = await GetJsonWithGetMethodAsync(url + "engine_manifest");
            // The cast in ParseJson throws if the manifest is not a JSON object. That lands in the
            // catch below and yields null.
            return ParseJson<JObject>(text);
        }
        //エンジンに接続できないときは例外を再送出
        catch (VOICEVOXConnectionException)
        {
            throw;
        }
        catch
        {
            // Null means the manifest could not be read or parsed, while an unreachable engine
            // still propagates as VOICEVOXConnectionException.
            return null;
        }
    }

    private static async Task<string> GetJsonWithGetMethodAsync(string url)
    {
        var client = HttpClientFactory.Client;
        try
        {
            using var response = await client.GetAsync(url);
            // Runs first so that 422, 400 and 404 produce messages from the body. Its plain
            // Exception reaches the final catch, which logs and rethrows it unchanged.
            // EnsureSuccessStatusCode throws HttpRequestException for any other failing status,
            // such as 500, and that becomes VOICEVOXConnectionException below.
            await ThrowIfFailedAsync(response);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStringAsync();
        }
        catch (HttpRequestException ex)
        {
            Log.Default.Write(Texts.VOICEVOXConnectionExceptionLogMessage, ex);
            throw new VOICEVOXConnectionException(Texts.VOICEVOXConnectionExceptionMessage, ex);
        }
        catch (TaskCanceledException ex) when (ex.Message.Contains("HttpClient.Timeout"))
        {
            Log.Default.Write(Texts.VOICEVOXEngineTimeoutExceptionMessage, ex);
            throw new VOICEVOXConnectionException(Texts.VOICEVOXEngineTimeoutExceptionMessage, ex);
        }
        catch (Exception ex)
        {
            Log.Default.Write(Texts.VOICEVOXExceptionMessage, ex);
            throw;
        }
    }

    /// <summary>
    /// Same flow as the GET helper, but without the timeout clause. A POST timeout is logged and
    /// rethrown as the original TaskCanceledException.
    /// </summary>
    private static async Task<string> GetJsonWithPostMethodAsync(string url, HttpContent? content)
    {
        var client = HttpClientFactory.Client;
        try
        {
            using var response = await client.PostAsync(url, content);
            await ThrowIfFailedAsync(response);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStringAsync();
        }
        catch (HttpRequestException ex)
        {
            Log.Default.Write(Texts.VOICEVOXConnectionExceptionLogMessage, ex);
            throw new VOICEVOXConnectionException(Texts.VOICEVOXConnectionExceptionMessage, ex);
        }
        catch (Exception ex)
        {
            Log.Default.Write(Texts.VOICEVOXExceptionMessage, ex);
            throw;
        }
    }

    /// <summary>
    /// Maps three status codes to exceptions. Any other status returns normally and is left to the
    /// caller's EnsureSuccessStatusCode. JObject.Parse throws if a 422 or 400 body is not a JSON
    /// object.
    /// </summary>
    private static async Task ThrowIfFailedAsync(HttpResponseMessage response)
    {
        if (response.StatusCode == HttpStatusCode.UnprocessableEntity)
        {
            var json = await response.Content.ReadAsStringAsync();
            var jObject = JObject.Parse(json);
            Log.Default.Write("VOICEVOX / " + Texts.CreateVoiceFailedMessage + "\r\n" + json);

            throw new Exception($"{Texts.CreateVoiceFailedMessage}\r\n{jObject["detail"]?.FirstOrDefault()?["msg"]}");
        }
        else if(response.StatusCode == HttpStatusCode.BadRequest)
        {
            var json = await response.Content.ReadAsStringAsync();
            var jObject = JObject.Parse(json);
            Log.Default.Write("VOICEVOX / " + Texts.CreateVoiceFailedMessage + "\r\n" + json);

            // For 400 the "detail" value is read as an object with a "text" field, not as an array
            // like the 422 case.
            throw new Exception($"{Texts.CreateVoiceFailedMessage}\r\n{jObject["detail"]?["text"]}");
        }
        else if (response.StatusCode == HttpStatusCode.NotFound)//404 Not Found
        {
            Log.Default.Write("VOICEVOX / " + Texts.CreateVoiceFailedMessage + "\r\n" + Texts.VOICEVOXNeedUpdateMessage);

            // The body is not read. A 404 is reported as an endpoint the engine lacks, with a
            // message that the engine needs updating.
            throw new Exception($"{Texts.VOICEVOXAPINotFoundMessage}\r\n{Texts.VOICEVOXNeedUpdateMessage}");
        }
    }

    private static T ParseJson<T>(string json) where T : JContainer
    {
        // Parses any JSON token, then casts to T, which throws InvalidCastException when the token
        // is not a T.
        return (T)JContainer.Parse(json);
    }

    [GeneratedRegex("(?<=:)[0-9]+")]
    private static partial Regex PortRegex();
}

/// <summary>
/// Marks failures to reach or use the engine: transport errors, failing statuses that
/// ThrowIfFailedAsync does not handle, and GET timeouts. InitializeSpeakerAsync and
/// EngineManifestAsync let it propagate while swallowing other errors.
/// </summary>
internal class VOICEVOXConnectionException : Exception
{
    public VOICEVOXConnectionException() : base()
    {
    }

    public VOICEVOXConnectionException(string message) : base(message)
    {
    }

    public VOICEVOXConnectionException(string message, Exception innerException) : base(message, innerException)
    {
    }
}
