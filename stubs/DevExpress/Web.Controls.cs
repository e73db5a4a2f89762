// Stand-in for DevExpress ASP.NET controls (base classes, containers, buttons, labels, hidden field, navigation, upload): only the members Mohaseb calls; see README.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DevExpress.Web
{
    // Base of every control. Renders a div with the control's content and, after it, the client object
    // (dx.init: ClientInstanceName, callback id, JSProperties, ClientSideEvents). Callbacks are ASP.NET client
    // callbacks: the client posts the form with __CALLBACKID = UniqueID and __CALLBACKPARAM; the result is JSON
    // {"html": the control rendered again, "cp": JSProperties, "redirect": RedirectOnCallback's url, "error": message}.
    [ParseChildren(true), PersistChildren(false)]
    public class ASPxWebControl : WebControl, ICallbackEventHandler
    {
        internal const string RedirectUrlItemKey = "DevExpress.Web.RedirectOnCallback";
        private static string clientScript;
        private Exception callbackError;

        public ASPxWebControl() : base(HtmlTextWriterTag.Div) { }

        public string ClientInstanceName { get; set; }
        public bool ClientVisible { get; set; } = true;
        public Dictionary<string, object> JSProperties { get; } = new Dictionary<string, object>();

        public static event EventHandler CallbackError;

        internal static void RaiseCallbackError(object sender, EventArgs e) => CallbackError?.Invoke(sender, e);

        // During a callback the URL is kept for the callback result ("redirect"); otherwise it is Response.Redirect.
        public static void RedirectOnCallback(string url)
        {
            HttpContext context = HttpContext.Current;
            if (context == null)
                throw new InvalidOperationException("RedirectOnCallback needs a request");
            if (context.Handler is Page page && page.IsCallback)
                context.Items[RedirectUrlItemKey] = url;
            else
                context.Response.Redirect(url);
        }

        internal static readonly JavaScriptSerializer Json = new JavaScriptSerializer();

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (clientScript == null)
                using (StreamReader r = new StreamReader(typeof(ASPxWebControl).Assembly.GetManifestResourceStream("DevExpress.dx.js")))
                    clientScript = r.ReadToEnd();
            Page.ClientScript.RegisterClientScriptBlock(typeof(ASPxWebControl), "dx", clientScript, true);
            Page.ClientScript.GetPostBackEventReference(this, "");
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            if (!ClientVisible) Style[HtmlTextWriterStyle.Display] = "none";
            writer.AddAttribute("data-dx", GetType().Name);
            base.AddAttributesToRender(writer);
        }

        public override void RenderEndTag(HtmlTextWriter writer)
        {
            base.RenderEndTag(writer);
            writer.Write("<script>dx.init(\"" + ClientID + "\", \"" + ClientInstanceName + "\", \"" + UniqueID + "\", " + Json.Serialize(JSProperties) + ", {");
            PropertyInfo events = GetType().GetProperty("ClientSideEvents");
            object handlers = events?.GetValue(this);
            if (handlers != null)
                foreach (PropertyInfo h in handlers.GetType().GetProperties())
                    if (h.GetValue(handlers) is string code && code.Length > 0)
                        writer.Write(h.Name + ": " + code + ",");
            writer.Write("});</script>");
        }

        internal string RenderToString()
        {
            using (StringWriter s = new StringWriter())
            {
                RenderControl(new HtmlTextWriter(s));
                return s.ToString();
            }
        }

        // a callback addressed to this control: the parameter as the client sent it
        protected virtual void OnCallback(string parameter) { }

        void ICallbackEventHandler.RaiseCallbackEvent(string eventArgument)
        {
            try
            {
                OnCallback(eventArgument ?? string.Empty);
            }
            catch (Exception ex) when (!(ex is System.Threading.ThreadAbortException))
            {
                callbackError = ex;
                RaiseCallbackError(this, EventArgs.Empty);
            }
        }

        string ICallbackEventHandler.GetCallbackResult()
        {
            Dictionary<string, object> result = new Dictionary<string, object>();
            if (callbackError != null) result["error"] = callbackError.Message;
            else result["html"] = RenderToString();
            result["cp"] = JSProperties;
            result["redirect"] = Context.Items[RedirectUrlItemKey];
            return Json.Serialize(result);
        }
    }

    public class ASPxDataWebControlBase : ASPxWebControl
    {
        public virtual object DataSource { get; set; }
        public virtual string DataSourceID { get; set; }
        public event EventHandler DataBound;

        public override void DataBind()
        {
            base.DataBind();
            OnDataBound();
        }

        protected virtual void OnDataBound() => DataBound?.Invoke(this, EventArgs.Empty);

        // the data source control named by DataSourceID, looked for from this control's naming container outwards
        internal Control FindDataSourceControl()
        {
            if (string.IsNullOrEmpty(DataSourceID)) return null;
            for (Control c = NamingContainer; c != null; c = c.NamingContainer)
            {
                Control found = c.FindControl(DataSourceID);
                if (found != null) return found;
            }
            return null;
        }

        // the rows of DataSource or DataSourceID as a DataView (DataTable, DataView or a data source control's select)
        internal DataView SelectData() => ToDataView(DataSource ?? FindDataSourceControl());

        internal static DataView ToDataView(object source)
        {
            if (source is IDataSource ds)
            {
                IEnumerable rows = null;
                ds.GetView(string.Empty).Select(DataSourceSelectArguments.Empty, r => rows = r);
                source = rows;
            }
            if (source is DataTable table) return table.DefaultView;
            return source as DataView;
        }
    }

    // Content of containers (callback panel, panel, popup, splitter pane, tab page, layout item): its children are
    // ordinary controls; adding the content to a container puts it into the container's control tree.
    public class ContentControl : Control { }

    public class PanelContent : ContentControl { }
    public class PopupControlContentControl : ContentControl { }
    public class SplitterContentControl : ContentControl { }
    public class LayoutItemNestedControlContainer : ContentControl { }

    public class ContentControlCollection : Collection<ContentControl>
    {
        public ContentControlCollection(Control owner) { Owner = owner; }
        internal Control Owner { get; private set; }
        internal void SetOwner(Control owner)
        {
            Owner = owner;
            foreach (ContentControl c in this) if (c.Parent != owner) owner.Controls.Add(c);
        }
        protected override void InsertItem(int index, ContentControl item)
        {
            base.InsertItem(index, item);
            if (Owner != null && item.Parent != Owner) Owner.Controls.Add(item);
        }
    }

    public class CallbackClientSideEvents
    {
        public string Init { get; set; }
        public string BeginCallback { get; set; }
        public string EndCallback { get; set; }
        public string CallbackError { get; set; }
    }

    public class ASPxPanel : ASPxWebControl
    {
        public ASPxPanel() { PanelCollection = new ContentControlCollection(this); }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ContentControlCollection PanelCollection { get; }
    }

    public class ASPxCallbackPanel : ASPxPanel
    {
        public bool ShowLoadingPanel { get; set; } = true;
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public CallbackClientSideEvents ClientSideEvents { get; } = new CallbackClientSideEvents();
        public event CallbackEventHandlerBase Callback;
    }

    public class PopupControlClientSideEvents
    {
        public string Init { get; set; }
        public string Shown { get; set; }
        public string Closing { get; set; }
        public string CloseUp { get; set; }
    }

    public class ASPxPopupControl : ASPxWebControl
    {
        public ASPxPopupControl() { ContentCollection = new ContentControlCollection(this); }
        public bool ShowOnPageLoad { get; set; }
        public string HeaderText { get; set; }
        public bool Modal { get; set; }
        public string PopupElementID { get; set; }
        public bool ShowHeader { get; set; } = true;
        public bool ShowCloseButton { get; set; } = true;
        public bool AllowDragging { get; set; }
        public string CloseAction { get; set; }
        public string PopupHorizontalAlign { get; set; }
        public string PopupVerticalAlign { get; set; }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ContentControlCollection ContentCollection { get; }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public PopupControlClientSideEvents ClientSideEvents { get; } = new PopupControlClientSideEvents();
    }

    // shown by the client script while a callback runs
    public class ASPxLoadingPanel : ASPxWebControl
    {
        public string Text { get; set; }
        public bool Modal { get; set; }
        public string ContainerElementID { get; set; }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            CssClass = "dx-loading";
            Style[HtmlTextWriterStyle.Display] = "none";
            base.AddAttributesToRender(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer) => writer.WriteEncodedText(Text ?? "جار التحميل…");
    }

    [ParseChildren(true)]
    public class SplitterPane
    {
        public SplitterPane() { Panes = new SplitterPaneCollection(); }
        public string Name { get; set; }
        public Unit Size { get; set; }
        public bool Collapsed { get; set; }
        public bool ShowCollapseBackwardButton { get; set; }
        public bool ShowCollapseForwardButton { get; set; }
        public string ContentUrl { get; set; }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public SplitterPaneCollection Panes { get; }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ContentControlCollection ContentCollection { get; } = new ContentControlCollection(null);
    }

    public class SplitterPaneCollection : Collection<SplitterPane>
    {
        public SplitterPane FindByName(string name)
        {
            foreach (SplitterPane p in this) if (p.Name == name) return p;
            return null;
        }
    }

    public class ASPxSplitter : ASPxWebControl
    {
        public Orientation Orientation { get; set; } = Orientation.Horizontal;
        public bool FullscreenMode { get; set; }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public SplitterPaneCollection Panes { get; } = new SplitterPaneCollection();

        protected override void OnInit(EventArgs e)
        {
            Attach(Panes);
            base.OnInit(e);
        }

        private void Attach(SplitterPaneCollection panes)
        {
            foreach (SplitterPane p in panes) { p.ContentCollection.SetOwner(this); Attach(p.Panes); }
        }
    }

    public class ASPxHint : ASPxWebControl
    {
        public string Content { get; set; }
        public string Title { get; set; }
        public string TargetSelector { get; set; }
        public string TriggerAction { get; set; }
        public string Position { get; set; }
    }

    public class ASPxHiddenField : ASPxWebControl
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public bool SyncWithServer { get; set; } = true;
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public CallbackClientSideEvents ClientSideEvents { get; } = new CallbackClientSideEvents();

        public void Set(string key, object value) => values[key] = value;
        public object Get(string key) => values.TryGetValue(key, out object v) ? v : null;
        public bool Contains(string key) => values.ContainsKey(key);
        public bool TryGet(string key, out object value) => values.TryGetValue(key, out value);
        internal Dictionary<string, object> Values => values;
    }

    public class ASPxLabel : ASPxEditBase
    {
        public string Text { get; set; }
        public string AssociatedControlID { get; set; }
        public bool EncodeHtml { get; set; } = true;
        public override object Value { get => Text; set => Text = value?.ToString(); }
    }

    public class ASPxHyperLink : ASPxEditBase
    {
        public string Text { get; set; }
        public string NavigateUrl { get; set; }
        public string Target { get; set; }
        public string ImageUrl { get; set; }
        public override object Value { get => NavigateUrl; set => NavigateUrl = value?.ToString(); }
    }

    public class ButtonClientSideEvents
    {
        public string Init { get; set; }
        public string Click { get; set; }
    }

    public class ASPxButton : ASPxWebControl
    {
        public string Text { get; set; }
        public bool AutoPostBack { get; set; } = true;
        public bool UseSubmitBehavior { get; set; } = true;
        public bool CausesValidation { get; set; } = true;
        public string ValidationGroup { get; set; }
        public string CommandName { get; set; }
        public string CommandArgument { get; set; }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ButtonClientSideEvents ClientSideEvents { get; } = new ButtonClientSideEvents();
        public event EventHandler Click;
        public event CommandEventHandler Command;
    }

    [ParseChildren(true)]
    public class LayoutItemBase
    {
        public string Name { get; set; }
        public string Caption { get; set; }
        public bool Visible { get; set; } = true;
        public bool ClientVisible { get; set; } = true;
        public int ColSpan { get; set; } = 1;
        public int VisibleIndex { get; set; } = -1;
        public LayoutGroupBase ParentGroup { get; internal set; }
    }

    public class LayoutItem : LayoutItemBase
    {
        private readonly ContentControlCollection nested = new ContentControlCollection(null);

        public string FieldName { get; set; }
        public bool ShowCaption { get; set; } = true;
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ContentControlCollection LayoutItemNestedControlCollection => nested;

        public Control GetNestedControl()
        {
            foreach (ContentControl content in nested)
                foreach (Control c in content.Controls)
                    if (!(c is LiteralControl)) return c;
            return null;
        }
    }

    public class EmptyLayoutItem : LayoutItemBase { }

    public class LayoutGroupBase : LayoutItemBase
    {
        public LayoutGroupBase() { Items = new LayoutItemCollection(this); }
        public int ColCount { get; set; } = 1;
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public LayoutItemCollection Items { get; }
    }

    public class LayoutGroup : LayoutGroupBase
    {
        public bool ShowCaption { get; set; } = true;
    }

    public class LayoutItemCollection : Collection<LayoutItemBase>
    {
        private readonly LayoutGroupBase owner;
        public LayoutItemCollection(LayoutGroupBase owner) { this.owner = owner; }
        protected override void InsertItem(int index, LayoutItemBase item)
        {
            base.InsertItem(index, item);
            item.ParentGroup = owner;
        }
        public LayoutItemBase FindByName(string name)
        {
            foreach (LayoutItemBase i in this) if (i.Name == name) return i;
            return null;
        }
    }

    public class FormLayoutAdaptivitySettings
    {
        public FormLayoutAdaptivityMode AdaptivityMode { get; set; }
        public int SwitchToSingleColumnAtWindowInnerWidth { get; set; }
    }

    public class ASPxFormLayout : ASPxDataWebControlBase
    {
        private readonly LayoutGroup root = new LayoutGroup();

        public int ColCount { get => root.ColCount; set => root.ColCount = value; }
        public bool RightToLeft { get; set; }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public LayoutItemCollection Items => root.Items;
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public FormLayoutAdaptivitySettings SettingsAdaptivity { get; } = new FormLayoutAdaptivitySettings();
        public event LayoutItemDataBoundEventHandler LayoutItemDataBound;

        public LayoutItemBase FindItemOrGroupByName(string name) => Find(root.Items, name);

        private static LayoutItemBase Find(LayoutItemCollection items, string name)
        {
            foreach (LayoutItemBase item in items)
            {
                if (item.Name == name) return item;
                if (item is LayoutGroupBase group)
                {
                    LayoutItemBase found = Find(group.Items, name);
                    if (found != null) return found;
                }
            }
            return null;
        }

        protected override void OnInit(EventArgs e)
        {
            Attach(root.Items);
            base.OnInit(e);
        }

        private void Attach(LayoutItemCollection items)
        {
            foreach (LayoutItemBase item in items)
            {
                if (item is LayoutItem li) li.LayoutItemNestedControlCollection.SetOwner(this);
                if (item is LayoutGroupBase g) Attach(g.Items);
            }
        }
    }

    public class TabPageBadge
    {
        public string Text { get; set; }
        public string IconCssClass { get; set; }
    }

    [ParseChildren(true)]
    public class TabPage
    {
        public TabPage() { ContentCollection = new ContentControlCollection(null); }
        public string Name { get; set; }
        public string Text { get; set; }
        public bool Visible { get; set; } = true;
        public bool ClientVisible { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public TabPageBadge Badge { get; } = new TabPageBadge();
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ContentControlCollection ContentCollection { get; }
        public ControlCollection Controls
        {
            get
            {
                if (ContentCollection.Count == 0) ContentCollection.Add(new ContentControl());
                return ContentCollection[0].Controls;
            }
        }
    }

    public class TabPageCollection : Collection<TabPage>
    {
        private readonly ASPxPageControl owner;
        public TabPageCollection(ASPxPageControl owner) { this.owner = owner; }
        protected override void InsertItem(int index, TabPage item)
        {
            base.InsertItem(index, item);
            if (owner != null) item.ContentCollection.SetOwner(owner);
        }
        public TabPage FindByName(string name)
        {
            foreach (TabPage p in this) if (p.Name == name) return p;
            return null;
        }
    }

    public class TabControlClientSideEvents
    {
        public string Init { get; set; }
        public string ActiveTabChanging { get; set; }
        public string ActiveTabChanged { get; set; }
        public string EndCallback { get; set; }
    }

    public class ASPxPageControl : ASPxWebControl
    {
        public ASPxPageControl() { TabPages = new TabPageCollection(this); }
        public int ActiveTabIndex { get; set; }
        public bool AutoPostBack { get; set; }
        public bool EnableCallBacks { get; set; }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public TabPageCollection TabPages { get; }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public TabControlClientSideEvents ClientSideEvents { get; } = new TabControlClientSideEvents();
        public event TabControlCancelEventHandler ActiveTabChanging;
    }

    [ParseChildren(true)]
    public class MenuItem
    {
        public MenuItem() { Items = new MenuItemCollection(); }
        public MenuItem(string text) : this() { Text = text; }
        public MenuItem(string text, string name) : this(text) { Name = name; }

        public string Name { get; set; }
        public string Text { get; set; }
        public string NavigateUrl { get; set; }
        public string Target { get; set; }
        public string ToolTip { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public bool ClientVisible { get; set; } = true;
        public bool BeginGroup { get; set; }
        public string IconCssClass { get; set; }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public MenuItemCollection Items { get; }
        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(MenuItemTemplateContainer))]
        public ITemplate Template { get; set; }
    }

    public class MenuItemCollection : Collection<MenuItem>
    {
        public MenuItem Add(string text) { MenuItem i = new MenuItem(text); Add(i); return i; }
        public MenuItem Add(string text, string name) { MenuItem i = new MenuItem(text, name); Add(i); return i; }
        public MenuItem FindByName(string name)
        {
            foreach (MenuItem i in this) if (i.Name == name) return i;
            return null;
        }
    }

    public class MenuItemTemplateContainer : Control, INamingContainer
    {
        public MenuItemTemplateContainer(MenuItem item) { Item = item; }
        public MenuItem Item { get; }
    }

    public class MenuClientSideEvents
    {
        public string Init { get; set; }
        public string ItemClick { get; set; }
        public string PopUp { get; set; }
        public string CloseUp { get; set; }
    }

    // A horizontal menu: its items come from the markup or, with DataSourceID, from a site map data source or an
    // XmlDataSource (attributes Text, Name, NavigateUrl), bound when the control is initialised (ItemDataBound per item).
    // An item holding a template shows it as its drop-down.
    public class ASPxMenu : ASPxDataWebControlBase
    {
        public ASPxMenu() { Items = new MenuItemCollection(); }
        public bool AutoPostBack { get; set; }
        public Orientation Orientation { get; set; } = Orientation.Horizontal;
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public MenuItemCollection Items { get; }
        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(MenuItemTemplateContainer))]
        public ITemplate ItemTemplate { get; set; }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public MenuClientSideEvents ClientSideEvents { get; } = new MenuClientSideEvents();
        public event MenuItemEventHandler ItemClick;
        public event MenuItemEventHandler ItemDataBound;

        private readonly Dictionary<MenuItem, MenuItemTemplateContainer> templates = new Dictionary<MenuItem, MenuItemTemplateContainer>();

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            Control source = FindDataSourceControl();
            if (source is ASPxSiteMapDataSource siteMap)
                foreach (SiteMapNode node in siteMap.GetNodes()) BindItem(new MenuItem(node.Title, node.Url) { NavigateUrl = node.Url });
            else if (source is XmlDataSource xml)
                foreach (System.Xml.XmlElement node in xml.GetXmlDocument().SelectNodes(string.IsNullOrEmpty(xml.XPath) ? "/*/*" : xml.XPath))
                    BindItem(new MenuItem(node.GetAttribute("Text"), node.GetAttribute("Name")) { NavigateUrl = node.GetAttribute("NavigateUrl") });
            foreach (MenuItem item in Items)
            {
                ITemplate template = item.Template ?? ItemTemplate;
                if (template == null) continue;
                MenuItemTemplateContainer container = new MenuItemTemplateContainer(item);
                template.InstantiateIn(container);
                Controls.Add(container);
                container.DataBind();
                templates[item] = container;
            }
        }

        private void BindItem(MenuItem item)
        {
            Items.Add(item);
            ItemDataBound?.Invoke(this, new MenuItemEventArgs(item));
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.Write("<ul class=\"nav\">");
            foreach (MenuItem item in Items)
            {
                if (!item.Visible) continue;
                templates.TryGetValue(item, out MenuItemTemplateContainer container);
                writer.Write("<li class=\"nav-item dx-menu-item" + (item.Enabled ? "" : " disabled") + "\"" + (item.ClientVisible ? "" : " style=\"display:none\"") + ">");
                writer.Write("<a class=\"nav-link" + (item.Enabled ? "" : " disabled") + "\" href=\"" + HttpUtility.HtmlAttributeEncode(item.Enabled && !string.IsNullOrEmpty(item.NavigateUrl) ? ResolveUrl(item.NavigateUrl) : "#") + "\">");
                writer.WriteEncodedText(item.Text ?? string.Empty);
                writer.Write("</a>");
                if (item.Enabled && container != null)
                {
                    writer.Write("<div class=\"dx-menu-drop\">");
                    container.RenderControl(writer);
                    writer.Write("</div>");
                }
                writer.Write("</li>");
            }
            writer.Write("</ul>");
        }
    }

    // the nodes under StartingNodeUrl (the root when empty) of the site map
    public class ASPxSiteMapDataSource : SiteMapDataSource
    {
        internal SiteMapNodeCollection GetNodes()
        {
            SiteMapProvider provider = string.IsNullOrEmpty(SiteMapProvider) ? SiteMap.Provider : SiteMap.Providers[SiteMapProvider];
            SiteMapNode start = string.IsNullOrEmpty(StartingNodeUrl) ? provider.RootNode : provider.FindSiteMapNode(StartingNodeUrl);
            if (start == null) return new SiteMapNodeCollection();
            return ShowStartingNode ? new SiteMapNodeCollection(start) : start.ChildNodes;
        }
    }

    // the site map data source's nodes as nested lists of links
    public class ASPxSiteMapControl : ASPxDataWebControlBase
    {
        public int MaximumDisplayLevels { get; set; }
        public int ColumnCount { get; set; }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            ASPxSiteMapDataSource source = (DataSource ?? FindDataSourceControl()) as ASPxSiteMapDataSource;
            if (source != null) RenderNodes(writer, source.GetNodes(), 1);
        }

        private void RenderNodes(HtmlTextWriter writer, SiteMapNodeCollection nodes, int level)
        {
            writer.Write("<ul class=\"dx-sitemap\">");
            foreach (SiteMapNode node in nodes)
            {
                writer.Write("<li><a href=\"" + HttpUtility.HtmlAttributeEncode(ResolveUrl(node.Url)) + "\">");
                writer.WriteEncodedText(node.Title);
                writer.Write("</a>");
                if (node.HasChildNodes && (MaximumDisplayLevels <= 0 || level < MaximumDisplayLevels)) RenderNodes(writer, node.ChildNodes, level + 1);
                writer.Write("</li>");
            }
            writer.Write("</ul>");
        }
    }

    [ParseChildren(true)]
    public class TreeViewNode
    {
        public TreeViewNode() { Nodes = new TreeViewNodeCollection(); }
        public TreeViewNode(string text, string name) : this() { Text = text; Name = name; }
        public string Name { get; set; }
        public string Text { get; set; }
        public string NavigateUrl { get; set; }
        public bool Expanded { get; set; }
        public bool Enabled { get; set; } = true;
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public TreeViewNodeCollection Nodes { get; }
    }

    public class TreeViewVirtualNode : TreeViewNode
    {
        public TreeViewVirtualNode(string name, string text) : base(text, name) { }
        public bool IsLeaf { get; set; }
    }

    public class TreeViewNodeCollection : Collection<TreeViewNode>
    {
        public TreeViewNode FindByName(string name)
        {
            foreach (TreeViewNode n in this) if (n.Name == name) return n;
            return null;
        }
    }

    public class TreeViewClientSideEvents
    {
        public string Init { get; set; }
        public string NodeClick { get; set; }
        public string ExpandedChanged { get; set; }
        public string ExpandedChanging { get; set; }
    }

    public class ASPxTreeView : ASPxDataWebControlBase
    {
        public bool AllowSelectNode { get; set; }
        public bool EnableCallBacks { get; set; }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public TreeViewNodeCollection Nodes { get; } = new TreeViewNodeCollection();
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public TreeViewClientSideEvents ClientSideEvents { get; } = new TreeViewClientSideEvents();
        public event TreeViewVirtualModeCreateChildrenEventHandler VirtualModeCreateChildren;
        public event TreeViewNodeCancelEventHandler ExpandedChanging;

        public void ExpandAll() => SetExpanded(Nodes, true);
        public void CollapseAll() => SetExpanded(Nodes, false);

        public void RefreshVirtualTree() =>
            throw new NotImplementedException("stand-in: ASPxTreeView.RefreshVirtualTree, comes with tree virtual mode");

        private static void SetExpanded(TreeViewNodeCollection nodes, bool expanded)
        {
            foreach (TreeViewNode n in nodes) { n.Expanded = expanded; SetExpanded(n.Nodes, expanded); }
        }
    }

    public class UploadedFile
    {
        private readonly HttpPostedFile posted;
        public UploadedFile(HttpPostedFile posted) { this.posted = posted; IsValid = posted != null && posted.ContentLength > 0; }
        public string FileName => posted == null ? string.Empty : System.IO.Path.GetFileName(posted.FileName);
        public long ContentLength => posted == null ? 0 : posted.ContentLength;
        public string ContentType => posted?.ContentType;
        public System.IO.Stream FileContent => posted?.InputStream;
        public bool IsValid { get; set; }
        public bool HasFile => posted != null && posted.ContentLength > 0;
        public void SaveAs(string fileName) => posted.SaveAs(fileName);
        public void SaveAs(string fileName, bool allowOverwrite)
        {
            if (!allowOverwrite && System.IO.File.Exists(fileName)) throw new System.IO.IOException(fileName + " exists");
            posted.SaveAs(fileName);
        }
    }

    public class UploadControlValidationSettings
    {
        public string AllowedFileExtensions { get; set; }
        public long MaxFileSize { get; set; }
    }

    public class UploadControlClientSideEvents
    {
        public string Init { get; set; }
        public string FileUploadComplete { get; set; }
        public string FilesUploadComplete { get; set; }
        public string FilesUploadStart { get; set; }
        public string TextChanged { get; set; }
    }

    public class ASPxUploadControl : ASPxWebControl
    {
        public bool ShowUploadButton { get; set; }
        public bool ShowProgressPanel { get; set; }
        public string UploadMode { get; set; }
        public bool AutoStartUpload { get; set; }
        public string NullText { get; set; }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public UploadControlValidationSettings ValidationSettings { get; } = new UploadControlValidationSettings();
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public UploadControlClientSideEvents ClientSideEvents { get; } = new UploadControlClientSideEvents();
        public event FileUploadCompleteEventHandler FileUploadComplete;
    }

    public class ASPxPager : ASPxWebControl
    {
        public int PageIndex { get; set; }
        public int ItemCount { get; set; }
        public int ItemsPerPage { get; set; } = 10;
        public int PageCount => ItemsPerPage <= 0 ? 0 : (ItemCount + ItemsPerPage - 1) / ItemsPerPage;
        public event EventHandler PageIndexChanged;
    }
}
