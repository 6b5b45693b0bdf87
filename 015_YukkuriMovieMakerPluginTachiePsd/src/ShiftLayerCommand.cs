using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using YukkuriMovieMaker.Plugin.FileSource.Psd;

namespace YukkuriMovieMaker.Plugin.Tachie.Psd
{
    /// <summary>
    /// Moves the single enabled item among its siblings by the offset given as parameter (1 or -1,
    /// as a number or its text), wrapping around; with no enabled item the first one is turned on.
    /// </summary>
    internal class ShiftLayerCommand : ICommand
    {
        public IReadOnlyCollection<IPsdItemViewModel<YukkuriMovieMaker.Plugin.FileSource.Psd.PsdItem>> Items { get; set; } = [];

        public event EventHandler? CanExecuteChanged;

        public bool CanExecute(object? parameter) => Items.Count > 0;

        public void Execute(object? parameter)
        {
            var items = Items.ToList();
            if (items.Count == 0)
                return;
            var offset = parameter switch
            {
                int i => i,
                string s when int.TryParse(s, out var i) => i,
                _ => 1,
            };
            var current = items.FindIndex(x => x.IsEnabled);
            var next = current < 0 ? 0 : ((current + offset) % items.Count + items.Count) % items.Count;
            for (int i = 0; i < items.Count; i++)
                items[i].IsEnabled = i == next;
        }
    }
}
