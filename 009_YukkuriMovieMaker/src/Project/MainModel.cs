/*
 * Holds one window's editing session: a set of scenes, the scene currently being edited, the undo
 * history and the project file state. Most editing commands pass through to the current Timeline
 * and then call UndoRedoManager.Record, so each finished edit becomes one undo step. Queries and
 * selection changes skip Record. Opening, saving and starting a project rebuild Scenes, clear and
 * resubscribe the undo history, and write paths into this window's entry of
 * YMMSettings.MainWindowStates. A background loop started in the constructor saves timestamped
 * backups when edits are newer than the last backup and prunes the backup folder. Dispose stops
 * that loop.
 */
using System.Collections.Immutable;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Audio.Effects;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.UndoRedo;
using YukkuriMovieMaker.Views.Dock;
using TextDecoration = YukkuriMovieMaker.Commons.TextDecoration;

namespace YukkuriMovieMaker.Project
{
    /// <summary>
    /// Both disposal paths run DisposeCore and then stop the backup loop. The synchronous path
    /// blocks until the loop has ended.
    /// </summary>
    class MainModel : Bindable, IDisposable, IAsyncDisposable
    {
        /// <summary>
        /// Both the undo manager and the async lock belong to Scenes. Scenes is created once per
        /// instance and its property has no setter, so these two properties keep pointing at the
        /// same owner for the model's lifetime.
        /// </summary>
        public UndoRedoManager UndoRedoManager => Scenes.UndoRedoManager;
        public AsyncAwaitStatus AsyncAwaitStatus => Scenes.AsyncAwaitStatus;

        /// <summary>
        /// Every per-item command acts on this scene. The backing field `timeline` is also used
        /// directly below. CreateNewProject assigns it inside the constructor, before any command
        /// can run, so the `null!` start value is never read by a command.
        /// </summary>
        public Timeline Timeline { get => timeline; private set => Set(ref timeline, value); }
        public Scenes Scenes { get; } = new();

        /// <summary>
        /// Rebuilt by RefreshBackupFilesList with at most ten paths from the backup folder, newest
        /// first by last write time.
        /// </summary>
        public ObservableCollection<string> BackupFiles { get; } = [];

        /// <summary>
        /// Starts true. Any undo history change sets it false, as does ChangeProjectPath.
        /// CreateNewProject, OpenProjectAsync and SaveProject set it back to true.
        /// </summary>
        bool isProjectFileSaved = true;

        /// <summary>
        /// Selects this window's entry in YMMSettings.Default.MainWindowStates, where the project
        /// path and the latest backup path are stored.
        /// </summary>
        readonly int index;
        Timeline timeline = null!;
        /// <summary>
        /// Position of Timeline within Scenes.Timelines. It is kept so that, when the current scene
        /// disappears from the list, the handler in the constructor can pick a neighbor by
        /// position.
        /// </summary>
        int currentTimelineIndex;
        readonly LayoutService layoutService;

        public MainModel(int index, LayoutService layoutService)
        {
            // Registers this window's scenes in the shared registry. The static character commands
            // iterate that registry to record undo in every open window. DisposeCore removes the
            // registration.
            GlobalSceneInfo.Default.SetScenes(Scenes);
            this.index = index;
            this.layoutService = layoutService;
            Scenes.PropertyChanged += (s, a) =>
            {
                if(a.PropertyName is nameof(Scenes.Timelines))
                {
                    // An add or a removal of some other scene leaves the current one in place, and
                    // its stored index is left as it was.
                    if(Scenes.Timelines.Contains(Timeline))
                    {
                        return;
                    }

                    // The scene before the removed one is chosen, clamped to the list. Example:
                    // current index 3 is deleted and 5 scenes remain, so 3-1=2 is chosen. Index 0
                    // is deleted, so max(0,-1)=0 picks the scene that moved into slot 0. With an
                    // empty list, Count-1 is -1, so the result is -1.
                    var newIndex = Math.Min(Math.Max(0, currentTimelineIndex - 1), Scenes.Timelines.Count - 1);

                    // Any remaining scene, the first included, becomes current (nothing after this
                    // selects another); only an empty list (-1, while scenes are cleared) assigns nothing.
                    if(newIndex >= 0)
                    {
                        Timeline = Scenes.Timelines[newIndex];
                    }

                    // Storing -1 is harmless. On the next change, max(0,-2)=0 is clamped again
                    // against the new count.
                    currentTimelineIndex = newIndex;
                }
            };
            // Every window starts with a blank project built from the saved default video format.
            // CreateNewProject writes the same values back, clears this window's stored project
            // and backup paths, and saves all settings.
            CreateNewProject(new()
            {
                Width = YMMSettings.Default.DefaultVideoWidth,
                Height = YMMSettings.Default.DefaultVideoHeight,
                FPS = YMMSettings.Default.DefaultVideoFPS,
                Hz = YMMSettings.Default.DefaultVideoHz,
            }, YMMSettings.Default.DefaultTimelineVerticalLine.GetClone());

            // Started after CreateNewProject, so the first pass of the backup loop finds a
            // complete scene set.
            StartBackupTask();
            // Attached only after the initial project exists. History events raised while the
            // first project is being built therefore cannot mark it unsaved.
            InitIsProjectFileSavedProperty();
            // Character settings take part in this window's undo history alongside the scenes. The
            // scene subscription itself is renewed by every CreateNewProject and OpenProjectAsync.
            UndoRedoManager.Subscribe(CharacterSettings.Default);
            // The initial capacity comes from settings. The handler below keeps it in step when
            // the user changes the limit later.
            UndoRedoManager.Capacity = YMMSettings.Default.UndoRedoLimit;
            YMMSettings.Default.PropertyChanged += YMMSettings_PropertyChanged;
        }

