using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using NMeCab;
using YukkuriMovieMaker.KanjiToYomi.Core;
using YukkuriMovieMaker.Voice;
using Xunit;

namespace YukkuriMovieMaker.Tests;

public class VoiceTests
{
    const string IpadicDir = "/var/lib/mecab/dic/ipadic-utf8";

    static readonly Type ipadicEx = typeof(KanjiToYomiCoreSettings).Assembly.GetType("YukkuriMovieMaker.KanjiToYomi.Core.MeCab.IPADic.IPADicEx", true)!;

    static string GetPron(MeCabNode node) => (string)ipadicEx.GetMethod("GetPron")!.Invoke(null, [node])!;
    static string? GetPos1(MeCabNode node) => (string?)ipadicEx.GetMethod("GetPos1")!.Invoke(null, [node]);

    /// <summary>
    /// Kanji to reading: MeCab (Debian's, through the NMeCab stand-in) splits a kanji sentence and the
    /// IPADic core's feature readers (IPADicEx over MeCabEx.GetFeatureItem) give each word's kana reading.
    /// (The IPADic core itself reads KanjiToYomiCoreSettings, whose SettingsBase needs AppDirectories,
    /// which asks Windows for the user's rights and so cannot load here.)
    /// </summary>
    [Fact]
    public void IPADicReadersGiveKanaReadingOfKanjiSentence()
    {
        using var tagger = MeCabTagger.Create(IpadicDir);
        var nodes = tagger.Parse("私は学校に行きます");

        Assert.Equal(["ワタシ", "ワ", "ガッコー", "ニ", "イキ", "マス"], nodes.Select(GetPron));
        Assert.Equal(["名詞", "助詞", "名詞", "助詞", "動詞", "助動詞"], nodes.Select(GetPos1));
        // The core walks the chain itself: the last word is followed by the EOS node.
        Assert.Equal(MeCabNodeStat.Eos, nodes[^1].Next!.Stat);
        // A word MeCab does not know has no reading field, and the reader falls back to its surface.
        var unknown = tagger.Parse("ｘｙｚｚｙ").First();
        Assert.Equal(unknown.Surface, GetPron(unknown));
    }

    static readonly Type voicevoxApi = typeof(VOICEVOXAudioQuery).Assembly.GetType("YukkuriMovieMaker.Voice.VOICEVOXAPI", true)!;

    static async Task<T> CallApi<T>(string name, params object[] args) => await (Task<T>)voicevoxApi.GetMethod(name)!.Invoke(null, args)!;
    static async Task CallApi(string name, params object[] args) => await (Task)voicevoxApi.GetMethod(name)!.Invoke(null, args)!;

    /// <summary>
    /// VOICEVOX-style synthesis: the client asks a loopback engine for an audio query, reads it into
    /// VOICEVOXAudioQuery, changes a parameter and posts it back to /synthesis, which writes the WAV file.
    /// </summary>
    [Fact]
    public async Task VOICEVOXClientGetsAudioQueryAndWritesSynthesizedWav()
    {
        var url = $"http://127.0.0.1:{FreePort()}/";
        using var listener = new HttpListener();
        listener.Prefixes.Add(url);
        listener.Start();
        var wav = MakeWav(24000, 240);
        string? postedQuery = null, audioQueryUrl = null, synthesisUrl = null;
        var serving = Task.Run(async () =>
        {
            for (var i = 0; i < 2; i++)
            {
                var ctx = await listener.GetContextAsync();
                var path = ctx.Request.Url!.AbsolutePath;
                byte[] body;
                if (path == "/audio_query")
                {
                    audioQueryUrl = ctx.Request.Url.Query;
                    body = Encoding.UTF8.GetBytes("""{"accent_phrases":[],"speedScale":1.0,"pitchScale":0.0,"intonationScale":1.0,"volumeScale":1.0,"prePhonemeLength":0.1,"postPhonemeLength":0.1,"outputSamplingRate":24000,"outputStereo":false,"kana":"コンニチワ'"}""");
                    ctx.Response.ContentType = "application/json";
                }
                else
                {
                    synthesisUrl = path + ctx.Request.Url.Query;
                    postedQuery = await new StreamReader(ctx.Request.InputStream).ReadToEndAsync();
                    body = wav;
                    ctx.Response.ContentType = "audio/wav";
                }
                await ctx.Response.OutputStream.WriteAsync(body);
                ctx.Response.Close();
            }
        });

        var json = await CallApi<string>("AudioQueryJsonAsync", url, "こんにちは", "3");
        var query = Newtonsoft.Json.JsonConvert.DeserializeObject<VOICEVOXAudioQuery>(json)!;
        Assert.Equal("コンニチワ'", query.Kana);
        query.SpeedScale = 1.5;
        var file = Path.Combine(Path.GetTempPath(), "ymm-voicevox-" + Guid.NewGuid().ToString("N") + ".wav");
        try
        {
            await CallApi("SynthesisAsync", url, "3", query, file);
            await serving;
            Assert.Contains("speaker=3", audioQueryUrl);
            Assert.Contains(WebUtility.UrlEncode("こんにちは"), audioQueryUrl!, StringComparison.OrdinalIgnoreCase);
            Assert.Equal("/synthesis?speaker=3", synthesisUrl);
            Assert.Contains("\"speedScale\":1.5", postedQuery);
            Assert.Equal(wav, File.ReadAllBytes(file));
        }
        finally
        {
            File.Delete(file);
        }
        // The local engine is started only for a loopback URL whose port nobody listens on.
        var needLaunch = voicevoxApi.GetMethod("NeedLaunchLocalServer")!;
        Assert.False((bool)needLaunch.Invoke(null, [url])!);
        Assert.True((bool)needLaunch.Invoke(null, [$"http://127.0.0.1:{FreePort()}/"])!);
        Assert.False((bool)needLaunch.Invoke(null, ["http://example.invalid:50021/"])!);
    }

