/*
 * View model for an item property editor tied to a timeline. It mirrors the timeline's selected
 * items into Items and rebuilds EditorInfo, which holds playhead and item-relative times plus
 * character voice and tachie data, whenever the selection, current frame or undo history changes.
 * BeginEditCommand snapshots the first selected item and starts an edit on every selected item.
 * EndEditCommand finishes those edits, reconciles length with content and playback-rate changes,
 * and shifts the other selected or grouped items by the same delta. It then resolves collisions
 * and records an undo step. SetTimelineToolInfo must supply the timeline, undo manager and await
 * status before either command runs, because both dereference them.
 */
using System.Collections.Immutable;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Plugin.Shape;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.UndoRedo;
using FrameTime = YukkuriMovieMaker.Player.Video.FrameTime;

namespace YukkuriMovieMaker.ViewModels
{
    public class ItemEditorViewModel : Bindable, IDisposable, ITimelineToolViewModel
    {
        /// <summary>
        /// Snapshot of the lead item's timing taken at begin edit, compared at end edit to decide
        /// how Length must follow content or rate changes.
        /// </summary>
        class EditingValue
        {
            private readonly bool isLengthOnSeparator;
            public IItem Item { get; }
            public int OldFrame { get; }
            public int OldLayer { get; }
            public int OldLength { get; }
            public double OldPlaybackRate { get; }
            public TimeSpan OldContentLength { get; }
            public TimeSpan OldOriginalContentLength { get; }
            public EditingValue(IItem item, int fps)
            {
                Item = item;
                OldFrame = item.Frame;
                OldLayer = item.Layer;
                OldLength = item.Length;
                OldPlaybackRate = item.PlaybackRate;
                OldContentLength = item.ContentLength;
                OldOriginalContentLength = item.OriginalContentLength;
                // Converts each content separation to a frame and stops scanning at the first one
                // past Length + 1. The flag is true if any separation lies within one frame of
                // Length. For example, Length 100 with separations at frames 50 and 101 gives
                // true.
                isLengthOnSeparator = item.ContentSeparations.Select(time => Commons.FrameTime.TimeToFrame(time, fps)).TakeWhile(frame => frame <= item.Length + 1).Any(frame => Math.Abs(frame - item.Length) <= 1);
            }

            /// <summary>
            /// Only one branch runs. A changed original content length wins, then a changed content
            /// length (only if the item ended on a separator), then a changed playback rate.
            /// </summary>
            public void EndEdit(Timeline timeline)
            {
                if (OldOriginalContentLength != Item.OriginalContentLength)
                {
                    Item.ResetLength(timeline.VideoInfo, true);
                }
                else if (OldContentLength != Item.ContentLength && isLengthOnSeparator)
                {
                    Item.ResetLength(timeline.VideoInfo, false);
                }
                else if (OldPlaybackRate != Item.PlaybackRate)
                {
                    if (Item.PlaybackRate != 0)
                    {
                        // Recovers the content span from the old rate; an old rate of 0 treats
                        // Length itself as the span. Rescaling then truncates to int. For example,
                        // Length 300 at rate 100 moved to rate 200 gives 300 / 200 * 100 = 150;
                        // moved to rate 50 it gives 600.
                        var contentLength = OldPlaybackRate == 0 ? Item.Length : (Item.Length * Math.Abs(OldPlaybackRate) / 100);
                        Item.Length = (int)(contentLength / Math.Abs(Item.PlaybackRate) * 100);
                    }
                    // Also runs when the new rate is 0, where Length was left untouched. Any
                    // result below one frame, such as truncation to 0 at a very high rate, becomes
                    // 300 frames.
                    if (Item.Length < 1) Item.Length = 300;
                    // When the play direction flips, the offset is mirrored against ContentLength
                    // so the same part of the content is covered. The span is the new Length at the
                    // new rate. For example, ContentLength 10s, offset 2s and span 3s give
                    // 10 - (2 + 3) = 5s.
                    if ((OldPlaybackRate < 0) != (Item.PlaybackRate < 0))
                    {
                        Item.ContentOffset = Item.ContentLength - (Item.ContentOffset + timeline.VideoInfo.GetTimeFrom(Item.Length) * Math.Abs(Item.PlaybackRate) / 100);
                    }
                }
            }

