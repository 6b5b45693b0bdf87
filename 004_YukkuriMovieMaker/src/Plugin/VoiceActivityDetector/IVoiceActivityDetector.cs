/*
 * Disposable, observable detector that downloads resources with progress, initializes, and streams
 * VoiceDetectorSegment results from a block of float samples, each step cancellable by token.
 */
using System.ComponentModel;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Plugin.VoiceActivityDetector
{
    public interface IVoiceActivityDetector : INotifyPropertyChanged, IDisposable
    {
        Task DownloadResourcesAsync(ProgressMessage progress, CancellationToken token);

        Task InitializeAsync(CancellationToken token);

        IAsyncEnumerable<VoiceDetectorSegment> ProcessAsync(ReadOnlyMemory<float> samples, CancellationToken token);
    }
}
