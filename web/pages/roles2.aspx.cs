using System;

/// <summary>
/// Hosts the roles control and, on first load, checks Permissions.Users, redirecting to login when
/// pageAdd is false rather than pageView.
/// </summary>
public class pages_roles2 : PageBase
{
    protected userControls_roles2 uc_test;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            VerifyPermission(Permissions.Users);
            if (pageAdd == false)
                Response.Redirect("../Account/Login.aspx?url=" + Server.UrlEncode(Request.Url.AbsoluteUri));
        }
    }
}
