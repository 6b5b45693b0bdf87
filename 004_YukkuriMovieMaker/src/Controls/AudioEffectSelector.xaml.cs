/*
 * Edits a chain of audio effects shared by one or more items. Effects is the chain shown in the
 * list, and ItemProperties holds each item's own effect list, which is where edits are written.
 * Move, remove, paste, clone, enable and popup insertion find the matching entry in each item list
 * by the selected effect's index in Effects, and mostly also by its runtime type. They then
 * replace that list with a new immutable one, raising BeginEdit before and EndEdit after. Setting
 * CurrentEffect or ItemProperties recomputes TargetEffects and rebinds the remark box, and
 * UpdateCommands refreshes the commands' enabled state after selection or list changes.
 */
using System.Collections.Immutable;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Microsoft.Xaml.Behaviors;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Json;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Resources;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.ViewModels;
using YukkuriMovieMaker.Views.Behaviors;
using YukkuriMovieMaker.Views.Converters;

namespace YukkuriMovieMaker.Controls
{
    /// <summary>
    /// AudioEffectSelector.xaml の相互作用ロジック
    /// </summary>
    public partial class AudioEffectSelector : UserControl, IPropertyEditorControl2
    {
        /// <summary>
        /// The command objects behind these properties are created in the constructor, and their
        /// can-execute state is refreshed only through UpdateCommands.
        /// </summary>
        public ActionCommand MoveUpEffectCommand
        {
            get { return (ActionCommand)GetValue(MoveUpEffectCommandProperty); }
            set { SetValue(MoveUpEffectCommandProperty, value); }
        }

        public static readonly DependencyProperty MoveUpEffectCommandProperty =
            DependencyProperty.Register(nameof(MoveUpEffectCommand), typeof(ActionCommand), typeof(AudioEffectSelector), new PropertyMetadata());

        public ActionCommand MoveDownEffectCommand
        {
            get { return (ActionCommand)GetValue(MoveDownEffectCommandProperty); }
            set { SetValue(MoveDownEffectCommandProperty, value); }
        }

        public static readonly DependencyProperty MoveDownEffectCommandProperty =
            DependencyProperty.Register(nameof(MoveDownEffectCommand), typeof(ActionCommand), typeof(AudioEffectSelector), new PropertyMetadata());

        public ActionCommand RemoveEffectCommand
        {
            get { return (ActionCommand)GetValue(RemoveEffectCommandProperty); }
            set { SetValue(RemoveEffectCommandProperty, value); }
        }

        public static readonly DependencyProperty RemoveEffectCommandProperty =
            DependencyProperty.Register(nameof(RemoveEffectCommand), typeof(ActionCommand), typeof(AudioEffectSelector), new PropertyMetadata());

        public ActionCommand SaveAsTemplateCommand
        {
            get { return (ActionCommand)GetValue(SaveAsTemplateCommandProperty); }
            set { SetValue(SaveAsTemplateCommandProperty, value); }
        }

        public static readonly DependencyProperty SaveAsTemplateCommandProperty =
            DependencyProperty.Register(nameof(SaveAsTemplateCommand), typeof(ActionCommand), typeof(AudioEffectSelector), new PropertyMetadata());
        public ActionCommand SetToDefaultEffectCommand
        {
            get { return (ActionCommand)GetValue(SetToDefaultEffectCommandProperty); }
            set { SetValue(SetToDefaultEffectCommandProperty, value); }
        }

        public static readonly DependencyProperty SetToDefaultEffectCommandProperty =
            DependencyProperty.Register(nameof(SetToDefaultEffectCommand), typeof(ActionCommand), typeof(AudioEffectSelector), new PropertyMetadata());

        /// <summary>
        /// The displayed chain, whose indices are used to find matching entries in every item list.
        /// It defaults to an empty list so IndexOf and Count work before a value is set.
        /// </summary>
        public ImmutableList<IAudioEffect> Effects
        {
            get { return (ImmutableList<IAudioEffect>)GetValue(EffectsProperty); }
            set { SetValue(EffectsProperty, value); }
        }

        public static readonly DependencyProperty EffectsProperty =
            DependencyProperty.Register(nameof(Effects), typeof(ImmutableList<IAudioEffect>), typeof(AudioEffectSelector), new PropertyMetadata(ImmutableList<IAudioEffect>.Empty));

        public IAudioEffect? CurrentEffect
        {
            get { return (IAudioEffect?)GetValue(CurrentEffectProperty); }
            set { SetValue(CurrentEffectProperty, value); }
        }

