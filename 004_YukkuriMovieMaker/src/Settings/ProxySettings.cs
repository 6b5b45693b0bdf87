using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// The proxy the editor's web requests go through.
    /// </summary>
    public class ProxySettings : Bindable
    {
        ProxyMode mode;
        public ProxyMode Mode { get => mode; set => Set(ref mode, value); }

        string address = string.Empty;
        public string Address { get => address; set => Set(ref address, value); }
    }
}