            /// <summary>
            /// True when frame, layer or length moved, which makes EndEditCommand carry the same
            /// deltas to the other selected items.
            /// </summary>
            public bool IsTimelinePositionChanged() => OldFrame != Item.Frame || OldLayer != Item.Layer || OldLength != Item.Length;
        }
        public ReactiveCommand BeginEditCommand { get; }
        public ReactiveCommand EndEditCommand { get; }
        public ReactiveCommand<PropertyEditorAttributeCreatedArgs> PropertyEditorAttributeCreatedCommand { get; }

        public IEditorInfo? EditorInfo
        {
            get => editorInfo;
            set => Set(ref editorInfo, value);
        }
        /// <summary>
        /// Owns the three commands and their subscriptions; released in Dispose.
        /// </summary>
        private readonly System.Reactive.Disposables.CompositeDisposable disposer = [];
        /// <summary>
        /// Current selection copied from Timeline.SelectedItems; BeginEditCommand takes its own
        /// array copy so later selection changes don't alter the items being edited.
        /// </summary>
        public ReactivePropertySlim<ImmutableList<IItem>> Items { get; } = new([]);
        /// <summary>
        /// Pulsed true then false by FocusToDefaultPropertyEditor.
        /// </summary>
        public ReactivePropertySlim<bool> FocusToDefaultPropertyEditorRequest { get; } = new(false);

        private IEditorInfo? editorInfo;
        private Timeline? timeline;
        private Scenes? scenes;
        private UndoRedoManager? undoRedoManager;
        private AsyncAwaitStatus? asyncAwaitStatus;

