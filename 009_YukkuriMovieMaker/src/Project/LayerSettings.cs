/*
 * Stores per-layer settings sparsely: a layer without a LayerSetting record reads defaults
 * (visible, a numbered label, transparent colour, volume 100). The indexer wrappers read those
 * values through lambdas, and their setters route a copied record through SetLayerSetting. Every
 * write builds a new immutable list and assigns it to Items in one step. Insert and DeleteAt
 * renumber records so that they keep following their layers.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Windows.Media;
using YukkuriMovieMaker.Json;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Project
{
    public class LayerSettings : UndoRedoable
    {
        private ImmutableList<LayerSetting> items = [];
        public ImmutableList<LayerSetting> Items
        {
            // The four wrapper properties derive from items, so their change notices are raised
            // along with this one.
            get => items; set => Set(ref items, value, etcChangedPropertyNames: [nameof(IsVisibles), nameof(Labels), nameof(Colors), nameof(Volumes)]);
        }

        [JsonIgnore]
        public int MaxLayer => items.Select(x => x.Layer).DefaultIfEmpty(0).Max();

        /// <summary>
        /// A fresh wrapper is built on each access; a layer is visible unless its record has
        /// IsHidden set to true.
        /// </summary>
        [JsonIgnore]
        public LayerEnumerator<bool> IsVisibles => new(
            i => items.FirstOrDefault(x => x.Layer == i)?.IsHidden is not true,
            (i, value) => SetLayerSetting((items.FirstOrDefault(x => x.Layer == i) ?? new LayerSetting(i)) with { IsHidden = !value })
            );

        [JsonIgnore]
        public LayerEnumerator<string> Labels => new(
            i => items.FirstOrDefault(x => x.Layer == i)?.Label ?? $"{Texts.LayerLabelName} {i:D2}",
            (i, value) => SetLayerSetting((items.FirstOrDefault(x => x.Layer == i) ?? new LayerSetting(i)) with { Label = value })
            );

        [JsonIgnore]
        public LayerEnumerator<Color> Colors => new(
            i => items.FirstOrDefault(x => x.Layer == i)?.Color ?? System.Windows.Media.Colors.Transparent,
            (i, value) => SetLayerSetting((items.FirstOrDefault(x => x.Layer == i) ?? new LayerSetting(i)) with { Color = value })
            );

        [JsonIgnore]
        public LayerEnumerator<double> Volumes => new(
            i => items.FirstOrDefault(x => x.Layer == i)?.Volume ?? 100,
            (i, value) => SetLayerSetting((items.FirstOrDefault(x => x.Layer == i) ?? new LayerSetting(i)) with { Volume = value })
            );

        /// <summary>
        /// Exchanges the records of layers a and b by renumbering them. If only a has a record, it
        /// moves to b and layer a falls back to defaults.
        /// </summary>
        public void Swap(int a, int b)
        {
            var itemA = Items.FirstOrDefault(x => x.Layer == a);
            var itemB = Items.FirstOrDefault(x => x.Layer == b);
            var newA = itemA is null ? null : itemA with { Layer = b };
            var newB = itemB is null ? null : itemB with { Layer = a };

            // The builder collects all edits so Items is assigned, and notified, once.
            var builder = Items.ToBuilder();
            var changed = false;
            if (itemA is not null)
            {
                changed = true;
                builder.Remove(itemA);
            }
            if (itemB is not null)
            {
                changed = true;
                builder.Remove(itemB);
            }
            if (newA is not null)
            {
                changed = true;
                builder.Add(newA);
            }
            if (newB is not null)
            {
                changed = true;
                builder.Add(newB);
            }
            if (changed)
            {
                Items = builder.ToImmutable();
            }
        }
        /// <summary>
        /// Layers at or above the new layer move up one; with records at 1, 2 and 5, inserting at 2
        /// gives 1, 3, 6, plus the new record at 2, appended last.
        /// </summary>
        public void Insert(LayerSetting layerSetting)
        {
            var lower = Items.Where(x => x.Layer < layerSetting.Layer);
            var shifted = Items.Where(x => layerSetting.Layer <= x.Layer).Select(x => x with { Layer = x.Layer + 1 });
            var settings = new List<LayerSetting>();
            settings.AddRange(lower);
            settings.AddRange(shifted);
            settings.Add(layerSetting);
            Items = ImmutableList.Create(settings.ToArray());
        }

        /// <summary>
        /// The record at layer is dropped and higher ones move down; records at 1, 3 and 5 become 1
        /// and 4 after deleting 3.
        /// </summary>
        public void DeleteAt(int layer)
        {
            var lower = Items.Where(x => x.Layer < layer);
            var shifted = Items.Where(x => layer < x.Layer).Select(x => x with { Layer = x.Layer - 1 });
            var settings = new List<LayerSetting>();
            settings.AddRange(lower);
            settings.AddRange(shifted);
            Items = ImmutableList.Create(settings.ToArray());
        }

        private void SetLayerSetting(LayerSetting layerSetting)
        {
            var item = items.FirstOrDefault(x => x.Layer == layerSetting.Layer);
            // A blank label, or one equal to the default text for that layer, is stored as null,
            // so the default is not saved as custom text.
            var normalized = layerSetting with { Label = string.IsNullOrWhiteSpace(layerSetting.Label) || layerSetting.Label == $"{Texts.LayerLabelName} {layerSetting.Layer:D2}" ? null : layerSetting.Label };
            var changed = false;
            var builder = items.ToBuilder();
            if (item is not null)
            {
                changed = true;
                builder.Remove(item);
            }
            // The old record is removed in any case, but a record that IsEmpty reports as empty is
            // not added back.
            if (!normalized.IsEmpty())
            {
                changed = true;
                builder.Add(normalized);
            }
            if (changed)
            {
                Items = builder.ToImmutable();
            }
        }

        public void CopyTo(LayerSettings settings)
        {
            // The immutable list is shared by reference rather than copied.
            settings.Items = Items;
        }
        public void CopyFrom(LayerSettings? settings)
        {
            settings?.CopyTo(this);
        }
        internal LayerSettings GetClone() => Json.Json.GetClone(this);
    }
    /// <summary>
    /// Adapts a getter and setter pair into an int indexer, so bindings can address a layer such as
    /// Labels[3].
    /// </summary>
    public class LayerEnumerator<T>(Func<int, T> getter, Action<int, T> setter)
    {
        private Func<int, T> getter = getter;
        private Action<int, T> setter = setter;
        public T this[int i]
        {
            get => getter(i);
            set => setter(i, value);
        }
    }
}
