using System.IO.Pipes;
using System.Text;
using YukkuriMovieMaker.Interop.CeVIO;
using YukkuriMovieMaker.Win64Service;
using YukkuriMovieMaker.Win64Service.AIVOICE;
using Xunit;

namespace YukkuriMovieMaker.Tests;

public class VoiceServiceTests
{
    /// <summary>
    /// Runs one command on the server end of a real named pipe, as the Win64 service does after the key and the
    /// command name; the client writes the arguments the way the editor's AIVOICEAPI does and reads the reply.
    /// </summary>
    static List<object> Exchange(IServerCommand command, Action<BinaryWriter> writeArgs, Func<BinaryReader, List<object>> readReply)
    {
        var name = Guid.NewGuid().ToString();
        using var server = new NamedPipeServerStream(name, PipeDirection.InOut, 1);
        var serving = Task.Run(() =>
        {
            server.WaitForConnection();
            using var reader = new BinaryReader(server, Encoding.Unicode, true);
            using var writer = new BinaryWriter(server, Encoding.Unicode, true);
            command.Execute(reader, writer);
        });
        using var client = new NamedPipeClientStream(".", name, PipeDirection.InOut);
        client.Connect(10000);
        using var w = new BinaryWriter(client, Encoding.Unicode, true);
        using var r = new BinaryReader(client, Encoding.Unicode, true);
        writeArgs(w);
        var reply = readReply(r);
        Assert.True(serving.Wait(10000));
        return reply;
    }

    [Fact]
    public void AIVOICECommandAnswersErrorWhenTheHostCannotBeReached()
    {
        var reply = Exchange(new AIVOICEGetVoiceNames(), w => w.Write("A.I.VOICE Editor"), r => [r.ReadString(), r.ReadString(), r.ReadString()]);
        Assert.Equal("error", reply[0]);
        Assert.Contains("not available", (string)reply[1]);
        Assert.False(string.IsNullOrEmpty((string)reply[2]));
    }

    [Fact]
    public void AIVOICECreateVoiceReadsAllItsArgumentsBeforeAnswering()
    {
        var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".wav");
        var reply = Exchange(new AIVOICECreateVoice(), w =>
        {
            foreach (var s in new[] { "A.I.VOICE Editor", "こんにちは", "voice", "", "{}", file })
                w.Write(s);
        }, r => [r.ReadString(), r.ReadString()]);
        Assert.Equal("error", reply[0]);
        Assert.False(File.Exists(file));
    }

    class PhonemeList
    {
        public class Item
        {
            public string Phoneme { get; init; } = "";
            public double StartTime { get; init; }
            public double EndTime { get; init; }
        }
        public Item[] Items = [new() { Phoneme = "k", StartTime = 0, EndTime = 0.05 }, new() { Phoneme = "o", StartTime = 0.05, EndTime = 0.2 }];
        public int Length => Items.Length;
        public Item At(int index) => Items[index];
    }

    [Fact]
    public void CeVIOPhonemesAreReadByLateBinding()
    {
        // GetPhonemes hands the engine's array to PhonemeDataArray2, which reads it by member name.
        var phonemes = new PhonemeDataArray2(new PhonemeList());
        Assert.Equal(2, phonemes.Length);
        var second = phonemes.At(1);
        Assert.Equal(("o", 0.05, 0.2), (second.Phoneme, second.StartTime, second.EndTime));
    }

    [Fact]
    public void CeVIOWrapperWithoutARegisteredClassIsDisabled()
    {
        // Where CeVIO is not installed, the ProgID lookup gives no type: IsInstalled is false and calls refuse.
        var wrapper = new COMWrapper((Type?)null);
        Assert.False(wrapper.IsEnabled);
        Assert.Throws<InvalidOperationException>(() => wrapper.GetProperty("Length"));
    }
}
