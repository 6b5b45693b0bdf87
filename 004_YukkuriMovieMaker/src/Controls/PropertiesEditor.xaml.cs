/*
 * Builds a WPF property grid. It reflects over one or more target objects, collects the properties
 * that carry display attributes, sorts them into named groups and binds an editor control to each.
 * RefreshControls is the central path. It runs when Target or Targets changes, when an event
 * subscriber is added or when a property that expands into children changes, and it is held back
 * while any editor is inside an edit session. Editor shells (EditorCache) and their visual parts
 * (EditorRealization) are pooled by attribute type across refreshes, so existing controls are
 * reattached and reordered instead of rebuilt. Each group's expansion state comes from a local
 * flag, from application settings under a computed key, or from a transient override used while
 * focusing.
 */
using System.Collections;
using System.Collections.ObjectModel;
using System.Reflection;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.Settings;
using Style = System.Windows.Style;

namespace YukkuriMovieMaker.Controls
{
    public partial class PropertiesEditor : UserControl, IPropertyEditorControl2
    {
        /// <summary>
        /// Backing delegate for PropertyEditorAttributeCreated. Whether it is null also decides if
        /// Target or Targets changes refresh while
        /// InitializeAfterPropertyEditorAttributeCreatedEventAdded is set.
        /// </summary>
        private EventHandler<PropertyEditorAttributeCreatedArgs>? propertyEditorAttributeCreated;
        private readonly System.Threading.Lock propertyEditorAttributeCreatedLocker = new();
        /// <summary>
        /// Snapshot of the last accepted Targets sequence. It is compared element by element so
        /// that re-assigning the same objects in the same order does not rebuild the editors.
        /// </summary>
        object[] currentTargets = [];
        /// <summary>
        /// Primary target of the last refresh. When a refresh finds a different object here,
        /// transient group expansions are reset. UpdateGroupKeys also reuses it to recompute keys
        /// without a refresh.
        /// </summary>
        object? lastPrimaryTarget = null;
        /// <summary>
        /// Set between an editor's BeginEdit and EndEdit. While it is set, refresh requests only
        /// raise isRefreshQueued, and Editor_EndEdit then runs the pending refresh.
        /// </summary>
        bool isEditing = false;
        bool isRefreshQueued = false;
        /// <summary>
        /// Kept so that editors attached in later refreshes also receive the info passed to
        /// SetEditorInfo.
        /// </summary>
        IEditorInfo? editorInfo = null;

        /// <summary>
        /// When true, Target and Targets changes build nothing until a
        /// PropertyEditorAttributeCreated handler exists, and adding a handler triggers the refresh
        /// instead.
        /// </summary>
        public bool InitializeAfterPropertyEditorAttributeCreatedEventAdded
        {
            get => (bool)GetValue(InitializeAfterPropertyEditorAttributeCreatedEventAddedProperty);
            set => SetValue(InitializeAfterPropertyEditorAttributeCreatedEventAddedProperty, value);
        }
        public static readonly DependencyProperty InitializeAfterPropertyEditorAttributeCreatedEventAddedProperty
            = DependencyProperty.Register(nameof(InitializeAfterPropertyEditorAttributeCreatedEventAdded), typeof(bool), typeof(PropertiesEditor), new PropertyMetadata(false));

        public object Target
        {
            get { return GetValue(TargetProperty); }
            set { SetValue(TargetProperty, value); }
        }
        public static readonly DependencyProperty TargetProperty =
            DependencyProperty.Register("Target", typeof(object), typeof(PropertiesEditor)
                , new PropertyMetadata(null, (s, a) =>
                {
                    // Refreshes unless deferred initialization is on and nobody has subscribed
                    // yet.
                    var editor = (PropertiesEditor)s;
                    if (!editor.InitializeAfterPropertyEditorAttributeCreatedEventAdded || editor.propertyEditorAttributeCreated != null)
                    {
                        editor.QueueRefreshControls();
                    }
                }));

        public IEnumerable Targets
        {
            get { return (IEnumerable)GetValue(TargetsProperty); }
            set { SetValue(TargetsProperty, value); }
        }
        public static readonly DependencyProperty TargetsProperty =
            DependencyProperty.Register("Targets", typeof(IEnumerable), typeof(PropertiesEditor)
                , new PropertyMetadata(null, (s, a) =>
                {
                    var editor = (PropertiesEditor)s;
                    // A null or non-enumerable value returns early and keeps currentTargets
                    // unchanged, so clearing Targets does not by itself refresh the editors.
                    if (a.NewValue is not IEnumerable newtargets)
                    {
                        return;
                    }
                    // SequenceEqual uses default element equality. A new collection holding the
                    // same objects in the same order changes nothing.
                    if (editor.currentTargets.SequenceEqual(newtargets.Cast<object>()))
                    {
                        return;
                    }
                    // The items are copied into an array, so later changes to the caller's
                    // collection do not affect the next comparison.
                    editor.currentTargets = [.. newtargets.Cast<object>()];
                    if (!editor.InitializeAfterPropertyEditorAttributeCreatedEventAdded || editor.propertyEditorAttributeCreated != null)
                    {
                        editor.QueueRefreshControls();
                    }
                }));

        public event EventHandler<PropertyEditorAttributeCreatedArgs>? PropertyEditorAttributeCreated
        {
            add
            {
                lock (propertyEditorAttributeCreatedLocker)
                {
                    propertyEditorAttributeCreated += value;
                }
                // The primary target is the first element of Targets. It falls back to Target when
                // Targets is null, empty or starts with null. Every handler added in deferred mode
                // triggers its own refresh, so two subscriptions refresh twice.
                var primaryTarget = (Targets?.Cast<object>().FirstOrDefault()) ?? Target;
                if (InitializeAfterPropertyEditorAttributeCreatedEventAdded && primaryTarget != null)
                {
                    QueueRefreshControls();
                }
            }
            remove
            {
                lock (propertyEditorAttributeCreatedLocker)
                {
                    propertyEditorAttributeCreated -= value;
                }
            }
        }

        /// <summary>
        /// BeginEdit and EndEdit are re-raised from whichever child editor started or ended an
        /// edit, with this control as sender.
        /// </summary>
        public event EventHandler? BeginEdit;

        public event EventHandler? EndEdit;

        /// <summary>
        /// Group name handed to the top-level properties. Their own group names are appended to it
        /// as "Parent / Child".
        /// </summary>
        public string ParentGroup
        {
            get => (string)GetValue(ParentGroupProperty);
            set => SetValue(ParentGroupProperty, value);
        }
        public static readonly DependencyProperty ParentGroupProperty =
        DependencyProperty.Register("ParentGroup", typeof(string), typeof(PropertiesEditor)
            , new PropertyMetadata(null));


        public bool IsScrollViewerEnabled
        {
            get => (bool)GetValue(IsScrollViewerEnabledProperty);
            set => SetValue(IsScrollViewerEnabledProperty, value);
        }
        public static readonly DependencyProperty IsScrollViewerEnabledProperty =
        DependencyProperty.Register("IsScrollViewerEnabled", typeof(bool), typeof(PropertiesEditor)
            , new PropertyMetadata(false));

        /// <summary>
        /// When null or empty, group keys are empty and group expansion is kept per group in memory
        /// instead of in settings. Changing it recomputes every group key.
        /// </summary>
        public string? GroupExpansionScope
        {
            get => (string?)GetValue(GroupExpansionScopeProperty);
            set => SetValue(GroupExpansionScopeProperty, value);
        }
        public static readonly DependencyProperty GroupExpansionScopeProperty =
            DependencyProperty.Register(nameof(GroupExpansionScope), typeof(string), typeof(PropertiesEditor)
                , new PropertyMetadata(null, (s, _) => ((PropertiesEditor)s).UpdateGroupKeys()));

