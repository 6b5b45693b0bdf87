/*
 * Provides an editor for the video-effect list of one or more items at once. ItemProperties holds
 * one list per item, and Effects is the list shown. Every command and handler finds the matching
 * entries in each item's list by index and exact runtime type, and writes a new immutable list
 * back through ItemProperty.SetValue. Edits are wrapped in BeginEdit and EndEdit events. A change
 * of CurrentEffect recomputes the command states, the per-item target effects and the remark
 * binding, in that order, because the remark binding reads TargetEffects. The add button opens a
 * popup that inserts the chosen effect live and restores the saved lists if the choice is cleared.
 */
using System.Collections.Immutable;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.ViewModels;
using YukkuriMovieMaker.Views;
using YukkuriMovieMaker.Views.Behaviors;
using YukkuriMovieMaker.Views.Converters;
using Json = YukkuriMovieMaker.Json.Json;

namespace YukkuriMovieMaker.Controls
{
    /// <summary>
    /// VideoEffectSelector.xaml の相互作用ロジック
    /// </summary>
    public partial class VideoEffectSelector : UserControl, IPropertyEditorControl2
    {
        /// <summary>
        /// Display text of the filter last chosen in the add-effect popup; it is restored the next
        /// time the popup opens and stays null until the popup has closed once.
        /// </summary>
        private string? selectedEffectCategoryCache;

        public ActionCommand MoveUpEffectCommand
        {
            get { return (ActionCommand)GetValue(MoveUpEffectCommandProperty); }
            set { SetValue(MoveUpEffectCommandProperty, value); }
        }
        /// <summary>
        /// Set in the constructor; the button can run only while an effect is current and no
        /// selected effect sits at index 0.
        /// </summary>
        public static readonly DependencyProperty MoveUpEffectCommandProperty =
            DependencyProperty.Register(nameof(MoveUpEffectCommand), typeof(ActionCommand), typeof(VideoEffectSelector), new PropertyMetadata(null));

        public ActionCommand MoveDownEffectCommand
        {
            get { return (ActionCommand)GetValue(MoveDownEffectCommandProperty); }
            set { SetValue(MoveDownEffectCommandProperty, value); }
        }
        /// <summary>
        /// Set in the constructor; the button can run only while an effect is current and no
        /// selected effect is the last entry of Effects.
        /// </summary>
        public static readonly DependencyProperty MoveDownEffectCommandProperty =
            DependencyProperty.Register(nameof(MoveDownEffectCommand), typeof(ActionCommand), typeof(VideoEffectSelector), new PropertyMetadata(null));

        public ActionCommand RemoveEffectCommand
        {
            get { return (ActionCommand)GetValue(RemoveEffectCommandProperty); }
            set { SetValue(RemoveEffectCommandProperty, value); }
        }
        public static readonly DependencyProperty RemoveEffectCommandProperty =
            DependencyProperty.Register(nameof(RemoveEffectCommand), typeof(ActionCommand), typeof(VideoEffectSelector), new PropertyMetadata(null));

        public ActionCommand SaveAsTemplateCommand
        {
            get { return (ActionCommand)GetValue(SaveAsTemplateCommandProperty); }
            set { SetValue(SaveAsTemplateCommandProperty, value); }
        }
        public static readonly DependencyProperty SaveAsTemplateCommandProperty =
            DependencyProperty.Register(nameof(SaveAsTemplateCommand), typeof(ActionCommand), typeof(VideoEffectSelector), new PropertyMetadata(null));

        public ActionCommand SetToDefaultEffectCommand
        {
            get { return (ActionCommand)GetValue(SetToDefaultEffectCommandProperty); }
            set { SetValue(SetToDefaultEffectCommandProperty, value); }
        }
        public static readonly DependencyProperty SetToDefaultEffectCommandProperty =
            DependencyProperty.Register(nameof(SetToDefaultEffectCommand), typeof(ActionCommand), typeof(VideoEffectSelector), new PropertyMetadata(null));

        public ImmutableList<IVideoEffect> Effects
        {
            get { return (ImmutableList<IVideoEffect>)GetValue(EffectsProperty); }
            set { SetValue(EffectsProperty, value); }
        }
        /// <summary>
        /// The default is a shared empty immutable list, so index lookups and Count work before any
        /// binding supplies a list.
        /// </summary>
        public static readonly DependencyProperty EffectsProperty =
            DependencyProperty.Register(nameof(Effects), typeof(ImmutableList<IVideoEffect>), typeof(VideoEffectSelector), new PropertyMetadata(ImmutableList.Create<IVideoEffect>()));

