/*
 * Defines a user control's page-load and accordion item-click handlers, both with empty bodies, so
 * neither event runs any server work.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class userControls_reports_others : System.Web.UI.UserControl
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }

    protected void ASPxNavBar3__ItemClick(object source, DevExpress.Web.Bootstrap.BootstrapAccordionItemEventArgs e)
    {
    }
}