        /// <summary>
        /// Changing the current effect refreshes command states, then TargetEffects, then the
        /// remark binding. The remark binding reads TargetEffects, so these two must run in this
        /// order.
        /// </summary>
        public static readonly DependencyProperty CurrentEffectProperty =
            DependencyProperty.Register(nameof(CurrentEffect), typeof(IAudioEffect), typeof(AudioEffectSelector), new PropertyMetadata(null, (s, a) =>
            {
                if (s is not AudioEffectSelector selector) return;

                selector.UpdateCommands();
                selector.UpdateTargetEffects();
                selector.UpdateRemarkBinding();
            }));

        /// <summary>
        /// Fed only by ListBox SelectionChanged; read through SelectedEffects.
        /// </summary>
        readonly List<IAudioEffect> selectedEffects = [];

        public MessageBoxViewModel MessageBoxViewModel { get; } = new();

        /// <summary>
        /// Intersect keeps selectedEffects' order (selection order), drops effects no longer in
        /// Effects and removes duplicates. Callers that need list order sort by Effects.IndexOf.
        /// </summary>
        public IEnumerable<IAudioEffect> SelectedEffects => selectedEffects.Intersect(Effects);

        /// <summary>
        /// A single popup per control, reused every time the add-effect button is clicked.
        /// </summary>
        readonly SelectAudioEffectPopup popup = new();
        /// <summary>
        /// Static, so all selector instances share one clipboard for the audio-effects JSON format.
        /// Copying in one selector enables pasting in another.
        /// </summary>
        private static readonly EffectClipboard<IAudioEffect> Clipboard = new(DataObjectFormatHandler.YMM4JsonKeys.AudioEffects);

        public event EventHandler? BeginEdit;
        public event EventHandler? EndEdit;

        public ActionCommand CutEffectCommand
        {
            get { return (ActionCommand)GetValue(CutEffectCommandProperty); }
            set { SetValue(CutEffectCommandProperty, value); }
        }

        public static readonly DependencyProperty CutEffectCommandProperty =
            DependencyProperty.Register(nameof(CutEffectCommand), typeof(ActionCommand), typeof(AudioEffectSelector), new PropertyMetadata());

        public ActionCommand CopyEffectCommand
        {
            get { return (ActionCommand)GetValue(CopyEffectCommandProperty); }
            set { SetValue(CopyEffectCommandProperty, value); }
        }

        public static readonly DependencyProperty CopyEffectCommandProperty =
            DependencyProperty.Register(nameof(CopyEffectCommand), typeof(ActionCommand), typeof(AudioEffectSelector), new PropertyMetadata());

        public ActionCommand PasteEffectCommand
        {
            get { return (ActionCommand)GetValue(PasteEffectCommandProperty); }
            set { SetValue(PasteEffectCommandProperty, value); }
        }

        public static readonly DependencyProperty PasteEffectCommandProperty =
            DependencyProperty.Register(nameof(PasteEffectCommand), typeof(ActionCommand), typeof(AudioEffectSelector), new PropertyMetadata());

        public ActionCommand CloneEffectCommand
        {
            get { return (ActionCommand)GetValue(CloneEffectCommandProperty); }
            set { SetValue(CloneEffectCommandProperty, value); }
        }

        public static readonly DependencyProperty CloneEffectCommandProperty =
            DependencyProperty.Register(nameof(CloneEffectCommand), typeof(ActionCommand), typeof(AudioEffectSelector), new PropertyMetadata());

        /// <summary>
        /// Display text of the popup's category filter when it last closed, restored on the next
        /// opening.
        /// </summary>
        string? selectedEffectCategoryCache;

        public ItemProperty[] ItemProperties
        {
            get { return (ItemProperty[])GetValue(ItemPropertiesProperty); }
            set { SetValue(ItemPropertiesProperty, value); }
        }

        /// <summary>
        /// Changing the item set recomputes TargetEffects and the remark binding, but not the
        /// command states.
        /// </summary>
        public static readonly DependencyProperty ItemPropertiesProperty =
            DependencyProperty.Register(nameof(ItemProperties), typeof(ItemProperty[]), typeof(AudioEffectSelector), new PropertyMetadata(Array.Empty<ItemProperty>(), (s, a) =>
            {
                if (s is not AudioEffectSelector selector) return;

                selector.UpdateTargetEffects();
                selector.UpdateRemarkBinding();
            }));

        public IAudioEffect[] TargetEffects
        {
            get { return (IAudioEffect[])GetValue(TargetEffectsProperty); }
            set { SetValue(TargetEffectsProperty, value); }
        }

