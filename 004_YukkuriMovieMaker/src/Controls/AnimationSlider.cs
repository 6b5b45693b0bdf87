/*
 * Edits one or more Animation objects through an AnimationSliderViewModel, which is rebuilt
 * whenever any registered dependency property changes unless rebuilds are held back by
 * DeferViewModelUpdate. OnApplyTemplate unhooks the previous template parts, looks up the named
 * PART_ elements and wires their events. UpdateDeferredParts then adds or removes the span slider,
 * the bezier preview and the bezier popup content according to the view model's AnimationType and
 * IsBezier. The animation-type context menu is built lazily on first right-click and relabeled
 * each time it opens; picking a tagged item writes AnimationType to every edited animation between
 * BeginEdit and EndEdit. Editor info from SetEditorInfo is kept and pushed to each new view model
 * and bezier editor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Controls
{
    /// <summary>
    /// Property editor for animated values that forwards the edit events of its view model and
    /// sliders as its own BeginEdit and EndEdit.
    /// </summary>
    public class AnimationSlider : Control, IPropertyEditorControl2
    {
        /// <summary>
        /// Makes the control take its template from a style keyed by the AnimationSlider type.
        /// </summary>
        static AnimationSlider()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(AnimationSlider), new FrameworkPropertyMetadata(typeof(AnimationSlider)));
        }
        string? automationName = null;
        TextBoxSlider? spanSlider;
        Grid? spanSliderHost;
        /// <summary>
        /// True only when the span slider was created in code and added to spanSliderHost; a slider
        /// supplied by the template as PART_Slider3 is never removed or unbound here.
        /// </summary>
        bool ownsSpanSlider;
        ContextMenu? contextMenu;
        BezierAnimationEditor? bezierAnimationEditor;
        /// <summary>
        /// Editor found directly in the template; when present it is used instead of searching the
        /// popup's content.
        /// </summary>
        BezierAnimationEditor? templateBezierAnimationEditor;
        ToggleButton? openBezierButton;
        DropDownButton? animationTypeButton;
        ContentControl? bezierPreviewHost;
        Popup? bezierPopup;
        ContentControl? bezierPopupContentHost;
        /// <summary>
        /// Template captured from the popup content host when the template is applied, because
        /// ResetBezierPopupForReuse clears the host's ContentTemplate and BezierPopup_Opened puts
        /// this one back.
        /// </summary>
        DataTemplate? bezierPopupContentTemplate;
        /// <summary>
        /// Set once the popup has opened; until then the popup host holds no content, so the bezier
        /// editor tree is only built on demand.
        /// </summary>
        bool isBezierPopupContentCreated;
        /// <summary>
        /// True when the bezier button's context menu was created here, so only that menu is
        /// cleared and detached later.
        /// </summary>
        bool ownsBezierContextMenu;
        /// <summary>
        /// True while this control has bound the popup's offsets and size;
        /// boundBezierPopupResizeViewModel records the resize view model those bindings point at.
        /// </summary>
        bool ownsBezierPopupResourceBindings;
        ResizerViewModel? boundBezierPopupResizeViewModel;
        IEditorInfo? editorInfo;
        /// <summary>
        /// Together with appliedBezierEditorInfo, records the editor and info pair last passed to
        /// SetEditorInfo, so the same pair is not applied twice.
        /// </summary>
        BezierAnimationEditor? editorInfoAppliedBezierEditor;
        IEditorInfo? appliedBezierEditorInfo;
        /// <summary>
        /// Nesting depth of DeferViewModelUpdate scopes; while above zero, property changes only
        /// set isViewModelUpdatePending.
        /// </summary>
        int viewModelUpdateSuspendCount;
        bool isViewModelUpdatePending;


        /// <summary>
        /// The single edited animation, used only when Animations is null. Like every property
        /// registered with UpdateViewModel, a change rebuilds the view model.
        /// </summary>
        public static readonly DependencyProperty AnimationProperty =
            DependencyProperty.Register(
            nameof(Animation),
            typeof(Animation),
            typeof(AnimationSlider),
            new FrameworkPropertyMetadata(default(Animation), UpdateViewModel));
        public Animation Animation
        {
            get { return (Animation)GetValue(AnimationProperty); }
            set { SetValue(AnimationProperty, value); }
        }

        /// <summary>
        /// When non-null this array is passed to the view model in place of Animation.
        /// </summary>
        public static readonly DependencyProperty AnimationsProperty =
            DependencyProperty.Register(
            nameof(Animations),
            typeof(Animation[]),
            typeof(AnimationSlider),
            new PropertyMetadata(default(Animation[]), UpdateViewModel));
        public Animation[] Animations
        {
            get { return (Animation[])GetValue(AnimationsProperty); }
            set { SetValue(AnimationsProperty, value); }
        }

        /// <summary>
        /// Replaced wholesale on each rebuild rather than updated, and set to null when there is
        /// nothing to edit.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register(
            nameof(ViewModel),
            typeof(AnimationSliderViewModel),
            typeof(AnimationSlider),
            new PropertyMetadata(default(AnimationSliderViewModel)));
        public AnimationSliderViewModel ViewModel
        {
            get { return (AnimationSliderViewModel)GetValue(ViewModelProperty); }
            protected set { SetValue(ViewModelProperty, value); }
        }


        /// <summary>
        /// Raised around every change made through this control, whether from the view model, a
        /// slider or a context menu pick.
        /// </summary>
        public event EventHandler? BeginEdit;
        public event EventHandler? EndEdit;

        /// <summary>
        /// Unit, StringFormat, Delta, DefaultValue, DefaultMin, DefaultMax and Delay are all passed
        /// to the view model constructor, so changing any of them rebuilds the view model.
        /// </summary>
        public static readonly DependencyProperty UnitProperty =
            DependencyProperty.Register(nameof(Unit),
                typeof(string),
                typeof(AnimationSlider),
                new FrameworkPropertyMetadata("px", FrameworkPropertyMetadataOptions.AffectsMeasure,
                    UpdateViewModel));

        public string Unit
        {
            get { return (string)GetValue(UnitProperty); }
            set { SetValue(UnitProperty, value); }
        }

        public static readonly DependencyProperty StringFormatProperty =
            DependencyProperty.Register(nameof(StringFormat),
                typeof(string),
                typeof(AnimationSlider),
                new FrameworkPropertyMetadata("F1", FrameworkPropertyMetadataOptions.AffectsMeasure,
                    UpdateViewModel));

        public string StringFormat
        {
            get { return (string)GetValue(StringFormatProperty); }
            set { SetValue(StringFormatProperty, value); }
        }

        public static readonly DependencyProperty DeltaProperty =
            DependencyProperty.Register(nameof(Delta),
                typeof(double),
                typeof(AnimationSlider),
                new FrameworkPropertyMetadata(0.1, FrameworkPropertyMetadataOptions.AffectsMeasure,
                    UpdateViewModel));

        public double Delta
        {
            get { return (double)GetValue(DeltaProperty); }
            set { SetValue(DeltaProperty, value); }
        }

        public static readonly DependencyProperty DefaultValueProperty =
            DependencyProperty.Register(nameof(DefaultValue),
                typeof(double),
                typeof(AnimationSlider),
                new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsMeasure,
                    UpdateViewModel));
        public double DefaultValue
        {
            get { return (double)GetValue(DefaultValueProperty); }
            set { SetValue(DefaultValueProperty, value); }
        }

        public static readonly DependencyProperty DefaultMinProperty =
            DependencyProperty.Register(nameof(DefaultMin),
                typeof(double),
                typeof(AnimationSlider),
                new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsMeasure,
                    UpdateViewModel));

        public double DefaultMin
        {
            get { return (double)GetValue(DefaultMinProperty); }
            set { SetValue(DefaultMinProperty, value); }
        }

        public static readonly DependencyProperty DefaultMaxProperty =
            DependencyProperty.Register(nameof(DefaultMax),
                typeof(double),
                typeof(AnimationSlider),
                new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.AffectsMeasure,
                    UpdateViewModel));

        public double DefaultMax
        {
            get { return (double)GetValue(DefaultMaxProperty); }
            set { SetValue(DefaultMaxProperty, value); }
        }

        /// <summary>
        /// Besides feeding the view model, Delay is bound one-way to the span slider's Delay.
        /// </summary>
        public static readonly DependencyProperty DelayProperty =
            DependencyProperty.Register(nameof(Delay),
                typeof(int),
                typeof(AnimationSlider),
                new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsMeasure,
                    UpdateViewModel));
        public int Delay
        {
            get { return (int)GetValue(DelayProperty); }
            set { SetValue(DelayProperty, value); }
        }

        /// <summary>
        /// Setting an equal value returns early, which avoids a walk of the whole visual tree.
        /// </summary>
        internal string? AutomationName
        {
            get => automationName;
            set
            {
                if (automationName == value)
                {
                    return;
                }

                automationName = value;
                UpdateAutomationNames();
            }
        }

        /// <summary>
        /// Shared change callback for all view-model inputs; it goes through RequestViewModelUpdate
        /// so deferral is honored.
        /// </summary>
        private static void UpdateViewModel(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((AnimationSlider)d).RequestViewModelUpdate();
        }

        /// <summary>
        /// While any deferral scope is open the rebuild is only recorded; ResumeViewModelUpdate
        /// performs it once.
        /// </summary>
        private void RequestViewModelUpdate()
        {
            if (viewModelUpdateSuspendCount > 0)
            {
                isViewModelUpdatePending = true;
                return;
            }

            UpdateViewModel();
        }

        /// <summary>
        /// Each call must be matched by disposing the returned scope. For example, with two nested
        /// scopes open, setting three properties leaves the count at 2 and the flag set; the inner
        /// Dispose drops it to 1 and returns, and the outer Dispose drops it to 0 and rebuilds
        /// once.
        /// </summary>
        internal IDisposable DeferViewModelUpdate()
        {
            viewModelUpdateSuspendCount++;
            return new ViewModelUpdateScope(this);
        }

        /// <summary>
        /// Throws when called without a matching DeferViewModelUpdate; the scope clears its owner
        /// on first Dispose, so disposing it twice does not get here.
        /// </summary>
        private void ResumeViewModelUpdate()
        {
            if (viewModelUpdateSuspendCount <= 0)
            {
                throw new InvalidOperationException("ViewModel更新の中断回数が不正です。");
            }

            viewModelUpdateSuspendCount--;
            // A rebuild runs only at the outermost resume, and only if some property changed
            // meanwhile.
            if (viewModelUpdateSuspendCount > 0 || !isViewModelUpdatePending)
            {
                return;
            }

            isViewModelUpdatePending = false;
            UpdateViewModel();
        }

        /// <summary>
        /// The old view model is unhooked and disposed before the new one exists, so it can no
        /// longer raise BeginEdit, EndEdit or PropertyChanged into this control.
        /// </summary>
        private void UpdateViewModel()
        {
            if (ViewModel is not null)
            {
                ViewModel.BeginEdit -= AnimationSliderViewModel_BeginEdit;
                ViewModel.EndEdit -= AnimationSliderViewModel_EndEdit;
                ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
                ViewModel.Dispose();
            }

            // Something to edit exists when Animation is set or Animations has elements; when
            // Animations is null the single Animation is wrapped in a one-element array.
            if (Animation is not null || Animations is { Length: > 0 })
            {
                var vm = new AnimationSliderViewModel(Animations ?? new[] { Animation }, DefaultValue, DefaultMin, DefaultMax, Delay, Delta, Unit, StringFormat);
                vm.BeginEdit += AnimationSliderViewModel_BeginEdit;
                vm.EndEdit += AnimationSliderViewModel_EndEdit;
                vm.PropertyChanged += ViewModel_PropertyChanged;
                // A fresh view model has no editor info, so the stored one is handed on.
                if (editorInfo is not null)
                {
                    vm.SetEditorInfo(editorInfo);
                }
                ViewModel = vm;
                // The preview canvas size otherwise only updates on the button's Loaded and
                // SizeChanged, which do not fire for a new view model.
                UpdateOpenBezierButtonSize();
            }
            else
            {
                // With no view model, the deferred-part updates below remove the span slider and
                // reset the bezier popup.
                ViewModel = null!;
            }

            // Runs for both branches so the span slider, preview and popup follow the new view
            // model or its absence.
            UpdateDeferredParts();
        }


        /// <summary>
        /// Only these two properties decide which deferred parts exist, so other view model changes
        /// are ignored here.
        /// </summary>
        private void ViewModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName is nameof(AnimationSliderViewModel.AnimationType) or nameof(AnimationSliderViewModel.IsBezier))
            {
                UpdateDeferredParts();
            }
        }

        /// <summary>
        /// Forwards with the view model as the sender, unlike the slider handlers, which use this
        /// control.
        /// </summary>
        private void AnimationSliderViewModel_BeginEdit(object? sender, EventArgs e)
        {
            BeginEdit?.Invoke(sender, e);
        }

        private void AnimationSliderViewModel_EndEdit(object? sender, EventArgs e)
        {
            EndEdit?.Invoke(sender, e);
        }

        /// <summary>
        /// RemoveEvent must run before GetControls, since it unhooks handlers through the fields
        /// that GetControls overwrites; editor info is applied to a template bezier editor before
        /// the deferred parts are rebuilt.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            RemoveEvent();
            GetControls();
            AddEvent();
            ApplyEditorInfoToBezierEditor();
            UpdateDeferredParts();
        }


        /// <summary>
        /// Detaches every handler from the current parts, drops only the objects this control
        /// created, and clears all part fields and ownership flags so GetControls starts fresh.
        /// </summary>
        private void RemoveEvent()
        {
            if (spanSlider is not null)
            {
                spanSlider.BeginEdit -= Slider_BeginEdit;
                spanSlider.EndEdit -= Slider_EndEdit;
                spanSlider.AutomationName = null;
            }
            DetachContextMenuEvents(contextMenu);
            if (animationTypeButton is not null)
            {
                animationTypeButton.PreviewMouseRightButtonDown -= AnimationTypeButton_PreviewMouseRightButtonDown;
                animationTypeButton.ContextMenuOpening -= AnimationTypeButton_ContextMenuOpening;
                // Clearing the factory stops an old button from building a menu tied to this
                // control.
                animationTypeButton.ContextMenuFactory = null;
            }
            if (openBezierButton is not null)
            {
                openBezierButton.Loaded -= OpenBezierButton_Loaded;
                openBezierButton.SizeChanged -= OpenBezierButton_SizeChanged;
                openBezierButton.PreviewMouseRightButtonDown -= OpenBezierButton_PreviewMouseRightButtonDown;
                openBezierButton.ContextMenuOpening -= OpenBezierButton_ContextMenuOpening;
                // Only a menu created in UpdateBezierPreview is emptied and removed; a menu from
                // the template stays on the button.
                if (ownsBezierContextMenu)
                {
                    openBezierButton.ContextMenu?.Items.Clear();
                    openBezierButton.ContextMenu = null;
                }
            }
            if (bezierPopup is not null)
            {
                bezierPopup.Opened -= BezierPopup_Opened;
                bezierPopup.Closed -= BezierPopup_Closed;
                bezierPopup.MouseWheel -= BezierPopup_MouseWheel;
                ClearBezierPopupResourceBindings();
            }

            // A code-created span slider is unbound and taken out of its host, as the host may
            // outlive this template.
            if (ownsSpanSlider && spanSliderHost is not null && spanSlider is not null)
            {
                BindingOperations.ClearAllBindings(spanSlider);
                spanSliderHost.Children.Remove(spanSlider);
            }

            spanSlider = null;
            spanSliderHost = null;
            ownsSpanSlider = false;
            contextMenu = null;
            bezierAnimationEditor = null;
            templateBezierAnimationEditor = null;
            openBezierButton = null;
            animationTypeButton = null;
            bezierPreviewHost = null;
            bezierPopup = null;
            bezierPopupContentHost = null;
            bezierPopupContentTemplate = null;
            isBezierPopupContentCreated = false;
            ownsBezierContextMenu = false;
            editorInfoAppliedBezierEditor = null;
            appliedBezierEditorInfo = null;
        }

        /// <summary>
        /// Hooks events on the parts found by GetControls; parts that are missing from the template
        /// are skipped.
        /// </summary>
        private void AddEvent()
        {
            if (spanSlider is not null)
            {
                spanSlider.BeginEdit += Slider_BeginEdit;
                spanSlider.EndEdit += Slider_EndEdit;
            }
            AttachContextMenuEvents(contextMenu);
            if (animationTypeButton is not null)
            {
                // The factory lets the drop-down button get the menu lazily from
                // EnsureAnimationContextMenu.
                animationTypeButton.ContextMenuFactory = EnsureAnimationContextMenu;
                animationTypeButton.PreviewMouseRightButtonDown += AnimationTypeButton_PreviewMouseRightButtonDown;
                animationTypeButton.ContextMenuOpening += AnimationTypeButton_ContextMenuOpening;
            }
            if (openBezierButton is not null)
            {
                openBezierButton.Loaded += OpenBezierButton_Loaded;
                openBezierButton.SizeChanged += OpenBezierButton_SizeChanged;
                openBezierButton.PreviewMouseRightButtonDown += OpenBezierButton_PreviewMouseRightButtonDown;
                openBezierButton.ContextMenuOpening += OpenBezierButton_ContextMenuOpening;
            }
            if (bezierPopup is not null)
            {
                bezierPopup.Opened += BezierPopup_Opened;
                // Closed and MouseWheel are only hooked when there is a content host, since their
                // handlers act on the popup's content.
                if (bezierPopupContentHost is not null)
                {
                    bezierPopup.Closed += BezierPopup_Closed;
                    bezierPopup.MouseWheel += BezierPopup_MouseWheel;
                }
            }
        }

        /// <summary>
        /// Hooks the Opened relabeling and a Click on every selectable item; a null menu is
        /// ignored.
        /// </summary>
        private void AttachContextMenuEvents(ContextMenu? menu)
        {
            if (menu is null)
            {
                return;
            }
            menu.Opened += ContextMenu_Opened;
            foreach (var item in EnumerateSelectableMenuItems(menu))
            {
                item.Click += ContextMenuItem_Click;
            }
        }

        private void DetachContextMenuEvents(ContextMenu? menu)
        {
            if (menu is null)
            {
                return;
            }
            menu.Opened -= ContextMenu_Opened;
            foreach (var item in EnumerateSelectableMenuItems(menu))
            {
                item.Click -= ContextMenuItem_Click;
            }
        }

        /// <summary>
        /// Returns top-level items that have no children and a string Tag, followed by
        /// string-tagged children of top-level items. For example, one tagged leaf plus a parent
        /// with three tagged children yields four items; the parent itself is excluded, and deeper
        /// levels are not visited.
        /// </summary>
        private static IEnumerable<MenuItem> EnumerateSelectableMenuItems(ContextMenu menu)
        {
            var level1 = menu.Items.OfType<MenuItem>();
            return level1
                .Where(x => x.Items.Count == 0 && x.Tag is string)
                .Concat(level1.SelectMany(x => x.Items.OfType<MenuItem>()).Where(x => x.Tag is string));
        }

        private void OpenBezierButton_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateOpenBezierButtonSize();
        }

        private void OpenBezierButton_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateOpenBezierButtonSize();
        }

        /// <summary>
        /// ActualWidth and ActualHeight are zero before layout, which is why Loaded and SizeChanged
        /// call this again.
        /// </summary>
        private void UpdateOpenBezierButtonSize()
        {
            if (openBezierButton is null || ViewModel is null)
            {
                return;
            }
            ViewModel.BezierPreviewCanvasSize = new System.Windows.Size(openBezierButton.ActualWidth, openBezierButton.ActualHeight);
        }

        /// <summary>
        /// Builds the menu once and caches it in contextMenu, so item events are attached only
        /// once; the factory is given the type button, or this control when the template has none.
        /// </summary>
        private ContextMenu EnsureAnimationContextMenu()
        {
            if (contextMenu is not null)
            {
                return contextMenu;
            }
            contextMenu = AnimationSliderMenuFactory.Create(animationTypeButton ?? (FrameworkElement)this);
            AttachContextMenuEvents(contextMenu);
            return contextMenu;
        }

        /// <summary>
        /// Both this and ContextMenuOpening ensure the menu is attached, so the menu is in place
        /// whichever arrives first.
        /// </summary>
        private void AnimationTypeButton_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            EnsureAnimationContextMenuForButton();
        }

        private void AnimationTypeButton_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            EnsureAnimationContextMenuForButton();
        }

        /// <summary>
        /// A menu already on the button, such as one from the template, is left in place.
        /// </summary>
        private void EnsureAnimationContextMenuForButton()
        {
            if (animationTypeButton is not null && animationTypeButton.ContextMenu is null)
            {
                animationTypeButton.ContextMenu = EnsureAnimationContextMenu();
            }
        }

        /// <summary>
        /// Order matters little between parts, but each reads the current ViewModel, so this runs
        /// after every rebuild and on AnimationType or IsBezier changes.
        /// </summary>
        private void UpdateDeferredParts()
        {
            UpdateSpanSlider();
            UpdateBezierPreview();
            UpdateBezierPopupContent();
        }

        /// <summary>
        /// A template-supplied slider is never added or removed; only its automation name follows
        /// the type. A code-owned slider exists only while the type is one of the two span types
        /// and a host and view model are present.
        /// </summary>
        private void UpdateSpanSlider()
        {
            // False when ViewModel is null, since a null value matches neither enum member.
            var isSpanVisible = ViewModel?.AnimationType is AnimationType.ランダム移動 or AnimationType.反復移動;
            if (spanSlider is not null && !ownsSpanSlider)
            {
                spanSlider.AutomationName = isSpanVisible ? GetSpanAutomationName() : null;
                return;
            }

            if (!isSpanVisible || ViewModel is null || spanSliderHost is null)
            {
                RemoveOwnedSpanSlider();
                return;
            }

            if (spanSlider is null)
            {
                spanSlider = new TextBoxSlider
                {
                    Name = "PART_Slider3",
                    Height = 26,
                    DefaultValue = 0,
                    Unit = Texts.SecUnit,
                    StringFormat = "F2",
                    Delta = 0.01,
                    Min = 0,
                    Max = 1000,
                    DefaultMin = 0,
                    DefaultMax = 0.5,
                };
                // The host's resources are searched first, then this control's; without a match
                // the slider keeps its default style.
                if ((spanSliderHost.TryFindResource("Slider3Style") ?? TryFindResource("Slider3Style")) as Style is { } spanSliderStyle)
                {
                    spanSlider.Style = spanSliderStyle;
                }
                spanSlider.BeginEdit += Slider_BeginEdit;
                spanSlider.EndEdit += Slider_EndEdit;
                spanSliderHost.Children.Add(spanSlider);
                ownsSpanSlider = true;
            }
            // Bindings are set on every call so they point at the current ViewModel after a
            // rebuild; TwoWay writes slider edits back into Span.
            BindingOperations.SetBinding(spanSlider, TextBoxSlider.ValueProperty, new Binding(nameof(ViewModel.Span)) { Source = ViewModel, Mode = BindingMode.TwoWay });
            BindingOperations.SetBinding(spanSlider, TextBoxSlider.DelayProperty, new Binding(nameof(Delay)) { Source = this, Mode = BindingMode.OneWay });
            spanSlider.AutomationName = GetSpanAutomationName();
        }

        /// <summary>
        /// Undoes everything UpdateSpanSlider did for an owned slider; does nothing for a template
        /// slider or when no slider exists.
        /// </summary>
        private void RemoveOwnedSpanSlider()
        {
            if (!ownsSpanSlider || spanSlider is null)
            {
                return;
            }

            spanSlider.BeginEdit -= Slider_BeginEdit;
            spanSlider.EndEdit -= Slider_EndEdit;
            BindingOperations.ClearAllBindings(spanSlider);
            spanSlider.AutomationName = null;
            spanSliderHost?.Children.Remove(spanSlider);
            spanSlider = null;
            ownsSpanSlider = false;
        }

        /// <summary>
        /// Returns null without a name. With one or no value it returns the plain name; otherwise
        /// it appends position and count, so the second of three values gives "name (2/3)". A value
        /// not in the list also gets the plain name.
        /// </summary>
        internal string? GetValueAutomationName(AnimationValueSliderViewModel value)
        {
            if (string.IsNullOrEmpty(AutomationName))
            {
                return null;
            }

            var values = ViewModel?.Values;
            if (values is null || values.Count <= 1)
            {
                return AutomationName;
            }

            var index = values.IndexOf(value);
            return index < 0
                ? AutomationName
                : $"{AutomationName} ({index + 1}/{values.Count})";
        }

        /// <summary>
        /// Null when no automation name is set, otherwise the name joined with the localized span
        /// label.
        /// </summary>
        private string? GetSpanAutomationName()
        {
            return string.IsNullOrEmpty(AutomationName)
                ? null
                : $"{AutomationName} / {Texts.SpanLabel}";
        }

        /// <summary>
        /// The local function walks the entire visual tree depth-first, refreshing every
        /// AnimationValueSliderAdapter, including adapters nested inside other adapters.
        /// </summary>
        private void UpdateAutomationNames()
        {
            static void UpdateAutomationNames(DependencyObject parent)
            {
                for (var i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
                {
                    var child = VisualTreeHelper.GetChild(parent, i);
                    if (child is AnimationValueSliderAdapter adapter)
                    {
                        adapter.UpdateAutomationName();
                    }
                    UpdateAutomationNames(child);
                }
            }

            UpdateAutomationNames(this);
            if (spanSlider is not null)
            {
                var isSpanVisible = ViewModel?.AnimationType is AnimationType.ランダム移動 or AnimationType.反復移動;
                // Same visibility rule as UpdateSpanSlider, so a hidden span slider carries no
                // name.
                spanSlider.AutomationName = isSpanVisible ? GetSpanAutomationName() : null;
            }
        }

        /// <summary>
        /// The preview host shows the view model only while IsBezier is true. The bezier button
        /// gets an empty menu created here, whose items are filled in on right-click.
        /// </summary>
        private void UpdateBezierPreview()
        {
            if (bezierPreviewHost is not null)
            {
                bezierPreviewHost.Content = ViewModel?.IsBezier == true ? ViewModel : null;
            }

            if (openBezierButton is null)
            {
                return;
            }
            if (ViewModel?.IsBezier == true)
            {
                if (openBezierButton.ContextMenu is null)
                {
                    openBezierButton.ContextMenu = new ContextMenu();
                    ownsBezierContextMenu = true;
                }
            }
            else if (ownsBezierContextMenu)
            {
                // The menu is closed before being emptied and removed so no empty menu stays open.
                openBezierButton.ContextMenu!.IsOpen = false;
                openBezierButton.ContextMenu!.Items.Clear();
                openBezierButton.ContextMenu = null;
                ownsBezierContextMenu = false;
            }
        }

        private void OpenBezierButton_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            EnsureBezierContextMenuItems();
        }

        /// <summary>
        /// Besides filling the items, asks the view model to refresh its commands' can-execute
        /// state before the menu shows.
        /// </summary>
        private void OpenBezierButton_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            EnsureBezierContextMenuItems();
            ViewModel?.UpdateBezierCommandCanExecuteCommand.Execute(null);
        }

        /// <summary>
        /// Items are rebuilt on every right-click so their commands belong to the current
        /// ViewModel; a menu this control did not create is never touched.
        /// </summary>
        private void EnsureBezierContextMenuItems()
        {
            if (!ownsBezierContextMenu || openBezierButton?.ContextMenu is not { } menu || ViewModel is null)
            {
                return;
            }

            menu.Items.Clear();
            menu.Items.Add(new MenuItem
            {
                Header = Texts.CopyMenuHeader,
                Command = ViewModel.CopyBezierCommand,
            });
            menu.Items.Add(new MenuItem
            {
                Header = Texts.PasteMenuHeader,
                Command = ViewModel.PasteBezierCommand,
            });
            menu.Items.Add(new Separator());
            menu.Items.Add(new MenuItem
            {
                Header = Texts.ResetMenuHeader,
                Command = ViewModel.ResetBezierCommand,
            });
        }

        /// <summary>
        /// With no view model the popup is reset. Otherwise the host shows the view model only
        /// after the popup has opened once, and the bezier editor and popup bindings are set up
        /// only when there is content.
        /// </summary>
        private void UpdateBezierPopupContent()
        {
            if (ViewModel is null)
            {
                ResetBezierPopupForReuse();
                return;
            }

            if (bezierPopupContentHost is null)
            {
                return;
            }

            var newContent = isBezierPopupContentCreated ? ViewModel : null;
            // When the content changes, the previously found editor belonged to the old content,
            // so it is dropped before a new search.
            if (!ReferenceEquals(bezierPopupContentHost.Content, newContent))
            {
                bezierPopupContentHost.Content = newContent;
                SetBezierAnimationEditor(null);
            }

            if (newContent is not null)
            {
                EnsureBezierPopupResources();
                FindAndSetBezierAnimationEditor();
            }
        }

        /// <summary>
        /// SetCurrentValue closes the toggle and the popup without replacing their bindings.
        /// Clearing the host's template means the next opening rebuilds the content from
        /// bezierPopupContentTemplate; a template-supplied editor is kept since it does not depend
        /// on that content.
        /// </summary>
        private void ResetBezierPopupForReuse()
        {
            openBezierButton?.SetCurrentValue(ToggleButton.IsCheckedProperty, false);
            bezierPopup?.SetCurrentValue(Popup.IsOpenProperty, false);

            ClearBezierPopupResourceBindings();

            isBezierPopupContentCreated = false;
            if (bezierPopupContentHost is not null)
            {
                bezierPopupContentHost.Content = null;
                bezierPopupContentHost.ContentTemplate = null;
            }

            if (templateBezierAnimationEditor is null)
            {
                SetBezierAnimationEditor(null);
            }
        }

        /// <summary>
        /// Builds the popup content on first opening: template and content are set, then
        /// ApplyTemplate and UpdateLayout create the visual tree so the editor search below can
        /// find it.
        /// </summary>
        private void BezierPopup_Opened(object? sender, EventArgs e)
        {
            if (bezierPopupContentHost is null || ViewModel is null)
            {
                return;
            }

            EnsureBezierPopupResources();
            isBezierPopupContentCreated = true;
            bezierPopupContentHost.ContentTemplate = bezierPopupContentTemplate;
            bezierPopupContentHost.Content = ViewModel;
            bezierPopupContentHost.ApplyTemplate();
            bezierPopupContentHost.UpdateLayout();
            FindAndSetBezierAnimationEditor();
        }

        /// <summary>
        /// Binds the popup's offsets and size to the view model's ResizeViewModel. It is skipped
        /// when already bound to the same instance and rebinds when a rebuilt view model brings a
        /// different one.
        /// </summary>
        private void EnsureBezierPopupResources()
        {
            if (bezierPopup is null || ViewModel is null)
            {
                return;
            }

            var resizeViewModel = ViewModel.ResizeViewModel;
            if (ownsBezierPopupResourceBindings && ReferenceEquals(boundBezierPopupResizeViewModel, resizeViewModel))
            {
                return;
            }

            BindingOperations.SetBinding(bezierPopup, Popup.HorizontalOffsetProperty, new Binding(nameof(ResizerViewModel.OffsetX)) { Source = resizeViewModel });
            BindingOperations.SetBinding(bezierPopup, Popup.VerticalOffsetProperty, new Binding(nameof(ResizerViewModel.OffsetY)) { Source = resizeViewModel });
            BindingOperations.SetBinding(bezierPopup, WidthProperty, new Binding(nameof(ResizerViewModel.Width)) { Source = resizeViewModel });
            BindingOperations.SetBinding(bezierPopup, HeightProperty, new Binding(nameof(ResizerViewModel.Height)) { Source = resizeViewModel });
            ownsBezierPopupResourceBindings = true;
            boundBezierPopupResizeViewModel = resizeViewModel;
        }

        /// <summary>
        /// Clears only bindings this control set; the recorded resize view model is dropped either
        /// way.
        /// </summary>
        private void ClearBezierPopupResourceBindings()
        {
            if (!ownsBezierPopupResourceBindings)
            {
                boundBezierPopupResizeViewModel = null;
                return;
            }

            if (bezierPopup is not null)
            {
                BindingOperations.ClearBinding(bezierPopup, Popup.HorizontalOffsetProperty);
                BindingOperations.ClearBinding(bezierPopup, Popup.VerticalOffsetProperty);
                BindingOperations.ClearBinding(bezierPopup, WidthProperty);
                BindingOperations.ClearBinding(bezierPopup, HeightProperty);
            }

            ownsBezierPopupResourceBindings = false;
            boundBezierPopupResizeViewModel = null;
        }

        /// <summary>
        /// Resets the resize offsets after closing, but only when the content was ever created.
        /// </summary>
        private void BezierPopup_Closed(object? sender, EventArgs e)
        {
            if (ViewModel is not null && isBezierPopupContentCreated)
            {
                ViewModel?.ResizeViewModel.ResetOffsetCommand.Execute(null);
            }
        }

        /// <summary>
        /// Wheel events inside the popup go to the view model's CancelWheelCommand along with their
        /// event args.
        /// </summary>
        private void BezierPopup_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            ViewModel?.CancelWheelCommand.Execute(e);
        }

        /// <summary>
        /// A template editor takes precedence; otherwise the first editor found in the popup
        /// content is used, or null if none exists yet.
        /// </summary>
        private void FindAndSetBezierAnimationEditor()
        {
            if (bezierPopupContentHost is null)
            {
                return;
            }

            if (templateBezierAnimationEditor is not null)
            {
                SetBezierAnimationEditor(templateBezierAnimationEditor);
                return;
            }

            SetBezierAnimationEditor(FindVisualDescendant<BezierAnimationEditor>(bezierPopupContentHost));
        }

        /// <summary>
        /// Depth-first, pre-order search that returns the first child of type T and checks each
        /// child before its descendants; returns null when nothing matches.
        /// </summary>
        private static T? FindVisualDescendant<T>(DependencyObject parent) where T : DependencyObject
        {
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is T target)
                {
                    return target;
                }
                var descendant = FindVisualDescendant<T>(child);
                if (descendant is not null)
                {
                    return descendant;
                }
            }
            return null;
        }

        /// <summary>
        /// Replacing the editor clears the applied-pair record so the new editor receives the
        /// stored editor info.
        /// </summary>
        private void SetBezierAnimationEditor(BezierAnimationEditor? editor)
        {
            if (ReferenceEquals(bezierAnimationEditor, editor))
            {
                return;
            }

            bezierAnimationEditor = editor;
            editorInfoAppliedBezierEditor = null;
            appliedBezierEditorInfo = null;
            ApplyEditorInfoToBezierEditor();
        }

        /// <summary>
        /// Needs both an editor and info, and applies each editor and info pair once.
        /// </summary>
        private void ApplyEditorInfoToBezierEditor()
        {
            if (bezierAnimationEditor is null || editorInfo is null)
            {
                return;
            }

            if (ReferenceEquals(editorInfoAppliedBezierEditor, bezierAnimationEditor) && ReferenceEquals(appliedBezierEditorInfo, editorInfo))
            {
                return;
            }

            bezierAnimationEditor.SetEditorInfo(editorInfo);
            editorInfoAppliedBezierEditor = bezierAnimationEditor;
            appliedBezierEditorInfo = editorInfo;
        }

        /// <summary>
        /// Runs each time the type menu opens. It unchecks every item, checks the leaf matching the
        /// first edited animation's type and the parent holding it, then rewrites headers.
        /// </summary>
        private void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            var level1 = contextMenu!.Items.OfType<MenuItem>();
            var easingMenu = level1.Where(x => x.Items.Count > 0);
            var animationTypeMenu = contextMenu!.Items.OfType<MenuItem>().Where(x => x.Items.Count == 0);
            var easingSubMenu = easingMenu.SelectMany(x => x.Items.OfType<MenuItem>());
            // Union also removes duplicate items from the two sequences.
            var allMenu = animationTypeMenu.Union(easingSubMenu);
            foreach (var item in allMenu)
            {
                item.IsChecked = false;
            }
            foreach (var item in easingMenu)
            {
                item.IsChecked = false;
            }
            // The first element of Animations is taken; if Animations is null or empty, Animation
            // is used.
            var animation = Animations?.FirstOrDefault() ?? Animation;
            if (animation is null)
            {
                return;
            }

            // Tags hold the enum value as a decimal string, so matching compares against the int
            // value formatted the same way.
            if (allMenu.Where(x => (string)x.Tag == ((int)animation.AnimationType).ToString()).FirstOrDefault() is { } checkedItem)
            {
                checkedItem.IsChecked = true;
            }
            if (easingMenu.Where(x => x.Items.OfType<MenuItem>().Any(y => (string)y.Tag == ((int)animation.AnimationType).ToString())).FirstOrDefault() is { } checkedEasingItem)
            {
                checkedEasingItem.IsChecked = true;
            }

            // Types are grouped by their value divided by 100; for example 305 and 301 are both in
            // group 3.
            var animationTypeGroup = (int)animation.AnimationType / 100;
            var c = new AnimationTypeToToolTipConverter();
            foreach (var item in contextMenu!.Items.OfType<MenuItem>())
            {
                bool easing;
                AnimationType value;
                if (item.Tag is string tag && int.TryParse(tag, out var intTag))
                {
                    easing = false;
                    value = (AnimationType)intTag;
                }
                else
                {
                    easing = true;
                    // A parent item is represented by its first child whose Tag parses as an int;
                    // First throws if no child has one.
                    value = item.Items.OfType<MenuItem>().Select(x => x.Tag as string).Select(x => int.TryParse(x, out var y) ? (int?)y : null).OfType<int>().Cast<AnimationType>().First();
                }

                var newValueGroup = (int)value / 100;
                // Leaf items and parents from another group show their own text. A parent in the
                // current type's group shows the current type's text, so with current type 305 a
                // parent whose first child is tagged 301 is labeled with 305's text.
                if (!easing || animationTypeGroup != newValueGroup)
                {
                    item.Header = AnimationTypeToToolTipConverter.ConvertText(value, true);
                }
                else
                {
                    item.Header = AnimationTypeToToolTipConverter.ConvertText(animation.AnimationType, false);
                }

                item.Header = $"{item.Header}{AnimationTypeToToolTipConverter.ConvertToAccessKey(value)}";
            }
            // Each easing child is labeled by its value's last digit. For tag 206 the digit is 6
            // and (6 - 1) % 4 is 1, giving the Out mode name with header suffix "(_6)". A tag
            // ending in 0 yields -1 and reaches the throwing arm.
            foreach (var item in easingSubMenu)
            {
                var tag = item.Tag as string;
                if (tag is not null && int.TryParse(tag, out var index))
                {
                    var number = index % 10;
                    var s = ((number - 1) % 4) switch
                    {
                        0 => Texts.EasingModeInName,
                        1 => Texts.EasingModeOutName,
                        2 => Texts.EasingModeInOutName,
                        3 => Texts.EasingModeOutInName,
                        _ => throw new NotImplementedException(),
                    };
                    // The underscore makes the digit the item's access key; the full type text
                    // moves to the tooltip.
                    item.Header = $"{s}(_{number})";
                    item.ToolTip = AnimationTypeToToolTipConverter.ConvertText((AnimationType)index, false);
                }
            }
        }


        /// <summary>
        /// The Tag must hold an int string, as EnumerateSelectableMenuItems guarantees a string
        /// Tag. BeginEdit and EndEdit bracket the writes so all animations change as one edit; with
        /// both Animations and Animation null, nothing is written but the events still fire.
        /// </summary>
        private void ContextMenuItem_Click(object sender, RoutedEventArgs e)
        {
            var animationType = (AnimationType)int.Parse((string)((MenuItem)sender).Tag);
            BeginEdit?.Invoke(this, EventArgs.Empty);
            foreach (var animation in Animations ?? (Animation is not null ? new[] { Animation } : []))
            {
                animation.AnimationType = animationType;
            }
            EndEdit?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Returned by DeferViewModelUpdate; Dispose resumes updates once and later calls do
        /// nothing because the owner is cleared first.
        /// </summary>
        private sealed class ViewModelUpdateScope : IDisposable
        {
            private AnimationSlider? owner;

            public ViewModelUpdateScope(AnimationSlider owner)
            {
                this.owner = owner;
            }

            public void Dispose()
            {
                var target = owner;
                if (target is null)
                {
                    return;
                }

                owner = null;
                target.ResumeViewModelUpdate();
            }
        }

        /// <summary>
        /// Looks up every named template part; any part may be missing and is then null. The type
        /// menu comes from PART_ContextMenu, else from the button's own menu, and the popup content
        /// template is captured before anything clears it.
        /// </summary>
        private void GetControls()
        {
            spanSlider = GetTemplateChild("PART_Slider3") as TextBoxSlider;
            spanSliderHost = GetTemplateChild("PART_Slider3Host") as Grid;
            ownsSpanSlider = false;
            animationTypeButton = GetTemplateChild("PART_Button") as DropDownButton;
            contextMenu = GetTemplateChild("PART_ContextMenu") as ContextMenu ?? animationTypeButton?.ContextMenu;
            templateBezierAnimationEditor = GetTemplateChild("PART_BezierAnimationEditor") as BezierAnimationEditor;
            bezierAnimationEditor = templateBezierAnimationEditor;
            openBezierButton = GetTemplateChild("PART_OpenBezierButton") as ToggleButton;
            bezierPreviewHost = GetTemplateChild("PART_BezierPreviewHost") as ContentControl;
            bezierPopup = GetTemplateChild("PART_BezierPopup") as Popup;
            bezierPopupContentHost = GetTemplateChild("PART_BezierPopupContentHost") as ContentControl;
            bezierPopupContentTemplate = bezierPopupContentHost?.ContentTemplate;
            isBezierPopupContentCreated = false;
            ownsBezierContextMenu = false;
            editorInfoAppliedBezierEditor = null;
            appliedBezierEditorInfo = null;
        }
        /// <summary>
        /// Span slider edits are forwarded with this control as the sender.
        /// </summary>
        private void Slider_BeginEdit(object? sender, EventArgs e)
        {
            BeginEdit?.Invoke(this, EventArgs.Empty);
        }

        private void Slider_EndEdit(object? sender, EventArgs e)
        {
            EndEdit?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The info is stored so later view models and editors get it too, then pushed to the
        /// current view model and bezier editor.
        /// </summary>
        public void SetEditorInfo(IEditorInfo info)
        {
            editorInfo = info;
            ViewModel?.SetEditorInfo(info);
            ApplyEditorInfoToBezierEditor();
        }
    }
}