    static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    static byte[] MakeWav(int rate, int samples)
    {
        using var ms = new MemoryStream();
        using var w = new BinaryWriter(ms);
        w.Write("RIFF"u8); w.Write(36 + samples * 2); w.Write("WAVE"u8);
        w.Write("fmt "u8); w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(rate); w.Write(rate * 2); w.Write((short)2); w.Write((short)16);
        w.Write("data"u8); w.Write(samples * 2);
        for (var i = 0; i < samples; i++) w.Write((short)(Math.Sin(i * 0.1) * 8000));
        w.Flush();
        return ms.ToArray();
    }

    /// <summary>
    /// The command-line engine: the start info built from a registered command's template runs the
    /// program, which writes the text to the voice file; quotes and spaces in the text survive the
    /// escaping, and templates the escaping cannot keep apart are refused.
    /// </summary>
    [Fact]
    public async Task CommandLineEngineRunsProgramThatWritesTheFile()
    {
        var factory = typeof(VOICEVOXAudioQuery).Assembly.GetType("YukkuriMovieMaker.Voice.CommandLineVoiceProcessStartInfoFactory", true)!;
        var create = factory.GetMethod("Create")!;
        var command = new CommandLineVoiceCommand
        {
            Path = "/bin/sh",
            Args = "-c \"printf %s \\\"$1\\\" > \\\"$2\\\"\" sh $text $file",
        };
        var text = "He said \"hi\" to C:\\dir\\";
        var file = Path.Combine(Path.GetTempPath(), "ymm-cmdline-" + Guid.NewGuid().ToString("N") + ".txt");
        try
        {
            var psi = (System.Diagnostics.ProcessStartInfo)create.Invoke(null, [command, text, file, ""])!;
            using (var process = System.Diagnostics.Process.Start(psi)!)
                await process.WaitForExitAsync();
            Assert.Equal(text, File.ReadAllText(file));
        }
        finally
        {
            File.Delete(file);
        }

        // Two placeholders side by side, or a quote touching an unquoted one, cannot be split back apart.
        var replace = factory.GetMethod("ReplacePlaceholders")!;
        foreach (var bad in new[] { "$text$file", "\"x\"$text", "$text\"" })
        {
            var ex = Assert.Throws<TargetInvocationException>(() => replace.Invoke(null, [bad, "a", "b", "", false]));
            Assert.IsType<InvalidOperationException>(ex.InnerException);
        }
        Assert.Equal("\"a b\" \"c\\\\\"", replace.Invoke(null, ["$text $file", "a b", "c\\", "", false]));
        // Without a program path nothing is started.
        var none = Assert.Throws<TargetInvocationException>(() => create.Invoke(null, [new CommandLineVoiceCommand { Path = " " }, "t", file, ""]));
        Assert.IsType<InvalidOperationException>(none.InnerException);
    }