        /// <summary>
        /// When true, the full type name of the primary target is added to the key. Targets of
        /// different types then remember their group expansion separately.
        /// </summary>
        public bool IsGroupExpansionScopedToTargetType
        {
            get => (bool)GetValue(IsGroupExpansionScopedToTargetTypeProperty);
            set => SetValue(IsGroupExpansionScopedToTargetTypeProperty, value);
        }
        public static readonly DependencyProperty IsGroupExpansionScopedToTargetTypeProperty =
            DependencyProperty.Register(nameof(IsGroupExpansionScopedToTargetType), typeof(bool), typeof(PropertiesEditor)
                , new PropertyMetadata(false, (s, _) => ((PropertiesEditor)s).UpdateGroupKeys()));

        /// <summary>
        /// Maps each property found by the last refresh to its editor shell. Properties without an
        /// editor attribute are stored with a null value.
        /// </summary>
        private readonly Dictionary<EditableProperty, EditorCache> editors = [];
        /// <summary>
        /// Pool of idle editor shells by attribute type. Each refresh rebuilds it from the shells
        /// just displayed plus the ones left over from earlier pools.
        /// </summary>
        Dictionary<Type, Queue<EditorCache>> caches = [];
        /// <summary>
        /// Pool of detached realizations by attribute type. AcquireRealization takes from it when a
        /// shell needs a visual editor.
        /// </summary>
        Dictionary<Type, Queue<EditorCache.EditorRealization>> realizationCaches = [];

        /// <summary>
        /// One entry per distinct group name, in the order the sorted properties first use it.
        /// </summary>
        public ObservableCollection<EditorGroup> Groups { get; } = [];

        public PropertiesEditor()
        {
            InitializeComponent();
        }

        //ChildPropertyが在る場合に、そのチルドレンが変更されたことを検知して自分を更新する
        private void SubscribeChildChanged()
        {
            // Distinct makes an owner with several child-producing properties subscribe only once.
            // Unsubscribe walks the same query, so it must run before editors is cleared.
            foreach (var inp in editors.Keys
                .Where(e => e.HasChild)
                .Select(e => e.PropertyOwner)
                .OfType<INotifyPropertyChanged>()
                .Distinct()
                )
            {
                inp.PropertyChanged += Inp_PropertyChanged;
            }
        }
        private void UnsubscribeChildChanged()
        {
            foreach (var inp in editors.Keys
                .Where(e => e.HasChild)
                .Select(e => e.PropertyOwner)
                .OfType<INotifyPropertyChanged>()
                .Distinct()
                )
            {
                inp.PropertyChanged -= Inp_PropertyChanged;
            }
        }
        private void Inp_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Only a change to a property that itself expands into children (HasChild) rebuilds
            // the editors. A plain value change on the same owner does not.
            if (editors.Keys
                .Where(x => x.PropertyOwner == sender)
                .Where(x => x.HasChild)
                .Where(x => x.Property.Name == e.PropertyName)
                .Any())
            {
                QueueRefreshControls();
            }
        }

        private void SubscribeEditingEvent()
        {
            // OfType skips the null values stored for properties that have no editor attribute.
            foreach (var editor in editors.Values.OfType<EditorCache>())
            {
                editor.BeginEdit += Editor_BeginEdit;
                editor.EndEdit += Editor_EndEdit;
            }
        }

        private void UnsubscribeEditingEvent()
        {
            foreach (var editor in editors.Values.OfType<EditorCache>())
            {
                editor.BeginEdit -= Editor_BeginEdit;
                editor.EndEdit -= Editor_EndEdit;
            }
        }

        private void Editor_BeginEdit(object? sender, EventArgs e)
        {
            isEditing = true;
            BeginEdit?.Invoke(this, EventArgs.Empty);
        }

        private void Editor_EndEdit(object? sender, EventArgs e)
        {
            // EndEdit is raised before isEditing is cleared. UpdateRefreshFlag may then mark a
            // refresh as needed, and that refresh runs at once instead of waiting for another
            // request.
            EndEdit?.Invoke(this, EventArgs.Empty);
            isEditing = false;
            UpdateRefreshFlag();

            if (isRefreshQueued)
            {
                RefreshControls();
            }
        }

        private void QueueRefreshControls()
        {
            // During an edit the refresh is only recorded. Rebuilding bindings here would pull the
            // editor out from under the user.
            if (isEditing)
            {
                isRefreshQueued = true;
                return;
            }

            RefreshControls();
        }