        /// <summary>
        /// Effects from every item list that sit at the current effect's index and share its type.
        /// Empty when nothing matches.
        /// </summary>
        public static readonly DependencyProperty TargetEffectsProperty =
            DependencyProperty.Register(nameof(TargetEffects), typeof(IAudioEffect[]), typeof(AudioEffectSelector), new PropertyMetadata(Array.Empty<IAudioEffect>()));

        public ICommand ResizeListCommand
        {
            get { return (ICommand)GetValue(ResizeListCommandProperty); }
            set { SetValue(ResizeListCommandProperty, value); }
        }

        public static readonly DependencyProperty ResizeListCommandProperty =
            DependencyProperty.Register(nameof(ResizeListCommand), typeof(ICommand), typeof(AudioEffectSelector), new PropertyMetadata());

        public ICommand ResetListSplitterCommand
        {
            get { return (ICommand)GetValue(ResetListSplitterCommandProperty); }
            set { SetValue(ResetListSplitterCommandProperty, value); }
        }

        public static readonly DependencyProperty ResetListSplitterCommandProperty =
            DependencyProperty.Register(nameof(ResetListSplitterCommand), typeof(ICommand), typeof(AudioEffectSelector), new PropertyMetadata());

        public AudioEffectSelector()
        {
            InitializeComponent();

            // Disabled when any selected effect is already first in Effects. Executing shifts
            // every selected position up by one in each item list that matches the selection.
            MoveUpEffectCommand = new ActionCommand(
                _ => CurrentEffect != null && !SelectedEffects.Any(effect => Effects.IndexOf(effect) == 0),
                _ =>
                {
                    if (CurrentEffect == null) return;

                    // BeginEdit is raised before any list is replaced and EndEdit after all of
                    // them, so the whole move forms one edit.
                    BeginEdit?.Invoke(this, EventArgs.Empty);

                    // The selected effects' positions and types in Effects form the pattern that
                    // each item list must match.
                    var selectedEffectsIndexAndType = SelectedEffects
                        .Select(effect => (index: Effects.IndexOf(effect), type: effect.GetType()))
                        .ToList();

                    // Item lists are walked from last to first here. Only lists that match the
                    // pattern are changed; the others are left as they are.
                    for (int i = ItemProperties.Length - 1; 0 <= i; i--)
                    {
                        var effects = ItemProperties[i].GetValue<ImmutableList<IAudioEffect>>();
                        if (effects is null) continue;

                        var isAllMatch = true;
                        foreach (var (index, type) in selectedEffectsIndexAndType)
                        {
                            // A list that is too short, or has a different type at any selected
                            // index, is skipped entirely, so a list is never partly moved.
                            if (effects.Count <= index || effects[index].GetType() != type)
                            {
                                isAllMatch = false;
                                break;
                            }
                        }
                        if (isAllMatch)
                        {
                            var builder = effects.ToBuilder();
                            // Indices are processed in ascending order so that one move is not
                            // undone by the next. With [A,B,C] and B,C selected, moving index 1
                            // gives [B,A,C] and then moving index 2 gives [B,C,A]; descending
                            // order would give [C,A,B].
                            foreach (var index in selectedEffectsIndexAndType.Select(x => x.index).Order().ToList())
                            {
                                var effect = builder[index];
                                builder.RemoveAt(index);
                                builder.Insert(index - 1, effect);
                            }
                            ItemProperties[i].SetValue(builder.ToImmutable());
                        }
                    }
                    EndEdit?.Invoke(this, EventArgs.Empty);
                    // Refreshed because the moved effects may now be first in the list, which
                    // disables another move up.
                    UpdateCommands();
                });

            // Disabled when any selected effect is already last in Effects.
            MoveDownEffectCommand = new ActionCommand(
                _ => CurrentEffect != null && !SelectedEffects.Any(effect => Effects.IndexOf(effect) == Effects.Count - 1),
                _ =>
                {
                    if (CurrentEffect == null) return;

                    BeginEdit?.Invoke(this, EventArgs.Empty);

                    var selectedEffectsIndexAndType = SelectedEffects
                        .Select(effect => (index: Effects.IndexOf(effect), type: effect.GetType()))
                        .ToList();

                    for (int i = 0; i < ItemProperties.Length; i++)
                    {
                        var effects = ItemProperties[i].GetValue<ImmutableList<IAudioEffect>>();
                        if (effects is null) continue;

                        var isAllMatch = true;
                        foreach (var (index, type) in selectedEffectsIndexAndType)
                        {
                            // Unlike moving up, each item list is also checked so that no selected
                            // index is its last entry. After RemoveAt, inserting at index + 1
                            // would be past the end.
                            if (effects.Count <= index || effects[index].GetType() != type || effects.Count - 1 == index)
                            {
                                isAllMatch = false;
                                break;
                            }
                        }
                        if (isAllMatch)
                        {
                            var builder = effects.ToBuilder();
                            // Descending order keeps a block together. With [A,B,C] and A,B
                            // selected, moving index 1 gives [A,C,B] and then moving index 0 gives
                            // [C,A,B].
                            foreach (var index in selectedEffectsIndexAndType.Select(x => x.index).OrderDescending().ToList())
                            {
                                var effect = builder[index];
                                builder.RemoveAt(index);
                                builder.Insert(index + 1, effect);
                            }
                            ItemProperties[i].SetValue(builder.ToImmutable());
                        }
                    }
                    EndEdit?.Invoke(this, EventArgs.Empty);
                    UpdateCommands();
                });

            RemoveEffectCommand = new ActionCommand(
                _ => CurrentEffect != null,
                _ =>
                {
                    if (CurrentEffect == null) return;

                    BeginEdit?.Invoke(this, EventArgs.Empty);

                    // The current effect's position is remembered so the selection can stay at the
                    // same slot after removal.
                    var index = Effects.IndexOf(CurrentEffect);

                    var selectedEffectsIndexAndType = SelectedEffects
                        .Select(effect => (index: Effects.IndexOf(effect), type: effect.GetType()))
                        .ToList();

                    for (int i = ItemProperties.Length - 1; 0 <= i; i--)
                    {
                        var effects = ItemProperties[i].GetValue<ImmutableList<IAudioEffect>>();
                        if (effects is null) continue;

                        var isAllMatch = true;
                        foreach (var (selectedIndex, type) in selectedEffectsIndexAndType)
                        {
                            if (effects.Count <= selectedIndex || effects[selectedIndex].GetType() != type)
                            {
                                isAllMatch = false;
                                break;
                            }
                        }
                        if (isAllMatch)
                        {
                            // Entries are chosen by position rather than by identity with the
                            // displayed effects, so each item list loses its own effects at the
                            // selected indices.
                            var removeTargets = effects.Where(effect => selectedEffectsIndexAndType.Any(x => x.index == effects.IndexOf(effect))).ToList();
                            var builder = effects.ToBuilder();
                            builder.RemoveRange(removeTargets);
                            ItemProperties[i].SetValue(builder.ToImmutable());
                        }
                    }

                    // Effects is read again here. The effect now at the old position is chosen, or
                    // the last one if the list got shorter. For example, with four effects, the
                    // current at 3 and indices 2 and 3 removed, two remain and index 1 is
                    // selected. If the current effect was not in Effects, the first is chosen; an
                    // empty list gives null.
                    CurrentEffect = index < 0
                        ? Effects.FirstOrDefault()
                        : index < Effects.Count
                            ? Effects[index]
                            : Effects.LastOrDefault();

                    EndEdit?.Invoke(this, EventArgs.Empty);
                    UpdateCommands();
                });

            SaveAsTemplateCommand = new ActionCommand(
                _ => CurrentEffect != null,
                _ =>
                {
                    if (CurrentEffect == null) return;

                    // Materialized once because it is enumerated twice below, for names and for
                    // categories.
                    var templateFactories = EffectFactories.AudioEffectTemplateFactories.ToList();

                    // Category choices merge the categories of non-obsolete effects with those of
                    // existing templates, remove duplicates and the plugin category, and are
                    // sorted with CompareText.
                    var vm = new EffectTemplateEditorViewModel(Texts.EffectTemplateEditorPlaceHolder, Texts.EffectTypeListCategoryColumnHeader,
                                                               templateFactories.Select(x => (x.Name, x.CategoryText)),
                                                               EffectFactories.AudioEffectFactories
                                                                   .Where(x => !x.IsObsolete)
                                                                   .SelectMany(x => x.Categories)
                                                                   .Concat(templateFactories.SelectMany(x => x.Categories))
                                                                   .Distinct()
                                                                   .Where(x => x != Texts.PluginEffectCategoryName)
                                                                   .OrderBy(x => x, new CompareText()));
                    var window = new Window
                    {
                        DataContext = vm,
                        Owner = Window.GetWindow(this),
                        Content = new EffectTemplateEditorView()
                    };
                    // Modal; the code below runs only after the dialog closes.
                    window.ShowDialog();

                    var name = vm.Result;
                    // A null or empty name saves nothing.
                    if (string.IsNullOrEmpty(name)) return;

                    // A template with the same name is replaced only if the user answers OK. Any
                    // other answer, including the default Cancel, stops without saving.
                    var template = EffectSettings.Default.AudioEffectTemplate.FirstOrDefault(x => x.Name == name);
                    if (template is not null)
                    {
                        if (MessageBoxViewModel.Show(Texts.OverwriteMessage,
                                                     Texts.ConfirmationDialogTitle, MessageBoxButton.OKCancel,
                                                     MessageBoxImage.None, MessageBoxResult.Cancel) != MessageBoxResult.OK)
                        {
                            return;
                        }
                        EffectSettings.Default.AudioEffectTemplate.Remove(template);
                    }

                    // Stores the selected effects in list order, not selection order, then
                    // persists the settings with Save.
                    EffectSettings.Default.AudioEffectTemplate.Add(new EffectTemplate<IAudioEffect>(name,
                        SelectedEffects.OrderBy(effect => Effects.IndexOf(effect))
                    )
                    {
                        Categories = EffectTypeGrouping.ParseTemplateCategoryText(vm.ResultCategoryText, typeof(AudioEffectCategories))
                    });
                    EffectSettings.Default.Save();
                });

            SetToDefaultEffectCommand = new ActionCommand(
                _ => CurrentEffect != null,
                _ =>
                {
                    if (CurrentEffect is null) return;

                    // Stores only CurrentEffect, even when several effects are selected.
                    EffectSettings.Default.SaveAsDefault(CurrentEffect);
                    MessageBoxViewModel.Show(Texts.SetToDefaultSavedMessage);

                });

            CutEffectCommand = new ActionCommand(
                _ => CurrentEffect != null,
                _ =>
                {
                    // Copied in list order so that pasting restores the original sequence. Removal
                    // then goes through RemoveEffectCommand, which raises its own edit events.
                    var data = SelectedEffects.OrderBy(effect => Effects.IndexOf(effect)).ToArray();
                    Clipboard.Copy(data);
                    RemoveEffectCommand?.Execute(null);
                    UpdateCommands();
                });

            CopyEffectCommand = new ActionCommand(
                _ => CurrentEffect != null,
                _ =>
                {
                    var data = SelectedEffects.OrderBy(effect => Effects.IndexOf(effect)).ToArray();
                    Clipboard.Copy(data);
                    UpdateCommands();
                });

            // Enabled by clipboard content alone, because pasting with no current effect appends
            // to the end.
            PasteEffectCommand = new ActionCommand(
                _ => Clipboard.HasValue,
                _ =>
                {
                    if (!Clipboard.HasValue) return;

                    BeginEdit?.Invoke(this, EventArgs.Empty);

                    // IndexOf gives -1 when CurrentEffect is null or not in Effects, and -1
                    // selects appending.
                    var index = Effects.IndexOf(CurrentEffect);

                    for (int i = 0; i < ItemProperties.Length; i++)
                    {
                        var effects = ItemProperties[i].GetValue<ImmutableList<IAudioEffect>>();
                        if (effects is null) continue;

                        // Lists too short to have an entry at the insertion index are skipped;
                        // with -1, no list is skipped.
                        if (effects.Count <= index) continue;

                        if (index == -1)
                        {
                            // Paste is called once for each item list, and a null result inserts
                            // nothing.
                            ItemProperties[i].SetValue(effects.AddRange(Clipboard.Paste() ?? []));
                        }
                        else
                        {
                            // Inserting at the current effect's index places the pasted effects
                            // before it.
                            ItemProperties[i].SetValue(effects.InsertRange(index, Clipboard.Paste() ?? []));
                        }
                    }

                    // After an insert, the first pasted effect sits at index and becomes current.
                    // After an append, the first effect in the list is selected.
                    var nextIndex = index < 0 ? 0 : index;
                    CurrentEffect = 0 <= nextIndex && nextIndex < Effects.Count ? Effects[nextIndex] : Effects.LastOrDefault();

                    EndEdit?.Invoke(this, EventArgs.Empty);
                    UpdateCommands();
                });

            CloneEffectCommand = new ActionCommand(
                _ => CurrentEffect != null,
                _ =>
                {
                    // Unlike the can-execute check, execution needs an actual selection, because
                    // Max below would fail on an empty sequence.
                    if (!SelectedEffects.Any())
                    {
                        return;
                    }

                    BeginEdit?.Invoke(this, EventArgs.Empty);

                    var selectedEffectsIndexAndType = SelectedEffects
                        .Select(effect => (index: Effects.IndexOf(effect), type: effect.GetType()))
                        .ToList();

                    // Clones go right after the last selected effect. With selected indices 1 and
                    // 3, they are inserted at 4.
                    var index = selectedEffectsIndexAndType.Max(x => x.index) + 1;

                    for (int i = 0; i < ItemProperties.Length; i++)
                    {
                        var effects = ItemProperties[i].GetValue<ImmutableList<IAudioEffect>>();
                        if (effects is null) continue;

                        // Inserting at Count is valid, so only lists shorter than the insertion
                        // index are skipped.
                        if (effects.Count < index) continue;

                        var isMatchAll = true;
                        foreach ((int sindex, Type type) in selectedEffectsIndexAndType)
                        {
                            if (effects.Count <= sindex || effects[sindex].GetType() != type)
                            {
                                isMatchAll = false;
                                break;
                            }
                        }

                        if (isMatchAll)
                        {
                            var builder = effects.ToBuilder();
                            // Clones are made from the displayed selected effects, in list order,
                            // separately for each matching item list. Each list therefore gets its
                            // own copies of those effects, not of its own entries, and results
                            // that are not audio effects are dropped.
                            var clones = SelectedEffects.OrderBy(effect => Effects.IndexOf(effect))
                                                        .Select(x => x.GetClone())
                                                        .OfType<IAudioEffect>()
                                                        .ToList();
                            builder.InsertRange(index, clones);
                            ItemProperties[i].SetValue(builder.ToImmutable());
                        }
                    }

                    EndEdit?.Invoke(this, EventArgs.Empty);
                    UpdateCommands();
                });

            ResizeListCommand = new ActionCommand(
                _ => true,
                arg =>
                {
                    // Any parameter that is not drag data is ignored.
                    if (arg is not DragBehavior.DragCommandParameter param) return;

                    var deltaY = param.Delta.Y;
                    var oldListHeight = EffectEditorSettings.Default.AudioEditorSize.ListHeight;
                    EffectEditorSettings.Default.AudioEditorSize.ListHeight += deltaY;
                    // The splitter offset is shifted by the height change that was actually
                    // stored, not by deltaY, so both settings follow the stored height even if it
                    // differs from the old height plus the delta.
                    var deltaListHeight = EffectEditorSettings.Default.AudioEditorSize.ListHeight - oldListHeight;
                    EffectEditorSettings.Default.AudioEditorSize.ListSplitterOffset -= deltaListHeight;
                });

            ResetListSplitterCommand = new ActionCommand(
                _ => true,
                arg =>
                {
                    EffectEditorSettings.Default.AudioEditorSize.ResetListSplitterOffset();
                });
        }

