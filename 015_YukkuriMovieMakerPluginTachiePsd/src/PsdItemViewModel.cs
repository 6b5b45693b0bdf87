/*
 * Base view model wrapping one PsdItem: Id, Name and IsEnabled read from and write through to the
 * wrapped item, and the shift and switch commands are the ones its parent folder shares among
 * siblings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin.FileSource.Psd;

namespace YukkuriMovieMaker.Plugin.Tachie.Psd
{
    internal class PsdItemViewModel<T> : Bindable, IPsdItemViewModel<T> where T : YukkuriMovieMaker.Plugin.FileSource.Psd.PsdItem
    {

        protected T psdItem;

        public T PsdItem => psdItem;

        public event EventHandler? EnableChanged;

        public string Id => psdItem.Id;
        public bool IsEnabled
        {
            get => psdItem.IsEnabled; set
            {
                Set(() => psdItem.IsEnabled, value);
            }
        }
        public string Name => psdItem.Name;

        public ICommand ToggleEnableCommand { get; }

        public ShiftLayerCommand ShiftLayerCommand { get; }
        public SwitchLayerCommand SwitchLayerCommand { get; }

        public PsdItemViewModel(T psdItem, ShiftLayerCommand shiftLayerCommand, SwitchLayerCommand switchLayerCommand)
        {
            this.psdItem = psdItem;
            // Only this toggle raises EnableChanged; UpdateEnable changes IsEnabled without
            // raising it.
            ToggleEnableCommand = new ActionCommand(_ => true, _ =>
            {
                IsEnabled = !IsEnabled;
                EnableChanged?.Invoke(this, EventArgs.Empty);
            });
            ShiftLayerCommand = shiftLayerCommand;
            SwitchLayerCommand = switchLayerCommand;
        }

        public virtual void UpdateEnable(IEnumerable<string> enableLayers)
        {
            // An item is enabled exactly when its Id is in the list, so an id missing from the
            // list turns the item off.
            IsEnabled = enableLayers.Contains(psdItem.Id);
        }
    }
}
