/*
 * Validates use of the free voices against a remote endpoint and keeps the returned values until a
 * lifetime set by the server runs out. The agreement flag and its timestamp live in
 * CoeFontSettings. The fetched values and their expiry live only in this instance, so until
 * ValidateLicenseAsync succeeds, accessKey and secretKey are null and the getters pass null to
 * Decode.
 */
using System.Net.Http;
using System.Security.Cryptography;
using System.Threading.Tasks;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Voice;
internal class CoeFontFreeVoiceLicense : ICoeFontVoiceLicense
{
    /// <summary>
    /// Set together by a successful validation and reused while cacheTTL is still ahead. On the
    /// first call both are null, so the request always goes out.
    /// </summary>
    private string? accessKey;
    private string? secretKey;
    private DateTime cacheTTL;


    public Plugin.Voice.VoiceLicenseDisplayLocation SummaryLocation => Plugin.Voice.VoiceLicenseDisplayLocation.Details;

    public string Summary => "アリアル・ミリアルの声を利用して音声を生成することで、<link>同意事項</link>に同意したものとみなされます（上記同意事項は、株式会社CoeFontとの間においても適用されます。）。\r\n" +
        "なお、動画を公開する際は、「 Voiced by https://CoeFont.cloud 」というライセンス表記が必要です。\r\n" +
        "差別目的、誹謗中傷目的、公序良俗に反する目的等のための利用は禁じられています。";

    /// <summary>
    /// Setting the value it already holds does nothing. Switching to true stamps TermsAgreeDate
    /// with local time, and switching to false leaves the earlier date in place.
    /// </summary>
    public bool IsTermsAgreed
    {
        get => CoeFontSettings.Default.IsTermsAgreed;
        set
        {
            if (CoeFontSettings.Default.IsTermsAgreed == value)
            {
                return;
            }
            CoeFontSettings.Default.IsTermsAgreed = value;

            if (CoeFontSettings.Default.IsTermsAgreed)
            {
                CoeFontSettings.Default.TermsAgreeDate = DateTime.Now;
            }
        }

    }

    public string Terms => "1．ゆっくりMovieMaker（以下「本ソフト」といいます。）のユーザーが、アリアル・ミリアルの声を利用して生成した音声（以下「本音声」といいます。）を使用した動画を公開する際は「 Voiced by https://CoeFont.cloud 」というライセンス表記をしなければなりません。\r\n" +
        "2．アリアル・ミリアルの声に関する権利及び本音声に関して発生する知的財産権（著作権法第27条及び第28条の権利を含む。）及びレコード製作者の権利（著作権法第96条乃至第97条の3）は、全てAPI提供元である株式会社CoeFontに帰属するものとします。\r\n" +
        "3．本ソフトのユーザーが本音声を使用して作成した動画は、第1項に定めるライセンス表記を遵守し、以下の禁止行為に該当しない限り、自由に使用し、公開することができます。\r\n" +
        "（ア）本音声を使用した動画を犯罪目的、卑猥な目的、差別目的、誹謗中傷目的、公序良俗に反する目的、その他社会通念上不適切な目的で利用する行為\r\n" +
        "（イ）株式会社CoeFont、その他の第三者の知的財産権、肖像権、プライバシーの権利、名誉、その他の権利又は利益を侵害する行為（かかる侵害を直接又は間接に惹起する行為を含む。）\r\n" +
        "（ウ）動画作成目的を超えてアリアル・ミリアルの声を利用し、又は本音声を使用した動画を利用する行為\r\n" +
        "（エ）有害なコンピュータプログラム等を送信し、又は他者が受信可能な状態におく行為\r\n" +
        "（オ）通常に本ソフトを利用する行為を超えてサーバーに負荷をかける行為もしくはそれを助長するような行為\r\n" +
        "（カ）本ソフトによって提供される機能を複製、修正、転載、改変、変更、リバースエンジニアリング、逆アセンブル、逆コンパイル、翻訳あるいは解析する行為、又は本音声をリバースエンジニアリング、解析する行為あるいはこれを機械学習に供する行為\r\n" +
        "（キ）自動化ツールによってアリアル・ミリアルの声を利用する行為\r\n" +
        "（ク）本ソフトの提供及び株式会社CoeFontの事業運営を妨害するおそれのあると合理的に認められる行為\r\n" +
        "（ケ）その他不適切と合理的に判断される行為\r\n" +
        "4．本ソフトのユーザーが第3項に定める禁止行為を行っているのを発見した際には、本ソフトの使用停止、使用制限、保存データの削除等の適切な措置を講じることとします。\r\n" +
        "5．本ソフトのユーザーが第1項に定めるライセンス表記をすることなく本音声を使用した動画を公開している場合、又は本ソフトのユーザーが第3項に定める禁止行為を行っている場合には、株式会社CoeFontから差止め請求や損害賠償請求等の法的手段が執られる場合がございます。";

    public string? TermsURL => default;

    /// <summary>
    /// A cache hit needs both values non-empty and the expiry not yet reached. Otherwise it throws
    /// on an empty UUID, on a non-success HTTP code, or when "status" is not "success", using the
    /// server's "message" as the exception text. It never returns false.
    /// </summary>
    public async ValueTask<bool> ValidateLicenseAsync()
    {
        if (!string.IsNullOrEmpty(accessKey) && !string.IsNullOrEmpty(secretKey) && DateTime.Now < cacheTTL)
        {
            return true;
        }

        if (SecretSettings.Default.CoeFontUUID == Guid.Empty)
        {
            throw new Exception(Texts.CoeFontInvalidUuidMessage);
        }

        var url = $"https://license-server.example/php/coefont_validate_uuid.php";

        var request = new HttpRequestMessage(HttpMethod.Post, url)
        {
            Content = new FormUrlEncodedContent(new Dictionary<string, string>
            {
                ["uuid"] = SecretSettings.Default.CoeFontUUID.ToString(),
                ["version"] = AppVersion.Current.ToString(),
                ["api_version"] = "2",
            }),
        };
        // The User-Agent carries both the app version and the UUID.
        request.Headers.Add("User-Agent", $" YukkuriMovieMaker v{AppVersion.Current} / {SecretSettings.Default.CoeFontUUID}");

        var response = await HttpClientFactory.Client.SendAsync(request);

        response.EnsureSuccessStatusCode();

        var responseContent = Newtonsoft.Json.Linq.JObject.Parse(await response.Content.ReadAsStringAsync());

        if ((string?)responseContent["status"] != "success")
        {
            throw new Exception((string?)responseContent["message"]);
        }

        // Reads ttl as whole seconds from now, so "600" keeps the cache for ten minutes. A missing
        // or non-numeric ttl makes int.Parse throw before the stored values are replaced.
        cacheTTL = DateTime.Now + TimeSpan.FromSeconds(int.Parse((string?)responseContent["ttl"]!));

        accessKey = (string?)responseContent["a"];
        secretKey = (string?)responseContent["b"];

        return true;

    }

    public string? GetAccessKey()
    {
        return Decode(accessKey);
    }

    public string? GetSecretKey()
    {
        return Decode(secretKey);
    }
    /// <summary>
    /// Both getters share this conversion, so the stored values stay in their fetched form and are
    /// converted on every call.
    /// </summary>
    private static string? Decode(string? value)
    {
        return Crypto.Decrypt(new byte[16], value);
    }
}
