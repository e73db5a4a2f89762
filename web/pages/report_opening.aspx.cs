/*
 * Opening report page. On first load it checks Permissions.TransactionsOpening and sends users
 * without pageView to login with the current URL as the return target.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class pages_report_opening : PageBase
{
    protected userControls_opening_list uc_test;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {

            VerifyPermission(Permissions.TransactionsOpening);
            if (pageView == false)
                Response.Redirect("../Account/Login.aspx?url=" + Server.UrlEncode(Request.Url.AbsoluteUri));

        }
    }
    protected void Page_PreInit(Object sender, EventArgs e)
    {
        // Cleared first on each request, then set to "1" only for mobile browsers, so a desktop
        // request never keeps an old mobile flag.
        Session["mobile"] = null;
        if (Request.Browser.IsMobileDevice == true)
        {
            Session["mobile"] = "1";
        }
    }
}
