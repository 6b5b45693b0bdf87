/*
 * Bridges an AvalonDock DockingManager and the rest of the program. A LayoutService instance is
 * attached to a manager through the Service attached property. Once attached, it serializes the
 * layout to XML, restores it from XML, and shows, activates, floats or reorders content by
 * ContentId. Before loading or resetting, saved XML is repaired by FixLayoutXml so its ContentIds
 * match the scene GUIDs and anchorable ids the caller passes in. During a load, content objects
 * come from ContentResolving subscribers, and the result reports for each ContentId whether it is
 * hidden and whether no content was supplied.
 */
using System.Runtime.CompilerServices;
using System.Windows;

namespace YukkuriMovieMaker.Views.Dock
{
    /// <summary>
    /// DockingManagerに対してXMLの配置取得、配置XML読み込みの機能を提供する
    /// </summary>
    internal class LayoutService
    {
        /// <summary>
        /// Attached property whose change callback wires the service to the element it is set on;
        /// it only gets a manager when set on a DockingManager, and any other element leaves
        /// Manager null.
        /// </summary>
        public static readonly DependencyProperty ServiceProperty
           = DependencyProperty.RegisterAttached(
               "Service",
               typeof(LayoutService),
               typeof(LayoutService),
               new PropertyMetadata(null, OnServiceChanged));

        public static LayoutService GetService(DependencyObject obj) =>
            (LayoutService)obj.GetValue(ServiceProperty);

        public static void SetService(DependencyObject obj, LayoutService value) =>
            obj.SetValue(ServiceProperty, value);

        private static void OnServiceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Detaching the previous service first keeps it from acting on a manager it no longer
            // belongs to.
            if (e.OldValue is LayoutService old)
                old.Manager = null;

            // The cast yields null when d is not a DockingManager.
            if (e.NewValue is LayoutService @new)
                @new.Manager = d as AvalonDock.DockingManager;
        }

        /// <summary>
        /// Set by OnServiceChanged and null until the service is attached; the layout operations
        /// below treat null as nothing to do.
        /// </summary>
        public AvalonDock.DockingManager? Manager { get; set; }

        /// <summary>
        /// 配置XMLを取得する
        /// </summary>
        public bool TryGetLayoutXml(out string? xml)
        {
            xml = null;
            // Without a manager or a layout there is nothing to serialize, so xml stays null and
            // false is returned.
            if (Manager is null || Manager.Layout is null)
                return false;

            using StringWriter stringWriter = new();
            new AvalonDock.Layout.Serialization.XmlLayoutSerializer(Manager).Serialize(stringWriter);
            xml = stringWriter.ToString();
            return true;
        }

        public void UpdateLayout()
        {
            if (Manager is null)
                return;

            // Queued at Loaded priority rather than run now, so the measure pass is invalidated
            // after pending dispatcher work at higher priorities; Manager is read again when the
            // action runs.
            Application.Current.Dispatcher.BeginInvoke(
                new Action(() => Manager.InvalidateMeasure()),
                System.Windows.Threading.DispatcherPriority.Loaded);
        }

        /// <summary>
        /// 配置XMLから再配置する
        /// </summary>
        public bool TryLoadLayoutXml(string xml, Guid[] sceneGuids, string[] anchorableContentIds, out LayoutItemVisibility[]? visibilities)
        {
            // Stays null on every false return, including when an exception is caught.
            visibilities = null;

            if (Manager is null || string.IsNullOrEmpty(xml))
                return false;

            try
            {
                // Deserialization and the visibility scan below both read the repaired text, not
                // the caller's original.
                xml = FixLayoutXml(xml, sceneGuids, anchorableContentIds);

                HashSet<string> missingContentIds = [];

                AvalonDock.Layout.Serialization.XmlLayoutSerializer serializer = new(Manager);
                // Called for each content item the serializer restores. A ContentResolving
                // subscriber supplies the object for the ContentId; when none does, the item is
                // cancelled and its id recorded as missing.
                serializer.LayoutSerializationCallback += (s, e) =>
                {
                    var arg = new ContentResolvingEventArgs()
                    {
                        ContentId = e.Model.ContentId!
                    };
                    ContentResolving?.Invoke(this, arg);
                    if (arg.Content is not null)
                        e.Content = arg.Content;
                    else
                    {
                        missingContentIds.Add(e.Model.ContentId!);
                        e.Cancel = true;
                    }
                };

                using (var stringReader = new StringReader(xml))
                    serializer.Deserialize(stringReader);

                // The repaired XML is parsed a second time to list every LayoutAnchorable and
                // LayoutDocument ContentId, regardless of which items the serializer kept.
                var root = System.Xml.Linq.XElement.Parse(xml);
                var tagNames = new[] { "LayoutAnchorable", "LayoutDocument" };
                var contentIds = tagNames
                    .SelectMany(t => root.Descendants(t))
                    .Select(e => e.Attribute("ContentId")?.Value)
                    .Where(id => id is not null)
                    .ToHashSet()!;
                // Only a Hidden element directly under the root counts, and an id found anywhere
                // beneath it is reported as not visible.
                var hidden = root.Element("Hidden");
                var hiddenContentIds = tagNames
                    .SelectMany(t => hidden?.Descendants(t) ?? [])
                    .Select(e => e.Attribute("ContentId")?.Value)
                    .Where(id => id is not null)
                    .ToHashSet()!;
                // Example: ids a and b, with b under Hidden and a cancelled in the callback, give
                // (a, visible, missing) and (b, hidden, not missing).
                visibilities = contentIds.Select(id => new LayoutItemVisibility(id!, !hiddenContentIds.Contains(id), missingContentIds.Contains(id!))).ToArray();

                return true;
            }
            catch (Exception ex)
            {
                // Any failure in repair, parsing or deserialization is logged together with the
                // XML and reported as false.
                Commons.Log.Default.Write("Failed to load layout xml.\r\n" + xml, ex);
                return false;
            }
        }

