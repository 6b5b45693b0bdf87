// Stand-in for AvalonDock: XmlLayoutSerializer (AvalonDock.Layout.Serialization). Writes a DockingManager's
// LayoutRoot as XML (one element per layout class, its settable simple properties as attributes) and reads it
// back with System.Xml, asking the callback for each content's view model. Written from the project's callers.
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;

namespace AvalonDock.Layout.Serialization
{
    public class LayoutSerializationCallbackEventArgs(LayoutContent model, object? previousContent) : CancelEventArgs
    {
        public LayoutContent Model { get; } = model;
        public object? Content { get; set; } = previousContent;
    }

    public class XmlLayoutSerializer(DockingManager manager)
    {
        private static readonly Type[] LayoutTypes =
        [
            typeof(LayoutPanel), typeof(LayoutAnchorablePaneGroup), typeof(LayoutDocumentPaneGroup), typeof(LayoutAnchorablePane),
            typeof(LayoutDocumentPane), typeof(LayoutAnchorable), typeof(LayoutDocument), typeof(LayoutAnchorGroup),
            typeof(LayoutAnchorableFloatingWindow), typeof(LayoutDocumentFloatingWindow),
        ];
        private static readonly HashSet<string> Skipped = [nameof(LayoutContent.Content), nameof(LayoutContent.IsActive), nameof(LayoutContent.ToolTip)];
        private static readonly string[] Sides = [nameof(LayoutRoot.TopSide), nameof(LayoutRoot.RightSide), nameof(LayoutRoot.LeftSide), nameof(LayoutRoot.BottomSide)];

        public DockingManager Manager { get; } = manager;
        public event EventHandler<LayoutSerializationCallbackEventArgs>? LayoutSerializationCallback;

        // ---- writing ------------------------------------------------------------------------------

        public void Serialize(TextWriter writer)
        {
            var root = Manager.Layout;
            var element = new XElement(nameof(LayoutRoot));
            if (root.RootPanel is not null) element.Add(Write(root.RootPanel, nameof(LayoutRoot.RootPanel)));
            foreach (var side in Sides)
            {
                var value = (LayoutAnchorSide?)typeof(LayoutRoot).GetProperty(side)!.GetValue(root);
                var sideElement = new XElement(side);
                foreach (var group in value?.Children ?? []) sideElement.Add(Write(group));
                element.Add(sideElement);
            }
            element.Add(new XElement(nameof(LayoutRoot.FloatingWindows), root.FloatingWindows.Select(w => Write(w))));
            element.Add(new XElement(nameof(LayoutRoot.Hidden), root.Hidden.Select(a => Write(a))));
            new XDocument(new XDeclaration("1.0", "utf-16", null), element).Save(writer);
        }

        private static XElement Write(ILayoutElement layout, string? name = null)
        {
            var element = new XElement(name ?? layout.GetType().Name);
            var defaults = Activator.CreateInstance(layout.GetType())!;
            foreach (var property in SimpleProperties(layout.GetType()))
            {
                var value = property.GetValue(layout);
                if (Equals(value, property.GetValue(defaults)) || value is null) continue;
                element.SetAttributeValue(property.Name, TypeDescriptor.GetConverter(property.PropertyType).ConvertToInvariantString(value));
            }
            if (layout is ILayoutContainer container)
                foreach (var child in container.Children) element.Add(Write(child));
            return element;
        }

        private static IEnumerable<PropertyInfo> SimpleProperties(Type type)
            => type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.CanWrite && p.GetSetMethod() is not null && !Skipped.Contains(p.Name)
                    && (p.PropertyType.IsPrimitive || p.PropertyType.IsEnum || p.PropertyType == typeof(string) || p.PropertyType == typeof(GridLength)));

        // ---- reading ------------------------------------------------------------------------------

        public void Deserialize(TextReader reader) => Deserialize(XElement.Load(reader));

        private void Deserialize(XElement element)
        {
            var root = new LayoutRoot();
            root.RootPanel = element.Element(nameof(LayoutRoot.RootPanel)) is { } panel ? (LayoutPanel)Read(panel, typeof(LayoutPanel)) : null;
            foreach (var side in Sides)
            {
                var value = new LayoutAnchorSide();
                foreach (var group in element.Element(side)?.Elements() ?? []) if (TryRead(group) is LayoutAnchorGroup g) value.Children.Add(g);
                typeof(LayoutRoot).GetProperty(side)!.SetValue(root, value);
            }
            foreach (var w in element.Element(nameof(LayoutRoot.FloatingWindows))?.Elements() ?? [])
                if (TryRead(w) is LayoutFloatingWindow fw) root.FloatingWindows.Add(fw);
            foreach (var h in element.Element(nameof(LayoutRoot.Hidden))?.Elements() ?? [])
                if (TryRead(h) is LayoutAnchorable a) root.Hidden.Add(a);

            // Each content gets its view model from the callback; without a callback, the current layout's
            // content with the same ContentId is kept.
            var previous = Manager.Layout?.Descendents().OfType<LayoutContent>().Where(c => c.ContentId is not null)
                .GroupBy(c => c.ContentId!).ToDictionary(g => g.Key, g => g.First().Content) ?? [];
            foreach (var content in root.Descendents().OfType<LayoutContent>().ToList())
            {
                var args = new LayoutSerializationCallbackEventArgs(content, content.ContentId is null ? null : previous.GetValueOrDefault(content.ContentId));
                LayoutSerializationCallback?.Invoke(this, args);
                if (args.Cancel || args.Content is null) content.Parent?.RemoveChild(content);
                else content.Content = args.Content;
            }
            Manager.Layout = root;
        }

        private static ILayoutElement? TryRead(XElement element)
            => LayoutTypes.FirstOrDefault(t => t.Name == element.Name.LocalName) is { } type ? Read(element, type) : null;

        private static ILayoutElement Read(XElement element, Type type)
        {
            var layout = (ILayoutElement)Activator.CreateInstance(type)!;
            var properties = SimpleProperties(type).ToDictionary(p => p.Name);
            foreach (var attribute in element.Attributes())
            {
                if (!properties.TryGetValue(attribute.Name.LocalName, out var property)) continue;
                // An attribute that does not convert is skipped, and the property keeps its
                // default. AvalonDock's own reader throws on such a value instead.
                try { property.SetValue(layout, TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(attribute.Value)); }
                catch (Exception ex) when (ex is FormatException or NotSupportedException or ArgumentException) { }
            }
            switch (layout)
            {
                case LayoutAnchorableFloatingWindow w:
                    if (element.Elements().FirstOrDefault() is { } ag) w.RootPanel = (LayoutAnchorablePaneGroup)Read(ag, typeof(LayoutAnchorablePaneGroup));
                    break;
                case LayoutDocumentFloatingWindow w:
                    if (element.Elements().FirstOrDefault() is { } dg) w.RootPanel = (LayoutDocumentPaneGroup)Read(dg, typeof(LayoutDocumentPaneGroup));
                    break;
                case IChildList list:
                    var itemType = list.Items.GetType().GetGenericArguments()[0];
                    foreach (var child in element.Elements())
                        if (TryRead(child) is { } c && itemType.IsInstanceOfType(c)) list.Items.Add(c);
                    break;
            }
            return layout;
        }
    }
}
