/*
 * Holds an API key and a free-plan flag, and each value is stored through Bindable's Set when
 * assigned.
 */
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Settings
{
    public class KoemotionAPISettings : Bindable
    {
        private string apiKey = null!;

        public string APIKey
        {
            get => apiKey;
            set => Set(ref apiKey, value);
        }

        private bool isFreePlan;

        public bool IsFreePlan
        {
            get => isFreePlan;
            set => Set(ref isFreePlan, value);
        }
    }
}
