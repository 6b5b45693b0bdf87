/*
 * Folder node of the PSD layer tree view model. Its constructor builds child view models
 * recursively and gives all direct children one newly made ShiftLayerCommand and
 * SwitchLayerCommand whose Items are this folder's child list, so those commands act among
 * siblings. UpdateEnable and GetEnableItems walk the whole subtree.
 */
using PsdParser.AdditionalLayerInformations;
using System;
using System.Collections.Generic;
using System.Linq;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin.FileSource.Psd;

namespace YukkuriMovieMaker.Plugin.Tachie.Psd
{
    internal class PsdFolderViewModel : PsdItemViewModel<YukkuriMovieMaker.Plugin.FileSource.Psd.PsdFolder>
    {
        public bool IsOpened { get; set; }

        public IReadOnlyCollection<IPsdItemViewModel<YukkuriMovieMaker.Plugin.FileSource.Psd.PsdItem>> Items { get; }

        public PsdFolderViewModel(YukkuriMovieMaker.Plugin.FileSource.Psd.PsdFolder psdFolder, PsdFileSettings settings, ShiftLayerCommand shiftLayerCommand, SwitchLayerCommand switchLayerCommand)
            : base(psdFolder, shiftLayerCommand, switchLayerCommand)
        {
            // The root folder has no layer record and so starts open; any other folder starts open
            // only when its section divider marks an open folder.
            IsOpened = psdFolder.LayerRecordAndImage is null || psdFolder.LayerRecordAndImage.Record.AdditionalLayerInformations.OfType<SectionDividerSetting>().Any(x => x.Type == SectionDividerSetting.LsctType.OpenFolder);
            var childShiftLayerCommand = new ShiftLayerCommand();
            var childSwitchLayerCommand = new SwitchLayerCommand();
            // Children must be folders or layers; any other PsdItem type throws.
            var items = psdFolder.Items.Select(item => item is YukkuriMovieMaker.Plugin.FileSource.Psd.PsdFolder folder ? (IPsdItemViewModel<YukkuriMovieMaker.Plugin.FileSource.Psd.PsdItem>)new PsdFolderViewModel(folder, settings, childShiftLayerCommand, childSwitchLayerCommand) : item is YukkuriMovieMaker.Plugin.FileSource.Psd.PsdLayer layer ? new PsdLayerViewModel(layer, settings, childShiftLayerCommand, childSwitchLayerCommand) : throw new Exception()).ToList();
            Items = items;
            // Items are assigned after the list is built, because the commands are handed to the
            // children before the list exists.
            childShiftLayerCommand.Items = items;
            childSwitchLayerCommand.Items = items;
        }

        public override void UpdateEnable(IEnumerable<string> enableLayers)
        {
            base.UpdateEnable(enableLayers);
            foreach (var item in Items)
            {
                item.UpdateEnable(enableLayers);
            }
        }

        internal IEnumerable<string> GetEnableItems()
        {
            // Pre-order walk: a folder's own id comes before its children's, and children are
            // visited even when the folder is disabled. For example, enabled folder "A" with layer
            // "b" off and layer "c" on yields "A", "c".
            foreach (var item in Items)
            {
                if (item.IsEnabled)
                {
                    yield return item.Id;
                }
                if(item is PsdFolderViewModel folder)
                {
                    foreach(var child in folder.GetEnableItems())
                    {
                        yield return child;
                    }
                }
            }
        }
    }
}