        public IVideoEffect? CurrentEffect
        {
            get { return (IVideoEffect?)GetValue(CurrentEffectProperty); }
            set { SetValue(CurrentEffectProperty, value); }
        }
        /// <summary>
        /// The callback keeps dependent state in step with the current effect. UpdateRemarkBinding
        /// must run after UpdateTargetEffects because it builds its binding from TargetEffects.
        /// </summary>
        public static readonly DependencyProperty CurrentEffectProperty =
            DependencyProperty.Register(nameof(CurrentEffect), typeof(IVideoEffect), typeof(VideoEffectSelector), new PropertyMetadata(null, (s, a) =>
            {
                if (s is VideoEffectSelector selector)
                {
                    selector.UpdateCommands();
                    selector.UpdateTargetEffects();
                    selector.UpdateRemarkBinding();
                }
            }));

        /// <summary>
        /// Raw selection mirrored from the list box's SelectionChanged events; it may still hold
        /// effects that have left Effects.
        /// </summary>
        readonly List<IVideoEffect> selectedEffects = [];

        /// <summary>
        /// Intersect drops selected effects that are no longer in Effects and removes duplicates,
        /// so every command sees only live, distinct entries.
        /// </summary>
        public IEnumerable<IVideoEffect> SelectedEffects => selectedEffects.Intersect(Effects);

        public MessageBoxViewModel MessageBoxViewModel { get; } = new MessageBoxViewModel();

        /// <summary>
        /// A single popup instance is reused for every opening of the add menu, so its filter,
        /// search text and selection must be reset after each use.
        /// </summary>
        private readonly SelectVideoEffectPopup popup = new();

        /// <summary>
        /// Raised before a change to the effect lists and matched by EndEdit afterwards; the popup
        /// handler and the edit forwarding raise them on this control's behalf.
        /// </summary>
        public event EventHandler? BeginEdit;

        public event EventHandler? EndEdit;

        public bool IsEffectItem { get; set; }

        public ActionCommand CutEffectCommand
        {
            get { return (ActionCommand)GetValue(CutEffectCommandProperty); }
            set { SetValue(CutEffectCommandProperty, value); }
        }
        public static readonly DependencyProperty CutEffectCommandProperty =
            DependencyProperty.Register(nameof(CutEffectCommand), typeof(ActionCommand), typeof(VideoEffectSelector), new PropertyMetadata(null));

        public ActionCommand CopyEffectCommand
        {
            get { return (ActionCommand)GetValue(CopyEffectCommandProperty); }
            set { SetValue(CopyEffectCommandProperty, value); }
        }
        public static readonly DependencyProperty CopyEffectCommandProperty =
            DependencyProperty.Register(nameof(CopyEffectCommand), typeof(ActionCommand), typeof(VideoEffectSelector), new PropertyMetadata(null));

        public ActionCommand PasteEffectCommand
        {
            get { return (ActionCommand)GetValue(PasteEffectCommandProperty); }
            set { SetValue(PasteEffectCommandProperty, value); }
        }
        public static readonly DependencyProperty PasteEffectCommandProperty =
            DependencyProperty.Register(nameof(PasteEffectCommand), typeof(ActionCommand), typeof(VideoEffectSelector), new PropertyMetadata(null));

        public ActionCommand CloneEffectCommand
        {
            get { return (ActionCommand)GetValue(CloneEffectCommandProperty); }
            set { SetValue(CloneEffectCommandProperty, value); }
        }
        public static readonly DependencyProperty CloneEffectCommandProperty =
            DependencyProperty.Register(nameof(CloneEffectCommand), typeof(ActionCommand), typeof(VideoEffectSelector), new PropertyMetadata(null));

        public ItemProperty[] ItemProperties
        {
            get { return (ItemProperty[])GetValue(ItemPropertiesProperty); }
            set { SetValue(ItemPropertiesProperty, value); }
        }
        /// <summary>
        /// A new set of items changes which entries match the current effect, so the target list
        /// and the remark binding are rebuilt.
        /// </summary>
        public static readonly DependencyProperty ItemPropertiesProperty =
            DependencyProperty.Register(nameof(ItemProperties), typeof(ItemProperty[]), typeof(VideoEffectSelector), new PropertyMetadata(Array.Empty<ItemProperty>(), (s, a) =>
            {
                if (s is VideoEffectSelector selector)
                {
                    selector.UpdateTargetEffects();
                    selector.UpdateRemarkBinding();
                }
            }));