    /// <summary>
    /// VOICEPEAK: a call returns only when the program has ended, so a program that closes its output
    /// before it writes the voice file has written the file by then.
    /// </summary>
    [Fact]
    public async Task VOICEPEAKSpeechWaitsForTheProgramToEnd()
    {
        var dir = Directory.CreateTempSubdirectory("ymm-voicepeak-").FullName;
        try
        {
            var exe = Path.Combine(dir, "voicepeak");
            File.WriteAllText(exe, "#!/bin/sh\nexec >&-\nsleep 1\nprintf RIFF > \"$4\"\n");
            File.SetUnixFileMode(exe, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
            var file = Path.Combine(dir, "out.wav");
            await new VOICEPEAKAPI(exe).Speach("こんにちは", file, "Japanese Female 1", "", 100, 0);
            Assert.Equal("RIFF", File.ReadAllText(file));
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }
}

public class VoiceRulesTests
{
    /// <summary>
    /// The phonics rules read an English word in hiragana: a short vowel before a final consonant
    /// gets "っ" (tip), a vowel before a silent e is long (make), an empty word reads as nothing.
    /// </summary>
    [Fact]
    public void PhonicsRulesReadEnglishWords()
    {
        Assert.Equal("てぃっぷ", KanjiToYomi.Etc.PhonicsRules.PhonicsRules.ApplyRules("tip"));
        Assert.Equal("めいく", KanjiToYomi.Etc.PhonicsRules.PhonicsRules.ApplyRules("make"));
        Assert.Equal("", KanjiToYomi.Etc.PhonicsRules.PhonicsRules.ApplyRules(""));
    }

    /// <summary>
    /// An AquesTalk reading keeps one separator of each run, so two accent phrases stay apart.
    /// </summary>
    [Fact]
    public void AquesTalkRepeatedSeparatorsBecomeOne()
    {
        Assert.Equal("ゆっくり/して+いってね", KanjiToYomi.Etc.ATFormat.RemoveRedundantSymbols("ゆっくり//して++いってね"));
    }

    /// <summary>
    /// A number tag with a counter loses its tag syntax and keeps value and counter reading.
    /// </summary>
    [Fact]
    public void AquesTalkNumberTagWithCounterBecomesPlainText()
    {
        Assert.Equal("3コ", KanjiToYomi.Etc.ATFormat.RemoveNumberTag("<NUMK VAL=3 COUNTER=コ>"));
    }

    /// <summary>
    /// The AquesTalk reading as the speakers hand it over: for the v1.7 engine small vowels after
    /// く/ぐ and ゅ after ふ become sounds it knows, then full-width symbols become ASCII.
    /// </summary>
    [Fact]
    public void AquesTalkHatsuonSanitizerTurnsV2ReadingIntoV1AndSymbolsIntoAscii()
    {
        Assert.Equal("クア+ひゅ/ぐい'_;", AquesTalkHatsuonSanitizer.Sanitize(AquesTalkHatsuonSanitizer.SanitizeV2ToV1Phoneme("クァ＋ふゅ／ぐぃ’＿；")));
        Assert.Null(AquesTalkHatsuonSanitizer.Sanitize(null!));
    }

    /// <summary>
    /// The normalisers: full-width letters and digits become half-width, half-width katakana
    /// full-width (with its voiced mark), katakana hiragana, upper-case words are spelled out,
    /// hiragana becomes romaji with a doubled consonant for "っ".
    /// </summary>
    [Fact]
    public void NormalisersConvertScripts()
    {
        Assert.Equal("ABc123", KanjiToYomi.Etc.Number.Normalize(KanjiToYomi.Etc.Alphabet.Normalize("ＡＢｃ１２３")));
        Assert.Equal("ガキ", KanjiToYomi.Etc.Katakana.Normalize("ｶﾞｷ"));
        Assert.Equal("かたかなー", KanjiToYomi.Etc.Katakana.ToHiragana("カタカナー"));
        Assert.Equal("カナ", KanjiToYomi.Etc.Hiragana.ToKatakana("かな"));
        Assert.Equal("わいえむえむでtip", KanjiToYomi.Etc.Alphabet.ToHiraganaOnlyUpperText("YMMでtip"));
        Assert.Equal("てぃっぷ", KanjiToYomi.Etc.Alphabet.ToHiraganaPhonics("Tip"));
        Assert.Equal("kyouhagakkou", KanjiToYomi.Etc.Hiragana.ToAlphabet("きょうはがっこう"));
    }
}
