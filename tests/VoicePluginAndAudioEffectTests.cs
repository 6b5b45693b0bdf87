using System.IO.Pipes;
using System.Reflection;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using System.Text;
using Xunit;
using YukkuriMovieMaker.Player.Audio;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Voice;

namespace YukkuriMovieMaker.Tests;

/// <summary>
/// The SAPI5 client against a loopback pipe that answers as the Win32 helper does,
/// the voice plug-ins PluginLoader finds in YukkuriMovieMaker.dll, and an [AudioEffect] model's
/// processor on a float buffer.
/// </summary>
public class VoicePluginAndAudioEffectTests
{
    static (NamedPipeServerStream Server, NamedPipeClientStream Client) Connect()
    {
        var name = "ymm-sapi-" + Guid.NewGuid().ToString("N");
        var server = new NamedPipeServerStream(name, PipeDirection.InOut, 1);
        var client = new NamedPipeClientStream(".", name, PipeDirection.InOut);
        var accepting = server.WaitForConnectionAsync();
        client.Connect(5000);
        accepting.Wait(5000);
        return (server, client);
    }

    /// <summary>
    /// SAPI5: the voices of one route are listed with "sapivoices" (name, voice, format, speed),
    /// each becomes a speaker of API "SAPI5" whose text format follows the helper's number, and the
    /// "sapi" command sends platform, voice, text, rate and path; the helper's error reaches the caller.
    /// </summary>
    [Fact]
    public async Task SAPIClientListsVoicesAndSpeaksThroughTheHelperProtocol()
    {
        var (server, client) = Connect();
        using (server)
        using (client)
        {
            string? platform = null;
            var serving = Task.Run(() =>
            {
                using var br = new BinaryReader(server, Encoding.Unicode, true);
                Assert.Equal("sapivoices", br.ReadString());
                platform = br.ReadString();
                using var bw = new BinaryWriter(server, Encoding.Unicode, true);
                bw.Write(3);
                foreach (var (name, format, speed) in new[] { ("Haruka", 0, "10"), ("Zira", 1, "10"), ("Sato", 3, "20") })
                {
                    bw.Write(name); bw.Write(name); bw.Write(format); bw.Write(speed);
                }
                bw.Write("success");
            });
            var voices = SAPIVoiceSpeaker.ReadVoices(client, SAPI5Type.Win32Net);
            await serving;
            Assert.Equal("Net", platform);
            Assert.Equal(["Haruka", "Zira", "Sato"], voices.Select(v => v.ID));
            Assert.Equal([SupportedTextFormat.Japanese, SupportedTextFormat.English, SupportedTextFormat.Yukkuri], voices.Select(v => v.Format));
            // The old project loader looks voices up as ("SAPI5", name).
            Assert.True(voices[0].IsMatch("SAPI5", "Haruka"));
            Assert.False(voices[0].IsMatch("SAPI5", "Zira"));
        }

        (server, client) = Connect();
        using (server)
        using (client)
        {
            var sent = new List<object>();
            var serving = Task.Run(() =>
            {
                using var br = new BinaryReader(server, Encoding.Unicode, true);
                sent.Add(br.ReadString()); sent.Add(br.ReadString()); sent.Add(br.ReadString()); sent.Add(br.ReadString());
                sent.Add(br.ReadInt32()); sent.Add(br.ReadString());
                using var bw = new BinaryWriter(server, Encoding.Unicode, true);
                bw.Write("success");
            });
            new SAPIVoiceSpeaker("Haruka", "Haruka", SAPI5Type.Win32Com, 0, "10").Speak(client, "こんにちは", 300, "/tmp/x.wav");
            await serving;
            Assert.Equal(["sapi", "Com", "Haruka", "こんにちは", 10, "/tmp/x.wav"], sent);
        }

        (server, client) = Connect();
        using (server)
        using (client)
        {
            var serving = Task.Run(() =>
            {
                using var br = new BinaryReader(server, Encoding.Unicode, true);
                for (var i = 0; i < 4; i++) br.ReadString();
                br.ReadInt32(); br.ReadString();
                using var bw = new BinaryWriter(server, Encoding.Unicode, true);
                bw.Write("voice not found");
            });
            // A plain Exception carrying the failure text (the localized format is not loaded here),
            // not a stream error from a desynchronised reply.
            Assert.Throws<Exception>(() => new SAPIVoiceSpeaker("X", "X", SAPI5Type.Win32Com, 0, "10").Speak(client, "a", 100, "/tmp/y.wav"));
            await serving;
        }
    }

