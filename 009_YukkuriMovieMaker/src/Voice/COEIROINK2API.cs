/*
 * Talks to a locally running speech engine over HTTP at the fixed address in URL, always through
 * the shared HttpClientFactory.Client. Status polling, speaker listing, prosody estimation and WAV
 * synthesis are independent static calls that share no state beyond URL. COEIROINK2Engine polls
 * the status calls to decide when the engine is ready.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Voice;
internal class COEIROINK2API
{
    static readonly string URL = $"http://127.0.0.1:50032/";
    /// <summary>
    /// Reads the root endpoint and returns its "status" field as text. It throws if the engine is
    /// unreachable, the body is not JSON, or the field is absent.
    /// </summary>
    public static async Task<string> GetStatusAsync()
    {
        using var response = await HttpClientFactory.Client.GetAsync(URL);
        var obj = JObject.Parse(await response.Content.ReadAsStringAsync());
        return obj["status"]!.ToString();
    }

    /// <summary>
    /// Any failure becomes "not running", which never equals "start", so the polling loops that
    /// call this simply keep waiting.
    /// </summary>
    public static async Task<string> GetStatusSafeAsync()
    {
        try
        {
            return await GetStatusAsync();
        }
        catch
        {
            return "not running";
        }
    }
    /// <summary>
    /// The status code is not checked, so an error body that is not a JSON array of speakers makes
    /// deserialization throw.
    /// </summary>
    public static async Task<COEIROINK2Speaker[]> GetSpeakersAsync()
    {
        var client = HttpClientFactory.Client;

        using var response = await client.GetAsync(URL + "v1/speakers");

        var bytes = await response.Content.ReadAsStringAsync();

        return JsonConvert.DeserializeObject<COEIROINK2Speaker[]>(bytes)!;

    }
    /// <summary>
    /// Posts the text as {"text": ...} JSON and maps the reply to COEIROINK2Prosody. The result is
    /// null when the body is the JSON literal null.
    /// </summary>
    public static async Task<COEIROINK2Prosody?> EstimateProsodyAsync(string text)
    {
        var client = HttpClientFactory.Client;

        var param = new JObject
        {
            ["text"] = text,
        };

        using var content = new StringContent(param.ToString(), Encoding.UTF8, "application/json");
        using var request = new HttpRequestMessage(HttpMethod.Post, URL + "v1/estimate_prosody") { Content = content };
        request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

        using var response = await client.SendAsync(request);

        var bytes = await response.Content.ReadAsStringAsync();

        return JsonConvert.DeserializeObject<COEIROINK2Prosody>(bytes);
    }
    public static async Task SynthesisAsync(COEIROINK2SynthesisParam makingParam, string filePath)
    {
        var client = HttpClientFactory.Client;

        // Null properties of the parameter object are left out of the JSON instead of being sent
        // as null.
        var paramsString = JsonConvert.SerializeObject(makingParam, new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore,
        });

        using var content = new StringContent(paramsString, Encoding.UTF8, "application/json");
        using var request = new HttpRequestMessage(HttpMethod.Post, URL + "v1/synthesis") { Content = content };
        request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("audio/wav"));

        using var response = await client.SendAsync(request);
        response.EnsureSuccessStatusCode();

        // The file is created only when the request succeeded, and then holds the body that came
        // back.
        using var dstStream = File.Create(filePath);

        // The body is streamed straight into the file, and File.Create has already emptied any
        // existing file at filePath.
        await response.Content.CopyToAsync(dstStream);
    }

}
