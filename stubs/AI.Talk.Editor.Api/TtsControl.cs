// Stand-in for AI.Talk.Editor.Api: TtsControl, HostStatus and TextEditMode of the A.I.VOICE Editor API.
// The editor is a host program that is not available here: no host is listed, and every call that needs
// a host throws, which the service's commands answer as "error". Written from the project's callers.
namespace AI.Talk.Editor.Api
{
    public enum HostStatus
    {
        NotRunning,
        NotConnected,
        Idle,
        Busy,
    }

    public enum TextEditMode
    {
        Text,
        List,
    }

    public class TtsControl
    {
        const string NotAvailable = "A.I.VOICE Editor is not available.";

        public bool IsInitialized { get; private set; }
        public HostStatus Status => HostStatus.NotRunning;
        public string Version => throw new InvalidOperationException(NotAvailable);
        public string[] VoiceNames => throw new InvalidOperationException(NotAvailable);
        public string[] VoicePresetNames => throw new InvalidOperationException(NotAvailable);
        public string CurrentVoicePresetName { get => throw new InvalidOperationException(NotAvailable); set => throw new InvalidOperationException(NotAvailable); }
        public TextEditMode TextEditMode { get => throw new InvalidOperationException(NotAvailable); set => throw new InvalidOperationException(NotAvailable); }
        public string Text { get => throw new InvalidOperationException(NotAvailable); set => throw new InvalidOperationException(NotAvailable); }
        public string MasterControl { get => throw new InvalidOperationException(NotAvailable); set => throw new InvalidOperationException(NotAvailable); }

        public string[] GetAvailableHostNames() => [];
        public void Initialize(string serviceName) => throw new InvalidOperationException(NotAvailable);
        public void StartHost() => throw new InvalidOperationException(NotAvailable);
        public void Connect() => throw new InvalidOperationException(NotAvailable);
        public void Disconnect() => throw new InvalidOperationException(NotAvailable);
        public string GetVoicePreset(string voicePresetName) => throw new InvalidOperationException(NotAvailable);
        public void SetVoicePreset(string json) => throw new InvalidOperationException(NotAvailable);
        public void AddVoicePreset(string json) => throw new InvalidOperationException(NotAvailable);
        public void SaveAudioToFile(string path) => throw new InvalidOperationException(NotAvailable);
    }
}
