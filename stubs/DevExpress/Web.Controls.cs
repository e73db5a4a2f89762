// Stand-in for DevExpress ASP.NET controls (base classes, containers, buttons, labels, hidden field, navigation, upload): only the members Mohaseb calls; see README.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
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
            writer.Write("<script>dx.init(\"" + ClientID + "\", \"" + ClientInstanceName + "\", \"" + CallbackTarget + "\", " + Json.Serialize(JSProperties) + ", {");
            PropertyInfo events = GetType().GetProperty("ClientSideEvents");
            object handlers = events?.GetValue(this);
            if (handlers != null)
                foreach (PropertyInfo h in handlers.GetType().GetProperties())
                    if (h.GetValue(handlers) is string code && code.Length > 0)
                        writer.Write(h.Name + ": " + code + ",");
            writer.Write("}" + (GridField == null ? "" : ", \"" + GridField + "\"") + ");</script>");
        }

        // an editor that a grid renders in one of its rows: its input carries data-field, its callbacks go through the grid
        internal string GridField { get; set; }
        internal string CallbackTarget { get => callbackTarget ?? UniqueID; set => callbackTarget = value; }
        private string callbackTarget;
        internal string PostName => GridField != null ? " data-field=\"" + Attr(GridField) + "\"" : " name=\"" + Attr(UniqueID) + "\"";
        internal static string Attr(string value) => HttpUtility.HtmlAttributeEncode(value ?? string.Empty);

        // controls that changed during another control's callback and go back with its result ({"also": {id: html}})
        internal void RenderAgainOnCallback()
        {
            if (Page == null || !Page.IsCallback) return;
            List<ASPxWebControl> list = Context.Items["dx.also"] as List<ASPxWebControl> ?? new List<ASPxWebControl>();
            if (!list.Contains(this)) list.Add(this);
            Context.Items["dx.also"] = list;
        }

        // what a callback's result holds besides html, cp and redirect
        internal virtual void AddCallbackResult(Dictionary<string, object> result) { }

        // the control whose html and cp answer the callback (an editor inside a grid row answers for the grid)
        internal ASPxWebControl CallbackAnswer { get; set; }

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
            ASPxWebControl answer = CallbackAnswer ?? this;
            if (callbackError != null) result["error"] = callbackError.Message;
            else result["html"] = answer.RenderToString();
            result["cp"] = answer.JSProperties;
            result["redirect"] = Context.Items[RedirectUrlItemKey];
            if (Context.Items["dx.also"] is List<ASPxWebControl> also)
            {
                Dictionary<string, string> html = new Dictionary<string, string>();
                foreach (ASPxWebControl c in also) if (c != this && c.Visible) html[c.ClientID] = c.RenderToString();
                result["also"] = html;
            }
            AddCallbackResult(result);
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
        internal Control FindDataSourceControl() => FindOutwards(DataSourceID);

        // a control of that ID, looked for from this control's naming container outwards
        internal Control FindOutwards(string id)
        {
            if (string.IsNullOrEmpty(id)) return null;
            for (Control c = NamingContainer; c != null; c = c.NamingContainer)
            {
                Control found = c.FindControl(id);
                if (found != null) return found;
            }
            return null;
        }

        internal DataView SelectData() => ToDataView(DataSource ?? FindDataSourceControl());

        /// <summary>
        /// Only a DataTable, a DataView, or a data source control whose view yields one of these
        /// gives rows; any other enumerable, such as a list of objects, gives null, while
        /// DevExpress controls bind to any IEnumerable.
        /// </summary>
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

        protected override void OnCallback(string parameter) => Callback?.Invoke(this, new CallbackEventArgsBase(parameter));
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
        /// <summary>
        /// Modal, PopupElementID, AllowDragging, CloseAction and the two alignments are never
        /// rendered or sent to the client, so they change nothing here; DevExpress uses them for
        /// the overlay, the element the popup attaches to, dragging, closing and positioning.
        /// </summary>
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

        // a dialog over the page, shown when ShowOnPageLoad or by the client's Show()
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            // Assigning CssClass here overwrites any class set in markup or code, whereas
            // DevExpress keeps the control's CssClass alongside its own classes.
            CssClass = "dx-popup";
            if (!ShowOnPageLoad) Style[HtmlTextWriterStyle.Display] = "none";
            base.AddAttributesToRender(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.Write("<div class=\"dx-popup-box\">");
            if (ShowHeader)
                writer.Write("<div class=\"dx-popup-header\"><span>" + HttpUtility.HtmlEncode(HeaderText ?? "") + "</span>"
                    + (ShowCloseButton ? "<button type=\"button\" class=\"close\" data-close=\"1\">&times;</button>" : "") + "</div>");
            writer.Write("<div class=\"dx-popup-body\">");
            base.RenderContents(writer);
            writer.Write("</div></div>");
        }
    }

    // shown by the client script while a callback runs
    public class ASPxLoadingPanel : ASPxWebControl
    {
        public string Text { get; set; }
        public bool Modal { get; set; }
        public string ContainerElementID { get; set; }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            // As in the popup, any CssClass given to the loading panel is replaced; Modal and
            // ContainerElementID are never rendered, unlike DevExpress, which uses them to cover
            // the page or a given element.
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

    /// <summary>
    /// With no rendering of its own the splitter writes the panes' content one after another:
    /// Orientation, FullscreenMode and each pane's Size, Collapsed, buttons and ContentUrl change
    /// nothing, whereas DevExpress lays the panes out with resizable separators and loads
    /// ContentUrl into a frame.
    /// </summary>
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

    /// <summary>
    /// Nothing but the base div is rendered, so Content, Title and TargetSelector never reach the
    /// page; DevExpress shows the hint beside the elements TargetSelector matches.
    /// </summary>
    public class ASPxHint : ASPxWebControl
    {
        public string Content { get; set; }
        public string Title { get; set; }
        public string TargetSelector { get; set; }
        public string TriggerAction { get; set; }
        public string Position { get; set; }
    }

    public class ASPxHiddenField : ASPxWebControl, IPostBackDataHandler
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public bool SyncWithServer { get; set; } = true;
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public CallbackClientSideEvents ClientSideEvents { get; } = new CallbackClientSideEvents();

        public void Set(string key, object value) => values[key] = value;
        public void Remove(string key) => values.Remove(key);
        public void Clear() => values.Clear();
        public object this[string key] { get => Get(key); set => Set(key, value); }

        // the values as JSON in one hidden input under UniqueID; the client's Set writes them back there
        bool IPostBackDataHandler.LoadPostData(string postDataKey, System.Collections.Specialized.NameValueCollection postCollection)
        {
            string posted = postCollection[postDataKey];
            if (!SyncWithServer || string.IsNullOrEmpty(posted)) return false;
            values.Clear();
            foreach (KeyValuePair<string, object> v in Json.Deserialize<Dictionary<string, object>>(posted)) values[v.Key] = v.Value;
            return false;
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent() { }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            Style[HtmlTextWriterStyle.Display] = "none";
            base.AddAttributesToRender(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer) =>
            writer.Write("<input type=\"hidden\" name=\"" + UniqueID + "\" value=\"" + Attr(Json.Serialize(values)) + "\" />");
        public object Get(string key) => values.TryGetValue(key, out object v) ? v : null;
        public bool Contains(string key) => values.ContainsKey(key);
        public bool TryGet(string key, out object value) => values.TryGetValue(key, out value);
        internal Dictionary<string, object> Values => values;
    }

    public class ASPxLabel : ASPxEditBase
    {
        public string Text { get; set; }
        /// <summary>
        /// The text is written into the base div, so AssociatedControlID has no effect, unlike
        /// DevExpress, which renders a label element pointing at that control.
        /// </summary>
        public string AssociatedControlID { get; set; }
        public bool EncodeHtml { get; set; } = true;
        public override object Value { get => Text; set => Text = value?.ToString(); }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            writer.AddStyleAttribute(HtmlTextWriterStyle.Display, ClientVisible ? "inline-block" : "none");
        }

        protected override void RenderContents(HtmlTextWriter writer) => writer.Write(EncodeHtml ? HttpUtility.HtmlEncode(Text) : Text);
    }

    public class ASPxHyperLink : ASPxEditBase
    {
        public string Text { get; set; } = string.Empty;
        public string NavigateUrl { get; set; }
        public string Target { get; set; }
        /// <summary>
        /// ImageUrl is never rendered, so the link always shows Text; DevExpress shows the image
        /// when ImageUrl is set.
        /// </summary>
        public string ImageUrl { get; set; }
        public override object Value { get => NavigateUrl; set => NavigateUrl = value?.ToString(); }

        protected override void RenderContents(HtmlTextWriter writer) =>
            writer.Write("<a href=\"" + Attr(string.IsNullOrEmpty(NavigateUrl) ? "#" : ResolveUrl(NavigateUrl)) + "\"" + (string.IsNullOrEmpty(Target) ? "" : " target=\"" + Attr(Target) + "\"")
                + ">" + HttpUtility.HtmlEncode(Text ?? "") + "</a>");
    }

    public class ButtonClientSideEvents
    {
        public string Init { get; set; }
        public string Click { get; set; }
    }

    public class ASPxButton : ASPxWebControl, IPostBackEventHandler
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

        // a click runs the client Click handler, then (AutoPostBack, e.processOnServer) posts back to Click and Command
        void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
        {
            // Click and Command are raised without any validation and UseSubmitBehavior is
            // ignored, the rendered button always being type="button"; DevExpress validates the
            // ValidationGroup first when CausesValidation is set, and submits the form when
            // UseSubmitBehavior is set.
            Click?.Invoke(this, EventArgs.Empty);
            Command?.Invoke(this, new CommandEventArgs(CommandName, CommandArgument));
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            writer.AddStyleAttribute(HtmlTextWriterStyle.Display, ClientVisible ? "inline-block" : "none");
        }

        protected override void RenderContents(HtmlTextWriter writer) =>
            writer.Write("<button type=\"button\" class=\"btn btn-primary\" data-postback=\"" + (AutoPostBack ? "1" : "") + "\"" + (IsEnabled ? "" : " disabled") + ">"
                + HttpUtility.HtmlEncode(Text ?? "") + "</button>");
    }

    [ParseChildren(true)]
    public class LayoutItemBase
    {
        public string Name { get; set; }
        public string Caption { get; set; }
        public bool Visible { get; set; } = true;
        public bool ClientVisible { get; set; } = true;
        public int ColSpan { get; set; } = 1;
        /// <summary>
        /// Items render in collection order and VisibleIndex is never read, whereas DevExpress
        /// orders form layout items by VisibleIndex.
        /// </summary>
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
        /// <summary>
        /// RightToLeft and SettingsAdaptivity are never read by this stub's rendering, unlike
        /// DevExpress, which mirrors the layout and switches to one column at the given width.
        /// </summary>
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

        // what the code sets on the first request and later requests keep: the named items' captions and client visibility
        protected override object SaveViewState() =>
            new Pair(base.SaveViewState(), Named(root.Items).Select(i => i.Name + "|" + i.ClientVisible + "|" + i.Caption).ToArray());

        protected override void LoadViewState(object savedState)
        {
            Pair state = (Pair)savedState;
            base.LoadViewState(state.First);
            foreach (string item in (string[])state.Second)
            {
                // The limit of 3 keeps any '|' inside a caption: "total|True|a|b" gives name
                // "total", ClientVisible true and caption "a|b". A caption that was null comes
                // back as an empty string, and Visible is not kept at all, unlike DevExpress view
                // state.
                string[] v = item.Split(new[] { '|' }, 3);
                LayoutItemBase found = FindItemOrGroupByName(v[0]);
                if (found == null) continue;
                found.ClientVisible = v[1] == "True";
                found.Caption = v[2];
            }
        }

        private static IEnumerable<LayoutItemBase> Named(LayoutItemCollection items) =>
            items.SelectMany(i => (i is LayoutGroupBase g ? Named(g.Items) : Enumerable.Empty<LayoutItemBase>()).Prepend(i)).Where(i => !string.IsNullOrEmpty(i.Name));

        private void Attach(LayoutItemCollection items)
        {
            foreach (LayoutItemBase item in items)
            {
                if (item is LayoutItem li) li.LayoutItemNestedControlCollection.SetOwner(this);
                if (item is LayoutGroupBase g) Attach(g.Items);
            }
        }

        // the first row of the data source into the items' editors by FieldName, LayoutItemDataBound per item
        public override void DataBind()
        {
            OnDataBinding(EventArgs.Empty);
            DataView view = SelectData();
            DataRowView row = view != null && view.Count > 0 ? view[0] : null;
            BindItems(root.Items, row);
            EnsureChildControls();
            foreach (Control c in Controls) c.DataBind();
            OnDataBound();
        }

        private void BindItems(LayoutItemCollection items, DataRowView row)
        {
            foreach (LayoutItemBase item in items)
            {
                if (item is LayoutGroupBase g) BindItems(g.Items, row);
                if (!(item is LayoutItem li) || string.IsNullOrEmpty(li.FieldName) || row == null || !row.DataView.Table.Columns.Contains(li.FieldName)) continue;
                object value = row[li.FieldName] is DBNull ? null : row[li.FieldName];
                if (li.GetNestedControl() is ASPxEditBase editor && !(editor is ASPxHyperLink)) editor.Value = value;
                LayoutItemDataBound?.Invoke(this, new LayoutItemDataBoundEventArgs(li, value));
            }
        }

        // the items in rows of ColCount columns: caption, then the nested controls
        protected override void RenderContents(HtmlTextWriter writer) => RenderItems(writer, root.Items, ColCount);

        private static void RenderItems(HtmlTextWriter writer, LayoutItemCollection items, int colCount)
        {
            writer.Write("<div class=\"form-row\">");
            foreach (LayoutItemBase item in items)
            {
                if (!item.Visible) continue;
                // Bootstrap's 12-column grid stands in for DevExpress's table layout: with
                // ColCount 3 a ColSpan of 1 gives col-md-4; with ColCount 5 it gives 12 × 1 / 5 =
                // 2 by integer division, and ColSpan 2 gives 4, so a row may not fill all 12
                // columns.
                int width = Math.Max(1, Math.Min(12, 12 * Math.Max(1, item.ColSpan) / Math.Max(1, colCount)));
                writer.Write("<div class=\"form-group col-md-" + width + "\" data-name=\"" + Attr(item.Name) + "\"" + (item.ClientVisible ? "" : " style=\"display:none\"") + ">");
                if (item is LayoutGroupBase group)
                {
                    if (!(group is LayoutGroup lg) || lg.ShowCaption && !string.IsNullOrEmpty(group.Caption)) writer.Write("<h6 class=\"dx-group\">" + HttpUtility.HtmlEncode(group.Caption) + "</h6>");
                    RenderItems(writer, group.Items, group.ColCount);
                }
                else if (item is LayoutItem li)
                {
                    if (li.ShowCaption && !string.IsNullOrEmpty(li.Caption)) writer.Write("<label>" + HttpUtility.HtmlEncode(li.Caption) + "</label>");
                    foreach (ContentControl content in li.LayoutItemNestedControlCollection) content.RenderControl(writer);
                }
                writer.Write("</div>");
            }
            writer.Write("</div>");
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

    public class ASPxPageControl : ASPxWebControl, IPostBackDataHandler
    {
        public ASPxPageControl() { TabPages = new TabPageCollection(this); }
        public int ActiveTabIndex { get; set; }
        public bool AutoPostBack { get; set; }
        /// <summary>
        /// AutoPostBack and EnableCallBacks are ignored: every visible tab's content is rendered at
        /// once and the tabs switch on the client, whereas DevExpress can post back or load a tab's
        /// content by callback when it is activated.
        /// </summary>
        public bool EnableCallBacks { get; set; }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public TabPageCollection TabPages { get; }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public TabControlClientSideEvents ClientSideEvents { get; } = new TabControlClientSideEvents();
        public event TabControlCancelEventHandler ActiveTabChanging;

        // the tabs switch on the client; the active one posts under UniqueID. What the code sets on the first
        // request (visible tabs, badges) is kept for the later ones.
        protected override object SaveViewState() =>
            new Pair(base.SaveViewState(), TabPages.Select(t => t.Visible + "|" + t.Badge.Text).ToArray());

        protected override void LoadViewState(object savedState)
        {
            Pair state = (Pair)savedState;
            base.LoadViewState(state.First);
            string[] tabs = (string[])state.Second;
            for (int i = 0; i < tabs.Length && i < TabPages.Count; i++)
            {
                TabPages[i].Visible = tabs[i].StartsWith("True");
                TabPages[i].Badge.Text = tabs[i].Substring(tabs[i].IndexOf('|') + 1);
            }
        }

        bool IPostBackDataHandler.LoadPostData(string postDataKey, System.Collections.Specialized.NameValueCollection postCollection)
        {
            // ActiveTabIndex is not kept in view state, so each postback starts from the markup's
            // value and the posted index restores it; ActiveTabChanging is therefore raised, and
            // can cancel, whenever the posted tab differs from that starting value, not only when
            // the user has just switched.
            if (!int.TryParse(postCollection[postDataKey], out int index) || index == ActiveTabIndex || index < 0 || index >= TabPages.Count) return false;
            TabControlCancelEventArgs e = new TabControlCancelEventArgs(TabPages[index]);
            ActiveTabChanging?.Invoke(this, e);
            if (!e.Cancel) ActiveTabIndex = index;
            return false;
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent() { }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.Write("<input type=\"hidden\" name=\"" + UniqueID + "\" value=\"" + ActiveTabIndex + "\" /><ul class=\"nav nav-tabs\">");
            for (int i = 0; i < TabPages.Count; i++)
            {
                TabPage tab = TabPages[i];
                if (!tab.Visible) continue;
                writer.Write("<li class=\"nav-item\"" + (tab.ClientVisible ? "" : " style=\"display:none\"") + "><a href=\"#\" class=\"nav-link" + (i == ActiveTabIndex ? " active" : "")
                    + (tab.Enabled ? "" : " disabled") + "\" data-tab=\"" + i + "\">" + HttpUtility.HtmlEncode(tab.Text ?? tab.Name)
                    + (string.IsNullOrEmpty(tab.Badge.Text) ? "" : " <span class=\"badge badge-secondary\">" + HttpUtility.HtmlEncode(tab.Badge.Text) + "</span>") + "</a></li>");
            }
            writer.Write("</ul>");
            for (int i = 0; i < TabPages.Count; i++)
            {
                if (!TabPages[i].Visible) continue;
                writer.Write("<div class=\"dx-tab\" data-tab=\"" + i + "\"" + (i == ActiveTabIndex ? "" : " style=\"display:none\"") + ">");
                foreach (ContentControl content in TabPages[i].ContentCollection) content.RenderControl(writer);
                writer.Write("</div>");
            }
        }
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

        /// <summary>
        /// Only top-level items render; their Items, BeginGroup, IconCssClass, ToolTip and Target
        /// are never written, and nothing raises ItemClick, whereas DevExpress renders sub-items as
        /// drop-downs and can post item clicks back. A site map node becomes an item whose name is
        /// its URL.
        /// </summary>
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
                // MaximumDisplayLevels of zero or less shows every level; with 2, the first level
                // and its children are shown and deeper nodes are not. ColumnCount is ignored,
                // unlike DevExpress, which spreads the nodes over that many columns.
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

    // A tree of nodes as nested lists. In virtual mode (a VirtualModeCreateChildren handler) the nodes come from that
    // event: the root's children (NodeName null) on DataBind and RefreshVirtualTree, a node's children when it is expanded,
    // by ExpandAll on the server or on the client, whose toggle asks the callback "expand:<name>" for the children the
    // first time (result "nodes", the children's list). The client's NodeClick gets e.node {name, GetText()}.
    public class ASPxTreeView : ASPxDataWebControlBase
    {
        /// <summary>
        /// AllowSelectNode and EnableCallBacks are never read: the expand callback below works
        /// either way and no node is marked as selected, unlike DevExpress.
        /// </summary>
        public bool AllowSelectNode { get; set; }
        public bool EnableCallBacks { get; set; }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public TreeViewNodeCollection Nodes { get; } = new TreeViewNodeCollection();
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public TreeViewClientSideEvents ClientSideEvents { get; } = new TreeViewClientSideEvents();
        public event TreeViewVirtualModeCreateChildrenEventHandler VirtualModeCreateChildren;
        public event TreeViewNodeCancelEventHandler ExpandedChanging;

        private TreeViewNodeCollection expanded;

        public override void DataBind()
        {
            base.DataBind();
            if (VirtualModeCreateChildren != null && Nodes.Count == 0) CreateChildren(null, Nodes);
        }

        public void ExpandAll() => SetExpanded(Nodes, true);
        public void CollapseAll() => SetExpanded(Nodes, false);

        public void RefreshVirtualTree()
        {
            Nodes.Clear();
            DataBind();
        }

        private void SetExpanded(TreeViewNodeCollection nodes, bool expand)
        {
            foreach (TreeViewNode n in nodes)
            {
                n.Expanded = expand;
                if (expand && VirtualModeCreateChildren != null && n.Nodes.Count == 0 && !(n is TreeViewVirtualNode v && v.IsLeaf)) CreateChildren(n.Name, n.Nodes);
                SetExpanded(n.Nodes, expand);
            }
        }

        private void CreateChildren(string name, TreeViewNodeCollection into)
        {
            TreeViewVirtualModeCreateChildrenEventArgs e = new TreeViewVirtualModeCreateChildrenEventArgs(name);
            VirtualModeCreateChildren(this, e);
            if (e.Children != null) foreach (TreeViewVirtualNode n in e.Children) into.Add(n);
        }

        protected override void OnCallback(string parameter)
        {
            if (!parameter.StartsWith("expand:") || VirtualModeCreateChildren == null) return;
            // The node handed to ExpandedChanging carries only the name sent by the client, with
            // null text and no children, whereas DevExpress passes the actual expanded node.
            TreeViewNodeCancelEventArgs e = new TreeViewNodeCancelEventArgs(new TreeViewVirtualNode(parameter.Substring(7), null));
            ExpandedChanging?.Invoke(this, e);
            expanded = new TreeViewNodeCollection();
            if (!e.Cancel) CreateChildren(e.Node.Name, expanded);
        }

        internal override void AddCallbackResult(Dictionary<string, object> result)
        {
            if (expanded == null) return;
            result.Remove("html");
            using (StringWriter s = new StringWriter())
            {
                RenderNodes(new HtmlTextWriter(s), expanded, true);
                result["nodes"] = s.ToString();
            }
        }

        protected override void RenderContents(HtmlTextWriter writer) => RenderNodes(writer, Nodes, true);

        private void RenderNodes(HtmlTextWriter writer, TreeViewNodeCollection nodes, bool shown)
        {
            writer.Write("<ul class=\"dx-tree\"" + (shown ? "" : " style=\"display:none\"") + ">");
            foreach (TreeViewNode n in nodes)
            {
                bool leaf = n is TreeViewVirtualNode v ? v.IsLeaf : n.Nodes.Count == 0;
                writer.Write("<li data-name=\"" + Attr(n.Name) + "\">" + (leaf ? "<span class=\"dx-tree-toggle\"></span>" : "<a href=\"#\" class=\"dx-tree-toggle\">" + (n.Expanded ? "−" : "+") + "</a>")
                    + "<a href=\"" + Attr(string.IsNullOrEmpty(n.NavigateUrl) ? "#" : ResolveUrl(n.NavigateUrl)) + "\" class=\"dx-tree-node\">" + HttpUtility.HtmlEncode(n.Text ?? "") + "</a>");
                if (n.Nodes.Count > 0) RenderNodes(writer, n.Nodes, n.Expanded);
                writer.Write("</li>");
            }
            writer.Write("</ul>");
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
        /// <summary>
        /// UploadMode, AutoStartUpload, ShowProgressPanel and NullText are never rendered or sent
        /// to the client, so they change nothing here, unlike DevExpress.
        /// </summary>
        public string UploadMode { get; set; }
        public bool AutoStartUpload { get; set; }
        public string NullText { get; set; }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public UploadControlValidationSettings ValidationSettings { get; } = new UploadControlValidationSettings();
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public UploadControlClientSideEvents ClientSideEvents { get; } = new UploadControlClientSideEvents();
        public event FileUploadCompleteEventHandler FileUploadComplete;

        private FileUploadCompleteEventArgs uploaded;

        // The file input posts under UniqueID: as the callback "upload" (the client sends the form as multipart data) or
        // with a full postback of the form; either raises FileUploadComplete after the checks of ValidationSettings.
        protected override void OnCallback(string parameter)
        {
            if (parameter == "upload") Upload();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (Page.IsPostBack && !Page.IsCallback && Page.Request.Files[UniqueID] != null && Page.Request.Files[UniqueID].ContentLength > 0) Upload();
        }

        private void Upload()
        {
            UploadedFile file = new UploadedFile(Page.Request.Files[UniqueID]);
            string allowed = ValidationSettings.AllowedFileExtensions;
            string error = !file.HasFile ? "لم يتم اختيار ملف"
                : !string.IsNullOrEmpty(allowed) && !allowed.Split(',').Any(x => file.FileName.EndsWith(x.Trim(), StringComparison.OrdinalIgnoreCase)) ? "نوع الملف غير مسموح به"
                : ValidationSettings.MaxFileSize > 0 && file.ContentLength > ValidationSettings.MaxFileSize ? "حجم الملف أكبر من المسموح" : null;
            file.IsValid = error == null;
            uploaded = new FileUploadCompleteEventArgs(file) { ErrorText = error };
            if (file.IsValid) FileUploadComplete?.Invoke(this, uploaded);
        }

        internal override void AddCallbackResult(Dictionary<string, object> result)
        {
            if (uploaded == null) return;
            result["callbackData"] = uploaded.CallbackData;
            result["isValid"] = uploaded.IsValid;
            result["errorText"] = uploaded.ErrorText;
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (Page.Form != null) Page.Form.Enctype = "multipart/form-data";
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            string extensions = ValidationSettings.AllowedFileExtensions;
            writer.Write("<input type=\"file\" class=\"form-control-file\" name=\"" + UniqueID + "\"" + (string.IsNullOrEmpty(extensions) ? "" : " accept=\"" + Attr(extensions) + "\"") + " />");
            if (ShowUploadButton) writer.Write("<button type=\"button\" class=\"btn btn-secondary\" data-upload=\"1\">رفع</button>");
            if (uploaded != null && !uploaded.IsValid) writer.Write("<div class=\"dx-error\">" + HttpUtility.HtmlEncode(uploaded.ErrorText) + "</div>");
        }
    }

    /// <summary>
    /// Only the base div is rendered and nothing raises PageIndexChanged, whereas DevExpress
    /// renders page buttons and raises it on a page change. PageCount rounds up: 25 items at 10 per
    /// page give (25 + 9) / 10 = 3, and ItemsPerPage of zero or less gives 0.
    /// </summary>
    public class ASPxPager : ASPxWebControl
    {
        public int PageIndex { get; set; }
        public int ItemCount { get; set; }
        public int ItemsPerPage { get; set; } = 10;
        public int PageCount => ItemsPerPage <= 0 ? 0 : (ItemCount + ItemsPerPage - 1) / ItemsPerPage;
        public event EventHandler PageIndexChanged;
    }
}
