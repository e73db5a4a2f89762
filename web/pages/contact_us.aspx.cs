/*
 * Hosts the contacts user control; its own Page_Load is empty and checks no permission.
 */
using System;

public class pages_contact_us : PageBase
{
    protected userControls_contacts uc_test;

    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
