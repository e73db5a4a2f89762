/*
 * Hosts the logs control; Page_Load does nothing on first load or postback.
 */
using System;

public class pages_logs : PageBase
{
    protected userControls_logs uc_test;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
        }
    }
}
