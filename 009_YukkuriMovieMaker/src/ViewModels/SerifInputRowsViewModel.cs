/*
 * Manages a fixed pool of speech-input rows. The user-requested count, clamped to 0–10, is
 * intersected with the space the editing layer allows, and that result decides how many rows are
 * visible. Rows are created lazily through the factory with their position as index and are never
 * removed, so lowering the count only hides them. The active row falls back to the first row
 * whenever it is unset or hidden. Each row holds a character, text and decorations, derives its
 * add-voice state from them, and rebuilds its key bindings when the character settings list or its
 * key gestures change.
 */
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.ViewModels.CommandParameter;
using static YukkuriMovieMaker.Views.Behaviors.FocusBehavior;
using TextDecoration = YukkuriMovieMaker.Commons.TextDecoration;

namespace YukkuriMovieMaker.ViewModels
{
    /// <summary>
    /// 発話入力欄群と現在有効な入力欄を保持します。
    /// </summary>
    internal sealed class SerifInputRowsViewModel : Bindable, IDisposable
    {
        public const int MinimumRowCount = 0;
        public const int MaximumRowCount = 10;

        private readonly IReactiveProperty<int> requestedRowCount;
        private readonly Func<int, SerifInputRowViewModel> rowFactory;
        private readonly CompositeDisposable disposer = new();
        private int effectiveRowCount;
        /// <summary>
        /// Starts at the maximum, so until SetAvailableRowCount is called only the requested count
        /// limits visibility.
        /// </summary>
        private int availableRowCount = MaximumRowCount;
        private SerifInputRowViewModel? activeRow;

        public ObservableCollection<SerifInputRowViewModel> Rows { get; } = [];

        /// <summary>
        /// This requires at least one row to exist; UpdateRequestedRowCount always ensures at least
        /// one, even when the requested count is zero.
        /// </summary>
        public SerifInputRowViewModel PrimaryRow => Rows[0];

        /// <summary>
        /// 実際に画面へ表示している入力欄数です。
        /// </summary>
        public int EffectiveRowCount
        {
            get => effectiveRowCount;
            private set => Set(ref effectiveRowCount, value);
        }

        /// <summary>
        /// 編集対象レイヤーから入力欄領域へ与えた空き数です。
        /// </summary>
        public int AvailableRowCount
        {
            get => availableRowCount;
            private set => Set(ref availableRowCount, value);
        }

        /// <summary>
        /// 入力キーなどで操作対象とした入力欄です。
        /// </summary>
        public SerifInputRowViewModel ActiveRow
        {
            get => activeRow ?? PrimaryRow;
            private set => Set(ref activeRow, value);
        }

        public SerifInputRowsViewModel(
            IReactiveProperty<int> requestedRowCount,
            Func<int, SerifInputRowViewModel> rowFactory)
        {
            this.requestedRowCount = requestedRowCount;
            this.rowFactory = rowFactory;
            // The subscription is held by disposer, so Dispose stops later count changes from
            // creating or showing rows.
            requestedRowCount
                .Subscribe(UpdateRequestedRowCount)
                .AddTo(disposer);
        }

        private void UpdateRequestedRowCount(int value)
        {
            // An out-of-range value is written back clamped, for example 15 becomes 10. If the
            // property notifies on assignment, this method runs again with 10; the rest of this
            // call then repeats the same work, which is harmless because both following steps give
            // the same result when repeated.
            int clampedValue = Math.Clamp(value, MinimumRowCount, MaximumRowCount);
            if (value != clampedValue)
            {
                requestedRowCount.Value = clampedValue;
            }

            // One row is kept even for a requested count of 0, so PrimaryRow and ActiveRow always
            // have a target.
            EnsureRows(Math.Max(clampedValue, 1));
            UpdateVisibleRows();
        }

        private void EnsureRows(int count)
        {
            while (Rows.Count < count)
            {
                // Each row is created with the current count as its index, so a row's Index always
                // equals its position in Rows.
                Rows.Add(rowFactory(Rows.Count));
            }
        }

        private void UpdateVisibleRows()
        {
            // For example, a requested count of 5 with an available count of 3 shows rows 0 to 2
            // and hides the rest. A requested count of 0 hides every row, including the primary
            // row.
            EffectiveRowCount = Math.Min(requestedRowCount.Value, AvailableRowCount);
            for (int i = 0; i < Rows.Count; i++)
            {
                Rows[i].IsVisible = i < EffectiveRowCount;
            }

            // A hidden active row is replaced by the primary row. That row can itself be hidden
            // when the effective count is 0, which is why FocusActiveRow checks the count.
            if (activeRow is null || !activeRow.IsVisible)
            {
                ActiveRow = PrimaryRow;
            }
        }

