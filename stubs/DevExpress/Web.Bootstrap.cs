// Stand-in for DevExpress ASP.NET controls (DevExpress.Web.Bootstrap: Bootstrap flavours of the ASPx controls): only the members Mohaseb calls; see README.
using System;
using System.Collections.ObjectModel;
using System.Web.UI;
using DevExpress.Web.Data;

namespace DevExpress.Web.Bootstrap
{
    public delegate void BootstrapGridViewToolbarItemClickEventHandler(object source, BootstrapGridViewToolbarItemClickEventArgs e);
    public delegate void BootstrapGridViewContextMenuInitializeEventHandler(object sender, BootstrapGridViewContextMenuInitializeEventArgs e);
    public delegate void BootstrapAccordionItemEventHandler(object source, BootstrapAccordionItemEventArgs e);

    public class BootstrapGridViewToolbarItemClickEventArgs : ASPxGridViewToolbarItemClickEventArgs
    {
        public BootstrapGridViewToolbarItemClickEventArgs(GridToolbarItem item) : base(item) { }
    }

    public class BootstrapGridViewContextMenuInitializeEventArgs : EventArgs
    {
        public BootstrapGridViewContextMenuInitializeEventArgs(GridViewContextMenuType menuType) { MenuType = menuType; }
        public GridViewContextMenuType MenuType { get; }
    }

    public class BootstrapAccordionItemEventArgs : EventArgs
    {
        public BootstrapAccordionItemEventArgs(BootstrapAccordionItem item) { Item = item; }
        public BootstrapAccordionItem Item { get; }
    }

    public class BootstrapGridView : ASPxGridView
    {
        public new event BootstrapGridViewToolbarItemClickEventHandler ToolbarItemClick;

        protected override void OnToolbarItemClick(GridToolbarItem item)
        {
            base.OnToolbarItemClick(item);
            ToolbarItemClick?.Invoke(this, new BootstrapGridViewToolbarItemClickEventArgs(item));
        }
        /// <summary>
        /// Nothing in this stub raises ContextMenuInitialize, whereas DevExpress raises it each
        /// time the grid builds a context menu.
        /// </summary>
        public event BootstrapGridViewContextMenuInitializeEventHandler ContextMenuInitialize;
    }

    public class BootstrapGridViewColumnCssClasses
    {
        public string DataCell { get; set; }
        public string HeaderCell { get; set; }
        public string FooterCell { get; set; }
        public string EditCell { get; set; }
    }

    public class BootstrapGridViewTextColumn : GridViewDataTextColumn
    {
        public BootstrapGridViewColumnCssClasses CssClasses { get; } = new BootstrapGridViewColumnCssClasses();
    }

    public class BootstrapGridViewSpinEditColumn : GridViewDataSpinEditColumn
    {
        public BootstrapGridViewColumnCssClasses CssClasses { get; } = new BootstrapGridViewColumnCssClasses();
    }

    public class BootstrapGridViewDateColumn : GridViewDataDateColumn
    {
        public BootstrapGridViewColumnCssClasses CssClasses { get; } = new BootstrapGridViewColumnCssClasses();
    }

    public class BootstrapGridViewCheckColumn : GridViewDataCheckColumn
    {
        public BootstrapGridViewColumnCssClasses CssClasses { get; } = new BootstrapGridViewColumnCssClasses();
    }

    public class BootstrapGridViewComboBoxColumn : GridViewDataComboBoxColumn
    {
        public BootstrapGridViewColumnCssClasses CssClasses { get; } = new BootstrapGridViewColumnCssClasses();
    }

    public class BootstrapGridViewBandColumn : GridViewBandColumn
    {
        public BootstrapGridViewColumnCssClasses CssClasses { get; } = new BootstrapGridViewColumnCssClasses();
    }

    public class BootstrapGridViewCommandColumn : GridViewCommandColumn
    {
        public BootstrapGridViewColumnCssClasses CssClasses { get; } = new BootstrapGridViewColumnCssClasses();
    }

    public class BootstrapGridViewCommandColumnCustomButton : GridViewCommandColumnCustomButton
    {
        public string IconCssClass { get; set; }
        public string CssClass { get; set; }
    }

