/*
 * Popup form that adds a cash account under a chosen parent in customers and then rebinds the list
 * of cash accounts. A callback with an empty parameter only rebinds the list.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using mohaseb;
using DevExpress.Web;
using DevExpress.Web.Bootstrap;

public partial class userControls_add_cash_account : mohaseb.ControlBase
{
    public string comp_id;
    public int account_type;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            account_money.ClientSideEvents.KeyDown = "editor_KeyDown";
            // The first parent is preselected so that a callback never sees an empty selection.
            acc_parent_add.DataBind();
            if (acc_parent_add.Items.Count > 0)
            {
                acc_parent_add.Value = acc_parent_add.Items[0].Value;
            }
        }
    }
    protected void ASPxCallbackPanel_add_cash_Callback(object sender, CallbackEventArgsBase e)
    {
        if (e.Parameter.Length > 0)
        {
            comp_id = Session["comp_id"].ToString();
            account_money.Validate();
            // Only a non-empty name gates the insert; the Validate call above does not.
            if (account_money.Text.Length > 0)
            {
                DB.fun myDB = define_db();
                // long.Parse throws if the selected parent value is not numeric.
                int n = myDB.excute_query_update_del(string.Format(@"insert into customers(name,acc_p_id,comp_id,acc_no) 
                values('{0}','" + long.Parse(acc_parent_add.Value.ToString()) + "',{1},get_acc_no('" + long.Parse(acc_parent_add.Value.ToString()) + "', {1}))", account_money.Text.Replace("'", "''"), comp_id));
                if (n > 0)
                {
                    ASPxRadioButtonList1.DataBind();

                    ASPxPopupControl1_cash.ShowOnPageLoad = false;
                }
            }
        }
        else
        {
            ASPxRadioButtonList1.DataBind();
        }
    }
}
