/*
 * Guards the account tree page: on first load, a user without view permission for the setup page
 * is sent to login with this page's address as the return URL.
 */
using System;

public class pages_account_tree2 : PageBase
{
    protected userControls_account_tree2 uc_test;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            VerifyPermission(PagesNames.setup_page);
            if (pageView == false)
                Response.Redirect("../Account/Login.aspx?url=" + Server.UrlEncode(Request.Url.AbsoluteUri));
        }
    }
}