        /// <summary>
        /// Repairs the XML the same way a load does, then overwrites the floating and auto-hide
        /// geometry of every content, pane and pane group element with the fixed defaults.
        /// </summary>
        internal static string ResetWindowState(string layoutXml, Guid[] sceneGuids, string[] anchorableContentIds)
        {
            layoutXml = FixLayoutXml(layoutXml, sceneGuids, anchorableContentIds);
            var root = System.Xml.Linq.XElement.Parse(layoutXml);
            var tagNames = new[]
            {
                "LayoutAnchorable",
                "LayoutAnchorablePane",
                "LayoutAnchorablePaneGroup",
                "LayoutDocument",
                "LayoutDocumentPane",
                "LayoutDocumentPaneGroup",
            };
            foreach (var element in tagNames.SelectMany(t => root.Descendants(t)))
                SetDefaultAttribute(element);
            // The edited tree is returned, so it carries the reset sizes and positions.
            return root.ToString();
        }

        /// <summary>
        /// Writes the same values to whatever element it is given, overwriting existing ones:
        /// floating size 600 by 400, floating position NaN, and auto-hide size 300 by 300.
        /// </summary>
        private static void SetDefaultAttribute(System.Xml.Linq.XElement element)
        {
            element.SetAttributeValue("FloatingWidth", "600");
            element.SetAttributeValue("FloatingHeight", "400");
            element.SetAttributeValue("FloatingLeft", "NaN");
            element.SetAttributeValue("FloatingTop", "NaN");
            element.SetAttributeValue("AutoHideWidth", "300");
            element.SetAttributeValue("AutoHideHeight", "300");
        }

        /// <summary>
        /// The steps run in a fixed order. Unsupported flags are stripped first, then duplicate or
        /// id-less content is removed, and only then are document and anchorable ids matched to the
        /// caller's lists, so the later steps see only unique ids.
        /// </summary>
        private static string FixLayoutXml(string xml, Guid[] sceneGuids, string[] anchorableContentIds)
        {
            var root = System.Xml.Linq.XElement.Parse(xml);

            // Document, Anchorableで削除できるのにサポートされていないフラグを削除する
            foreach (var descendant in root.Descendants("LayoutAnchorable"))
            {
                descendant.Attribute("CanClose")?.Remove();
                descendant.Attribute("CanHide")?.Remove();
                // CanShowOnHover is forced to False on every anchorable rather than removed.
                descendant.SetAttributeValue("CanShowOnHover", "False");
            }
            foreach (var descendant in root.Descendants("LayoutDocument"))
            {
                descendant.Attribute("CanClose")?.Remove();
            }

            // ContentIdの整合性
            HashSet<string> exists = new();
            // ToList snapshots the matches, because removing elements while enumerating
            // Descendants would disturb the enumeration. The set is shared with the document loop
            // and anchorables are checked first, so a document that reuses an anchorable's id is
            // the one removed.
            foreach (var descendant in root.Descendants("LayoutAnchorable").ToList())
            {
                var id = descendant.Attribute("ContentId")?.Value;
                if (id is null || !exists.Add(id))
                    descendant.Remove();
            }
            foreach (var descendant in root.Descendants("LayoutDocument").ToList())
            {
                var id = descendant.Attribute("ContentId")?.Value;
                if (id is null || !exists.Add(id))
                    descendant.Remove();
            }

            // LayoutDocumentのGUIDは動的に生成されるため整合性を取る
            FixDocumentGuids(root, sceneGuids);

            // Anchorableの要素の存在を確実に存在させる
            FixAnchorableLayout(root, anchorableContentIds);

            return root.ToString();
        }

