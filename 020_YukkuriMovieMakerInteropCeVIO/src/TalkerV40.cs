/*
 * Declares the host start result codes and the two late-bound talker classes, one per service
 * ProgID prefix. The two classes differ only in their component types and in GetPhonemes. Each
 * property relies on the caller-name rule of COMWrapper, so renaming a property changes the COM
 * member it reaches.
 */
using System.Linq;

namespace YukkuriMovieMaker.Interop.CeVIO
{
    /// <summary>
    /// Zero means the host started; each negative value is a distinct failure returned by
    /// StartHost.
    /// </summary>
    enum HostStartResult {
        Succeeded = 0,
        NotRegistered = -1,
        FileNotFound = -2,
        StartingFailed = -3,
        HostError = -4
    }

    internal class TalkerV40 : COMWrapper
    {
        public uint Volume { get => (uint)GetProperty()!; set => SetProperty(value); }
        public uint Speed { get => (uint)GetProperty()!; set => SetProperty(value); }
        public uint Tone { get => (uint)GetProperty()!; set => SetProperty(value); }
        public uint ToneScale { get => (uint)GetProperty()!; set => SetProperty(value); }
        public uint Alpha { get => (uint)GetProperty()!; set => SetProperty(value); }
        /// <summary>
        /// Each read builds a new collection from the current COM value, so a caller in a loop
        /// fetches it again on every pass.
        /// </summary>
        public TalkerComponentCollection Components {
            get => new TalkerComponentCollection(GetProperty()!);
        }
        public string Cast { get => (string)GetProperty()!; set => SetProperty(value); }
        /// <summary>
        /// The cast names are copied into a managed array on every read.
        /// </summary>
        public string[] AvailableCasts => new StringArray(GetProperty()!).ToArray();


        public TalkerV40() : base(CeVIOHelper.GetCeVIOClassType("TalkerV40"))
        {
        }
        public bool OutputWaveToFile(string text, string path) => (bool)InvokeMethod(new object[] { text, path });
    }

    internal class Talker2V40 : COMWrapper
    {
        public uint Volume { get => (uint)GetProperty()!; set => SetProperty(value); }
        public uint Speed { get => (uint)GetProperty()!; set => SetProperty(value); }
        public uint Tone { get => (uint)GetProperty()!; set => SetProperty(value); }
        public uint ToneScale { get => (uint)GetProperty()!; set => SetProperty(value); }
        public uint Alpha { get => (uint)GetProperty()!; set => SetProperty(value); }
        public TalkerComponentCollection2 Components
        {
            get => new TalkerComponentCollection2(GetProperty()!);
        }
        public string Cast { get => (string)GetProperty()!; set => SetProperty(value); }
        public string[] AvailableCasts => new StringArray(GetProperty()!).ToArray();


        public Talker2V40() : base(CeVIOAIHelper.GetCeVIOClassType("Talker2V40"))
        {
        }
        public bool OutputWaveToFile(string text, string path) => (bool)InvokeMethod(new object[] { text, path });
        /// <summary>
        /// Sends the text to the COM GetPhonemes method and wraps the returned object.
        /// </summary>
        public PhonemeDataArray2 GetPhonemes(string text) => new PhonemeDataArray2(InvokeMethod(new object[] { text })!);
    }
}
