/*
 * Hosts the upgrade control; this class runs no permission check and its load handler is empty.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class pages_upgrade : PageBase
{
    protected userControls_upgrade_uc upgrade_uc;

    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
