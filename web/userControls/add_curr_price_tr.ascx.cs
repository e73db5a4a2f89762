/*
 * Popup grid listing the currency prices used by one bill; the bill id is kept in hf_bill_id under
 * "cpVal". A callback with parameter "-1" reloads the grid, and the popup opens only when the bill
 * has rows. Saving a new price rewrites matching tr_p_temps rows for the current user and session
 * in one transaction.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using mohaseb;
using DevExpress.Web;
using DevExpress.Web.Bootstrap;
public partial class userControls_add_curr_price_tr : mohaseb.ControlBase
{
    string comp_id = "0";
    string user_id = "1";
    #region *** main
    protected void Page_Load(object sender, EventArgs e)
    {
        reset_sessions_info();
        comp_id = Session["comp_id"].ToString();
        user_id = Session["user_id"].ToString();
        if (!IsPostBack)
        {
            reset_sessions_info();
            comp_id = Session["comp_id"].ToString();
            user_id = Session["user_id"].ToString();
        }

    }

    protected void Page_Init(object sender, EventArgs e)
    {
        GridViewFeaturesHelper.SetupGlobalGridViewBehavior(ASPxGridView_curr_list, "", false);
    }
    void refresh_gv()
    {
        // Both select parameters get the same bill id, and Get("cpVal") must already be set by the
        // client.
        SqlDataSource1.SelectParameters["bill_id1"].DefaultValue = hf_bill_id.Get("cpVal").ToString();
        SqlDataSource1.SelectParameters["bill_id2"].DefaultValue = hf_bill_id.Get("cpVal").ToString();
        ASPxGridView_curr_list.DataBind();
    }
    public event EventHandler AccountAdded;

    protected virtual void OnAccountAdded(EventArgs e)
    {
        if (AccountAdded != null)
        {
            AccountAdded(this, e);
        }
    }
    #endregion
    protected void ASPxCallbackPanel_add_curr_Callback(object sender, CallbackEventArgsBase e)
    {
        if (e.Parameter.Length > 0)
        {
            reset_sessions_info();
            comp_id = Session["comp_id"].ToString();
            user_id = Session["user_id"].ToString();
            // Only "-1" triggers a reload; other non-empty parameters do nothing.
            if (e.Parameter == "-1")
            {
                refresh_gv();
                if (ASPxGridView_curr_list.VisibleRowCount == 0)
                {
                    pcMain_curr_list.ShowOnPageLoad = false;
                }
                else
                {
                    pcMain_curr_list.ShowOnPageLoad = true;
                    // Focuses the first row so that it is ready for editing.
                    ASPxGridView_curr_list.FocusedRowIndex = 0;
                }
            }
        }
    }
    protected void ASPxGridView_curr_list_RowUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
    {
        reset_sessions_info();
        DB.fun myDB = define_db();
        // The grid key is the currency id plus its old price, so only rows still at that old price
        // change. For example, currency 3 going from 1.5 to 1.6 on bill 10 updates curr_price on
        // rows with curr_id 3 and curr_price 1.5. Sql1 does the same for the p_curr columns.
        string Sql = string.Format(@"update tr_p_temps set curr_mod=1,
curr_price={1} where curr_id={0} and curr_price={3} and bill_id={2}
 and user_id={4} and session_id='{5}'", Convert.ToInt64(e.Keys["id"]), Convert.ToDecimal(e.NewValues["price"]), Convert.ToInt64(hf_bill_id.Get("cpVal")), Convert.ToDecimal(e.Keys["price"]), Session["user_id"], Session["session_id"]);
        string Sql1 = string.Format(@"update tr_p_temps set curr_mod=1,
p_curr_price={1} where p_curr_id={0} and p_curr_price={3} and bill_id={2}
 and user_id={4} and session_id='{5}'", Convert.ToInt64(e.Keys["id"]), Convert.ToDecimal(e.NewValues["price"]), Convert.ToInt64(hf_bill_id.Get("cpVal")), Convert.ToDecimal(e.Keys["price"]), Session["user_id"], Session["session_id"]);

        // Both statements run in one transaction, and n is the affected count it returns.
        int n = myDB.ExecuteTransaction(new string[] { Sql, Sql1 });
        if (n > 0)
        {
            // Sets a client-side flag telling the page that prices have changed.
            ASPxGridView_curr_list.JSProperties["cpCurrencyUpdated"] = true;
            e.Cancel = true;
            ASPxGridView_curr_list.CancelEdit();
            refresh_gv();
        }
    }
}