        /// <summary>
        /// ステージ編集状態から利用可能な入力欄数を設定します。
        /// </summary>
        public void SetAvailableRowCount(int count)
        {
            // The lower bound is 1 rather than MinimumRowCount, so the layer never reduces the
            // available space below one row.
            int value = Math.Clamp(count, MinimumRevealableRowCount, MaximumRowCount);
            if (AvailableRowCount == value)
            {
                return;
            }

            AvailableRowCount = value;
            UpdateVisibleRows();
        }

        private const int MinimumRevealableRowCount = 1;

        /// <summary>
        /// 利用者が設定した入力欄数を変更します。
        /// </summary>
        public void SetRowCount(int count)
        {
            // The upper bound also includes AvailableRowCount; for example, with an available
            // count of 3, a request for 7 stores 3. Visibility is refreshed through the
            // subscription rather than here.
            int value = Math.Clamp(count, MinimumRowCount, Math.Min(MaximumRowCount, AvailableRowCount));
            if (value == requestedRowCount.Value)
            {
                return;
            }
            requestedRowCount.Value = value;
        }

        /// <summary>
        /// 操作対象の入力欄を指定します。
        /// </summary>
        public void Activate(SerifInputRowViewModel row)
        {
            // Rows from another collection, or rows that are currently hidden, are ignored so that
            // ActiveRow always points at a visible row.
            if (Rows.Contains(row) && row.IsVisible)
            {
                ActiveRow = row;
            }
        }

        /// <summary>
        /// 現在有効な入力欄へフォーカスを移します。
        /// </summary>
        public void FocusActiveRow()
        {
            // When no row is visible, ActiveRow is a hidden row, so focusing it is skipped.
            if (EffectiveRowCount <= 0)
            {
                return;
            }

            ActiveRow.FocusService.Focus();
        }

        public void Dispose()
        {
            // The count subscription is disposed before the rows, so no new row can be created
            // while they are being torn down.
            disposer.Dispose();
            foreach (var row in Rows)
            {
                row.Dispose();
            }
        }
    }

    /// <summary>
    /// 発話入力欄1行分の状態と操作を保持します。
    /// </summary>
    public sealed class SerifInputRowViewModel : Bindable, IDisposable
    {
        private readonly CompositeDisposable disposer = new();
        private bool isVisible;
        /// <summary>
        /// Starts empty and is filled by UpdateCommandBindings in the constructor.
        /// </summary>
        private CommandBinding[] commandBindings = [];

        public int Index { get; }
        /// <summary>
        /// Only the first row shows the character editor button.
        /// </summary>
        public bool IsCharacterEditorButtonVisible => Index == 0;
        public IReactiveProperty<Character?> Character { get; }
        public IReactiveProperty<string> Serif { get; } = new ReactivePropertySlim<string>(string.Empty);
        public IReactiveProperty<ImmutableList<TextDecoration>> Decorations { get; } = new ReactivePropertySlim<ImmutableList<TextDecoration>>([]);
        public ReactiveCommand<KeyEventArgs> ClearSerifTextCommand { get; } = new ReactiveCommand<KeyEventArgs>();
        public IReadOnlyReactiveProperty<bool> IsAddVoiceCommandEnabled { get; }
        public IReadOnlyReactiveProperty<AddVoiceItemCommandParameter?> AddVoiceItemCommandParameter { get; }
        public FocusService FocusService { get; } = new();

        public bool IsVisible
        {
            get => isVisible;
            set => Set(ref isVisible, value);
        }

        public CommandBinding[] CommandBindings
        {
            get => commandBindings;
            private set => Set(ref commandBindings, value);
        }