        /// <summary>
        /// Maps saved documents onto the current scene GUIDs. Example: with GUIDs A, B, C and
        /// documents A and X, where X parses as a GUID not in the list, A is kept, X is renamed to
        /// B, and C is added as a new document. A ContentId that does not parse as a GUID is left
        /// as it is.
        /// </summary>
        private static void FixDocumentGuids(System.Xml.Linq.XElement root, Guid[] documentGuids)
        {
            var documents = root.Descendants("LayoutDocument").ToArray();
            List<Guid> remaining = new(documentGuids);
            foreach (var document in documents)
            {
                string? contentId = document.Attribute("ContentId")?.Value;
                if (contentId is null || !Guid.TryParse(contentId, out var guid) || remaining.Remove(guid))
                    continue;

                // 残りのGUIDが存在していたらコンテンツ側をIDを差し替える
                if (remaining.Count > 0)
                {
                    Guid newGuid = remaining[0];
                    remaining.RemoveAt(0);
                    document.SetAttributeValue("ContentId", newGuid.ToString());
                }
                else
                {
                    // 残りがなければゴミの状態なので削除する
                    document.Remove();
                }
            }

            // ドキュメントペインを取得して追加
            System.Xml.Linq.XElement? container = root.Descendants("LayoutDocumentPane").FirstOrDefault();
            // Without any LayoutDocumentPane, the GUIDs still unmatched get no document.
            if (container is null)
                return;
            foreach (Guid guid in remaining)
            {
                var document = new System.Xml.Linq.XElement("LayoutDocument");
                document.SetAttributeValue("ContentId", guid.ToString());
                SetDefaultAttribute(document);
                container.Add(document);
            }
        }

        /// <summary>
        /// Uses the same matching as FixDocumentGuids but with plain string ids: an unknown id
        /// takes the next unused entry of ContentIds in order, or is removed when none are left.
        /// </summary>
        private static void FixAnchorableLayout(System.Xml.Linq.XElement root, string[] ContentIds)
        {
            var anchorables = root.Descendants("LayoutAnchorable").ToArray();
            List<string> remaining = new(ContentIds);
            foreach (var anchorable in anchorables)
            {
                string? contentId = anchorable.Attribute("ContentId")?.Value;
                if (contentId is null || remaining.Remove(contentId))
                    continue;

                // 残りのContentIdが存在していたらコンテンツ側をIDを差し替える
                if (remaining.Count > 0)
                {
                    string newContentId = remaining[0];
                    remaining.RemoveAt(0);
                    anchorable.SetAttributeValue("ContentId", newContentId);
                }
                else
                {
                    // 残りがなければゴミの状態なので削除する
                    anchorable.Remove();
                }
            }

            // FloatingWindowsとHiddenを取得して追加
            var floatingWindows = root.Descendants("FloatingWindows").FirstOrDefault();
            var hidden = root.Descendants("Hidden").FirstOrDefault();
            // Unmatched ids are added only when both a FloatingWindows and a Hidden element exist.
            if (floatingWindows is null || hidden is null)
                return;
            foreach (var contentId in remaining)
            {
                // The new GUID ties together the two elements built below. It is the Id of the
                // empty floating pane and the PreviousContainerId of the hidden anchorable, so the
                // anchorable is restored hidden with that floating pane recorded as its previous
                // container at index 0.
                Guid uuid = Guid.NewGuid();

                // FloatingWindowsに追加
                {
                    var floatingWindow = new System.Xml.Linq.XElement("LayoutAnchorableFloatingWindow");
                    var group = new System.Xml.Linq.XElement("LayoutAnchorablePaneGroup");
                    var pane = new System.Xml.Linq.XElement("LayoutAnchorablePane");
                    pane.SetAttributeValue("Id", uuid.ToString());
                    SetDefaultAttribute(pane);
                    SetDefaultAttribute(group);
                    group.Add(pane);
                    floatingWindow.Add(group);
                    floatingWindows.Add(floatingWindow);
                }

                // 非表示に追加
                {
                    var hiddenAnchorable = new System.Xml.Linq.XElement("LayoutAnchorable");
                    hiddenAnchorable.SetAttributeValue("ContentId", contentId);
                    hiddenAnchorable.SetAttributeValue("PreviousContainerId", uuid.ToString());
                    hiddenAnchorable.SetAttributeValue("PreviousContainerIndex", "0");
                    SetDefaultAttribute(hiddenAnchorable);
                    hidden.Add(hiddenAnchorable);
                }
            }
        }