        /// <summary>
        /// Re-queries can-execute for the nine editing commands. The two list-sizing commands
        /// always execute and are not included.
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
        /// Builds TargetEffects by position. For each item list, the entry at the current effect's
        /// index in Effects is taken if it exists and has the same runtime type. For example, with
        /// the current effect of type T at index 2, lists with a T at index 2 contribute, while
        /// lists with another type there or fewer than three entries do not.
        /// </summary>
        private void UpdateTargetEffects()
        {
            if (CurrentEffect is null || ItemProperties is null)
            {
                TargetEffects = [];
                return;
            }

            var index = Effects.IndexOf(CurrentEffect);
            // A current effect that is not in Effects yields no targets.
            if (index < 0)
            {
                TargetEffects = [];
                return;
            }

            var type = CurrentEffect.GetType();

            var list = new List<IAudioEffect>();
            foreach (var property in ItemProperties)
            {
                var effects = property.GetValue<ImmutableList<IAudioEffect>>();
                if (effects is null) continue;

                if (effects.Count <= index) continue;

                var effect = effects[index];
                if (effect is null) continue;

                if (effect.GetType() != type) continue;

                list.Add(effect);
            }
            TargetEffects = [.. list];
        }

        /// <summary>
        /// Binds the remark editor to the Remark property of every target effect at once, so one
        /// edit writes to all of them.
        /// </summary>
        private void UpdateRemarkBinding()
        {
            var remark = "Remark";

            var remarkItemProperties = TargetEffects
                .Select(x => new ItemProperty(x, x, x.GetType().GetProperty(remark)!))
                .ToArray();

            // With no targets, the editor is disabled, hidden and unbound, so it cannot keep
            // writing to effects from an earlier selection.
            if (remarkItemProperties.Length == 0)
            {
                remarkTextBox.IsEnabled = false;
                remarkGrid.Visibility = Visibility.Collapsed;
                BindingOperations.ClearBinding(remarkTextBox, TextEditor.TextProperty);
            }
            else
            {
                remarkTextBox.IsEnabled = true;
                remarkGrid.Visibility = Visibility.Visible;

                var binding = ItemPropertiesBinding.Create2(remarkItemProperties);
                // PropertyChanged pushes each change to the targets as it is typed.
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                remarkTextBox.SetBinding(TextEditor.TextProperty, binding);
            }
        }

