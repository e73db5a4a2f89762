/*
 * Adds an item record from a popup form, scoped to the company held in session. Page_Load and the
 * callback both refresh the company and user ids from session before use. The callback builds the
 * insert from the name text box and item-type combo box, then closes the popup when a row was
 * written.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class userControls_add_item : mohaseb.ControlBase
{


    /// <summary>
    /// These defaults apply only until session values overwrite them.
    /// </summary>
    string comp_id = "0", user_id = "1";

    protected void Page_Load(object sender, EventArgs e)
    {
        reset_sessions_info();
        this.comp_id = Session["comp_id"].ToString();
        this.user_id = Session["user_id"].ToString();

        if (!IsPostBack)
        {
            reset_sessions_info();
            this.comp_id = Session["comp_id"].ToString();
            this.user_id = Session["user_id"].ToString();

            acc_parent_add.ClientSideEvents.KeyDown = "editor_KeyDown";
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
    protected void ASPxCallbackPanel2_Callback(object sender, DevExpress.Web.CallbackEventArgsBase e)
    {
        // An empty callback parameter inserts nothing.
        if (e.Parameter.Length > 0)
        {
            reset_sessions_info();
            this.comp_id = Session["comp_id"].ToString();
            this.user_id = Session["user_id"].ToString();

            DB.fun db1 = define_db();

            // Single quotes are doubled, so a name like O'Hara becomes the literal 'O''Hara'. The
            // subquery takes the company's lowest branch id at or above zero, or yields NULL if
            // none exists.
            string sql_ins = String.Format(@"insert into items(name,item_type_id,comp_id,o_br_id) values('{0}','{1}','{2}'
,(select id from branches where comp_id='{2}' and id>=0 order by id limit 1))", acc_name_add.Text.Replace("'", "''")
   , acc_parent_add.Value.ToString().Replace("'", "''"), comp_id.Replace("'", "''"));

            int res_ins = db1.excute_query_update_del(sql_ins);
            // On zero affected rows the popup stays open.
            if (res_ins > 0)
            {
                ASPxPopupControl2.ShowOnPageLoad = false;
            }

        }
    }
}