        public ItemEditorViewModel()
        {
            // Captured locals shared by the begin and end handlers, so one edit session's state
            // passes from BeginEditCommand to EndEditCommand.
            IItem[] editingItems = null!;
            EditingValue? oldValue = null;
            // Count of one, so the async void handlers run one at a time and an end cannot
            // interleave with a begin's snapshot.
            var editSemaphore = new SemaphoreSlim(1);
            BeginEditCommand = new ReactiveCommand().AddTo(disposer);
            BeginEditCommand.Subscribe(async void () => {
                await editSemaphore.WaitAsync();
                try
                {
                    editingItems = [.. Items.Value];
                    var selectedItem = editingItems.FirstOrDefault();
                    // With nothing selected, no snapshot is made and no item enters edit.
                    if (selectedItem is null) return;
                    // Needs timeline already set by SetTimelineToolInfo; the snapshot uses its
                    // frame rate for separator matching.
                    oldValue = new EditingValue(selectedItem, timeline!.VideoInfo.FPS);
                    foreach (var item in editingItems) item.BeginEdit();
                }
                finally
                {
                    editSemaphore.Release();
                }
            }).AddTo(disposer);

            EndEditCommand = new ReactiveCommand().AddTo(disposer);
            EndEditCommand.Subscribe(async void () => {
                await editSemaphore.WaitAsync();
                try
                {
                    // An end without any earlier snapshot does nothing.
                    if (oldValue is null) return;
                    // The lock spans the awaits and all timeline updates below and is released
                    // when the using block exits.
                    using (asyncAwaitStatus!.Lock(false))
                    {
                        // All items must finish EndEditAsync first, since oldValue.EndEdit reads
                        // their final property values.
                        await Task.WhenAll(editingItems.Select(async x => await x.EndEditAsync()));

                        oldValue.EndEdit(timeline!);

                        if (oldValue.IsTimelinePositionChanged())
                        {
                            // The other selected and grouped items follow the lead item's change;
                            // the lead item itself is excluded because it already moved.
                            var items = timeline!.SelectedAndGroupedItems.Where(item => item != oldValue.Item).ToArray();
                            if (items.Length > 0)
                            {
                                // edit frame/layer, resolve item collision and
                                // keep items positions relative

                                int dframe = oldValue.Item.Frame - oldValue.OldFrame;
                                int dlayer = oldValue.Item.Layer - oldValue.OldLayer;
                                int dlength = oldValue.Item.Length - oldValue.OldLength;

                                // Each minimum is taken separately and may come from a different
                                // item.
                                int minframe = items.Min(x => x.Frame);
                                int minlayer = items.Min(x => x.Layer);
                                int minlength = items.Min(x => x.Length);

                                int newMinFrame = minframe + dframe;
                                int newMinLayer = minlayer + dlayer;
                                int newMinLength = minlength + dlength;

                                // -frame -layer limit correction
                                if (newMinFrame < 0)
                                {
                                    // Pushes the lead item so the group stays at frame 0 or later.
                                    // For example, minframe 10 with dframe -15 gives -5, so the
                                    // lead item's Frame rises by 5 and the others move by only
                                    // -10.
                                    oldValue.Item.Frame -= newMinFrame;
                                }
                                if (newMinLayer < 0)
                                {
                                    oldValue.Item.Layer -= newMinLayer;
                                }
                                if (newMinLength < 1)
                                {
                                    // Keeps the shortest other item at least one frame long. For
                                    // example, minlength 20 with dlength -25 gives -5, so Length
                                    // rises by 6, the delta becomes -19 and the shortest ends at
                                    // 1.
                                    oldValue.Item.Length -= newMinLength - 1;
                                }

                                // correct edit delta
                                dframe = oldValue.Item.Frame - oldValue.OldFrame;
                                dlayer = oldValue.Item.Layer - oldValue.OldLayer;
                                dlength = oldValue.Item.Length - oldValue.OldLength;

                                // Applying one delta to every item keeps their positions relative
                                // to the lead item.
                                foreach (var item in items)
                                {
                                    item.Frame += dframe;
                                    item.Layer += dlayer;
                                    item.Length += dlength;
                                }
                            }
                        }
                        // Runs even when nothing moved. Collisions are resolved and the timeline
                        // length refreshed before Record, so the undo step captures the final
                        // state.
                        timeline!.ResolveItemCollision(timeline.SelectedAndGroupedItems);
                        timeline!.RefreshTimelineLengthAndMaxLayer();
                        undoRedoManager!.Record();
                    }
                }
                finally
                {
                    editSemaphore.Release();
                }
            }).AddTo(disposer);

            PropertyEditorAttributeCreatedCommand = new ReactiveCommand<PropertyEditorAttributeCreatedArgs>().AddTo(disposer);
            PropertyEditorAttributeCreatedCommand.Subscribe((arg) =>
            {
                // Tachie and voice editor attributes are filled from the first selected item's
                // character when it has one.
                var item = Items.Value.First();
                if (arg.PropertyEditorAttribute is IPropertyEditorForTachieParameterAttribute tachieParam)
                {
                    if (item is ICharacterItem characterItem && characterItem.Character is not null)
                    {
                        tachieParam.CharacterParameter = characterItem.Character.TachieCharacterParameter;
                    }
                }
                if (arg.PropertyEditorAttribute is IPropertyEditorForVoiceParameterAttribute voiceParam)
                {
                    if (item is ICharacterItem characterItem && characterItem.Character is not null)
                    {
                        voiceParam.VoiceDescription = characterItem.Character.Voice;
                    }
                }
            }).AddTo(disposer);
        }


        /// <summary>
        /// Event handlers are moved only when the timeline or undo manager instance actually
        /// changes, so no handler is attached twice. The selection is reloaded only when the
        /// timeline or scenes changed.
        /// </summary>
        public void SetTimelineToolInfo(TimelineToolInfo info)
        {
            bool isSelectItemChanged = false;
            if (timeline != info.Timeline)
            {
                isSelectItemChanged = true;
                if (timeline is not null)
                    timeline.PropertyChanged -= Timeline_PropertyChanged;
                timeline = info.Timeline;
                if (timeline is not null)
                    timeline.PropertyChanged += Timeline_PropertyChanged;
            }
            if (scenes != info.Scenes)
            {
                isSelectItemChanged = true;
                scenes = info.Scenes;
            }

            if (undoRedoManager != info.UndoRedoManager)
            {
                if (undoRedoManager is not null) undoRedoManager.HistoryChanged -= UndoRedoManager_HistoryChanged;
                undoRedoManager = info.UndoRedoManager;
                if (undoRedoManager is not null) undoRedoManager.HistoryChanged += UndoRedoManager_HistoryChanged;
            }

            if (asyncAwaitStatus != info.AsyncAwaitStatus)
            {
                asyncAwaitStatus = info.AsyncAwaitStatus;
            }
            if (isSelectItemChanged) UpdateSelectItems();
        }

