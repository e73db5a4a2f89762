/*
 * On first load, sends visitors lacking view permission to the login page, passing along their
 * current address URL-encoded.
 */
using System;

public class pages_excel_import : PageBase
{
    protected userControls_excel_import uc_test;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Postbacks skip this check entirely.
        if (!IsPostBack)
        {
            VerifyPermission(9);
            if (pageView == false)
                Response.Redirect("../Account/Login.aspx?url=" + Server.UrlEncode(Request.Url.AbsoluteUri));
        }
    }
}
