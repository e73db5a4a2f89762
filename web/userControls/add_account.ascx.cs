/*
 * Popup form that adds an account row to customers, using the typed name, the chosen parent and
 * the session company. The row's acc_no comes from the database function get_acc_no, given the
 * parent and the company. The popup closes only when the insert reports at least one affected row.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using mohaseb;
using DevExpress.Web;
using DevExpress.Web.Bootstrap;


public partial class userControls_add_account : mohaseb.ControlBase
{
    string comp_id = "0";
    string user_id = "1";
    #region *** main
    protected void Page_Load(object sender, EventArgs e)
    {
        reset_sessions_info();
        comp_id = Session["comp_id"].ToString();
        user_id = Session["user_id"].ToString();

        // Checked on every request, not only on the first load.
        VerifyPermission(PagesNames.setup_page);
        if (!IsPostBack)
        {
            reset_sessions_info();
            VerifyPermission(PagesNames.setup_page);
            comp_id = Session["comp_id"].ToString();
            user_id = Session["user_id"].ToString();
            acc_parent_add.ClientSideEvents.KeyDown = "editor_KeyDown";
        }

    }

    /// <summary>
    /// Subscribers are notified through OnAccountAdded, which skips the call when no handler is
    /// attached.
    /// </summary>
    public event EventHandler AccountAdded;

    protected virtual void OnAccountAdded(EventArgs e)
    {
        if (AccountAdded != null)
        {
            AccountAdded(this, e);
        }
    }
    #endregion
    protected void ASPxCallbackPanel2_Callback(object sender, CallbackEventArgsBase e)
    {
        if (e.Parameter.Length > 0)
        {
            // The session is refreshed inside the callback as well, so the insert uses the current
            // company.
            reset_sessions_info();
            comp_id = Session["comp_id"].ToString();
            user_id = Session["user_id"].ToString();
            DB.fun myDB = define_db();
            // The name has its quotes doubled, while the parent is taken from the combo's value
            // text.
            string Sql = string.Format(@"insert into customers(name,acc_p_id,comp_id,acc_no) values('{0}','{1}','{2}',
get_acc_no('{1}', {2}))", acc_name_add.Text?.Replace("'", "''"), acc_parent_add.Value.ToString(), comp_id);
            int n = myDB.excute_query_update_del(Sql);
            if (n > 0)
            {
                ASPxPopupControl2.ShowOnPageLoad = false;
            }
        }
    }
}
