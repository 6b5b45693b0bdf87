/*
 * Tests the updater's file hash cache, its version-list lookup against a local HTTP listener, and
 * the elevated child's argument quoting and file copy. The last two are reached by reflection in
 * the updater assembly. The HTTP test's server task answers exactly three requests, one for each
 * request the test makes, so the test's calls and the server loop must stay in step.
 */
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using Xunit;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Update;
using YukkuriMovieMaker.Update.Data;

namespace YukkuriMovieMaker.Tests
{
    // The installer (013) is not run here: PluginInstallerViewModel finds its plug-in folder
    // through DirectoryAccess.CanWrite, which reads Windows ACLs (WindowsIdentity) and throws on Linux.
    public class InstallerUpdateTests
    {
        [Fact]
        public void FileHashCache_HitsOnlyForSameSizeAndTime_AndSurvivesSaveUnderSameAlgorithm()
        {
            var dir = Directory.CreateTempSubdirectory("ymm-hash-").FullName;
            try
            {
                // The cache file goes into a sub folder that does not exist yet, so Save must
                // create it.
                var path = Path.Combine(dir, "sub", "cache.json");
                var time = new DateTime(2024, 1, 2, 3, 4, 5, DateTimeKind.Utc);
                // A cache is keyed to the algorithm name, and a new one starts empty.
                var cache = FileHashCache.LoadOrCreate(path, "SHA256");
                Assert.False(cache.TryGetHash(@"C:\App\a.dll", 10, time, out _));

                cache.Set(@"C:\App\a.dll", 10, time, "abc");
                Assert.True(cache.TryGetHash(@"C:\App\a.dll", 10, time, out var hash));
                Assert.Equal("abc", hash);
                // A hit needs the stored size and write time to both match, so a different size or
                // a write time one second later misses.
                Assert.False(cache.TryGetHash(@"C:\App\a.dll", 11, time, out _));
                Assert.False(cache.TryGetHash(@"C:\App\a.dll", 10, time.AddSeconds(1), out _));

                cache.Set(@"C:\App\b.dll", 1, time, "def");
                // Paths compare ignoring case, so a.dll keeps its entry under a differently cased
                // path while b.dll is dropped.
                cache.RemoveEntriesExcept([@"c:\app\A.DLL"]);
                cache.Save(path);
                // Save leaves just the one cache file in the folder.
                Assert.Single(Directory.GetFiles(Path.GetDirectoryName(path)!));

                var loaded = FileHashCache.LoadOrCreate(path, "SHA256");
                Assert.True(loaded.TryGetHash(@"c:\app\A.dll", 10, time, out hash));
                Assert.Equal("abc", hash);
                Assert.False(loaded.TryGetHash(@"C:\App\b.dll", 1, time, out _));
                // Loading under another algorithm name gives no hit for the saved hash.
                Assert.False(FileHashCache.LoadOrCreate(path, "MD5").TryGetHash(@"C:\App\a.dll", 10, time, out _));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public async Task Updater_ReadsVersionListAndFindsOnlyVersionsTheServerHas()
        {
            // A free loopback port lets the listener register its prefix before the requests
            // start.
            var port = GetFreePort();
            var url = $"http://127.0.0.1:{port}/versionlist/";
            using var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            var serving = Task.Run(async () =>
            {
                // One request for the list plus one for each HasUpdateToAsync call, three in all.
                for (int i = 0; i < 3; i++)
                {
                    var context = await listener.GetContextAsync();
                    var version = context.Request.QueryString["version"];
                    // Without a version query the list is served, including a line that is not a
                    // version. Version 4.2.0 gets one line of text, and any other version gets
                    // 404.
                    var body = version switch
                    {
                        null => "4.2.0\r\n4.1.0\r\nnot a version\r\n",
                        "4.2.0" => "0123abcd\tYukkuriMovieMaker.dll\n",
                        _ => null,
                    };
                    context.Response.StatusCode = body is null ? 404 : 200;
                    var bytes = Encoding.UTF8.GetBytes(body ?? "");
                    await context.Response.OutputStream.WriteAsync(bytes);
                    context.Response.Close();
                }
            });

            var versions = (await Updater.GetVersionListAsync(url)).ToList();
            // The unparsable line is dropped and the served order is kept.
            Assert.Equal([new Version(4, 2, 0), new Version(4, 1, 0)], versions);
            var updater = new Updater(url);
            // A 200 answer for the version counts as an update; the 404 for 9.9.9 does not.
            Assert.True(await updater.HasUpdateToAsync(new Version(4, 2, 0)));
            Assert.False(await updater.HasUpdateToAsync(new Version(9, 9, 9)));
            // Awaiting the server task brings any exception it threw into the test.
            await serving;
        }

        /// <summary>
        /// The updater hands the folders and the editor's arguments to its elevated child each as
        /// one quoted argument (backslashes doubled before a quote and at the end), and the child
        /// copies the download over the app folder and deletes the download.
        /// </summary>
        [Fact]
        public void Updater_QuotesTheChildsArgumentsAndTheChildCopiesTheDownload()
        {
            var updater = Assembly.Load("YukkuriMovieMaker.Updater");
            var quote = updater.GetType("YukkuriMovieMaker.Updater.ElevatedCopyRunner", true)!.GetMethod("QuoteArgument", BindingFlags.NonPublic | BindingFlags.Static)!;
            string Quote(string value) => (string)quote.Invoke(null, [value])!;
            // The trailing backslash is doubled so it cannot escape the closing quote.
            Assert.Equal(@"""C:\dir\\""", Quote(@"C:\dir\"));
            // The backslash before the inner quote is doubled and the quote itself escaped, giving
            // a\\\"b c inside the outer quotes.
            Assert.Equal(@"""a\\\""b c""", Quote(@"a\""b c"));
            // An empty value still becomes one argument, a pair of quotes.
            Assert.Equal(@"""""", Quote(""));

            var dir = Directory.CreateTempSubdirectory("ymm-updater-").FullName;
            try
            {
                var from = Path.Combine(dir, "download");
                var to = Path.Combine(dir, "app");
                Directory.CreateDirectory(Path.Combine(from, "sub"));
                Directory.CreateDirectory(Path.Combine(to, "sub"));
                File.WriteAllText(Path.Combine(from, "sub", "a.dll"), "new");
                File.WriteAllText(Path.Combine(to, "sub", "a.dll"), "old");
                // CopyFiles is static and takes the destination folder first, then the download
                // folder.
                updater.GetType("YukkuriMovieMaker.Updater.MainViewModel", true)!.GetMethod("CopyFiles")!.Invoke(null, [to, from]);
                Assert.Equal("new", File.ReadAllText(Path.Combine(to, "sub", "a.dll")));
                // The download folder is removed once its files are copied over.
                Assert.False(Directory.Exists(from));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// Port 0 makes the system pick a free port. The listener is stopped at once so the
        /// HttpListener can bind that port.
        /// </summary>
        private static int GetFreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
