/*
 * Voice activity detector that does no detection. It needs no resources or initialization and
 * reports the whole sample buffer as one segment.
 */
using System.Runtime.CompilerServices;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Plugin.VoiceActivityDetector.None
{
    public class NoneVoiceDetector : Bindable, IVoiceActivityDetector
    {
        public Task DownloadResourcesAsync(ProgressMessage progress, CancellationToken token)
        {
            return Task.CompletedTask;
        }

        public Task InitializeAsync(CancellationToken token)
        {
            return Task.CompletedTask;
        }

        public async IAsyncEnumerable<VoiceDetectorSegment> ProcessAsync(ReadOnlyMemory<float> samples, [EnumeratorCancellation] CancellationToken token)
        {
            // Yields exactly one segment built from 0 and the sample count, so even an empty
            // buffer produces one segment.
            yield return await ValueTask.FromResult(new VoiceDetectorSegment(0, samples.Length));
        }

        public void Dispose()
        {
            // Holds no resources, so disposing only suppresses finalization.
            GC.SuppressFinalize(this);
        }
    }
}