        public IVideoEffect[] TargetEffects
        {
            get { return (IVideoEffect[])GetValue(TargetEffectsProperty); }
            set { SetValue(TargetEffectsProperty, value); }
        }
        /// <summary>
        /// Holds, for each item, the effect at the current effect's index whose type matches it;
        /// UpdateTargetEffects rebuilds it.
        /// </summary>
        public static readonly DependencyProperty TargetEffectsProperty =
            DependencyProperty.Register(nameof(TargetEffects), typeof(IVideoEffect[]), typeof(VideoEffectSelector), new PropertyMetadata(Array.Empty<IVideoEffect>()));

        public ICommand ResizeListCommand
        {
            get { return (ICommand)GetValue(ResizeListCommandProperty); }
            set { SetValue(ResizeListCommandProperty, value); }
        }
        public static readonly DependencyProperty ResizeListCommandProperty =
            DependencyProperty.Register(nameof(ResizeListCommand), typeof(ICommand), typeof(VideoEffectSelector), new PropertyMetadata(null));

        public ICommand ResetListSplitterCommand
        {
            get { return (ICommand)GetValue(ResetListSplitterCommandProperty); }
            set { SetValue(ResetListSplitterCommandProperty, value); }
        }
        public static readonly DependencyProperty ResetListSplitterCommandProperty =
            DependencyProperty.Register(nameof(ResetListSplitterCommand), typeof(ICommand), typeof(VideoEffectSelector), new PropertyMetadata(null));

        /// <summary>
        /// One clipboard is shared by all instances, so effects copied in one selector can be
        /// pasted into another.
        /// </summary>
        private static readonly EffectClipboard<IVideoEffect> Clipboard = new(DataObjectFormatHandler.YMM4JsonKeys.VideoEffects);

