/*
 * Plugin that exposes voice speakers and can refresh the list asynchronously or report whether it
 * is cached.
 */
namespace YukkuriMovieMaker.Plugin.Voice
{
    public interface IVoicePlugin : IPlugin
    {
        IEnumerable<IVoiceSpeaker> Voices { get; }
        bool CanUpdateVoices { get; }
        bool IsVoicesCached { get; }
        Task UpdateVoicesAsync();
    }
}
