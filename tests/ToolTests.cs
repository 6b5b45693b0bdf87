using System.Net;
using System.Text;
using System.Collections.Immutable;
using Newtonsoft.Json.Linq;
using YukkuriMovieMaker.KanjiToYomi;
using YukkuriMovieMaker.Player.Audio.Effects;
using YukkuriMovieMaker.Plugin.Transcription;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Transcription;
using YukkuriMovieMaker.Plugin.TextCompletion.OpenAI.API.Chat;
using YukkuriMovieMaker.ViewModels;
using Xunit;

namespace YukkuriMovieMaker.Tests;

public class ToolTests
{
    // A small chat-completions server on loopback: answers each POST with the given status and body,
    // and keeps the request it received.
    sealed class LoopbackChatServer : IDisposable
    {
        readonly HttpListener listener = new();
        public string Url { get; }
        public JObject? LastRequest { get; private set; }
        public string? LastAuthorization { get; private set; }

        public LoopbackChatServer(int status, string body)
        {
            var port = FreePort();
            Url = $"http://127.0.0.1:{port}/v1/chat/completions";
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            _ = Task.Run(async () =>
            {
                var ctx = await listener.GetContextAsync();
                using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                    LastRequest = JObject.Parse(await reader.ReadToEndAsync());
                LastAuthorization = ctx.Request.Headers["Authorization"];
                var bytes = Encoding.UTF8.GetBytes(body);
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = "application/json";
                await ctx.Response.OutputStream.WriteAsync(bytes);
                ctx.Response.Close();
            });
        }

        static int FreePort()
        {
            var l = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public void Dispose() => listener.Close();
    }

    [Fact]
    public async Task OpenAIChat_SendsRequestToSettingUrl_AndReadsReply()
    {
        using var server = new LoopbackChatServer(200, """{"choices":[{"message":{"role":"assistant","content":"こんにちは"}}]}""");
        var api = new OpenAIChatAPI(server.Url, "test-key");

        var reply = await api.ProcessAsync("system", "hello", null, OpenAIChatModels.GPT_4o_Mini, 0.5, 1.0, null, 0, 0);

        Assert.Equal("こんにちは", reply);
        Assert.Equal("Bearer test-key", server.LastAuthorization);
        Assert.Equal("gpt-4o-mini", server.LastRequest!["model"]!.Value<string>());
        Assert.Equal("hello", server.LastRequest["messages"]![1]!["content"]!.Value<string>());
        Assert.False(server.LastRequest["stream"]!.Value<bool>());
    }

    [Fact]
    public async Task OpenAIChat_ErrorReply_ThrowsServiceMessage()
    {
        using var server = new LoopbackChatServer(401, """{"error":{"message":"Incorrect API key"}}""");
        var api = new OpenAIChatAPI(server.Url, "bad");

        var ex = await Assert.ThrowsAsync<InvalidOperationException>(
            () => api.ProcessAsync("s", "t", null, OpenAIChatModels.GPT_4o_Mini, 1, 1, null, 0, 0));
        Assert.Equal("Incorrect API key", ex.Message);
    }