        public VideoEffectSelector()
        {
            InitializeComponent();

            // The moved entries are found by position and type rather than by reference, so the
            // same move applies to every item whose list lines up with the displayed one.
            MoveUpEffectCommand = new ActionCommand(_ => CurrentEffect is not null && !SelectedEffects.Any(effect => Effects.IndexOf(effect) == 0), _ =>
            {
                if (CurrentEffect is null)
                {
                    return;
                }

                BeginEdit?.Invoke(this, EventArgs.Empty);

                // Each selected effect is recorded as its index in Effects plus its runtime type;
                // every target list is checked against these pairs.
                var indexAndTypes = SelectedEffects.Select(effect => (index: Effects.IndexOf(effect), type: effect.GetType())).ToList();
                for (int i = ItemProperties.Length - 1; 0 <= i; i--)
                {
                    var effects = ItemProperties[i].GetValue<ImmutableList<IVideoEffect>>();
                    if (effects is not null)
                    {
                        bool works = true;
                        foreach (var indexAndType in indexAndTypes)
                        {
                            var index = indexAndType.index;
                            var type = indexAndType.type;

                            // A list is skipped entirely if any selected position is missing or
                            // holds a different type, so items whose lists differ from the
                            // displayed one stay untouched.
                            if (effects.Count <= index || effects[index].GetType() != type)
                            {
                                works = false;
                                break;
                            }
                        }

                        if (works)
                        {
                            var builder = effects.ToBuilder();
                            // Ascending order is required. For [a,b,c,d] with c and d selected,
                            // moving index 2 and then 3 gives [a,c,b,d] and then [a,c,d,b].
                            // Descending order would move d first and then move d again, giving
                            // [a,d,b,c].
                            foreach (var index in indexAndTypes.Select(x => x.index).Order().ToList())
                            {
                                var item = builder[index];
                                builder.RemoveAt(index);
                                builder.Insert(index - 1, item);
                            }

                            ItemProperties[i].SetValue(builder.ToImmutable());
                        }
                    }
                }

                EndEdit?.Invoke(this, EventArgs.Empty);
                // Positions changed, so the first or last boundary that guards these commands may
                // now be reached.
                UpdateCommands();
            });
            MoveDownEffectCommand = new ActionCommand(_ => CurrentEffect is not null && !SelectedEffects.Any(effect => Effects.IndexOf(effect) == Effects.Count - 1), _ =>
            {
                if (CurrentEffect is null)
                {
                    return;
                }

                BeginEdit?.Invoke(this, EventArgs.Empty);

                var indexAndTypes = SelectedEffects.Select(effect => (index: Effects.IndexOf(effect), type: effect.GetType())).ToList();
                for (int i = 0; i < ItemProperties.Length; i++)
                {
                    var effects = ItemProperties[i].GetValue<ImmutableList<IVideoEffect>>();
                    if (effects is not null)
                    {
                        bool works = true;
                        foreach (var indexAndType in indexAndTypes)
                        {
                            var index = indexAndType.index;
                            var type = indexAndType.type;

                            // Besides matching index and type, a list is also skipped if a
                            // selected position is already its last entry, because it cannot move
                            // down.
                            if (effects.Count <= index || effects[index].GetType() != type || effects.Count - 1 == index)
                            {
                                works = false;
                                break;
                            }
                        }

                        if (works)
                        {
                            var builder = effects.ToBuilder();
                            // Descending order mirrors the move-up case. For [a,b,c,d] with a and
                            // b selected, b goes to index 2 first and then a to index 1, giving
                            // [c,a,b,d].
                            foreach (var index in indexAndTypes.Select(x => x.index).OrderDescending().ToList())
                            {
                                var item = builder[index];
                                builder.RemoveAt(index);
                                builder.Insert(index + 1, item);
                            }

                            ItemProperties[i].SetValue(builder.ToImmutable());
                        }
                    }
                }

                EndEdit?.Invoke(this, EventArgs.Empty);
                UpdateCommands();
            });
            RemoveEffectCommand = new ActionCommand(_ => CurrentEffect is not null, _ =>
            {
                if (CurrentEffect is null)
                {
                    return;
                }

                BeginEdit?.Invoke(this, EventArgs.Empty);

                // The current effect's position is remembered before the removal so a neighbour
                // can become current afterwards.
                var index = Effects.IndexOf(CurrentEffect);
                var selectedEffectsIndexAndType = SelectedEffects.Select(effect => (index: Effects.IndexOf(effect), type: effect.GetType())).ToList();
                for (int i = ItemProperties.Length - 1; 0 <= i; i--)
                {
                    var effects = ItemProperties[i].GetValue<ImmutableList<IVideoEffect>>();
                    if (effects is not null)
                    {
                        bool works = true;
                        foreach (var indexAndType in selectedEffectsIndexAndType)
                        {
                            var index2 = indexAndType.index;
                            var type2 = indexAndType.type;
                            if (effects.Count <= index2 || effects[index2].GetType() != type2)
                            {
                                works = false;
                                break;
                            }
                        }

                        if (works)
                        {
                            // The entries to delete are chosen by their position in this item's
                            // list. RemoveRange then removes them from the builder by value.
                            var removeTargetEffects = effects.Where(effect => selectedEffectsIndexAndType.Any(x => x.index == effects.IndexOf(effect))).ToList();
                            var builder = effects.ToBuilder();
                            builder.RemoveRange(removeTargetEffects);
                            ItemProperties[i].SetValue(builder.ToImmutable());
                        }
                    }
                }

                // Effects is read again after the writes. With [a,b,c] and b current at index 1,
                // removing b leaves c current. Removing c at index 2 leaves b current, because
                // index 2 is then past the end. An index of -1 falls back to the first entry.
                CurrentEffect = index < 0 ? Effects.FirstOrDefault() : index < Effects.Count ? Effects[index] : Effects.LastOrDefault();

                EndEdit?.Invoke(this, EventArgs.Empty);
                UpdateCommands();
            });
            // Saves the selected effects, in list order, as a named template in the effect
            // settings and persists them right away.
            SaveAsTemplateCommand = new ActionCommand(_ => CurrentEffect is not null, _ =>
            {
                if (CurrentEffect is null)
                {
                    return;
                }

                var templateFactories = EffectFactories.VideoEffectTemplateFactories.ToList();
                // The editor is offered the existing template names and categories. The category
                // choices merge non-obsolete effect categories with template categories, leave out
                // the plugin category name, remove duplicates and sort with CompareText.
                var viewModel = new EffectTemplateEditorViewModel(Texts.EffectTemplateEditorPlaceHolder, Texts.EffectTypeListCategoryColumnHeader, templateFactories.Select(x => (x.Name, x.CategoryText)), EffectFactories.VideoEffectFactories.Where(x => !x.IsObsolete).SelectMany(x => x.Categories).Concat(templateFactories.SelectMany(x => x.Categories)).Where(x => x != Texts.PluginEffectCategoryName).Distinct().OrderBy(x => x, new CompareText()));
                var window = new Window
                {
                    DataContext = viewModel,
                    Owner = Window.GetWindow(this),
                    Content = new EffectTemplateEditorView(),
                };
                window.ShowDialog();
                var name = viewModel.Result;
                // Closing the dialog without a name cancels the save.
                if (string.IsNullOrEmpty(name))
                {
                    return;
                }

                var template = SettingsBase<EffectSettings>.Default.EffectTemplate.FirstOrDefault(x => x.Name == name);
                if (template != null)
                {
                    // An existing template with the same name is replaced only after the user
                    // confirms; Cancel is the default answer.
                    if (MessageBoxViewModel.Show(Texts.OverwriteMessage, Texts.ConfirmationDialogTitle, MessageBoxButton.OKCancel, MessageBoxImage.None, MessageBoxResult.Cancel) != MessageBoxResult.OK)
                    {
                        return;
                    }
                    SettingsBase<EffectSettings>.Default.EffectTemplate.Remove(template);
                }
                // The category text typed in the dialog is parsed against the video effect
                // categories before the template is stored.
                SettingsBase<EffectSettings>.Default.EffectTemplate.Add(new EffectTemplate<IVideoEffect>(name, SelectedEffects.OrderBy(effect => Effects.IndexOf(effect))) { Categories = EffectTypeGrouping.ParseTemplateCategoryText(viewModel.ResultCategoryText, typeof(VideoEffectCategories)) });
                SettingsBase<EffectSettings>.Default.Save();
            });
            SetToDefaultEffectCommand = new ActionCommand(_ => CurrentEffect is not null, _ =>
            {
                if (CurrentEffect is null)
                {
                    return;
                }

                // Only the current effect is saved as the default, even when several effects are
                // selected.
                SettingsBase<EffectSettings>.Default.SaveAsDefault(CurrentEffect);
                MessageBoxViewModel.Show(Texts.SetToDefaultSavedMessage);
            });
            CutEffectCommand = new ActionCommand(_ => CurrentEffect is not null, _ =>
            {
                // The selection is copied in list order, not in click order, and the existing
                // remove command then deletes it. Removal therefore also runs that command's
                // begin/end edit and its choice of the next current effect.
                var effects = SelectedEffects.OrderBy(effect => Effects.IndexOf(effect)).ToArray();
                Clipboard.Copy(effects);

                RemoveEffectCommand.Execute(null);

                UpdateCommands();
            });
            CopyEffectCommand = new ActionCommand(_ => CurrentEffect is not null, _ =>
            {
                var effects = SelectedEffects.OrderBy(effect => Effects.IndexOf(effect)).ToArray();
                Clipboard.Copy(effects);

                UpdateCommands();
            });
            PasteEffectCommand = new ActionCommand(_ => Clipboard.HasValue, _ =>
            {
                if (!Clipboard.HasValue)
                {
                    return;
                }

                BeginEdit?.Invoke(this, EventArgs.Empty);

                // IndexOf returns -1 when no effect is current, and pasted effects are then
                // appended. Otherwise they go in before the current effect.
                var index = Effects.IndexOf(CurrentEffect);
                for (int i = 0; i < ItemProperties.Length; i++)
                {
                    var effects = ItemProperties[i].GetValue<ImmutableList<IVideoEffect>>();
                    // Count > -1 always holds, so when appending every non-null list receives the
                    // paste. When inserting, only lists that reach the insertion point do.
                    if (effects is not null && effects.Count > index)
                    {
                        if (index == -1)
                        {
                            // Paste is called once per target list, and a null result is treated
                            // as an empty list.
                            ItemProperties[i].SetValue(effects.AddRange(Clipboard.Paste() ?? []));
                        }
                        else
                        {
                            ItemProperties[i].SetValue(effects.InsertRange(index, Clipboard.Paste() ?? []));
                        }
                    }
                }

                // After an insert at position k, the first pasted effect sits at k and becomes
                // current. After an append, skipIndex is 0, so the first entry of the list becomes
                // current.
                var skipIndex = index < 0 ? 0 : index;
                CurrentEffect = 0 <= skipIndex && skipIndex < Effects.Count ? Effects[skipIndex] : Effects.LastOrDefault();

                EndEdit?.Invoke(this, EventArgs.Empty);
                UpdateCommands();
            });
            CloneEffectCommand = new ActionCommand(_ => CurrentEffect is not null, _ =>
            {
                // Unlike the guard above, this command returns when nothing is selected, because
                // Max below needs at least one index.
                if (!SelectedEffects.Any())
                {
                    return;
                }

                BeginEdit?.Invoke(this, EventArgs.Empty);

                var indexAndTypes = SelectedEffects.Select(effect => (index: Effects.IndexOf(effect), type: effect.GetType())).ToList();
                // Clones go right after the last selected entry. With selected indices 1 and 3,
                // insertIndex is 4 and the copies of entries 1 and 3 are inserted there in that
                // order.
                var insertIndex = indexAndTypes.Select(x => x.index).Max() + 1;
                for (int i = 0; i < ItemProperties.Length; i++)
                {
                    var effects = ItemProperties[i].GetValue<ImmutableList<IVideoEffect>>();
                    // A list must reach insertIndex so that InsertRange has a valid position, and
                    // it must also match every selected index and type.
                    if (effects is not null && effects.Count >= insertIndex)
                    {
                        bool works = true;
                        foreach (var indexAndType in indexAndTypes)
                        {
                            var index = indexAndType.index;
                            var type = indexAndType.type;

                            if (effects.Count <= index || effects[index].GetType() != type)
                            {
                                works = false;
                                break;
                            }
                        }

                        if (works)
                        {
                            var builder = effects.ToBuilder();
                            var originalEffects = SelectedEffects.OrderBy(effect => Effects.IndexOf(effect)).ToList();
                            // Fresh JSON clones are made from the displayed selection for each
                            // target list, so no two items share the same effect objects.
                            var cloneEffects = originalEffects.OfType<IVideoEffect>().Select(x => Json.Json.GetClone(x)).ToList()!;
                            builder.InsertRange(insertIndex, cloneEffects);
                            ItemProperties[i].SetValue(builder.ToImmutable());
                        }
                    }
                }

                EndEdit?.Invoke(this, EventArgs.Empty);
                UpdateCommands();
            });
            ResizeListCommand = new ActionCommand(_ => true, arg =>
            {
                // Only drag parameters are handled; any other argument is ignored.
                if (arg is not DragBehavior.DragCommandParameter parameter) { return; }
                double delta = parameter.Delta.Y;
                double oldHeight = SettingsBase<EffectEditorSettings>.Default.VideoEditorSize.ListHeight;
                SettingsBase<EffectEditorSettings>.Default.VideoEditorSize.ListHeight += delta;
                // The stored height is read back, so only the change that actually took effect is
                // subtracted from the splitter offset. Height plus offset therefore stays constant
                // during the drag.
                double appliedDelta = SettingsBase<EffectEditorSettings>.Default.VideoEditorSize.ListHeight - oldHeight;
                SettingsBase<EffectEditorSettings>.Default.VideoEditorSize.ListSplitterOffset -= appliedDelta;
            });
            ResetListSplitterCommand = new ActionCommand(_ => true, _ =>
            {
                SettingsBase<EffectEditorSettings>.Default.VideoEditorSize.ResetListSplitterOffset();
            });
        }

