using System.Collections.Immutable;
using System.ComponentModel;

namespace YukkuriMovieMaker.Plugin.Tachie.Psd
{
    /// <summary>
    /// An item or face parameter that picks a PSD file and the layers shown from it; the preset
    /// editor reads and writes both.
    /// </summary>
    internal interface IPsdTachieParameter : INotifyPropertyChanged
    {
        string FilePath { get; set; }
        ImmutableList<string> EnableLayers { get; set; }
    }
}
