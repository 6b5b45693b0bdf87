/*
 * Downloadable voice resource with a name, terms, size text and downloaded state. It raises
 * property-change and download-start events, checks for updates and downloads with progress
 * reporting.
 */
using System.ComponentModel;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Plugin.Voice
{
    public interface IVoiceResource : INotifyPropertyChanged
    {
        event EventHandler? DownloadStarted;

        string Name { get; }
        string Terms { get; }
        bool IsDownloaded { get; }
        string FileSize { get; }

        Task<bool> HasUpdateAsync();

        Task DownloadAsync(ProgressMessage progress);
    }
}