        // プロパティ再取得でEditorが追加/削除された項目を現在の表示順に反映する。
        private void RefreshControls()
        {
            // This run satisfies any pending request, so the flag is cleared first.
            isRefreshQueued = false;

            // Both unsubscribe calls walk the current editors map and must run before it is
            // cleared and rebuilt below.
            UnsubscribeChildChanged();
            UnsubscribeEditingEvent();
            // The new pool is installed as realizationCaches before any shell is attached.
            // AcquireRealization calls during this refresh then draw from it, and the old pool is
            // drained into it next.
            var previousRealizationCaches = realizationCaches;
            var newRealizationCaches = new Dictionary<Type, Queue<EditorCache.EditorRealization>>();
            realizationCaches = newRealizationCaches;
            try
            {
                // Every displayed shell loses its bindings but keeps its realization mounted in
                // its grid, and that realization joins the pool. If a shell ends up with the same
                // realization again, Mount returns early and nothing is moved.
                foreach (var editor in Groups.SelectMany(x => x.Items).Select(x => x.EditorCache))
                {
                    var realization = editor.DetachForPooling();
                    if (realization != null)
                    {
                        EnqueueRealization(newRealizationCaches, editor.EditorAttributeType, realization);
                    }
                }

                // Older pooled realizations are queued behind the ones just detached, so recently
                // displayed ones are handed out first.
                foreach (var realizationCache in previousRealizationCaches)
                {
                    while (realizationCache.Value.TryDequeue(out var realization))
                    {
                        EnqueueRealization(newRealizationCaches, realizationCache.Key, realization);
                    }
                }

                // The shell pool is rebuilt with displayed shells first and leftover idle shells
                // after them. On the very first refresh both are empty and this step is skipped.
                if (Groups.Count > 0 || caches.Count > 0)
                {
                    var newCaches = new Dictionary<Type, Queue<EditorCache>>();
                    foreach (var editor in Groups.SelectMany(x => x.Items).Select(x => x.EditorCache))
                    {
                        EnqueueCache(newCaches, editor);
                    }
                    foreach (var queue in caches.Values)
                    {
                        foreach (var cache in queue)
                        {
                            EnqueueCache(newCaches, cache);
                        }
                    }
                    caches = newCaches;
                }

                editors.Clear();

                // The primary target is chosen as in the event add accessor: the first element of
                // Targets, otherwise Target.
                var attachedTargets = Targets?.Cast<object>().ToArray();
                var item = (attachedTargets?.FirstOrDefault()) ?? Target;
                // Compared by reference, so a transient expansion made while focusing survives
                // refreshes of the same object and is dropped when another object is shown.
                if (lastPrimaryTarget != item)
                {
                    lastPrimaryTarget = item;
                    foreach (var group in Groups)
                    {
                        group.ResetTransientExpansion();
                    }
                }

                // One reflection cache is shared by the primary walk and the per-target walks
                // below.
                var propertiesCache = new PropertiesCache();
                // OrderBy is stable, so properties with equal Order keep the order in which the
                // recursive walk produced them.
                var list = GetEditableProperties(item, item, ParentGroup, 0, propertiesCache: propertiesCache)
                    .OrderBy(x => x.Order)
                    .ToList();

                for (int i = 0; i < list.Count; i++)
                {
                    // Setting OrderOffset to the index makes each Order unique and strictly
                    // increasing. For example, declared orders 0, 0, 5 become 0, 1, 7.
                    list[i].OrderOffset = i;
                    var attribute = list[i].PropertyEditorAttribute;
                    if (attribute != null)
                    {
                        // Subscribers see every editor attribute before any editor is built from
                        // it and can still adjust the attributes.
                        propertyEditorAttributeCreated?.Invoke(this, new PropertyEditorAttributeCreatedArgs(attribute));
                    }
                }

                var groups = new List<EditablePropertyAndEditorCachePair>();
                // Multi-target binding is skipped when nothing was found, when Targets is null, or
                // when Targets holds a single null. Otherwise each target is walked as its own
                // root, and the lookup groups same-path properties across targets. For example,
                // "Effects[0].Opacity" collects the matching property of every target.
                var multiDeclarations = list.Count == 0 || attachedTargets == null || (attachedTargets.Length == 1 && attachedTargets[0] == null)
                    ? null
                    : attachedTargets
                        .OfType<object>()
                        .SelectMany(x => GetEditableProperties(x, x, propertiesCache: propertiesCache))
                        .ToLookup(x => x.Path, StringComparer.Ordinal);

                foreach (var editableProperty in list)
                {
                    // Properties without an editor are still recorded. SubscribeChildChanged then
                    // watches their owners when they expand into children.
                    if (editableProperty.PropertyEditorAttribute == null)
                    {
                        editors.Add(editableProperty, null!);
                        continue;
                    }

                    // 生成済みのEditorを持っているキャッシュを先に使う
                    var attribute = editableProperty.PropertyEditorAttribute;
                    // Pooled shells are matched by the attribute's runtime type. A shell built for
                    // one attribute instance may therefore be reused for another instance of the
                    // same type.
                    var editorType = attribute.GetType();
                    var editor = caches.TryGetValue(editorType, out var cacheQueue)
                        && cacheQueue.TryDequeue(out var cache)
                            ? cache
                            : new EditorCache(attribute, AcquireRealization, ReleaseRealization);
                    // In multi-target mode the shell gets every same-path property, reordered so
                    // this target's property comes first. Otherwise it gets just this one.
                    editor.Attach(multiDeclarations == null
                        ? [editableProperty]
                        : OrderPropertiesForAttach(multiDeclarations[editableProperty.Path], editableProperty));
                    if (editorInfo != null)
                    {
                        editor.SetEditorInfo(editorInfo);
                    }
                    editors.Add(editableProperty, editor);
                    groups.Add(new EditablePropertyAndEditorCachePair(editableProperty, editor));
                }

                // GroupBy keeps the order in which keys first appear, so groups follow the sorted
                // property order.
                var newGroups = groups.GroupBy(x => x.EditableProperty.Group).ToList();

                // グループを増やす
                for (int i = Groups.Count; i < newGroups.Count; i++)
                {
                    Groups.Add(new());
                }
                // グループを減らす
                for (int i = Groups.Count - 1; i > newGroups.Count - 1; i--)
                {
                    // ClearItems unhooks the visibility handlers and DetachFromSettings stops the
                    // settings subscription before the group is dropped.
                    Groups[i].ClearItems();
                    Groups[i].DetachFromSettings();
                    Groups.RemoveAt(i);
                }

                var groupKeyPrefix = GetGroupKeyPrefix(item);
                for (int i = 0; i < Groups.Count; i++)
                {
                    // An empty group key gets the localized "other" name. The persisted key is
                    // built from that displayed name.
                    Groups[i].Name = string.IsNullOrEmpty(newGroups[i].Key)
                        ? YukkuriMovieMaker.Resources.Localization.Texts.EditorOtherGroupName 
                        : newGroups[i].Key;
                    Groups[i].GroupKey = CreateGroupKey(groupKeyPrefix, Groups[i].Name);

                }

                {//refresh前のitemと違うグループに属しているものを削除
                    // Records, for each editor grid used in this refresh, the raw group key it now
                    // belongs to. Each shell appears at most once in the new list, so each grid is
                    // added once.
                    var groupIndexByControl = new Dictionary<System.Windows.Controls.Grid, string>();
                    foreach (var group in newGroups)
                    {
                        foreach (var epacp in group)
                        {
                            groupIndexByControl.Add(epacp.EditorCache.Control, group.Key);
                        }
                    }
                    foreach (var group in Groups)
                    {
                        // Items are removed when their grid now belongs to a group with a
                        // different name or is not used in this refresh at all. After this step
                        // every remaining item also appears in the new group at this index.
                        foreach (var epacp in group.Items
                            .Where(x => groupIndexByControl.TryGetValue(x.EditorCache.Control, out var gik) && gik != group.Name)
                            .ToList())
                        {
                            group.Items.Remove(epacp);
                        }
                        foreach (var epacp in group.Items
                            .Where(x => !groupIndexByControl.TryGetValue(x.EditorCache.Control, out var gik) || gik != group.Name)
                            .ToList())
                        {
                            group.Items.Remove(epacp);
                        }
                    }
                }
                // Groups are reconciled by position. A missing shell is inserted at its index, and
                // an existing one gets its new property and is moved there. For example, [A, B]
                // with new order [B, C, A]: B moves to 0, giving [B, A]; C is inserted at 1,
                // giving [B, C, A]; A already sits at 2.
                for (int i = 0; i < Groups.Count; i++)
                {
                    var group = Groups[i];
                    var newGroup = newGroups[i];
                    // 指定の位置とEditorの種類が一致しない場合には、そのEditorを新規に追加して合わせる。
                    var newItems = group.Items.ToDictionary(x => x.EditorCache);

                    var index = 0;
                    foreach (var newEPACP in newGroup)
                    {
                        if (!newItems.TryGetValue(newEPACP.EditorCache, out var epacp))
                        {
                            group.Items.Insert(index, newEPACP);
                        }
                        else
                        {
                            // Editorに紐づくプロパティを新しく設定し直す
                            epacp.EditableProperty = newEPACP.EditableProperty;
                            if (!ReferenceEquals(group.Items[index], epacp))
                            {
                                var oldIndex = group.Items.IndexOf(epacp);
                                group.Items.Move(oldIndex, index);
                            }
                        }
                        index++;
                    }
                }

                // Resubscribes against the freshly rebuilt editors map.
                SubscribeChildChanged();
                SubscribeEditingEvent();
            }
            finally
            {
                // Realizations still pooled are unmounted from their grids so that no reused grid
                // shows a stale editor. They stay in the pool for later use. The previous pool is
                // normally already drained, but it is unmounted too in case the body failed part
                // way.
                UnmountQueuedRealizations(newRealizationCaches);
                UnmountQueuedRealizations(previousRealizationCaches);
            }
        }

