/*
 * Generates speech for one named voice through a remote text-to-speech web API and writes the
 * returned WAV data to a file. A voice parameter holds the chosen style ID, and that style decides
 * whether the free license or the user's own license supplies the keys. CreateVoiceAsync checks
 * the license, builds a JSON body, signs the timestamp plus body with HMAC-SHA256, posts it, and
 * turns error statuses into localized messages. A static semaphore lets only one request run at a
 * time across all instances. Parameters are created or repaired from the speaker list in
 * CoeFontSettings.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Json;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Voice
{
    partial class CoeFontVoiceSpeaker : IVoiceSpeaker
    {
        public string ID { get; }
        /// <summary>
        /// The name serves as both ID and SpeakerName and is matched against the Name of entries in
        /// CoeFontSettings.Default.Speakers; each instance holds its own pair of license objects.
        /// </summary>
        public CoeFontVoiceSpeaker(string name)
        {
            freeLicense = new CoeFontFreeVoiceLicense();
            coefontLicense = new CoeFontVoiceLicense();
            ID = name;
        }

        public string EngineName => "CoeFont";
        public string SpeakerName => ID;
        public string API => "CoeFont";
        public bool IsVoiceDataCachingRequired => true;

        public SupportedTextFormat Format => SupportedTextFormat.Text;
        /// <summary>
        /// Picks the free license when any configured style under this speaker's name has an ID in
        /// freeSpeakers, otherwise the paid one; CreateVoiceAsync instead decides from the single
        /// style in the parameter.
        /// </summary>
        public IVoiceLicense? License => CoeFontSettings.Default.Speakers.Where(x => x.Name == ID).Any(x => freeSpeakers.Contains(x.ID)) ? freeLicense : coefontLicense;
        public IVoiceResource? Resource => null;

        public Task<string?> ConvertKanjiToYomiAsync(string text, IVoiceParameter voiceParameter)
        {
            // Readings are not offered, and since Format is plain text the caller sends text as
            // typed.
            throw new NotSupportedException();
        }

        public IVoiceParameter? CreateVoiceParameter()
        {
            // Style defaults to the first configured entry with this speaker's name, and is null
            // when no entry has that name.
            return new CoeFontVoiceParameter
            {
                Style = CoeFontSettings.Default.Speakers.FirstOrDefault(x => x.Name == ID)?.ID
            };
        }

        public bool IsMatch(string api, string id) => API == api && ID == id;

        public IVoiceParameter MigrateParameter(IVoiceParameter currentParameter)
        {
            // A parameter of another type is replaced by a fresh default rather than converted.
            if (currentParameter is not CoeFontVoiceParameter coeFontParameter)
            {
                return CreateVoiceParameter()!;
            }
            // A style that belongs to this speaker is kept; otherwise the same object is changed
            // in place to the first matching style, or null if none exists.
            if (!CoeFontSettings.Default.Speakers.Where(x => x.Name == ID).Any(x => x.ID == coeFontParameter.Style))
            {
                coeFontParameter.Style = CoeFontSettings.Default.Speakers.FirstOrDefault(x => x.Name == ID)?.ID;
            }
            return coeFontParameter;
        }

        /// <summary>
        /// Static with a count of 1, so calls from every speaker instance wait for each other and
        /// only one request is in flight.
        /// </summary>
        private static readonly SemaphoreSlim CreateVoiceSemaphore = new(1);
        public async Task<IVoicePronounce?> CreateVoiceAsync(string text, IVoicePronounce? pronounce, IVoiceParameter? parameter, string filePath)
        {
            if (parameter is not CoeFontVoiceParameter coeFontParameter)
            {
                // Nothing is written to filePath in this case.
                return null;
            }
            await CreateVoiceSemaphore.WaitAsync();
            try
            {
                // A null or unknown style is not in freeSpeakers, so it falls to the paid license.
                ICoeFontVoiceLicense license = freeSpeakers.Contains(coeFontParameter.Style) ? freeLicense : coefontLicense;

                if (!await license.ValidateLicenseAsync())
                {
                    throw new Exception(Resources.Localization.Texts.CoeFontAccessRejectedMessage);
                }

                // Speed and intonation are kept as percentages and sent as ratios: Speed 150
                // becomes 1.5 and Intonation 100 becomes 1.0. Volume is fixed at 1 and output is
                // WAV.
                var jObject = new JObject()
                {
                    ["coefont"] = coeFontParameter.Style,
                    ["text"] = text,
                    ["speed"] = coeFontParameter.Speed / 100d,
                    ["pitch"] = coeFontParameter.Pitch,
                    ["kuten"] = coeFontParameter.Kuten,
                    ["toten"] = coeFontParameter.Toten,
                    ["volume"] = 1d,
                    ["intonation"] = coeFontParameter.Intonation / 100d,
                    ["format"] = "wav"
                };

                // This exact string is both the request body and part of the signed data, so the
                // body must be sent as-is and never reserialized.
                string jsonText = Json.Json.GetJsonText(jObject, new JsonSerializerSettings());

                var accessKey = license.GetAccessKey();
                var secretKey = license.GetSecretKey();
                if (string.IsNullOrEmpty(accessKey))
                {
                    throw new Exception(Resources.Localization.Texts.CoeFontEmptyAccessKeyMessage);
                }
                if (string.IsNullOrEmpty(secretKey))
                {
                    throw new Exception(Resources.Localization.Texts.CoeFontEmptyClientSecretMessage);
                }

                // Unix seconds as a decimal string; the same string goes into the date header and
                // into the signature, so the two always agree.
                string time = new DateTimeOffset(DateTime.UtcNow).ToUnixTimeSeconds().ToString();
                // The MAC is keyed with the secret and covers the time string followed directly by
                // the body; its 32 bytes become 64 lowercase hex characters in the content header.
                var hash = HMACSHA256.HashData(Encoding.UTF8.GetBytes(secretKey), Encoding.UTF8.GetBytes(time + jsonText));
                var blob = string.Join("", hash.Select(x => x.ToString("x2")));

                const string url = "https://api.coefont.cloud/v2/text2speech";

                HttpRequestMessage request = new(HttpMethod.Post, url)
                {
                    Content = new StringContent(jsonText, Encoding.UTF8, "application/json"),
                };
                request.Headers.Add("Authorization", accessKey);
                request.Headers.Add("X-Coefont-Date", time);
                request.Headers.Add("X-Coefont-Content", blob);
                // The agent string carries the app version and a per-install UUID kept in
                // SecretSettings.
                request.Headers.Add("User-Agent", $"YukkuriMovieMaker v{AppVersion.Current} / {SecretSettings.Default.CoeFontUUID}");

                var result = await HttpClientFactory.Client.SendAsync(request);

                if (result.StatusCode != HttpStatusCode.OK)
                {
                    // Reads the body's "message" property (null if absent); the branches below
                    // compare it to exact strings to choose a more specific message for the same
                    // status.
                    string errorMessage = ParseErrorMessage(await result.Content.ReadAsStringAsync());
                    if (result.StatusCode == HttpStatusCode.BadRequest && errorMessage == "Invalid text.")
                    {
                        throw new Exception(Resources.Localization.Texts.CoeFontNGWordMessage);
                    }
                    else if (result.StatusCode == HttpStatusCode.BadRequest)
                    {
                        throw new Exception(Resources.Localization.Texts.CoeFontBadRequestOrNGWordMessage + "\r\n" + errorMessage);
                    }
                    else if (result.StatusCode == HttpStatusCode.Unauthorized && errorMessage == "Unauthorized: Invalid access key")
                    {
                        throw new Exception(Resources.Localization.Texts.CoeFontInvalidAccessKeyMessage);
                    }
                    else if (result.StatusCode == HttpStatusCode.Unauthorized && errorMessage == "Unauthorized: Invalid signature")
                    {
                        throw new Exception(Resources.Localization.Texts.CoeFontInvalidSecretKeyMessage);
                    }
                    else if (result.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        throw new Exception(Resources.Localization.Texts.CoeFontPointMissingMessage + "\r\n" + errorMessage);
                    }
                    else if (result.StatusCode == HttpStatusCode.Forbidden)
                    {
                        throw new Exception(Resources.Localization.Texts.CoeFontForbiddenMessage + "\r\n" + errorMessage);
                    }
                    else if (result.StatusCode == HttpStatusCode.NotFound)
                    {
                        throw new Exception(Resources.Localization.Texts.CoeFontNotFoundMessage);
                    }
                    else if (result.StatusCode == HttpStatusCode.InternalServerError)
                    {
                        throw new Exception(Resources.Localization.Texts.CoeFontServerErrorMessage + "\r\n" + errorMessage);
                    }
                    else if (result.StatusCode == HttpStatusCode.GatewayTimeout && errorMessage == "Endpoint request timed out")
                    {
                        throw new Exception(Resources.Localization.Texts.CoeFontTimeoutMessage);
                    }
                    // Any other status ends here, with the server's text and the sent JSON
                    // appended.
                    throw new Exception(errorMessage + "\r\n---\r\n" + jsonText);
                }

                result.EnsureSuccessStatusCode();
                // Only 200 reaches this point. FileMode.Create overwrites any existing file at
                // filePath, and the response stream is copied straight to disk.
                using (var srcStream = await result.Content.ReadAsStreamAsync())
                using (var dstStream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                    await srcStream.CopyToAsync(dstStream);

                // No pronunciation data comes back; the caller gets the audio only through the
                // file.
                return null;
            }
            finally
            {
                // Released in finally so a thrown error does not block every later request.
                CreateVoiceSemaphore.Release();
            }
        }

        const string AllialNormlId = "46a81787-af54-4a91-8c5b-3b597066294e";
        const string AllialNormal2Id = "cbe4e152-40a5-4c0d-91cd-2fc27d60e6bd";
        const string AllialHappyId = "432f4a8f-f95e-4536-ae36-70417af539c3";
        const string AllialAngryId = "76c0536c-4ace-428b-a148-0a2ded355e34";
        const string AllialSadId = "9c32c6b9-f169-435e-8f62-3b1fa89f1ce0";
        const string AllialJoyId = "15eae1c8-d421-43ee-816f-7ba00b0499ef";
        const string MillialNormlId = "c28adf78-d67d-4588-a9a5-970a76ca6b07";
        const string MillialNormal2Id = "6603f050-495d-4045-8b5b-21a94dccff32";
        readonly CoeFontFreeVoiceLicense freeLicense;
        readonly CoeFontVoiceLicense coefontLicense;

        /// <summary>
        /// Style IDs served under the free license; membership here decides the license both in
        /// License and in CreateVoiceAsync.
        /// </summary>
        static readonly List<string> freeSpeakers =[AllialNormlId, AllialNormal2Id, AllialHappyId, AllialAngryId, AllialSadId, AllialJoyId, MillialNormlId, MillialNormal2Id];

        /// <summary>
        /// Expects a JSON object body; the cast gives null when there is no "message" property.
        /// </summary>
        private static string ParseErrorMessage(string json) => (string)JObject.Parse(json)["message"];
    }
}
