/*
 * Popup form that records a price for a currency found by name, on the typed date. The price is
 * stored as its absolute value.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using mohaseb;
using DevExpress.Web;
using DevExpress.Web.Bootstrap;
public partial class userControls_add_curr_price : mohaseb.ControlBase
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
            curr_price_value.ClientSideEvents.KeyDown = "editor_KeyDown";
            curr_price_value.Focus();
        }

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
            DB.fun myDB = define_db();
            // A currency name that matches nothing makes the subquery null, so curr_id is inserted
            // as null.
            string Sql = string.Format(@"insert into currency_price(curr_id,f_date,price)
values((select id from currency where name='{0}'),'{1}',abs({2}))", curr_name_.Text?.Replace("'", "''"), curr_price_date_.Text?.Replace("'", "''"), curr_price_value.Text);
            int n = myDB.excute_query_update_del(Sql);
            // Runs whether or not the insert succeeded. It rewrites every tr_p_temps row that has
            // a non-zero curr_id or p_curr_id, leaving the values unchanged.
            myDB.excute_query("update tr_p_temps set curr_id=curr_id,p_curr_id=p_curr_id where (curr_id!=0 or p_curr_id!=0) ;");
            if (n > 0)
            {
                // The popup is hidden only after at least one row was inserted.
                ASPxPopupControl_add_curr.ShowOnPageLoad = false;
            }
        }
    }
}
