/*
 * On first load, checks setup-page permission and sends a user without add rights to the login
 * page, passing the current URL encoded as the return address.
 */
using System;

public class pages_excel_import_account : PageBase
{
    protected userControls_excel_import_account uc_test;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            VerifyPermission(PagesNames.setup_page);
            if (pageAdd == false)
                Response.Redirect("../Account/Login.aspx?url=" + Server.UrlEncode(Request.Url.AbsoluteUri));
        }
    }
}
