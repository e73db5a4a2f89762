/*
 * Master page with a single MainContent placeholder. During init it chooses its Bootstrap theme
 * from system setting "23", falling back to "Default". It also provides the app-version query,
 * cookie sign-out and relative add_bill.aspx links for menu items named "1" and "2". Its load
 * handler does nothing.
 */
using System;
using System.Configuration;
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


public class RootMaster3 : System.Web.UI.MasterPage
{
    protected System.Web.UI.HtmlControls.HtmlLink themeLink2;
    protected System.Web.UI.HtmlControls.HtmlLink themeLink;
    protected System.Web.UI.HtmlControls.HtmlGenericControl Body;
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    protected System.Web.UI.WebControls.ContentPlaceHolder MainContent;
    protected System.Web.UI.WebControls.XmlDataSource XmlDataSourceHeader;

    protected void Page_Load(object sender, EventArgs e)
    {

        if (!IsPostBack)
        {
        }
    }
    protected void Page_Init(object sender, EventArgs e)
    {


        DB.fun fn = new DB.fun();
        fn.conn_string = System.Configuration.ConfigurationManager.ConnectionStrings["connectionString"].ConnectionString;
        string dsn = System.Configuration.ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString.Replace("Dsn=", "");
        // The final connection string is "Dsn=", then the configured value minus any "Dsn=", then
        // ";" and the db_login setting. The assignment from the config string alone is replaced.
        fn.conn_string = "Dsn=" + dsn + ";" + System.Configuration.ConfigurationManager.AppSettings["db_login"];
        string default_theme = fn.get_sys_conf("23");
        if (default_theme == null)
            default_theme = "Default";

        // The theme name picks the folder, so "Default" gives
        // ~/SwitcherResources/Content/Default/bootstrap.min.css.
        themeLink.Attributes["href"] = string.Format("~/SwitcherResources/Content/{0}/bootstrap.min.css", default_theme);
        // Only hyphen-free theme names also load ~/Content/bootstrap.css through themeLink2.
        if (!default_theme.Contains("-"))
        {
            themeLink2.Attributes["href"] = "~/Content/bootstrap.css";
        }
    }
    public static string get_app_ver()
    {

        // Single ver value from the app_notif row with action_type 1 and the highest id.
        string sql = "select ver from app_notif where action_type=1 order by id desc limit 1";
        DB.fun f = ControlBase.define_db();
        return f.excute_query(sql);

    }

    protected void HeadLoginStatus_LoggingOut(object sender, LoginCancelEventArgs e)
    {
        // Drops the application cookie only; no redirect is issued here.
        Context.GetOwinContext().Authentication.SignOut(DefaultAuthenticationTypes.ApplicationCookie);
    }

    protected void ASPxMenu1_ItemClick(object source, DevExpress.Web.MenuItemEventArgs e)
    {

    }

    protected void ASPxMenu1_ItemDataBound(object source, DevExpress.Web.MenuItemEventArgs e)
    {
        // Passes t=1 or t=2 with id=0 to add_bill.aspx. Items with other names keep their bound
        // URL.
        if (e.Item.Name == "1")
        {
            e.Item.NavigateUrl = "pages/add_bill.aspx?t=1&id=0";
        }
        else if (e.Item.Name == "2")
        {
            e.Item.NavigateUrl = "pages/add_bill.aspx?t=2&id=0";
        }
    }
}
