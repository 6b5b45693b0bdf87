/*
 * Holds the selected layer numbers as an immutable list that is serialized to JSON. It exposes a
 * bool indexer for per-layer selection. Every change assigns a new list, so change notification
 * runs through the property setter.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Project
{
    public class LayerSelection : Bindable
    {
        private ImmutableList<int> selectedLayers = [];

        [JsonProperty]
        public ImmutableList<int> SelectedLayers
        {
            get => selectedLayers;
            set
            {
                // The "Item[]" name tells WPF bindings on the indexer to re-read; it is raised
                // only when Set reports a change.
                if (Set(ref selectedLayers, value)) OnPropertyChanged("Item[]");
            }
        }

        /// <summary>
        /// An empty selection yields -1 here and in MinSelectedLayer.
        /// </summary>
        [JsonIgnore]
        public int MaxSelectedLayer => SelectedLayers.DefaultIfEmpty(-1).Max();
        [JsonIgnore]
        public int MinSelectedLayer => SelectedLayers.DefaultIfEmpty(-1).Min();

        [JsonIgnore]
        public bool this[int index]
        {
            get => SelectedLayers.Contains(index);
            set
            {
                if (value && !SelectedLayers.Contains(index))
                {
                    SelectedLayers = SelectedLayers.Add(index);
                }
                if (!value && SelectedLayers.Contains(index))
                {
                    SelectedLayers = SelectedLayers.Remove(index);
                }
            }
        }

        public IEnumerable<int> GetSelectedLayers() => SelectedLayers;
        public void Clear()
        {
            SelectedLayers = SelectedLayers.Clear();
        }
    }
}
