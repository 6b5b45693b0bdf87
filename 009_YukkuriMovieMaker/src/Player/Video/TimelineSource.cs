/*
 * Renders one scene's timeline into a Direct2D command list for each requested time, which callers
 * read through Output. Update first calls UpdateResources to keep one EffectedItemSource per
 * visible item and to rebuild each source's face and group parent effects. It then updates the
 * ordinary sources in parallel and draws all sources in stacking order. Whenever a frame-buffer
 * source comes up, the list drawn so far is closed and handed to it as input, and drawing
 * continues in a fresh list. Output stays null until the first Update, and each Update disposes
 * the list returned by the previous one.
 */
using Vortice;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video.Items;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Player.Video
{
    class TimelineSource : IDrawable, IDisposable, ITimelineSource
    {
        private readonly IGraphicsDevicesAndContext devices;
        private readonly Scene scene;
        private readonly IItemPicker itemPicker;
        /// <summary>
        /// One effected source per picked video item, kept across frames so unchanged items reuse
        /// their resources; entries are added and removed only by UpdateResources.
        /// </summary>
        private readonly Dictionary<IVideoItem, EffectedItemSource> timelineResources = new();
        /// <summary>
        /// Owns everything this instance must release, including the item sources, the current
        /// command list and the frameBuffers collector itself.
        /// </summary>
        private readonly DisposeCollector disposer = new();

        /// <summary>
        /// Opaque white flood whose output serves as the alpha mask for a clipping item that has no
        /// item below it to clip against, so such an item stays fully visible.
        /// </summary>
        private readonly Flood floodEffect;
        private readonly ID2D1Image floodOutput;

        public bool NeedTimelineItemRects { get; set; } = false;
        /// <summary>
        /// Filled only when NeedTimelineItemRects is set, listed topmost first; readers on other
        /// threads should lock the list, as Update does while refilling it.
        /// </summary>
        public List<(IVideoItem item, RawRectF rect, DrawDescription drawDescription, IEnumerable<VideoController> controllers)> TimelineItemRects { get; } = [];

        public ID2D1Image Output => commandList;
        public int Width => scene.Timeline.VideoInfo.Width;
        public int Height => scene.Timeline.VideoInfo.Height;
        /// <summary>
        /// Holds command lists that were closed partway through a frame for frame-buffer sources;
        /// they stay alive until the next Update, because later drawing still reads them.
        /// </summary>
        private readonly DisposeCollector frameBuffers = new();
        private ID2D1CommandList commandList;
        private readonly ID2D1SolidColorBrush transparentBrush;
        public TimelineSource(IGraphicsDevicesAndContext devices, Scene scene, IItemPicker? itemPicker = null)
        {
            this.devices = devices;
            this.scene = scene;
            this.itemPicker = itemPicker ?? new CompositeItemPicker();

            disposer.Collect(frameBuffers);

            transparentBrush = devices.DeviceContext.CreateSolidColorBrush(new(0, 0, 0, 0));
            disposer.Collect(transparentBrush);

            floodEffect = new(devices.DeviceContext)
            {
                Color = new(1, 1, 1, 1),
            };
            disposer.Collect(floodEffect);

            floodOutput = floodEffect.Output;
            disposer.Collect(floodOutput);
        }

        public void Update(TimeSpan time, TimelineSourceUsage usage)
        {
            //Resourcesを更新しておく
            UpdateResources(time);

            // Converts the time to a frame index at the timeline's FPS; every per-item frame below
            // is measured from this value.
            var timelineFrame = Commons.FrameTime.TimeToFrame(time, scene.Timeline.VideoInfo.FPS);

            //入力情報を作る
            var timelineSourceDescription = new TimelineSourceDescription(new System.Drawing.Size(scene.Timeline.VideoInfo.Width, scene.Timeline.VideoInfo.Height), new(timelineFrame, scene.Timeline.VideoInfo.FPS), new(scene.Timeline.Length, scene.Timeline.VideoInfo.FPS), scene.Timeline.VideoInfo.FPS, usage, scene.ID, scene.AllScenesWithParentScenesInfo);

            //IFrameBufferSourceの更新前にFrameBufferを更新しておく
            Parallel.ForEach(timelineResources.Where(x => x.Value.Source is not IFrameBufferSource), x =>
            {
                var (item, source) = x;
                // Clamped so an item that starts later still gets frame 0, e.g. timeline frame 100
                // with item.Frame 120 gives 0, while item.Frame 40 gives 60; length is kept at
                // least 1.
                var itemFrame = Math.Max(0, timelineFrame - item.Frame);
                var itemLength = Math.Max(1, item.Length);
                var layer = item.Layer;
                source.Update(new TimelineItemSourceDescription(timelineSourceDescription, itemFrame, itemLength, layer));
            });

            if (commandList != null)
            {
                // Releases the previous frame's result, so an Output obtained before this call can
                // no longer be used.
                disposer.RemoveAndDispose(ref commandList);
            }
            frameBuffers.DisposeAndClear();

            var dc = devices.DeviceContext;
            commandList = devices.DeviceContext.CreateCommandList();
            disposer.Collect(commandList);
            dc.Target = commandList;
            dc.BeginDraw();
            dc.Clear(new Color4(0, 0, 0, 0));

            var isTransparent = true;
            ID2D1Image? clippingBaseItemOutput = null;
            foreach (var (item, source) in GetOrderedTimelineResources())
            {
                if (source.Source is IFrameBufferSource frameBufferSource)
                {
                    // The list drawn so far is ended, closed and moved from disposer to
                    // frameBuffers, so it survives as this source's input and can still be drawn
                    // into the new list.
                    var oldCommandList = commandList;

                    if (isTransparent)
                    {
                        // Records an empty transparent rectangle so the list holds a draw call
                        // even when no item has been drawn into it yet.
                        dc.FillRectangle(new(0, 0, 0, 0), transparentBrush);
                        isTransparent = true;
                    }
                    dc.EndDraw();
                    dc.Target = null;
                    oldCommandList.Close();
                    disposer.Remove(oldCommandList);
                    frameBuffers.Collect(oldCommandList);

                    frameBufferSource.Input = oldCommandList;
                    frameBufferSource.FrameSize = new (scene.Timeline.VideoInfo.Width, scene.Timeline.VideoInfo.Height);
                    var itemFrame = timelineFrame - item.Frame;
                    var itemLength = item.Length;
                    var layer = item.Layer;
                    source.Update(new TimelineItemSourceDescription(timelineSourceDescription, itemFrame, itemLength, layer));

                    commandList = devices.DeviceContext.CreateCommandList();
                    disposer.Collect(commandList);
                    dc.Target = commandList;
                    dc.BeginDraw();
                    dc.Clear(new Color4(0, 0, 0, 0));

                    // With ClearBackground the new list starts empty and only this source's output
                    // and the items after it appear; otherwise the closed list is first redrawn as
                    // the base.
                    if (!frameBufferSource.ClearBackground)
                    {
                        dc.DrawImage(oldCommandList, interpolationMode: Vortice.Direct2D1.InterpolationMode.Linear, compositeMode: CompositeMode.SourceOver);
                    }
                }
                // A clipping item is masked by the output of the nearest earlier non-clipping item
                // in draw order; consecutive clipping items share that same base because they
                // never replace it.
                if (item.IsClippingWithObjectAbove)
                {
                    source.SetAlphaMask(clippingBaseItemOutput ?? floodOutput);
                }
                DrawResource(item, source);
                if (!item.IsClippingWithObjectAbove)
                {
                    clippingBaseItemOutput = source.Output;
                }

                isTransparent = false;
            }

            // Same empty draw as inside the loop, for a frame in which no item was drawn into the
            // final list.
            if (isTransparent)
            {
                dc.FillRectangle(new(0, 0, 0, 0), transparentBrush);
            }
            dc.EndDraw();
            dc.Target = null;
            commandList.Close();

            //矩形交換
            lock(TimelineItemRects)
            {
                TimelineItemRects.Clear();
                if (NeedTimelineItemRects)
                {
                    // Reversed so the topmost drawn item comes first; transition items get no
                    // rectangle.
                    foreach (var (item, source) in GetOrderedTimelineResources().Where(x => x.Key is not TransitionItem).Reverse())
                    {
                        var rect = devices.DeviceContext.GetImageLocalBounds(source.Output);

                        // An item inside a group reports the group instead, taken from the last
                        // group entry in its ParentEffects; given the descending-layer order built
                        // in UpdateResources, that is the lowest-layer group carrying at least one
                        // group effect. Groups report no controllers.
                        var parentGroup = source.ParentEffects.Where(x => x.TimeSource is GroupItem).LastOrDefault();
                        if (parentGroup is not null)
                        {
                            TimelineItemRects.Add(((GroupItem)parentGroup.TimeSource, rect, source.DrawDescription, []));
                        }
                        else
                        {
                            TimelineItemRects.Add((item, rect, source.DrawDescription, source.Source.Controllers));
                        }
                    }
                }
            }

            // The device's cache is cleared once the whole frame has been drawn.
            devices.CacheProvider.Clear();
        }

        /// <summary>
        /// 画像の更新前に画像リソースなどを更新しておく
        /// </summary>
        /// <param name="time"></param>
        protected void UpdateResources(TimeSpan time)
        {
            var frame = Commons.FrameTime.TimeToFrame(time, scene.Timeline.VideoInfo.FPS);

            //子アイテム
            var childItems = itemPicker.PickItems(scene.Timeline, frame).ToList();

            //不要になったリソースの解放
            foreach (var item in timelineResources.Keys.Where(x => !childItems.Contains(x) || x is GroupItem { IsCompressFrame: false }).ToList())
            {
                var itemSource = timelineResources[item];
                itemSource.Dispose();
                timelineResources.Remove(item);
                disposer.Remove(itemSource);
            }

            //リソースの追加
            childItems.OfType<IVideoItem>().Where(item => !timelineResources.ContainsKey(item)).ToList()
                .AsParallel()
                .Where(x => x is not GroupItem { IsCompressFrame: false })
                .Select(item => KeyValuePair.Create(item, new EffectedItemSource(devices, item, scene)))
                .ToList()
                .ForEach(pair =>
                {
                    timelineResources.Add(pair.Key, pair.Value);
                    disposer.Collect(pair.Value);
                });


            //ParentEffectsをリセット
            foreach (var (_, itemSource) in timelineResources)
            {
                // Parent effects are rebuilt from scratch every frame: face effects first, then
                // group effects.
                itemSource.ParentEffects.Clear();
            }

            //立ち絵のソース更新
            var faceItems = itemPicker.PickFaceItems(scene.Timeline, frame).ToList();
            foreach (var (item, itemSource, source) in timelineResources.Where(pair => pair.Key is TachieItem)
                .Select(pair => (Item: (TachieItem)pair.Key, ItemSource: pair.Value, Source: pair.Value.Source)))
            {
                var source2 = (TachieSource)source;
                var character = item.Character;
                // Faces and voices of the same character, highest layer first; only the top one
                // supplies face effects, and the top voice becomes ActiveVoice.
                var actives = faceItems
                    .Where(face => face.Character == character)
                    .OrderByDescending(tlitem => tlitem.Layer);
                var activeFaceOrVoice = actives.FirstOrDefault();
                var activeVoice = actives.OfType<VoiceItem>().FirstOrDefault();
                source2.ActiveVoice = activeVoice;
                source2.ActiveFaces = actives;
                if (activeFaceOrVoice != null)
                {
                    itemSource.ParentEffects.AddRange(activeFaceOrVoice.TachieFaceEffects.Select(effect => new TimeSourceAndEffectPair(activeFaceOrVoice, effect, 0, 0)));
                }
            }

            //グループとの関係性の更新
            foreach (var (item, itemSource) in timelineResources)
            {
                itemSource.ParentEffects.AddRange(GetParentGroups(item, childItems, frame).SelectMany(group =>
                {
                    var childrens = GetChildrens(childItems, group, frame);
                    // Each group effect gets the item's index among the group's children sorted by
                    // layer, plus the child count, e.g. children on layers 3, 4 and 5 give the
                    // layer-4 item index 1 of 3; IndexOf yields -1 for an item not in that list.
                    return group.GroupEffects.Select(x => new TimeSourceAndEffectPair(group, x, childrens.IndexOf(item), childrens.Count));
                }));
            }
        }

        /// <summary>
        /// 指定アイテムに影響しているグループすべて
        /// </summary>
        /// <param name="item"></param>
        /// <param name="items"></param>
        /// <param name="frame"></param>
        /// <returns></returns>
        private List<GroupItem> GetParentGroups(IVideoItem item, IEnumerable<IItem> items, int frame)
        {
            // Collects direct and indirect parent groups, highest layer first, and stops at the
            // first compress-frame group, so that group and every group below it are left out.
            return [.. GetParentGroups2(item, [.. items.OfType<GroupItem>()], frame)
                .Distinct()
                .OrderByDescending(x => x.Layer)
                .TakeWhile(x => !x.IsCompressFrame)];

            IEnumerable<GroupItem> GetParentGroups2(IItem item, List<GroupItem> items, int frame)
            {
                var parents = GetParents(item, items, frame).ToList();
                foreach (var parent in parents)
                {
                    yield return parent;
                }

                // Groups already found as direct parents are removed before the recursion, so each
                // level searches only the remaining groups.
                var grandParentItems = items.Except(parents).ToList();
                foreach (var grandParent in parents.SelectMany(x => GetParentGroups2(x, grandParentItems, frame)))
                {
                    yield return grandParent;
                }

            }
        }

        /// <summary>
        /// 指定グループに参照されているアイテムを取得する
        /// </summary>
        /// <param name="items"></param>
        /// <param name="group"></param>
        /// <param name="frame"></param>
        /// <returns></returns>
        private List<IVideoItem> GetChildrens(IEnumerable<IItem> items, GroupItem group, int frame)
        {
            // Compress-frame groups are not counted as children; an item counts as a child when
            // the group is among its parent groups, so nested items count as well.
            return [.. items
                    .OfType<IVideoItem>()
                    .Where(x => x is not GroupItem { IsCompressFrame: true })
                    .Where(x => GetParentGroups(x, items, frame).Contains(group))
                    .OrderBy(x => x.Layer)];
        }

        /// <summary>
        /// <see cref="IVideoItem"/>に影響を与えているグループすべてを取得する
        /// </summary>
        /// <param name="item"></param>
        /// <param name="items"></param>
        /// <param name="frame"></param>
        /// <returns></returns>
        private IEnumerable<GroupItem> GetParents(IItem item, IEnumerable<GroupItem> items, int frame)
        {
            // A group counts only if it and its layer are visible, and, when IsGroupOnly is set,
            // only if the item shares its nonzero Group number. It covers the layers above its own
            // up to GroupRange: a group on layer 3 with range 2 covers layers 4 and 5.
            return items
                .Where(x => !x.IsHidden && scene.Timeline.LayerSettings.IsVisibles[x.Layer])
                .Where(x => !x.IsGroupOnly || (x.Group != 0 && x.Group == item.Group))
                .Where(g => g.Layer < item.Layer && item.Layer <= g.Layer + g.GroupRange);
        }

        protected IEnumerable<KeyValuePair<IVideoItem, EffectedItemSource>> GetOrderedTimelineResources()
        {
            // 最前面にしているアイテム
            // z-index
            // レイヤー
            return timelineResources
            .OrderBy(x => x.Key.IsAlwaysOnTop ? 1 : 0)
            .ThenBy(x => x.Key.IsZOrderEnabled ? x.Value.GetZIndex() : 0)
            .ThenBy(x => x.Key.Layer);
        }

        private void DrawResource(IVideoItem item, EffectedItemSource source)
        {
            var dc = devices.DeviceContext;
            // The zoom mode from the settings is cast directly to a Direct2D interpolation mode
            // and used for every item.
            var mode = (Vortice.Direct2D1.InterpolationMode)YMMSettings.Default.GetZoomMode();
            // Blend modes that map to a Direct2D composite mode are drawn with DrawImage; all
            // others go through BlendImage with the matching blend mode.
            if (item.Blend.IsCompositionEffect())
            {
                dc.DrawImage(source.Output, mode, item.Blend.ToD2DCompositionMode());
            }
            else
            {
                dc.BlendImage(source.Output, item.Blend.ToD2DBlendMode(), null, null, mode);
            }
        }

        #region IDisposable
        private bool disposedValue;

        /// <summary>
        /// Only the managed path releases anything; disposedValue makes further calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    disposer?.Dispose();
                }
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