    /// <summary>
    /// The speed in percent becomes SAPI's rate (-10..10) on a log-3 scale of the voice's steps:
    /// normal is 0, three times is the top, a voice with 20 steps reaches the top sooner.
    /// </summary>
    [Fact]
    public void SAPISpeedMapsToRate()
    {
        var normal = new SAPIVoiceSpeaker("a", "a", SAPI5Type.Win32Com, 0, "10");
        Assert.Equal(0, normal.GetRate(100));
        Assert.Equal(10, normal.GetRate(300));
        Assert.Equal(-6, normal.GetRate(50));
        Assert.Equal(-10, normal.GetRate(0));
        var cevio = new SAPIVoiceSpeaker("b", "b", SAPI5Type.Win32Com, 0, "20");
        Assert.Equal(10, cevio.GetRate(200));
        Assert.Equal(-10, cevio.GetRate(50));
    }

    /// <summary>
    /// PluginLoader makes every concrete IVoicePlugin of its assemblies with Activator.CreateInstance:
    /// each engine of YukkuriMovieMaker.dll (read from its metadata, so no WPF type is loaded) has a
    /// public parameterless constructor, and SAPI5 is among them.
    /// </summary>
    [Fact]
    public void EveryVoicePluginCanBeMadeByPluginLoader()
    {
        using var file = File.OpenRead(typeof(SAPIVoiceSpeaker).Assembly.Location);
        using var pe = new PEReader(file);
        var md = pe.GetMetadataReader();
        var found = new List<string>();
        foreach (var handle in md.TypeDefinitions)
        {
            var type = md.GetTypeDefinition(handle);
            if ((type.Attributes & (TypeAttributes.Abstract | TypeAttributes.Interface)) != 0)
                continue;
            var isPlugin = type.GetInterfaceImplementations().Any(i =>
            {
                var iface = md.GetInterfaceImplementation(i).Interface;
                return iface.Kind == HandleKind.TypeReference && md.GetString(md.GetTypeReference((TypeReferenceHandle)iface).Name) == nameof(IVoicePlugin);
            });
            if (!isPlugin)
                continue;
            var name = md.GetString(type.Name);
            found.Add(name);
            var hasDefaultCtor = type.GetMethods().Select(md.GetMethodDefinition).Any(m =>
            {
                if (md.GetString(m.Name) != ".ctor" || (m.Attributes & MethodAttributes.MemberAccessMask) != MethodAttributes.Public)
                    return false;
                var sig = md.GetBlobReader(m.Signature);
                sig.ReadSignatureHeader();
                return sig.ReadCompressedInteger() == 0;
            });
            Assert.True(hasDefaultCtor, name + " has no public parameterless constructor");
        }
        foreach (var engine in new[] { "EmptyVoicePlugin", "AquesTalk1VoicePlugin", "AquesTalk2VoicePlugin", "AquesTalk10VoicePlugin", "SAPIVoicePlugin",
            "CeVIOVoicePlugin", "CeVIOAIVoicePlugin", "VOICEVOXVoicePlugin", "COEIROINK2VoicePlugin", "AIVOICEVoicePlugin", "OpenAIVoicePlugin",
            "NijiVoiceVoicePlugin", "StyleBertVits2VoicePlugin", "CoeFontVoicePlugin", "KoemotionVoicePlugin", "TALQuVoicePlugin",
            "VOICEPEAKVoicePlugin", "YomiteProgramVoicePlugin", "GoogleTTSVoicePlugin", "MicrosoftAzureTTSVoicePlugin", "AmazonPollyVoicePlugin",
            "CommandLineVoicePlugin" })
            Assert.Contains(engine, found);
    }

