/*
 * On first load, reads the newest app_notif row with action_type 1. It shows its action_det and
 * remarks in a label and loads its url into the iframe.
 */
using mohaseb;
using System;

public partial class userControls_upgrade_uc : ControlBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            fetch_update();
        }
    }
    private void fetch_update()
    {
        DB.fun db = define_db();
        System.Data.DataTable data = db.Get_Data("select * from app_notif where action_type=1 order by id desc limit 1");
        // With no such row, the label and iframe keep their markup values.
        if (data!=null && data.Rows.Count>0)
        {
            ASPxLabel_desc.Text = data.Rows[0]["action_det"].ToString()
                + " \n " + data.Rows[0]["remarks"].ToString();
            urIframe.Attributes.Add("src", data.Rows[0]["url"].ToString());
        }

    }
    protected void ASPxCallbackPanel1_Callback(object sender, DevExpress.Web.CallbackEventArgsBase e)
    {
        if (e.Parameter.Length > 0)
        {
            DB.fun db = define_db();
            if (e.Parameter == "1")
            {

            }
        }
    }
}