        internal SerifInputRowViewModel(
            int index,
            IReadOnlyReactiveProperty<int> currentLayer,
            Character initialCharacter,
            bool synchronizeCurrentCharacter)
        {
            Index = index;
            // When synchronized, this row's character is two-way bound to the shared settings'
            // CurrentCharacter, so changing either one changes the other. Otherwise the row keeps
            // its own character, starting from initialCharacter.
            Character = synchronizeCurrentCharacter
                ? SettingsBase<CharacterSettings>.Default
                    .ToReactivePropertyAsSynchronized(x => x.CurrentCharacter)
                    .AddTo(disposer)
                : new ReactivePropertySlim<Character?>(initialCharacter).AddTo(disposer);

            Serif.AddTo(disposer);
            Decorations.AddTo(disposer);
            ClearSerifTextCommand.AddTo(disposer);

            // Clears the text and the decorations together, so no decorations are left behind
            // without their text.
            ClearSerifTextCommand.Subscribe(_ =>
            {
                Serif.Value = string.Empty;
                Decorations.Value = [];
            }).AddTo(disposer);

            // Starts false and becomes true only while the text is non-empty.
            IsAddVoiceCommandEnabled = Serif
                .Select(x => !string.IsNullOrEmpty(x))
                .ToReadOnlyReactivePropertySlim(false)
                .AddTo(disposer);
            // CombineLatest emits only after all four sources have produced a value, so the
            // parameter stays null until then. After that, any change among text, character, layer
            // or decorations produces a new parameter.
            AddVoiceItemCommandParameter = Serif
                .CombineLatest(Character, currentLayer, Decorations, (serif, character, layer, decorations) =>
                    new AddVoiceItemCommandParameter(-1, layer, character, serif, decorations))
                .ToReadOnlyReactivePropertySlim()
                .AddTo(disposer);

            // Bindings are built once now and then rebuilt by the two subscriptions below.
            UpdateCommandBindings();
            SettingsBase<CharacterSettings>.Default.Characters
                .CollectionChangedAsObservable()
                .Subscribe(CharacterCollectionChanged)
                .AddTo(disposer);
            // Only changes to a character's KeyGesture trigger a rebuild; other property changes
            // keep the existing bindings.
            SettingsBase<CharacterSettings>.Default.Characters
                .ObserveElementPropertyChanged()
                .Where(x => x.EventArgs.PropertyName == nameof(Project.Character.KeyGesture))
                .Subscribe(_ => UpdateCommandBindings())
                .AddTo(disposer);
        }

        private void CharacterCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs _)
        {
            // When this row's character has been removed from the settings list, it falls back to
            // the current character, or else to the first in the list. The result can be null when
            // the list is empty.
            if (!SettingsBase<CharacterSettings>.Default.Characters.Contains(Character.Value!))
            {
                Character.Value = SettingsBase<CharacterSettings>.Default.CurrentCharacter
                    ?? SettingsBase<CharacterSettings>.Default.Characters.FirstOrDefault();
            }

            UpdateCommandBindings();
        }

        private void UpdateCommandBindings()
        {
            // A new array is assigned each time, so a change notification is raised and the view
            // can rebind its bindings.
            CommandBindings = [.. CreateCommandBindings()];
        }

        private IEnumerable<CommandBinding> CreateCommandBindings()
        {
            // The three cycling commands can run only when at least one character exists.
            yield return CommandRegistry.CreateBinding(Commands.ChangeCharacter,
                () => Character.Value = SettingsBase<CharacterSettings>.Default.GetNextCharacterLoop(Character.Value!),
                () => SettingsBase<CharacterSettings>.Default.Characters.Count > 0);
            yield return CommandRegistry.CreateBinding(Commands.ChangeNextCharacter,
                () => Character.Value = SettingsBase<CharacterSettings>.Default.GetNextCharacter(Character.Value!),
                () => SettingsBase<CharacterSettings>.Default.Characters.Count > 0);
            yield return CommandRegistry.CreateBinding(Commands.ChangePreviousCharacter,
                () => Character.Value = SettingsBase<CharacterSettings>.Default.GetPrevCharacter(Character.Value!),
                () => SettingsBase<CharacterSettings>.Default.Characters.Count > 0);

            // Adds a direct selection command for each character that has a key assigned. Every
            // rebuild creates new RoutedUICommand instances carrying the current gestures.
            foreach (var character in SettingsBase<CharacterSettings>.Default.Characters.Where(x => x.KeyGesture.Key != Key.None))
            {
                var command = new RoutedUICommand($"Select {character.Name}", $"Select {character.Name}", typeof(SerifInputRowViewModel),
                    new InputGestureCollection(new KeyGesture[] { character.KeyGesture }));
                // Each binding captures its own character, and its CanExecute is always true.
                yield return new CommandBinding(command, (_, _) => Character.Value = character, (_, e) => e.CanExecute = true);
            }
        }

        public void Dispose()
        {
            // Releases the character property, text, decorations, command, derived properties and
            // settings subscriptions registered in disposer.
            disposer.Dispose();
        }
    }
}
