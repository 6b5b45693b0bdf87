/*
 * Backs a character editor panel: it mirrors the current character held in the shared
 * CharacterSettings, lets the user reorder characters, rename groups and reset the selection, and
 * builds an EditorInfo preview from the timeline it is attached to. Selection flows both ways: a
 * settings change pushes into CurrentCharacter and EditorInfo, and a non-null choice in
 * CurrentCharacter is written back to settings. Edits are bracketed by BeginEditCommand and
 * EndEditCommand; between them a PropertyChanged handler reacts to name, voice and tachie type
 * changes, and EndEditCommand commits, regenerates voice items if the voice changed, and records
 * undo history in every scene. A semaphore with one slot keeps these steps from overlapping, and
 * the preview stays empty until SetTimelineToolInfo supplies a timeline and scenes.
 */
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using System.ComponentModel;
using System.Reactive.Linq;
using System.Windows.Input;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.ViewModels
{
    internal class CharacterEditorViewModel : INotifyPropertyChanged, IDisposable, ITimelineToolViewModel
    {
        /// <summary>
        /// Created with one free slot and shared by BeginEdit, EndEdit and the character property
        /// handler, so a property change cannot be processed while a commit is running; every
        /// holder releases it in a finally block.
        /// </summary>
        private readonly SemaphoreSlim semaphore = new(1);
        /// <summary>
        /// Owns the commands, subscriptions and the Characters collection created in the
        /// constructor; Dispose releases them all at once.
        /// </summary>
        private readonly System.Reactive.Disposables.CompositeDisposable disposer = [];

        private Timeline? timeline;

        private Scenes? scenes;

        private UndoRedoManager? undoRedoManager;

        /// <summary>
        /// DistinctUntilChanged drops repeated assignments of the same character, and
        /// RaiseLatestValueOnSubscribe makes each new subscriber see the current value at once (the
        /// initial null is filtered out before reaching settings).
        /// </summary>
        public ReactivePropertySlim<Character?> CurrentCharacter { get; } = new(null, ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);

        public ReadOnlyReactiveCollection<Character> Characters { get; }

        public ReactiveCommand MoveUpCommand { get; }
        public ReactiveCommand MoveDownCommand { get; }

        public IEnumerable<RoutedUICommand> ComboBoxButtonCommands { get; }
        public IReactiveProperty<RoutedUICommand?> CurrentComboBoxButtonCommand { get; } = new ReactivePropertySlim<RoutedUICommand?>(mode: ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);

        public ReactivePropertySlim<IEditorInfo?> EditorInfo { get; } = new(mode: ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe);

        public ReactiveCommand BeginEditCommand { get; }
        public ReactiveCommand EndEditCommand { get; }

        /// <summary>
        /// プロパティエディタの属性が作られた時の処理
        /// </summary>
        public ReactiveCommand<PropertyEditorAttributeCreatedArgs> EditorAttributeCreatedCommand { get; } = new();

        /// <summary>
        /// Requires SetTimelineToolInfo to have set scenes first; the null-forgiving operator does
        /// not guard the access.
        /// </summary>
        public AsyncAwaitStatus AsyncAwaitStatus => scenes!.AsyncAwaitStatus;

        public ICommand DeleteCommand { get; }
        /// <summary>
        /// Set when Voice changes during an edit, checked by EndEditCommand, and cleared only at
        /// the end of UpdateTimelineItemVoiceAsync.
        /// </summary>
        private bool isVoiceChanged;

        public INotifyPropertyChanged? ModalViewModel
        {
            get => modalViewModel;
            set
            {
                // Compares references, so assigning the same view model again raises no
                // notification.
                if (modalViewModel == value)
                {
                    return;
                }
                modalViewModel = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ModalViewModel)));
            }
        }

        public event PropertyChangedEventHandler? PropertyChanged;

        public ICommand RenameGroupCommand { get; }

        public ICommand ResetCurrentCharacterCommand { get; }

        public CharacterEditorViewModel()
        {
            // The list keeps a null entry between Undo and DeleteCharacter; the first entry,
            // CreateNewCharacter, is preselected below.
            ComboBoxButtonCommands =
            [
                SettingsBase<CommandSettings>.Default[CommandType.CreateNewCharacter],
                SettingsBase<CommandSettings>.Default[CommandType.LoadCharacterFromProject],
                SettingsBase<CommandSettings>.Default[CommandType.Undo],
                null,
                SettingsBase<CommandSettings>.Default[CommandType.DeleteCharacter],
            ];
            CurrentComboBoxButtonCommand.Value = ComboBoxButtonCommands.FirstOrDefault();
            // CommandType.Delete is the timeline's delete (the selected items); the
            // character editor deletes the current character.
            DeleteCommand = SettingsBase<CommandSettings>.Default[CommandType.DeleteCharacter];

            MoveUpCommand = new ReactiveCommand().AddTo(disposer);
            MoveDownCommand = new ReactiveCommand().AddTo(disposer);
            MoveUpCommand.Subscribe(() =>
            {
                SettingsBase<CharacterSettings>.Default.MoveUpCurrentCharacter();
            }).AddTo(disposer);
            MoveDownCommand.Subscribe(() =>
            {
                SettingsBase<CharacterSettings>.Default.MoveDownCurrentCharacter();
            }).AddTo(disposer);

            Characters = SettingsBase<CharacterSettings>.Default.Characters.ToReadOnlyReactiveCollection().AddTo(disposer);

            // EditorInfo is cleared first because UpdateEditorInfo returns early without a
            // timeline; otherwise the preview of the previous character would remain shown for the
            // new one.
            SettingsBase<CharacterSettings>.Default.ObserveProperty(x => x.CurrentCharacter).Subscribe(c =>
            {
                EditorInfo.Value = null;
                CurrentCharacter.Value = c;
                UpdateEditorInfo(c);
            }).AddTo(disposer);
            // The combo box sets CurrentCharacter; the settings' current character follows it, so
            // the move and delete commands act on the character shown.
            CurrentCharacter.Where(c => c is not null).Subscribe(c => SettingsBase<CharacterSettings>.Default.CurrentCharacter = c!).AddTo(disposer);

            // Captured once here, so the reset command restores the character that was current
            // when this view model was built, not the one current at click time.
            var currentCharacter = SettingsBase<CharacterSettings>.Default.CurrentCharacter;
            ResetCurrentCharacterCommand = new ActionCommand(
                _ => true,
                _ => SettingsBase<CharacterSettings>.Default.CurrentCharacter = currentCharacter);

            BeginEditCommand = new ReactiveCommand().AddTo(disposer);
            // The handler is attached after BeginEdit, so changes made by BeginEdit itself are not
            // treated as user edits.
            BeginEditCommand.Subscribe(async () =>
            {
                await semaphore.WaitAsync();
                try
                {
                    SettingsBase<CharacterSettings>.Default.CurrentCharacter.BeginEdit();
                    SettingsBase<CharacterSettings>.Default.CurrentCharacter.PropertyChanged += CurrentCharacter_PropertyChanged;
                }
                finally
                {
                    semaphore.Release();
                }

            }).AddTo(disposer);

            EndEditCommand = new ReactiveCommand().AddTo(disposer);
            EndEditCommand.Subscribe(async () =>
            {
                await semaphore.WaitAsync();
                var lockDisposables = new List<IDisposable>();
                try
                {
                    // Locks every scene's AsyncAwaitStatus for the whole commit; the handles are
                    // disposed in the finally block even if EndEditAsync or the voice update
                    // throws.
                    lockDisposables.AddRange(GlobalSceneInfo.Default.GetAllScenes().Select(x => x.AsyncAwaitStatus.Lock(false)));

                    //解除時にプロパティ変更時の処理解除
                    //解除する際にも変更されるので解除する必要がある
                    SettingsBase<CharacterSettings>.Default.CurrentCharacter.PropertyChanged -= CurrentCharacter_PropertyChanged;

                    await SettingsBase<CharacterSettings>.Default.CurrentCharacter.EndEditAsync();

                    // Voice items are regenerated only when the voice changed during this edit
                    // session.
                    if (isVoiceChanged)
                    {
                        await UpdateTimelineItemVoiceAsync(SettingsBase<CharacterSettings>.Default.CurrentCharacter);
                    }
                    // History is recorded in every scene, because characters are shared by all
                    // scenes and the commit may have changed items in any of them.
                    foreach (var scene in GlobalSceneInfo.Default.GetAllScenes())
                    {
                        scene.UndoRedoManager.Record();
                    }
                }
                finally
                {
                    foreach (var disposable in lockDisposables)
                    {
                        disposable.Dispose();
                    }
                    semaphore.Release();
                }
            }).AddTo(disposer);

            EditorAttributeCreatedCommand.Subscribe(x =>
            {
                // The two checks are independent, so an attribute implementing both interfaces
                // receives both the tachie character parameter and the voice.
                if (x.PropertyEditorAttribute is IPropertyEditorForTachieParameterAttribute p)
                {
                    p.CharacterParameter = SettingsBase<CharacterSettings>.Default.CurrentCharacter.TachieCharacterParameter;
                }
                if (x.PropertyEditorAttribute is IPropertyEditorForVoiceParameterAttribute voicep)
                {
                    voicep.VoiceDescription = SettingsBase<CharacterSettings>.Default.CurrentCharacter.Voice;
                }
            }).AddTo(disposer);

            RenameGroupCommand = new ActionCommand(
                    _ => true,
                    arg =>
                    {
                        //キャラクターグループ名を変更
                        (object beforeValue, object afterValue) = (arg as Tuple<object, object>)!;
                        var before = beforeValue as string;
                        var after = afterValue as string;
                        //リネーム先が存在するか
                        var isExist = SettingsBase<CharacterSettings>.Default.Characters.Any(x => x.GroupName == after);

                        foreach (var item in SettingsBase<CharacterSettings>.Default.Characters.Where(x => x.GroupName == before))
                        {
                            item.GroupName = after;
                        }

                        //初期化時に作っているはずのグループコレクション内にリネーム前Keyが存在しているので除外する
                        if (SettingsBase<CharacterSettings>.Default.CollapsedGroups.Contains(before))
                        {
                            SettingsBase<CharacterSettings>.Default.CollapsedGroups.Remove(before);
                            if (!isExist && !SettingsBase<CharacterSettings>.Default.CollapsedGroups.Contains(after))
                            {
                                SettingsBase<CharacterSettings>.Default.CollapsedGroups.Add(after);
                            }
                        }
                        // Only the scenes given by SetTimelineToolInfo record this change.
                        scenes!.UndoRedoManager.Record();
                    });
        }

        public void SetTimelineToolInfo(TimelineToolInfo info)
        {
            // Nothing to do when all three references are unchanged; this also prevents
            // subscribing the same handlers twice.
            if (timeline == info.Timeline && scenes == info.Scenes && undoRedoManager == info.UndoRedoManager)
            {
                return;
            }

            // Handlers are detached from the old timeline and undo manager before the fields are
            // replaced, so events from a previous timeline no longer refresh this editor.
            if (timeline is not null)
            {
                timeline.PropertyChanged -= Timeline_PropertyChanged;
            }

            if (undoRedoManager is not null)
            {
                undoRedoManager.HistoryChanged -= UndoRedoManager_HistoryChanged;
            }

            timeline = info.Timeline;
            scenes = info.Scenes;
            undoRedoManager = info.UndoRedoManager;

            if (timeline is not null)
            {
                timeline.PropertyChanged += Timeline_PropertyChanged;
            }

            if (undoRedoManager is not null)
            {
                undoRedoManager.HistoryChanged += UndoRedoManager_HistoryChanged;
            }

            // Rebuilds the preview against the new timeline right away.
            UpdateEditorInfo(CurrentCharacter.Value);
        }

        private void UndoRedoManager_HistoryChanged(object? sender, EventArgs e)
        {
            UpdateEditorInfo(CurrentCharacter.Value);
        }

        private void Timeline_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Timeline.CurrentFrame))
            {
                UpdateEditorInfo(CurrentCharacter.Value);
            }
        }

        /// <summary>
        /// Subscribed only between BeginEdit and EndEdit. Each call waits on the semaphore, so a
        /// change raised while another change or a commit is being handled is processed afterwards.
        /// </summary>
        private async void CurrentCharacter_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            await semaphore.WaitAsync();
            try
            {
                if (sender is not Character character)
                {
                    return;
                }

                switch (e.PropertyName)
                {
                    case nameof(Character.Name):
                        //ユニークなキャラクター名を付け直す（自身の名前を除く）
                        if (SettingsBase<CharacterSettings>.Default.Characters.Where(x => x != character).Any(x => x.Name == character.Name))
                        {
                            character.Name = SettingsBase<CharacterSettings>.Default.GetUniqueCharacterName(character.Name, character);
                        }
                        break;
                    case nameof(Character.Voice):
                        // Only flagged here; the timeline voices are regenerated once, at EndEdit,
                        // not on every change.
                        isVoiceChanged = true; ;
                        break;
                    case nameof(Character.TachieType):
                        // A new tachie type replaces the character's three default parameters with
                        // fresh ones from the factory, discarding the old values, and then every
                        // item in every scene that uses this character gets new parameters of the
                        // matching kind.
                        character.TachieCharacterParameter = Plugin.Tachie.TachieSourceFactory.CreateCharacterParameter(character.TachieType);
                        character.TachieDefaultItemParameter = Plugin.Tachie.TachieSourceFactory.CreateItemParameter(character.TachieType);
                        character.TachieDefaultFaceParameter = Plugin.Tachie.TachieSourceFactory.CreateFaceParameter(character.TachieType);

                        var items = GlobalSceneInfo.Default.GetAllScenes().SelectMany(x => x.Timelines).SelectMany(x => x.Items);
                        //タイムラインアイテムのキャラクターが一致しているものを修正
                        foreach (var item in items.OfType<TachieItem>().Where(x => x.Character == character))
                        {
                            item.TachieItemParameter = Plugin.Tachie.TachieSourceFactory.CreateItemParameter(character.TachieType);
                        }

                        foreach (var item in items.OfType<TachieFaceItem>().Where(x => x.Character == character))
                        {
                            item.TachieFaceParameter = Plugin.Tachie.TachieSourceFactory.CreateFaceParameter(character.TachieType);
                        }

                        // Voice items carry their own face parameter, so they are reset along with
                        // the face items.
                        foreach (var item in items.OfType<VoiceItem>().Where(x => x.Character == character))
                        {
                            item.TachieFaceParameter = Plugin.Tachie.TachieSourceFactory.CreateFaceParameter(character.TachieType);
                        }
                        break;
                }
            }
            finally { semaphore.Release(); }
        }
        /// <summary>
        /// キャラクターのボイスが変更されたときに、
        /// 同キャラクターのボイスをすべて変更する
        /// </summary>
        private async Task UpdateTimelineItemVoiceAsync(Character character)
        {
            var lockDisposable = new List<IDisposable>();
            try
            {
                // Takes its own set of locks on every scene, disposed in the finally block below.
                lockDisposable.AddRange(GlobalSceneInfo.Default.GetAllScenes().Select(x => x.AsyncAwaitStatus.Lock(false)));

                //パラメータ上書き
                character.VoiceParameter = character.Voice.Speaker.MigrateParameter(character.VoiceParameter);
                //同キャラクターのパラメーターを上書き
                var timelines = GlobalSceneInfo.Default.GetAllScenes().SelectMany(scene => scene.Timelines);
                foreach (var timeline in timelines)
                {

                    //キャラクターごとのアイテム
                    foreach (var item in timeline.Items.OfType<VoiceItem>().Where(x => x.Character == character))
                    {
                        item.VoiceParameter = character.Voice.Speaker.MigrateParameter(item.VoiceParameter);

                        // Clearing the cache makes CreateVoiceFileAsync produce new audio; the
                        // item length is then reset from that audio and any overlap it causes is
                        // resolved. Items are processed one after another.
                        item.VoiceCache = null;
                        await item.CreateVoiceFileAsync();

                        item.ResetLength(timeline.VideoInfo);
                        timeline.ResolveItemCollision(item);

                    }

                    // Timeline length and maximum layer are refreshed once per timeline, after all
                    // its voice items are updated.
                    timeline.RefreshTimelineLengthAndMaxLayer();
                }
            }
            finally
            {
                foreach (var disposable in lockDisposable)
                {
                    disposable.Dispose();
                }
            }

            // Reached only when no exception was thrown, so a failed update leaves the flag set
            // and the next EndEdit tries again.
            isVoiceChanged = false;
        }

        private INotifyPropertyChanged? modalViewModel;

        private void UpdateEditorInfo(Character? character)
        {
            if (timeline is null || scenes is null)
            {
                return;
            }

            // Positions are built from frame counts and the timeline's FPS.
            var current = new Player.Video.FrameTime(timeline.CurrentFrame, timeline.VideoInfo.FPS);
            var length = new Player.Video.FrameTime(timeline.Length, timeline.VideoInfo.FPS);
            var start = new Player.Video.FrameTime(0, timeline.VideoInfo.FPS);
            // The preview range is fixed at frames 0 through 300, whatever the timeline length.
            var end = new Player.Video.FrameTime(300, timeline.VideoInfo.FPS);
            var layer = character?.Layer ?? 0;
            Player.Video.TachieDescription? tachieDescription = null;

            // A tachie preview is built only when the character has a tachie parameter; its face
            // list holds a single face from start to end on the character's layer when a default
            // face parameter exists, and is empty otherwise.
            if (character?.TachieCharacterParameter is not null)
            {
                tachieDescription = new Player.Video.TachieDescription(
                    character.TachieCharacterParameter,
                    character.TachieDefaultItemParameter,
                    character?.TachieDefaultFaceParameter is not null
                    ? [new Player.Video.TachieFaceDescription(start, end, layer, character.TachieDefaultFaceParameter)]
                    : []);
            }

            // The preview wraps the attached timeline in a new Scene with an empty list and marks
            // it as a character editor.
            var info = new EditorInfo(current, length, start, end, layer, tachieDescription, character?.Voice, new Scene(timeline, scenes, []), EditorType.Character);
            EditorInfo.Value = info;
        }

        public void Dispose()
        {
            // Clearing CurrentCharacter and notifying lets bound views drop the character; the
            // Where filter in the constructor keeps this null from reaching the settings.
            CurrentCharacter.Value = null;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CurrentCharacter)));

            if (timeline is not null)
            {
                timeline.PropertyChanged -= Timeline_PropertyChanged;
            }

            if (undoRedoManager is not null)
            {
                undoRedoManager.HistoryChanged -= UndoRedoManager_HistoryChanged;
            }

            // Ends all subscriptions, so later settings changes no longer reach this instance.
            disposer.Dispose();
        }
    }
}