        /// <summary>
        /// Undo or redo can change item values without a selection or frame change, so editor info
        /// is rebuilt here.
        /// </summary>
        private void UndoRedoManager_HistoryChanged(object? sender, EventArgs e)
        {
            if (timeline is null || scenes is null) return;
            UpdateEditorInfo(timeline, scenes);
        }

        private void Timeline_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A selection change reloads Items and editor info. A playhead move only rebuilds
            // editor info.
            if (e.PropertyName == nameof(Timeline.SelectedItems))
            {
                UpdateSelectItems();
            }
            else if (e.PropertyName == nameof(Timeline.CurrentFrame))
            {
                UpdateEditorInfo(timeline!, scenes!);
            }
        }

        void UpdateSelectItems()
        {
            // Cleared first, so nothing observing Items sees an EditorInfo built for the previous
            // selection.
            EditorInfo = null;
            Items.Value = timeline!.SelectedItems;
            UpdateEditorInfo(timeline, scenes!);
        }

        /// <summary>
        /// Builds EditorInfo from the playhead, the selected item and the character data found at
        /// the current frame. It yields null when the timeline or scenes is missing.
        /// </summary>
        private void UpdateEditorInfo(Timeline timeline, Scenes scenes)
        {
            if (timeline is null || scenes is null)
            {
                EditorInfo = null;
                return;
            }

            var frame = new FrameTime(timeline.CurrentFrame, timeline.VideoInfo.FPS);
            var length = new FrameTime(timeline.Length, timeline.VideoInfo.FPS);
            var item = timeline.SelectedItem;
            // Playhead relative to the item start, negative when the playhead is before it. For
            // example, CurrentFrame 120 with item Frame 100 gives 20. With no selected item it is
            // the absolute frame.
            var itemFrame = new FrameTime((timeline.CurrentFrame - (item?.Frame ?? 0)), timeline.VideoInfo.FPS);
            var itemLength = new FrameTime((item?.Length ?? 0), timeline.VideoInfo.FPS);
            var layer = item?.Layer ?? 0;

            VoiceDescription? voice = null;
            TachieDescription? tachieDescription = null;

            if (timeline.SelectedItem is ICharacterItem characterItem)
            {
                voice = characterItem.Character?.Voice;

                // Base tachie is the highest-layer TachieItem of the same character covering the
                // current frame. Face items are all matching face items, highest layer first.
                var backItem = timeline.Items.OfType<TachieItem>().Where(x => x.Contains(timeline.CurrentFrame)).Where(x => x.Character == characterItem.Character).OrderByDescending(x => x.Layer).FirstOrDefault();
                var faceItems = timeline.Items.OfType<IFaceItem>().Where(x => x.Contains(timeline.CurrentFrame)).Where(x => x.Character == characterItem.Character).OrderByDescending(x => x.Layer).ToList();

                tachieDescription = new(
                    characterItem.Character?.TachieCharacterParameter,
                    backItem?.TachieItemParameter,
                    faceItems.Select(x => new TachieFaceDescription(
                        new FrameTime(timeline.CurrentFrame - x.Frame, timeline.VideoInfo.FPS), new FrameTime(x.Length, timeline.VideoInfo.FPS),
                        x.Layer,
                        x.TachieFaceParameter)).ToList()
                    );
            }
            // The scene is built with an empty Guid array, and the editor type is always Tachie
            // here.
            EditorInfo = new ItemEditor.EditorInfo(frame, length, itemFrame, itemLength, layer, tachieDescription, voice, new Scene(timeline, scenes, Array.Empty<Guid>()), EditorType.Tachie, item?.KeyFrames, item);
        }

        /// <summary>
        /// Setting true then false produces a change on every call, even when the property already
        /// reads false.
        /// </summary>
        internal void FocusToDefaultPropertyEditor()
        {
            FocusToDefaultPropertyEditorRequest.Value = true;
            FocusToDefaultPropertyEditorRequest.Value = false;
        }

        #region IDisposable Support
        private bool disposedValue = false;

        /// <summary>
        /// Unhooks both event handlers and disposes the commands once; later calls do nothing
        /// because of disposedValue.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (undoRedoManager is not null) undoRedoManager.HistoryChanged -= UndoRedoManager_HistoryChanged;
                    if (timeline is not null)
                        timeline.PropertyChanged -= Timeline_PropertyChanged;
                    disposer.Dispose();
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
