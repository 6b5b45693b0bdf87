/*
 * Builds a property-editing panel for one object or for a set of objects edited together.
 * GetEditableProperties walks the properties by reflection, keeps those with display attributes
 * and descends into child objects and list elements. RefreshControls turns the result into editor
 * rows, binds them and arranges them in place inside the Groups collection, sorted by Order. Rows
 * are EditorCache objects kept in a pool and reused for any property whose editor attribute has
 * the same type. Changes to Target, to Targets, to child-holding properties, or a new
 * PropertyEditorAttributeCreated handler all request a refresh, but a request made while an editor
 * is being edited is held until that edit ends.
 */
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.Models.Plugin;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Controls
{
    /// <summary>
    /// PropertiesEditor.xaml の相互作用ロジック
    /// </summary>
    public partial class PropertiesEditor : UserControl, IPropertyEditorControl2, IPropertyEditorControl
    {
        /// <summary>
        /// Backing delegate for PropertyEditorAttributeCreated. The lock guards only add and
        /// remove; other code reads the field directly.
        /// </summary>
        private event EventHandler<PropertyEditorAttributeCreatedArgs>? propertyEditorAttributeCreated;
        public event EventHandler<PropertyEditorAttributeCreatedArgs>? PropertyEditorAttributeCreated
        {
            // After a handler is added, the controls are built if deferred initialization is on
            // and there is a target. The Target and Targets callbacks skip building while no
            // handler exists, so this lets the first handler see every attribute before any editor
            // is made.
            add
            {
                lock (propertyEditorAttributeCreatedLocker)
                {
                    propertyEditorAttributeCreated += value;
                }
                // Picks the target the same way RefreshControls does: the first element of
                // Targets, or Target when Targets is null or empty.
                var target = Targets?.Cast<object>().FirstOrDefault() ?? Target;
                if (InitializeAfterPropertyEditorAttributeCreatedEventAdded && target is not null)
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

        private readonly Lock propertyEditorAttributeCreatedLocker = new();


        /// <summary>
        /// When true, setting Target or Targets builds nothing until at least one
        /// PropertyEditorAttributeCreated handler is attached. Adding that handler then triggers
        /// the first build. The default is false.
        /// </summary>
        public bool InitializeAfterPropertyEditorAttributeCreatedEventAdded
        {
            get { return (bool)GetValue(InitializeAfterPropertyEditorAttributeCreatedEventAddedProperty); }
            set { SetValue(InitializeAfterPropertyEditorAttributeCreatedEventAddedProperty, value); }
        }
        public static readonly DependencyProperty InitializeAfterPropertyEditorAttributeCreatedEventAddedProperty =
            DependencyProperty.Register("InitializeAfterPropertyEditorAttributeCreatedEventAdded", typeof(bool), typeof(PropertiesEditor), new PropertyMetadata(false));


        /// <summary>
        /// Single object to edit. It is used only when Targets is null or yields no elements.
        /// </summary>
        public object Target
        {
            get { return GetValue(TargetProperty); }
            set { SetValue(TargetProperty, value); }
        }
        public static readonly DependencyProperty TargetProperty =
            DependencyProperty.Register("Target", typeof(object), typeof(PropertiesEditor), new PropertyMetadata(null, (s, a) =>
            {
                var pe = (PropertiesEditor)s;
                // Refreshes unless deferred initialization is on and no handler has been attached
                // yet.
                if (!pe.InitializeAfterPropertyEditorAttributeCreatedEventAdded || pe.propertyEditorAttributeCreated is not null)
                {
                    pe.QueueRefreshControls();
                }
            }));


        /// <summary>
        /// Objects edited together. The first element decides which rows appear. Every element
        /// supplies its own matching property, so an editor that supports multi-editing can bind to
        /// all of them.
        /// </summary>
        public IEnumerable Targets
        {
            get { return (IEnumerable)GetValue(TargetsProperty); }
            set { SetValue(TargetsProperty, value); }
        }
        public static readonly DependencyProperty TargetsProperty =
            DependencyProperty.Register("Targets", typeof(IEnumerable), typeof(PropertiesEditor), new PropertyMetadata(null, (s, a) =>
            {
                var pe = (PropertiesEditor)s;
                // TargetsからPropertyEditorAttributeを解決しているので、
                // targetsのインスタンスが同じでないと差し替えが動作していても見た目に反映されない。
                if (a.NewValue is not IEnumerable items)
                {
                    return;
                }
                // Elements are compared with Equals, in order. For example, a new array holding
                // the same two items as before returns here and leaves the current editors as they
                // are. A null value returns earlier, also without a refresh.
                if (pe.currentTargets.SequenceEqual(items.Cast<object>()))
                {
                    return;
                }
                // Copied to an array so that later changes to the caller's collection do not alter
                // what the next comparison sees.
                pe.currentTargets = items.Cast<object>().ToArray();
                if (!pe.InitializeAfterPropertyEditorAttributeCreatedEventAdded || pe.propertyEditorAttributeCreated is not null)
                {
                    pe.QueueRefreshControls();
                }
            }));

        /// <summary>
        /// Snapshot of the last accepted Targets. It starts empty, so assigning an empty collection
        /// first does not refresh.
        /// </summary>
        private object[] currentTargets = [];

        public ObservableCollection<EditorGroup> Groups { get; } = [];
        /// <summary>
        /// Every property found in the last refresh, nested ones included, mapped to its row. The
        /// value is null when the property has no PropertyEditorAttribute. The keys marked HasChild
        /// decide which owners are watched for child changes.
        /// </summary>
        private readonly Dictionary<EditableProperty, EditorCache> editors = [];

        /// <summary>
        /// Group prefix passed to the top-level discovery. With ParentGroup "A", a property grouped
        /// "B" lands in group "A / B".
        /// </summary>
        public string ParentGroup
        {
            get { return (string)GetValue(ParentGroupProperty); }
            set { SetValue(ParentGroupProperty, value); }
        }
        public static readonly DependencyProperty ParentGroupProperty =
            DependencyProperty.Register("ParentGroup", typeof(string), typeof(PropertiesEditor), new PropertyMetadata(null));



        public bool IsScrollViewerEnabled
        {
            get { return (bool)GetValue(IsScrollViewerEnabledProperty); }
            set { SetValue(IsScrollViewerEnabledProperty, value); }
        }
        public static readonly DependencyProperty IsScrollViewerEnabledProperty =
            DependencyProperty.Register("IsScrollViewerEnabled", typeof(bool), typeof(PropertiesEditor), new PropertyMetadata(false));


        /// <summary>
        /// A named set of editor rows. It raises a change to IsEmpty when rows are added or
        /// removed, and when any row's IsVisible flips.
        /// </summary>
        public class EditorGroup : Bindable
        {
            public string Name
            {
                get => name;
                set => Set(ref name, value);
            }
            private string name = string.Empty;

            public ObservableCollection<EditablePropertyAndEditorCachePair> Items { get; } = [];

            /// <summary>
            /// True when no row is visible, which includes the case where Items is empty.
            /// </summary>
            public bool IsEmpty => Items.Where(x => x.EditorCache.IsVisible).Any() == false;

            public EditorGroup()
            {
                Items.CollectionChanged += Items_CollectionChanged;
            }

            /// <summary>
            /// Moves the PropertyChanged subscription along with the rows. A removed row stops
            /// notifying this group, and a row added to another group subscribes to that group
            /// instead.
            /// </summary>
            private void Items_CollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
            {
                if (e.OldItems is not null)
                {
                    foreach (EditablePropertyAndEditorCachePair item in e.OldItems)
                    {
                        item.EditorCache.PropertyChanged -= Item_PropertyChanged;
                    }
                }
                if (e.NewItems is not null)
                {
                    foreach (EditablePropertyAndEditorCachePair item in e.NewItems)
                    {
                        item.EditorCache.PropertyChanged += Item_PropertyChanged;
                    }
                }
                OnPropertyChanged(nameof(IsEmpty));
            }

            private void Item_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
                if (e.PropertyName == nameof(EditorCache.IsVisible))
                {
                    OnPropertyChanged(nameof(IsEmpty));
                }
            }
        }

        /// <summary>
        /// Pairs a property with its row. Both parts raise change notifications; RefreshControls
        /// swaps EditableProperty on an existing pair so the same row object stays in the list.
        /// </summary>
        public class EditablePropertyAndEditorCachePair(EditableProperty property, EditorCache cache) : Bindable
        {
            private EditableProperty editableProperty = property;
            public EditableProperty EditableProperty { get => editableProperty; set => Set(ref editableProperty, value); }

            private EditorCache editorCache = cache;
            public EditorCache EditorCache { get => editorCache; set => Set(ref editorCache, value); }
        }

        /// <summary>
        /// One property found by reflection. Its display metadata is resolved against its owner and
        /// combined with the parent's group, order and path.
        /// </summary>
        public class EditableProperty : Bindable
        {
            public string Path { get; }
            public object? Item { get; }
            public object PropertyOwner { get; }
            public PropertyInfo Property { get; }
            public PropertyEditorAttribute PropertyEditorAttribute { get; }
            public bool HasChild { get; }
            public string? Group { get; }

            public string? Name { get; }
            public string? Description { get; }

            private readonly int order;
            private int orderOffset;
            /// <summary>
            /// The setter notifies both OrderOffset and Order, because Order depends on it.
            /// </summary>
            public int OrderOffset { get => orderOffset; set => Set(ref orderOffset, value, nameof(OrderOffset), nameof(Order)); }
            /// <summary>
            /// RefreshControls sets OrderOffset to the sorted index. Base orders 0, 0 and 5 at
            /// indexes 0, 1 and 2 become Orders 0, 1 and 7. Adding a strictly rising index to a
            /// non-decreasing base keeps the sort and makes every Order distinct.
            /// </summary>
            public int Order => OrderOffset + order;
            public bool IsDefaultFocusElement { get; }
            public PropertiesCache PropertiesCache { get; }

            public EditableProperty(
                object? item,
                object propertyOwner,
                PropertyInfo propertyInfo,
                CustomDisplayAttributeBase display,
                PropertyEditorAttribute editor,
                string? parentGroup,
                int parentOrder,
                string? parentPath,
                PropertiesCache propertiesCache)
            {
                // A parent path "Effects[0]" with property "X" gives "Effects[0].X". A top-level
                // property's path is just its name.
                Path = parentPath is null ? propertyInfo.Name : parentPath + "." + propertyInfo.Name;
                Item = item;
                PropertyOwner = propertyOwner;
                Property = propertyInfo;
                PropertyEditorAttribute = editor;
                // Properties with AutoGenerateField set are treated as holders of child
                // properties. A null result counts as false.
                HasChild = display.GetAutoGenerateField(propertyOwner) ?? false;
                Group = display.GetGroupName(propertyOwner);
                if (!string.IsNullOrEmpty(parentGroup))
                {
                    // Parent "A" with own group "B" gives "A / B". An empty own group gives just
                    // "A".
                    Group = string.IsNullOrEmpty(Group) ? parentGroup : parentGroup + " / " + Group;
                }
                Name = display.GetName(propertyOwner);
                Description = display.GetDescription(propertyOwner);
                // The parent's Order is added, so children sort relative to their parent. A parent
                // with order 10 and a child with display order 2 give the child 12.
                order = (display.GetOrder(propertyOwner) ?? 0) + parentOrder;
                IsDefaultFocusElement = propertyInfo.GetCustomAttribute<DefaultFocusAttribute>() is not null;
                PropertiesCache = propertiesCache;
            }
        }

        /// <summary>
        /// One editor row: a label inside a Viewbox in an 80-pixel column, and the editor created
        /// from the attribute in the star column. The row is reused through Attach and Detach for
        /// any property whose attribute has the same type.
        /// </summary>
        public class EditorCache : Bindable
        {
            /// <summary>
            /// Key RefreshControls uses when choosing a pooled row to reuse.
            /// </summary>
            public Type EditorAttributeType { get; }
            private readonly Grid labelWrapper;
            private readonly TextBlock label;
            public Grid Control { get; }
            public FrameworkElement Editor { get; }
            private readonly Viewbox viewbox;
            private PropertyEditorAttribute? attachedAttribute;

            /// <summary>
            /// Mirrors whether Control is Visible. It stays false until Attach sets it.
            /// </summary>
            private bool isVisible = false;
            public bool IsVisible { get => isVisible; set => Set(ref isVisible, value); }

            public EditorCache(PropertyEditorAttribute editorAttribute)
            {
                // The editor and MinHeight come from the attribute passed here. A reused row keeps
                // them even when later attached with another attribute instance of the same type.
                Editor = editorAttribute.Create();
                EditorAttributeType = editorAttribute.GetType();
                label = new TextBlock
                {
                    VerticalAlignment = VerticalAlignment.Center,
                };
                labelWrapper = new()
                {
                    Height = 26,
                    Children = { label },
                };
                // With StretchDirection set to DownOnly, a long label shrinks to fit the column
                // but a short one is not enlarged.
                viewbox = new()
                {
                    Child = labelWrapper,
                    VerticalAlignment = VerticalAlignment.Top,
                    Margin = new Thickness(6, 0, 6, 0),
                    StretchDirection = StretchDirection.DownOnly,
                };
                Control = new Grid()
                {
                    MinHeight = editorAttribute.MinHeight,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(80, GridUnitType.Pixel) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                    },
                    Children = { viewbox, Editor },
                    // ラベルが折り返し発生しているときに常に折り返していない行をクリックすると、クリックが無視されないように透明な背景を設置して当たり判定を作る
                    Background = transparent,
                };

                // The label box sits in column 0 and collapses when the label text is empty. The
                // EditorLabelPosition setting aligns it left for Top, right for Left, and center
                // otherwise.
                viewbox.Style = new Style(typeof(Viewbox))
                {
                    Setters =
                    {
                        new Setter(Grid.ColumnProperty, 0),

                        new Setter(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center),
                    },
                    Triggers =
                    {
                        new DataTrigger
                        {
                            Binding = new Binding(nameof(label.Text)) { Source = label },
                            Value = string.Empty,
                            Setters =
                            {
                                new Setter(VisibilityProperty, Visibility.Collapsed)
                            },
                        },
                        new DataTrigger
                        {
                            Binding = new Binding(nameof(YMMSettings.EditorLabelPosition)) { Source = YMMSettings.Default },
                            Value = EditorLabelPosition.Top,
                            Setters =
                            {
                                new Setter(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Left)
                            },
                        },
                        new DataTrigger
                        {
                            Binding = new Binding(nameof(YMMSettings.EditorLabelPosition)) { Source = YMMSettings.Default },
                            Value = EditorLabelPosition.Left,
                            Setters =
                            {
                                new Setter(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Right)
                            }
                        }
                    },
                };

                // The style targets the editor's own runtime type so it can be applied to that
                // element. With an empty label, the editor moves to column 0 and spans both
                // columns, taking the full width.
                Editor.Style = new Style(Editor.GetType())
                {
                    Setters =
                    {
                        new Setter(Grid.ColumnProperty, 1),
                    },
                    Triggers =
                    {
                        new DataTrigger
                        {
                            Binding = new Binding(nameof(label.Text)) { Source = label },
                            Value = string.Empty,
                            Setters =
                            {
                                new Setter(Grid.ColumnProperty, 0),
                                new Setter(Grid.ColumnSpanProperty, 2),
                            },
                        }
                    }
                };
            }

            /// <summary>
            /// Despite its name, this handles changes to Control's Visibility. It is registered in
            /// Attach.
            /// </summary>
            private void Editor_IsVisibleChanged(object? sender, EventArgs e)
            {
                if (sender is not FrameworkElement fe)
                {
                    return;
                }
                IsVisible = fe.Visibility == Visibility.Visible;
            }

            /// <summary>
            /// Binds the row to every property sharing one Path, so the sequence must not be empty
            /// because First throws on empty. The first element is the representative: it supplies
            /// the label, tooltip, attribute and visibility rule. RefreshControls orders the
            /// matching property first.
            /// </summary>
            public void Attach(IEnumerable<EditableProperty> properties)
            {
                // カーソルが乗ったらラベルを下線付きにする
                Control.MouseEnter += Control_MouseEnter;
                Control.MouseLeave += Control_MouseLeave;
                var rep = properties.First();
                label.Text = rep.Name;
                label.ToolTip = rep.Description;

                // Kept so that Detach clears bindings through the same attribute that set them.
                attachedAttribute = rep.PropertyEditorAttribute;

                // 複数編集可能ならそれ専用の
                if (attachedAttribute is PropertyEditorAttribute2 attribute2 &&
                    attribute2.IsMultiEditing)
                {
                    // For multi-editing, each target's property becomes an ItemProperty, so one
                    // editor writes to all targets.
                    var props = properties.Select(x => new ItemProperty(x.Item!, x.PropertyOwner, x.Property, x.PropertiesCache)).ToArray();
                    attribute2.SetBindings(Editor, props);
                }
                else
                {
                    attachedAttribute.SetBindings(Editor, rep.Item!, rep.PropertyOwner, rep.Property);
                }

                // Maps the editor size to the ResponsiveGrid size. Any other enum value throws.
                switch (attachedAttribute.PropertyEditorSize)
                {
                    case Commons.PropertyEditorSize.Normal:
                        ResponsiveGrid.SetSize(Control, ResponsiveGrid.Size.Normal);
                        break;
                    case Commons.PropertyEditorSize.Full:
                        ResponsiveGrid.SetSize(Control, ResponsiveGrid.Size.Full);
                        break;
                    case Commons.PropertyEditorSize.Half:
                        ResponsiveGrid.SetSize(Control, ResponsiveGrid.Size.Half);
                        break;
                    default:
                        throw new NotImplementedException();
                }

                // The first visibility attribute on the representative drives Control.Visibility.
                // The richer interface also receives the item. The style turns hit testing off
                // unless the binding yields Visible, so a hidden row cannot take clicks.
                if (rep.Property.GetCustomAttributes().OfType<ICustomVisibilityAttribute>().FirstOrDefault() is { } visibility)
                {
                    var binding = (visibility as ICustomVisibilityAttribute2)?.GetBinding(rep.Item!, rep.PropertyOwner) ?? visibility.GetBinding(rep.PropertyOwner);

                    Control.SetBinding(VisibilityProperty, binding);
                    Control.Style = new Style()
                    {
                        Triggers =
                        {
                            new DataTrigger()
                            {
                                Binding = binding,
                                Value = Visibility.Visible,
                                Setters =
                                {
                                    new Setter()
                                    {
                                        Property = IsHitTestVisibleProperty,
                                        Value = true,
                                    },
                                }
                            },
                        },
                        Setters =
                        {
                            new Setter()
                            {
                                Property = IsHitTestVisibleProperty,
                                Value = false,
                            },
                        },
                    };
                }
                else
                {
                    // Rows are reused, so a style left by an earlier Attach must be cleared when
                    // this property has no visibility rule.
                    Control.Style = null;
                }

                // Captures the current visibility first, then follows later changes through the
                // descriptor.
                IsVisible = Control.Visibility == Visibility.Visible;
                DependencyPropertyDescriptor.FromProperty(Grid.VisibilityProperty, typeof(Grid)).AddValueChanged(Control, Editor_IsVisibleChanged);
            }
            /// <summary>
            /// Undoes Attach: it removes the mouse handlers, the editor bindings, the visibility
            /// binding and the visibility listener. It needs a prior Attach, since
            /// attachedAttribute is assumed set. The label and style are replaced by the next
            /// Attach.
            /// </summary>
            public void Detach()
            {
                Control.MouseEnter -= Control_MouseEnter;
                Control.MouseLeave -= Control_MouseLeave;

                attachedAttribute!.ClearBindings(Editor);
                BindingOperations.ClearBinding(Control, VisibilityProperty);
                DependencyPropertyDescriptor.FromProperty(Grid.VisibilityProperty, typeof(Grid)).RemoveValueChanged(Control, Editor_IsVisibleChanged);
            }

            private void Control_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
            {
                label.TextDecorations.Add(TextDecorations.Underline);
            }
            private void Control_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
            {
                // Clear removes every decoration, including the underline added on enter.
                label.TextDecorations.Clear();
            }


            /// <summary>
            /// Forwards to the editor's own events. The explicit cast throws InvalidCastException
            /// if the editor does not implement IPropertyEditorControl.
            /// </summary>
            public event EventHandler? BeginEdit
            {
                add
                {
                    ((IPropertyEditorControl)Editor).BeginEdit += value;
                }
                remove
                {
                    ((IPropertyEditorControl)Editor).BeginEdit -= value;
                }
            }
            public event EventHandler? EndEdit
            {
                add
                {
                    ((IPropertyEditorControl)Editor).EndEdit += value;
                }
                remove
                {
                    ((IPropertyEditorControl)Editor).EndEdit -= value;
                }
            }

            /// <summary>
            /// One shared brush that gives every row a hit-testable background.
            /// </summary>
            private static readonly SolidColorBrush transparent = new(Colors.Transparent);
        }


        /// <summary>
        /// Pool of rows not currently shown. RefreshControls returns rows to it and takes matching
        /// rows from it.
        /// </summary>
        private List<EditorCache> caches = [];
        public PropertiesEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Watches the owners of child-holding properties so that replacing such a value rebuilds
        /// the rows. Distinct stops an owner with several such properties from being subscribed
        /// twice.
        /// </summary>
        private void SubscribeChildChanged()
        {
            foreach (var inp in this.editors.Keys
                .Where(e => e.HasChild)
                .Select(e => e.PropertyOwner)
                .OfType<INotifyPropertyChanged>()
                .Distinct())
            {
                inp.PropertyChanged += Inp_PropertyChanged;
            }
        }

        /// <summary>
        /// Must run before editors is cleared, so that the same owners that were subscribed are
        /// unsubscribed.
        /// </summary>
        private void UnsubscribeChildChanged()
        {
            foreach (var inp in this.editors.Keys
                .Where(e => e.HasChild)
                .Select(e => e.PropertyOwner)
                .OfType<INotifyPropertyChanged>()
                .Distinct())
            {
                inp.PropertyChanged -= Inp_PropertyChanged;
            }
        }

        /// <summary>
        /// Refreshes only when the changed property is itself a child-holding property of that
        /// owner. A change to an ordinary sibling property is ignored.
        /// </summary>
        private void Inp_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (this.editors.Keys.Where(x => x.PropertyOwner == sender).Where(x => x.HasChild).Any(x => x.Property.Name == e.PropertyName))
            {
                //UpdateEditorVisibility()で、表示順序が変わっただけでも再度<UI要素の>作成・破棄処理が始まり編集操作を邪魔するため、UpdateEditorVisibilityではなくRefreshControlsを遅延させて呼ぶ
                QueueRefreshControls();
            }
        }

        /// <summary>
        /// Null values belong to properties without an editor and are skipped.
        /// </summary>
        private void SubscribeEditingEvent()
        {
            foreach (var editor in editors.Values.Where(x => x is not null))
            {
                editor!.BeginEdit += Editor_BeginEdit;
                editor!.EndEdit += Editor_EndEdit;
            }
        }

        private void UnsubscribeEditingEvent()
        {
            foreach (var editor in editors.Values.Where(x => x is not null))
            {
                editor!.BeginEdit -= Editor_BeginEdit;
                editor!.EndEdit -= Editor_EndEdit;
            }
        }

        /// <summary>
        /// While isEditing is set, QueueRefreshControls postpones refreshes.
        /// </summary>
        private void Editor_BeginEdit(object? sender, EventArgs e)
        {
            isEditing = true;
            BeginEdit?.Invoke(this, null!);
        }

        /// <summary>
        /// After forwarding EndEdit, it clears the editing flag, checks whether the attributes
        /// changed, and then runs any postponed refresh.
        /// </summary>
        private void Editor_EndEdit(object? sender, EventArgs e)
        {
            EndEdit?.Invoke(this, null!);
            isEditing = false;
            UpdateRefreshFlag();
            if (isRefreshQueued)
            {
                RefreshControls();
            }
        }
        public event EventHandler? BeginEdit;
        public event EventHandler? EndEdit;

        private bool isEditing;
        private bool isRefreshQueued;

        /// <summary>
        /// Common entry for every refresh request.
        /// </summary>
        private void QueueRefreshControls()
        {
            if (isEditing)
            {
                // UIが破棄されると、それ以降動作しなくなるため、編集中は要素の破棄が発生する変更は行わない。
                isRefreshQueued = true;
                return;
            }
            RefreshControls();
        }

        /// <summary>
        /// Order of work: drop subscriptions, detach rows, return rows to the pool, rediscover
        /// properties, announce attributes, attach rows, rearrange groups, then subscribe again.
        /// </summary>
        private void RefreshControls()
        {
            isRefreshQueued = false;
            UnsubscribeChildChanged();
            UnsubscribeEditingEvent();
            foreach (var editor in editors.Values.Where(x => x is not null))
            {
                editor!.Detach();
            }
            // Rows now shown go to the pool ahead of the older pooled ones, so reuse by type
            // prefers a row that was just on screen. Rows in use were taken out of the pool, so
            // the two sources do not overlap.
            caches = Groups.SelectMany(g => g.Items).Select(g => g.EditorCache).Concat(caches).ToList();
            editors.Clear();
            var target = Targets?.Cast<object>().FirstOrDefault() ?? Target;
            // One cache is shared by both discovery passes below.
            var propertiesCache = new PropertiesCache();
            var editableProperties = GetEditableProperties(target, target, ParentGroup, 0, propertiesCache: propertiesCache)
                .OrderBy(x => x.Order).ToList();
            // Offsets are set after sorting. Each attribute is then announced so handlers can
            // adjust it before any editor is created from it.
            for (var i = 0; i < editableProperties.Count; i++)
            {
                editableProperties[i].OrderOffset = i;
                if (editableProperties[i].PropertyEditorAttribute is { } attribute)
                {
                    propertyEditorAttributeCreated?.Invoke(this, new PropertyEditorAttributeCreatedArgs(attribute));
                }
            }

            var result = new List<EditablePropertyAndEditorCachePair>();

            // With Targets, every target is searched with itself as item, so each one contributes
            // its own copy of a path. Without Targets, the main list is reused.
            var itemEditable = Targets is not null ? Targets.OfType<object>().SelectMany(item => GetEditableProperties(item, item, propertiesCache: propertiesCache)).ToList() : editableProperties;
            foreach (var editable in editableProperties)
            {
                // A property without an editor is still recorded, with a null row, so a
                // child-holding property without an editor is still watched.
                if (editable.PropertyEditorAttribute is null)
                {
                    editors.Add(editable, null!);
                    continue;
                }
                // Takes the first pooled row with the same attribute type, or creates one. It is
                // then removed from the pool so it cannot be handed out twice.
                var cache = caches.Where(x => x.EditorAttributeType == editable.PropertyEditorAttribute.GetType()).FirstOrDefault() ?? new EditorCache(editable.PropertyEditorAttribute);
                caches.Remove(cache);
                // The sort is stable and puts the exact match first. With Targets [A, B] and this
                // property from A, A's copy gets key 0 and becomes the representative, while B's
                // copy follows.
                cache.Attach(itemEditable.Where(x => x.Path == editable.Path).OrderBy(x => x.Item == editable.Item && x.PropertyOwner == editable.PropertyOwner && x.Property.Name == editable.Property.Name ? 0 : 1));
                if (cache.Editor is IPropertyEditorControl2 propertyEditorControl2)
                {
                    propertyEditorControl2.SetEditorInfo(editorInfo);
                }
                editors.Add(editable, cache);
                result.Add(new EditablePropertyAndEditorCachePair(editable, cache));
            }

            // GroupBy keeps the order of first appearance, so groups follow the Order of their
            // first property.
            var groups = result.GroupBy(x => x.EditableProperty.Group).ToList();
            // Resizes Groups to the new count, keeping existing EditorGroup objects by index
            // instead of recreating them.
            for (var i = Groups.Count; i < groups.Count; i++)
            {
                Groups.Add(new EditorGroup());
            }
            for (var i = Groups.Count - 1; groups.Count - 1 < i; i--)
            {
                Groups.RemoveAt(i);
            }
            for (var i = 0; i < Groups.Count; i++)
            {
                // An empty or null group name shows the localized fallback name.
                Groups[i].Name = string.IsNullOrEmpty(groups[i].Key) ? YukkuriMovieMaker.Resources.Localization.Texts.EditorOtherGroupName : groups[i].Key;
            }
            // First, each group drops rows not listed for a group of its name. Then it drops rows
            // listed under another name, so a row appears in only one place.
            foreach (var group in Groups)
            {
                foreach (var item in group.Items
                    .Where(x => groups.Where(x => x.Key == group.Name).SelectMany(x => x).Select(x => x.EditorCache.Control).Contains(x.EditorCache.Control) == false)
                    .ToList())
                {
                    group.Items.Remove(item);
                }
                foreach (var item in group.Items
                    .Where(x => groups.Where(x => x.Key != group.Name).SelectMany(x => x).Select(x => x.EditorCache.Control).Contains(x.EditorCache.Control))
                    .ToList())
                {
                    group.Items.Remove(item);
                }
            }
            // Each wanted row is matched by its EditorCache. A new row is inserted after the last
            // row with a smaller Order, or at the front when none is smaller. An existing row gets
            // the fresh EditableProperty and is moved to that same spot.
            for (var h = 0; h < Groups.Count; h++)
            {
                var group = Groups[h];
                foreach (var item in groups[h])
                {
                    var i = group.Items
                        .FirstOrDefault(x => x.EditorCache == item.EditorCache);
                    if (i is null)
                    {
                        var lastOrDefault = group.Items.Where(x => x.EditableProperty.Order < item.EditableProperty.Order).OrderBy(x => x.EditableProperty.Order).LastOrDefault();
                        if (lastOrDefault is null)
                        {
                            group.Items.Insert(0, item);
                        }
                        else
                        {
                            group.Items.Insert(group.Items.IndexOf(lastOrDefault) + 1, item);
                        }
                    }
                    else
                    {
                        i.EditableProperty = item.EditableProperty;
                        var lastOrDefault = group.Items.Where(x => x.EditableProperty.Order < item.EditableProperty.Order).OrderBy(x => x.EditableProperty.Order).LastOrDefault();
                        if (lastOrDefault is null)
                        {
                            var index = group.Items.IndexOf(i);
                            if (index != 0)
                            {
                                group.Items.Move(index, 0);
                            }
                        }
                        else
                        {
                            var lastOldIndex = group.Items.IndexOf(lastOrDefault);
                            var currentOldIndex = group.Items.IndexOf(i);
                            // ObservableCollection.Move removes the item before inserting it. So
                            // when the row comes before its predecessor, moving it to the
                            // predecessor's index lands it just after it. For example, Move(0, 2)
                            // leaves the predecessor at 1 and the row at 2. When the row comes
                            // later but not directly after, it moves to the predecessor's index
                            // plus one.
                            if (lastOldIndex + 1 != currentOldIndex && currentOldIndex < lastOldIndex)
                            {
                                group.Items.Move(currentOldIndex, lastOldIndex);
                            }
                            if (lastOldIndex + 1 != currentOldIndex && lastOldIndex < currentOldIndex)
                            {
                                group.Items.Move(currentOldIndex, lastOldIndex + 1);
                            }
                        }
                    }
                }
            }

            // Subscriptions are made again for the new set of properties and rows.
            SubscribeChildChanged();
            SubscribeEditingEvent();
        }

        /// <summary>
        /// Focuses the first editor marked with DefaultFocus that implements
        /// IPropertyEditorControl. If there is none, nothing happens.
        /// </summary>
        public void FocusToDefaultPropertyEditor()
        {
            this.editors
                .Where(x => x.Key.IsDefaultFocusElement)
                .Select(x => x.Value!.Editor)
                .OfType<IPropertyEditorControl>()
                .FirstOrDefault()?.SetFocus();
        }

        /// <summary>
        /// Announces every attribute again while listening to its PropertyChanged. If any handler
        /// changes an attribute, a refresh is queued. It does nothing when a refresh is already
        /// queued or no handler exists.
        /// </summary>
        private void UpdateRefreshFlag()
        {
            void OnPropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
                isRefreshQueued = true;
            }

            if (isRefreshQueued || propertyEditorAttributeCreated is null)
            {
                return;
            }
            foreach (var (editable, _) in editors)
            {
                if (editable.PropertyEditorAttribute is { } attribute)
                {
                    attribute.PropertyChanged += OnPropertyChanged;
                    propertyEditorAttributeCreated?.Invoke(this, new PropertyEditorAttributeCreatedArgs(attribute));
                    attribute.PropertyChanged -= OnPropertyChanged;
                }
            }
        }

        /// <summary>
        /// A lazy, depth-first walk: each property is yielded before its children. The item stays
        /// the top-level object throughout, while target becomes the current owner. A null target
        /// yields nothing, which also ends the walk for null child values.
        /// </summary>
        private static IEnumerable<EditableProperty> GetEditableProperties(object? item, object? target, string? parentGroup = null, int parentOrder = 0, string? parentPath = null, PropertiesCache? propertiesCache = null)
        {
            if (target is null)
            {
                yield break;
            }
            propertiesCache ??= new();
            foreach (var property in propertiesCache.GetProperties(target))
            {
                // DataAnnotationsの解析
                var display = propertiesCache.GetCustomAttribute<System.ComponentModel.DataAnnotations.DisplayAttribute>(property) is { } attribute ?
                    new CustomDisplayAttribute(attribute) :
                    propertiesCache.GetCustomAttribute<CustomDisplayAttributeBase>(property);
                if (display is null)
                {
                    //DataAnnotationsではないなら、属性がなくて表示不要
                    continue;
                }
                // A null filter result counts as included.
                if (display.GetAutoGenerateFilter(target) ?? true)
                {
                    var attribute2 = propertiesCache.GetCustomAttribute<PropertyEditorAttribute>(property);
                    var p = new EditableProperty(item, target, property, display, attribute2, parentGroup, parentOrder, parentPath, propertiesCache);
                    yield return p;
                    if (p.HasChild)
                    {
                        var value = propertiesCache.GetValue(property, target);
                        // Each element of a list gets an indexed path. A property "Items" holding
                        // two elements yields paths such as "Items[0].X" and "Items[1].X".
                        if(value is IEnumerable enumerable)
                        {
                            var index = 0;
                            foreach(var element  in enumerable)
                            {
                                var p2 = $"{p.Path}[{index}]";
                                foreach (var sp in GetEditableProperties(item, element, p.Group, p.Order, p2, propertiesCache))
                                {
                                    yield return sp;
                                }
                                index++;
                            }
                        }
                        else
                        {
                            foreach (var sp in GetEditableProperties(item, value, p.Group, p.Order, p.Path, propertiesCache))
                            {
                                yield return sp;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Kept so that rows attached later in RefreshControls receive it. Editors already shown
        /// receive it at once.
        /// </summary>
        IEditorInfo? editorInfo;
        public void SetEditorInfo(IEditorInfo info)
        {
            editorInfo = info;
            foreach (var control in editors.Values.Select(x => x?.Editor).OfType<IPropertyEditorControl2>().ToArray())
            {
                control.SetEditorInfo(editorInfo);
            }
        }
    }
}