        // グループの折りたたみ状態キーの対象に、対象オブジェクトの型名を含めるかどうか
        private string GetGroupKeyPrefix(object? target)
        {
            var scope = GroupExpansionScope;
            if (string.IsNullOrEmpty(scope))
            {
                return string.Empty;
            }
            if (!IsGroupExpansionScopedToTargetType)
            {
                return scope;
            }
            var target_type_name = target?.GetType().FullName;
            if (string.IsNullOrEmpty(target_type_name))
            {
                return string.Empty;
            }
            return scope + " / " + target_type_name;
        }

        /// <summary>
        /// An empty prefix or name yields an empty key, which switches the group to local, unsaved
        /// expansion. For example, prefix "Item / A.B" and name "Video" give "Item / A.B / Video".
        /// </summary>
        private static string CreateGroupKey(string prefix, string group_name)
        {
            if (string.IsNullOrEmpty(prefix) || string.IsNullOrEmpty(group_name))
            {
                return string.Empty;
            }
            return prefix + " / " + group_name;
        }

        /// <summary>
        /// Runs when a scope property changes. It uses the last primary target, so no editor is
        /// rebuilt.
        /// </summary>
        private void UpdateGroupKeys()
        {
            var prefix = GetGroupKeyPrefix(lastPrimaryTarget);
            foreach (var group in Groups)
            {
                group.GroupKey = CreateGroupKey(prefix, group.Name);
            }
        }

        private static void EnqueueCache(Dictionary<Type, Queue<EditorCache>> caches, EditorCache cache)
        {
            if (!caches.TryGetValue(cache.EditorAttributeType, out var queue))
            {
                queue = [];
                caches.Add(cache.EditorAttributeType, queue);
            }
            queue.Enqueue(cache);
        }

        /// <summary>
        /// Handed to every shell this control creates. It reuses a pooled realization of the same
        /// attribute type when one is available, otherwise it builds a new one, which creates a new
        /// editor control.
        /// </summary>
        private EditorCache.EditorRealization AcquireRealization(PropertyEditorAttribute attribute)
        {
            var type = attribute.GetType();
            if (realizationCaches.TryGetValue(type, out var queue)
                && queue.TryDequeue(out var realization))
            {
                return realization;
            }
            return new EditorCache.EditorRealization(attribute);
        }

        /// <summary>
        /// Returns a realization to whichever pool is current at the time of the call.
        /// </summary>
        private void ReleaseRealization(Type attributeType, EditorCache.EditorRealization realization)
        {
            EnqueueRealization(realizationCaches, attributeType, realization);
        }

        private static void EnqueueRealization(
            Dictionary<Type, Queue<EditorCache.EditorRealization>> caches,
            Type attributeType,
            EditorCache.EditorRealization realization)
        {
            if (!caches.TryGetValue(attributeType, out var queue))
            {
                queue = [];
                caches.Add(attributeType, queue);
            }
            queue.Enqueue(realization);
        }

        /// <summary>
        /// Only removes the realizations from their host grids; they remain queued.
        /// </summary>
        private static void UnmountQueuedRealizations(
            Dictionary<Type, Queue<EditorCache.EditorRealization>> caches)
        {
            foreach (var queue in caches.Values)
            {
                foreach (var realization in queue)
                {
                    realization.Unmount();
                }
            }
        }

        // マルチ対応編集者は末端(プロパティ定義順)のプロパティをPrimaryとしてAttachに渡す必要がある。
        private static EditableProperty[] OrderPropertiesForAttach(
            IEnumerable<EditableProperty> properties, EditableProperty primary)
        {
            var ordered = new List<EditableProperty>();
            var anchor = 0;
            foreach (var p in properties)
            {
                if (p.Item == primary.Item
                    && p.PropertyOwner == primary.PropertyOwner
                    && p.Property.Name == primary.Property.Name)
                {
                    ordered.Insert(anchor, p);
                    anchor++;
                }
                else
                {
                    ordered.Add(p);
                }
            }
            return [.. ordered];
        }

