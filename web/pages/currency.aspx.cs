/*
 * On first load requires permission 14, sending users without view rights to login with this
 * page's address as the return url.
 */
using System;

public class pages_currency : PageBase
{
    protected userControls_currency uc_test;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            VerifyPermission(14);
            if (pageView == false)
                Response.Redirect("../Account/Login.aspx?url=" + Server.UrlEncode(Request.Url.AbsoluteUri));
        }
    }
}
