/*
 * Print view for the bill print control. On first load it checks permission 2 and, when pageView
 * is false, redirects to login with the current URL as the return target.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class pages_print_bill : PageBase
{
    protected userControls_bill_print uc_test;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            VerifyPermission(2);
            if (pageView == false)
                Response.Redirect("../Account/Login.aspx?url=" + Server.UrlEncode(Request.Url.AbsoluteUri));

        }
    }
}
