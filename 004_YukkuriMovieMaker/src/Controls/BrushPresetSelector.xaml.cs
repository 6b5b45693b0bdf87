/*
 * Lets the user pick, save or delete stored brush presets for one or more brushes being edited.
 * SetBrushes subscribes to each brush and to its parameter object when that object raises change
 * notifications, and any Type or Parameter change re-runs UpdateCurrentPreset. UpdateCurrentPreset
 * compares the first brush's JSON text with each preset and selects the match, or the shared
 * custom entry when none matches. The isUpdatingSelection flag marks selections made by code, so
 * that only a user's pick copies a preset into the brushes, between BeginEdit and EndEdit. Saving
 * and deleting replace BrushPresetSettings.Default.Presets, save it, rebuild the list and
 * reselect.
 */
using System.Collections.Immutable;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Json;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Brush;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Controls
{
    public partial class BrushPresetSelector : UserControl, IPropertyEditorControl
    {
        /// <summary>
        /// Shared entry with no preset, inserted at index 0 of every rebuilt list and selected when
        /// the brushes match no preset; UpdatePresetItems skips it when disposing, because it is
        /// reused.
        /// </summary>
        private static readonly BrushPresetItem customItem = new(null);

        /// <summary>
        /// True while UpdateCurrentPreset sets the combobox selection, so that
        /// Combobox_SelectionChanged does not copy the selected preset back into the brushes.
        /// </summary>
        private bool isUpdatingSelection;
        /// <summary>
        /// An empty array means no brushes are bound, and UpdateCurrentPreset and SaveCurrentBrush
        /// then return without doing anything.
        /// </summary>
        private Plugin.Brush.Brush[] brushes = [];

        public event EventHandler? BeginEdit;

        public event EventHandler? EndEdit;

        public static readonly DependencyProperty PresetItemsProperty =
            DependencyProperty.Register(nameof(PresetItems), typeof(ImmutableList<BrushPresetItem>), typeof(BrushPresetSelector), new PropertyMetadata(ImmutableList<BrushPresetItem>.Empty));

        public ImmutableList<BrushPresetItem> PresetItems
        {
            get { return (ImmutableList<BrushPresetItem>)GetValue(PresetItemsProperty); }
            set { SetValue(PresetItemsProperty, value); }
        }

        public BrushPresetSelector()
        {
            InitializeComponent();
            // Builds the list before any brushes are set, so the combobox starts with the custom
            // entry plus the saved presets.
            UpdatePresetItems();
            UpdateActionButton();

            combobox.SelectionChanged += Combobox_SelectionChanged;
        }

        public void SetBrushes(Plugin.Brush.Brush[] brushes)
        {
            // Handlers are detached from the old brushes before the array is replaced; otherwise
            // changes to those brushes would keep driving this control's selection.
            UnsubscribeBrushes();
            this.brushes = brushes;
            SubscribeBrushes();
            UpdatePresetItems();
            UpdateCurrentPreset();
        }

        public void ClearBrushes()
        {
            // Only stops listening; the preset list and the current selection are left as they
            // are.
            UnsubscribeBrushes();
            brushes = [];
        }

        private void SubscribeBrushes()
        {
            foreach (var brush in brushes)
            {
                brush.PropertyChanged += Brush_PropertyChanged;

                if (brush.Parameter is INotifyPropertyChanged param)
                {
                    param.PropertyChanged += BrushParameter_PropertyChanged;
                }
            }
        }

        private void UnsubscribeBrushes()
        {
            foreach (var brush in brushes)
            {
                brush.PropertyChanged -= Brush_PropertyChanged;

                if (brush.Parameter is INotifyPropertyChanged param)
                {
                    param.PropertyChanged -= BrushParameter_PropertyChanged;
                }
            }
        }

        private void Brush_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Plugin.Brush.Brush.Type) || e.PropertyName == nameof(Plugin.Brush.Brush.Parameter))
            {
                // A replaced parameter object is subscribed here, so that edits made inside the
                // new parameter also update the selection.
                if (e.PropertyName == nameof(Plugin.Brush.Brush.Parameter) && sender is Plugin.Brush.Brush brush && brush.Parameter is INotifyPropertyChanged param)
                {
                    param.PropertyChanged += BrushParameter_PropertyChanged;
                }
                UpdateCurrentPreset();
            }
        }

        private void BrushParameter_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            UpdateCurrentPreset();
        }

        private void UpdatePresetItems()
        {
            // Unhooks and disposes the items from the previous list before new items are built for
            // every preset.
            foreach (var item in PresetItems)
            {
                if (!item.IsCustom)
                {
                    item.PropertyChanged -= PresetItem_PropertyChanged;
                    item.Dispose();
                }
            }

            // Favorites come first, because true sorts above false in descending order, then names
            // in ascending order; for example, favorite "B" and plain "A" give B, A.
            var items = BrushPresetSettings.Default.Presets
                .OrderByDescending(p => p.IsFavorite)
                .ThenBy(p => p.Name)
                .Select(p => new BrushPresetItem(p))
                .ToImmutableList();

            foreach (var item in items)
            {
                item.PropertyChanged += PresetItem_PropertyChanged;
            }

            // The custom entry always sits at the top, above the favorites.
            PresetItems = items.Insert(0, customItem);
        }

        private void PresetItem_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Only a favorite toggle changes the order, so notifications for any other property
            // are ignored.
            if (e.PropertyName != nameof(BrushPresetItem.IsFavorite))
            {
                return;
            }

            // Persists the toggle, then rebuilds so the item moves to its new position. The
            // rebuilt list holds new item objects, so the selection has to be found again.
            BrushPresetSettings.Default.Save();
            UpdatePresetItems();
            UpdateCurrentPreset();
        }

        private void UpdateCurrentPreset()
        {
            if (brushes.Length == 0)
            {
                return;
            }

            isUpdatingSelection = true;
            try
            {
                // Only the first brush is compared, so with several brushes the selection reflects
                // brushes[0].
                var firstBrushJson = brushes[0].GetJsonText();
                var match = PresetItems.FirstOrDefault(item =>
                    !item.IsCustom
                    && item.Preset != null
                    && item.Preset.BrushData.GetJsonText() == firstBrushJson);

                // The match needs exactly the same JSON text, so any difference in parameters
                // falls back to the custom entry.
                combobox.SelectedItem = match ?? customItem;
            }
            finally
            {
                isUpdatingSelection = false;
            }

            // Setting SelectedItem to the item that is already selected raises no
            // SelectionChanged, so the button is refreshed here as well.
            UpdateActionButton();
        }

        private void UpdateActionButton()
        {
            // A null selection counts as custom, so the button offers saving.
            var isCustom = combobox.SelectedItem is not BrushPresetItem item || item.IsCustom;

            var iconKey = isCustom ? "MDI_ContentSave" : "MDI_Delete";
            actionButton.Content = FindResource(iconKey);

            ToolTipService.SetToolTip(actionButton, isCustom
                ? Texts.BrushPresetSave
                : Texts.BrushPresetDeleteButtonToolTip);
        }

        private void Combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Runs before the flag check, so the button also follows selections made by code.
            UpdateActionButton();

            if (isUpdatingSelection)
            {
                return;
            }

            if (combobox.SelectedItem is not BrushPresetItem item || item.IsCustom || item.Preset == null || brushes.Length == 0)
            {
                return;
            }

            // BeginEdit and EndEdit enclose the copying for all the brushes.
            BeginEdit?.Invoke(this, EventArgs.Empty);
            foreach (var brush in brushes)
            {
                // Each target gets a freshly created brush, so no two targets copy from the same
                // instance.
                var newBrush = item.Preset.CreateBrush();
                brush.CopyFrom(newBrush);
            }
            EndEdit?.Invoke(this, EventArgs.Empty);
        }

        private void ActionButton_Click(object sender, RoutedEventArgs e)
        {
            // When a stored preset is selected the button deletes it; when the custom entry or
            // nothing is selected, it saves.
            if (combobox.SelectedItem is BrushPresetItem item && !item.IsCustom)
            {
                DeleteSelectedPreset(item);
                return;
            }

            SaveCurrentBrush();
        }

        private void SaveCurrentBrush()
        {
            if (brushes.Length == 0)
            {
                return;
            }

            // The dialog receives a placeholder text and the existing names; a null or empty
            // Result is treated as cancel.
            var vm = new EffectTemplateEditorViewModel(
                Texts.BrushPresetPlaceHolder,
                BrushPresetSettings.Default.Presets.Select(p => p.Name));

            var window = new Window
            {
                DataContext = vm,
                Owner = Window.GetWindow(this),
                Content = new EffectTemplateEditorView(),
                Title = Texts.BrushPresetWindowTitle,
            };

            window.ShowDialog();

            var name = vm.Result;
            if (string.IsNullOrEmpty(name))
            {
                return; // キャンセル
            }

            var removeTargets = new List<BrushPreset>();

            // Saving under an existing name needs confirmation. Cancelling returns before any list
            // change, so nothing is altered.
            var sameNameSource = BrushPresetSettings.Default.Presets.FirstOrDefault(p => p.Name == name);
            if (sameNameSource != null)
            {
                if (MessageBox.Show(string.Format(Texts.BrushPresetOverwriteMessage, name), Texts.ConfirmationDialogTitle, MessageBoxButton.OKCancel) != MessageBoxResult.OK)
                {
                    return;
                }
                removeTargets.Add(sameNameSource);
            }

            var brushJson = brushes[0].GetJsonText();
            // Also finds another preset with the same brush data as the current brush, skipping
            // the one already being replaced. For example, saving as "B" while "A" holds identical
            // data asks to replace "A", so afterwards only "B" holds that data.
            var sameParamSource = BrushPresetSettings.Default.Presets.FirstOrDefault(p => !removeTargets.Contains(p) && p.BrushData.GetJsonText() == brushJson);
            if (sameParamSource != null)
            {
                if (MessageBox.Show(string.Format(Texts.BrushPresetOverwriteSameParamMessage, sameParamSource.Name), Texts.ConfirmationDialogTitle, MessageBoxButton.OKCancel) != MessageBoxResult.OK)
                {
                    return;
                }
                removeTargets.Add(sameParamSource);
            }

            // Removals and the addition are applied to the immutable list, which is assigned to
            // the settings only once.
            var presets = BrushPresetSettings.Default.Presets;
            foreach (var preset in removeTargets)
            {
                presets = presets.Remove(preset);
            }

            // The new preset is built from brushes[0] only.
            var brushPreset = new BrushPreset(name, brushes[0]);
            BrushPresetSettings.Default.Presets = presets.Add(brushPreset);
            BrushPresetSettings.Default.Save();

            UpdatePresetItems();
            UpdateCurrentPreset();
        }

        private void DeleteSelectedPreset(BrushPresetItem item)
        {
            if (item.Preset == null)
            {
                return;
            }

            if (MessageBox.Show(string.Format(Texts.BrushPresetDeleteMessage, item.Preset.Name), Texts.ConfirmationDialogTitle, MessageBoxButton.OKCancel) != MessageBoxResult.OK)
            {
                return;
            }

            // The new list without the preset replaces the stored one and is saved before the
            // rebuild, so the rebuilt list no longer shows it.
            BrushPresetSettings.Default.Presets = BrushPresetSettings.Default.Presets.Remove(item.Preset);
            BrushPresetSettings.Default.Save();

            UpdatePresetItems();
            UpdateCurrentPreset();
        }
    }
}