        /// <summary>
        /// Forwards the inner editor's edit events, so owners see a single pair of events from this
        /// control.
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
        /// Opens the add-effect popup and previews the picked effect live. It is inserted into the
        /// item lists while the popup stays open and swapped out whenever another effect is picked.
        /// </summary>
        private async void Button_Click(object sender, RoutedEventArgs e)
        {
            BeginEdit?.Invoke(this, EventArgs.Empty);

            // The popup's open state follows the clicked toggle button's IsChecked, so unchecking
            // the button closes the popup.
            popup.PlacementTarget = sender as UIElement;
            popup.SetBinding(Popup.IsOpenProperty, new Binding(nameof(ToggleButton.IsChecked)) { Source = sender });

            var filters = popup.EffectFilters;
            // Restores the filter used last time, or falls back to the first filter when none has
            // that display text.
            popup.SelectedEffectFilter = filters.FirstOrDefault(x => x.Display == selectedEffectCategoryCache) ?? filters.First();
            popup.searchbox.Focus();

            // This flag ensures EndEdit matches the BeginEdit above exactly once, whichever close
            // path runs first.
            var isEditing = true;
            void EndEditingIfActiveProperty()
            {
                if (isEditing)
                {
                    EndEdit?.Invoke(this, EventArgs.Empty);
                }
                isEditing = false;
            }

            // A click anywhere in the owner window, deactivation or a visibility change closes the
            // popup. These handlers are removed after the loop ends.
            var window = Window.GetWindow(this);
            window.PreviewMouseDown += PopupCloseMouseDownHandler;
            window.Deactivated += PopupCloseDeactivatedHandler;
            window.IsVisibleChanged += PopupCloseIsVisibleChangedHandler;

            void PopupCloseMouseDownHandler(object s, MouseButtonEventArgs a)
            {
                // Marking the preview event handled keeps the closing click from also reaching the
                // window's controls.
                a.Handled = true;
                popup.IsOpen = false;
                EndEditingIfActiveProperty();
            }
            void PopupCloseDeactivatedHandler(object? s, EventArgs a)
            {
                popup.IsOpen = false;
                EndEditingIfActiveProperty();
            }
            void PopupCloseIsVisibleChangedHandler(object s, DependencyPropertyChangedEventArgs a)
            {
                popup.IsOpen = false;
                EndEditingIfActiveProperty();
            }

            EffectSelectorItemBase<IAudioEffect>? selectedEffectByPopup = null;
            var insertedEffectCount = 0;
            // New effects go right after the current effect, or at the end when there is none. A
            // current effect at index 2 gives insertion index 3, and one missing from Effects
            // gives 0.
            var index = CurrentEffect is null ? Effects.Count : Effects.IndexOf(CurrentEffect) + 1;
            // The original lists of items long enough for that index are kept. Every preview
            // starts from these, so picking a second effect replaces the first preview instead of
            // adding to it.
            var targetAndEffectBackups = ItemProperties.Select(p => (Target: p, Effects: p.GetValue<ImmutableList<IAudioEffect>>()))
                                                       .Where(x => x.Effects != null && index <= x.Effects.Count)
                                                       .Select(x => (x.Target, x.Effects!))
                                                       .ToList();

            // Returns control to the dispatcher once before polling starts.
            await Task.Yield();
            // Polls the popup's selection until the popup is closed by the toggle button or one of
            // the close handlers.
            while (popup.IsOpen)
            {
                if (popup.SelectedEffect != null && popup.SelectedEffect != selectedEffectByPopup)
                {
                    selectedEffectByPopup = popup.SelectedEffect;
                    foreach (var (target, effects) in targetAndEffectBackups)
                    {
                        var builder = effects.ToBuilder();
                        // CreateEffects is called once per item list, and the count from the last
                        // call decides which effect becomes current.
                        var inserted = selectedEffectByPopup.CreateEffects();
                        insertedEffectCount = inserted.Count();
                        builder.InsertRange(index, inserted);
                        target.SetValue(builder.ToImmutable());
                    }
                    // Selects the last inserted effect. For example, inserting three effects at
                    // index 3 selects index 5.
                    var nextSelectedIndex = index + insertedEffectCount - 1;
                    CurrentEffect = 0 <= nextSelectedIndex && nextSelectedIndex < Effects.Count ? Effects[nextSelectedIndex] : Effects.LastOrDefault();
                }
                else if (popup.SelectedEffect == null && selectedEffectByPopup != null)
                {
                    // A cleared popup selection undoes the preview: the original lists are
                    // restored and the effect before the insertion point, or else the first
                    // effect, is selected.
                    foreach (var (target, effects) in targetAndEffectBackups)
                    {
                        target.SetValue(effects);
                    }
                    var nextSelectedIndex = index - 1;
                    CurrentEffect = 0 <= nextSelectedIndex && nextSelectedIndex < Effects.Count ? Effects[nextSelectedIndex] : Effects.FirstOrDefault();
                    selectedEffectByPopup = null;
                    insertedEffectCount = 0;
                }
                else
                {
                    // Nothing changed; wait 33 ms before polling again.
                    await Task.Delay(33);
                }
            }
            if (selectedEffectByPopup != null)
            {
                // Only the last previewed effect, which stays inserted, is recorded as recent.
                EffectSettings.Default.AddRecentAudioEffect(selectedEffectByPopup.Id);
            }

            EndEditingIfActiveProperty();
            // Remembered so that the next opening shows the same category.
            selectedEffectCategoryCache = popup.SelectedEffectFilter?.Display;

            window.PreviewMouseDown -= PopupCloseMouseDownHandler;
            window.Deactivated -= PopupCloseDeactivatedHandler;
            window.IsVisibleChanged -= PopupCloseIsVisibleChangedHandler;

            // The popup is reset, so the next opening starts with no selection (which the loop
            // treats as no preview) and an empty search.
            popup.SelectedEffect = null;
            popup.searchbox.Text = string.Empty;
        }

