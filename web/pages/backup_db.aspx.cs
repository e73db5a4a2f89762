/*
 * Hosts the backup user control; its own Page_Load is empty and checks no permission.
 */
using System;

public class pages_backup_db : PageBase
{
    protected userControls_backup_db uc_test;

    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
