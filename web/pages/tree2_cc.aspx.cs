/*
 * On first load requires permission 27, sending users without view rights to login with this
 * page's address as the return url.
 */
using System;

public class pages_tree2_cc : PageBase
{
    protected userControls_account_tree2_cc uc_test;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            VerifyPermission(27);
            if (pageView == false)
                Response.Redirect("../Account/Login.aspx?url=" + Server.UrlEncode(Request.Url.AbsoluteUri));
        }
    }
}