        public void FocusToDefaultPropertyEditor()
        {
            // Only the first candidate whose editor implements IPropertyEditorControl is handled.
            // A candidate that is unrealized and hidden ends the search entirely. Reading
            // pe.Editor realizes a visible but unrealized candidate.
            foreach (var pe in editors.Where(x => x.Key.IsDefaultFocusElement).Select(x => x.Value))
            {
                if (pe != null)
                {
                    var editor = pe.RealizedEditor;
                    if (editor == null)
                    {
                        if (!pe.IsVisible)
                        {
                            return;
                        }
                        editor = pe.Editor;
                    }
                    if (editor is IPropertyEditorControl i)
                    {
                        if (pe.IsVisible)
                        {
                            // フォーカスが当たったエディタの属するグループが畳まれていると
                            // ここでグループ状態へ書き込まず一時的に開いておく。
                            ExpandGroupOf(pe);
                            i.SetFocus();
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// UpdateLayout lays out the newly expanded group's content so that the following SetFocus
        /// has a laid-out target.
        /// </summary>
        private void ExpandGroupOf(EditorCache editor)
        {
            var group = Groups.FirstOrDefault(x => x.Items.Any(item => ReferenceEquals(item.EditorCache, editor)));
            if (group == null || group.IsExpanded)
            {
                return;
            }
            group.ExpandTransiently();
            UpdateLayout();
        }

        /// <summary>
        /// Raises the attribute-created event again for each editor. If a subscriber changes any
        /// attribute while handling it, Attribute_PropertyChanged marks a full refresh. The handler
        /// is attached only for the duration of each call, so only changes made by subscribers
        /// count.
        /// </summary>
        private void UpdateRefreshFlag()
        {
            if (isRefreshQueued || propertyEditorAttributeCreated == null)
            {
                return;
            }
            foreach (var item in editors)
            {
                var attribute = item.Key.PropertyEditorAttribute;
                if (attribute != null)
                {
                    attribute.PropertyChanged += Attribute_PropertyChanged;
                    propertyEditorAttributeCreated?.Invoke(this, new PropertyEditorAttributeCreatedArgs(attribute));
                    attribute.PropertyChanged -= Attribute_PropertyChanged;
                }
            }
        }

        private void Attribute_PropertyChanged(object? _, EventArgs _2)
        {
            isRefreshQueued = true;
        }

        /// <summary>
        /// A recursive iterator. item is the root recorded on every result, and target is the
        /// object whose properties are read. A property is listed only with a DisplayAttribute,
        /// which takes precedence and is wrapped, or with a CustomDisplayAttributeBase, and only
        /// when its filter does not return false. A null filter result counts as true. Children
        /// inherit the parent's group and order. A null target yields nothing.
        /// </summary>
        private static IEnumerable<EditableProperty> GetEditableProperties(object? item, object? target, string? parentGroup = null, int parentOrder = 0, string? parentPath = null, PropertiesCache? propertiesCache = null)
        {
            if (item != null)
            {
                if (target == null)
                {
                    yield break;
                }
                propertiesCache ??= new PropertiesCache();
                foreach (var propertyInfo in propertiesCache.GetProperties(target))
                {
                    CustomDisplayAttributeBase? display = propertiesCache.GetCustomAttribute<System.ComponentModel.DataAnnotations.DisplayAttribute>(propertyInfo) is System.ComponentModel.DataAnnotations.DisplayAttribute display2
                        ? new CustomDisplayAttribute(display2)
                        : propertiesCache.GetCustomAttribute<CustomDisplayAttributeBase>(propertyInfo);
                    if (display != null)
                    {
                        if (display.GetAutoGenerateFilter(target) ?? true)
                        {
                            var editor = propertiesCache.GetCustomAttribute<PropertyEditorAttribute>(propertyInfo);

                            var result = new EditableProperty(item, target, propertyInfo, display, editor, parentGroup, parentOrder, parentPath, propertiesCache);

                            yield return result;
                            if (result.HasChild)
                            {
                                var value = propertiesCache.GetValue(propertyInfo, target);
                                // Enumerable values are expanded element by element, with the
                                // index in the path. For example, "Effects" produces
                                // "Effects[0].Opacity" and "Effects[1].Opacity".
                                if (value is IEnumerable list)
                                {
                                    var index = 0;
                                    foreach (var listItem in list)
                                    {
                                        var childPath = $"{result.Path}[{index}]";
                                        foreach (var ep in GetEditableProperties(item, listItem, result.Group, result.Order, childPath, propertiesCache))
                                        {
                                            yield return ep;
                                        }
                                        index++;
                                    }
                                    continue;
                                }
                                // A non-enumerable child value is walked with the parent's path as
                                // prefix. A null value yields nothing because of the target check
                                // above.
                                foreach (var ep in GetEditableProperties(item, value, result.Group, result.Order, result.Path, propertiesCache))
                                {
                                    yield return ep;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The info is kept for shells attached by later refreshes and pushed to every current
        /// shell now.
        /// </summary>
        public void SetEditorInfo(IEditorInfo info)
        {
            editorInfo = info;
            foreach (var editor in editors.Values.OfType<EditorCache>())
            {
                editor.SetEditorInfo(editorInfo);
            }
        }

        /// <summary>
        /// Bindable model for one collapsible group. IsExpanded reads, in this order: a transient
        /// override, then the settings entry under GroupKey, then a local flag.
        /// </summary>
        public class EditorGroup : Bindable
        {
            string name = string.Empty;
            bool? transientIsExpanded;

            public string Name
            {
                get => name;
                set => Set(ref name, value);
            }

            string groupKey = string.Empty;
            // 折りたたみ状態を設定へ保存する識別キー。
            // 値を持たないときはIsExpandedの値がそのままグループ個別の状態になる
            public string GroupKey
            {
                get => groupKey;
                // A new key discards the transient override. IsExpanded is named for notification
                // too, because its source may have changed.
                internal set
                {
                    if (groupKey != value)
                    {
                        transientIsExpanded = null;
                    }
                    Set(ref groupKey, value, nameof(GroupKey), nameof(IsExpanded));
                }
            }

            private bool IsExpansionPersisted => !string.IsNullOrEmpty(groupKey);
            public bool IsExpanded
            {
                get
                {
                    if (transientIsExpanded is { } expanded)
                    {
                        return expanded;
                    }
                    return IsExpansionPersisted
                        ? YMMSettings.Default.IsEditorGroupExpanded(groupKey)
                        : localIsExpanded;
                }
                // The setter always clears the transient override. Without a key it updates the
                // local flag and notifies even when the value is unchanged. With a key it writes
                // to settings and does not notify on that path itself; the update reaches bindings
                // through Settings_PropertyChanged.
                set
                {
                    transientIsExpanded = null;
                    if (!IsExpansionPersisted)
                    {
                        if (localIsExpanded == value)
                        {
                            OnPropertyChanged(nameof(IsExpanded));
                        }
                        else
                        {
                            Set(ref localIsExpanded, value, nameof(IsExpanded));
                        }
                        return;
                    }
                    if (value == IsExpanded)
                    {
                        // 同じ値でもバインディングを確実に更新する
                        OnPropertyChanged(nameof(IsExpanded));
                        return;
                    }
                    YMMSettings.Default.SetEditorGroupExpanded(groupKey, value);
                }
            }

            // GroupKeyを持たないグループの状態
            bool localIsExpanded = true;

            // フォーカスが当たったエディタの属するグループを設定へ保存せず一時的に開く
            internal void ExpandTransiently()
            {
                // Opens the group without writing to settings. The override lasts until the user
                // sets IsExpanded, the key changes or ResetTransientExpansion runs.
                if (IsExpanded)
                {
                    return;
                }
                transientIsExpanded = true;
                OnPropertyChanged(nameof(IsExpanded));
            }

            internal void ResetTransientExpansion()
            {
                if (transientIsExpanded is null)
                {
                    return;
                }
                transientIsExpanded = null;
                OnPropertyChanged(nameof(IsExpanded));
            }

            public ObservableCollection<EditablePropertyAndEditorCachePair> Items { get; } = [];

            public EditorGroup()
            {
                // Keeps IsVisible subscriptions in step with Items and re-evaluates IsEmpty. Clear
                // raises a reset that carries no OldItems, which is why ClearItems unhooks
                // handlers by hand first.
                Items.CollectionChanged += (s, e) =>
                {
                    if (e.OldItems != null)
                    {
                        foreach (EditablePropertyAndEditorCachePair item in e.OldItems)
                        {
                            item.EditorCache.PropertyChanged -= Item_PropertyChanged;
                        }
                    }
                    if (e.NewItems != null)
                    {
                        foreach (EditablePropertyAndEditorCachePair item in e.NewItems)
                        {
                            item.EditorCache.PropertyChanged += Item_PropertyChanged;
                        }
                    }
                    OnPropertyChanged(nameof(IsEmpty));
                };
                // 他ウインドウの設定変更を反映する
                PropertyChangedEventManager.AddHandler(
                    YMMSettings.Default,
                    Settings_PropertyChanged,
                    nameof(YMMSettings.CollapsedEditorGroups));
            }

            private void Settings_PropertyChanged(object? sender, PropertyChangedEventArgs e)
            {
                // Groups without a key ignore settings changes because their state is local.
                if (IsExpansionPersisted)
                {
                    OnPropertyChanged(nameof(IsExpanded));
                }
            }
            
            // プロパティ再取得で古い項目群を捨てる際、設定通知への購読を解除する
            internal void DetachFromSettings()
            {
                PropertyChangedEventManager.RemoveHandler(
                    YMMSettings.Default,
                    Settings_PropertyChanged,
                    nameof(YMMSettings.CollapsedEditorGroups));
            }

            internal void ClearItems()
            {
                foreach (var item in Items)
                {
                    item.EditorCache.PropertyChanged -= Item_PropertyChanged;
                }
                Items.Clear();
            }

            /// <summary>
            /// True when there are no items or every item's editor is hidden.
            /// </summary>
            public bool IsEmpty => !Items.Where(x => x.EditorCache.IsVisible).Any();

            private void Item_PropertyChanged(object? sender, PropertyChangedEventArgs e)
            {
                if (e.PropertyName == nameof(EditorCache.IsVisible))
                {
                    OnPropertyChanged(nameof(IsEmpty));
                }
            }
        }

        /// <summary>
        /// Bindable pair of a property and its editor shell. RefreshControls keeps the pair and
        /// shell and swaps EditableProperty when the same shell shows a new property.
        /// </summary>
        public class EditablePropertyAndEditorCachePair(EditableProperty property, EditorCache cache) : Bindable
        {
            EditableProperty editableProperty = property;
            public EditableProperty EditableProperty
            {
                get => editableProperty;
                set => Set(ref editableProperty, value);
            }

            EditorCache editorCache = cache;
            public EditorCache EditorCache
            {
                get => editorCache;
                set => Set(ref editorCache, value);
            }
        }

        public class EditableProperty : Bindable
        {
            public EditableProperty(object item, object? propertyOwner, System.Reflection.PropertyInfo propertyInfo, CustomDisplayAttributeBase display, PropertyEditorAttribute? editor, string? parentGroup, int parentOrder, string? parentPath, PropertiesCache propertiesCache)
            {
                // Path example: parent path "Effects[0]" plus property "Opacity" gives
                // "Effects[0].Opacity". Without a parent it is just the property name.
                Path = parentPath == null ? propertyInfo.Name : parentPath + "." + propertyInfo.Name;
                Item = item;
                PropertyOwner = propertyOwner;
                Property = propertyInfo;
                PropertyEditorAttribute = editor;
                // A null answer from the display attribute means the property is not expanded into
                // children.
                HasChild = display.GetAutoGenerateField(propertyOwner) ?? false;
                Group = display.GetGroupName(propertyOwner) ?? string.Empty;
                if (!string.IsNullOrEmpty(parentGroup))
                {
                    // For example, parent group "Video" with own group "Color" gives "Video /
                    // Color". With no own group the property takes "Video".
                    Group = string.IsNullOrEmpty(Group) ? parentGroup : parentGroup + " / " + Group;
                }
                Name = display.GetName(propertyOwner) ?? string.Empty;
                Description = display.GetDescription(propertyOwner);
                // Children add their own display order to the parent's. A missing order counts as
                // 0.
                order = (display.GetOrder(propertyOwner) ?? 0) + parentOrder;
                IsDefaultFocusElement = propertyInfo.GetCustomAttribute<DefaultFocusAttribute>() != null;
                PropertiesCache = propertiesCache;
            }

            private readonly int order;
            private int orderOffset;
            public string Path { get; }
            public object Item { get; }
            public object? PropertyOwner { get; }
            public System.Reflection.PropertyInfo Property { get; }
            public PropertyEditorAttribute? PropertyEditorAttribute { get; }
            public bool HasChild { get; }
            public string Group { get; }
            public string Name { get; }
            public string Description { get; }
            public int OrderOffset
            {
                get => orderOffset;
                set => Set(ref orderOffset, value, nameof(OrderOffset), nameof(Order));
            }
            /// <summary>
            /// Combines the declared order with the index written by RefreshControls after sorting.
            /// </summary>
            public int Order => OrderOffset + order;
            public bool IsDefaultFocusElement { get; }
            public PropertiesCache PropertiesCache { get; }
        }

        /// <summary>
        /// Stable shell for one editor slot. Its Control grid stays in the group's item list, while
        /// the visual editor (the realization) is created or taken from a pool only when needed and
        /// can be handed back to the pool. Attach and DetachCore form a pair: RefreshControls
        /// detaches every displayed shell before reusing it, because Attach adds event handlers
        /// each time it runs.
        /// </summary>
        public class EditorCache : Bindable
        {
            /// <summary>
            /// Used to realize the editor when no property is attached.
            /// </summary>
            readonly PropertyEditorAttribute creationAttribute;
            readonly Func<PropertyEditorAttribute, EditorRealization>? acquireRealization;
            readonly Action<Type, EditorRealization>? releaseRealization;
            EditorRealization? realization;
            /// <summary>
            /// Distinguishes a realization in progress from none, so re-entry can be detected.
            /// </summary>
            RealizationState realizationState;
            private EditableProperty[]? attachedProperties;
            private PropertyEditorAttribute? attachedAttribute;
            private IEditorInfo? editorInfo;
            private EventHandler? beginEdit;
            private EventHandler? endEdit;
            private bool isAttached;
            private bool areBindingsAttached;
            /// <summary>
            /// Set while bindings are applied, so a nested EnsureRealized does not start a second
            /// attach.
            /// </summary>
            private bool isAttachingRealization;
            private static readonly PropertyEditorSizeToResponsiveGridSizeConverter propertyEditorSizeConverter = new();

            private enum RealizationState
            {
                Unrealized,
                Realizing,
                Realized
            }

            /// <summary>
            /// Label and editor control that can move between host grids. The attached property
            /// records which realization currently occupies a grid, so mounting another one first
            /// evicts the occupant.
            /// </summary>
            internal sealed class EditorRealization
            {
                private static readonly DependencyProperty MountedRealizationProperty =
                    DependencyProperty.RegisterAttached(
                        "MountedRealization",
                        typeof(EditorRealization),
                        typeof(EditorRealization));

                /// <summary>
                /// Builds the editor from the attribute. The label sits in an 80 px first column,
                /// is collapsed when its text is empty, and is aligned according to the
                /// EditorLabelPosition setting, centered by default.
                /// </summary>
                public EditorRealization(PropertyEditorAttribute editorAttribute)
                {
                    Editor = editorAttribute.Create();
                    Label = new TextBlock();
                    var labelViewbox = new Viewbox()
                    {
                        StretchDirection = StretchDirection.DownOnly,
                        Child = Label,
                        VerticalAlignment = VerticalAlignment.Center
                    };
                    LabelHost = new()
                    {
                        Height = 26,
                        VerticalAlignment = VerticalAlignment.Top,
                        Margin = new Thickness(6, 0, 6, 0),
                        Children =
                        {
                            labelViewbox
                        }
                    };
                    LabelHost.Style = new Style(typeof(Grid))
                    {
                        Setters =
                        {
                            new Setter(Grid.ColumnProperty, 0),
                            new Setter(HorizontalAlignmentProperty, HorizontalAlignment.Center),
                        },
                        Triggers =
                        {
                            new DataTrigger()
                            {
                                Binding = new Binding(nameof(Label.Text)) { Source = Label },
                                Value = string.Empty,
                                Setters =
                                {
                                    new Setter(UIElement.VisibilityProperty, Visibility.Collapsed)
                                }
                            },
                            new DataTrigger()
                            {
                                Binding = new Binding(nameof(YMMSettings.EditorLabelPosition)) { Source = YMMSettings.Default },
                                Value = EditorLabelPosition.Left,
                                Setters =
                                {
                                    new Setter(HorizontalAlignmentProperty, HorizontalAlignment.Left)
                                }
                            },
                            new DataTrigger()
                            {
                                Binding = new Binding(nameof(YMMSettings.EditorLabelPosition)) { Source = YMMSettings.Default },
                                Value = EditorLabelPosition.Right,
                                Setters =
                                {
                                    new Setter(HorizontalAlignmentProperty, HorizontalAlignment.Right)
                                }
                            },
                        }
                    };
                    // Assigning a Style replaces the editor's own or implicit style, so that style
                    // is used as BasedOn. When the label is empty the editor moves to column 0 and
                    // spans both columns.
                    Editor.Style = new Style(Editor.GetType())
                    {
                        BasedOn = FindEditorBaseStyle(Editor),
                        Setters =
                        {
                            new Setter(Grid.ColumnProperty, 1),
                        },
                        Triggers =
                        {
                            new DataTrigger()
                            {
                                Binding = new Binding(nameof(Label.Text)) { Source = Label },
                                Value = string.Empty,
                                Setters =
                                {
                                    new Setter(Grid.ColumnProperty, 0),
                                    new Setter(Grid.ColumnSpanProperty, 2),
                                }
                            },
                        }
                    };
                }

                public FrameworkElement Editor { get; }
                public TextBlock Label { get; }
                public Grid LabelHost { get; }
                internal Grid? MountedControl { get; private set; }
                internal int MountCount { get; private set; }
                internal int UnmountCount { get; private set; }

                /// <summary>
                /// Does nothing if the realization is already here. Otherwise it leaves its
                /// previous host, evicts the grid's current occupant and adds two columns: 80 px
                /// for the label and the rest for the editor. If adding fails, the grid is cleared
                /// again and the exception is rethrown.
                /// </summary>
                public void Mount(Grid control)
                {
                    if (ReferenceEquals(MountedControl, control)) return;
                    Unmount();
                    if (control.GetValue(MountedRealizationProperty) is EditorRealization previous)
                    {
                        previous.Unmount(control);
                    }
                    try
                    {
                        control.ColumnDefinitions.Add(new() { Width = new GridLength(80, GridUnitType.Pixel) });
                        control.ColumnDefinitions.Add(new() { Width = new GridLength(1, GridUnitType.Star) });
                        control.Children.Add(LabelHost);
                        control.Children.Add(Editor);
                    }
                    catch
                    {
                        control.Children.Remove(LabelHost);
                        control.Children.Remove(Editor);
                        control.ColumnDefinitions.Clear();
                        throw;
                    }
                    control.SetValue(MountedRealizationProperty, this);
                    MountedControl = control;
                    MountCount++;
                    (control as EditorHostGrid)?.InvalidateAutomationChildren();
                }

                /// <summary>
                /// Acts only on the grid this realization is mounted on. It clears the attached
                /// marker only if the marker still names this realization.
                /// </summary>
                public void Unmount(Grid control)
                {
                    if (!ReferenceEquals(MountedControl, control)) return;
                    control.Children.Remove(LabelHost);
                    control.Children.Remove(Editor);
                    control.ColumnDefinitions.Clear();
                    if (ReferenceEquals(control.GetValue(MountedRealizationProperty), this))
                        control.ClearValue(MountedRealizationProperty);
                    MountedControl = null;
                    UnmountCount++;
                    (control as EditorHostGrid)?.InvalidateAutomationChildren();
                }

                public void Unmount()
                {
                    if (MountedControl is { } control) Unmount(control);
                }
            }

            /// <summary>
            /// Null until realized. Editor, by contrast, forces realization.
            /// </summary>
            internal FrameworkElement? RealizedEditor => realization?.Editor;
            internal EditorRealization? Realization => realization;
            public Type EditorAttributeType { get; }
            public Grid Control { get; }
            public FrameworkElement Editor => EnsureRealized().Editor;

            bool isVisible;
            public bool IsVisible
            {
                get => isVisible;
                set => Set(ref isVisible, value);
            }

            public EditorCache(PropertyEditorAttribute editorAttribute)
            {
                creationAttribute = editorAttribute;
                EditorAttributeType = editorAttribute.GetType();
                // The transparent background makes the whole grid hit-testable, so MouseEnter and
                // MouseLeave fire over empty space as well.
                Control = new EditorHostGrid()
                    {
                        MinHeight = editorAttribute.MinHeight,
                        Background = System.Windows.Media.Brushes.Transparent,
                    };
            }

            /// <summary>
            /// Shells built by PropertiesEditor draw realizations from its pool and return them to
            /// it. The public constructor leaves both delegates null and always builds fresh
            /// realizations.
            /// </summary>
            internal EditorCache(
                PropertyEditorAttribute editorAttribute,
                Func<PropertyEditorAttribute, EditorRealization> acquireRealization,
                Action<Type, EditorRealization> releaseRealization)
                : this(editorAttribute)
            {
                this.acquireRealization = acquireRealization;
                this.releaseRealization = releaseRealization;
            }

            /// <summary>
            /// An existing realization only gets its bindings reattached if needed. Re-entry during
            /// creation throws. A reused shell realizes from the attribute of its currently
            /// attached property rather than the one it was built with. On failure the state is
            /// reset and the realization goes back to the pool, or is unmounted when there is no
            /// pool.
            /// </summary>
            private EditorRealization EnsureRealized()
            {
                if (realization != null)
                {
                    AttachRealization();
                    return realization;
                }
                if (realizationState == RealizationState.Realizing)
                {
                    throw new InvalidOperationException("プロパティエディタの生成処理が再入しました。");
                }

                realizationState = RealizationState.Realizing;
                EditorRealization? createdRealization = null;
                PropertyEditorAttribute? mountedAttribute = null;
                try
                {
                    mountedAttribute = attachedAttribute ?? creationAttribute;
                    createdRealization = acquireRealization?.Invoke(mountedAttribute)
                        ?? new EditorRealization(mountedAttribute);
                    createdRealization.Mount(Control);
                    realization = createdRealization;
                    realizationState = RealizationState.Realized;
                    AttachRealization();
                }
                catch
                {
                    realization = null;
                    realizationState = RealizationState.Unrealized;
                    if (createdRealization != null
                        && releaseRealization != null
                        && mountedAttribute != null)
                    {
                        releaseRealization(mountedAttribute.GetType(), createdRealization);
                    }
                    else
                    {
                        createdRealization?.Unmount(Control);
                    }
                    throw;
                }
                return realization;
            }

            /// <summary>
            /// Returns the editor's own style. Otherwise it walks up the type hierarchy for an
            /// implicit style keyed by type, so a control derived from TextBox can pick up the
            /// TextBox style.
            /// </summary>
            private static System.Windows.Style? FindEditorBaseStyle(FrameworkElement editor)
            {
                if (editor.Style is { } ownStyle)
                {
                    return ownStyle;
                }
                for (var type = editor.GetType(); type != null && typeof(FrameworkElement).IsAssignableFrom(type); type = type.BaseType)
                {
                    if (editor.TryFindResource(type) is System.Windows.Style style)
                    {
                        return style;
                    }
                }
                return null;
            }

            /// <summary>
            /// Tracks the grid's Visibility. When the grid becomes visible while a property is
            /// attached, the editor is realized lazily at that moment.
            /// </summary>
            private void Editor_IsVisibleChanged(object? sender, System.EventArgs? e)
            {
                if (sender is not FrameworkElement fe)
                {
                    return;
                }
                IsVisible = fe.Visibility == Visibility.Visible;
                if (isAttached && IsVisible)
                {
                    EnsureRealized();
                }
            }

            public void Attach(IEnumerable<EditableProperty> properties)
            {
                // 複数の値を変更できるエディタで使う場合は、
                // プロパティは全てSetBindingで構成されなければならない
                // だから引数はリストで受取る 1つだけの場合は呼び出し側でリストアップする
                // リストの先頭は末端(プロパティ定義順)のプロパティでなければならない
                attachedProperties = [.. properties];
                var primaryProperties = attachedProperties.First();
                attachedAttribute = primaryProperties.PropertyEditorAttribute;
                isAttached = true;
                Control.MouseEnter += Control_MouseEnter;
                Control.MouseLeave += Control_MouseLeave;
                // Visibility is observed on the host grid, not on the editor, because the editor
                // may not exist yet.
                System.ComponentModel.DependencyPropertyDescriptor
                    .FromProperty(UIElement.VisibilityProperty, typeof(System.Windows.Controls.Grid))
                    .AddValueChanged(Control, (Editor_IsVisibleChanged));

                BindingExpressionBase? visibilityBinding = null;
                if (primaryProperties.Property
                    .GetCustomAttributes()
                    .OfType<ICustomVisibilityAttribute>()
                    .FirstOrDefault()
                    is ICustomVisibilityAttribute cva)
                {
                    // 円滑にBindingを取り出すためにインターフェイスを分けて、なかったら既存のちょっと冗長なメソッドから取り出す
                    var binding = (cva as ICustomVisibilityAttribute2)?.GetBinding(primaryProperties.Item, primaryProperties.PropertyOwner) ?? cva.GetBinding(primaryProperties.PropertyOwner);
                    // A custom visibility attribute drives the grid's Visibility through a
                    // binding. The style also keeps the grid from taking mouse input unless that
                    // binding reports Visible.
                    visibilityBinding = Control.SetBinding(UIElement.VisibilityProperty, binding);
                    Control.Style = new()
                    {
                        Triggers =
                        {
                            new DataTrigger()
                            {
                                Binding = binding,
                                Value = Visibility.Visible,
                                Setters =
                                {
                                    new Setter(UIElement.IsHitTestVisibleProperty, true),
                                }
                            }
                        },
                        Setters =
                        {
                            new Setter(UIElement.IsHitTestVisibleProperty, false),
                        }
                    };
                }
                else
                {
                    Control.Style = null;
                }

                // The editor is realized now if the grid is visible, or if the visibility binding
                // is not Active yet and its real state is therefore unknown. Otherwise realization
                // waits for Editor_IsVisibleChanged.
                IsVisible = Control.Visibility == Visibility.Visible;
                if (IsVisible || visibilityBinding is { Status: not BindingStatus.Active })
                {
                    EnsureRealized();
                }
            }

            /// <summary>
            /// With a pool, the realization is unmounted from this grid and returned to the pool.
            /// Without a pool it stays on the shell.
            /// </summary>
            public void Detach()
            {
                var retainedRealization = DetachCore(
                    release: releaseRealization != null,
                    keepMounted: false);
                if (retainedRealization is { } realization)
                {
                    releaseRealization!(EditorAttributeType, realization);
                }
            }

            /// <summary>
            /// Used by RefreshControls. The realization stays mounted in this grid but is taken
            /// from the shell, so it can be pooled and handed to any shell of the same attribute
            /// type.
            /// </summary>
            internal EditorRealization? DetachForPooling()
            {
                return DetachCore(release: true, keepMounted: true);
            }

            private EditorRealization? DetachCore(bool release, bool keepMounted)
            {
                System.ComponentModel.DependencyPropertyDescriptor
                    .FromProperty(UIElement.VisibilityProperty, typeof(System.Windows.Controls.Grid))
                    .RemoveValueChanged(Control, Editor_IsVisibleChanged);

                Control.MouseEnter -= Control_MouseEnter;
                Control.MouseLeave -= Control_MouseLeave;
                // Runs before attachedAttribute is cleared, because clearing the bindings needs
                // it.
                DetachRealization();
                BindingOperations.ClearBinding(Control, UIElement.VisibilityProperty);
                BindingOperations.ClearBinding(Control, ResponsiveGrid.SizeProperty);
                Control.Style = null;
                attachedProperties = null;
                attachedAttribute = null;
                editorInfo = null;
                isAttached = false;
                IsVisible = false;

                // Without release, or with nothing realized, the shell keeps its realization and
                // returns null.
                if (!release || realization == null)
                {
                    return null;
                }

                var retained = realization;
                if (!keepMounted)
                {
                    retained.Unmount(Control);
                }
                realization = null;
                realizationState = RealizationState.Unrealized;
                return retained;
            }

            /// <summary>
            /// The info is pushed immediately only when bindings are attached. Otherwise
            /// AttachRealization passes it on later.
            /// </summary>
            internal void SetEditorInfo(IEditorInfo info)
            {
                editorInfo = info;
                if (areBindingsAttached && realization?.Editor is IPropertyEditorControl2 warc)
                {
                    warc.SetEditorInfo(info);
                }
            }

            private void AttachRealization()
            {
                // Runs only once per attach, and only when both an attached property and a
                // realization exist. This lets EnsureRealized call it freely.
                if (!isAttached || areBindingsAttached || isAttachingRealization
                    || realization == null || attachedProperties == null || attachedAttribute == null)
                {
                    return;
                }

                isAttachingRealization = true;
                try
                {
                    var primaryProperties = attachedProperties[0];
                    realization.Label.Text = primaryProperties.Name;
                    realization.Label.ToolTip = primaryProperties.Description;

                    // Multi-editing attributes bind to every attached property, primary first.
                    // Other attributes bind only to the primary.
                    if (attachedAttribute is PropertyEditorAttribute2 ipea && ipea.IsMultiEditing)
                    {
                        ipea.SetBindings(
                            realization.Editor,
                            attachedProperties.Select(x => new ItemProperty(x.Item, x.PropertyOwner, x.Property, x.PropertiesCache)).ToArray());
                    }
                    else
                    {
                        attachedAttribute.SetBindings(
                            realization.Editor,
                            primaryProperties.Item,
                            primaryProperties.PropertyOwner,
                            primaryProperties.Property);
                    }

                    Control.SetBinding(
                        ResponsiveGrid.SizeProperty,
                        new Binding(nameof(PropertyEditorAttribute.PropertyEditorSize))
                        {
                            Source = attachedAttribute,
                            Mode = BindingMode.OneWay,
                            Converter = propertyEditorSizeConverter
                        });
                    if (realization.Editor is IPropertyEditorControl2 ipec && editorInfo != null)
                    {
                        ipec.SetEditorInfo(editorInfo);
                    }
                    // Set before hooking the stored edit handlers, matching the checks in the
                    // BeginEdit and EndEdit accessors.
                    areBindingsAttached = true;
                    if (realization.Editor is IPropertyEditorControl i)
                    {
                        if (beginEdit != null)
                        {
                            i.BeginEdit += beginEdit;
                        }
                        if (endEdit != null)
                        {
                            i.EndEdit += endEdit;
                        }
                    }
                }
                finally
                {
                    isAttachingRealization = false;
                }
            }

            /// <summary>
            /// Unhooks the edit handlers and clears the bindings, so a pooled realization no longer
            /// writes to the old property.
            /// </summary>
            private void DetachRealization()
            {
                if (!areBindingsAttached || realization == null)
                {
                    return;
                }

                if (realization.Editor is IPropertyEditorControl i)
                {
                    if (beginEdit != null)
                    {
                        i.BeginEdit -= beginEdit;
                    }
                    if (endEdit != null)
                    {
                        i.EndEdit -= endEdit;
                    }
                }
                attachedAttribute?.ClearBindings(realization.Editor);
                areBindingsAttached = false;
            }

            /// <summary>
            /// Underlines the label while the pointer is over the grid. There is no visible label
            /// to underline before realization.
            /// </summary>
            private void Control_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
            {
                realization?.Label.TextDecorations.Add(System.Windows.TextDecorations.Underline);
            }

            private void Control_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
            {
                realization?.Label.TextDecorations.Clear();
            }

            /// <summary>
            /// Handlers are stored on the shell so they can be hooked to whatever realization is
            /// attached later. They are forwarded directly only while bindings are attached.
            /// </summary>
            public event EventHandler? BeginEdit
            {
                add
                {
                    beginEdit += value;
                    if (areBindingsAttached && realization?.Editor is IPropertyEditorControl i) i.BeginEdit += value;
                }
                remove
                {
                    beginEdit -= value;
                    if (areBindingsAttached && realization?.Editor is IPropertyEditorControl i) i.BeginEdit -= value;
                }
            }

            public event EventHandler? EndEdit
            {
                add
                {
                    endEdit += value;
                    if (areBindingsAttached && realization?.Editor is IPropertyEditorControl i) i.EndEdit += value;
                }
                remove
                {
                    endEdit -= value;
                    if (areBindingsAttached && realization?.Editor is IPropertyEditorControl i) i.EndEdit -= value;
                }
            }
        }
    }
}
