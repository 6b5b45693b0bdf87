/*
 * Keeps one timeline's items as an immutable list, together with the selection, the seek frame,
 * the length and the highest used layer. It carries out the timeline edits: adding and pasting
 * with a layer search, moving with clamped deltas, trimming, splitting, cutting ranges, closing
 * gaps, and keyframe, group and layer edits. Every change to the item set goes through the Items
 * setter, which also drops removed items from SelectedItems. Frame, Length, Layer and Group are
 * changed in place on the item objects, and SelectedAndGroupedItems is recomputed on each read, so
 * it reflects those changes at once. IsMovable holds the placement rules that moves and additions
 * are checked against.
 */
using System.Collections.Immutable;
using Newtonsoft.Json;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Json;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Project
{
    /// <summary>
    /// Derives from UndoRedoable. The Items setter acts on removed items only when its Set call
    /// returns true.
    /// </summary>
    public class Timeline : UndoRedoable
    {
        /// <summary>
        /// Highest layer index an item may occupy. IsMovable rejects any placement above it.
        /// TryAddItems and ResolveItemCollision bound their layer searches by it, and
        /// ChangeFrameRate caps group ranges at it.
        /// </summary>
        public const int LayerLimit = 999;
        /// <summary>
        /// A fresh Guid for each instance; the second constructor replaces it only when an id is
        /// passed.
        /// </summary>
        private Guid id = Guid.NewGuid();
        public Guid ID
        {
            get => id;
            set => Set(ref id, value);
        }

        /// <summary>
        /// Starts as the localized main timeline name; the second constructor overwrites it.
        /// </summary>
        private string name = Texts.MainTimelineName;
        public string Name
        {
            get { return name; }
            set => Set(ref name, value);
        }

        /// <summary>
        /// Holds width, height, FPS and Hz. Its FPS is pushed onto items through SetFPS when they
        /// are added or cloned, and it caps the one-second moves. Its GetTimeFrom converts frame
        /// deltas into content-offset time when item edges are trimmed.
        /// </summary>
        public VideoInfo VideoInfo { get; } = new VideoInfo();

        /// <summary>
        /// Only the second constructor can replace this instance, and it does so before subscribing
        /// it.
        /// </summary>
        public TimelineVerticalLine VerticalLine { get; } = new TimelineVerticalLine();

        /// <summary>
        /// Immutable snapshot of all items. Edits replace the whole list through the Items setter,
        /// while Frame, Length, Layer and Group are changed in place on the item objects
        /// themselves.
        /// </summary>
        private ImmutableList<IItem> items = ImmutableList<IItem>.Empty;
        public ImmutableList<IItem> Items 
        {
            get => items;
            set
            {
                // The old snapshot is kept so that, after the swap, the items that left the list
                // can be found with Except and taken out of the selection. Without this step, a
                // deleted item could stay in SelectedItems and SelectedItem.
                var old = Items;
                // Besides Items, change notifications are raised for GroupedItems and
                // SelectedAndGroupedItems, because both are computed from Items on every read.
                if (Set(ref items, value, nameof(Items), nameof(GroupedItems), nameof(SelectedAndGroupedItems))) 
                {
                    var removed = old.Except(Items);
                    SelectedItems = SelectedItems.RemoveRange(removed);
                }
            }
        }
        /// <summary>
        /// Per-layer settings. Both constructors mirror every change into the default
        /// TimelineSettings. Layer insert, delete and swap keep it aligned with item layers.
        /// </summary>
        public LayerSettings LayerSettings { get; } = new LayerSettings();
        /// <summary>
        /// Which layer headers are selected; it is not serialized. When the layer clicked is part
        /// of this selection, layer commands act on every selected layer, and most of them clear
        /// the selection when done.
        /// </summary>
        [JsonIgnore]
        public LayerSelection LayerSelection { get; } = new LayerSelection();

        /// <summary>
        /// The first element of SelectedItems, or null. CloneSelectedAndGroupedItems uses it as the
        /// anchor layer, and SelectBetweenItems keeps the anchor first so that it stays here.
        /// </summary>
        [JsonIgnore, IgnoreUndoRedo]
        public IItem? SelectedItem
        {
            get
            {
                if (SelectedItems.IsEmpty)
                {
                    return null;
                }
                return SelectedItems[0];
            }
        }

        /// <summary>
        /// 選択されているアイテム
        /// </summary>
        private ImmutableList<IItem> selectedItems = ImmutableList<IItem>.Empty;
        /// <summary>
        /// 選択されているアイテム
        /// </summary>
        [JsonIgnore, IgnoreUndoRedo]
        public ImmutableList<IItem> SelectedItems
        {
            get => selectedItems;
            // Setting the selection also raises notifications for SelectedItem, GroupedItems and
            // SelectedAndGroupedItems, because all three derive from this list.
            set => Set(ref selectedItems, value, nameof(SelectedItems), nameof(SelectedItem), nameof(GroupedItems), nameof(SelectedAndGroupedItems));
        }
        /// <summary>
        /// Members of the selected items' nonzero groups that are not themselves selected,
        /// recomputed from Items on each read.
        /// </summary>
        [JsonIgnore, IgnoreUndoRedo]
        public IEnumerable<IItem> GroupedItems => GetGroupedItems(SelectedItems);
        /// <summary>
        /// Selected items first, then every other item that shares one of their nonzero groups,
        /// with no duplicates. The group numbers are gathered when the property is read, but the
        /// item filter runs only when the result is enumerated.
        /// </summary>
        [JsonIgnore, IgnoreUndoRedo]
        public IEnumerable<IItem> SelectedAndGroupedItems => GetItemsAndGroupedItems(SelectedItems);

        private int currentFrame;
        public int CurrentFrame
        {
            get { return currentFrame; }
            // Negative values are clamped to 0, and there is no upper bound. The notification
            // fires only when the stored value actually changes.
            set
            {
                var value2 = value;
                if (value2 < 0)
                {
                    value2 = 0;
                }
                if (Equals(currentFrame, value2))
                {
                    return;
                }
                currentFrame = value2;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Timeline length in frames: the latest item end, or 1 when there are no items. Only
        /// RefreshTimelineLengthAndMaxLayer and ExpandTimelineLengthAndMaxLayer set it.
        /// </summary>
        private int length = 1;
        /// <summary>
        /// タイムライン長。
        /// </summary>
        public int Length
        {
            get => length;
            private set => Set(ref length, value);
        }

        /// <summary>
        /// Highest layer used by any item, or 0 when there are none. GetMovableDeltaFrame reads
        /// this backing field to stop a drag from taking items past it.
        /// </summary>
        private int maxLayer;
        public int MaxLayer { get => maxLayer; private set => Set(ref maxLayer, value); }

        /// <summary>
        /// The last group ID handed out by GetNewGroupIDs. It is raised to the highest group in use
        /// before new IDs are issued and never decreases, so IDs of deleted items are not reused.
        /// </summary>
        private int publishedGroupIndex;

        /// <summary>
        /// Passes VideoInfo, LayerSettings and VerticalLine to SubscribeChildUndoRedoable. On every
        /// LayerSettings property change, the settings are copied into the default
        /// TimelineSettings' LayerSettings.
        /// </summary>
        public Timeline()
        {
            SubscribeChildUndoRedoable([VideoInfo, LayerSettings, VerticalLine]);
            LayerSettings.PropertyChanged += (s, a) =>
            {
                LayerSettings.CopyTo(SettingsBase<Settings.TimelineSettings>.Default.LayerSettings);
            };
        }

        /// <summary>
        /// VerticalLine is assigned before SubscribeChildUndoRedoable runs, so the object passed
        /// in, not the default one, is the one subscribed. ID keeps its fresh Guid unless id has a
        /// value.
        /// </summary>
        public Timeline(string name, int width, int height, int fps, int hz, TimelineVerticalLine verticalLine, Guid? id = null)
        {
            Name = name;
            if (id != null)
            {
                ID = id.Value;
            }
            VerticalLine = verticalLine;
            SubscribeChildUndoRedoable([VideoInfo, LayerSettings, VerticalLine]);
            VideoInfo.Width = width;
            VideoInfo.Height = height;
            VideoInfo.FPS = fps;
            VideoInfo.Hz = hz;
            // Same mirroring as in the default constructor: any change to these layer settings is
            // copied into the default TimelineSettings.
            LayerSettings.PropertyChanged += (s, a) =>
            {
                LayerSettings.CopyTo(SettingsBase<Settings.TimelineSettings>.Default.LayerSettings);
            };
        }

        /// <summary>
        /// Recomputes Length and MaxLayer exactly from the current items, so both can shrink.
        /// Deletions and moves that may pull items back call this.
        /// </summary>
        public void RefreshTimelineLengthAndMaxLayer()
        {
            Length = GetCurrentLength();
            MaxLayer = GetCurrentMaxLayer();
        }

        /// <summary>
        /// Grows Length and MaxLayer when the items now reach further, and never shrinks them.
        /// Additions and forward moves call this, so the timeline keeps its size until a full
        /// refresh.
        /// </summary>
        protected void ExpandTimelineLengthAndMaxLayer()
        {
            Length = Math.Max(Length, GetCurrentLength());
            MaxLayer = Math.Max(MaxLayer, GetCurrentMaxLayer());
        }

        private int GetCurrentLength()
        {
            // Example: items ending at 120 and 300 give 300. DefaultIfEmpty(1) keeps an empty
            // timeline at length 1.
            return Items.Select(x => x.Frame + x.Length).DefaultIfEmpty(1).Max();
        }

        private int GetCurrentMaxLayer()
        {
            // DefaultIfEmpty(0) makes an empty timeline report layer 0.
            return Items.Select(x => x.Layer).DefaultIfEmpty(0).Max();
        }

        /// <summary>
        /// グループIDを振り直しつつ、被りを解消せずにコピーを追加する。
        /// </summary>
        public void UnsafeCloneWithoutCollision()
        {
            // Clones the selection together with its group members and sets each clone to the
            // timeline FPS. The clones then get fresh group IDs, so they form new groups instead
            // of joining the originals. They keep the originals' frames and layers, so they sit
            // exactly on the sources, and the selection is not changed.
            var selectedItemsAndRelated = SelectedAndGroupedItems.Select(x => x.GetClone()).ToArray();

            foreach (var item in selectedItemsAndRelated)
            {
                item.SetFPS(VideoInfo.FPS);
            }

            RenewGroupIDs(selectedItemsAndRelated);

            AddItems(selectedItemsAndRelated);
        }

        /// <summary>
        /// 指定アイテムを指定フレーム・指定レイヤーに移動させられる場合は、移動させSelectedItemsに設定する。
        /// </summary>
        /// <param name="items">移動させるアイテム</param>
        /// <param name="frame">移動先のフレーム</param>
        /// <param name="layer">移動先のレイヤー</param>
        /// <param name="isItemSelectionEnabled">移動後にアイテムを選択するかどうか</param>
        /// <returns>アイテムが追加されたかどうか。</returns>
        public bool TryAddItems(IItem[] items, int frame, int layer, bool isItemSelectionEnabled = true)
        {
            // Null throws. An empty array counts as success without changing anything.
            ArgumentNullException.ThrowIfNull(items);

            if (items.Length == 0)
            {
                return true;
            }

            // The items may come from the clipboard or from another timeline, so their timing is
            // adapted to this timeline's FPS before any frame is read.
            foreach (var item in items)
            {
                item.SetFPS(VideoInfo.FPS);
            }

            // First the batch is made free of overlaps within itself by pushing items to higher
            // layer numbers. Then its groups get new IDs. After these two steps, only collisions
            // with existing items are left for the layer search below.
            ResolveItemCollisionInItems(items);

            RenewGroupIDs(items);

            // The batch keeps its shape: it is shifted so that its earliest item starts at frame
            // and its smallest layer lands on layer. The local maxLayer is the batch's largest
            // layer and hides the field of the same name.
            int minFrame = items.Min(item => item.Frame);
            int minLayer = items.Min(item => item.Layer);
            int maxLayer = items.Max(item => item.Layer);

            int deltaX = frame - minFrame;
            int deltaLayer = layer - minLayer;

            // Layer offsets are tried from the requested one toward higher layer numbers, stopping
            // where the batch's last layer would pass LayerLimit. Example: a batch on layers 2–3
            // aimed at layer 5 tries offsets 3, 4, … 996, then -2 up to 2. The frame offset never
            // changes.
            for (int i = deltaLayer; i <= LayerLimit - maxLayer; i++)
            {
                if (IsMovable(items, deltaX, i))
                {
                    MoveItems(items, deltaX, i);

                    AddItems(items);

                    if (isItemSelectionEnabled)
                    {
                        SelectItems(items);
                    }

                    return true;
                }
            }
            // Second pass: from the offset that puts the batch on layer 0 up to just before the
            // requested one. The first offset that fits is used.
            for (int i = -minLayer; i < deltaLayer; i++)
            {
                if (IsMovable(items, deltaX, i))
                {
                    MoveItems(items, deltaX, i);

                    AddItems(items);

                    if (isItemSelectionEnabled)
                    {
                        SelectItems(items);
                    }

                    return true;
                }
            }
            // No layer offset fits at the requested frame, so nothing is added and the selection
            // is left as it was.
            return false;
        }

        ///<summary>
        /// 指定のフレームにスナップさせる
        /// </summary>
        /// <param name="snapTargetFrames">アイテムをスナップさせるフレームのリスト</param>
        /// <param name="baseLayer">スナップさせる基準のレイヤー番号(この番号の他、指定した値分離れたレイヤー番号に影響を受ける)</param>
        /// <param name="frameDelta">移動量</param>
        /// <param name="frameDistance">何フレームまでの距離のスナップを取るか</param>
        /// <param name="layerDistance">指定したレイヤーから指定した範囲内のレイヤーに存在する他アイテムの影響を取るか</param>
        /// <param name="ignoreItems">スナップ判定に影響を与えないアイテム(選択アイテムなど)</param>
        /// <param name="extraSnapPoints">スナップを取る追加のフレーム位置</param>
        /// <returns>吸着させた移動量</returns>
        public int GetSnappedDelta(IEnumerable<int> snapTargetFrames, int baseLayer, int frameDelta, int frameDistance, int layerDistance, IEnumerable<IItem> ignoreItems, IEnumerable<int>? extraSnapPoints = null)
        {
            // With no frames to snap, the drag delta is returned unchanged.
            if (!snapTargetFrames.Any())
            {
                return frameDelta;
            }

            extraSnapPoints ??= [];

            // Target points are where the dragged frames, such as an item's start and end, would
            // land after frameDelta.
            IEnumerable<int> targetPoints = snapTargetFrames.Select(x => x + frameDelta);

            // Only items on baseLayer or within layerDistance of it count as snap sources. Items
            // in ignoreItems (usually the ones being dragged) never count.
            var otherItems = Items
                .Except(ignoreItems)
                .Where(item => item.Layer - layerDistance <= baseLayer)
                .Where(item => baseLayer <= item.Layer + layerDistance)
                .ToList();

            // Snap sources are the starts, ends and absolute keyframe positions of the nearby
            // items, plus the extra points and the seek position. Union removes duplicates among
            // them.
            IEnumerable<int> frameStartPoints = otherItems.Select(item => item.Frame);
            IEnumerable<int> frameEndPoints = otherItems.Select(item => item.Frame + item.Length);
            IEnumerable<int> keyFramePoints = otherItems.SelectMany(item => item.KeyFrames.Frames.Select(keyFrame => item.Frame + keyFrame));

            // Each candidate is paired with its distance to the closest target point. Math.Max(…,
            // -int.MaxValue) keeps int.MinValue away from Math.Abs, which cannot negate it.
            // Candidates further than frameDistance are dropped, and the rest are ordered by
            // distance; ties keep their listing order.
            var snapPointCandidates = frameStartPoints
                .Union(frameEndPoints)
                .Union(extraSnapPoints)
                .Union(keyFramePoints)
                .Append(CurrentFrame)
                .Select(p => (p, distance: targetPoints.Select(x => Math.Abs(Math.Max(p - x, -int.MaxValue))).Min()))
                .Where(pair => pair.distance <= frameDistance)
                .OrderBy(pair => pair.distance);

            if (!snapPointCandidates.Any())
            {
                return frameDelta;
            }

            // The nearest candidate wins. Then the target point nearest to it decides which
            // dragged frame snaps.
            int snapPoint = snapPointCandidates.First().p;

            int snapTargetFrame = targetPoints.OrderBy(x => Math.Abs(Math.Max(snapPoint - x, -int.MaxValue))).First();

            // Example: targets 100 and 160 with frameDelta 13 become 113 and 173. An item ending
            // at 110 with frameDistance 5 is at distance 3, so the result is 110 - 113 + 13 = 10,
            // and the dragged start lands on 110.
            return snapPoint - snapTargetFrame + frameDelta;
        }

        /// <summary>
        /// 指定したアイテムを相対的に移動させられる範囲で移動させる
        /// </summary>
        public void MoveSelectedAndGroupedItems(int dFrame, int dLayer, int extraDFrame)
        {
            // The moving set is snapshotted once, so GetMovableDeltaFrame and MoveItems work on
            // the same items.
            var items = SelectedAndGroupedItems.ToArray();
            if (items.Length == 0)
            {
                return;
            }

            // Nothing moves when both requested deltas are zero, whatever extraDFrame is.
            if (dLayer == 0 && dFrame == 0)
            {
                return;
            }

            (dLayer, dFrame) = GetMovableDeltaFrame(items, dLayer, dFrame, extraDFrame);

            // GetMovableDeltaFrame has reduced the delta to one where the set fits, or to zero, so
            // MoveItems applies it without checking again. The tuple comes back as (layer, frame),
            // while MoveItems takes the frame first.
            MoveItems(items, dFrame, dLayer);
        }

        /// <summary>
        /// 選択中のアイテムとグループ化されたアイテムをコピーする。
        /// </summary>
        public void CopySelectedAndGroupedItems()
        {
            CopyItems(SelectedAndGroupedItems);
        }

        /// <summary>
        /// The items are passed through GetClone and then written to the clipboard as the YMM4 JSON
        /// item array. Empty input leaves the clipboard as it was.
        /// </summary>
        private static void CopyItems(IEnumerable<IItem> items)
        {
            if (!items.Any())
            {
                return;
            }
            items = items.Select(x => x.GetClone()).ToArray();
            DataObjectFormatHandler.CopyObjectToClipboardAsYMM4Json(DataObjectFormatHandler.YMM4JsonKeys.ItemArray, items.ToArray());
        }

        /// <summary>
        /// 選択中のアイテムとグループ化されたアイテムをカットする。
        /// </summary>
        public void CutSelectedAndGroupedItems()
        {
            CutItems(SelectedAndGroupedItems);
        }

        /// <summary>
        /// Copies first, then removes through DeleteItems, which also trims the selection and
        /// refreshes the length and layers.
        /// </summary>
        private void CutItems(IEnumerable<IItem> items)
        {
            if (!items.Any())
            {
                return;
            }
            CopyItems(items);
            DeleteItems(items);
        }

        /// <summary>
        /// 選択中のアイテムとグループ化されたアイテムをクローンする。
        /// </summary>
        internal void CloneSelectedAndGroupedItems()
        {
            // The clones keep the originals' frames. The layer search starts from SelectedItem's
            // layer relative to the clones' smallest layer and then tries higher layer numbers, so
            // the copies usually land on the nearest free layers and become the selection.
            if (!SelectedAndGroupedItems.Any())
            {
                return;
            }

            var selectedItemsAndRelated = SelectedAndGroupedItems.Select(x => x.GetClone()).ToArray();

            TryAddItems(selectedItemsAndRelated, selectedItemsAndRelated.Min(x => x.Frame), SelectedItem!.Layer, true);
        }

        /// <summary>
        /// Only inspects the clipboard; nothing is read into the timeline.
        /// </summary>
        public static bool CanPasteItems()
        {
            var handler = DataObjectFormatHandlerEx.FromClipboard();
            return handler.HasItems();
        }

        /// <summary>
        /// クリップボードからアイテムを貼り付ける。
        /// </summary>
        public async Task PasteCopiedItemsAsync(int frame, int layer)
        {
            // An empty clipboard gives an empty array, which TryAddItems accepts without change.
            // Otherwise the items start at frame on the first layer from layer onward where they
            // fit, and become the selection.
            TryAddItems(await GetItemsFromClipboardAsync(), frame, layer, true);
        }

        /// <summary>
        /// クリップボードからアイテムを取得する。
        /// </summary>
        private static async Task<IItem[]> GetItemsFromClipboardAsync()
        {
            // Returns an empty array when the clipboard holds no items, so callers test Length
            // instead of null.
            var data = DataObjectFormatHandlerEx.FromClipboard();
            if (!data.HasItems())
            {
                return [];
            }
            return await data.GetItemsAsync();
        }

        public static bool CanPasteVideoEffects()
        {
            var handler = DataObjectFormatHandlerEx.FromClipboard();
            return handler.HasVideoEffects();
        }

        /// <summary>
        /// クリップボードから動画効果を貼り付ける。
        /// </summary>
        public void PasteVideoEffects()
        {
            // Only selected video items get the effects. Grouped but unselected items are left
            // out, unlike most edits here.
            var data = DataObjectFormatHandlerEx.FromClipboard();
            if (!data.HasVideoEffects())
            {
                return;
            }
            var effects = data.GetVideoEffects();
            AddEffectsToItems(SelectedItems.OfType<IVideoItem>().ToList(), effects);
        }

        /// <summary>
        /// 指定した動画効果を貼り付ける。
        /// </summary>
        public void PasteVideoEffects(IEnumerable<IVideoEffect> effects)
        {
            // Same as the clipboard variant, but the caller supplies the effects;
            // AddEffectsToItems clones them for each item.
            AddEffectsToItems(SelectedItems.OfType<IVideoItem>().ToList(), effects);
        }

        /// <summary>
        /// 指定したアイテムに動画効果を追加する。
        /// </summary>
        private static void AddEffectsToItems(IEnumerable<IVideoItem> items, IEnumerable<IVideoEffect> effects)
        {
            // Each item gets its existing effects followed by new GetClone results of the given
            // effects. The Select runs again for every item, so no two items share an effect
            // instance.
            foreach (var item in items)
            {
                var effectItem = item;
                List<IVideoEffect> l = new();
                l.AddRange(item.VideoEffects);
                l.AddRange(effects.Select(x => x.GetClone()));
                // The whole list is replaced through the VideoEffects setter rather than edited in
                // place.
                effectItem.VideoEffects = ImmutableList.Create(l.ToArray());
            }
        }

        public static bool CanPasteAudioEffects()
        {
            var handler = DataObjectFormatHandlerEx.FromClipboard();
            return handler.HasAudioEffects();
        }

        /// <summary>
        /// クリップボードから音声効果を貼り付ける。
        /// </summary>
        public void PasteAudioEffects()
        {
            // Audio counterpart of the clipboard video paste: only selected audio items get the
            // effects.
            var data = DataObjectFormatHandlerEx.FromClipboard();
            if (!data.HasAudioEffects())
            {
                return;
            }
            var effects = data.GetAudioEffects();
            AddEffectsToItems(SelectedItems.OfType<IAudioItem>().ToList(), effects);
        }

        /// <summary>
        /// 指定した音声効果を貼り付ける。
        /// </summary>
        public void PasteAudioEffects(IEnumerable<IAudioEffect> effects)
        {
            AddEffectsToItems(SelectedItems.OfType<IAudioItem>().ToList(), effects);
        }

        /// <summary>
        /// 指定したアイテムに音声効果を追加する。
        /// </summary>
        private static void AddEffectsToItems(IEnumerable<IAudioItem> items, IEnumerable<IAudioEffect> effects)
        {
            // Same merge as the video overload: existing audio effects first, then fresh clones of
            // the new ones for each item.
            foreach (var item in items)
            {
                var effectItem = item;
                List<IAudioEffect> l = new();
                l.AddRange(item.AudioEffects);
                l.AddRange(effects.Select(x => x.GetClone()));
                effectItem.AudioEffects = ImmutableList.Create(l.ToArray());
            }
        }

        /// <summary>
        /// 選択中のアイテムとグループ化されたアイテムを削除する
        /// </summary>
        public void DeleteSelectedAndGroupedItems()
        {
            // Group members go together with the selection. No item moves to fill the gap, and
            // removal cannot create overlaps, so no collision check is needed.
            IItem[] items = SelectedAndGroupedItems.ToArray();

            if (items.Length == 0)
            {
                return;
            }

            DeleteItemsWithoutCollisionValidation(items);
        }

        /// <summary>
        /// 指定されたアイテムを削除する。
        /// </summary>
        /// <param name="items"></param>
        public void DeleteItems(IEnumerable<IItem> items)
        {
            // The guard keeps an empty request from reassigning Items and refreshing the length.
            if (!items.Any())
            {
                return;
            }
            DeleteItemsWithoutCollisionValidation(items);
        }

        /// <summary>
        /// 選択中のアイテムとグループ化されたアイテムを削除し、
        /// 後続アイテムを削除した長さ分移動させる。
        /// </summary>
        /// <returns>選択アイテムが削除されたあとのシークバー位置。</returns>
        public int DeleteAndMove()
        {
            // Ripple delete on each removed item's own layer only.
            IItem[] items = SelectedAndGroupedItems.ToArray();

            if (Items.IsEmpty)
            {
                return currentFrame;
            }
            if (items.Length == 0)
            {
                return currentFrame;
            }

            int frame = currentFrame;
            // For every removed item, items on its layer that start at or after its end move left
            // by its length. Example: deleting [100,130) moves an item at 150 to 120. Because
            // items are changed in place, a later removed item on the same layer is seen at its
            // already shifted position.
            foreach (var item in items)
            {
                foreach (var i in Items.Where(x => x.Layer == item.Layer && !(item.Frame + item.Length > x.Frame)))
                {
                    i.Frame -= item.Length;
                }

                // frame - max(frame - item.Frame, 0) equals min(frame, item.Frame), so a seek past
                // the removed item's start is pulled back to that start. Example: seek 200 and an
                // item at 120 give 120.
                frame -= Math.Max(frame - item.Frame, 0);
            }

            // The selection is removed only after the shifts. The Items setter then drops it from
            // SelectedItems, and the refresh below lets the length shrink.
            DeleteItemsWithoutCollisionValidation(items);

            RefreshTimelineLengthAndMaxLayer();

            return frame;
        }

        /// <summary>
        /// 選択中のアイテムとグループ化されたアイテムを削除し、
        /// 後続アイテムを削除した長さ分移動させる。
        /// </summary>
        /// <remarks>
        /// 削除したアイテムの範囲のうち、他のアイテムと重ならない部分の長さ分だけ、全レイヤーの後続アイテムを移動させる。
        /// </remarks>
        /// <returns>選択アイテムが削除されたあとのシークバー位置。</returns>
        public int DeleteAndMoveAll()
        {
            // Ripple delete across all layers, but only for the parts of each removed item's range
            // that no remaining item covers. Items on other layers are therefore never cut or
            // pulled over each other.
            IItem[] items = SelectedAndGroupedItems.ToArray();

            if (Items.IsEmpty)
            {
                return currentFrame;
            }
            if (items.Length == 0)
            {
                return currentFrame;
            }

            int frame = currentFrame;
            foreach (var item in items)
            {
                // Removing the item first keeps its own range out of the coverage subtraction
                // below; the setter also drops it from the selection.
                Items = Items.Remove(item);

                // spaces starts as the item's range [Frame, Frame + Length), and every remaining
                // item on any layer carves its range out through SubtractItemRange. Example: an
                // item [100,150) with another item covering [120,130) leaves (100,20) and
                // (130,20).
                IEnumerable<(int, int)> spaces = [new(item.Frame, item.Length)];
                foreach (var i in Items)
                {
                    spaces = spaces.SelectMany(pair => SubtractItemRange(pair.Item1, pair.Item2, i)).ToList();
                }

                // Spaces are closed right to left. Shifting the items after the right space does
                // not move anything left of it, so the left space's coordinates stay valid. In the
                // example, items at 150 or later move 20 and then 20 more, and the [120,130) item
                // moves 20 to [100,110).
                foreach (var (spaceFrame, length) in spaces.OrderByDescending(x => x.Item1))
                {
                    foreach (var i in Items.Where(x => spaceFrame + length <= x.Frame))
                    {
                        i.Frame -= length;
                    }
                }

                // The seek loses the part of each space that lies before it. Example: seek 140
                // loses 20 from (100,20) and 10 from (130,20), ending at 110.
                foreach (var (x, length) in spaces)
                {
                    frame -= Math.Max(Math.Min(x + length, frame) - x, 0);
                }
            }

            RefreshTimelineLengthAndMaxLayer();

            return frame;
        }

        /// <summary>
        /// 指定したレイヤーで、指定フレームの右にある隙間を一つだけ消し、後続アイテムを隙間の長さ分移動させる。
        /// </summary>
        internal void DeleteItemSpace(int layer, int frame)
        {
            // leftMax is the latest end on the layer at or before frame, or 0. rightMin is the
            // earliest start after frame, and Min needs at least one such item. Example: items
            // [0,30) and [50,80) with frame 40 give 30 and 50, so the later item moves 20 to
            // [30,60).
            var leftMax = items.Where(x => x.Layer == layer).Select(x => x.Frame + x.Length).Where(x => x <= frame).DefaultIfEmpty(0).Max();
            var rightMin = items.Where(x => x.Layer == layer).Select(x => x.Frame).Where(x => frame < x).Min();
            var delta = rightMin - leftMax;
            // Only items starting after frame move; an item spanning frame stays where it is.
            foreach (var item in items.Where(x => x.Layer == layer && frame < x.Frame))
            {
                item.Frame -= delta;
            }
            RefreshTimelineLengthAndMaxLayer();
        }

        /// <summary>
        /// 指定したフレームから次のアイテムまでの隙間を消し、後続アイテムを隙間の長さ分移動させる。
        /// </summary>
        /// <returns>削除された隙間の長さ</returns>
        internal int DeleteTimelineSpace(int frame)
        {
            // Nearest start at or after frame on any layer; delta is 0 when an item starts exactly
            // there. Example: frame 40 with the next start at 55 moves every such item 15 left and
            // returns 15. Min needs at least one such item.
            var rightMin = items.Where(x => frame <= x.Frame).Min(x => x.Frame);
            var delta = rightMin - frame;
            foreach (var item in items.Where(x => frame <= x.Frame))
            {
                item.Frame -= delta;
            }

            RefreshTimelineLengthAndMaxLayer();

            return delta;
        }

        /// <summary>
        /// 指定したレイヤー内で、アイテムの左にある隙間を全て削除して、後続アイテムを隙間の長さ分だけ左に詰める。
        /// </summary>
        internal void DeleteAllLayerSpaces(int layer)
        {
            // The layer's items in start order. leftSpace is the total gap removed so far, and
            // lastFrame is the furthest end already placed, in shifted coordinates.
            var layerItems = items.Where(x => x.Layer == layer).OrderBy(x => x.Frame).ToArray();

            if (layerItems.Length == 0)
            {
                return;
            }

            int lastFrame = 0;
            int leftSpace = 0;

            // item.Frame - leftSpace is where the item lands once earlier gaps close, and any
            // distance beyond lastFrame is a gap added to leftSpace. Overlapping items keep their
            // overlap. Example: [10,20), [30,40), [35,50) become [0,10), [10,20), [15,30).
            foreach (var item in layerItems)
            {
                int space = item.Frame - leftSpace;
                if (lastFrame < space)
                {
                    leftSpace += space - lastFrame;
                }

                item.Frame -= leftSpace;

                lastFrame = Math.Max(lastFrame, item.Frame + item.Length);
            }

            RefreshTimelineLengthAndMaxLayer();
        }

        /// <summary>
        /// 全てのタイムラインで、アイテムの左にある隙間を全て削除して、後続アイテムを隙間の長さ分だけ左に詰める。
        /// </summary>
        internal void DeleteAllTimelineSpaces()
        {
            // Same closing pass as DeleteAllLayerSpaces, run over all layers at once. Only frames
            // where no layer has an item are removed, so items on different layers keep their
            // relative timing.
            var allItems = items.OrderBy(x => x.Frame).ToArray();

            if (allItems.Length == 0)
            {
                return;
            }

            int lastFrame = 0;
            int leftSpace = 0;

            foreach (var item in allItems)
            {
                int space = item.Frame - leftSpace;
                if (lastFrame < space)
                {
                    leftSpace += space - lastFrame;
                }

                item.Frame -= leftSpace;

                lastFrame = Math.Max(lastFrame, item.Frame + item.Length);
            }

            RefreshTimelineLengthAndMaxLayer();
        }

        /// <summary>
        /// Running totals of the lengths of cut ranges (ascending, not overlapping): element i is
        /// the total length of the ranges before ranges[i], and the last element the total of all.
        /// </summary>
        internal static int[] CreateCutLengths(IReadOnlyList<(int From, int To)> ranges)
        {
            // lengths[0] is 0, and a range with To before From counts as 0 through Math.Max.
            // Example: [(10,20),(30,35)] gives [0,10,15].
            var lengths = new int[ranges.Count + 1];
            for (int i = 0; i < ranges.Count; i++)
                lengths[i + 1] = lengths[i] + Math.Max(0, ranges[i].To - ranges[i].From);
            return lengths;
        }

        /// <summary>
        /// How many frames of the cut ranges lie before the frame; a frame inside a range counts
        /// only the part of that range before it.
        /// </summary>
        internal static int GetCutLength(IReadOnlyList<(int From, int To)> ranges, int[] cutLengths, int frame)
        {
            // Finds the last range that starts before the frame.
            int lo = 0, hi = ranges.Count - 1, index = -1;
            // Binary search over ranges sorted by From for the last range starting before frame;
            // index stays -1 when none does.
            while (lo <= hi)
            {
                int mid = (lo + hi) / 2;
                if (ranges[mid].From < frame) { index = mid; lo = mid + 1; }
                else hi = mid - 1;
            }
            if (index < 0) return 0;
            // The full lengths of earlier ranges plus the part of this range before frame. Example
            // with [(10,20),(30,35)]: frame 32 gives 10 + 32 - 30 = 12, frame 50 gives 10 + 35 -
            // 30 = 15, and frame 10 gives 0.
            return cutLengths[index] + Math.Min(frame, ranges[index].To) - ranges[index].From;
        }

        /// <summary>
        /// Cuts the frame ranges (ascending, not overlapping) out of every layer: items are split at
        /// the ranges' edges, the pieces inside go, and each item after a range moves left by the
        /// frames cut before it.
        /// </summary>
        internal void CutRanges(IReadOnlyList<(int From, int To)> ranges)
        {
            if (ranges.Count == 0)
                return;
            // A builder collects all cuts, and Items is assigned once at the end.
            var builder = Items.ToBuilder();
            foreach (var (from, to) in ranges)
            {
                // Splitting at both edges leaves no item straddling a boundary, so each item is
                // wholly inside or outside the range. The builder is passed as the timeline list
                // so renewed group IDs skip every ID in use, and a snapshot of it is the set to
                // split because the builder changes right after.
                foreach (var edge in new[] { from, to })
                {
                    var (removed, added) = SplitItemsCore(builder, builder.ToArray(), edge);
                    builder.RemoveRange(removed);
                    builder.AddRange(added);
                }
                // Pieces lying wholly inside [from, to] are dropped.
                builder.RemoveRange(builder.Where(x => from <= x.Frame && x.Frame + x.Length <= to).ToArray());
            }
            // Each surviving item moves left by the cut frames before its start. Example: range
            // (10,20) splits item [0,30) into [0,10), [10,20), [20,30); the middle piece is
            // dropped and [20,30) moves 10 to [10,20).
            var cutLengths = CreateCutLengths(ranges);
            foreach (var item in builder)
                item.Frame -= GetCutLength(ranges, cutLengths, item.Frame);
            Items = builder.ToImmutable();
            RefreshTimelineLengthAndMaxLayer();
        }

        /// <summary>
        /// 選択アイテムの範囲にある孤立している範囲を削除して、後続アイテムを削除した範囲だけ左に移動させる。
        /// </summary>
        internal void DeleteIsolatedRanges()
        {
            // Removes the parts of the selection that no other item overlaps in time, then closes
            // those gaps. builder tracks the whole timeline and selection tracks the surviving
            // selected pieces; both are updated together after every split.
            var builder = this.Items.ToBuilder();
            var selection = ImmutableList.ToImmutableList(SelectedAndGroupedItems).ToBuilder();

            // The selection's span [minFrame, maxFrame). Only unselected items on any layer that
            // overlap this span decide which parts are isolated.
            int minFrame = selection.Min(x => x.Frame);
            int maxFrame = selection.Max(x => x.Frame + x.Length);

            var others = Items.Except(selection)
                .Where(x => !(x.Frame + x.Length <= minFrame) && !(maxFrame <= x.Frame))
                .OrderBy(x => x.Frame).ToArray();

            // lastFrame is how far the other items already cover from minFrame onward. Any gap
            // before the next other item's start is covered only by selected items.
            int lastFrame = minFrame;

            foreach (var other in others)
            {
                if (lastFrame < other.Frame)
                {
                    // 孤立している範囲を切り出して削除する
                    var (left1, right1) = SplitItemsCore(builder, selection, lastFrame);
                    // Splitting at both edges of the gap lets exactly the selected pieces inside
                    // it be removed. The first tuple element lists the originals to drop, the
                    // second the new pieces.
                    builder.RemoveRange(left1);
                    builder.AddRange(right1);
                    selection.RemoveRange(left1);
                    selection.AddRange(right1);
                    var (left2, right2) = SplitItemsCore(builder, selection, other.Frame);
                    builder.RemoveRange(left2);
                    builder.AddRange(right2);
                    selection.RemoveRange(left2);
                    selection.AddRange(right2);
                    // Selected pieces lying wholly inside [lastFrame, other.Frame) are the
                    // isolated part.
                    var isolatedItems = selection.Where(x => lastFrame <= x.Frame && !(x.Frame + x.Length > other.Frame)).ToArray();
                    builder.RemoveRange(isolatedItems);
                    selection.RemoveRange(isolatedItems);
                }
                // Max keeps a short item lying inside a longer one from pulling the coverage back.
                lastFrame = Math.Max(lastFrame, other.Frame + other.Length);
            }

            // 最後にも孤立している範囲があるなら削除する
            if (lastFrame < maxFrame)
            {
                // The same cut for a gap between the last covering item and the selection's end.
                var (left1, right1) = SplitItemsCore(builder, selection, lastFrame);
                builder.RemoveRange(left1);
                builder.AddRange(right1);
                selection.RemoveRange(left1);
                selection.AddRange(right1);
                var (left2, right2) = SplitItemsCore(builder, selection, maxFrame);
                builder.RemoveRange(left2);
                builder.AddRange(right2);
                selection.RemoveRange(left2);
                selection.AddRange(right2);
                var isolatedItems = selection.Where(x => lastFrame <= x.Frame && !(x.Frame + x.Length > maxFrame)).ToArray();
                builder.RemoveRange(isolatedItems);
                selection.RemoveRange(isolatedItems);
            }

            // 隙間を詰める
            var items = builder.Where(x => minFrame <= x.Frame).OrderBy(x => x.Frame).ToArray();
            // A closing pass like DeleteAllTimelineSpaces, limited to items from minFrame on.
            // space is capped at maxFrame - leftSpace, so gaps after the span are not closed, only
            // shifted by what was removed inside it. Example: span [100,200) with [120,150)
            // removed moves an item at 300 to 270.
            lastFrame = minFrame;
            int leftSpace = 0;

            foreach (var item in items)
            {
                int space = Math.Min(item.Frame - leftSpace, maxFrame - leftSpace);
                if (lastFrame < space)
                {
                    leftSpace += space - lastFrame;
                }

                item.Frame -= leftSpace;

                lastFrame = Math.Max(lastFrame, item.Frame + item.Length);
            }

            // Items is set first, because its setter trims removed items from the selection. The
            // surviving selected pieces then replace the selection.
            Items = builder.ToImmutable();
            SelectedItems = selection.ToImmutable();

            RefreshTimelineLengthAndMaxLayer();
        }

        public bool CanSplitSelectedAndGroupedItems(int frame)
        {
            // True when at least one selected or grouped item can be split at frame.
            return GetSplitSelectedAndGroupedItemsTarget(frame).Any();
        }

        private IEnumerable<IItem> GetSplitSelectedAndGroupedItemsTarget(int frame)
        {
            return GetSplitTargets(SelectedAndGroupedItems, frame);
        }

        private static IEnumerable<IItem> GetSplitTargets(IEnumerable<IItem> items, int frame)
        {
            // An item qualifies when it is longer than one frame, Contains(frame) is true, and
            // frame is not its start.
            return items.Where(item => 1 < item.Length && item.Frame != frame && item.Contains(frame));
        }

        /// <summary>
        /// 選択中のアイテムとグループ化されたアイテムを分割し、終わりに選択するアイテムを設定する。
        /// </summary>
        /// <param name="frame"></param>
        /// <param name="mode"></param>
        public void SplitSelectedAndGroupedItems(int frame, ItemSplitSelectionMode mode)
        {
            SplitItems(SelectedAndGroupedItems, frame, mode);
        }

        /// <summary>
        /// Pieces selected by the last Temporal split. While each following split request still
        /// includes all of them, split frames keep adding up.
        /// </summary>
        private readonly List<IItem> prevSplitItems = [];
        /// <summary>
        /// Frames of consecutive splits. Temporal mode uses them to select the section between the
        /// first and last split, and every other mode clears them.
        /// </summary>
        private readonly List<int> splitFrames = [];

        /// <summary>
        /// 指定したアイテムを分割し、終わりに選択するアイテムを設定する。
        /// </summary>
        /// <param name="items"></param>
        /// <param name="frame"></param>
        /// <param name="mode"></param>
        /// <returns></returns>
        public IEnumerable<IItem> SplitItems(IEnumerable<IItem> items, int frame, ItemSplitSelectionMode mode)
        {
            if (!items.Any())
            {
                return [];
            }

            // If any piece from the previous Temporal split is missing from this request, the
            // earlier split frames belong to another sequence and are discarded.
            if (prevSplitItems.Except(items).Any())
            {
                splitFrames.Clear();
            }
            splitFrames.Add(frame);

            // Split pieces replace their originals in Items, and ExpandTimelineLengthAndMaxLayer
            // follows.
            var (left, right) = SplitItemsCore(Items, items, frame);
            ReplaceItems(left, right);

            // The requested items with each split original replaced by its pieces. An item is on
            // the left side when it ends at or before frame, and on the right side when it starts
            // at or after it.
            var splitTargetItems = items.Except(left).Concat(right).ToImmutableList();

            var leftSideItems = splitTargetItems.Where(x => x.Frame + x.Length <= frame).ToImmutableList();
            var rightSideItems = splitTargetItems.Where(x => frame <= x.Frame).ToImmutableList();

            switch (mode)
            {
                case ItemSplitSelectionMode.NoSelection:
                    {
                        SelectItems([]);

                        splitFrames.Clear();
                        break;
                    }
                case ItemSplitSelectionMode.Left:
                    {
                        SelectItems(leftSideItems);

                        splitFrames.Clear();
                        break;
                    }
                case ItemSplitSelectionMode.Right:
                    {
                        SelectItems(rightSideItems);

                        splitFrames.Clear();
                        break;
                    }
                case ItemSplitSelectionMode.SplittedItems:
                    {
                        SelectItems(splitTargetItems);

                        splitFrames.Clear();
                        break;
                    }
                case ItemSplitSelectionMode.Temporal:
                    {
                        // Temporal example: the first split of [0,30) at 10 selects [0,10) and
                        // [10,30). Splitting that selection at 20 records frames 10 and 20, so the
                        // piece starting at 10 or ending at 20, [10,20), is selected. Two or more
                        // frames reset the list; a single frame is kept for the next call.
                        if (2 <= splitFrames.Count)
                        {
                            var min = splitFrames.Min();
                            var max = splitFrames.Max();
                            splitFrames.Clear();

                            SelectItems(splitTargetItems.Where(item => item.Frame == min || item.Frame + item.Length == max));

                            prevSplitItems.Clear();
                            prevSplitItems.AddRange(SelectedItems);
                        }
                        else
                        {
                            SelectItems(splitTargetItems);

                            prevSplitItems.Clear();
                            prevSplitItems.AddRange(SelectedItems);
                        }
                        break;
                    }
                // Any other enum value throws after the split has already been applied to Items.
                default:
                    throw new NotImplementedException();
            }
            return splitTargetItems;
        }

        /// <summary>
        /// 指定アイテムを指定位置で分割する。
        /// </summary>
        public (IEnumerable<IItem> removed, IEnumerable<IItem> added) SplitItemsCore(IEnumerable<IItem> timelineItems, IEnumerable<IItem> items, int frame)
        {
            // Returns the split originals and their pieces without touching Items; the caller
            // applies the swap.
            if (!items.Any())
            {
                return ([], []);
            }

            var targetItems = GetSplitTargets(items, frame).ToList();

            if (targetItems.Count == 0)
            {
                return ([], []);
            }

            var splittedItems = new List<IItem>();
            foreach (var targetItem in targetItems)
            {
                // Split takes a frame relative to the item's start, and each target yields one
                // left and one right piece.
                var relativeFrame = frame - targetItem.Frame;
                var (left, right) = targetItem.Split(relativeFrame);

                splittedItems.Add(left);
                splittedItems.Add(right);
            }

            // All requested items after the split, divided into those wholly left of frame and
            // those wholly right of it.
            var newItems = items.Except(targetItems).Concat(splittedItems).ToImmutableList();

            var leftSide = newItems.Where(x => x.Frame + x.Length <= frame).ToImmutableList();
            var rightSide = newItems.Where(x => frame <= x.Frame).ToImmutableList();

            // Each side gets its own fresh group IDs, checked against timelineItems, so a group
            // cut at frame becomes two groups. Requested items that were not split are renumbered
            // as well.
            RenewGroupIDs(leftSide, timelineItems);
            RenewGroupIDs(rightSide, timelineItems);

            return (targetItems, splittedItems);
        }

        /// <summary>
        /// 選択中のアイテムを移動させ、長さを変えられるだけ変える。
        /// </summary>
        /// <param name="deltaX"></param>
        /// <param name="head"></param>
        /// <param name="neighborAffect"></param>
        public void ChangeSelectedAndGroupedItemsLength(int deltaX, bool head, NeighborAffectMode neighborAffect)
        {
            // The requested change is first limited by GetExpandableDeltaLength; a result of zero
            // means nothing can change.
            var items = SelectedAndGroupedItems.ToArray();

            int deltaLength = GetExpandableDeltaLength(items, deltaX, head, neighborAffect);

            if (deltaLength == 0)
            {
                return;
            }

            // With head, the start moves: positive shrinks the item and negative extends it.
            // Otherwise the end moves: positive extends and negative shrinks.
            if (head)
            {
                ChangeItemsStart(items, deltaLength, neighborAffect);
            }
            else
            {
                ChangeItemsEnd(items, deltaLength, neighborAffect);
            }
        }

        /// <summary>
        /// アイテムの被りを解消する。
        /// </summary>
        public static void ResolveItemCollisionInItems(IEnumerable<IItem> items)
        {
            // Only the given items are compared with each other. Each one moves to higher layer
            // numbers until no other item of the set on its layer intersects it. Example: two
            // overlapping items on layer 2 end with the first listed on layer 3 and the second
            // still on layer 2.
            foreach (var item in items)
            {
                var otherItems = items.Where(x => x != item);

                while (otherItems.Any(x => x.Layer == item.Layer && x.IntersectsWith(item.Frame, item.Length)))
                {
                    item.Layer++;
                }
            }
        }

        /// <summary>
        /// アイテムの被りを解消する。
        /// </summary>
        public void ResolveItemCollision(IItem item)
        {
            // Uses the first offset at which the item fits: 0, 1, … LayerLimit - layer - 1, then
            // 0, -1, … -(layer - 1). If none fits, the item stays. Example: an item on layer 3
            // tries offsets 0 through 995, then 0, -1, -2.
            int layer = item.Layer;
            int deltaLayer = (from delta in Enumerable.Range(0, LayerLimit - layer).Concat(Enumerable.Range(0, layer).Select(x => -x)) where IsMovable([item], 0, delta) select delta).DefaultIfEmpty(0).First();
            item.Layer += deltaLayer;
        }

        /// <summary>
        /// アイテムの被りを解消する
        /// </summary>
        public void ResolveItemCollision(IEnumerable<IItem> items)
        {
            if (!items.Any())
            {
                return;
            }

            // The whole set first moves by one shared offset, searched from the first item's
            // layer, so that layer distances inside the set are kept where possible. Then each
            // item is settled on its own, which can separate them when the shared move was not
            // enough.
            int layer = items.First().Layer;
            int deltaLayer = (from delta in Enumerable.Range(0, LayerLimit - layer).Concat(Enumerable.Range(0, layer).Select(x => -x)) where IsMovable(items, 0, delta) select delta).DefaultIfEmpty(0).First();

            foreach (var item in items)
            {
                item.Layer += deltaLayer;
            }

            foreach (var item in items)
            {
                ResolveItemCollision(item);
            }
        }

        /// <summary>
        /// アイテムの被りを解消する。
        /// </summary>
        public void ResolveAllItemsCollision()
        {
            // Items are batched by Group value; all ungrouped items share value 0 and form one
            // batch.
            foreach (var group in Items.GroupBy(x => x.Group))
            {
                ResolveItemCollision(group);
            }
        }

        /// <summary>
        /// 現在地以降のアイテムを指定フレーム分移動させる
        /// </summary>
        internal void AddSpace(int frame)
        {
            // ToArray picks the matching items before any Frame changes. Items starting at or
            // after the seek move right by frame; an item spanning the seek stays where it is.
            foreach (var item in items.Where(x => currentFrame <= x.Frame).ToArray())
            {
                item.Frame += frame;
            }

            ExpandTimelineLengthAndMaxLayer();
        }

        /// <summary>
        /// 指定した値を長さとして、選択中のアイテムを伸ばしたり切ったりする。
        /// </summary>
        internal void ArrangeSelectedAndGroupedItemsLength(int frame)
        {
            // Zero or negative lengths are ignored. Lengthened items may overlap their neighbours,
            // so collisions are then resolved by moving layers.
            if (frame <= 0)
            {
                return;
            }

            foreach (var item in SelectedAndGroupedItems)
            {
                item.Length = frame;
            }

            ResolveItemCollision(SelectedAndGroupedItems);

            ExpandTimelineLengthAndMaxLayer();
        }

        private IEnumerable<IItem> GetAddKeyFrameTargetItems(int frame)
        {
            return SelectedItems.Where(x => x.Contains(frame) && x.Frame != frame && !x.KeyFrames.Frames.Contains(frame));
        }

        /// <summary>
        /// 指定したフレームにキーフレームを追加可能かどうか
        /// </summary>
        internal bool CanAddKeyFrame(int frame)
        {
            return GetAddKeyFrameTargetItems(frame).Any();
        }

        /// <summary>
        /// 指定したフレームにキーフレームを追加する
        /// </summary>
        internal void AddKeyFrame(int frame)
        {
            foreach (var item in GetAddKeyFrameTargetItems(frame))
            {
                // Keyframes are stored relative to the item start, hence frame - item.Frame.
                item.KeyFrames.Insert(frame - item.Frame);
            }
        }

        private IEnumerable<IItem> GetRemoveKeyFrameTargetItems(int frame)
        {
            return SelectedItems.Where(x => x.Contains(frame) && x.Frame != frame && x.KeyFrames.Count > 0);
        }

        /// <summary>
        /// 指定したフレームにあるキーフレームを削除可能かどうか
        /// </summary>
        internal bool CanRemoveKeyFrame(int frame)
        {
            return GetRemoveKeyFrameTargetItems(frame).Any();
        }

        /// <summary>
        /// 指定したフレームに最も近いキーフレームを削除する
        /// </summary>
        internal void RemoveKeyFrame(int frame)
        {
            var items = GetRemoveKeyFrameTargetItems(frame);
            // The absolute keyframe nearest frame is chosen from all target items, with the
            // Math.Max clamp keeping int.MinValue away from Math.Abs. First needs at least one
            // target item.
            int closestFrame = items.SelectMany((item) => item.KeyFrames.Frames.Select(keyFrame => item.Frame + keyFrame)).OrderBy(x => Math.Abs(Math.Max(x - frame, -int.MaxValue))).First();
            // That absolute frame is removed from every target that has a keyframe exactly there,
            // so keyframes aligned across items are removed together.
            foreach (var item in items)
            {
                int keyFrame = closestFrame - item.Frame;
                if (item.KeyFrames.Frames.Contains(keyFrame))
                {
                    int index = item.KeyFrames.Frames.IndexOf(keyFrame);
                    item.KeyFrames.RemoveAt(index);
                }
            }
        }

        /// <summary>
        /// 選択されたアイテムにキーフレームが存在し、均等配置が適用されていない場合はtrue
        /// </summary>
        internal bool CanDistributeKeyFramesEvenly()
        {
            // The even step is Length / (keyframe count + 1), using integer division. The result
            // is true when some keyframe is not a multiple of that step. Example: length 90 with
            // two keyframes gives step 30, so keyframes 30 and 60 return false, and 30 and 50
            // return true.
            return SelectedItems.Any(x => x.KeyFrames.Count > 0 && x.KeyFrames.Frames.Any(keyFrame => keyFrame % (x.Length / (x.KeyFrames.Frames.Count + 1)) != 0));
        }

        /// <summary>
        /// キーフレームを均等に配置する
        /// </summary>
        internal void DistributeKeyFramesEvenly()
        {
            var items = SelectedItems.Where(x => x.KeyFrames.Count > 0).ToArray();

            if (items.Length == 0)
            {
                return;
            }

            foreach (var item in items)
            {
                item.KeyFrames.Distribute(item.Length);
            }
        }

        internal bool CanSplitAtKeyFrame()
        {
            return SelectedItems.Any(x => x.KeyFrames.Count > 0);
        }

        public void SplitAtKeyFrame(int frame)
        {
            // newItems is a fixed copy to iterate, while targets collects the result: each split
            // item is swapped for the pieces SplitItems returns, and unsplit items stay.
            var newItems = SelectedItems.ToList();
            var targets = newItems.ToList();
            for (int i = 0; i < newItems.Count; i++)
            {
                var targetItem = newItems[i];
                if (targetItem.KeyFrames.Count == 0)
                {
                    continue;
                }

                // The relative keyframe closest to frame, measured from this item's start, is the
                // split point. Example: an item at 100 with keyframes 20 and 60 and frame 150 has
                // distances 30 and 10, so it splits at 160.
                int keyFrame = targetItem.KeyFrames.Frames.OrderBy(keyFrame => Math.Abs(keyFrame - (frame - targetItem.Frame))).First();
                // NoSelection keeps SplitItems from changing the selection inside the loop; the
                // selection is set once below.
                var originalItem = SplitItems(new[] { targetItem }, targetItem.Frame + keyFrame, ItemSplitSelectionMode.NoSelection);
                targets.Remove(targetItem);
                targets.AddRange(originalItem);
            }

            SelectItems(targets);
        }

        internal bool CanSplitAtAllKeyFrames()
        {
            return SelectedItems.Any(x => x.KeyFrames.Count > 0);
        }

        internal void SplitAtAllKeyFrames()
        {
            var newItems = SelectedItems.ToList();

            int i = 0;
            // i advances only for an item without keyframes. After a split, the pieces are put at
            // i and examined again, so the loop keeps splitting at each first keyframe until the
            // item at i has none.
            while (i < newItems.Count)
            {
                var item = newItems[i];
                if (item.KeyFrames.Count == 0)
                {
                    i++;
                    continue;
                }

                var splitted = SplitItems(new[] { item }, item.Frame + item.KeyFrames.Frames[0], ItemSplitSelectionMode.NoSelection);
                newItems.RemoveAt(i);
                newItems.InsertRange(i, splitted);
            }

            // The selection becomes every resulting piece, together with the selected items that
            // had no keyframes.
            SelectItems(newItems);
        }

        internal bool CanAddSymmetricKeyFrames()
        {
            // True when some selected item has a keyframe whose mirror, Length - keyframe, is not
            // yet present.
            return SelectedItems.Any(x => x.KeyFrames.Count > 0 && x.KeyFrames.Frames.Select(keyFrame => x.Length - keyFrame).Where(newKeyFrame => !x.KeyFrames.Frames.Contains(newKeyFrame)).Any());
        }

        /// <summary>
        /// キーフレームを左右対称に追加する
        /// </summary>
        internal void AddSymmetricKeyFrames()
        {
            var items = SelectedItems.Where(x => x.KeyFrames.Count > 0).ToArray();

            if (items.Length == 0)
            {
                return;
            }

            foreach (var targetItem in items)
            {
                var keyFrames = targetItem.KeyFrames.Frames;
                // Mirrors are computed from the keyframes as they were before any insertion
                // (ToArray), so inserted keyframes are not mirrored again. Example: length 100
                // with keyframes 30 and 50 adds 70; 50 already mirrors itself.
                foreach (int index in keyFrames.Select(keyFrame => targetItem.Length - keyFrame).Where(newKeyFrame => !keyFrames.Contains(newKeyFrame)).ToArray())
                {
                    targetItem.KeyFrames.Insert(index);
                }
            }
        }

        /// <summary>
        /// 指定したフレームにキーフレームと対称のキーフレームを追加可能かどうか
        /// </summary>
        internal bool CanAddSymmetricKeyFrame(int layer, int frame)
        {
            // Only the first selected item on that layer containing frame is considered.
            var targetItem = SelectedItems.Where(x => x.Layer == layer && x.Contains(frame)).FirstOrDefault();
            if (targetItem == null || targetItem.KeyFrames.Count == 0)
            {
                return false;
            }

            int relativeFrame = frame - targetItem.Frame;
            int closestRelativeFrame = targetItem.KeyFrames.Frames.OrderBy(x => Math.Abs(x - relativeFrame)).First();

            // Example: a length of 100, frame 25 frames into the item, and keyframes 20 and 60: 20
            // is nearest, so the mirror is 80.
            int index = targetItem.Length - closestRelativeFrame;
            return !targetItem.KeyFrames.Frames.Contains(index);
        }

        /// <summary>
        /// 指定したフレームにキーフレームと対称のキーフレームを追加する
        /// </summary>
        internal void AddSymmetricKeyFrame(int layer, int frame)
        {
            var targetItem = SelectedItems.Where(x => x.Layer == layer && x.Contains(frame)).FirstOrDefault();
            if (targetItem == null || targetItem.KeyFrames.Count == 0)
            {
                return;
            }

            int relativeFrame = frame - targetItem.Frame;
            int closestRelativeFrame = targetItem.KeyFrames.Frames.OrderBy(x => Math.Abs(x - relativeFrame)).First();

            // Same choice as CanAddSymmetricKeyFrame; the mirror is inserted without checking
            // whether it already exists.
            int index = targetItem.Length - closestRelativeFrame;
            targetItem.KeyFrames.Insert(index);
        }

        internal bool CanRemoveAllKeyFrames()
        {
            return SelectedItems.Any(x => x.KeyFrames.Count > 0);
        }

        internal void RemoveAllKeyFrames()
        {
            foreach (var item in SelectedItems.Where(x => x.KeyFrames.Count > 0).ToArray())
            {
                item.KeyFrames.Clear();
            }
        }

        /// <summary>
        /// 選択中のアイテムを左にスライド可能かどうか
        /// </summary>
        internal bool CanMoveSelectedItemsToLeftFrame()
        {
            // A one-frame move left is possible when no moving item is at frame 0 and no
            // unselected item on the same layer ends exactly where a moving item starts. When no
            // overlaps exist yet, a neighbour that touches is the only one a one-frame step could
            // hit.
            if (SelectedAndGroupedItems.Any())
            {
                if (SelectedAndGroupedItems.All(x => x.Frame != 0))
                {
                    return SelectedAndGroupedItems.All(item => !Items.Except(SelectedAndGroupedItems).Any(target => target.Layer == item.Layer && target.Frame + target.Length == item.Frame));
                }
            }
            return false;
        }

        /// <summary>
        /// 選択中のアイテムを左にスライドする
        /// </summary>
        internal void MoveSelectedItemsToLeftFrame()
        {
            foreach (var item in SelectedAndGroupedItems)
            {
                // The whole set moves together, so gaps inside it are kept.
                item.Frame -= 1;
            }

            RefreshTimelineLengthAndMaxLayer();
        }

        /// <summary>
        /// 選択中のアイテムを右にスライド可能かどうか
        /// </summary>
        internal bool CanMoveSelectedItemsToRightFrame()
        {
            // Right counterpart: no unselected item on the same layer may start exactly where a
            // moving item ends. There is no upper frame limit.
            return SelectedAndGroupedItems.Any() && SelectedAndGroupedItems.All(item => !Items.Except(SelectedAndGroupedItems).Any(target => target.Layer == item.Layer && item.Frame + item.Length == target.Frame));
        }

        /// <summary>
        /// 選択中のアイテムを右にスライドする
        /// </summary>
        internal void MoveSelectedItemsToRightFrame()
        {
            foreach (var item in SelectedAndGroupedItems)
            {
                item.Frame += 1;
            }

            RefreshTimelineLengthAndMaxLayer();
        }

        /// <summary>
        /// 選択中のアイテムを上にスライド可能かどうか
        /// </summary>
        internal bool CanMoveSelectedItemsToUpLayer()
        {
            if (SelectedAndGroupedItems.Any())
            {
                // Layer 0 is the limit. An unselected item on the layer just above that intersects
                // a moving item in time blocks the move.
                if (SelectedAndGroupedItems.All(x => x.Layer != 0))
                {
                    return SelectedAndGroupedItems.All(item => !Items.Except(SelectedAndGroupedItems).Any(target => target.Layer == item.Layer - 1 && target.IntersectsWith(item.Frame, item.Length)));
                }
            }
            return false;
        }

        /// <summary>
        /// 選択中のアイテムを上にスライドする
        /// </summary>
        internal void MoveSelectedItemsToUpLayer()
        {
            foreach (var item in SelectedAndGroupedItems)
            {
                item.Layer -= 1;
            }

            RefreshTimelineLengthAndMaxLayer();
        }

        /// <summary>
        /// 選択中のアイテムを下にスライド可能かどうか
        /// </summary>
        /// <returns></returns>
        internal bool CanMoveSelectedItemsToDownLayer()
        {
            // There is no upper layer limit here. Only unselected items one layer further that
            // intersect a moving item in time block the move.
            return SelectedAndGroupedItems.Any() && SelectedAndGroupedItems.All(item => !Items.Except(SelectedAndGroupedItems).Any(target => target.Layer == item.Layer + 1 && item.IntersectsWith(target.Frame, target.Length)));
        }

        /// <summary>
        /// 選択中のアイテムを下にスライドする
        /// </summary>
        internal void MoveSelectedItemsToDownLayer()
        {
            foreach (var item in SelectedAndGroupedItems)
            {
                item.Layer += 1;
            }

            RefreshTimelineLengthAndMaxLayer();
        }

        /// <summary>
        /// 選択中のアイテムを最大1秒分左に移動可能かどうか
        /// </summary>
        internal bool CanMoveSelectedItemsToPreviousSecond()
        {
            return CanMoveSelectedItemsToLeftFrame();
        }

        /// <summary>
        /// 選択中のアイテムを他のアイテムに当たらない範囲で最大1秒分左に移動する
        /// </summary>
        internal void MoveSelectedItemsToPreviousSecond()
        {
            // For each moving item, its room is the gap back to the nearest unselected item on its
            // layer that ends at or before its start, or its own Frame when there is none. The
            // smallest room, capped at FPS frames, is the shift. Example at 30 FPS: rooms of 10
            // and 20 give 10.
            int deltaFrame = Math.Min(SelectedAndGroupedItems.Select(item => Items.Except(SelectedAndGroupedItems).Where(target => target.Layer == item.Layer && !(target.Frame + target.Length > item.Frame)).Select(target => item.Frame - (target.Frame + target.Length)).DefaultIfEmpty(item.Frame).Min()).Min(), VideoInfo.FPS);

            foreach (var item in SelectedAndGroupedItems)
            {
                item.Frame -= deltaFrame;
            }

            RefreshTimelineLengthAndMaxLayer();
        }

        /// <summary>
        /// 選択中のアイテムを最大1秒分右に移動可能かどうか
        /// </summary>
        internal bool CanMoveSelectedItemsToNextSecond()
        {
            return CanMoveSelectedItemsToRightFrame();
        }

        /// <summary>
        /// 選択中のアイテムを他のアイテムに当たらない範囲で最大1秒分右に移動する
        /// </summary>
        internal void MoveSelectedItemsToNextSecond()
        {
            // Right counterpart: the room is the gap to the next unselected item on the layer that
            // starts at or after the item's end, or FPS when there is none. The minimum is capped
            // at FPS.
            int deltaFrame = Math.Min(SelectedAndGroupedItems.Select(item => Items.Except(SelectedAndGroupedItems).Where(target => target.Layer == item.Layer && !(item.Frame + item.Length > target.Frame)).Select(target => target.Frame - (item.Frame + item.Length)).DefaultIfEmpty(VideoInfo.FPS).Min()).Min(), VideoInfo.FPS);

            foreach (var item in SelectedAndGroupedItems)
            {
                item.Frame += deltaFrame;
            }

            RefreshTimelineLengthAndMaxLayer();
        }

        private IItem? GetAboveItem(IItem item)
        {
            // The nearest item on a smaller layer number that overlaps in time: it ends after this
            // item's start and starts no later than its end. The closest layer wins, and on ties
            // the earliest start.
            return Items.Where(x => x.Layer < item.Layer).Where(x => x.Frame + x.Length > item.Frame && !(item.Frame + item.Length < x.Frame)).OrderByDescending(x => x.Layer).ThenBy(x => x.Frame).FirstOrDefault();
        }

        /// <summary>
        /// 選択中のアイテムを上のアイテムの位置と長さに合わせることが可能かどうか
        /// </summary>
        internal bool CanAlignPositionAndLengthToAboveItem()
        {
            return SelectedAndGroupedItems.Any(x => GetAboveItem(x) != null);
        }

        /// <summary>
        /// 選択中のアイテムを上のアイテムの位置と長さに合わせる
        /// </summary>
        internal void AlignPositionAndLengthToAboveItem()
        {
            // Items are handled top first because GetAboveItem reads current positions, so a
            // selected item can align to one already aligned above it. Collisions from the new
            // spans are then resolved by moving layers.
            foreach (var item in SelectedAndGroupedItems.OrderBy(x => x.Layer))
            {
                var aboveItem = GetAboveItem(item);
                if (aboveItem != null)
                {
                    item.Frame = aboveItem.Frame;
                    item.Length = aboveItem.Length;
                }
            }

            ResolveItemCollision(SelectedAndGroupedItems);
        }

        private IItem? GetBelowItem(IItem item)
        {
            return Items.Where(x => x.Layer > item.Layer).Where(x => x.Frame + x.Length > item.Frame && !(item.Frame + item.Length < x.Frame)).OrderBy(x => x.Layer).ThenBy(x => x.Frame).FirstOrDefault();
        }

        /// <summary>
        /// 選択中のアイテムを下のアイテムの位置と長さに合わせることが可能かどうか
        /// </summary>
        internal bool CanAlignPositionAndLengthToBelowItem()
        {
            return SelectedAndGroupedItems.Any(x => GetBelowItem(x) != null);
        }

        /// <summary>
        /// 選択中のアイテムを下のアイテムの位置と長さに合わせる
        /// </summary>
        internal void AlignPositionAndLengthToBelowItem()
        {
            // Bottom first, for the same reason as the above-aligned version.
            foreach (var item in SelectedAndGroupedItems.OrderByDescending(x => x.Layer))
            {
                var belowItem = GetBelowItem(item);
                if (belowItem != null)
                {
                    item.Frame = belowItem.Frame;
                    item.Length = belowItem.Length;
                }
            }

            ResolveItemCollision(SelectedAndGroupedItems);
        }

        /// <summary>
        /// 選択中のアイテムを上のアイテムと始点位置を合わせることが可能かどうか
        /// </summary>
        internal bool CanAlignHeadToAboveItem()
        {
            return SelectedAndGroupedItems.Any(x => GetAboveItem(x) != null);
        }

        /// <summary>
        /// 選択中のアイテムを上のアイテムと始点位置を合わせる
        /// </summary>
        internal void AlignHeadToAboveItem()
        {
            foreach (var item in SelectedAndGroupedItems)
            {
                var aboveItem = GetAboveItem(item);
                if (aboveItem != null)
                {
                    // The end stays put and the start moves to the neighbour's start. This is
                    // skipped when no positive length would remain. Example: an item [50,100)
                    // under [30,80) becomes [30,100).
                    int length = item.Frame + item.Length - aboveItem.Frame;
                    if (length > 0)
                    {
                        item.Frame = aboveItem.Frame;
                        item.Length = length;
                    }
                }
            }
        }

        /// <summary>
        /// 選択中のアイテムを下のアイテムと始点位置を合わせることが可能かどうか
        /// </summary>
        internal bool CanAlignHeadToBelowItem()
        {
            return SelectedAndGroupedItems.Any(x => GetBelowItem(x) != null);
        }

        /// <summary>
        /// 選択中のアイテムを下のアイテムと始点位置を合わせる
        /// </summary>
        internal void AlignHeadToBelowItem()
        {
            foreach (var item in SelectedAndGroupedItems)
            {
                var belowItem = GetBelowItem(item);
                if (belowItem != null)
                {
                    // Same as the above-aligned version, using the item found below.
                    int length = item.Frame + item.Length - belowItem.Frame;
                    if (length > 0)
                    {
                        item.Frame = belowItem.Frame;
                        item.Length = length;
                    }
                }
            }
        }

        /// <summary>
        /// 選択中のアイテムを上のアイテムと終点位置を合わせることが可能かどうか
        /// </summary>
        internal bool CanAlignTailToAboveItem()
        {
            return SelectedAndGroupedItems.Any(x => GetAboveItem(x) != null);
        }

        /// <summary>
        /// 選択中のアイテムを上のアイテムと終点位置を合わせる
        /// </summary>
        internal void AlignTailToAboveItem()
        {
            foreach (var item in SelectedAndGroupedItems)
            {
                var aboveItem = GetAboveItem(item);
                if (aboveItem != null)
                {
                    // The start stays and the end moves to the neighbour's end. Example: an item
                    // [50,100) under [30,80) becomes [50,80).
                    int length = aboveItem.Frame + aboveItem.Length - item.Frame;
                    if (length > 0)
                    {
                        item.Length = length;
                    }
                }
            }
        }

        /// <summary>
        /// 選択中のアイテムを下のアイテムと終点位置を合わせることが可能かどうか
        /// </summary>
        internal bool CanAlignTailToBelowItem()
        {
            return SelectedAndGroupedItems.Any(x => GetBelowItem(x) != null);
        }

        /// <summary>
        /// 選択中のアイテムを下のアイテムと終点位置を合わせる
        /// </summary>
        internal void AlignTailToBelowItem()
        {
            foreach (var item in SelectedAndGroupedItems)
            {
                var belowItem = GetBelowItem(item);
                if (belowItem != null)
                {
                    int length = belowItem.Frame + belowItem.Length - item.Frame;
                    if (length > 0)
                    {
                        item.Length = length;
                    }
                }
            }
        }

        /// <summary>
        /// アイテムのグループIDを振り直す
        /// </summary>
        /// <param name="items">グループIDを振り直すアイテム</param>
        /// <param name="allItems">使われているグループIDを計算するために用いるアイテムのリスト、nullの場合は、現在のタイムラインのアイテムのリストを用いる</param>
        private void RenewGroupIDs(IEnumerable<IItem> items, IEnumerable<IItem>? allItems = null)
        {
            // The distinct nonzero groups in items are mapped in order onto fresh IDs, so items
            // that shared a group still share one, and group 0 stays. Example: groups 3, 3, 7 with
            // 12 the highest in use become 13, 13, 14.
            var groups = items.Select(item => item.Group).Where(group => group != 0).Distinct().ToList();
            var newGroups = GetNewGroupIDs(groups.Count, allItems).ToList();

            for (int i = 0; i < groups.Count; i++)
            {
                foreach (var item in items.Where(item => item.Group == groups[i]).ToList())
                {
                    item.Group = newGroups[i];
                }
            }
        }

        /// <summary>
        /// 新しいグループIDを作る
        /// </summary>
        /// <param name="count">作るグループIDの個数</param>
        /// <param name="allItems">使われているグループIDを考慮するために用いるアイテム一覧の一時リスト、nullの場合は、現在のタイムラインのアイテムのリストを用いる</param>
        private IEnumerable<int> GetNewGroupIDs(int count, IEnumerable<IItem>? allItems = null)
        {
            // This is an iterator, so nothing happens, not even raising publishedGroupIndex, until
            // the result is enumerated. The callers here materialize it with ToList or Single.
            allItems ??= this.Items;

            // The counter first catches up with the highest group in allItems, so new IDs exceed
            // every ID present there as well as every ID issued before.
            publishedGroupIndex = Math.Max(publishedGroupIndex, allItems.Select(x => x.Group).DefaultIfEmpty(0).Max());
            for (int i = 0; i < count; i++)
            {
                publishedGroupIndex++;
                yield return publishedGroupIndex;
            }
        }

        /// <summary>
        /// 使われていないグループIDを返す。
        /// </summary>
        /// <returns></returns>
        private int GetNewGroupID()
        {
            return GetNewGroupIDs(1).Single();
        }

        /// <summary>
        /// 選択中のアイテムをグループ化する。
        /// </summary>
        internal void GroupSelectedAndGroupedItems()
        {
            // One fresh ID for the selection and all current members of its groups, which merges
            // any groups they belonged to.
            int id = GetNewGroupID();

            foreach (var item in SelectedAndGroupedItems)
            {
                item.Group = id;
            }
        }

        /// <summary>
        /// 選択中のアイテムのグループ化を解除する。
        /// </summary>
        internal void UngroupSelectedAndGroupedItems()
        {
            // SelectedAndGroupedItems gathers the group numbers when it is read, so zeroing Group
            // inside the loop still reaches every member.
            foreach (var groupItem in SelectedAndGroupedItems)
            {
                groupItem.Group = 0;
            }
        }

        /// <summary>
        /// 指定したフレームにある全てのアイテムを取得する
        /// </summary>
        /// <param name="frame">アイテムを取得するフレーム</param>
        /// <returns>アイテムのIEnumerable</returns>
        private IEnumerable<IItem> GetPositionItems(int frame)
        {
            // Items on any layer for which Contains(frame) is true.
            return Items.Where(x => x.Contains(frame));
        }

        private IEnumerable<IItem> GetPositionItemsAndGroupedItems(int frame)
        {
            return GetItemsAndGroupedItems(GetPositionItems(frame));
        }

        /// <summary>
        /// 指定位置のアイテムを分割可能かどうか
        /// </summary>
        public bool CanSplitPositionItems(int frame)
        {
            return GetSplitTargets(GetPositionItems(frame), frame).Any();
        }

        /// <summary>
        /// 指定位置のアイテムを分割する
        /// </summary>
        public void SplitPositionItems(int frame, ItemSplitSelectionMode mode)
        {
            // Group members of the items at frame are included, but only items starting before
            // frame are kept.
            var items = GetPositionItemsAndGroupedItems(frame).Where(x => x.Frame < frame).ToArray();
            SplitItems(items, frame, mode);
        }

        /// <summary>
        /// 現在地のアイテムがあるかどうか
        /// </summary>
        public bool HasCurrentPositionItems()
        {
            return GetPositionItems(CurrentFrame).Any();
        }

        /// <summary>
        /// 現在地のアイテムをコピーする
        /// </summary>
        public void CopyCurrentPositionItems()
        {
            // Copies the items under the seek plus their group members; an empty set leaves the
            // clipboard as it was.
            CopyItems(GetPositionItemsAndGroupedItems(CurrentFrame));
        }

        /// <summary>
        /// 現在地のアイテムをカットする
        /// </summary>
        public void CutCurrentPositionItems()
        {
            // Cuts the items under the seek with their group members, copying them first.
            CutItems(GetPositionItemsAndGroupedItems(CurrentFrame));
        }

        /// <summary>
        /// 現在地のアイテムを削除する
        /// </summary>
        public void DeleteCurrentPositionItems()
        {
            DeleteItems(GetPositionItemsAndGroupedItems(CurrentFrame));
        }

        /// <summary>
        /// Only the items under the seek are selected; their group members are not added.
        /// </summary>
        public void SelectCurrentPositionItems()
        {
            SelectItems(GetPositionItems(CurrentFrame));
        }

        /// <summary>
        /// 選択中のアイテムをロックする
        /// </summary>
        internal void LockSelectedAndGroupedItems()
        {
            foreach (var item in SelectedAndGroupedItems)
            {
                item.IsLocked = true;
            }
        }

        /// <summary>
        /// 選択中のアイテムをロック解除する
        /// </summary>
        internal void UnlockSelectedAndGroupedItems()
        {
            foreach (var item in SelectedAndGroupedItems)
            {
                item.IsLocked = false;
            }
        }

        /// <summary>
        /// 選択中のアイテムのWaveformを有効にする
        /// </summary>
        internal void EnableSelectedAndGroupedItemsWaveform()
        {
            foreach (var item in SelectedAndGroupedItems.OfType<IAudioItem>())
            {
                item.IsWaveformEnabled = true;
            }
        }

        /// <summary>
        /// 選択中のアイテムのWaveformを無効にする
        /// </summary>
        internal void DisableSelectedAndGroupedItemsWaveform()
        {
            foreach (var item in SelectedAndGroupedItems.OfType<IAudioItem>())
            {
                item.IsWaveformEnabled = false;
            }
        }

        /// <summary>
        /// 選択中のアイテムでクリッピングを適用する。
        /// </summary>
        internal void EnableItemsClipping()
        {
            // GroupItems take part only when IsCompressFrame is set; other video items take part
            // whatever their state.
            foreach (var item in SelectedItems.OfType<IVideoItem>().Where(x => x is not GroupItem groupItem || groupItem.IsCompressFrame))
            {
                item.IsClippingWithObjectAbove = true;
            }
        }

        /// <summary>
        /// 選択中のアイテムでクリッピングを解除する。
        /// </summary>
        internal void DisableItemsClipping()
        {
            foreach (var item in SelectedItems.OfType<IVideoItem>())
            {
                item.IsClippingWithObjectAbove = false;
            }
        }

        /// <summary>
        /// 選択中のレイヤーを指定量だけ移動させる
        /// </summary>
        /// <param name="delta"></param>
        public void MoveLayer(int delta)
        {
            // A zero shift does nothing.
            if (delta == 0)
            {
                return;
            }

            //Δx は1レイヤーずつ移動させるサイクルを何回繰り返せばよいか、Δyは1サイクルでの移動方向
            int deltaX = Math.Abs(Math.Max(delta, -int.MaxValue));
            // deltaX is the number of one-layer cycles, |delta|, with the clamp keeping
            // int.MinValue away from Math.Abs. deltaY is the direction, +1 or -1.
            int deltaY = delta / deltaX;

            int yFrom, yEnd, yCmp;
            // The scan runs from the far end of the destination toward the selection, so each
            // selected layer is swapped with its neighbour before that neighbour is visited.
            // Example: selection {2,3} with delta 2 scans 5 down to 2 in each cycle, and after two
            // cycles the layers and their contents sit on {4,5}.
            if (0 < delta)
            {
                int selected = LayerSelection.MaxSelectedLayer + delta;
                yFrom = selected;
                yEnd = LayerSelection.MinSelectedLayer - 1;
                yCmp = yEnd;
            }
            else
            {
                int selected = LayerSelection.MinSelectedLayer + delta;
                yFrom = selected;
                yEnd = LayerSelection.MaxSelectedLayer + 1;
                yCmp = yEnd;
            }

            for (int i = 0; i < deltaX; i++)
            {
                // Each swap also moves the selection flag, so the same scan bounds find the
                // selected layers in their new places on the next cycle.
                for (int cur = yFrom; cur != yCmp; cur -= deltaY)
                {
                    if (LayerSelection[cur])
                    {
                        ExchangeLayer(cur, cur + deltaY);
                    }
                }
            }

            // Length and layer count only grow here; MaxLayer is not reduced when content moves
            // toward layer 0.
            ExpandTimelineLengthAndMaxLayer();
        }

        /// <summary>
        /// Swaps the items, layer settings and selection flags of two layers. A list is taken for
        /// each side first, so the second reassignment does not pick up items just moved.
        /// </summary>
        private void ExchangeLayer(int from, int to)
        {
            var A = Items.Where(x => x.Layer == from).ToList();
            var B = Items.Where(x => x.Layer == to).ToList();
            foreach (var item in A)
            {
                item.Layer = to;
            }
            foreach (var item in B)
            {
                item.Layer = from;
            }

            //スワップ
            LayerSettings.Swap(from, to);

            (LayerSelection[from], LayerSelection[to]) = (LayerSelection[to], LayerSelection[from]);
        }

        /// <summary>
        /// レイヤーの切り取りまたはコピーの対象となるItem一覧を返す。
        /// </summary>
        public IEnumerable<IItem> GetCutCopyLayerTargetItems(int layer)
        {
            // When layer is part of the layer selection, the result is every item on any selected
            // layer; otherwise it is only the items on that layer. Both results are copied into
            // lists, so later edits do not change them.
            return LayerSelection[layer] ? Items.Where(item => LayerSelection[item.Layer]).ToList() : [.. new List<IItem>(Items.Where(x => x.Layer == layer))];
        }

        /// <summary>
        /// 指定したレイヤーを切り取る
        /// </summary>
        /// <param name="layer">レイヤー</param>
        public void CutLayer(int layer)
        {
            //切り取るアイテムを決める
            var items = GetCutCopyLayerTargetItems(layer);
            //クリップボードにアイテムをコピーする
            CopyItems(items);

            //配置の妥当性検証が存在せず、検証に必ず成功する処理なのでWithoutのメソッドを使う。
            DeleteItemsWithoutCollisionValidation(items);

            // The layer selection is cleared once the cut is done.
            LayerSelection.Clear();
        }

        /// <summary>
        /// 指定したレイヤーをコピーする
        /// </summary>
        /// <param name="layer">レイヤー</param>
        public void CopyLayer(int layer)
        {
            //クリップボードにアイテムをコピーする
            CopyItems(GetCutCopyLayerTargetItems(layer));

            LayerSelection.Clear();
        }

        /// <summary>
        /// 指定したレイヤーにペーストする
        /// </summary>
        /// <param name="layer">レイヤー</param>
        /// <returns></returns>
        public async Task PasteLayerAsync(int layer)
        {
            // Pasted items keep their relative layers, and their smallest layer lands on layer.
            var items = await GetItemsFromClipboardAsync();

            if (items.Length == 0)
            {
                return;
            }

            // The local maxLayer is the number of layers the pasted items span. Each occupied
            // layer in [layer, layer + span) gets a new layer inserted in front of it, so the
            // range ends empty. Example: clipboard layers 3–5 pasted at 10 with 10 and 11
            // occupied: three inserts push those contents to 13 and 14.
            int minLayer = items.Min(x => x.Layer);
            int maxLayer = items.Max(x => x.Layer) - minLayer + 1;
            for (int i = layer; i < layer + maxLayer; i++)
            {
                if (Items.Where(x => x.Layer == i).Any())
                {
                    AddLayer(i);
                }
            }

            foreach (var item in items)
            {
                // Subtracting minLayer - layer shifts the batch so that minLayer maps to layer; in
                // the example, 3→10, 4→11 and 5→12.
                item.Layer -= minLayer - layer;
            }

            // Fresh group IDs keep pasted groups apart from existing ones. AddItems adds without a
            // collision check, and the target range has been emptied above.
            RenewGroupIDs(items);

            AddItems(items);

            LayerSelection.Clear();
        }

        /// <summary>
        /// 指定したレイヤーを追加する際に影響を受けるItem一覧を返す。
        /// </summary>
        public IEnumerable<IItem> GetAddLayerTargetItems(int layer)
        {
            // Every item on layer or a higher layer number, copied to a list.
            return Items.Where(x => layer <= x.Layer).ToList();
        }

        /// <summary>
        /// 指定したレイヤーにレイヤーを追加する
        /// </summary>
        /// <param name="layer">レイヤー</param>
        public void AddLayer(int layer)
        {
            // Every item on layer or further moves one layer on, and a new LayerSetting is
            // inserted. The layer selection is cleared because its indexes no longer match.
            foreach (var item in GetAddLayerTargetItems(layer))
            {
                item.Layer++;
            }

            LayerSettings.Insert(new LayerSetting(layer));
            LayerSelection.Clear();
        }

        /// <summary>
        /// 指定したレイヤーを削除する際に影響を受けるItem一覧を返す。
        /// </summary>
        public IEnumerable<IItem> GetRemoveLayerTargetItems(int layer)
        {
            // When layer is selected, every item from the smallest selected layer onward;
            // otherwise every item from layer onward. The result includes items that are only
            // renumbered, not just the deleted ones.
            return LayerSelection[layer] ? Items.Where(x => LayerSelection.MinSelectedLayer <= x.Layer).ToList() : [.. new List<IItem>(Items.Where(x => layer <= x.Layer))];
        }

        /// <summary>
        /// 指定したレイヤーを削除する
        /// </summary>
        /// <param name="layer">レイヤー</param>
        public void DeleteLayer(int layer)
        {
            //削除するアイテムを決める
            var items = LayerSelection[layer] ? Items.Where(x => LayerSelection[x.Layer]).ToList() : Items.Where(x => x.Layer == layer).ToList();

            //配置の妥当性検証が存在せず、検証に必ず成功する処理なのでWithoutのメソッドを使う。
            DeleteItemsWithoutCollisionValidation(items);

            //削除するレイヤーを要素として含むリストを作る
            List<int> layerValues = LayerSelection[layer] ? [.. LayerSelection.GetSelectedLayers().OrderByDescending(x => x)] : [layer];

            // Layers are removed from the highest number down, so removing one does not shift the
            // indexes still to come. For each one, later items move up one layer and its setting
            // is deleted.
            foreach (int index in layerValues)
            {
                foreach (var item in Items.Where(x => index < x.Layer))
                {
                    item.Layer--;
                }

                LayerSettings.DeleteAt(index);
            }

            LayerSelection.Clear();
        }

        /// <summary>
        /// 指定したレイヤーのアイテム群を選択する
        /// </summary>
        public void SelectLayerItems(int layer)
        {
            if (LayerSelection[layer])
            {
                //選択しているレイヤー全部
                SelectItems(Items.Where(x => LayerSelection[x.Layer]));
            }
            else
            {
                //指定したレイヤー
                SelectItems(Items.Where(x => x.Layer == layer));
            }
        }

        /// <summary>
        /// 指定したレイヤーの表示を切り替える
        /// </summary>
        /// <param name="layer">レイヤー</param>
        public void ToggleLayerVisibility(int layer)
        {
            // Flips the visibility flag stored in LayerSettings for that layer index.
            LayerSettings.IsVisibles[layer] = !LayerSettings.IsVisibles[layer];
        }

        /// <summary>
        /// 指定したレイヤーを除いて全部のレイヤーの表示をオフにする
        /// </summary>
        internal void DisableOtherLayers(int layer)
        {
            // Covers every layer that has a setting or an item, whichever reaches further, so
            // layers without a stored setting are switched too.
            int maxLayer = Math.Max(this.LayerSettings.MaxLayer + 1, Items.Select(x => x.Layer + 1).DefaultIfEmpty(0).Max());
            for (int i = 0; i < maxLayer; i++)
            {
                LayerSettings.IsVisibles[i] = i == layer;
            }
        }

        /// <summary>
        /// 全部のレイヤーの表示をオンにする
        /// </summary>
        internal void EnableAllLayers()
        {
            // Same layer range as DisableOtherLayers.
            int maxLayer = Math.Max(this.LayerSettings.MaxLayer + 1, Items.Select(x => x.Layer + 1).DefaultIfEmpty(0).Max());
            for (int i = 0; i < maxLayer; i++)
            {
                LayerSettings.IsVisibles[i] = true;
            }
        }

        public void SelectAllItems()
        {
            SelectItems(Items);
        }

        /// <summary>
        /// 現在地より右にあるアイテムを選択する
        /// </summary>
        public void SelectRightItems()
        {
            // Items starting at or after the seek, on every layer.
            SelectItems(Items.Where(x => currentFrame <= x.Frame));
        }

        /// <summary>
        /// 現在地より左にあるアイテムを選択する
        /// </summary>
        public void SelectLeftItems()
        {
            // Items starting before the seek, including ones that span it.
            SelectItems(Items.Where(x => x.Frame < currentFrame));
        }

        /// <summary>
        /// 指定レイヤーで、指定フレームより右にあるアイテムを選択する
        /// </summary>
        internal void SelectRightItemsInLayer(int layer, int frame)
        {
            SelectItems(Items.Where(x => x.Layer == layer && frame <= x.Frame));
        }

        /// <summary>
        /// 指定レイヤーで、指定フレームより左にあるアイテムを選択する
        /// </summary>
        internal void SelectLeftItemsInLayer(int layer, int frame)
        {
            SelectItems(Items.Where(x => x.Layer == layer && x.Frame < frame));
        }

        /// <summary>
        /// The nearest start or end of an item after the frame (null when there is none).
        /// </summary>
        internal int? GetNextEditPoint(int frame) => Items.SelectMany(x => new[] { x.Frame, x.Frame + x.Length }).Where(x => frame < x).Cast<int?>().Min();

        /// <summary>
        /// The nearest start or end of an item before the frame (null when there is none).
        /// </summary>
        internal int? GetPrevEditPoint(int frame) => Items.SelectMany(x => new[] { x.Frame, x.Frame + x.Length }).Where(x => x < frame).Cast<int?>().Max();

        /// <summary>
        /// 選択中のアイテムと同じレイヤーの、最も右にあるアイテムの右に存在するアイテムを選択する。
        /// </summary>
        internal void SelectRightItemsOfSelectedItems()
        {
            // For each layer in the selection, the selected item ending last is the reference.
            // Items on that layer starting at or after its end replace the selection.
            SelectItems(SelectedItems.GroupBy(x => x.Layer).Select(x => x.MaxBy(a => a.Frame + a.Length)!).SelectMany(x => Items.Where(item => item.Layer == x.Layer && !(x.Frame + x.Length > item.Frame))));
        }

        /// <summary>
        /// 選択中のアイテムと同じレイヤーの、最も右にあるアイテムの左に存在するアイテムを選択する。
        /// </summary>
        internal void SelectLeftItemsOfSelectedItems()
        {
            // Same reference item per layer; items starting before its end are selected, which
            // includes the selected items themselves.
            SelectItems(SelectedItems.GroupBy(x => x.Layer).Select(x => x.MaxBy(a => a.Frame + a.Length)!).SelectMany(x => Items.Where(item => item.Layer == x.Layer && item.Frame < x.Frame + x.Length)));
        }

        /// <summary>
        /// 2つのアイテムの存在する範囲に含まれるアイテムを選択する
        /// </summary>
        /// <remarks>アイテムはどのような順番でも良い</remarks>
        /// <param name="to">もう一方のアイテム</param>
        public void SelectBetweenItems(IItem to)
        {
            // Null is ignored. With nothing selected, to alone becomes the selection.
            if (to == null)
            {
                return;
            }

            if (SelectedItems.IsEmpty)
            {
                SelectItems([to]);
                return;
            }

            var from = SelectedItems.First();

            // The box spans from the earlier start to the end of whichever item starts later, and
            // from the smaller layer to the larger. Example: from [50,80) on layer 4 and to
            // [10,20) on layer 1 give frames 10 to 80 and layers 1 to 4.
            int fromFrameInItems = (from.Frame < to.Frame) ? from.Frame : to.Frame;
            int toFrameInItems = (from.Frame < to.Frame) ? to.Frame + to.Length : from.Frame + from.Length;
            int fromLayerInItems = (from.Layer < to.Layer) ? from.Layer : to.Layer;
            int toLayerInItems = (from.Layer < to.Layer) ? to.Layer : from.Layer;

            SelectBetweenItems(fromFrameInItems, fromLayerInItems, toFrameInItems, toLayerInItems, from, to);
        }

        /// <summary>
        /// 2箇所のフレームのレイヤーの範囲に跨っているアイテムを選択する
        /// </summary>
        public void SelectBetweenItems(int fromFrame, int fromLayer, int toFrame, int toLayer)
        {
            SelectBetweenItems(fromFrame, fromLayer, toFrame, toLayer, null, null);
        }

        /// <summary>
        /// Selects the anchor first, then every other item on layers fromLayer to toLayer that
        /// intersects [fromFrame, toFrame), then the other end item. The anchor therefore stays
        /// SelectedItem.
        /// </summary>
        private void SelectBetweenItems(int fromFrame, int fromLayer, int toFrame, int toLayer, IItem? fromItem, IItem? toItem)
        {
            var otherItems = Items.Where(item => item != fromItem && item != toItem).Where(item => fromLayer <= item.Layer && item.Layer <= toLayer).Where(item => item.IntersectsWith(fromFrame, toFrame - fromFrame)).ToList();
            var center = fromItem == null ? [] : new IItem[] { fromItem };
            var last = toItem == null ? [] : new IItem[] { toItem };
            var items = center.Concat(otherItems);
            items = items.Concat(last);
            SelectItems(items);
        }

        /// <summary>
        /// Null is ignored.
        /// </summary>
        public void SelectItem(IItem item)
        {
            if (item == null)
            {
                return;
            }
            SelectItems([item]);
        }

        /// <summary>
        /// Null is ignored. The sequence is copied into a new immutable list, so a lazy query is
        /// evaluated once, here.
        /// </summary>
        public void SelectItems(IEnumerable<IItem> items)
        {
            if (items == null)
            {
                return;
            }
            SelectedItems = [.. items];
        }

        /// <summary>
        /// Null throws. Otherwise the item is removed if it is selected, or appended if it is not.
        /// </summary>
        public void ToggleSelectionStatus(IItem item)
        {
            ArgumentNullException.ThrowIfNull(item);
            SelectedItems = SelectedItems.Contains(item) ? SelectedItems.Remove(item) : SelectedItems.Add(item);
        }

        /// <summary>
        /// 指定アイテムを指定フレーム・指定レイヤーに移動させられるかどうか
        /// </summary>
        /// <param name="deltaLayer">移動量(レイヤー)</param>
        /// <param name="deltaFrame">移動量(フレーム)</param>
        private bool IsMovable(IEnumerable<IItem> items, int deltaFrame, int deltaLayer)
        {
            // マイナス座標になるのはだめ
            // Itemが被るのもだめ
            var others = Items.Except(items).ToList();

            // A placement is allowed only with no negative frame, a layer from 0 to LayerLimit,
            // and no intersection with an item outside the set on the target layer. Items of the
            // set are not compared with each other.
            bool isMinusPosition = items.Any(item => item.Frame + deltaFrame < 0 || item.Layer + deltaLayer < 0 || LayerLimit < item.Layer + deltaLayer);
            bool hasCollision = items.SelectMany(item => others, (item, other) => new { item, other }).Where(a => a.item.Layer + deltaLayer == a.other.Layer && a.other.IntersectsWith(a.item.Frame + deltaFrame, a.item.Length)).Select(a => a.item).Any();
            return !isMinusPosition && !hasCollision;
        }

        /// <summary>
        /// 指定アイテムを移動させられる移動量を取得する
        /// </summary>
        private (int extraDLayer, int extraDFrame) GetMovableDeltaFrame(IEnumerable<IItem> items, int deltaLayer, int deltaFrame, int extraDeltaFrame)
        {
            // The first attempt uses both deltas. Once the frame step has shrunk to zero, the
            // layer step moves one toward zero and the frame is retried from deltaFrame alone,
            // without extraDeltaFrame.
            var dFrame = deltaFrame + extraDeltaFrame;
            var dLayer = deltaLayer;
            while (true)
            {
                // The loop ends at the latest when both deltas reach 0.
                if (IsMovable(items, dFrame, dLayer) || (dFrame == 0 && dLayer == 0))
                {
                    return (dLayer, dFrame);
                }

                //横移動を優先して行う。移動できなくなったら、縦移動を行う。
                if (dFrame == 0)
                {
                    // Math.Sign(dLayer) * -1 moves dLayer one step toward zero.
                    dLayer += Math.Sign(dLayer) * -1;
                    dFrame = deltaFrame;
                }
                else
                {
                    // Clamps are checked in order: frames below 0, layers below 0, and layers past
                    // the current MaxLayer field. Each one pulls the delta back just enough.
                    int xMin = items.Min(item => item.Frame + dFrame);
                    int yMin = items.Min(item => item.Layer + dLayer);
                    int yMax = items.Max(item => item.Layer + dLayer);

                    if (dFrame < 0 && xMin < 0)
                    {
                        dFrame += -xMin;
                    }
                    else if (dLayer < 0 && yMin < 0)
                    {
                        dLayer += -yMin;
                    }
                    else if (0 < dLayer && maxLayer < yMax)
                    {
                        dLayer -= yMax - maxLayer;
                    }
                    else
                    {
                        // Otherwise a collision remains. For each colliding pair, the overlap in
                        // the moving direction is measured, and dFrame shrinks by the largest
                        // overlap, never past zero. Example: an item [100,150) moving right by 30
                        // onto an item starting at 170 overlaps by 10, so dFrame becomes 20.
                        var others = Items.Except(items).ToList();

                        var nearList = items.SelectMany(item => others, (item, other) => new { item, other })
                                            .Where(a => a.item.Layer + dLayer == a.other.Layer && a.other.IntersectsWith(a.item.Frame + dFrame, a.item.Length))
                                            .Select(a => (0 < dFrame)
                                                ? a.item.Frame + a.item.Length + dFrame - a.other.Frame //右方向へ移動
                                                : a.other.Frame + a.other.Length - (a.item.Frame + dFrame) //左方向へ移動
                                            );

                        if (!nearList.Any())
                        {
                            // Thrown when IsMovable failed but no colliding pair accounts for the
                            // failure.
                            throw new InvalidOperationException("IsMovableがfalseなのに被りアイテムが見つかりません");
                        }
                        dFrame = (0 < dFrame)
                            ? Math.Max(0, dFrame - nearList.Max()) //右方向へ移動
                            : Math.Min(0, dFrame + nearList.Max());//左方向へ移動
                    }
                }
            }
        }

        /// <summary>
        /// 指定アイテムが操作可能な長さを取得する。
        /// </summary>
        private int GetExpandableDeltaLength(IEnumerable<IItem> items, int deltaLength, bool head, NeighborAffectMode neighborAffect)
        {
            // Zero requests return 0 before any argument check; null or an empty item set then
            // throws.
            if (deltaLength == 0)
            {
                return 0;
            }

            ArgumentNullException.ThrowIfNull(items);
            if (!items.Any())
            {
                throw new ArgumentOutOfRangeException(nameof(items), 0, $"{nameof(items)}は1以上である必要があります");
            }

            if (0 < deltaLength && head)//左端を右に動かしてアイテムを縮める場合
            {
                // Shrinking from the start leaves every item at least 1 frame long and keeps the
                // first keyframe at relative frame 1 or later. Example: lengths of 30 and a first
                // keyframe at 10 with delta 15 allow only 9. Passing int.MaxValue returns the full
                // amount, minLength - 1.
                int minLength = items.Select(item => item.Length).Concat(items.Where(x => x.KeyFrames.Count > 0).Select(x => x.KeyFrames.Frames.First())).Min();

                if (minLength - deltaLength >= 1)
                {
                    return deltaLength;
                }
                else
                {
                    return minLength - 1;
                }
            }
            else if (deltaLength < 0 && !head)//右端を左に動かしてアイテムを縮める場合
            {
                // Shrinking from the end keeps every item at least 1 frame long and the last
                // keyframe at least 1 frame before the end; the result is negative. Passing
                // int.MinValue returns the full amount, 1 - minLength.
                int minLength = items.Select(item => item.Length).Concat(items.Where(x => x.KeyFrames.Count > 0).Select(x => x.Length - x.KeyFrames.Frames.Last())).Min();
                if (minLength + deltaLength >= 1)
                {
                    return deltaLength;
                }
                else
                {
                    return 1 - minLength;
                }
            }
            else if (head)
            {
                //左端を左に動かしてアイテムを伸ばす場合
                if (NeighborAffectMode.FrontOnly == neighborAffect)
                {
                    // Extending the start: each same-layer item that ends at or before the start
                    // and would be passed by the new start limits the move to the gap before it.
                    // An item that would go below frame 0 is limited by its own Frame. Example:
                    // start 50, neighbour ending at 40 and delta -20 give -10.
                    var others = Items;
                    var xDelta = items.SelectMany(item => others, (item, other) => new { item, other })
                        .Where(a => !(a.item == a.other))
                        .Where(a => a.item.Layer == a.other.Layer)
                        .Where(a => a.other.Frame + a.other.Length <= a.item.Frame && a.item.Frame + deltaLength < a.other.Frame + a.other.Length)
                        .Select(a => a.item.Frame - (a.other.Frame + a.other.Length))
                        .Concat(items.Where(item => item.Frame + deltaLength < 0).Select(item => item.Frame))
                        .ToList();
                    if (xDelta.Count == 0)
                    {
                        return deltaLength;
                    }
                    return -xDelta.Min();
                }
                else if (NeighborAffectMode.Both == neighborAffect)
                {
                    // Besides the gap, the neighbour's end may be pulled left by up to
                    // GetShrinkableTailDelta, a negative amount, but no further than needed.
                    // Example: a gap of 10, a needed overlap of 10 and a neighbour able to shrink
                    // 25 give 10 + 10, so -20 is returned.
                    var others = Items;
                    var xDelta = items.SelectMany(item => others, (item, other) => new { item, other })
                        .Where(a => !(a.item == a.other))
                        .Where(a => a.item.Layer == a.other.Layer)
                        .Where(a => a.other.Frame + a.other.Length <= a.item.Frame && a.item.Frame + deltaLength < a.other.Frame + a.other.Length)
                        .Select(a => a.item.Frame - (a.other.Frame + a.other.Length) - Math.Max(GetShrinkableTailDelta(a.other), a.item.Frame + deltaLength - (a.other.Frame + a.other.Length)))
                        .Concat(items.Where(item => item.Frame + deltaLength < 0).Select(item => item.Frame))
                        .ToList();

                    if (xDelta.Count == 0)
                    {
                        return deltaLength;
                    }
                    return -xDelta.Min();
                }
                throw new NotImplementedException();
            }
            else
            {
                //右端を右に動かしてアイテムを伸ばす場合
                if (NeighborAffectMode.FrontOnly == neighborAffect)
                {
                    // Extending the end: the gap to the nearest same-layer item the new end would
                    // reach limits the growth. There is no upper frame bound.
                    var others = Items;
                    var xDelta = items.SelectMany(item => others, (item, other) => new { item, other })
                        .Where(a => !(a.item == a.other))
                        .Where(a => a.item.Layer == a.other.Layer)
                        .Where(a => a.item.Frame + a.item.Length <= a.other.Frame && a.other.Frame < a.item.Frame + a.item.Length + deltaLength)
                        .Select(a => a.other.Frame - (a.item.Frame + a.item.Length))
                        .ToList();
                    if (xDelta.Count == 0)
                    {
                        return deltaLength;
                    }
                    return xDelta.Min();
                }
                else if (NeighborAffectMode.Both == neighborAffect)
                {
                    // The gap plus as much of the neighbour's start as GetShrinkableHeadDelta
                    // allows, capped at the overlap requested.
                    var others = Items;
                    var xDelta = items.SelectMany(item => others, (item, other) => new { item, other })
                        .Where(a => !(a.item == a.other))
                        .Where(a => a.item.Layer == a.other.Layer)
                        .Where(a => a.item.Frame + a.item.Length <= a.other.Frame && a.other.Frame < a.item.Frame + a.item.Length + deltaLength)
                        .Select(a => a.other.Frame - (a.item.Frame + a.item.Length) + Math.Min(GetShrinkableHeadDelta(a.other), a.item.Frame + a.item.Length + deltaLength - a.other.Frame))
                        .ToList();
                    if (xDelta.Count == 0)
                    {
                        return deltaLength;
                    }
                    return xDelta.Min();
                }
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// アイテム(グループ化されている場合はグループの他のアイテム)の右端を左に動かして縮められる量を取得する。
        /// </summary>
        private int GetShrinkableTailDelta(IItem item)
        {
            // For a grouped item, the limit is computed over the other members of its group,
            // because GetGroupedItems leaves out the item passed in. int.MinValue asks for the
            // full amount the end-shrinking branch allows.
            IEnumerable<IItem> targets = item.Group != 0 ? GetGroupedItems([item]) : [item];
            return GetExpandableDeltaLength(targets, int.MinValue, false, NeighborAffectMode.FrontOnly);
        }

        /// <summary>
        /// アイテム(グループ化されている場合はグループの他のアイテム)の左端を右に動かして縮められる量を取得する。
        /// </summary>
        private int GetShrinkableHeadDelta(IItem item)
        {
            // Start-side counterpart; int.MaxValue asks for the full amount the start-shrinking
            // branch allows.
            IEnumerable<IItem> targets = item.Group != 0 ? GetGroupedItems([item]) : [item];
            return GetExpandableDeltaLength(targets, int.MaxValue, true, NeighborAffectMode.FrontOnly);
        }

        /// <summary>
        /// 渡したアイテムの属するグループの、渡したアイテム以外のアイテムを全て返す。
        /// </summary>
        private IEnumerable<IItem> GetGroupedItems(IEnumerable<IItem> items)
        {
            // Items in any nonzero group of the given items, minus the given items themselves.
            var groups = items.Select(x => x.Group).Where(x => x != 0).Distinct().ToArray();

            return Items.Where(x => x.Group != 0 && groups.Contains(x.Group)).Except(items);
        }

        /// <summary>
        /// アイテムを渡し、アイテムと、アイテムの属するグループ化されたアイテムを全て返す。
        /// </summary>
        private IEnumerable<IItem> GetItemsAndGroupedItems(IEnumerable<IItem> items)
        {
            // The given items come first, and Distinct removes group members already among them.
            var groups = items.Select(x => x.Group).Where(x => x != 0).Distinct().ToArray();

            return items.Concat(Items.Where(x => x.Group != 0 && groups.Contains(x.Group))).Distinct();
        }

        /// <summary>
        /// アイテムを追加する。
        /// </summary>
        /// <param name="items"></param>
        private void AddItems(IEnumerable<IItem> items)
        {
            // No collision check is made here; the callers place the items first.
            Items = Items.AddRange(items);

            ExpandTimelineLengthAndMaxLayer();
        }

        /// <summary>
        /// アイテムを置き換える。
        /// </summary>
        /// <param name="removes"></param>
        /// <param name="adds"></param>
        private void ReplaceItems(IEnumerable<IItem> removes, IEnumerable<IItem> adds)
        {
            // Originals out and pieces in with a single assignment, so the selection is trimmed
            // once.
            Items = Items.RemoveRange(removes).AddRange(adds);

            ExpandTimelineLengthAndMaxLayer();
        }

        /// <summary>
        /// アイテムを削除する
        /// </summary>
        private void DeleteItemsWithoutCollisionValidation(IEnumerable<IItem> items)
        {
            // Removal cannot create overlaps, so there is no validation. The setter trims the
            // selection, and the refresh may shrink Length and MaxLayer.
            Items = Items.RemoveRange(items);

            RefreshTimelineLengthAndMaxLayer();
        }

        /// <summary>
        /// アイテムを移動させる(被りの検出を行わない)
        /// </summary>
        /// <param name="deltaFrame">移動量(フレーム)</param>
        /// <param name="deltaLayer">移動量(レイヤー)</param>
        private void MoveItems(IEnumerable<IItem> items, int deltaFrame, int deltaLayer)
        {
            // The deltas are applied as given; callers check with IsMovable or reduce them with
            // GetMovableDeltaFrame first.
            foreach (var item in items)
            {
                item.Frame += deltaFrame;
                item.Layer += deltaLayer;
            }

            ExpandTimelineLengthAndMaxLayer();
        }

        /// <summary>
        /// アイテムの左端を伸縮させる。
        /// </summary>
        /// <param name="deltaLength">アイテムの左端の移動量</param>
        private void ChangeItemsStart(IEnumerable<IItem> items, int deltaLength, NeighborAffectMode neighborAffect)
        {
            // The time for deltaLength frames, from VideoInfo. The source offset moves by that
            // time scaled by PlaybackRate / 100, so at 200 the source moves twice as far as the
            // timeline edge.
            var newItemContentOffsetTimeSpan = VideoInfo.GetTimeFrom(deltaLength);

            foreach (var item in items)
            {
                item.Frame += deltaLength;
                item.Length -= deltaLength;
                // An offset that would go negative is set to zero instead.
                if (TimeSpan.FromSeconds(0) <= item.ContentOffset + TimeSpan.FromSeconds(newItemContentOffsetTimeSpan.TotalSeconds * item.PlaybackRate / 100))
                {
                    item.ContentOffset += TimeSpan.FromSeconds(newItemContentOffsetTimeSpan.TotalSeconds * item.PlaybackRate / 100);
                }
                else
                {
                    item.ContentOffset = TimeSpan.Zero;
                }

                // Keyframes are relative to the start, so they shift by -deltaLength to stay on
                // the same absolute frames.
                for (int i = 0; i < item.KeyFrames.Count; i++)
                {
                    item.KeyFrames.SetFrame(i, item.KeyFrames.Frames[i] - deltaLength);
                }

                // Extending to the left trims any same-layer item that now overlaps the new start,
                // by the overlap, along with its group members. Shrinking to the right lengthens
                // an item that ended exactly at the old start, so it stays adjacent.
                if (NeighborAffectMode.Both == neighborAffect)
                {
                    //隣接アイテムを変更させる
                    foreach (var other in Items)
                    {
                        if (other == item)
                        {
                            continue;
                        }
                        if (deltaLength < 0)
                        {
                            //アイテムが左に延長される時
                            if (other.Frame + other.Length > item.Frame && item.Frame + item.Length > other.Frame && item.Layer == other.Layer)
                            {
                                //アイテムの前に接続されているアイテムを左側を基準に短くさせる
                                int diff = other.Frame + other.Length - item.Frame;
                                other.Length -= diff;
                                foreach (var i in GetGroupedItems([other]))
                                {
                                    i.Length -= diff;
                                }
                            }
                        }
                        else
                        {
                            //アイテムが右に短縮される時
                            if (other.Frame + other.Length == item.Frame - deltaLength && item.Layer == other.Layer)
                            {
                                //アイテムの前に接続されているアイテムを右側に長くさせる
                                other.Length += deltaLength;
                                foreach (var i in GetGroupedItems([other]))
                                {
                                    i.Length += deltaLength;
                                }
                            }
                        }
                    }
                }
            }

            ExpandTimelineLengthAndMaxLayer();
        }

        /// <summary>
        /// アイテムの右端を伸縮させる。
        /// </summary>
        /// <param name="deltaLength">アイテムの長さの増加量</param>
        private void ChangeItemsEnd(IEnumerable<IItem> items, int deltaLength, NeighborAffectMode neighborAffect)
        {
            // The time for the length change; it is used only when a follower's start is pulled
            // left.
            var newItemContentOffsetTimeSpan = VideoInfo.GetTimeFrom(deltaLength);

            foreach (var item in items)
            {
                item.Length += deltaLength;

                // Shrinking the end pulls a follower that started at the old end left to the new
                // end, and extending pushes the start of any overlapped same-layer item right by
                // the overlap. Either way, the follower's source offset and keyframes are adjusted
                // so its content stays on the same absolute frames, and its group members move the
                // same way.
                if (NeighborAffectMode.Both == neighborAffect)
                {
                    foreach (var other in Items)
                    {
                        if (other == item)
                        {
                            continue;
                        }
                        if (deltaLength < 0)
                        {
                            //アイテムが左に短縮される時
                            if (other.Frame == item.Frame + item.Length - deltaLength && item.Layer == other.Layer)
                            {
                                //アイテムの後に接続されているアイテムの左端を左に移動させる。
                                other.Frame += deltaLength;
                                other.Length -= deltaLength;
                                // Ticks are clamped at 0, so the offset never becomes negative.
                                other.ContentOffset = TimeSpan.FromTicks(Math.Max(0, other.ContentOffset.Ticks + newItemContentOffsetTimeSpan.Ticks));
                                for (int i = 0; i < other.KeyFrames.Count; i++)
                                {
                                    other.KeyFrames.SetFrame(i, other.KeyFrames.Frames[i] - deltaLength);
                                }
                                foreach (var a in GetGroupedItems([other]))
                                {
                                    a.Frame += deltaLength;
                                    a.Length -= deltaLength;
                                    a.ContentOffset = TimeSpan.FromTicks(Math.Max(0, a.ContentOffset.Ticks + newItemContentOffsetTimeSpan.Ticks));
                                    for (int i = 0; i < a.KeyFrames.Count; i++)
                                    {
                                        a.KeyFrames.SetFrame(i, a.KeyFrames.Frames[i] - deltaLength);
                                    }
                                }
                            }
                        }
                        else
                        {
                            //アイテムが右に延長される時
                            if (other.Frame + other.Length > item.Frame && item.Frame + item.Length > other.Frame && item.Layer == other.Layer)
                            {
                                //アイテムの後に接続されているアイテムの左端を右に移動させる。
                                int diff = item.Frame + item.Length - other.Frame;
                                TimeSpan add = VideoInfo.GetTimeFrom(diff);
                                other.Frame += diff;
                                other.Length -= diff;
                                other.ContentOffset += add;
                                for (int i = 0; i < other.KeyFrames.Count; i++)
                                {
                                    other.KeyFrames.SetFrame(i, other.KeyFrames.Frames[i] - diff);
                                }
                                foreach (var a in GetGroupedItems([other]))
                                {
                                    a.Frame += diff;
                                    a.Length -= diff;
                                    a.ContentOffset += add;
                                    for (int i = 0; i < a.KeyFrames.Count; i++)
                                    {
                                        a.KeyFrames.SetFrame(i, a.KeyFrames.Frames[i] - diff);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            ExpandTimelineLengthAndMaxLayer();
        }

        /// <summary>
        /// 選択中のアイテムの可視性を有効にする
        /// </summary>
        internal void EnableItemsVisibility()
        {
            // Only hidden items are written, so visible ones get no property assignment.
            foreach (var groupItem in SelectedAndGroupedItems.Where(x => x.IsHidden))
            {
                groupItem.IsHidden = false;
            }
        }

        /// <summary>
        /// 選択中のアイテムの可視性を有効にできるかどうか
        /// </summary>
        internal bool CanEnableItemsVisibility()
        {
            return SelectedAndGroupedItems.Any(x => x.IsHidden);
        }

        /// <summary>
        /// 選択中のアイテムの可視性を無効にする
        /// </summary>
        internal void DisableItemsVisibility()
        {
            // Only visible items are written.
            foreach (var groupItem in SelectedAndGroupedItems.Where(x => !x.IsHidden))
            {
                groupItem.IsHidden = true;
            }
        }

        /// <summary>
        /// 選択中のアイテムの可視性を無効にできるかどうか
        /// </summary>
        internal bool CanDisableItemsVisibility()
        {
            return SelectedAndGroupedItems.Any(x => !x.IsHidden);
        }

        /// <summary>
        /// 全アイテムのフレームレートを変更する。
        /// </summary>
        public void ChangeFrameRate(int oldFps, int newFps)
        {
            // Every item is rescaled first. Truncation can make neighbours on a layer overlap,
            // which the layer loop then resolves.
            foreach (var item in Items)
            {
                ChangeFrameRate(item, oldFps, newFps);
            }

            // Layers are scanned from 0, and maxLayer grows whenever a layer is split, so layers
            // filled by pushed items are scanned too.
            int maxLayer = Items.Select(x => x.Layer).DefaultIfEmpty(0).Max();
            for (int l = 0; l <= maxLayer; l++)
            {
                if (HasOverlappingItems(Items.Where(x => x.Layer == l)))
                {
                    maxLayer++;
                    // A copy of layer l's setting, or a fresh LayerSetting, is inserted into
                    // LayerSettings before the items are pushed.
                    var setting = LayerSettings.Items.Where(x => x.Layer == l).DefaultIfEmpty(new LayerSetting(l)).First();
                    LayerSettings.Insert(setting);
                    // Latest starts come first: an item overlapping another item still on l moves
                    // one layer on, so the earlier item keeps l. Example: [0,12), [10,20), [30,40)
                    // leave [10,20) on l + 1.
                    var targets = Items.Where(x => x.Layer == l).OrderByDescending(x => x.Frame).ToList();
                    foreach (var item in targets)
                    {
                        if (targets.Where(x => x != item && x.Layer == l && item.IntersectsWith(x.Frame, x.Length)).Any())
                        {
                            item.Layer++;
                        }
                    }
                    // Group items whose range from Layer to Layer + GroupRange includes l grow by
                    // one layer, capped at LayerLimit.
                    foreach (var group in Items.OfType<GroupItem>().Where(x => x.Layer <= l && !(l > x.Layer + x.GroupRange)))
                    {
                        group.GroupRange = Math.Min(LayerLimit, group.GroupRange + 1);
                    }
                }
            }

            // Integer scaling of the seek: 45 at 30 FPS becomes 90 at 60 FPS.
            CurrentFrame = CurrentFrame * newFps / oldFps;

            RefreshTimelineLengthAndMaxLayer();
        }

        private static void ChangeFrameRate(IItem item, int oldFps, int newFps)
        {
            // Frame and Length are scaled and truncated, and Length is kept at least 1.
            double rate = (double)newFps / oldFps;
            item.Frame = (int)(item.Frame * rate);
            item.Length = (int)Math.Max(1, item.Length * rate);

            // Keyframes are scaled, then made strictly increasing and above 0 going forward, then
            // strictly below Length going backward. If the first one ends at 0 or below, the item
            // is lengthened and all keyframes shifted. Example: rate 0.5, length 4, keyframes 1,
            // 2, 3 give 0, 1, 1, then 1, 2, 3, then -1, 0, 1 against length 2, and finally length
            // 4 with 1, 2, 3.
            List<int> keyFrames = item.KeyFrames.Frames.Select(x => (int)(x * rate)).ToList();

            int prev = 0;
            for (int i = 0; i < keyFrames.Count; i++)
            {
                if (keyFrames[i] <= prev)
                {
                    int delta = prev - keyFrames[i] + 1;
                    keyFrames[i] += delta;
                }
                prev = keyFrames[i];
            }
            int next = item.Length;
            for (int i = keyFrames.Count - 1; 0 <= i; i--)
            {
                if (next <= keyFrames[i])
                {
                    int delta = keyFrames[i] - next + 1;
                    keyFrames[i] -= delta;
                }
                next = keyFrames[i];
            }

            if (keyFrames.Count > 0 && keyFrames[0] <= 0)
            {
                int delta = -keyFrames[0] + 1;
                item.Length += delta;
                keyFrames = keyFrames.Select(x => x + delta).ToList();
            }
            // Later keyframes are written first when frames grow, and earlier ones first when they
            // shrink, so each keyframe is moved before a neighbour moves toward it.
            if (1 < rate)
            {
                for (int i = keyFrames.Count - 1; 0 <= i; i--)
                {
                    item.KeyFrames.SetFrame(i, keyFrames[i]);
                }
            }
            else
            {
                for (int i = 0; i < keyFrames.Count; i++)
                {
                    item.KeyFrames.SetFrame(i, keyFrames[i]);
                }
            }

            item.SetFPS(newFps);
        }

        /// <summary>
        /// Sorting by start makes a check of neighbours enough: an item that overlaps any later
        /// item also overlaps the one right after it.
        /// </summary>
        private static bool HasOverlappingItems(IEnumerable<IItem> items)
        {
            var ordered = items.OrderBy(x => x.Frame).ToList();
            for (int i = 0; i < ordered.Count - 1; i++)
            {
                if (ordered[i].Frame + ordered[i].Length > ordered[i + 1].Frame)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns what is left of the range [x, x + length) after removing the item's range:
        /// nothing, the whole range, or up to two side pieces of positive length.
        /// </summary>
        internal static IEnumerable<(int, int)> SubtractItemRange(int x, int length, IItem item)
        {
            //xからlengthの範囲がitemに覆われている
            if (item.Frame <= x && x + length <= item.Frame + item.Length)
            {
                return [];
            }
            //xからlengthの範囲の外にitemがある
            else if (item.Frame + item.Length <= x || x + length <= item.Frame)
            {
                return [(x, length)];
            }
            //itemと一部が重なっている⇒itemを除いた左右に分割
            else
            {
                // Example: range (100,50) with item [120,130) gives (100,20) and (130,20); with an
                // item [80,120) only (120,30) remains.
                return new (int x, int length)[]
                {
                        (x, item.Frame - x),
                        (item.Frame + item.Length, x + length - (item.Frame + item.Length))
                }
                .Where(a => a.length > 0);
            }
        }
    }
}
