/*
 * Holds the NijiVoice API key and the cached actor list as voice-category settings with their own
 * settings view. It rebuilds the actor list from the API while keeping each actor's enabled
 * choice.
 */
using System.Collections.Immutable;
using System.Linq;
using System.Threading.Tasks;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Voice.NijiVoice
{
    internal class NijiVoiceVoiceSettings : SettingsBase<NijiVoiceVoiceSettings>
    {
        public override SettingsCategory Category => SettingsCategory.Voice;

        public override string Name => Texts.NijiVoice;

        public override bool HasSettingView => true;

        public override object SettingView => new NijiVoiceSettingsView();

        private string apiKey = "";
        public string ApiKey
        {
            get => apiKey;
            set => Set(ref apiKey, value);
        }

        private ImmutableList<NijiVoiceActor> actors = ImmutableList<NijiVoiceActor>.Empty;
        public ImmutableList<NijiVoiceActor> Actors
        {
            get => actors;
            set => Set(ref actors, value);
        }

        public override void Initialize()
        {
        }

        /// <summary>
        /// Fetches the actor list anew and copies each stored actor's IsEnabled onto the fetched
        /// actor with the same Id. Stored actors the API no longer returns are dropped, and new
        /// ones keep their fetched IsEnabled. For example, stored A (disabled) and B with fetched A
        /// and C gives A still disabled, B gone and C as fetched.
        /// </summary>
        public async Task RefreshVoiceActorsAsync()
        {
            var api = new NijiVoiceAPI(apiKey);
            var apiActors = (await api.GetVoiceActorsAsync()).VoiceActors;
            foreach (var actor in Actors)
            {
                var apiActor = apiActors.FirstOrDefault(a => a.Id == actor.Id);
                if (apiActor is not null)
                {
                    apiActor.IsEnabled = actor.IsEnabled;
                }
            }
            // Replaced only at the end, so if the fetch throws, Actors stays as it was.
            Actors = [.. apiActors];
        }
    }
}