    /// <summary>
    /// The low-pass model builds its processor, which lets a 100 Hz tone through
    /// and takes most of a 10 kHz tone away.
    /// </summary>
    [Fact]
    public void LowPassModelBuildsProcessorThatRemovesTheHighTone()
    {
        double Rms(double hz)
        {
            var model = new Project.Effects.Audio.LowPassFilterEffect();
            model.Frequency.Values[0].Value = 1000;
            var effect = model.CreateAudioEffect(TimeSpan.FromSeconds(1));
            effect.Input = new Tone(hz, 96000);
            effect.Seek(0);
            var buffer = new float[96000];
            var read = 0;
            int r;
            while (read < buffer.Length && (r = effect.Read(buffer, read, buffer.Length - read)) > 0)
                read += r;
            Assert.Equal(buffer.Length, read);
            // Skip the first tenth while the filter settles.
            return Math.Sqrt(buffer.Skip(9600).Average(x => (double)x * x));
        }
        Assert.InRange(Rms(100), 0.6, 0.8);
        Assert.True(Rms(10000) < 0.1);
    }

    /// <summary>
    /// PluginLoader lists every concrete IAudioEffect type carrying [AudioEffect]: each of those in
    /// YukkuriMovieMaker.dll (found from its metadata) is made with its parameterless constructor and
    /// builds a processor that reads a tone through its whole length.
    /// </summary>
    [Fact]
    public void EveryAudioEffectModelBuildsAProcessorThatReads()
    {
        var assembly = typeof(SAPIVoiceSpeaker).Assembly;
        using var file = File.OpenRead(assembly.Location);
        using var pe = new PEReader(file);
        var md = pe.GetMetadataReader();
        var names = new List<string>();
        foreach (var handle in md.TypeDefinitions)
        {
            var type = md.GetTypeDefinition(handle);
            var marked = type.GetCustomAttributes().Select(md.GetCustomAttribute).Any(a =>
                a.Constructor.Kind == HandleKind.MemberReference
                && md.GetMemberReference((MemberReferenceHandle)a.Constructor).Parent is { Kind: HandleKind.TypeReference } parent
                && md.GetString(md.GetTypeReference((TypeReferenceHandle)parent).Name) == "AudioEffectAttribute");
            if (marked && (type.Attributes & TypeAttributes.Abstract) == 0)
                names.Add(md.GetString(type.Namespace) + "." + md.GetString(type.Name));
        }
        Assert.True(names.Count >= 30, string.Join(", ", names));
        var failures = new List<string>();
        foreach (var name in names)
        {
            try
            {
                var model = (Plugin.Effects.IAudioEffect)Activator.CreateInstance(assembly.GetType(name, true)!, true)!;
                var effect = model.CreateAudioEffect(TimeSpan.FromSeconds(0.5));
                effect.Input = new Tone(440, 48000);
                effect.Seek(0);
                var buffer = new float[4800];
                long total = 0;
                int r;
                while ((r = effect.Read(buffer, 0, buffer.Length)) > 0 && total < 10 * 48000)
                    total += r;
                if (total == 0)
                    failures.Add(name + ": read nothing");
            }
            catch (Exception ex)
            {
                failures.Add(name + ": " + ex.GetType().Name + " " + ex.Message);
            }
        }
        Assert.True(failures.Count == 0, string.Join("\n", failures));
    }

    sealed class Tone(double hz, long duration) : AudioStreamBase
    {
        public override int Hz => 48000;
        public override long Duration => duration;
        protected override int read(float[] destBuffer, int offset, int count)
        {
            var n = (int)Math.Max(0, Math.Min(count, duration - Position));
            for (var i = 0; i < n; i++)
                destBuffer[offset + i] = (float)Math.Sin(2 * Math.PI * hz * ((Position + i) / 2) / Hz);
            return n;
        }
        protected override void seek(long position) { }
    }
}