        /// <summary>
        /// Reacts only to UndoRedoLimit and ignores every other settings property.
        /// </summary>
        private void YMMSettings_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(YMMSettings.UndoRedoLimit))
            {
                UndoRedoManager.Capacity = YMMSettings.Default.UndoRedoLimit;
            }
        }

        /// <summary>
        /// A cheap non-empty check. CanSplitSelectedAndGroupedItems combines it with the timeline's
        /// own frame check.
        /// </summary>
        public bool CanEditSelectedAndGroupedItems => timeline.SelectedAndGroupedItems.Any();
        /// <summary>
        /// Mutating commands follow one pattern: the timeline performs the change and Record then
        /// snapshots it as one undo step. Copying to the clipboard changes no timeline state, so
        /// CopyItems does not record.
        /// </summary>
        public void CutItems()
        {
            timeline.CutSelectedAndGroupedItems();
            UndoRedoManager.Record();
        }
        public void CopyItems()
        {
            timeline.CopySelectedAndGroupedItems();
        }
        internal void CloneItems()
        {
            timeline.CloneSelectedAndGroupedItems();
            UndoRedoManager.Record();
        }
        public void DeleteItems()
        {
            timeline.DeleteSelectedAndGroupedItems();
            UndoRedoManager.Record();
        }
        /// <summary>
        /// The length computed by the timeline is returned unchanged, after the undo step has been
        /// recorded.
        /// </summary>
        public int DeleteAndMove()
        {
            var length = timeline.DeleteAndMove();
            UndoRedoManager.Record();
            return length;
        }
        public int DeleteAndMoveAll()
        {
            var length = timeline.DeleteAndMoveAll();
            UndoRedoManager.Record();
            return length;
        }

        internal bool CanDeleteItemSpace(int layer, int frame)
        {
            // Space can be deleted only if some item lies later on the layer and no item on the
            // layer covers the frame. An item's end frame is not covered: Frame <= frame <
            // Frame+Length, as in Timeline.DeleteItemSpace.
            return timeline.Items.Where(x => x.Layer == layer).Any(x => frame < x.Frame)
                && !timeline.Items.Where(x => x.Layer == layer).Any(x => x.Frame <= frame && frame < x.Frame + x.Length);
        }
        internal void DeleteItemSpace(int layer, int frame)
        {
            timeline.DeleteItemSpace(layer, frame);
            UndoRedoManager.Record();
        }
        /// <summary>
        /// The timeline-wide form of CanDeleteItemSpace, checked across all layers. Example with
        /// items [0,10) and [20,30): frame 15 gives true. Frame 25 is covered, so it gives false.
        /// Frame 35 has nothing after it, so it gives false.
        /// </summary>
        internal bool CanDeleteTimelineSpace(int frame)
        {
            return timeline.Items.Where(x => frame < x.Frame).Any()
                && !timeline.Items.Where(x => x.Frame <= frame && frame < x.Frame + x.Length).Any();
        }
        internal int DeleteTimelineSpace(int frame)
        {
            var length = timeline.DeleteTimelineSpace(frame);
            UndoRedoManager.Record();
            return length;
        }
        internal bool CanDeleteAllLayerSpaces(int layer)
        {
            // Sorted by start frame, so that Zip below pairs each item with its next neighbor on
            // the layer.
            var items = timeline.Items.Where(x => x.Layer == layer).OrderBy(x => x.Frame).ToList();

            // A lone item that does not start at frame 0 leaves space in front of it that can be
            // removed.
            if (items.Count == 1 && items[0].Frame != 0)
            {
                return true;
            }

            // Checks for a strict gap between neighbors. Example: [0,10) followed by [15,20) gives
            // 10<15, so true. If the first item ends exactly where the next starts, the result is
            // false. An empty layer, or one item at 0, produces no pairs and returns false.
            return items.Zip(items.Skip(1), (a, b) => (a, b)).Any(x => x.a.Frame + x.a.Length < x.b.Frame);
        }
        internal void DeleteAllLayerSpaces(int layer)
        {
            timeline.DeleteAllLayerSpaces(layer);
            UndoRedoManager.Record();
        }
        /// <summary>
        /// Sweeps items in start order while `frame` holds the furthest end reached so far. Any
        /// item starting beyond that end marks a gap. Example: [0,10), [5,20), [25,30) moves frame
        /// to 10, then 20, and 20&lt;25 returns true. A first item starting above 0 counts as a
        /// gap. An empty timeline returns false.
        /// </summary>
        internal bool CanDeleteAllTimelineSpaces()
        {
            var frame = 0;
            foreach (var item in timeline.Items.OrderBy(x => x.Frame))
            {
                if (frame < item.Frame)
                {
                    return true;
                }
                frame = Math.Max(frame, item.Frame + item.Length);
            }
            return false;
        }
        internal void DeleteAllTimelineSpaces()
        {
            timeline.DeleteAllTimelineSpaces();
            UndoRedoManager.Record();
        }
        internal bool CanDeleteIsolatedRanges()
        {
            // With no selection there is no range to inspect.
            if (timeline.SelectedItem is null)
            {
                return false;
            }
            // The selection spans [from, to): the earliest start and the latest end over all
            // selected and grouped items.
            var from = timeline.SelectedAndGroupedItems.Select(x => x.Frame).Min();
            var to = timeline.SelectedAndGroupedItems.Select(x => x.Frame + x.Length).Max();

            var frame = from;
            // Only unselected items overlapping that span are swept, starting from `from`.
            // Example: selection [10,30) and others [5,15), [20,40) gives frame=10, then 15 after
            // the first, and 15<20 returns true. With no overlapping items, the result is false.
            foreach (var item in timeline.Items.Except(timeline.SelectedAndGroupedItems).Where(x => x.Frame + x.Length > from && to > x.Frame).OrderBy(x => x.Frame))
            {
                if (frame < item.Frame)
                {
                    return true;
                }
                frame = Math.Max(frame, item.Frame + item.Length);
            }
            return false;
        }
        internal void DeleteIsolatedRanges()
        {
            timeline.DeleteIsolatedRanges();
            UndoRedoManager.Record();
        }
        internal void ArrangeSelectedAndGroupedItemsLength(int frame)
        {
            // Zero or negative lengths are ignored, and no undo step is recorded for them.
            if (frame <= 0)
            {
                return;
            }
            timeline.ArrangeSelectedAndGroupedItemsLength(frame);
            UndoRedoManager.Record();
        }
        /// <summary>
        /// Each layer's part of the selection is shifted as a block, so spacing inside a layer is
        /// kept. Example: the selection starts at 10, and layer 2's earliest item is at 25, so
        /// every selected item on layer 2 moves by -15. Collisions caused by the shift are resolved
        /// next, and then the timeline length and maximum layer are recomputed.
        /// </summary>
        internal void AlignItemsLeft()
        {
            var layers = timeline.SelectedAndGroupedItems.Select(x => x.Layer).Distinct();
            var frame = timeline.SelectedAndGroupedItems.Select(x => x.Frame).Min();
            foreach (var layer in layers)
            {
                var diff = frame - timeline.SelectedAndGroupedItems.Where(x => x.Layer == layer).Select(x => x.Frame).Min();
                foreach (var item in timeline.SelectedAndGroupedItems.Where(x => x.Layer == layer))
                {
                    item.Frame += diff;
                }
            }
            timeline.ResolveItemCollision(timeline.SelectedAndGroupedItems);
            timeline.RefreshTimelineLengthAndMaxLayer();
            UndoRedoManager.Record();
        }
        internal void AlignItemsCenter()
        {
            var layers = timeline.SelectedAndGroupedItems.Select(x => x.Layer).Distinct();
            var startFrame = timeline.SelectedAndGroupedItems.Select(x => x.Frame).Min();
            var endFrame = timeline.SelectedAndGroupedItems.Select(x => x.Frame + x.Length).Max();

            // Integer division rounds the midpoint down. Example: start 10 and end 41 give 10 +
            // 31/2 = 25.
            var center = startFrame + (endFrame - startFrame) / 2;

            foreach (var layer in layers)
            {
                var start = timeline.SelectedAndGroupedItems.Where(x => x.Layer == layer).Select(x => x.Frame).Min();
                var end = timeline.SelectedAndGroupedItems.Where(x => x.Layer == layer).Select(x => x.Frame + x.Length).Max();

                // Each layer's block has its own midpoint, computed the same way. Example: the
                // block spans [30,40), so its midpoint is 35 and diff = 25-35 = -10 moves it left
                // by ten frames.
                var centerOfPart = start + (end - start) / 2;

                var diff = center - centerOfPart;
                foreach (var item in timeline.SelectedAndGroupedItems.Where(x => x.Layer == layer))
                {
                    item.Frame += diff;
                }
            }
            timeline.ResolveItemCollision(timeline.SelectedAndGroupedItems);
            timeline.RefreshTimelineLengthAndMaxLayer();
            UndoRedoManager.Record();
        }
        /// <summary>
        /// Mirror of AlignItemsLeft using end frames. Example: the overall end is 100 and layer 3's
        /// block ends at 80, so that block moves by +20.
        /// </summary>
        internal void AlignItemsRight()
        {
            var layers = timeline.SelectedAndGroupedItems.Select(x => x.Layer).Distinct();
            var frame = timeline.SelectedAndGroupedItems.Select(x => x.Frame + x.Length).Max();

            foreach (var layer in layers)
            {
                var diff = frame - timeline.SelectedAndGroupedItems.Where(x => x.Layer == layer).Select(x => x.Frame + x.Length).Max();
                foreach (var item in timeline.SelectedAndGroupedItems.Where(x => x.Layer == layer))
                {
                    item.Frame += diff;
                }
            }
            timeline.ResolveItemCollision(timeline.SelectedAndGroupedItems);
            timeline.RefreshTimelineLengthAndMaxLayer();
            UndoRedoManager.Record();
        }
        internal void AlignItemsHorizontal()
        {
            // An empty selection returns before First() would throw, and no undo step is recorded.
            if (!timeline.SelectedAndGroupedItems.Any())
            {
                return;
            }

            // Items are ordered by start frame, with layer breaking ties, and then laid end to end
            // on the first item's layer from its start. Example: lengths 10, 20, 5 starting at 0,
            // 5, 40 end up at 0, 10, 30.
            var items = timeline.SelectedAndGroupedItems.OrderBy(x => x.Frame).ThenBy(x => x.Layer).ToList();
            var frame = items.First().Frame;
            var layer = items.First().Layer;

            foreach (var item in items)
            {
                item.Layer = layer;
                item.Frame = frame;
                frame = item.Frame + item.Length;
            }

            timeline.ResolveItemCollision(items);
            timeline.RefreshTimelineLengthAndMaxLayer();
            UndoRedoManager.Record();
        }

        internal void AlignItemsVertical()
        {
            if (!timeline.SelectedAndGroupedItems.Any())
            {
                return;
            }

            // Items are ordered by layer, with start frame breaking ties. All of them are placed
            // at the first item's frame on consecutive layers counted from the first item's layer.
            // Example: layers 3, 3, 7 become 3, 4, 5.
            var items = timeline.SelectedAndGroupedItems.OrderBy(x => x.Layer).ThenBy(x => x.Frame).ToList();
            var layer = items.First().Layer;
            var frame = items.First().Frame;

            foreach (var item in items)
            {
                item.Layer = layer;
                item.Frame = frame;
                layer++;
            }

            timeline.ResolveItemCollision(items);
            timeline.RefreshTimelineLengthAndMaxLayer();
            UndoRedoManager.Record();
        }
        /// <summary>
        /// The Can* members are queries forwarded unchanged to the timeline. They are used to
        /// decide whether the matching command is available, and only the action counterparts
        /// record undo.
        /// </summary>
        public bool CanAlignPositionAndLengthToAboveItem()
        {
            return timeline.CanAlignPositionAndLengthToAboveItem();
        }
        internal void AlignPositionAndLengthToAboveItem()
        {
            timeline.AlignPositionAndLengthToAboveItem();
            UndoRedoManager.Record();
        }
        public bool CanAlignPositionAndLengthToBelowItem()
        {
            return timeline.CanAlignPositionAndLengthToBelowItem();
        }
        internal void AlignPositionAndLengthToBelowItem()
        {
            timeline.AlignPositionAndLengthToBelowItem();
            UndoRedoManager.Record();
        }
        public bool CanAlignHeadToAboveItem()
        {
            return timeline.CanAlignHeadToAboveItem();
        }
        public void AlignHeadToAboveItem()
        {
            timeline.AlignHeadToAboveItem();
            UndoRedoManager.Record();
        }

        public bool CanAlignHeadToBelowItem()
        {
            return timeline.CanAlignHeadToBelowItem();
        }
        public void AlignHeadToBelowItem()
        {
            timeline.AlignHeadToBelowItem();
            UndoRedoManager.Record();
        }
        public bool CanAlignTailToAboveItem()
        {
            return timeline.CanAlignTailToAboveItem();
        }
        public void AlignTailToAboveItem()
        {
            timeline.AlignTailToAboveItem();
            UndoRedoManager.Record();
        }
        public bool CanAlignTailToBelowItem()
        {
            return timeline.CanAlignTailToBelowItem();
        }
        public void AlignTailToBelowItem()
        {
            timeline.AlignTailToBelowItem();
            UndoRedoManager.Record();
        }
        /// <summary>
        /// The key-frame commands follow the same pass-through pattern. The frame argument reaches
        /// the timeline unchanged, and each change records one undo step.
        /// </summary>
        internal bool CanAddKeyFrame(int frame)
        {
            return timeline.CanAddKeyFrame(frame);
        }
        internal void AddKeyFrame(int frame)
        {
            timeline.AddKeyFrame(frame);
            UndoRedoManager.Record();
        }
        internal bool CanRemoveKeyFrame(int frame)
        {
            return timeline.CanRemoveKeyFrame(frame);
        }
        internal void RemoveKeyFrame(int frame)
        {
            timeline.RemoveKeyFrame(frame);
            UndoRedoManager.Record();
        }
        internal bool CanDistributeKeyFramesEvenly()
        {
            return timeline.CanDistributeKeyFramesEvenly();
        }
        internal void DistributeKeyFramesEvenly()
        {
            timeline.DistributeKeyFramesEvenly();
            UndoRedoManager.Record();
        }
        internal bool CanSplitAtKeyFrame()
        {
            return timeline.CanSplitAtKeyFrame();
        }
        internal void SplitAtKeyFrame(int frame)
        {
            timeline.SplitAtKeyFrame(frame);
            UndoRedoManager.Record();
        }
        internal bool CanSplitAtAllKeyFrames()
        {
            return timeline.CanSplitAtAllKeyFrames();
        }
        internal void SplitAtAllKeyFrames()
        {
            timeline.SplitAtAllKeyFrames();
            UndoRedoManager.Record();
        }
        internal bool CanAddSymmetricKeyFrames()
        {
            return timeline.CanAddSymmetricKeyFrames();
        }
        internal void AddSymmetricKeyFrames()
        {
            timeline.AddSymmetricKeyFrames();
            UndoRedoManager.Record();
        }
        internal bool CanAddSymmetricKeyFrame(int layer, int frame)
        {
            return timeline.CanAddSymmetricKeyFrame(layer, frame);
        }
        internal void AddSymmetricKeyFrame(int layer, int frame)
        {
            timeline.AddSymmetricKeyFrame(layer, frame);
            UndoRedoManager.Record();
        }
        internal bool CanRemoveAllKeyFrames()
        {
            return timeline.CanRemoveAllKeyFrames();
        }
        internal void RemoveAllKeyFrames()
        {
            timeline.RemoveAllKeyFrames();
            UndoRedoManager.Record();
        }
        /// <summary>
        /// The movement commands shift the selection by a frame, a layer or a second. Each step is
        /// recorded separately, so repeated moves are undone one at a time.
        /// </summary>
        internal bool CanMoveSelectedItemsToLeftFrame()
        {
            return timeline.CanMoveSelectedItemsToLeftFrame();
        }
        internal void MoveSelectedItemsToLeftFrame()
        {
            timeline.MoveSelectedItemsToLeftFrame();
            UndoRedoManager.Record();
        }
        internal bool CanMoveSelectedItemsToRightFrame()
        {
            return timeline.CanMoveSelectedItemsToRightFrame();
        }
        internal void MoveSelectedItemsToRightFrame()
        {
            timeline.MoveSelectedItemsToRightFrame();
            UndoRedoManager.Record();
        }
        internal bool CanMoveSelectedItemsToUpLayer()
        {
            return timeline.CanMoveSelectedItemsToUpLayer();
        }
        internal void MoveSelectedItemsToUpLayer()
        {
            timeline.MoveSelectedItemsToUpLayer();
            UndoRedoManager.Record();
        }
        internal bool CanMoveSelectedItemsToDownLayer()
        {
            return timeline.CanMoveSelectedItemsToDownLayer();
        }
        internal void MoveSelectedItemsToDownLayer()
        {
            timeline.MoveSelectedItemsToDownLayer();
            UndoRedoManager.Record();
        }
        internal bool CanMoveSelectedItemsToPreviousSecond()
        {
            return timeline.CanMoveSelectedItemsToPreviousSecond();
        }
        internal void MoveSelectedItemsToPreviousSecond()
        {
            timeline.MoveSelectedItemsToPreviousSecond();
            UndoRedoManager.Record();
        }
        internal bool CanMoveSelectedItemsToNextSecond()
        {
            return timeline.CanMoveSelectedItemsToNextSecond();
        }
        internal void MoveSelectedItemsToNextSecond()
        {
            timeline.MoveSelectedItemsToNextSecond();
            UndoRedoManager.Record();
        }
        /// <summary>
        /// ConfigureAwait(true) resumes on the captured synchronization context, so Record runs
        /// where the paste started, after the pasted items are in place.
        /// </summary>
        public async Task PasteItemsAsync(int frame, int layer)
        {
            await timeline.PasteCopiedItemsAsync(frame, layer).ConfigureAwait(true);
            UndoRedoManager.Record();
        }
        /// <summary>
        /// The overload without arguments pastes whatever the timeline holds as copied effects. The
        /// overload taking effects pastes the given list instead.
        /// </summary>
        public void PasteVideoEffects()
        {
            timeline.PasteVideoEffects();
            UndoRedoManager.Record();
        }
        public void PasteVideoEffects(IEnumerable<IVideoEffect> effects)
        {
            timeline.PasteVideoEffects(effects);
            UndoRedoManager.Record();
        }
        public void PasteAudioEffects()
        {
            timeline.PasteAudioEffects();
            UndoRedoManager.Record();
        }
        public void PasteAudioEffects(IEnumerable<IAudioEffect> effects)
        {
            timeline.PasteAudioEffects(effects);
            UndoRedoManager.Record();
        }
        /// <summary>
        /// Items is an immutable list, and IsEmpty avoids enumerating it.
        /// </summary>
        public bool CanSelectAllItems => timeline.Items.IsEmpty is false;
        /// <summary>
        /// Selection changes are not edits, so none of the selection commands records undo.
        /// </summary>
        public void SelectAllItems()
        {
            timeline.SelectAllItems();
        }
        public void SelectRightItems()
        {
            timeline.SelectRightItems();
        }
        public void SelectLeftItems()
        {
            timeline.SelectLeftItems();
        }
        internal void SelectRightItemsOfSelectedItems()
        {
            timeline.SelectRightItemsOfSelectedItems();
        }
        internal void SelectLeftItemsOfSelectedItems()
        {
            timeline.SelectLeftItemsOfSelectedItems();
        }
        public bool CanSplitPositionItems(int frame) => timeline.CanSplitPositionItems(frame);
        public void SplitPositionItems(int frame)
        {
            // The split position comes from the caller. How the selection looks after the split
            // follows the user's ItemSplitSelectionMode setting.
            timeline.SplitPositionItems(frame, YMMSettings.Default.ItemSplitSelectionMode);
            UndoRedoManager.Record();
        }
        /// <summary>
        /// Same as above, but at the playhead frame of the current scene.
        /// </summary>
        public bool CanSplitCurrentPositionItems() => timeline.CanSplitPositionItems(timeline.CurrentFrame);
        public void SplitCurrentPositionItems()
        {
            timeline.SplitPositionItems(timeline.CurrentFrame, YMMSettings.Default.ItemSplitSelectionMode);
            UndoRedoManager.Record();
        }
        public bool HasCurrentPositionItems() => timeline.HasCurrentPositionItems();
        public void CopyCurrentPositionItems()
        {
            timeline.CopyCurrentPositionItems();
            UndoRedoManager.Record();
        }
        public void CutCurrentPositionItems()
        {
            timeline.CutCurrentPositionItems();
            UndoRedoManager.Record();
        }
        public void DeleteCurrentPositionItems()
        {
            timeline.DeleteCurrentPositionItems();
            UndoRedoManager.Record();
        }
        public void SelectCurrentPositionItems()
        {
            timeline.SelectCurrentPositionItems();
        }
        public bool CanGroupItems
        {
            get
            {
                // Needs at least two items; Take(2) stops counting after the second. It also needs
                // an item that is ungrouped (Group 0) or sits in a group other than the selected
                // item's. Example: two items both in the selected item's group 4 give false,
                // because they are already one group.
                return timeline.SelectedAndGroupedItems.Take(2).Count() == 2
                    && timeline.SelectedAndGroupedItems.Any(item => item.Group == 0 || item.Group != timeline.SelectedItem.Group);
            }
        }
        public void GroupItems()
        {
            timeline.GroupSelectedAndGroupedItems();
            UndoRedoManager.Record();
        }

        public bool CanUngroupItems
        {
            get
            {
                // Group 0 means no group, so any nonzero group number makes ungrouping possible.
                return timeline.SelectedAndGroupedItems.Any(item => item.Group is not 0);
            }
        }
        public void UngroupItems()
        {
            timeline.UngroupSelectedAndGroupedItems();
            UndoRedoManager.Record();
        }

        public bool CanLockItems => timeline.SelectedAndGroupedItems.Any(item => !item.IsLocked);
        public void LockItems()
        {
            timeline.LockSelectedAndGroupedItems();
            UndoRedoManager.Record();
        }
        public bool CanUnlockItems => timeline.SelectedAndGroupedItems.Any(item => item.IsLocked);
        public void UnlockItems()
        {
            timeline.UnlockSelectedAndGroupedItems();
            UndoRedoManager.Record();
        }
        /// <summary>
        /// Only audio-capable items count. The command is available if at least one of them still
        /// has its waveform off.
        /// </summary>
        public bool CanEnableItemsWaveform => timeline.SelectedAndGroupedItems.OfType<IAudioItem>().Any(item => !item.IsWaveformEnabled);
        internal void EnableItemsWaveforms()
        {
            timeline.EnableSelectedAndGroupedItemsWaveform();
            UndoRedoManager.Record();
        }
        public bool CanDisableItemsWaveform => timeline.SelectedAndGroupedItems.OfType<IAudioItem>().Any(item => item.IsWaveformEnabled);
        internal void DisableItemsWaveform()
        {
            timeline.DisableSelectedAndGroupedItemsWaveform();
            UndoRedoManager.Record();
        }
        /// <summary>
        /// A GroupItem counts only when IsCompressFrame is set, while other video items always
        /// count. Clipping is offered if any counted item does not clip yet. The disable check
        /// below applies no GroupItem filter.
        /// </summary>
        public bool CanEnableItemsClipping => timeline.SelectedAndGroupedItems.OfType<IVideoItem>()
                                                                              .Where(x => x is GroupItem is false || ((GroupItem)x).IsCompressFrame)
                                                                              .Any(x => !x.IsClippingWithObjectAbove);
        internal void EnableItemsClipping()
        {
            timeline.EnableItemsClipping();
            UndoRedoManager.Record();
        }
        public bool CanDisableItemsClipping => timeline.SelectedAndGroupedItems.OfType<IVideoItem>().Any(x => x.IsClippingWithObjectAbove);
        internal void DisableItemsClipping()
        {
            timeline.DisableItemsClipping();
            UndoRedoManager.Record();
        }

        internal void EnableItemsVisibility()
        {
            timeline.EnableItemsVisibility();
            UndoRedoManager.Record();
        }
        internal bool CanEnableItemsVisibility()
        {
            return timeline.CanEnableItemsVisibility();
        }
        internal void DisableItemsVisibility()
        {
            timeline.DisableItemsVisibility();
            UndoRedoManager.Record();
        }
        internal bool CanDisableItemsVisibility()
        {
            return timeline.CanDisableItemsVisibility();
        }

        /// <summary>
        /// The non-empty check runs first, then the timeline decides whether the frame can split
        /// the selection.
        /// </summary>
        public bool CanSplitSelectedAndGroupedItems(int frame)
        {
            return CanEditSelectedAndGroupedItems && timeline.CanSplitSelectedAndGroupedItems(frame);
        }
        public void SplitSelectedAndGroupedItems(int frame)
        {
            timeline.SplitSelectedAndGroupedItems(frame, YMMSettings.Default.ItemSplitSelectionMode);
            UndoRedoManager.Record();
        }

        /// <summary>
        /// Voice items are excluded here because they have their own per-part defaults, set by the
        /// three methods below.
        /// </summary>
        public bool CanSetToDefault => timeline.SelectedItem is not null && timeline.SelectedItem is not VoiceItem;
        public void SetToDefault()
        {
            var selectedItem = timeline.SelectedItem;

            // For standing-picture items, the length becomes the global default while the
            // appearance parameters go to the item's character. With no character, only the length
            // is stored.
            if (selectedItem is TachieItem tachieItem)
            {
                ItemSettings.Default.DefaultItems.TachieItemLength = tachieItem.Length;

                tachieItem.Character?.CopyTachieItemParameterFrom(tachieItem);
            }
            else if (selectedItem is TachieFaceItem faceItem)
            {
                ItemSettings.Default.DefaultItems.TachieFaceItemLength = faceItem.Length;

                faceItem.Character?.CopyTachieFaceParameterFrom(faceItem);
            }
            else
            {
                // All other item kinds hand the whole item to the default-item store.
                ItemSettings.Default.DefaultItems.SetToDefault(selectedItem);
            }
            UndoRedoManager.Record();
        }
        /// <summary>
        /// Stores the voice item's length and voice parameters as the character's defaults. It also
        /// derives how much silence follows the voice, so that new voice items of this character
        /// get the same trailing time.
        /// </summary>
        public void SetToDefaultForVoiceParameter()
        {
            if (timeline.SelectedItem is not VoiceItem voiceItem)
            {
                return;
            }

            ItemSettings.Default.DefaultItems.VoiceItemLength = voiceItem.Length;

            voiceItem.Character?.CopyVoiceParameterFrom(voiceItem);

            double additionalTime;
            {
                var time = Timeline.VideoInfo.GetTimeFrom(voiceItem.Length);

                // Converts the item's frame length into seconds of source audio at the playback
                // rate, then subtracts the voice and adds the content offset. Example: 90 frames
                // at 30 fps is 3 s; at rate 100 with a 2 s voice and offset 0, 1 s remains. At
                // rate 200, the same item covers 6 s of audio, so 4 s remain.
                time = TimeSpan.FromSeconds(time.TotalSeconds * voiceItem.PlaybackRate / 100) - voiceItem.VoiceLength + voiceItem.ContentOffset;

                // Back to timeline seconds at the playback rate. From the example, 4 s / 200 * 100
                // gives 2 s of extra time, and at rate 100, 1 s gives 1 s.
                var v = time.TotalSeconds / voiceItem.PlaybackRate * 100;

                // The attenuation is a percentage, so it is divided by 100. The echo's added
                // duration is subtracted because the echo already lengthens the sound by that
                // much.
                var echoTail = voiceItem.EchoIsEnabled ? (new EchoEffect(TimeSpan.FromSeconds(voiceItem.EchoInterval), voiceItem.EchoAttenuation / 100)).AdditionalDuration : TimeSpan.Zero;

                additionalTime = v - echoTail.TotalSeconds;

            }

            // Only a positive surplus is stored. An item shorter than its voice, or a missing
            // character, leaves the character's current AdditionalTime unchanged.
            if (0 < additionalTime && voiceItem.Character is not null)
            {
                voiceItem.Character.AdditionalTime = additionalTime;
            }

            UndoRedoManager.Record();
        }
        public void SetToDefaultForJimakuParameter()
        {
            // Subtitle parameters are copied only when the item uses its own Custom subtitle
            // settings. Otherwise there is nothing item-specific to store.
            if (timeline.SelectedItem is not VoiceItem voiceItem || voiceItem.JimakuVisibility is not JimakuVisibility.Custom)
            {
                return;
            }

            voiceItem.Character?.CopyJimakuParameterFrom(voiceItem);

            UndoRedoManager.Record();
        }
        public void SetToDefaultForFaceParameter()
        {
            if (timeline.SelectedItem is not VoiceItem voiceItem)
            {
                return;
            }

            voiceItem.Character?.CopyTachieFaceParameterFrom(voiceItem);
            UndoRedoManager.Record();
        }

        public bool CanUndo => UndoRedoManager.IsUndoable;
        public async Task UndoAsync()
        {
            // The async lock is held across the whole undo, so other commands that take the same
            // lock cannot interleave with the restore.
            using var locker = AsyncAwaitStatus.Lock();
            await UndoRedoManager.UndoAsync().ConfigureAwait(true);
        }

        public bool CanRedo => UndoRedoManager.IsRedoable;
        public async Task RedoAsync()
        {
            using var locker = AsyncAwaitStatus.Lock();
            await UndoRedoManager.RedoAsync().ConfigureAwait(true);
        }
        /// <summary>
        /// The shift comes from the argument's sign and size as interpreted by the timeline. The
        /// result is one undo step.
        /// </summary>
        public void MoveLayer(int move)
        {
            timeline.MoveLayer(move);
            UndoRedoManager.Record();
        }
        public void CutLayer(int layer)
        {
            timeline.CutLayer(layer);
            UndoRedoManager.Record();
        }
        public void CopyLayer(int layer)
        {
            timeline.CopyLayer(layer);
            UndoRedoManager.Record();
        }
        /// <summary>
        /// Awaited without ConfigureAwait, so Record runs on the context the paste started on.
        /// </summary>
        public async Task PasteLayerAsync(int layer)
        {
            await timeline.PasteLayerAsync(layer);
            UndoRedoManager.Record();
        }

        public void AddLayer(int layer)
        {
            timeline.AddLayer(layer);
            UndoRedoManager.Record();
        }
        public void DeleteLayer(int layer)
        {
            timeline.DeleteLayer(layer);
            UndoRedoManager.Record();
        }
        public void SelectLayerItems(int layer)
        {
            timeline.SelectLayerItems(layer);
        }
        /// <summary>
        /// Visibility toggles are recorded edits, unlike selection changes, so they can be undone.
        /// </summary>
        public void ToggleLayerVisibility(int layer)
        {
            timeline.ToggleLayerVisibility(layer);
            UndoRedoManager.Record();
        }
        internal void DisableOtherLayers(int layer)
        {
            timeline.DisableOtherLayers(layer);
            UndoRedoManager.Record();
        }
        internal void EnableAllLayers()
        {
            timeline.EnableAllLayers();
            UndoRedoManager.Record();
        }

        string? projectFilePath;
        public string? ProjectFilePath
        {
            get => projectFilePath; private set => Set(ref projectFilePath, value);
        }
        public bool IsProjectFileSaved { get => isProjectFileSaved; private set => Set(ref isProjectFileSaved, value); }
        private void InitIsProjectFileSavedProperty()
        {
            // Every history change, from recording or from undo and redo, marks the project
            // unsaved. Saving sets the flag back to true.
            UndoRedoManager.HistoryChanged += (s, a) => IsProjectFileSaved = false;
        }


        public void CreateNewScene()
        {
            // The new scene is inserted right after the current one and copies its video format
            // and vertical line. Example: current index 2 puts the new scene at 3.
            var index = Scenes.Timelines.IndexOf(Timeline);
            Scenes.CreateScene(index + 1, Timeline.VideoInfo, Timeline.VerticalLine);
            var next = index + 1;
            // The Timelines change handler leaves the current scene alone because it is still in
            // the list. The new scene is therefore made current here, along with its index.
            Timeline = Scenes.Timelines[next];
            currentTimelineIndex = next;
            UndoRedoManager.Record();
        }
        public void DeleteScene(Timeline scene)
        {
            // The last remaining scene cannot be deleted, so a project keeps at least one scene.
            // If the current scene is the one removed, the constructor's handler picks its
            // replacement.
            if (Scenes.Timelines.Count == 1)
            {
                return;
            }
            Scenes.DeleteScene(scene);
            UndoRedoManager.Record();
        }
        public void SelectScene(Timeline timeline)
        {
            var index = Scenes.Timelines.IndexOf(timeline);
            // A scene that is not in the list (index -1), or that is already current, is ignored.
            // Switching scenes is not recorded in undo.
            if (Timeline == timeline || index < 0)
            {
                return;
            }
            Timeline = timeline;
            currentTimelineIndex = index;
        }
        public void CreateNewProject(VideoInfo info, TimelineVerticalLine verticalLine)
        {
            // While the list is empty, the change handler can set the index to -1. The assignments
            // after CreateScene then set the main scene and index 0 explicitly.
            Scenes.ClearScenes();
            Scenes.CreateScene(Texts.MainTimelineName, 0, info, verticalLine);
            Timeline = Scenes.Timelines[0];
            currentTimelineIndex = 0;
            // The new main scene takes the globally saved layer settings.
            TimelineSettings.Default.LayerSettings.CopyTo(Timeline.LayerSettings);
            Timeline.RefreshTimelineLengthAndMaxLayer();
            // Clearing the history and then resubscribing Scenes means the previous project's
            // steps cannot be undone into the new one.
            UndoRedoManager.Clear();
            UndoRedoManager.Subscribe(Scenes);
            IsProjectFileSaved = true;

            // Characters are shared by all windows. Their frame-based values are switched to the
            // new frame rate.
            foreach (var character in CharacterSettings.Default.Characters)
            {
                character.SetFPS(info.FPS);
            }

            // Remembers this format as the default for the next new project, which is also where
            // the constructor reads it from.
            YMMSettings.Default.DefaultVideoWidth = info.Width;
            YMMSettings.Default.DefaultVideoHeight = info.Height;
            YMMSettings.Default.DefaultVideoFPS = info.FPS;
            YMMSettings.Default.DefaultVideoHz = info.Hz;

            // A new project has no file yet, so the window's stored project and backup paths are
            // cleared as well.
            ProjectFilePath = null;
            YMMSettings.Default.MainWindowStates[index].ProjectPath = null;
            YMMSettings.Default.MainWindowStates[index].BackupPath = null;
            SettingManager.SaveAll();
        }
        /// <summary>
        /// Only reads and validates the file and does not touch the current scenes.
        /// OpenProjectAsync applies the result afterwards. The lock is held until the result is
        /// returned.
        /// </summary>
        public async Task<Project> LoadProjectFile(string file)
        {
            using var locker = AsyncAwaitStatus.Lock();

            Project? result = null;
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
            {
                throw new FileNotFoundException(Texts.FileNotFoundExceptionMessage, file);
            }

            // Files in the older project format are refused here. LoadCharacterFrom can still
            // import their characters.
            if(YMM3ProjectLoader.IsYMM3Project(file))
            {
                throw new NotSupportedException(Texts.CanNotOpenYMM3ProjectFileMessage);
            }

            // Deserialization runs off the calling thread. ConfigureAwait(false) means the rest
            // may continue on a pool thread, where only the null check remains.
            result = await Task.Run(() => Json.Json.Load<Project>(file)).ConfigureAwait(false);

            // A file that deserializes to null is reported as broken rather than returned.
            return result ?? throw new BrokenProjectException(Texts.BrokenProjectFileMessage);
        }

        /// <summary>
        /// Only the path is changed and added to recent files. The project is marked unsaved
        /// because nothing has been written to the new path yet.
        /// </summary>
        public void ChangeProjectPath(string path)
        {
            ProjectFilePath = path;
            FileSettings.Default.Groups.Project.AddRecentFile(path);
            YMMSettings.Default.MainWindowStates[index].ProjectPath = path;
            IsProjectFileSaved = false;
            SettingManager.SaveAll();
        }

        public async Task OpenProjectAsync(string filePath, Project project, ProgressMessage progressMessage)
        {
            // Despite the variable name, this holds every item of every scene.
            var voices = project.Timelines.SelectMany(x => x.Items).ToList();

            // The first scene's frame rate is applied to all items and to the shared characters,
            // even when other scenes have a different rate.
            var fps = project.Timelines.First().VideoInfo.FPS;
            foreach (var item in voices)
            {
                item.SetFPS(fps);
            }

            foreach (var x in CharacterSettings.Default.Characters)
            {
                x.SetFPS(fps);
            }

            //音声はアイテム設定前に作り終わらせておく
            var voiceItems = voices.OfType<VoiceItem>().ToList();
            var totalVoices = voiceItems.Count;
            var createdVoices = 0;
            progressMessage.Report(0, Texts.CreatingVoiceProgressMessage);
            // Voices are generated in parallel, up to one task per processor. A failed voice is
            // logged and still counted, so progress reaches 1. Example: 3 done of 12 reports 0.25.
            // With no voice items the body never runs, so there is no zero division.
            await Parallel.ForEachAsync(voiceItems, new ParallelOptions { MaxDegreeOfParallelism = Environment.ProcessorCount }, async (voice, _) =>
            {
                try
                {
                    await voice.CreateVoiceFileAsync();
                }
                catch (Exception ex)
                {
                    Log.Default.Write(Texts.CreateVoiceFileFailedLogMessage, ex);
                }
                Interlocked.Increment(ref createdVoices);
                progressMessage.Report((double)createdVoices / totalVoices, $"{Texts.CreatingVoiceProgressMessage}\r\n{voice.Character?.Name} / {voice.Serif}");
            });

            progressMessage.Report(1, Texts.LoadingProgressMessage);

            // Overlaps are resolved and lengths recomputed before the scenes go live. The layout
            // is therefore consistent by the time the UI sees the scenes.
            foreach (var timeline in project.Timelines)
            {
                //タイムラインの所属フレーム解決
                timeline.ResolveAllItemsCollision();
                timeline.RefreshTimelineLengthAndMaxLayer();
            }

            Scenes.ClearScenes();
            foreach (var scene in project.Timelines)
            {
                this.Scenes.AddScene(scene);
            }
            // Guards against an out-of-range saved index. Example: 5 with three scenes gives 2,
            // and -1 gives 0.
            var selectedIndex = Math.Clamp(project.SelectedTimelineIndex, 0, project.Timelines.Count - 1);
            Timeline = project.Timelines[selectedIndex];
            currentTimelineIndex = selectedIndex;

            // A loaded project starts with an empty history that tracks the newly added scenes.
            UndoRedoManager.Clear();
            UndoRedoManager.Subscribe(Scenes);

            // Collapsed character groups come from the project. Distinct drops repeated names
            // before they are added to the shared list.
            CharacterSettings.Default.CollapsedGroups.Clear();
            foreach (var group in project.CollapsedGroups.Distinct())
            {
                CharacterSettings.Default.CollapsedGroups.Add(group);
            }

            IsProjectFileSaved = true;

            // The current scene's format becomes the default for new projects, as in
            // CreateNewProject.
            YMMSettings.Default.DefaultVideoWidth = Timeline.VideoInfo.Width;
            YMMSettings.Default.DefaultVideoHeight = Timeline.VideoInfo.Height;
            YMMSettings.Default.DefaultVideoFPS = Timeline.VideoInfo.FPS;
            YMMSettings.Default.DefaultVideoHz = Timeline.VideoInfo.Hz;

            // A file directly inside the backup folder is not adopted as the project file, so
            // ProjectFilePath stays null and later saves need a new path. Trailing backslashes are
            // trimmed so that both spellings of the folder compare equal, and the comparison is
            // case-sensitive.
            if (!string.IsNullOrEmpty(filePath) && Directory.GetParent(filePath)!.FullName.TrimEnd('\\') != AppDirectories.BackupDirectory.TrimEnd('\\'))
            {
                ProjectFilePath = filePath;
                FileSettings.Default.Groups.Project.AddRecentFile(filePath);
                YMMSettings.Default.MainWindowStates[index].ProjectPath = filePath;
                YMMSettings.Default.MainWindowStates[index].BackupPath = null;
            }
            else
            {
                ProjectFilePath = null;
                YMMSettings.Default.MainWindowStates[index].ProjectPath = null;
                YMMSettings.Default.MainWindowStates[index].BackupPath = null;
            }
            SettingManager.SaveAll();
        }

        public void SaveProject(string file)
        {
            // The current scene's position is saved, so reopening restores the same scene.
            // OpenProjectAsync clamps it.
            var selectedIndex = Scenes.Timelines.IndexOf(Timeline);

            // The dock layout is stored with the project when the layout service can produce it,
            // and left null otherwise.
            if (!layoutService.TryGetLayoutXml(out var layoutXml))
            {
                layoutXml = null;
            }

            Json.Json.Save(new Project(selectedIndex, Scenes, file, layoutXml), file);
            IsProjectFileSaved = true;
            ProjectFilePath = file;
            FileSettings.Default.Groups.Project.AddRecentFile(file);
            var state = YMMSettings.Default.MainWindowStates[index];
            state.ProjectPath = file;
            // After a successful save, a timestamped copy is placed in the backup folder. Any
            // failure here is swallowed, so the save itself still counts. BackupPath is updated
            // only after the copy succeeds.
            try
            {
                var backupFile = CreateBackupFilePath();
                var directory = Path.GetDirectoryName(backupFile)!;
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }
                // File.Copy without the overwrite flag throws if a backup with the same
                // tenth-of-a-second name exists. The catch below handles that like any other copy
                // failure.
                File.Copy(file, backupFile);
                LastBackup = DateTime.Now;
                RefreshBackupFilesList();
                state.BackupPath = backupFile;
            }
            catch { }
            // Runs whether or not the backup copy worked, so the recent-file entry and the project
            // path are persisted.
            SettingManager.SaveAll();
        }

        /// <summary>
        /// Set on every undo manager property change. The backup loop backs up when this is later
        /// than LastBackup.
        /// </summary>
        DateTime lastBackup;
        DateTime lastEdit;
        public DateTime LastBackup { get => lastBackup; private set => Set(ref lastBackup, value); }

        private void StartBackupTask()
        {
            // The token source must exist before the task is created, because the task observes
            // its token.
            backupCancellationTokenSource = new CancellationTokenSource();
            backupTask = CreateBackupTask(backupCancellationTokenSource.Token);
            UndoRedoManager.PropertyChanged += UndoRedoManager_PropertyChanged;
        }

        private async Task EndBackupTaskAsync()
        {
            // Unsubscribes first so no further edits are stamped. It then cancels, waits for the
            // loop to end, and only after that releases the task and the token source.
            UndoRedoManager.PropertyChanged -= UndoRedoManager_PropertyChanged;
            backupCancellationTokenSource.Cancel();
            await backupTask.ConfigureAwait(false);
            backupTask.Dispose();
            backupCancellationTokenSource.Dispose();
        }

        private void UndoRedoManager_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            lastEdit = DateTime.Now;
        }

        private string CreateBackupFilePath()
        {
            // Unsaved projects use the localized default name. Saved ones use their file name
            // without extension.
            var projectName = string.IsNullOrEmpty(ProjectFilePath) ? Texts.DefaultProjectFileName : Path.GetFileNameWithoutExtension(ProjectFilePath);
            // The name is the date and time to tenths of a second followed by the project name,
            // with a .ymmp extension. Sorting by name therefore also sorts by time.
            return Path.Combine(AppDirectories.BackupDirectory, $"{DateTime.Now:yyyy-MM-dd HH-mm-ss-f} {projectName}.ymmp");
        }
        /// <summary>
        /// Called from the background loop, so reading the dock layout is marshalled to the UI
        /// thread. Dispatcher.Invoke blocks until that read finishes. The scenes themselves are
        /// serialized on the calling thread.
        /// </summary>
        public void CreateBackup()
        {
            var path = CreateBackupFilePath();

            string? layoutXml = null;
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                if (!layoutService.TryGetLayoutXml(out layoutXml))
                {
                    layoutXml = null;
                }
            });

            // Writes a full project file directly into the backup folder. SaveProject instead
            // copies the project file it has just written.
            Json.Json.Save(new Project(Scenes.Timelines.IndexOf(Timeline), Scenes, path, layoutXml), path);
            LastBackup = DateTime.Now;
            RefreshBackupFilesList();
            // Remembers the newest backup for this window in settings and saves them.
            YMMSettings.Default.MainWindowStates[index].BackupPath = path;
            SettingManager.SaveAll();
        }
        private Task backupTask;
        CancellationTokenSource backupCancellationTokenSource;
        private Task CreateBackupTask(CancellationToken token)
        {
            return Task.Run(async () =>
            {
                // Both stamps start equal, so no backup is made until something is edited after
                // startup.
                lastEdit = DateTime.Now;
                LastBackup = DateTime.Now;
                RefreshBackupFilesList();
                // Cancellation is checked once per pass. A backup that has already started
                // finishes before the loop can end.
                while (token.IsCancellationRequested is false)
                {
                    // Backs up only when an edit happened after the last backup. An idle session
                    // produces no new files.
                    if (LastBackup < lastEdit)
                    {
                        CreateBackup();
                        LastBackup = DateTime.Now;
                    }
                    // BackupSpan is in minutes; it is converted to milliseconds here, so 1.5 gives
                    // 90000 ms. A cancelled token ends the delay early without throwing, and the
                    // loop check then ends the backup task that EndBackupTaskAsync awaits.
                    await Task.Delay((int)(YMMSettings.Default.BackupSpan * 60 * 1000), token).ConfigureAwait(ConfigureAwaitOptions.SuppressThrowing);
                }
            },token);
        }
        private void RefreshBackupFilesList()
        {
            if (!Directory.Exists(AppDirectories.BackupDirectory))
            {
                return;
            }
            // All files in the folder are ordered newest first by last write time. Files past
            // BackupLimit2 in that order are deleted one by one, and files that cannot be deleted
            // are skipped.
            var list = Directory.GetFiles(AppDirectories.BackupDirectory).OrderByDescending(x => File.GetLastWriteTime(x)).ToList();
            foreach (var item in list.Skip(YMMSettings.Default.BackupLimit2))
            {
                try
                {
                    File.Delete(item);
                }
                catch { }
            }
            // Only the ten newest are shown. Example: with a limit of 20 and 25 files, the five
            // oldest are deleted and the newest ten are listed.
            list = [.. list.Take(10)];

            BackupFiles.Clear();
            foreach (var item in list)
            {
                BackupFiles.Add(item);
            }
        }
        public static void CreateAppShortcut(string filename, string args)
        {
            // The shortcut goes onto the current user's desktop as a .lnk file named after the
            // argument, and an existing file with that name is overwritten by Save.
            var filepath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop), filename + ".lnk");

            var app = AppDirectories.AppPath;

            const string CLSID_ShellLink = "00021401-0000-0000-C000-000000000046";

            global::Windows.Win32.UI.Shell.IShellLinkW? psl = null;
            try
            {
                const global::Windows.Win32.System.Com.CLSCTX ClsctxInprocServer = global::Windows.Win32.System.Com.CLSCTX.CLSCTX_INPROC_SERVER;

                var clsidShellLink = new Guid(CLSID_ShellLink);

                // Creates the shell-link COM object in process. ThrowOnFailure turns a failing
                // HRESULT into an exception, before any method is called on a null object.
                global::Windows.Win32.PInvoke.CoCreateInstance(
                        clsidShellLink,
                        null,
                        ClsctxInprocServer,
                        out psl)
                    .ThrowOnFailure();

                // The link starts this application with the given command-line arguments.
                psl.SetPath(app);
                psl.SetArguments(args);

                ((global::Windows.Win32.System.Com.IPersistFile)psl).Save(filepath, true);
            }
            finally
            {
                // Runs on success and on failure, so the COM reference is released whichever way
                // the method ends.
                if (psl is not null)
                {
                    Marshal.ReleaseComObject(psl);
                }
            }
        }

        /// <summary>
        /// 音声アイテムを追加する
        /// </summary>
        /// <returns>音声のフレームの長さ</returns>
        public async Task<int> AddVoiceItemAsync(int frame, int layer, Character character, string serif, IEnumerable<TextDecoration> decorations)
        {
            // The lock is held while the voice is created and the items are inserted.
            using var locker = AsyncAwaitStatus.Lock();

            VoiceItem item;
            // Custom-voice text is passed as the text to speak after conversion by
            // GetCustomVoiceText. It is also passed in full as the last argument, without the
            // caller's decorations.
            if (VoiceItem.IsCustomVoice(serif))
            {
                item = await VoiceItem.CreateVoiceItemAsync(character, VoiceItem.GetCustomVoiceText(serif), [], serif);
            }
            else
            {
                item = await VoiceItem.CreateVoiceItemAsync(character, serif, decorations, null);
            }

            // An empty line produces no audio, so the item gets the stored default voice length
            // instead of a length measured from a file.
            if (!string.IsNullOrEmpty(serif))
            {
                await item.CreateVoiceFileAsync();

                item.ResetLength(timeline.VideoInfo);
            }
            else
            {
                item.Length = ItemSettings.Default.DefaultItems.VoiceItemLength;
            }

            IEnumerable<IItem> items = [item];
            // The voice item can bring companion items, which are inserted together with it in one
            // call and one undo step.
            var additionalItems = await item.CreateAdditionalItemsAsync(1);

            items = items.Concat(additionalItems);

            // The layer is never above the character's own layer. Example: a drop on layer 2 for a
            // character whose layer is 5 goes to layer 5.
            AddItems(frame, Math.Max(layer, item.Character!.Layer), items);
            timeline.SelectItem(item);
            return item.Length;
        }

        public int AddTextItem(int frame, int layer, string text)
        {
            // A clone of the default template, so the template is not changed. A null text keeps
            // the template's text.
            var item = ItemSettings.Default.DefaultItems.TextItem.GetClone() as TextItem;

            if (text is not null)
            {
                item.Text = text;
            }
            AddItems(frame, layer, [item]);
            return item.Length;
        }

        public int AddTextItemFromFile(int frame, int layer, string file)
        {
            // The file's text is read in full by NormalizedTextReader and placed into a single
            // text item.
            return AddTextItem(frame, layer, NormalizedTextReader.ReadToEnd(file));
        }

        /// <summary>
        /// 字幕ファイルから音声アイテムたちを追加する
        /// </summary>
        /// <returns>最後の音声アイテムのフレーム位置</returns>
        internal async Task<int> AddVoiceItemsFromSubtitleFileAsync(string file, ProgressMessage progress)
        {
            List<IItem> items;
            try
            {
                items = [];

                var subtitleFile = SubtitleFile.Load(file);

                var parallelProgress = progress.GetChildParallelProgress(0, 1);
                parallelProgress.Report(Texts.CreatingVoiceProgressMessage);
                // The progress total is the subtitle count. The index starts at -1, so the first
                // Increment hands out 0.
                parallelProgress.ParallelLength = subtitleFile.Items.Count();

                var index = -1;
                await Parallel.ForEachAsync(subtitleFile.Items, new ParallelOptions { MaxDegreeOfParallelism = Environment.ProcessorCount }, async (subtitleItem, _) =>
                 {
                     var currentIndex = Interlocked.Increment(ref index);
                     parallelProgress.ReportParallel(currentIndex, subtitleItem.Text);
                     try
                     {
                         var startFrame = Timeline.VideoInfo.GetFrameFrom(subtitleItem.Start);
                         var endFrame = Timeline.VideoInfo.GetFrameFrom(subtitleItem.End);
                         var length = endFrame - startFrame;

                         var subtitleText = subtitleItem.Text;
                         // Matches lines of the form ">> name : text", with optional spaces, where
                         // the name must be one of the characters' escaped names. Singleline lets
                         // the text span several lines. Example: ">> Name: hi" with a character
                         // called Name gives group 1 "Name" and group 2 "hi".
                         Regex regex = new("^>> ?(" + string.Join('|', CharacterSettings.Default.Characters.Select(x => x.Name).Select(Regex.Escape)) + ") ?: ?(.*)", RegexOptions.Singleline);

                         var match = regex.Match(subtitleText);

                         string characterName;
                         Character? character;
                         string serif;
                         if (match.Success)
                         {
                             characterName = match.Groups[1].Value;
                             // The name came from the character list itself, so First finds it.
                             character = CharacterSettings.Default.Characters.First(x => x.Name == characterName);
                             serif = match.Groups[2].Value;
                         }
                         else
                         {
                             // Lines without a speaker tag use the current character and the whole
                             // line as text.
                             characterName = CharacterSettings.Default.CurrentCharacter!.Name;
                             character = CharacterSettings.Default.CurrentCharacter;
                             serif = subtitleText;
                         }

                         VoiceItem item;
                         if (VoiceItem.IsCustomVoice(serif))
                         {
                             item = await VoiceItem.CreateVoiceItemAsync(character, VoiceItem.GetCustomVoiceText(serif), [], serif);
                         }
                         else
                         {
                             item = await VoiceItem.CreateVoiceItemAsync(character, serif, [], null);
                         }

                         item.Frame = startFrame;

                         await item.CreateVoiceFileAsync();

                         item.ResetLength(timeline.VideoInfo);

                         // The subtitle's duration wins when it is positive. A voice longer than
                         // it is sped up: 60 voice frames in a 40-frame cue at rate 100 become
                         // rate 150 and length 40. A shorter voice keeps its rate and gets the
                         // cue's length. A zero or negative duration keeps the voice's own length.
                         if (length > 0)
                         {
                             if (item.Length > length)
                             {
                                 item.PlaybackRate = item.PlaybackRate * (item.Length / (double)length);
                             }

                             item.Length = length;
                         }

                         // The list is shared by parallel workers, so additions are serialized.
                         lock (items)
                         {
                             items.Add(item);
                         }
                     }
                     finally
                     {
                         // Completion is reported even when an entry fails. That failure still
                         // escapes ForEachAsync, so the catch below logs it, returns 0, and none
                         // of the created items are added.
                         parallelProgress.ReportComplete(currentIndex);
                     }
                 });

                if (items.Count > 0)
                {
                    // All items go in with a single call and one undo step, with the earliest
                    // start frame as the base and layer 0.
                    AddItems(items.Min(x => x.Frame), 0, items);
                }

                // Returns the latest end frame. Example: items ending at 100 and 250 give 250.
                // Nullable projection makes an empty list give null and then 0, instead of Max
                // throwing.
                return items.Select<IItem, int?>(x => x.Frame + x.Length).DefaultIfEmpty().Max() ?? 0;
            }
            catch (Exception ex)
            {
                Log.Default.Write("failed to load subtitle file.", ex);
                return 0;
            }
        }

        public async Task<int> AddTextItemsFromSubtitleFileAsync(string file, ProgressMessage progress)
        {
            List<IItem> items;
            try
            {
                items = [];

                var subtitleFile = SubtitleFile.Load(file);

                var parallelProgress = progress.GetChildParallelProgress(0, 1);
                parallelProgress.Report(Texts.CreatingVoiceProgressMessage);
                parallelProgress.ParallelLength = subtitleFile.Items.Count();

                var index = -1;
                await Parallel.ForEachAsync(subtitleFile.Items, new ParallelOptions { MaxDegreeOfParallelism = Environment.ProcessorCount }, async (subtitleItem, _) =>
                {
                    var currentIndex = Interlocked.Increment(ref index);
                    parallelProgress.ReportParallel(currentIndex, subtitleItem.Text);
                    try
                    {
                        var startFrame = Timeline.VideoInfo.GetFrameFrom(subtitleItem.Start);
                        var endFrame = Timeline.VideoInfo.GetFrameFrom(subtitleItem.End);
                        var length = endFrame - startFrame;

                        var text = subtitleItem.Text;
                        Regex regex = new("^>> ?(" + string.Join('|', CharacterSettings.Default.Characters.Select(x => x.Name).Select(Regex.Escape)) + ") ?: ?(.*)", RegexOptions.Singleline);

                        var match = regex.Match(text);
                        // Tagged lines become voice items exactly as in
                        // AddVoiceItemsFromSubtitleFileAsync. Untagged lines become text items
                        // instead of being spoken by the current character.
                        if (match.Success)
                        {
                            var characterName = match.Groups[1].Value;
                            var character = CharacterSettings.Default.Characters.First(x => x.Name == characterName);
                            var serif = match.Groups[2].Value;
                            VoiceItem item;
                            if (VoiceItem.IsCustomVoice(serif))
                            {
                                item = await VoiceItem.CreateVoiceItemAsync(character, VoiceItem.GetCustomVoiceText(serif), [], serif);
                            }
                            else
                            {
                                item = await VoiceItem.CreateVoiceItemAsync(character, serif, [], null);
                            }

                            item.Frame = startFrame;

                            await item.CreateVoiceFileAsync();

                            item.ResetLength(timeline.VideoInfo);

                            if (length > 0)
                            {
                                if (item.Length > length)
                                {
                                    item.PlaybackRate = item.PlaybackRate * (item.Length / (double)length);
                                }

                                item.Length = length;
                            }

                            lock (items)
                            {
                                items.Add(item);
                            }
                        }
                        else
                        {
                            // The text item is cloned from the default template. It keeps the
                            // template length when the cue's duration is not positive.
                            var item = (ItemSettings.Default.DefaultItems.TextItem.GetClone() as TextItem)!;
                            item.Frame = startFrame;
                            if (length > 0)
                            {
                                item.Length = length;
                            }

                            item.Text = text;

                            lock (items)
                            {
                                items.Add(item);
                            }
                        }
                    }
                    finally
                    {
                        parallelProgress.ReportComplete(currentIndex);
                    }
                });

                if (items.Count > 0)
                {
                    AddItems(items.Min(x => x.Frame), 0, items);
                }

                return items.Select<IItem, int?>(x => x.Frame + x.Length).DefaultIfEmpty().Max() ?? 0;
            }
            catch (Exception ex)
            {
                Log.Default.Write("failed to load subtitle file.", ex);
                return 0;
            }
        }

        public int AddVideoItem(int frame, int layer, string file)
        {
            var item = ItemSettings.Default.DefaultItems.VideoItem.GetClone() as VideoItem;
            if (file is not null)
            {
                item.FilePath = file;
                // The length is reset from the file. The true argument is passed on to
                // ResetLength.
                item.ResetLength(timeline.VideoInfo, true);
            }
            AddItems(frame, layer, [item]);
            return item.Length;
        }

        public int AddAudioItem(int frame, int layer, string file)
        {
            var item = ItemSettings.Default.DefaultItems.AudioItem.GetClone() as AudioItem;
            if (file is not null)
            {
                item.FilePath = file;
                item.ResetLength(timeline.VideoInfo, true);
            }
            AddItems(frame, layer, [item]);
            return item.Length;
        }

        public int AddImageItem(int frame, int layer, string file)
        {
            var item = ItemSettings.Default.DefaultItems.ImageItem.GetClone() as ImageItem;
            if (file is not null)
            {
                // Images are not measured from the file, so the item keeps the template's length.
                item.FilePath = file;
            }
            AddItems(frame, layer, [item]);
            return item.Length;
        }

        public int AddShapeItem(int frame, int layer)
        {
            var item = ItemSettings.Default.DefaultItems.ShapeItem.GetClone() as ShapeItem;
            AddItems(frame, layer, [item]);
            return item.Length;
        }

        public int AddTachieItem(int frame, int layer, Character? character)
        {
            // Falls back to the current character and then to the first character. First throws
            // when the character list is empty.
            var item = new TachieItem(character ?? CharacterSettings.Default.CurrentCharacter ?? CharacterSettings.Default.Characters.First());
            AddItems(frame, layer, [item]);
            return item.Length;
        }

        public int AddFaceItem(int frame, int layer, Character? character)
        {
            var item = new TachieFaceItem(character ?? CharacterSettings.Default.CurrentCharacter ?? CharacterSettings.Default.Characters.First());
            AddItems(frame, layer, [item]);
            return item.Length;
        }

        public int AddEffectItem(int frame, int layer)
        {
            var item = ItemSettings.Default.DefaultItems.EffectItem.GetClone() as EffectItem;
            AddItems(frame, layer, [item]);
            return item.Length;
        }

        public int AddTransitionItem(int frame, int layer)
        {
            var item = ItemSettings.Default.DefaultItems.TransitionItem.GetClone() as TransitionItem;
            AddItems(frame, layer, [item]);
            return item.Length;
        }

        public int AddSceneItem(int frame, int layer)
        {
            var item = ItemSettings.Default.DefaultItems.SceneItem.GetClone() as SceneItem;
            AddItems(frame, layer, [item]);
            return item.Length;
        }

        public int AddFrameBufferItem(int frame, int layer)
        {
            var item = ItemSettings.Default.DefaultItems.FrameBufferItem.GetClone() as FrameBufferItem;
            AddItems(frame, layer, [item]);
            return item.Length;
        }

        public int AddGroupItem(int frame, int layer)
        {
            var item = ItemSettings.Default.DefaultItems.GroupItem.GetClone() as GroupItem;
            AddItems(frame, layer, [item]);
            return item.Length;
        }

        public async Task<int> AddTemplateItemAsync(int frame, int layer, ItemTemplate template)
        {
            using var locker = AsyncAwaitStatus.Lock();

            // Template items are built for this scene's frame rate. The longest item's length is
            // returned, or 0 for an empty template.
            var items = await template.CreateItemsAsync(timeline.VideoInfo.FPS);
            AddItems(frame, layer, items);
            return items.Select(x => x.Length).DefaultIfEmpty().Max();
        }

        internal async Task AddTemplateSceneAsync(ItemTemplate template, bool isOverwrite)
        {
            using var locker = AsyncAwaitStatus.Lock();

            var items = await template.CreateItemsAsync(timeline.VideoInfo.FPS);

            // A template that carries a scene ID either overwrites the scene with that ID or
            // creates a new one.
            var existsScene = this.Scenes.AllScenes.Where(x => x.ID == template.SceneId).FirstOrDefault();
            if(existsScene is not null && isOverwrite)
            {
                var timeline = existsScene.Timeline;

                var index = this.Scenes.Timelines.IndexOf(timeline);
                var videoInfo = timeline.VideoInfo;
                // Template values override the existing scene's format only where they are set.
                // VideoInfo is changed in place, and the old items are replaced by an empty list
                // before the template items go in.
                videoInfo.Width = template.Width ?? videoInfo.Width;
                videoInfo.Height = template.Height ?? videoInfo.Height;
                videoInfo.FPS = template.FPS ?? videoInfo.FPS;
                videoInfo.Hz = template.Hz ?? videoInfo.Hz;
                timeline.VerticalLine.CopyFrom(template.VerticalLine);
                timeline.LayerSettings.CopyFrom(template.LayerSettings);
                timeline.Items = ImmutableList.Create<IItem>();

                this.Timeline = timeline;
                currentTimelineIndex = index;
            }
            else
            {
                // Without overwrite, an existing ID is not reused; a fresh one keeps scene IDs
                // unique.
                var sceneId = existsScene is not null ? Guid.NewGuid() : template.SceneId;

                var nowIndex = this.Scenes.Timelines.IndexOf(this.Timeline);

                var videoInfo = new VideoInfo()
                {
                    Width = template.Width ?? timeline.VideoInfo.Width,
                    Height = template.Height ?? timeline.VideoInfo.Height,
                    FPS = template.FPS ?? timeline.VideoInfo.FPS,
                    Hz = template.Hz ?? timeline.VideoInfo.Hz,
                };

                // Without a template vertical line, the current scene's vertical line is passed to
                // CreateScene as is.
                var verticalLine = template.VerticalLine?.GetClone() ?? timeline.VerticalLine;

                // The new scene is inserted right after the current one and becomes current,
                // exactly as in CreateNewScene.
                var index = nowIndex + 1;

                this.Scenes.CreateScene(template.SceneName ?? template.Name, index, videoInfo, verticalLine, sceneId);
                this.Timeline = Scenes.Timelines[index];
                currentTimelineIndex = index;
                template.LayerSettings?.CopyTo(this.Timeline.LayerSettings);
            }

            // Items go to frame 0, layer 0 of whichever scene is now current, in one undo step.
            AddItems(0, 0, items);
        }

        private VoiceItem[] GetSeparateSelectedAndGroupedVoiceTextToTextItemTargetItems()
        {
            // Only voice items whose subtitle is actually shown qualify: Visible or Custom, or
            // UseCharacterSetting with a character that shows subtitles.
            return [.. Timeline.SelectedAndGroupedItems.OfType<VoiceItem>().Where(x =>
                x.JimakuVisibility is JimakuVisibility.Visible or JimakuVisibility.Custom
                || (x.JimakuVisibility is JimakuVisibility.UseCharacterSetting && x.Character?.IsJimakuVisible is true)
            )];
        }

        public bool CanSeparateSelectedVoiceTextToTextItem => GetSeparateSelectedAndGroupedVoiceTextToTextItemTargetItems().Length > 0;
        public void SeparateSelectedVoiceTextToTextItem()
        {
            var voiceItems = GetSeparateSelectedAndGroupedVoiceTextToTextItemTargetItems();

            var items = voiceItems.Select(x => new TextItem(x)).ToArray();

            if (items.Length == 0)
            {
                return;
            }

            // The voice items' own subtitles are hidden so the text is not drawn twice, and this
            // lands in the same undo step as the new text items.
            foreach (var item in voiceItems)
            {
                item.JimakuVisibility = JimakuVisibility.Hidden;
            }

            // The new items are placed using the earliest frame and the lowest layer among them as
            // the base.
            Timeline.TryAddItems(items, items.Min(x => x.Frame), items.Min(x => x.Layer), true);
            UndoRedoManager.Record();
        }

        private VoiceItem[] GetCreateFaceItemFromSelectedAndGroupedVoiceItemTargetItems()
        {
            // Only voice items whose character has a standing-picture type can produce a face
            // item.
            return Timeline.SelectedAndGroupedItems.OfType<VoiceItem>().Where(x => x.Character?.TachieType is not null).ToArray();
        }

        public bool CanCreateFaceItemFromSelectedVoiceItem => GetCreateFaceItemFromSelectedAndGroupedVoiceItemTargetItems().Length > 0;
        internal void CreateFaceItemFromSelectedVoiceItem()
        {
            var faceItems = GetCreateFaceItemFromSelectedAndGroupedVoiceItemTargetItems().Select(x => new TachieFaceItem(x)).ToArray();

            if (faceItems.Length == 0)
            {
                return;
            }

            Timeline.TryAddItems(faceItems, faceItems.Min(x => x.Frame), faceItems.Min(x => x.Layer), true);
            UndoRedoManager.Record();
        }

        public void AddItems(int frame, int layer, IEnumerable<IItem> items)
        {
            // The sequence is materialized once, then inserted, and recorded as one step.
            timeline.TryAddItems(items.ToArray(), frame, layer, true);
            UndoRedoManager.Record();
        }

        /// <summary>
        /// ファイルからアイテムを追加する
        /// </summary>
        /// <returns>アイテムのフレームの長さ</returns>
        public async Task<(int Length, bool PlayPreview)> AddItemFromFileAsync(int frame, int layer, string file, FileType type)
        {
            using var locker = AsyncAwaitStatus.Lock();

            // With no type given, a string that the character settings recognize as custom voice
            // text is spoken by the matching character. In that case the preview flag is true.
            if (type is FileType.None && CharacterSettings.Default.IsCustomVoice(file, out var customVoiceCharacter))
            {
                return (await AddVoiceItemAsync(frame, layer, customVoiceCharacter!, file, []), true);
            }
            else if (type is FileType.None)
            {
                type = FileSettings.Default.FileExtensions.GetFileType(file);
            }

            // Flags are tested in the order video, audio, image, so a type carrying several flags
            // takes the first match.
            if (type.HasFlag(FileType.Video))
            {
                return (AddVideoItem(frame, layer, file), false);
            }
            else if (type.HasFlag(FileType.Audio))
            {
                return (AddAudioItem(frame, layer, file), false);
            }
            else if (type.HasFlag(FileType.Image))
            {
                return (AddImageItem(frame, layer, file), false);
            }
            else if (file.StartsWith("text://"))
            {
                var normalized = file[7..];
                return (AddTextItem(frame, layer, normalized), false);
            }
            else if (file.StartsWith("voice://"))
            {
                var normalized = file[8..];
                return (await AddVoiceItemAsync(frame, layer, CharacterSettings.Default.CurrentCharacter!, normalized, []), true);
            }
            else if (Path.GetExtension(file)?.ToLower() == ".txt")
            {
                return (AddTextItemFromFile(frame, layer, file), false);
            }
            // Anything unrecognized adds nothing and returns a zero length.
            return (0, false);
        }
        public static void CreateCharacter()
        {
            CharacterSettings.Default.AddNewCharacter();
            // Characters are shared by all windows, so an undo step is recorded in every
            // registered scene set and not just this one.
            foreach (var scene in GlobalSceneInfo.Default.GetAllScenes())
            {
                scene.UndoRedoManager.Record();
            }
        }
        public static void CloneCharacter()
        {
            CharacterSettings.Default.CopyCurrentCharacter();
            foreach (var scene in GlobalSceneInfo.Default.GetAllScenes())
            {
                scene.UndoRedoManager.Record();
            }
        }
        public static void DeleteCharacter()
        {
            CharacterSettings.Default.DeleteCurrentCharacter();
            foreach (var scene in GlobalSceneInfo.Default.GetAllScenes())
            {
                scene.UndoRedoManager.Record();
            }
        }
        public void LoadCharacterFrom(string projectFile)
        {
            if (YMM3ProjectLoader.IsYMM3Project(projectFile))
            {
                // For the older format, templates replace any existing template with the same
                // name, and the characters are added.
                var (characters, templates) = YMM3ProjectLoader.LoadCharacters(projectFile);

                foreach (var template in templates)
                {
                    var ext = ItemSettings.Default.Templates.FirstOrDefault(x => x.Name == template.Name);
                    if(ext is not null)
                    {
                        ItemSettings.Default.Templates.Remove(ext);
                    }
                    ItemSettings.Default.Templates.Add(template);
                }

                foreach (var character in characters)
                {
                    CharacterSettings.Default.ImportCharacter(character, CharacterLoadMode.AddCharacter);
                }
            }
            else
            {
                // Project files are deserialized directly and only their characters are imported.
                // All imports together form one undo step in this window.
                var project = Json.Json.Load<Project>(projectFile);
                foreach (var character in project.Characters)
                {
                    CharacterSettings.Default.ImportCharacter(character, CharacterLoadMode.AddCharacter);
                }
            }


            UndoRedoManager.Record();
        }

        public static void OpenURi(string file)
        {
            try
            {
                // Opens the path or address with the shell's default handler. Other failures
                // propagate to the caller.
                Process.Start(new ProcessStartInfo(file) { UseShellExecute = true, Verb = "open" });
            }
            catch (Win32Exception e) when (e.NativeErrorCode == 0x483)
            {
                // For this one error code, only absolute non-file URIs are retried, with the
                // scheme prefix shown added in front. File paths and malformed strings are dropped
                // silently.
                if (!Uri.TryCreate(file, UriKind.Absolute, out var uri))
                {
                    return;
                }
                if (uri.IsFile)
                {
                    return;
                }
                Process.Start(new ProcessStartInfo("microsoft-edge:" + file) { UseShellExecute = true, Verb = "open" });
            }
        }

        /// <summary>
        /// Detaches the settings handler and removes this window's scenes from the shared registry,
        /// so static character commands stop recording into them.
        /// </summary>
        private void DisposeCore()
        {
            YMMSettings.Default.PropertyChanged -= YMMSettings_PropertyChanged;
            GlobalSceneInfo.Default.RemoveScenes(Scenes);
        }

        public void Dispose()
        {
            DisposeCore();
            // Dispose blocks on the async shutdown. If the backup loop is waiting in Task.Delay,
            // cancellation wakes it, and Wait then surfaces any fault as an AggregateException.
            EndBackupTaskAsync().Wait();
        }

        public async ValueTask DisposeAsync()
        {
            DisposeCore();
            // Unlike Dispose, this awaits the backup loop without blocking the calling thread.
            await EndBackupTaskAsync().ConfigureAwait(false);
        }
    }
}
