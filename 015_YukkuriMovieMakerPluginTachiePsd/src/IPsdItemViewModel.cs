using System;
using System.Collections.Generic;
using YukkuriMovieMaker.Plugin.FileSource.Psd;

namespace YukkuriMovieMaker.Plugin.Tachie.Psd
{
    /// <summary>
    /// A row of the layer tree, read through its item type so folders and layers share one list.
    /// </summary>
    internal interface IPsdItemViewModel<out T> where T : YukkuriMovieMaker.Plugin.FileSource.Psd.PsdItem
    {
        T PsdItem { get; }
        string Id { get; }
        string Name { get; }
        bool IsEnabled { get; set; }
        event EventHandler? EnableChanged;
        void UpdateEnable(IEnumerable<string> enableLayers);
    }
}