        /// <summary>
        /// Raises CanExecuteChanged on every command that has been created. The null-conditional
        /// calls allow this to run before the constructor has assigned them, for example from the
        /// CurrentEffect callback.
        /// </summary>
        public void UpdateCommands()
        {
            MoveUpEffectCommand?.RaiseCanExecuteChanged();
            MoveDownEffectCommand?.RaiseCanExecuteChanged();
            RemoveEffectCommand?.RaiseCanExecuteChanged();
            SaveAsTemplateCommand?.RaiseCanExecuteChanged();
            SetToDefaultEffectCommand?.RaiseCanExecuteChanged();
            CutEffectCommand?.RaiseCanExecuteChanged();
            CopyEffectCommand?.RaiseCanExecuteChanged();
            PasteEffectCommand?.RaiseCanExecuteChanged();
            CloneEffectCommand?.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Collects, from each item's list, the entry at the current effect's position whose
        /// runtime type matches it exactly. Items whose lists are shorter or hold another type
        /// there are skipped.
        /// </summary>
        private void UpdateTargetEffects()
        {
            if (CurrentEffect is null || ItemProperties is null)
            {
                TargetEffects = [];
                return;
            }

            int index = Effects.IndexOf(CurrentEffect);
            // The current effect may no longer be in Effects, for example after the list was
            // replaced; no targets are chosen then.
            if (index < 0)
            {
                TargetEffects = [];
                return;
            }

            var type = CurrentEffect.GetType();
            var result = new List<IVideoEffect>();
            foreach (var property in ItemProperties)
            {
                var list = property.GetValue<ImmutableList<IVideoEffect>>();
                if (list is not null && list.Count > index)
                {
                    var effect = list[index];
                    if (effect is not null && effect.GetType() == type)
                    {
                        result.Add(effect);
                    }
                }
            }

            // A new array is assigned every time, so bindings to TargetEffects are notified even
            // if the contents are the same.
            TargetEffects = [.. result];
        }

        private void UpdateRemarkBinding()
        {
            // Every target effect is expected to expose a public Remark property, which is looked
            // up by reflection; the null-forgiving operator asserts that it exists.
            var remarkProperties = TargetEffects.Select(x => new ItemProperty(x, x, x.GetType().GetProperty("Remark")!)).ToArray();

            // With no targets the remark box is disabled and hidden, and its old binding is
            // cleared so it cannot write to effects that are no longer current.
            if (remarkProperties.Length == 0)
            {
                remarkTextBox.IsEnabled = false;
                remarkGrid.Visibility = Visibility.Collapsed;
                BindingOperations.ClearBinding(remarkTextBox, TextEditor.TextProperty);
                return;
            }

            remarkTextBox.IsEnabled = true;
            remarkGrid.Visibility = Visibility.Visible;
            // One binding spans all target effects, so editing the remark updates the same effect
            // in every item.
            var binding = ItemPropertiesBinding.Create2(remarkProperties);
            // The PropertyChanged trigger writes each keystroke to the effects instead of waiting
            // for focus loss.
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            remarkTextBox.SetBinding(TextEditor.TextProperty, binding);
        }

        /// <summary>
        /// Forwards edit notifications from the embedded effect editor, so listeners only need to
        /// subscribe to this control.
        /// </summary>
        private void Editor_BeginEdit(object sender, EventArgs e)
        {
            BeginEdit?.Invoke(this, EventArgs.Empty);
        }

        private void Editor_EndEdit(object sender, EventArgs e)
        {
            EndEdit?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Opens the add-effect popup and previews the chosen effect live. It loops until the popup
        /// closes, inserting the current choice into the saved lists, and it raises BeginEdit at
        /// the start and EndEdit exactly once at the end.
        /// </summary>
        private async void Button_Click(object sender, RoutedEventArgs e)
        {
            BeginEdit?.Invoke(this, EventArgs.Empty);

            popup.PlacementTarget = sender as UIElement;
            popup.IsEffectItem = IsEffectItem;
            // The popup's open state follows the sender's IsChecked, so unchecking the sender
            // closes the popup and ends the loop below.
            popup.SetBinding(Popup.IsOpenProperty, new Binding("IsChecked") { Source = sender });
            var categories = popup.EffectFilters;
            // The filter from the previous opening is restored when its display text still exists;
            // otherwise the first filter is used, so EffectFilters must not be empty.
            popup.SelectedEffectFilter = categories.FirstOrDefault(x => x.Display == selectedEffectCategoryCache) ?? categories.First();
            popup.searchbox.Focus();

            // Several close paths can run, so this flag lets the local EndEdit raise the event at
            // most once; the final call after the loop is then a no-op.
            bool isEditing = true;
            var window = Window.GetWindow(this);
            void EndEdit()
            {
                if (isEditing)
                {
                    this.EndEdit?.Invoke(this, EventArgs.Empty);
                }
                isEditing = false;
            }
            void Popup_MouseDown(object s, MouseButtonEventArgs a)
            {
                // Marking the preview mouse-down as handled consumes the click that closes the
                // popup, so it does not also act on the window content.
                a.Handled = true;
                popup.IsOpen = false;
                EndEdit();
            }
            void Window_Deactivated(object? s, EventArgs a)
            {
                popup.IsOpen = false;
                EndEdit();
            }
            void Window_IsVisibleChanged(object s, DependencyPropertyChangedEventArgs a)
            {
                popup.IsOpen = false;
                EndEdit();
            }
            // These handlers are attached to the owning window only for the popup's lifetime and
            // are detached after the loop.
            window.PreviewMouseDown += Popup_MouseDown;
            window.Deactivated += Window_Deactivated;
            window.IsVisibleChanged += Window_IsVisibleChanged;

            EffectSelectorItemBase<IVideoEffect>? selectedEffectByPopup = null;
            int insertedEffectCount = 0;
            // New effects go right after the current effect, or at the end when none is current.
            // With three effects and the second current, index is 2.
            int index = CurrentEffect is null ? Effects.Count : Effects.IndexOf(CurrentEffect) + 1;
            // Each long-enough item's list is saved before any preview. Every preview starts from
            // these copies, so choosing another effect replaces the earlier preview instead of
            // adding to it.
            var targetAndEffectBackups = ItemProperties.Select(p => (p, effects: p.GetValue<ImmutableList<IVideoEffect>>())).Where(x => x.effects is not null && index <= x.effects.Count).Select(x => (x.p, x.effects!)).ToList();

            // Yielding lets the click finish and the popup open before polling starts; otherwise
            // IsOpen could still be false and the loop would never run.
            await Task.Yield();
            while (popup.IsOpen)
            {
                if (popup.SelectedEffect is not null && popup.SelectedEffect != selectedEffectByPopup)
                {
                    selectedEffectByPopup = popup.SelectedEffect;
                    foreach (var (target, effects) in targetAndEffectBackups)
                    {
                        var builder = effects.ToBuilder();
                        // Effects are created separately for each target so that items never share
                        // instances. The count from the last target is used for choosing the
                        // current effect.
                        var addEffects = selectedEffectByPopup.CreateEffects();
                        insertedEffectCount = addEffects.Count();
                        builder.InsertRange(index, addEffects);
                        target.SetValue(builder.ToImmutable());
                    }

                    // The last inserted effect becomes current. With index 2 and one inserted
                    // effect, skipIndex is 2; if that is out of range the last entry is used.
                    var skipIndex = index + insertedEffectCount - 1;
                    CurrentEffect = 0 <= skipIndex && skipIndex < Effects.Count ? Effects[skipIndex] : Effects.LastOrDefault();
                }
                else if (popup.SelectedEffect is null && selectedEffectByPopup is not null)
                {
                    // Clearing the choice restores every saved list exactly, which undoes the
                    // preview.
                    foreach (var (target, effects) in targetAndEffectBackups)
                    {
                        target.SetValue(effects);
                    }

                    // The entry just before the insertion point becomes current again; when
                    // inserting at 0, skipIndex is -1 and the first entry is chosen.
                    var skipIndex = index - 1;
                    CurrentEffect = 0 <= skipIndex && skipIndex < Effects.Count ? Effects[skipIndex] : Effects.FirstOrDefault();

                    selectedEffectByPopup = null;
                    insertedEffectCount = 0;
                }
                else 
                {
                    // With no change in the choice, the loop polls about thirty times a second.
                    await Task.Delay(33);
                }
            }

            if (selectedEffectByPopup is not null)
            {
                // Only the choice still in place when the popup closes is recorded as recently
                // used; one that was cleared leaves selectedEffectByPopup null.
                SettingsBase<EffectSettings>.Default.AddRecentVideoEffect(selectedEffectByPopup.Id);
            }
            EndEdit();

            selectedEffectCategoryCache = popup.SelectedEffectFilter?.Display;

            window.PreviewMouseDown -= Popup_MouseDown;
            window.Deactivated -= Window_Deactivated;
            window.IsVisibleChanged -= Window_IsVisibleChanged;

            // The popup is reused, so its selection and search text are cleared for the next
            // opening; the filter is kept and restored from the cache.
            popup.SelectedEffect = null;
            popup.searchbox.Text = string.Empty;
        }

        /// <summary>
        /// Keeps the raw selection in step with the list box. Removal works by reference, and the
        /// command states are refreshed because most commands depend on the selection.
        /// </summary>
        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems is not null)
            {
                foreach (IVideoEffect item in e.AddedItems)
                {
                    selectedEffects.Add(item);
                }
            }
            if (e.RemovedItems is not null)
            {
                foreach (IVideoEffect item in e.RemovedItems)
                {
                    selectedEffects.Remove(item);
                }
            }

            UpdateCommands();
        }

