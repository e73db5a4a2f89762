/*
 * Sets up the shared page frame. During init it reads system setting "23" as the Bootstrap theme
 * name and points the theme stylesheet links at it. On the first load it disables top-level menu
 * items: a session with Session["user_id"] set loses only the items whose ids come back from
 * get_priv_list, while a session without it loses every item. Site-map controls nested in menu
 * item templates take their starting node from the item that holds them. Logging out drops the
 * application cookie and sends the browser to the login page with a return URL.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Microsoft.AspNet.Identity;
using Microsoft.AspNet.Identity.Owin;
using Microsoft.Owin.Security;
using mohaseb;

public class RootMaster : MasterBase
{
    protected System.Web.UI.HtmlControls.HtmlLink themeLink2;
    protected System.Web.UI.HtmlControls.HtmlLink themeLink;
    protected System.Web.UI.HtmlControls.HtmlGenericControl Body;
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    protected System.Web.UI.HtmlControls.HtmlAnchor TitleLink;
    protected System.Web.UI.WebControls.LoginView HeadLoginView;
    protected DevExpress.Web.Bootstrap.BootstrapMenu ASPxMenu1;
    protected DevExpress.Web.ASPxLoadingPanel ASPxLoadingPanel1;
    protected System.Web.UI.WebControls.ContentPlaceHolder Content;
    protected System.Web.UI.WebControls.XmlDataSource XmlDataSourceHeader;
    protected System.Web.UI.WebControls.XmlDataSource XmlDataSourceHeader2;
    protected DevExpress.Web.ASPxSiteMapDataSource menuSiteMapDataSource;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {

            if (Session["user_id"] != null)
            {
                System.Data.DataTable r = get_priv_list();
                if (r != null)
                {
                    foreach (System.Data.DataRow d1 in r.Rows)
                    {
                        // Row ids are 1-based menu positions. With five items, id 5 disables
                        // Items[4], and id 6 fails the bound check and is skipped.
                        int id = (int)d1["id"];
                        if (id <= ASPxMenu1.Items.Count)
                            ASPxMenu1.Items[id - 1].Enabled = false;

                    }
                }
            }
            else
            {
                // With no user id in the session, every top-level item is disabled rather than
                // hidden.
                for (int i = 0; i < ASPxMenu1.Items.Count; i++)
                {
                    ASPxMenu1.Items[i].Enabled = false;
                }
            }
        }
    }
    /// <summary>
    /// Roots each templated site-map control at its menu item's NavigateUrl, so the control lists
    /// only that item's subtree.
    /// </summary>
    protected void SiteMapDataSource_Init(object sender, EventArgs e)
    {
        DevExpress.Web.ASPxSiteMapControl control = sender as DevExpress.Web.ASPxSiteMapControl;
        DevExpress.Web.MenuItemTemplateContainer container = control.NamingContainer as DevExpress.Web.MenuItemTemplateContainer;
        (control.DataSource as DevExpress.Web.ASPxSiteMapDataSource).StartingNodeUrl = container.Item.NavigateUrl;
    }
    /// <summary>
    /// Returns a new site-map source that shares menuSiteMapDataSource's provider but starts at
    /// url_.
    /// </summary>
    public object GetDataSource(string url_)
    {
        var sitemapdataSource1 = new DevExpress.Web.ASPxSiteMapDataSource();

        sitemapdataSource1.SiteMapProvider = menuSiteMapDataSource.SiteMapProvider;
        sitemapdataSource1.StartingNodeUrl = url_;
        return sitemapdataSource1;
    }
    /// <summary>
    /// Works like SiteMapDataSource_Init but takes the starting node from the item's Name instead
    /// of its NavigateUrl.
    /// </summary>
    protected void ASPxSiteMapControl1_DataBinding(object sender, EventArgs e)
    {
        DevExpress.Web.ASPxSiteMapControl control = sender as DevExpress.Web.ASPxSiteMapControl;
        DevExpress.Web.MenuItemTemplateContainer container = control.NamingContainer as DevExpress.Web.MenuItemTemplateContainer;
        (control.DataSource as DevExpress.Web.ASPxSiteMapDataSource).StartingNodeUrl = container.Item.Name;
    }
    protected void Page_Init(object sender, EventArgs e)
    {


        DB.fun fn = new DB.fun();
        fn.conn_string = System.Configuration.ConfigurationManager.ConnectionStrings["connectionString"].ConnectionString;
        string dsn = System.Configuration.ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString.Replace("Dsn=", "");
        // Replaces the assignment above. The configured value has any "Dsn=" removed and re-added
        // once, then ";" and the db_login setting are appended, so "Dsn=acc" becomes "Dsn=acc;"
        // followed by that setting.
        fn.conn_string = "Dsn=" + dsn + ";" + System.Configuration.ConfigurationManager.AppSettings["db_login"];
        string default_theme = fn.get_sys_conf("23");
        // A null setting falls back to the "Default" theme folder.
        if (default_theme == null)
            default_theme = "Default";

        themeLink.Attributes["href"] = string.Format("~/SwitcherResources/Content/{0}/bootstrap.min.css", default_theme);
        // Theme names with no hyphen also load the base bootstrap.css through the second link.
        // Hyphenated names leave that link as the markup defines it.
        if (!default_theme.Contains("-"))
        {
            themeLink2.Attributes["href"] = "~/Content/bootstrap.css";
        }
    }
    public static string get_app_ver()
    {

        // Returns the ver of the app_notif row with action_type 1 and the highest id, as the
        // single value excute_query gives back.
        string sql = "select ver from app_notif where action_type=1 order by id desc limit 1";
        DB.fun f = ControlBase.define_db();
        return f.excute_query(sql);

    }

    protected void HeadLoginStatus_LoggingOut(object sender, LoginCancelEventArgs e)
    {
        Context.GetOwinContext().Authentication.SignOut(DefaultAuthenticationTypes.ApplicationCookie);
        // The return URL is encoded so its own query string arrives as one parameter.
        Response.Redirect("~/Account/Login.aspx?url=" + Server.UrlEncode(Request.Url.AbsoluteUri));
    }

    protected void ASPxMenu1_ItemClick(object source, DevExpress.Web.MenuItemEventArgs e)
    {

    }

    protected void ASPxMenu1_ItemDataBound(object source, DevExpress.Web.MenuItemEventArgs e)
    {
        // Clearing NavigateUrl makes data-bound items render without a link target.
        e.Item.NavigateUrl = "";
    }

    protected void MainMenu_MenuItemDataBound(object sender, MenuEventArgs e)
    {
    }
}