        /// <summary>
        /// Mirrors ListBox selection changes into selectedEffects, then refreshes commands, since
        /// most of them depend on the selection.
        /// </summary>
        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems is not null)
            {
                foreach (IAudioEffect item in e.AddedItems)
                {
                    selectedEffects.Add(item);
                }
            }
            if (e.RemovedItems is not null)
            {
                foreach (IAudioEffect item in e.RemovedItems)
                {
                    selectedEffects.Remove(item);
                }
            }

            UpdateCommands();
        }

        private void ListBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Without a selection, the grid height is left free.
            if (!SelectedEffects.Any())
            {
                return;
            }
            // ListBoxが編集中に画面外に移動しないようにする
            effectEditorGrid.MinHeight = effectEditorGrid.ActualHeight;
        }

        private void ListBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // Releases the height that was fixed when the list got focus.
            effectEditorGrid.MinHeight = 0;
        }

        /// <summary>
        /// Applies the clicked check box's state to the matching effect in every item list, matched
        /// by the effect's index in Effects and its type.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (sender is not CheckBox checkBox) return;
            if (checkBox.DataContext is not IAudioEffect effect) return;

            // Returns early when the state already matches, so no empty BeginEdit/EndEdit pair is
            // raised.
            if (effect.IsEnabled == checkBox.IsChecked.GetValueOrDefault()) return;

            BeginEdit?.Invoke(this, EventArgs.Empty);

            var index = Effects.IndexOf(effect);
            var type = effect.GetType();

            for (int i = 0; i < ItemProperties.Length; i++)
            {
                var effects = ItemProperties[i].GetValue<ImmutableList<IAudioEffect>>();
                if (effects is null) continue;

                if (effects.Count <= index) continue;

                var target = effects[index];
                if (target is null) continue;

                if (target.GetType() != type) continue;
                // Sets the flag directly on each effect instead of replacing the list, so only
                // IsEnabled changes.
                target.IsEnabled = checkBox.IsChecked.GetValueOrDefault();
            }

            EndEdit?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// 先頭の項目を選択する
        /// </summary>
        public void SelectFirstItem()
        {
            // When Effects is null or empty, CurrentEffect becomes null.
            CurrentEffect = Effects?.FirstOrDefault();
        }

        /// <summary>
        /// エディタの情報を設定する
        /// </summary>
        /// <param name="info"></param>
        public void SetEditorInfo(IEditorInfo info)
        {
            effectEditor.SetEditorInfo(info);
        }

        /// <summary>
        /// ContextMenuが開かれたときの処理
        /// </summary>
        private void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            // Refreshed on opening because clipboard content can change outside this control,
            // which affects whether Paste is enabled.
            UpdateCommands();
        }
    }
}