    public class BootstrapTextBox : ASPxTextBox { }
    public class BootstrapButtonEdit : ASPxButtonEdit { }
    public class BootstrapComboBox : ASPxComboBox { }
    public class BootstrapSpinEdit : ASPxSpinEdit { }
    public class BootstrapDateEdit : ASPxDateEdit { }
    public class BootstrapCheckBox : ASPxCheckBox { }
    public class BootstrapRadioButtonList : ASPxRadioButtonList { }
    public class BootstrapButton : ASPxButton { }
    public class BootstrapPopupControl : ASPxPopupControl { }
    public class BootstrapUploadControl : ASPxUploadControl { }
    public class BootstrapMenu : ASPxMenu { }

    public class BootstrapCallbackPanel : ASPxCallbackPanel
    {
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ContentControlCollection ContentCollection => PanelCollection;
    }

    public class BootstrapFormLayout : ASPxFormLayout { }

    public class BootstrapLayoutItem : LayoutItem
    {
        /// <summary>
        /// The form layout's rendering reads only ColSpan, so these breakpoint spans (here and on
        /// BootstrapLayoutGroup) change nothing in this stub, while in DevExpress they set the
        /// item's Bootstrap column width at each screen size.
        /// </summary>
        public int ColSpanXs { get; set; }
        public int ColSpanSm { get; set; }
        public int ColSpanMd { get; set; }
        public int ColSpanLg { get; set; }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ContentControlCollection ContentCollection => LayoutItemNestedControlCollection;
    }

    public class BootstrapLayoutGroup : LayoutGroup
    {
        public int ColSpanXs { get; set; }
        public int ColSpanSm { get; set; }
        public int ColSpanMd { get; set; }
        public int ColSpanLg { get; set; }
    }

    public class BootstrapAccordionItem
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public string NavigateUrl { get; set; }
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public string IconCssClass { get; set; }
    }

    public class BootstrapAccordionItemCollection : Collection<BootstrapAccordionItem>
    {
        public BootstrapAccordionItem FindByName(string name)
        {
            foreach (BootstrapAccordionItem i in this) if (i.Name == name) return i;
            return null;
        }
    }

    [ParseChildren(true)]
    public class BootstrapAccordionGroup
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public bool Expanded { get; set; }
        public bool Visible { get; set; } = true;
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public BootstrapAccordionItemCollection Items { get; } = new BootstrapAccordionItemCollection();
    }

    public class BootstrapAccordionGroupCollection : Collection<BootstrapAccordionGroup>
    {
        public BootstrapAccordionGroup FindByName(string name)
        {
            foreach (BootstrapAccordionGroup g in this) if (g.Name == name) return g;
            return null;
        }
    }

    /// <summary>
    /// Every visible group renders open as a card of plain links: Expanded, AutoCollapse and
    /// AutoPostBack change nothing and ItemClick is never raised, whereas DevExpress collapses and
    /// expands groups and can post item clicks back to the server.
    /// </summary>
    public class BootstrapAccordion : ASPxDataWebControlBase
    {
        public bool AutoPostBack { get; set; }
        public bool AutoCollapse { get; set; }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public BootstrapAccordionGroupCollection Groups { get; } = new BootstrapAccordionGroupCollection();
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public MenuClientSideEvents ClientSideEvents { get; } = new MenuClientSideEvents();
        public event BootstrapAccordionItemEventHandler ItemClick;

        // each visible group: its caption, then its items as links
        protected override void RenderContents(HtmlTextWriter writer)
        {
            foreach (BootstrapAccordionGroup group in Groups)
            {
                if (!group.Visible) continue;
                writer.Write("<div class=\"card\"><div class=\"card-header\">" + System.Web.HttpUtility.HtmlEncode(group.Text) + "</div><div class=\"list-group list-group-flush\">");
                foreach (BootstrapAccordionItem item in group.Items)
                    if (item.Visible)
                        writer.Write("<a class=\"list-group-item list-group-item-action" + (item.Enabled ? "" : " disabled") + "\" href=\""
                            + System.Web.HttpUtility.HtmlAttributeEncode(item.Enabled && item.NavigateUrl != null ? ResolveUrl(item.NavigateUrl) : "#") + "\">"
                            + System.Web.HttpUtility.HtmlEncode(item.Text) + "</a>");
                writer.Write("</div></div>");
            }
        }
    }
}
