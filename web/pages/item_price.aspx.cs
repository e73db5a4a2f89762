/*
 * On first load requires permission 10, sending users without view rights to login with this
 * page's address as the return url.
 */
using System;

public class pages_item_price : PageBase
{
    protected userControls_item_price uc_test;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            VerifyPermission(10);
            if (pageView == false)
                Response.Redirect("../Account/Login.aspx?url=" + Server.UrlEncode(Request.Url.AbsoluteUri));
        }
    }
}
