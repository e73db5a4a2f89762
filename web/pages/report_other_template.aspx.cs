/*
 * Report page for the other-template control, with its own form. On first load it checks
 * permission 25 and redirects users without pageView to login with the current URL. No mobile flag
 * is set here.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class pages_report_other_template : PageBase
{
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    protected userControls_report_other_template uc_test;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            VerifyPermission(25);
            if (pageView == false)
                Response.Redirect("../Account/Login.aspx?url=" + Server.UrlEncode(Request.Url.AbsoluteUri));

        }
    }
}
