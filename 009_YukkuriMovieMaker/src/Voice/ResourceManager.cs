/*
 * Asks the resource server about a named zip resource and returns its URL, display size and
 * SHA-256 hash. A ResourceInfo can then check a local file against that hash, or download the zip
 * and extract it into a folder.
 */
using Newtonsoft.Json.Linq;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Security.Cryptography;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Voice
{
    /// <summary>
    /// 配布サーバーのresources.phpから、名前で指定したリソース(zip)の情報を得る。
    /// </summary>
    static class ResourceManager
    {
        public static async Task<ResourceInfo> GetResourceInfoAsync(string name)
        {
            // The name is escaped for the query string, and the app version is sent with it.
            using var response = await HttpClientFactory.Client.GetAsync($"https://resources.example/php/resources.php?name={Uri.EscapeDataString(name)}&version={AppVersion.Current}", HttpCompletionOption.ResponseHeadersRead);
            response.EnsureSuccessStatusCode();
            var json = JObject.Parse(await response.Content.ReadAsStringAsync());
            // The server can answer HTTP 200 and still report failure in its JSON. That case
            // throws with the server's message, which may be null.
            if ((string?)json["status"] != "success")
                throw new Exception((string?)json["message"]);
            var resource = json["resource"]!;
            return new ResourceInfo((string)resource["url"]!, (string?)resource["size"], (string?)resource["hash"]);
        }
    }

    /// <summary>
    /// リソース1つ分のURL・表示用サイズ・SHA-256(16進)
    /// </summary>
    class ResourceInfo(string url, string? size, string? hash)
    {
        public string Url { get; } = url;
        public string? Size { get; } = size;
        public string? Hash { get; } = hash;

        /// <summary>
        /// ファイルのSHA-256がサーバーの値と同じならtrue。ファイルがなければfalse。
        /// </summary>
        public bool CompareHash(string? filePath)
        {
            // When the server sent no hash, even an existing file counts as not matching.
            if (filePath is null || !File.Exists(filePath) || string.IsNullOrEmpty(Hash))
                return false;
            using var stream = File.OpenRead(filePath);
            // Convert.ToHexString gives uppercase hex, so the compare ignores case to accept a
            // lowercase hash from the server.
            return string.Equals(Convert.ToHexString(SHA256.HashData(stream)), Hash, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// zipをダウンロードしてdirに展開する(同名ファイルは上書き)。
        /// </summary>
        public async Task DownloadAsync(string dir, ProgressMessage progress)
        {
            progress.Report(0, Texts.DownloadingMessage);
            // The temporary zip is disposed when the method exits, whether or not extraction
            // succeeds.
            using var tmp = new TemporaryFile(".zip");
            // The response and the file stream are closed at the end of this block. The zip has to
            // be fully written and closed before ZipFile opens it.
            using (var response = await HttpClientFactory.Client.GetAsync(Url, HttpCompletionOption.ResponseHeadersRead))
            {
                response.EnsureSuccessStatusCode();
                using var file = new FileStream(tmp.FullName, FileMode.Create, FileAccess.Write);
                await response.Content.CopyToAsync(file);
            }
            Directory.CreateDirectory(dir);
            // The true argument overwrites existing files of the same name instead of throwing.
            ZipFile.ExtractToDirectory(tmp.FullName, dir, true);
            // Completion is reported only after extraction succeeds; on an exception no final
            // report is made.
            progress.Report(1, string.Empty);
        }
    }
}