    // Scenario editor: a file opened into the pane's lines, saved as .tsv and read back; edits mark
    // the lines as unsaved (what the not-saved question asks about) until they are saved or a file
    // is opened; a bad file leaves the lines and reports the row.
    [Fact]
    public void ScenarioEditor_OpensSavesAndReportsBadFile()
    {
        var dir = Directory.CreateTempSubdirectory("scenario-").FullName;
        try
        {
            var csv = Path.Combine(dir, "a.csv");
            File.WriteAllText(csv, "霊夢,こんにちは\r\n魔理沙,\"そうだな, \"\"行くぜ\"\"\nまた明日\"\r\n\r\nナレーション\r\n");
            var vm = new ScenarioEditorViewModel(new());
            vm.Open(csv);
            Assert.Equal(csv, vm.FilePath);
            Assert.Equal(["霊夢", "魔理沙", ""], vm.Lines.Select(x => x.Character));
            Assert.Equal("そうだな, \"行くぜ\"\nまた明日", vm.Lines[1].Serif);

            var tsv = Path.Combine(dir, "b.tsv");
            vm.Save(tsv);
            Assert.Equal(tsv, vm.FilePath);
            Assert.Equal("霊夢\tこんにちは\r\n魔理沙\t\"そうだな, \"\"行くぜ\"\"\nまた明日\"\r\n\tナレーション\r\n", File.ReadAllText(tsv));
            Assert.False(vm.IsModified);
            vm.Lines[0].Serif = "b";
            Assert.True(vm.IsModified);

            var bad = Path.Combine(dir, "c.csv");
            File.WriteAllText(bad, "a,b\r\nx,y,z\r\n");
            vm.Open(bad);
            Assert.Equal(tsv, vm.FilePath);
            Assert.Equal(3, vm.Lines.Count);
            Assert.EndsWith("(2)", vm.ErrorMessage);
            vm.Open(tsv);
            Assert.False(vm.IsModified);
            Assert.Equal("こんにちは", vm.Lines[0].Serif);

            vm.Open(Path.Combine(dir, "missing.csv"));
            Assert.NotNull(vm.ErrorMessage);
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }

    // Scenario editor: the pane makes a new editor each time it is selected again; the new one
    // has the lines, the file and the unsaved flag of the one before.
    [Fact]
    public void Scenario_NewEditorKeepsUnsavedLines()
    {
        var file = Path.Combine(Directory.CreateTempSubdirectory("scenario-").FullName, "a.txt");
        var first = new ScenarioEditorViewModel();
        first.Save(file);
        first.Lines.Add(new ScenarioLineViewModel { Serif = "a" });
        var second = new ScenarioEditorViewModel();
        Assert.Equal("a", second.Lines.Last().Serif);
        Assert.Equal(file, second.FilePath);
        Assert.True(second.IsModified);
    }

    // User dictionary lists: a new entry goes after the selected one (or last), deleting, the
    // default lists' order, and export/import where entries the list already has and nulls are skipped.
    [Fact]
    public void UserDictionary_AddRemoveSortImportExport()
    {
        WordSet a = new("a", "A"), bcd = new("bcd", "B"), cc = new("cc", "C");
        var list = ImmutableList.Create(a, bcd);
        var (added, empty) = UserDictionaryListViewModel.Add(list, a);
        Assert.Equal([a, empty, bcd], added);
        var (appended, last) = UserDictionaryListViewModel.Add(list, null);
        Assert.Equal([a, bcd, last], appended);
        Assert.Equal([bcd], UserDictionaryListViewModel.Remove(added, [a, empty]));
        Assert.Equal(["bcd", "cc", "a"], UserDictionaryListViewModel.Sort([a, cc, bcd]).Select(x => x.From));

        var file = Path.GetTempFileName();
        UserDictionaryListViewModel.Export([a, cc], file);
        var imported = UserDictionaryListViewModel.Import(list, file);
        Assert.Equal(["a", "bcd", "cc"], imported.Select(x => x.From));
        Assert.Equal("C", imported[2].To);
        File.WriteAllText(file, "[null]");
        Assert.Equal(list, UserDictionaryListViewModel.Import(list, file));
    }

    // Transcription's cut: the gaps between merged speech segments (a nested and a zero-length
    // segment open none) are the silent ranges, and times after a cut move left by it.
    [Fact]
    public void Transcription_SilentRangesAndShiftedTimes()
    {
        var videoInfo = new VideoInfo { FPS = 10 };
        static TranscriptionSegment Segment(double from, double to) => new() { Start = TimeSpan.FromSeconds(from), End = TimeSpan.FromSeconds(to), Text = "" };
        var ranges = SilentRangeCutter.GetSilentRanges([Segment(4, 5), Segment(0, 2), Segment(0.5, 1), Segment(3, 3), Segment(6, 7)], videoInfo);
        Assert.Equal([(20, 40), (50, 60)], ranges);
        var times = SilentRangeCutter.GetShiftedTimes([TimeSpan.FromSeconds(1.25), TimeSpan.FromSeconds(4.5), TimeSpan.FromSeconds(6.5)], ranges, videoInfo);
        Assert.Equal([TimeSpan.FromSeconds(1.25), TimeSpan.FromSeconds(2.5), TimeSpan.FromSeconds(3.5)], times);
    }

    // A full-scale 1 kHz sine in both channels.
    sealed class Sine(int hz) : IAudioStream
    {
        public int Hz => hz;
        public long Position { get; private set; }
        public long Duration => long.MaxValue;
        public void Seek(TimeSpan time) => Position = (long)(time.TotalSeconds * hz);
        public void Seek(long position) => Position = position;
        public int Read(float[] destBuffer, int offset, int count)
        {
            for (var i = 0; i < count; i += 2, Position++)
                destBuffer[offset + i] = destBuffer[offset + i + 1] = MathF.Sin(2 * MathF.PI * 1000 * Position / hz);
            return count;
        }
        public void Dispose() { }
    }

    // Volume analyzer: Mode 0 gives each frame's peak, Mode 1 its momentary loudness on the
    // -60..0 LUFS scale (the floor until the first 400 ms block).
    [Fact]
    public void VolumeAnalyzer_ModeChoosesPeakOrLoudness()
    {
        var videoInfo = new VideoInfo { FPS = 10, Hz = 48000 };
        var peaks = VolumeAnalyzerViewModel.Analyze(new Sine(48000), videoInfo, 10, 0, default);
        Assert.All(peaks, x => Assert.InRange(x, 0.99f, 1f));
        var loudness = VolumeAnalyzerViewModel.Analyze(new Sine(48000), videoInfo, 10, 1, default);
        Assert.Equal(0f, loudness[0]);
        Assert.InRange(loudness[9], 0.9f, 1.05f);
    }
}
