/*
 * Test page hosting the users control. On first load it checks permission 2. When pageView is
 * false it signs out the application cookie and redirects to login with the current URL encoded as
 * the return target.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using mohaseb;

public class _Test : PageBase
{
    protected userControls_users uc_test;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            VerifyPermission(2);
            if (pageView == false)
            {
                HttpContext.Current.GetOwinContext().Authentication.SignOut(Microsoft.AspNet.Identity.DefaultAuthenticationTypes.ApplicationCookie);
                Response.Redirect("../Account/Login.aspx?url=" + Server.UrlEncode(Request.Url.AbsoluteUri));
            }
        }
    }
    protected void ASPxButton1_Click(object sender, EventArgs e)
    {
    }
}
