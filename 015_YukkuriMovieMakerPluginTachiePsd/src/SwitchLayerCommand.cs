using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using YukkuriMovieMaker.Plugin.FileSource.Psd;

namespace YukkuriMovieMaker.Plugin.Tachie.Psd
{
    /// <summary>
    /// Turns on the item given as parameter and turns off its siblings (the Items of one folder).
    /// </summary>
    internal class SwitchLayerCommand : ICommand
    {
        public IReadOnlyCollection<IPsdItemViewModel<YukkuriMovieMaker.Plugin.FileSource.Psd.PsdItem>> Items { get; set; } = [];

        public event EventHandler? CanExecuteChanged;

        public bool CanExecute(object? parameter) => parameter is IPsdItemViewModel<YukkuriMovieMaker.Plugin.FileSource.Psd.PsdItem>;

        public void Execute(object? parameter)
        {
            if (parameter is not IPsdItemViewModel<YukkuriMovieMaker.Plugin.FileSource.Psd.PsdItem> target)
                return;
            foreach (var item in Items)
                item.IsEnabled = item == target;
        }
    }
}