        private void ListBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // While the list has focus and something is selected, the editor area is held at least
            // at its current height; losing focus releases this limit.
            if (!SelectedEffects.Any()) { return; }
            effectEditorGrid.MinHeight = effectEditorGrid.ActualHeight;
        }

        private void ListBox_LostFocus(object sender, RoutedEventArgs e)
        {
            effectEditorGrid.MinHeight = 0;
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (sender is not CheckBox checkBox) { return; }
            if (checkBox.DataContext is not IVideoEffect effect) { return; }
            // The handler does nothing when the effect already has the box's state, so no empty
            // BeginEdit/EndEdit pair is raised. A null IsChecked counts as unchecked.
            if (effect.IsEnabled == (checkBox.IsChecked ?? false)) { return; }

            BeginEdit?.Invoke(this, EventArgs.Empty);

            // The same position and exact type are looked up in each item's list, and the flag is
            // set on those effect objects directly instead of writing a new list.
            int index = Effects.IndexOf(effect);
            var type = effect.GetType();
            var enabled = checkBox.IsChecked ?? false;

            for (int i = 0; i < ItemProperties.Length; i++)
            {
                var effects = ItemProperties[i].GetValue<ImmutableList<IVideoEffect>>();
                if (effects is not null && effects.Count > index)
                {
                    var effect2 = effects[index];
                    if (effect2 is not null && effect2.GetType() == type)
                    {
                        effect2.IsEnabled = enabled;
                    }
                }
            }

            EndEdit?.Invoke(this, EventArgs.Empty);
        }

        public void SelectFirstItem()
        {
            // Effects may be null here only if it was set to null; the current effect is then
            // cleared.
            CurrentEffect = Effects?.FirstOrDefault();
        }

        public void SetEditorInfo(IEditorInfo info)
        {
            effectEditor.SetEditorInfo(info);
        }

        /// <summary>
        /// Command states are refreshed when the menu opens, because the paste state depends on the
        /// clipboard, which can change without any event reaching this control.
        /// </summary>
        private void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            UpdateCommands();
        }
    }
}
