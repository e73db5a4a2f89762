/*
 * Does no work in code; its Page_Load handler is empty.
 */
using System;
using DB;

public partial class userControls_logs : System.Web.UI.UserControl
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