        /// <summary>
        /// 指定したコンテンツを表示する。
        /// コンテンツの登録については、Load/TryLoadLayoutXmlを利用したほうがよい。
        /// </summary>
        public void Show(string contentId)
        {
            // Runs Body directly on the UI thread and otherwise blocks on Dispatcher.Invoke, so
            // callers on any thread return only after the change is made.
            if (Application.Current.Dispatcher.CheckAccess()) Body();
            else Application.Current.Dispatcher.Invoke(Body);
            return;

            void Body()
            {
                if (Manager is null || Manager.Layout is null)
                    return;

                // Only anchorables are searched. The first one with a matching ContentId is used,
                // and an unknown id does nothing.
                var content = Manager.Layout.Descendents()
                    .OfType<AvalonDock.Layout.LayoutAnchorable>()
                    .FirstOrDefault(d => d.ContentId == contentId);

                if (content is null)
                    return;

                // 初期サイズが0になってるとSizeToContentできないので、適当なサイズを入れておく
                if (content.FloatingWidth == 0 || content.FloatingHeight == 0)
                {
                    content.FloatingWidth = 600;
                    content.FloatingHeight = 400;
                }

                content.Show();
            }
        }

        /// <summary>
        /// 指定したコンテンツをアクティブにする。
        /// </summary>
        public void Activate(string contentId)
        {
            if (Application.Current.Dispatcher.CheckAccess()) Body();
            else Application.Current.Dispatcher.Invoke(Body);
            return;

            void Body()
            {
                if (Manager is null || Manager.Layout is null)
                    return;

                // Documents are listed before anchorables, so when both share the ContentId the
                // document is activated.
                var content = Manager.Layout.Descendents()
                    .OfType<AvalonDock.Layout.LayoutDocument>()
                    .Cast<AvalonDock.Layout.LayoutContent>()
                    .Concat(Manager.Layout.Descendents().OfType<AvalonDock.Layout.LayoutAnchorable>())
                    .FirstOrDefault(d => d.ContentId == contentId);

                if (content is null)
                    return;

                content.IsActive = true;
            }
        }

        /// <summary>
        /// Moves the document of the given content by the given number of places within its pane (a
        /// scene moved left or right); a move past either end of the pane does nothing.
        /// </summary>
        public void MoveDocument(string contentId, int move)
        {
            var document = Manager?.Layout?.Descendents().OfType<AvalonDock.Layout.LayoutDocument>().FirstOrDefault(d => d.ContentId == contentId);
            // Example: in a pane of four documents with the target at index 2, a move of -1 puts
            // it at index 1. A move of 2 would reach index 4, past the last index 3, so nothing
            // moves. A document whose parent is not a LayoutDocumentPane is never moved.
            if (document?.Parent is AvalonDock.Layout.LayoutDocumentPane pane && pane.Children.IndexOf(document) is var index && index + move >= 0 && index + move < pane.ChildrenCount)
                pane.Children.Move(index, index + move);
        }

        /// <summary>
        /// 指定したコンテンツをフロートウィンドウにする。
        /// 基本内部的なフラグ管理のために使われるAPIであり、ユーザーからは使われない。
        /// </summary>
        public void Float(string contentId)
        {
            if (Application.Current.Dispatcher.CheckAccess()) Body();
            else Application.Current.Dispatcher.Invoke(Body);
            return;

            void Body()
            {
                if (Manager is null || Manager.Layout is null)
                    return;

                // Same lookup as Activate: documents first, then anchorables.
                var content = Manager.Layout.Descendents()
                   .OfType<AvalonDock.Layout.LayoutDocument>()
                   .Cast<AvalonDock.Layout.LayoutContent>()
                   .Concat(Manager.Layout.Descendents().OfType<AvalonDock.Layout.LayoutAnchorable>())
                   .FirstOrDefault(d => d.ContentId == contentId);

                if (content is null)
                    return;

                // 初期サイズが0になってるとSizeToContentできないので、適当なサイズを入れておく
                if (content.FloatingWidth == 0 || content.FloatingHeight == 0)
                {
                    content.FloatingWidth = 600;
                    content.FloatingHeight = 400;
                }

                content.Float();
            }
        }

        /// <summary>
        /// Raised once per content item during TryLoadLayoutXml; leaving Content null marks that
        /// item missing.
        /// </summary>
        public event EventHandler<ContentResolvingEventArgs>? ContentResolving;

        /// <summary>
        /// IsVisible is false for items under the root's Hidden element; IsMissing is true when no
        /// ContentResolving subscriber supplied content.
        /// </summary>
        public record LayoutItemVisibility(string ContentId, bool IsVisible, bool IsMissing);
    }
}
