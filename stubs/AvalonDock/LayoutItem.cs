// Stand-in for AvalonDock: LayoutItem and its kinds (AvalonDock.Controls), the element that shows one layout
// content and that the manager's LayoutItemContainerStyleSelector styles. Its DataContext is itself, so a style binds Model.X.
// Written from the project's callers; only what they use.
using System.Windows.Input;
using AvalonDock.Layout;

namespace AvalonDock.Controls
{
    public abstract class LayoutItem : ContentControl
    {
        public static readonly DependencyProperty TitleProperty = Register(nameof(Title), typeof(string), null);
        public static readonly DependencyProperty ContentIdProperty = Register(nameof(ContentId), typeof(string), null);
        public static readonly DependencyProperty IsSelectedProperty = Register(nameof(IsSelected), typeof(bool), false);
        public static readonly DependencyProperty IsActiveProperty = Register(nameof(IsActive), typeof(bool), false);
        public static readonly DependencyProperty CanCloseProperty = Register(nameof(CanClose), typeof(bool), true);
        public static readonly DependencyProperty CloseCommandProperty = Register(nameof(CloseCommand), typeof(ICommand), null);

        private bool pushing;

        internal LayoutItem(LayoutContent element, DockingManager manager)
        {
            LayoutElement = element;
            Manager = manager;
            DataContext = this;
            Model = element.Content;
            Content = element.Content;
            SetCurrentValue(TitleProperty, element.Title);
            SetCurrentValue(ContentIdProperty, element.ContentId);
            SetCurrentValue(IsSelectedProperty, element.IsSelected);
            SetCurrentValue(IsActiveProperty, element.IsActive);
            element.PropertyChanged += Element_PropertyChanged;
            IsKeyboardFocusWithinChanged += (s, e) => { if ((bool)e.NewValue) LayoutElement.IsActive = true; };
        }

        public LayoutContent LayoutElement { get; }
        public object? Model { get; private set; }
        internal DockingManager Manager { get; }

        public string? Title { get => (string?)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public string? ContentId { get => (string?)GetValue(ContentIdProperty); set => SetValue(ContentIdProperty, value); }
        public bool IsSelected { get => (bool)GetValue(IsSelectedProperty); set => SetValue(IsSelectedProperty, value); }
        public bool IsActive { get => (bool)GetValue(IsActiveProperty); set => SetValue(IsActiveProperty, value); }
        public bool CanClose { get => (bool)GetValue(CanCloseProperty); set => SetValue(CanCloseProperty, value); }
        /// <summary>Replaces the default close; it is executed with Model as parameter.</summary>
        public ICommand? CloseCommand { get => (ICommand?)GetValue(CloseCommandProperty); set => SetValue(CloseCommandProperty, value); }

        internal void ExecuteClose()
        {
            if (CloseCommand is { } command) { if (command.CanExecute(Model)) command.Execute(Model); }
            else Manager.CloseContent(LayoutElement);
        }

        private static DependencyProperty Register(string name, Type type, object? defaultValue)
            => DependencyProperty.Register(name, type, typeof(LayoutItem), new FrameworkPropertyMetadata(defaultValue, (d, e) => ((LayoutItem)d).OnItemPropertyChanged(e)));

        /// <summary>Item properties (set by a style) flow into the layout content.</summary>
        protected virtual void OnItemPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            if (pushing || LayoutElement is null) return;
            pushing = true;
            try
            {
                if (e.Property == TitleProperty) LayoutElement.Title = (string?)e.NewValue;
                else if (e.Property == ContentIdProperty) LayoutElement.ContentId = (string?)e.NewValue;
                else if (e.Property == IsSelectedProperty) LayoutElement.IsSelected = (bool)e.NewValue;
                else if (e.Property == IsActiveProperty) LayoutElement.IsActive = (bool)e.NewValue;
                else if (e.Property == CanCloseProperty) LayoutElement.CanClose = (bool)e.NewValue;
            }
            finally { pushing = false; }
        }

        /// <summary>Layout content changes flow back into the item without dropping style bindings.</summary>
        protected virtual void OnElementPropertyChanged(string? name)
        {
            switch (name)
            {
                case nameof(LayoutContent.Title): SetCurrentValue(TitleProperty, LayoutElement.Title); break;
                case nameof(LayoutContent.ContentId): SetCurrentValue(ContentIdProperty, LayoutElement.ContentId); break;
                case nameof(LayoutContent.IsSelected): SetCurrentValue(IsSelectedProperty, LayoutElement.IsSelected); break;
                case nameof(LayoutContent.IsActive): SetCurrentValue(IsActiveProperty, LayoutElement.IsActive); break;
                case nameof(LayoutContent.Content): Model = LayoutElement.Content; Content = Model; break;
            }
        }

        private void Element_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (pushing) return;
            pushing = true;
            try { OnElementPropertyChanged(e.PropertyName); }
            finally { pushing = false; }
        }
    }

    public class LayoutDocumentItem : LayoutItem
    {
        internal LayoutDocumentItem(LayoutDocument document, DockingManager manager) : base(document, manager) { }
    }

    public class LayoutAnchorableItem : LayoutItem
    {
        public static readonly DependencyProperty CanHideProperty =
            DependencyProperty.Register(nameof(CanHide), typeof(bool), typeof(LayoutAnchorableItem), new FrameworkPropertyMetadata(true,
                (d, e) => ((LayoutAnchorableItem)d).Anchorable.CanHide = (bool)e.NewValue));

        static LayoutAnchorableItem()
        {
            // Visibility set by a style shows or hides the anchorable.
            VisibilityProperty.OverrideMetadata(typeof(LayoutAnchorableItem), new FrameworkPropertyMetadata(Visibility.Visible, (d, e) =>
            {
                var item = (LayoutAnchorableItem)d;
                if ((Visibility)e.NewValue == Visibility.Visible) item.Anchorable.Show();
                else item.Anchorable.Hide();
            }));
        }

        internal LayoutAnchorableItem(LayoutAnchorable anchorable, DockingManager manager) : base(anchorable, manager)
        {
            anchorable.IsVisibleChanged += (s, e) => SetCurrentValue(VisibilityProperty, anchorable.IsVisible ? Visibility.Visible : Visibility.Hidden);
        }

        public LayoutAnchorable Anchorable => (LayoutAnchorable)LayoutElement;
        public bool CanHide { get => (bool)GetValue(CanHideProperty); set => SetValue(CanHideProperty, value); }
    }
}
