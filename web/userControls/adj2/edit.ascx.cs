/*
 * Backs a form for a stock document: header fields (date, currency, branch, account, remarks,
 * discount, extra cost) and a batch-edited grid of item lines. Lines are staged in items_temp,
 * keyed by the session id and user id. Grid edits write there, then the discount and extra-cost
 * shares and the cached stock balance in Session["item_balance"] are recomputed. Saving copies the
 * staged lines into bill_transactions and inserts or rewrites the bills header in one transaction;
 * opening a saved document copies its lines back into items_temp. State passes through Session
 * keys (adj2_tr_id, tr_type, session_id, param_N) and cbVal hidden-field entries the client reads,
 * and callback actions are chosen by the string parameter given to ASPxCallbackPanel1_Callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Data;
using System.Collections.Specialized;
using DevExpress.Web;
using DevExpress.Web.Data;
using System.ComponentModel;
using Microsoft.AspNet.Identity;
using Microsoft.AspNet.Identity.Owin;
using Microsoft.Owin;
using System.Reflection;
using System.Diagnostics;
using DevExpress.Web.Bootstrap;

using DevExpress.Data.Filtering;
using System.Threading;

/// <summary>
/// Members such as define_db, get_sys_conf, get_web_conf, VerifyPermission, is_number,
/// format_number, reset_sessions_info and the pageAdd/pageEdit/pageDelete/pageView flags are used
/// here but not declared in this class, so they come from mohaseb.ControlBase.
/// </summary>
public class userControls_adj2_edit : mohaseb.ControlBase
{

   
    /// <summary>
    /// These defaults are replaced by the Session values in get_user_info, which runs at the start
    /// of every Page_Load and of the callback and batch handlers.
    /// </summary>
    private string comp_id = "0";
    private string user_id = "1";
    private string br_id = "0";
    /// <summary>
    /// The {0} slot takes comp_id through string.Format. Callers append a WHERE clause on the outer
    /// alias a, which is why the customer query is wrapped as a derived table exposing id, acc_id,
    /// acc_name, acc_parent and phone.
    /// </summary>
    private string sql_search = @"
        select a.id ,a.acc_id,a.acc_name  ,a.acc_parent,a.phone
        from(
        select a.id,a.acc_no as acc_id, acc_p_id::text order_id ,a.id order_id2,name acc_name,acc_p_id::text parent_id,
                (select b.name from account_tree b where b.id = a.acc_p_id ) acc_parent, 1 acc_type,COALESCE(gsm,'') phone,
        a.email,a.address address
                from customers a
                where a.comp_id={0}
      
        ) as a ";


    /// <summary>
    /// Holds the sys_conf rows from the most recent get_params call; only the ids copied into
    /// Session there are read afterwards.
    /// </summary>
    private DataTable dt_param;
    /// <summary>
    /// Cleared and refilled with the four required column names on each RowValidating call.
    /// </summary>
    private List<string> col_names = new List<string>();

    protected ScriptManager ScriptManager2;
    protected BootstrapCallbackPanel ASPxCallbackPanel1;
    protected BootstrapFormLayout ASPxFormLayout1;
    protected BootstrapSpinEdit doc_ref_no;
    protected BootstrapDateEdit date_;
    protected BootstrapComboBox curr;
    protected SqlDataSource SqlDataSource_curr;
    protected BootstrapComboBox cus_name;
    protected SqlDataSource SqlDataSource_accounts;
    protected BootstrapComboBox br_name;
    protected SqlDataSource SqlDataSource_branches;
    protected BootstrapTextBox remarks;
    protected BootstrapSpinEdit amount;
    protected ASPxHiddenField h_item_id;
    protected SqlDataSource SqlDataSource_tax;
    protected ASPxHint ASPxHint1;
    protected BootstrapGridView ASPxGridView1;
    protected BootstrapGridViewCommandColumnCustomButton item_help;
    protected BootstrapSpinEdit discount;
    protected BootstrapRadioButtonList discount_type;
    protected SqlDataSource SqlDataSource_discount_type;
    protected BootstrapSpinEdit cost2;
    protected BootstrapComboBox cost_id;
    protected BootstrapButton btn_add;
    protected BootstrapButton btn_delete;
    protected BootstrapButton btn_print;
    protected BootstrapButton btn_info;
    protected userControls_footer_bill footer_bill1;
    protected BootstrapTextBox tr_id;
    protected BootstrapSpinEdit ASPxFormLayout1_E1;
    protected BootstrapTextBox h_comp_id;
    protected userControls_add_cash_account add_cash_account;
    protected userControls_add_account add_account;
    protected userControls_add_item add_item;
    protected userControls_add_curr_price add_curr_price;
    protected ASPxHiddenField hf;
    protected ASPxHiddenField hf_tr_id;
    protected ASPxHiddenField hf_b_tr_id;
    protected ASPxHiddenField hf_opt;
    protected ASPxHiddenField hf_change;
    protected ASPxHiddenField hf_tr_type;
    protected ASPxHiddenField hf_end_date;
    protected ASPxHiddenField hf_item_price;
    protected ASPxHiddenField hf_tax_id;
    protected SqlDataSource SqlDataSource_gv;
    protected SqlDataSource SqlDataSource_items;
    protected SqlDataSource SqlDataSource_units;
    protected SqlDataSource SqlDataSource1;
    protected SqlDataSource SqlDataSource_end_date2;
    protected SqlDataSource SqlDataSource_end_date;

    /// <summary>
    /// Doubles every single quote so the text can sit inside a quoted SQL literal, e.g. it's
    /// becomes it''s. A null input returns null, which string.Format renders as an empty string.
    /// </summary>
    private static string sql_text(object value)
    {
        return value == null ? null : value.ToString().Replace("'", "''");
    }

    /// <summary>
    /// reset_sessions_info runs first, then the three ids are read with ToString, so Session must
    /// hold comp_id, user_id and br_id or a NullReferenceException is thrown.
    /// </summary>
    private void get_user_info()
    {
        reset_sessions_info();
        comp_id = Session["comp_id"].ToString();
        user_id = Session["user_id"].ToString();
        br_id = Session["br_id"].ToString();
    }

    /// <summary>
    /// Points the item_id combo column at SqlDataSource_items, showing the name field and posting
    /// item_id as an int.
    /// </summary>
    private void bind_items()
    {
        GridViewDataComboBoxColumn item_col = (GridViewDataComboBoxColumn)ASPxGridView1.Columns["item_id"];
        item_col.PropertiesComboBox.DataSource = SqlDataSource_items;
        item_col.PropertiesComboBox.TextField = "name";
        item_col.PropertiesComboBox.ValueField = "item_id";
        item_col.PropertiesComboBox.ValueType = typeof(int);
    }

    /// <summary>
    /// Reloads sys_conf into Session and, when param 15 is "0", makes the price and total columns
    /// read-only so users cannot change a line's price. If sys_conf has no row 15 and Session holds
    /// no earlier value, the ToString call throws.
    /// </summary>
    private void check_item_price_edit()
    {
        get_params();
        if (Session["param_15"].ToString() == "0")
        {
            ((BootstrapGridViewSpinEditColumn)ASPxGridView1.Columns["item_price"]).ReadOnly = true;
            ((BootstrapGridViewSpinEditColumn)ASPxGridView1.Columns["item_total"]).ReadOnly = true;
        }
    }

    /// <summary>
    /// On the first GET it decides between opening a saved document and starting a new one, and
    /// applies query-string options. On every request it then refreshes permissions and the hidden
    /// fields the client script reads.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
    
       

        // Runs on postbacks and callbacks too, because the later steps use comp_id, user_id and
        // br_id.
        get_user_info();


        // Only the initial page request sets up the document; callbacks keep the state held in
        // Session and the controls.
        if (!IsPostBack && !this.Page.IsCallback)
        {
            get_user_info();
            if (Session["mobile"] != null)
            {
                ASPxFormLayout1.SettingsAdaptivity.AdaptivityMode = FormLayoutAdaptivityMode.SingleColumnWindowLimit;
            }
            // Clears the id carried over by the "6" callback action, which copies the current
            // document id here before starting a new one.
            Session["b_tr_id"] = "0";
            // When the t query value differs from the stored type, the open document id is dropped
            // so a document of one type is not reopened under another.
            if (Session["tr_type"] != null && Session["tr_type"].ToString() != Request.QueryString["t"])
            {
                Session["adj2_tr_id"] = "";
                Session["tr_type"] = Request.QueryString["t"];
            }

            // Any id query value also clears adj2_tr_id, so the check below fails and the
            // new-document branch runs.
            if (Request.QueryString["id"] != null)
            {
                Session["adj2_tr_id"] = "";
                Session["tr_type"] = Request.QueryString["t"];
            }


           
            check_item_price_edit();

            get_params();

            // Existing-document branch: a non-empty adj2_tr_id together with a known tr_type.
            if ((Session["adj2_tr_id"] != null && Session["adj2_tr_id"].ToString() != "" && Session["tr_type"] != null && Session["adj2_tr_id"].ToString().Length > 0))
            {


                tr_id.Text = Session["adj2_tr_id"].ToString();
                // Copies the saved lines into items_temp before data binding, so the grid, which
                // reads the staged table, shows them.
                get_temp_TRS(Session["session_id"].ToString(), comp_id, user_id, tr_id.Text);

                SqlDataSource1.SelectParameters["tr_type"].DefaultValue = Session["tr_type"].ToString();


                ASPxFormLayout1.DataBind();

                // The client reads the document number from hf_tr_id and the internal id from
                // hf_b_tr_id.
                hf_tr_id.Set("cbVal", doc_ref_no.Text);

                hf_b_tr_id.Set("cbVal", tr_id.Text);



                check_permissions();

                // false keeps the loaded header values and shows the delete, print and info
                // buttons, subject to the page permission flags.
                reset_fields(false);
            }
            else
            {
                // New-document branch: both hidden ids are cleared so the client treats the form
                // as unsaved.
                Session["adj2_tr_id"] = "";
                hf_tr_id.Set("cbVal", null);

                hf_b_tr_id.Set("cbVal", null);
                if (Request.QueryString["t"] != null)
                {
                    Session["tr_type"] = Request.QueryString["t"];
                    check_permissions();
                }
                else
                {

                    // With no t value, permission 28 is checked, the same one check_permissions
                    // uses for type "21".
                    VerifyPermission(28); 
                }
              

                // Removes lines left staged by an earlier edit in the same session before the
                // empty form binds.
                reset_table();
                ASPxFormLayout1.DataBind();

                reset_fields(true);
            }
            // Runs after either branch, so the balance cache matches the branch and type now on
            // the form; it needs br_name.Value to be set.
            update_item_qty();
            // The title follows the type: "11" and "21" each get their own text, and any other
            // value leaves the page title unchanged.
            if (Session["tr_type"] != null && Session["tr_type"].ToString() == "11")
            {
                this.Page.Title = "صرف مخزني";
            }
            else
            if (Session["tr_type"] != null && Session["tr_type"].ToString() == "21")
            {
                this.Page.Title = "توريد مخزني";
            }

            // An r query value that parses as an int fills the header from the bills3 record with
            // that id and tr_type 42, then stages its remaining line quantities.
            int r_id;
            if (Request.QueryString["r"] != null && int.TryParse(Request.QueryString["r"], out r_id))
            {
                DB.fun db3 = define_db();
                DataTable TRS_data = db3.Get_Data("select a.* from bills3 a  where  a.tr_type=42 and a.comp_id='" + comp_id + "' and a.id=" + r_id);
                if (TRS_data != null && TRS_data.Rows.Count > 0)
                {
                    // The (int) casts unbox the column values directly, so these columns must hold
                    // Int32 values or an InvalidCastException is thrown.
                    br_name.Value = (int)TRS_data.Rows[0]["br_id1"];
                    curr.Value = (int)TRS_data.Rows[0]["curr_id"];
                    remarks.Text = "توريد لأمر إنتاج #" + TRS_data.Rows[0]["bill_no2"].ToString();
                    cost2.Text = TRS_data.Rows[0]["cost_t"].ToString();
                   

                    get_item_order_balance_insert(r_id.ToString(), TRS_data.Rows[0]["br_id1"].ToString(), comp_id, Session["session_id"].ToString(), user_id);
                }
            }

            // When sys_conf 25 is "1", lines carry a date: type "21" shows the e_date column and
            // type "11" shows item_date.
            if (get_sys_conf("25")=="1")
            {
                if (Session["tr_type"] != null && Session["tr_type"].ToString() == "21")
                {
                    ASPxGridView1.Columns["e_date"].Visible = true;
                }
                else
                if (Session["tr_type"] != null && Session["tr_type"].ToString() == "11")
                {
                    ASPxGridView1.Columns["item_date"].Visible = true;
                }


            }
                

        }

        // Runs on every request, including postbacks; check_permissions itself returns early
        // during grid callbacks.
        if (Session["tr_type"] != null)
        {
            check_permissions();
        }

        if (Session["tr_type"] != null)
        {

            // The client script reads the type, the sys_conf 25 line-date switch, the sys_conf 15
            // price setting (for type "11" only) and the default tax id from these cbVal entries.
            hf_tr_type.Set("cbVal", Session["tr_type"]);

            hf_end_date.Set("cbVal", get_sys_conf("25"));

            if (Session["tr_type"].ToString() == "11")
            {
                hf_item_price.Set("cbVal", get_sys_conf("15"));
            }

            hf_tax_id.Set("cbVal", get_def_tax());
           

        }

    }


    /// <summary>
    /// Runs before Page_Load, so the shared grid setup is in place before any binding. Focused rows
    /// are switched off after the shared helper, so the helper's setting does not stay in force.
    /// </summary>
    protected void Page_Init(object sender, EventArgs e)
    {

        GridViewFeaturesHelper.SetupGlobalGridViewBehavior(ASPxGridView1, "", false);
        ASPxGridView1.SettingsBehavior.AllowFocusedRow = false;

    }

    /// <summary>
    /// Stages, for one tr_type 42 record in bills3, each line's quantity still outstanding at
    /// branch br_id_. Subquery a holds the record's lines with the record currency. Subquery b
    /// takes each item's planned f.qty_pr and subtracts the net movement at that branch, scaled by
    /// u_val*c_val. The grid is rebound only when at least one row was inserted.
    /// </summary>
    public void get_item_order_balance_insert(string tr_id_, string br_id_, string comp_id_, string session_id_, string user_id_)
    {
       
        // In the CASE, the first match wins. Types starting with 2 add and types starting with 1
        // subtract, with is_back=1 reversing the sign for tr_type 1 and 2. Type-3 moves subtract
        // at br_id and add at to_br_id, and tr_type 4 adds for adj_id 2 or 4 and subtracts
        // otherwise. Example with u_val=c_val=1: planned 10, receipts of 4 give 10-4=6. When no
        // movement matches, COALESCE falls back to the record's own line values, and rows not
        // above zero are skipped.
        string q = @"insert into items_temp  (session_id,user_id,item_id,item_type_id  ,qty,qty_t, price,curr_id,remark,unit_id,u_val,base_unit,qty_pr ) select  
'"+session_id_+@"','" + user_id_+@"',a.item_id,a.item_type_id  ,COALESCE(b.item_qty,a.qty_pr*a.u_val*a.c_val)  qty,COALESCE(b.item_qty,a.qty_pr*a.u_val*a.c_val)   qty_t, COALESCE(b.cost_price,a.cost_price) price,
COALESCE(b.curr_id,a.curr_id_) curr_id ,COALESCE(b.remarks,a.remark) remarks ,a.unit_id,a.u_val,a.base_unit, COALESCE(b.item_qty,a.qty_pr*a.u_val*a.c_val)  qty_pr  
from  (select a.*,b.curr_id curr_id_ from bill_transactions3_v a,bills3 b   where a.bill_id=b.id and b.id= "+ tr_id_ + @" and comp_id=" + comp_id_ + @" and b.tr_type=42 ) 
a left join (select  d.id item_id,d.item_type_id,c.name _id,d.name item_name , f. qty_pr- round(sum(case when substring(a.tr_type::text,1,1)='2' and a.is_back=0 then b.qty_pr*b.u_val*b.c_val  when a.tr_type=2 and a.is_back=1 then b.qty_pr*-1*b.u_val*b.c_val  when substring(a.tr_type::text,1,1)='1' and a.is_back=0 then b.qty_pr*-1*b.u_val*b.c_val when a.tr_type=1 and a.is_back=1 then b.qty_pr*b.u_val*b.c_val when substring(a.tr_type::text,1,1)='3' and a.is_back=0 and c.id=a.br_id then b.qty_pr*-1*b.u_val*b.c_val  when a.tr_type=4 and a.adj_id in(2,4) and c.id=a.br_id then b.qty_pr*b.u_val*b.c_val  when a.tr_type=4 and a.adj_id not in(2,4) and c.id=a.br_id then b.qty_pr*-1*b.u_val*b.c_val  when substring(a.tr_type::text,1,1)='3' and a.is_back=0 and c.id=a.to_br_id then b.qty_pr*b.u_val*b.c_val else 0 end )::numeric,2)*f.u_val*f.c_val  as item_qty,h.curr_id,'' remarks,f.unit_id,f.u_val,f.base_unit,f.cost_price from bills a,bill_transactions_v b,branches c,items d ,bill_transactions3_v f,bills3 h where a.id=b.bill_id  and (c.id=a.br_id or c.id=a.to_br_id)  and b.item_id=d.id and f.item_id=d.id and f.bill_id=h.id and h.tr_type=42 and c.id= "+br_id_+@" and c.comp_id= "+comp_id_+@" and h.id="+tr_id_+ @" and h.comp_id=" + comp_id_ + @" and c.comp_id=h.comp_id  group by c.name,d.name,d.id ,d.item_type_id,f.item_id,h.curr_id,f.unit_id,f.u_val,f.c_val,f.base_unit,f.qty_pr,f.cost_price) b on (a.item_id=b.item_id )   where COALESCE(b.item_qty,a.qty_pr)  >0 ";
        DB.fun db = define_db();
        int result = db.excute_query_update_del(q);
        if (result > 0)
            refresh_gv();
    }

    /// <summary>
    /// Copies sys_conf ids 7, 13, 15, 16, 17 and 25 into Session as param_7, param_13 and so on. An
    /// id missing from the table leaves any earlier Session value in place, and a null result table
    /// changes nothing.
    /// </summary>
    private void get_params()
    {

        DB.fun db = define_db();

        dt_param =
           
          db.Get_Data("select id,value_ from sys_conf");

        if (dt_param != null)
        {
            DataRow[] dr = dt_param.Select("id = 7");
            if (dr.Length != 0)
            {
                Session["param_7"] = dr[0]["value_"].ToString();
            }
            dr = dt_param.Select("id = 13");
            if (dr.Length != 0)
            {
                Session["param_13"] = dr[0]["value_"].ToString();
            }

            dr = dt_param.Select("id = 15");
            if (dr.Length != 0)
            {
                Session["param_15"] = dr[0]["value_"].ToString();
            }
            dr = dt_param.Select("id = 16");
            if (dr.Length != 0)
            {
                Session["param_16"] = dr[0]["value_"].ToString();
            }
            dr = dt_param.Select("id = 17");
            if (dr.Length != 0)
            {
                Session["param_17"] = dr[0]["value_"].ToString();
            }


            dr = dt_param.Select("id = 25");
            if (dr.Length != 0)
            {
                Session["param_25"] = dr[0]["value_"].ToString();
            }
        }

    }

    /// <summary>
    /// Does nothing unless page tracing is on. Frame 1 of the stack trace is the caller, so the
    /// logged name is the method that called writeTrace. The time is minute:second:millisecond
    /// without zero padding, e.g. 5:7:42.
    /// </summary>
    private void writeTrace(bool enteringFunction)
    {
        if (!Trace.IsEnabled) return;

        string methodName = "Undetermined method";
        string enterState = enteringFunction ? "Entering" : "Exiting";
        try
        {
            StackTrace st = new StackTrace();
            methodName = st.GetFrame(1).GetMethod().Name;
        }
        catch (System.Exception exc)
        {
            // At this point you can do nothing if the process of getting the information fails.
        }
        Trace.Write(enterState + ":" + methodName+"#" +
            DateTime.Now.Minute.ToString()+":"+DateTime.Now.Second.ToString()+":"+DateTime.Now.Millisecond.ToString());
    }

    /// <summary>
    /// Skipped during grid callbacks. Type "21" requires permission 28 and any other type requires
    /// 29. Session["tr_type"] must be non-null; each caller checks this or sets it first.
    /// </summary>
    private void check_permissions()
    {
        if (ASPxGridView1.IsCallback)
        {
            return;
        }

        if (Session["tr_type"].ToString() == "21")
        {


            VerifyPermission(28);
        }
        else
        {

            VerifyPermission(29);
        }

    }

    /// <summary>
    /// Rebuilds the item calculation data, then asks the database layer for the balances for the
    /// selected branch and type, passing the open document id (0 for a new one). The resulting
    /// table is kept in Session["item_balance"], where RowValidating reads it. int.Parse throws if
    /// no branch is selected.
    /// </summary>
    private void update_item_qty()
    {
        DB.fun db = define_db();
        db.recreate_items_calc();

        int bill_id = 0;
        bool is_back = false ;

        if (Session["adj2_tr_id"] != null && Session["adj2_tr_id"].ToString() != "")
        {
            bill_id = int.Parse(Session["adj2_tr_id"].ToString());
        }
        Session["item_balance"] = db.update_item_qty_balance(bill_id, 0, int.Parse(br_name.Value.ToString()), int.Parse(Session["tr_type"].ToString()), false, is_back, Session["user_id"].ToString(), Session["session_id"].ToString(), get_sys_conf("25") == "1");

    }

    /// <summary>
    /// Runs recreate_items_calc on a new thread that is started and never joined, so the request
    /// does not wait for it.
    /// </summary>
    private void update_items_calc_thread()
    {
        ThreadStart ts = new ThreadStart(update_items_calc);
        Thread t = new Thread(ts);
        t.Start();
    }
    /// <summary>
    /// Uses its own connection object from define_db, separate from the request's other calls.
    /// </summary>
    private void update_items_calc()
    {
        DB.fun db = define_db();
        db.recreate_items_calc();
    }

    /// <summary>
    /// b is true for a saved document and false for a new one. The first visibility settings are
    /// then replaced by the permission flags: edit, delete and view for a saved document, add for a
    /// new one. hf_opt records "2" or "1", and bill_save uses it to choose between updating and
    /// inserting.
    /// </summary>
    public void hide_controls(bool b)
    {
        btn_add.ClientVisible = true;
        btn_delete.ClientVisible = b;
        btn_print.ClientVisible = b;
        btn_info.ClientVisible = b;

        btn_add.UseSubmitBehavior = false;
        btn_delete.UseSubmitBehavior = false;
        btn_print.UseSubmitBehavior = false;


       

        if (b)
            remarks.Focus();
        if (b)
        {

            btn_add.ClientVisible = pageEdit;
            btn_delete.ClientVisible = pageDelete;
            btn_print.ClientVisible = pageView;

        }
        else
        {
            btn_add.ClientVisible = pageAdd;

        }


        if (!b)
            hf_opt.Set("cbVal", "1");
        else
            hf_opt.Set("cbVal", "2");

    }

    /// <summary>
    /// Deletes this session's staged lines, restricted by the database function check_user applied
    /// to the row's user_id and the current user_id.
    /// </summary>
    private void reset_table()
    {
        DB.fun db = define_db();

        string sql = string.Format("delete from items_temp where check_user(user_id,{0}) and session_id='{1}' ",
        user_id, Session["session_id"]);

        db.excute_query_update_del(sql);
    }

    /// <summary>
    /// Builds the statement without running it. It fills empty remarks in tr_p_temps for this user,
    /// session and tr_id with the header remarks; update_row runs it only after a line update
    /// succeeds.
    /// </summary>
    private string update_p_remarks()
    {
        string sql = string.Format(@"update tr_p_temps set remarks='" + sql_text(remarks.Text) + @"' where (remarks is null or remarks='') and user_id={0} and session_id='{1}' and p_id='" + sql_text(tr_id.Text) + "' ",
                                      user_id, Session["session_id"]);
        return sql;
    }

    /// <summary>
    /// Replaces the staged lines with those of saved bill tr_id_. The delete and insert run in one
    /// transaction, so a failed insert does not leave the staged table half replaced. The staged
    /// price is cost_price+sls_u_price from each saved line.
    /// </summary>
    private void get_temp_TRS(string session_id, string comp_id_, string user_id_, string tr_id_)
    {

        reset_table();
        DB.fun db = define_db();

        string sql_delete = string.Format(@"delete from items_temp where  session_id='{1}' 
and check_user(user_id,{2}) ", tr_id_, session_id, user_id_);

        string sql = string.Format(@"
insert into items_temp(item_id,item_type_id,qty,qty_t,qty_pr,price,curr_id,remark,unit_id,u_val,
base_unit,tax_id,t_val,discount_id,d_val,u_cost2,e_date,session_id,user_id)
             select item_id,item_type_id,qty,qty_t,qty_pr,cost_price+sls_u_price,curr_id,remark,unit_id,u_val,
base_unit,tax_id,t_val,discount_id,d_val,u_cost2,e_date,'{2}','{3}'
             from bill_transactions 
where bill_id={0}  ", tr_id_, comp_id_, session_id, user_id_);

        db.ExecuteTransaction(new string[] { sql_delete, sql });
    }

    /// <summary>
    /// Loads sys_conf into Session only when param_17 has not been loaded yet.
    /// </summary>
    private void set_default_bill_type()
    {


        if (Session["param_17"] == null)
        {
            get_params();
        }
      
    }

    /// <summary>
    /// Prepares the header for a new document (isNew true) or keeps the current one. It sets button
    /// visibility and hf_opt, the title, and for new documents the next number and type. When
    /// sys_conf 13 is "1", it starts a background recalculation.
    /// </summary>
    private void reset_fields(bool isNew)
    {

        // Hidden by default. In update_row a selected value of "0" deletes the line instead of
        // updating it.
        ASPxGridView1.Columns["selected"].Visible= false;

        // A new document drops the open id and clears the staged lines, so nothing from the
        // previous document is saved with it.
        if (isNew)
        {
            Session["adj2_tr_id"] = "";
            reset_table();
        }
        hide_controls(!isNew);
        DB.fun db = define_db();


        h_comp_id.Text = comp_id;

        // The cost account text defaults to the customer with id -24; bill_save falls back to the
        // same -24 when no value is chosen.
        if (cost_id.Text.Length == 0 & isNew)
            cost_id.Text=db.excute_query("select name from customers where id=-24 and comp_id=" + comp_id);

        if (isNew)
        {
            // Values already present are kept, so a date, currency or branch picked before the
            // reset carries into the next document.
            date_.Value = date_.Value == null ? DateTime.Now.Date : date_.Value;



            curr.Value = curr.Value == null ? 0 : curr.Value;


            date_.Value = date_.Value == null ? DateTime.Now.Date : date_.Value;
            remarks.Text = "";
            tr_id.Text = "";
            cus_name.Value = "";
            // The branch defaults to the user's own branch from Session.
            br_name.Value = br_name.Value == null ? int.Parse(br_id) : br_name.Value;

            if (doc_ref_no.Text.Length == 0)
                doc_ref_no.Focus();

            // Defaults the discount type to "1", which update_doc_total and GetTotalSummaryValue3
            // need because they call ToString on its value.
            discount_type.Value = discount_type.Value == null ? "1" : discount_type.Value;
            discount.Text = "";
            cost2.Text = "";
          
                 
               
        }


        if (doc_ref_no.Text.Length == 0)
            doc_ref_no.Focus();



        if (isNew)
        {

            // The type is stored as an int here and as a string elsewhere; all readers compare
            // through ToString, so both forms work. Without t it becomes 1, which takes the
            // non-"11" title and permission 29.
            set_default_bill_type();

            if (Request.QueryString["t"] != null)
            {
                Session["tr_type"] = int.Parse( Request.QueryString["t"]);
                
               
               
            }
            else
            Session["tr_type"] = 1;
          
        }

        update_title();
        // Only new documents get a fresh number; a saved document keeps the number it was loaded
        // with.
        if (isNew)
        set_doc_no(isNew);


        // When sys_conf 13 is "1", the item calculation is rebuilt on a background thread instead
        // of blocking the request.
        if (Session["param_13"] == null)
        {
            get_params();
        }
        if (Session["param_13"].ToString() == "1")
        {
            update_items_calc_thread();
        }

       

    }

    /// <summary>
    /// Server-side filtering for the account combo. It matches customers whose phone, account
    /// number and name, joined into one string, contain the typed text, e.g. typing 55 finds any
    /// phone containing 55. sql_text doubles the quotes in the filter before it goes into the LIKE
    /// pattern.
    /// </summary>
    protected void ASPxComboBox_OnItemsRequestedByFilterCondition_SQL(object source, ListEditItemsRequestedByFilterConditionEventArgs e)
    {

        DB.fun db = define_db();
        get_user_info();
        if (comp_id == null) return;
        // Argument {0} is comp_id for the base query and {1} is the filter for the appended
        // clause.
        string sql = string.Format(sql_search + " where (a.phone||a.acc_id::text||a.acc_name) like '%{1}%'", comp_id, sql_text(e.Filter));

        DataTable resultsDataTable = db.Get_Data(sql);

        cus_name.DataSource = resultsDataTable;
        cus_name.DataBind();

    }
    protected void ASPxComboBox_OnItemRequestedByValue_SQL(object source, ListEditItemRequestedByValueEventArgs e)
    {

    }
    /// <summary>
    /// Binds the account combo to every customer of the company, with no filter.
    /// </summary>
    private void populate_search_data()
    {
        DB.fun db = define_db();


        Mohaseb.ApplicationUserManager userManager = HttpContext.Current.GetOwinContext().GetUserManager<Mohaseb.ApplicationUserManager>();

        if (comp_id == null) return;

        string sql = string.Format(sql_search, comp_id);

        DataTable resultsDataTable = db.Get_Data(sql); ;

        cus_name.DataSource = resultsDataTable;
        cus_name.DataBind();
    }

    /// <summary>
    /// The next number is the largest bill_no2 for this company and type plus one, e.g. 41 gives
    /// 42. An empty result gives "1". tr_id gets the same value when it is empty or when
    /// force_update is set.
    /// </summary>
    private void set_doc_no(bool force_update)
    {
        DB.fun db = define_db();
        string doc_no_2 = db.excute_query(string.Format("select max(COALESCE(bill_no2,0)::numeric)+1  from bills where comp_id={0} and tr_type={1}", comp_id,
            Convert.ToInt64(Session["tr_type"])));

        doc_ref_no.Text = (doc_no_2 == null || doc_no_2.Length == 0) ? "1" : doc_no_2;

        if (tr_id.Text.Length == 0 | force_update)
            tr_id.Text = (doc_no_2 == null || doc_no_2.Length == 0) ? "1" : doc_no_2;


    }

    /// <summary>
    /// Stages one new grid line and returns the affected row count, or 0 if item, unit, qty or
    /// price is missing. Quantity and price are stored as absolute values, so -3 becomes 3. The
    /// unit arrives as a unit name and is resolved to units.id and its unit_item factor inside the
    /// SQL.
    /// </summary>
    int insert_row(OrderedDictionary NewValues)
    {
        if (NewValues["item_id"] == null ||
                    NewValues["unit_id"] == null ||
                    NewValues["qty"] == null ||
                    NewValues["item_price"]== null

                    ) {
            return 0;
        }

        DB.fun db = define_db();

        // Slots: {0} item, {1} unit name, {2} qty, {3} price, {5} tax id, {10} user, {11} session,
        // {12} currency, {13} date expression. The other slots are not referenced by the
        // statement.
        object[] data = new object[16];

        data[0] = Convert.ToInt64(NewValues["item_id"]);
        data[1] = sql_text(NewValues["unit_id"]);
        data[2] = Math.Abs(double.Parse(NewValues["qty"].ToString()));
        data[3] = Math.Abs(double.Parse(NewValues["item_price"].ToString()));
        data[4] = sql_text(NewValues["remark"]);
        data[5] = NewValues["tax_id"];
        data[6] = NewValues["item_total"];
        data[7] = comp_id;
        data[10] = user_id;
        data[11] = Session["session_id"];
        data[12] = curr.Value;

        if (Session["tr_type"].ToString() == "21")
        {
            // Type "21" stores the line's e_date, e.g. a picked date becomes date('yyyy-MM-dd'),
            // and an empty one becomes the SQL keyword null.
            data[13] = NewValues["e_date"] == null || NewValues["e_date"].ToString().Length == 0 ? "null" : "date('" + Convert.ToDateTime(NewValues["e_date"]).ToString("yyyy-MM-dd") + "')";
        }
        else
            if (Session["tr_type"].ToString() == "11")
        {
            data[13] = NewValues["item_date"] == null || NewValues["item_date"].ToString().Length == 0 ? "null" : "date('" + Convert.ToDateTime(NewValues["item_date"]).ToString("yyyy-MM-dd") + "')";
        }


        // qty is written to qty, qty_t and qty_pr. price comes from get_item_base_price for the
        // item, unit and entered price, and t_val from get_tax_value for the tax id and qty*price.
        string sql = string.Format(@"insert into items_temp(item_id,item_type_id,qty,qty_t,price,curr_id,remark,unit_id,u_val,
base_unit,qty_pr,tax_id,t_val,e_date,
user_id,session_id)
            values('{0}',(select item_type_id from items where id='{0}'),'{2}','{2}',
get_item_base_price({0},'{1}',{3})
,'{12}','{4}',(select id from units where name='{1}')
            ,(select u_val from unit_item where item_id='{0}' and unit_id=(select id from units where name='{1}')),
(select unit_id from items where id={0}),{2},{5},
get_tax_value({5},{2}*{3}),{13},
{10},'{11}')", data);



        int result = db.excute_query_update_del(sql);

        return result;

    }
    /// <summary>
    /// Changes one staged line, matched by Keys["id"] against no_ within this session and user. It
    /// returns 0 when a required value is missing. The remarks statement from update_p_remarks runs
    /// only when the line statement affected at least one row.
    /// </summary>
    int update_row(OrderedDictionary NewValues, OrderedDictionary Keys)
    {
        if (NewValues["item_id"] == null ||
                    NewValues["unit_id"] == null ||
                    NewValues["qty"] == null ||
                    NewValues["item_price"] == null

                    )
        {
            return 0;
        }

        DB.fun db = define_db();

        object[] data = new object[20];

        data[0] = Convert.ToInt64(NewValues["item_id"]);
        data[1] = sql_text(NewValues["unit_id"]);
        data[2] = Math.Abs(double.Parse(NewValues["qty"].ToString()));
        data[3] = Math.Abs(double.Parse(NewValues["item_price"].ToString()));
        data[4] = sql_text(NewValues["remark"]);
        data[5] = NewValues["tax_id"];
        data[6] = NewValues["item_total"];
        data[7] = comp_id;
        data[10] = user_id;
        data[11] = Session["session_id"];
        data[12] = curr.Value;

        data[16] = Keys["id"];
        data[17] = NewValues["selected"];

        if (Session["tr_type"].ToString() == "21")
        {
            data[18] = NewValues["e_date"] == null || NewValues["e_date"].ToString().Length == 0 ? "null" : "date('" + Convert.ToDateTime(NewValues["e_date"]).ToString("yyyy-MM-dd") + "')";
        }
        else
            if (Session["tr_type"].ToString() == "11")
        {
            data[18] = NewValues["item_date"] == null || NewValues["item_date"].ToString().Length == 0 ? "null" : "date('" + Convert.ToDateTime(NewValues["item_date"]).ToString("yyyy-MM-dd") + "')";
        }


        string sql = "";
        // A selected value of "0" removes the line from the staged table instead of updating it.
        if (data[17] != null && data[17].ToString() == "0")
        {
            sql = string.Format(@"delete from items_temp where no_='{16}' and session_id='{11}' 
and user_id={10};", data);
        }
        else
        {
            sql = string.Format(@"update items_temp set item_id='{0}',
item_type_id=(select item_type_id from items where id='{0}'),unit_id=(select id from units where name='{1}'),qty={2},qty_t={2},qty_pr={2},
price=get_item_base_price({0},'{1}',{3})
,remark='{4}',
u_val=(select u_val from unit_item where item_id={0} 
and unit_id=(select id from units where name='{1}')
)
,curr_id={12},
tax_id={5},t_val=get_tax_value({5},{2}*{3})
,e_date={18}
,user_id='{10}',session_id='{11}'

where no_='{16}' and session_id='{11}' and user_id={10};", data);
        }


        string p_sql = update_p_remarks();


        int result = db.excute_query_update_del(sql);


        if (result > 0)
        {
            db.excute_query_update_del(p_sql);
        }
        return result;

    }
    /// <summary>
    /// Returns 0 when the key is missing. Otherwise it deletes the staged line whose no_ equals the
    /// id from the passed values, limited to this session and user.
    /// </summary>
    int delete_row(OrderedDictionary NewValues, OrderedDictionary Keys)
    {

        if (Keys["id"] == null )
        {
            
            return 0;
        }

        DB.fun db = define_db();

        object[] data = new object[13];



        data[10] = user_id;
        data[11] = Session["session_id"];
        data[12] = NewValues["id"];



        string sql = string.Format(@"delete from  items_temp  where no_='{12}' and session_id='{11}'
        and user_id={10};", data);



        int result = db.excute_query_update_del(sql);



        return result;
    }
    /// <summary>
    /// Rebinding makes the grid read items_temp again and recompute its total summaries, which the
    /// save and total methods read.
    /// </summary>
    private void refresh_gv()
    {

        ASPxGridView1.DataBind();

    }

    protected void UserControlChild1_AccountAdded(object sender, EventArgs e)
    {
       

    }

    public void ListnerMethod(string message)
    {

        btn_add.Text = "focus";
      
    }

    /// <summary>
    /// Depth-first search: FindControl is tried at each level first, then each child in order. The
    /// first match wins, and null is returned when none is found.
    /// </summary>
    public Control FindControlDeep(Control parent, string id)
    {
        Control target = parent.FindControl(id);
        if (target == null)
        {
            for (int i = 0; i < parent.Controls.Count; i++)
            {
                target = FindControlDeep(parent.Controls[i], id);
                if (target != null)
                {
                    break;
                }
            }
        }
        return target;
    }


    /// <summary>
    /// Does no server-side work; the JS properties tell the client to open the add-account dialog
    /// prefilled with the typed name and company.
    /// </summary>
    private void add_account_screen(string acc_name_add)
    {
        get_user_info();

        ASPxCallbackPanel1.JSProperties["cp_add_account"] = acc_name_add;
        ASPxCallbackPanel1.JSProperties["cp_comp_id"] = comp_id;

     
    }


    /// <summary>
    /// An empty code returns without setting anything; otherwise the client is told to open the
    /// add-item dialog for that code.
    /// </summary>
    private void add_item_screen(string doc_ref_no_add)
    {
        if (doc_ref_no_add.Length == 0)
            return;
        ASPxCallbackPanel1.JSProperties["cp_add_item"] = doc_ref_no_add;
        ASPxCallbackPanel1.JSProperties["cp_comp_id"] = comp_id;
    }


    /// <summary>
    /// Currency 0 returns without action; otherwise the client receives the currency text and
    /// document date, for entering a missing exchange rate.
    /// </summary>
    private void add_currency_price()
    {
        if (curr.Value.ToString() == "0")
            return;

        ASPxCallbackPanel1.JSProperties["cp_add_curr"] = curr.Text;
        ASPxCallbackPanel1.JSProperties["cp_comp_id"] = comp_id;
        ASPxCallbackPanel1.JSProperties["cp_add_curr_date"] = date_.Text;
    }


    protected void ASPxGridView1_RowDeleted(object sender, DevExpress.Web.Data.ASPxDataDeletedEventArgs e)
    {
        refresh_gv();
    }

    /// <summary>
    /// A null or "11" type takes the first caption and every other type the second, matching the
    /// page titles set in Page_Load.
    /// </summary>
    private void update_title()
    {
        if (Session["tr_type"]==null || Session["tr_type"].ToString() == "11")
        {
            this.ASPxFormLayout1.FindItemOrGroupByName("form_title").Caption = "صرف مخزني";

        }else
        {
            this.ASPxFormLayout1.FindItemOrGroupByName("form_title").Caption = "توريد مخزني";
        }
    }


    /// <summary>
    /// Spreads the header discount and extra cost over every staged line. Discount type "0" passes
    /// the full discount value with each line amount qty*price*u_val. Other types first divide the
    /// value by the line count. The extra cost is divided the same way with type 1, e.g. 30 over 3
    /// lines passes 10 per line. Signs are dropped by Math.Abs, and non-numeric text throws
    /// FormatException.
    /// </summary>
    private void update_doc_total(bool new_p_id)
    {
        DB.fun db = define_db();
        string sql = "";
        double doc_disc_val =
              Math.Abs(double.Parse(discount.Text.Length == 0 ? "0" : discount.Text));
        double cost2_val = Math.Abs(double.Parse(cost2.Text.Length == 0 ? "0" : cost2.Text));

        sql = string.Format(@"update items_temp set " +
            " curr_id='" + curr.Value + "',discount_id='" + discount_type.Value + "',d_val=" +
             (discount_type.Value.ToString() == "0" ? "get_disc_value(" + discount_type.Value + ", " + doc_disc_val.ToString() + ", (qty * price * u_val)::numeric)" :
            "get_disc_value(" + discount_type.Value + ", " + doc_disc_val.ToString() + "/(select count(*)::numeric from items_temp where session_id='{0}' and user_id={1}), (qty * price * u_val)::numeric)")
            + ",u_cost2=get_disc_value(1, " + cost2_val.ToString() + "/(select count(*)::numeric from items_temp where session_id='{0}' and user_id={1}), (qty * price * u_val)::numeric)   where session_id='{0}' and user_id={1}",

            Session["session_id"],
            user_id

            );


        if (db.excute_query_update_del(sql) > 0)
        {
            refresh_gv();
        }
    }
    
    
    /// <summary>
    /// Saves the header and staged lines, then resets the form for a new document when reset is
    /// true or keeps editing the saved one. It stops with no effect when the licence check fails
    /// (redirect) or the grid has no rows.
    /// </summary>
    private void bill_save(bool reset)
    {

        DB.fun db = define_db();

        if (!db.check_lisence())
        {
            ASPxWebControl.RedirectOnCallback("/pages/contact_us.aspx");
            return;

        }

        if (ASPxGridView1.VisibleRowCount == 0)
        {

            return;
        }

        object[] data = new object[40];


        data[0] = tr_id.Text;
        // The net total from the grid summaries and header fields, as computed by
        // GetTotalSummaryValue_total.
        data[1] = GetTotalSummaryValue_total();
        data[2] = sql_text(remarks.Text);
        data[3] = sql_text(doc_ref_no.Text);
        data[4] = sql_text(date_.Text);
       
        data[8] = Session["session_id"];
        data[9] = user_id;
        data[10] = comp_id;
        data[11] = user_id;
        data[12] = Session["tr_type"];

        data[13] = Math.Abs(double.Parse(GetTotalSummaryValue2().ToString()));
        data[14] = discount_type.Value;
        data[15] = GetTotalSummaryValue3();

        data[16] = cus_name.Value;
        data[17] = curr.Value;
        data[18] = br_name.Value;


        data[22] = sql_text(cus_name.Text);
        data[23] = double.Parse(cost2.Text.Length == 0 ? "0" : cost2.Text);

        data[25] = cost_id.Value;
        // With no cost account chosen, the header gets -24, the same id reset_fields uses for the
        // default text.
        if (data[25] == null) data[25] = -24;

        data[26] = double.Parse(discount.Text.Length == 0 ? "0" : discount.Text);

        int result = 0;

        // Update path: hf_opt is "2" and a document id is open. The header update, the delete of
        // old lines and the reinsert from items_temp run as one transaction. For types other than
        // "21" and "11" nothing runs, result stays 0, and cp_error is raised.
        if (hf_opt.Get("cbVal").ToString() == "2" && Session["adj2_tr_id"] != null &&
        Session["adj2_tr_id"].ToString() != "")
        {
            data[21] = Session["adj2_tr_id"];

            if (Session["tr_type"].ToString() == "21" || Session["tr_type"].ToString() == "11")
            {

                string sql = string.Format(@"update bills set date_=date('{4}')
,amount={1},discount_id={14},d_amount={15},d_val={26},tax_amount={13},cost2={23}
,cus_id={16},tran_status=2,bill_type=2,
bill_no2='{3}',remarks='{2}',curr_id={17},br_id={18},
user_id={11} ,param2='{22}',cost_id={25}
where id={21}", data);

                string sql_2 = string.Format(@"delete from bill_transactions where bill_id={21}", data);

                string sql_3 = "";

               
                        sql_3 = string.Format(@"insert into bill_transactions(bill_id,item_id,item_type_id,
qty,qty_t,qty_pr,cost_price,curr_id,remark,unit_id,u_val,base_unit,tax_id,t_val,discount_id,d_val,u_cost2,e_date)
select {21},item_id,item_type_id,
qty,qty_t,qty_pr,price,curr_id,remark,unit_id,u_val,base_unit,tax_id,t_val,discount_id,d_val,u_cost2,e_date
 from items_temp where session_id='{8}' and user_id='{9}' ", data);

                result = db.ExecuteTransaction(new string[] { sql, sql_2, sql_3 });

            }


        }
        else
        {
            // The new id is the largest id in bills plus one, across all companies, e.g. 120 gives
            // 121; an empty table gives 1 through COALESCE.
            data[21] = db.excute_query("select COALESCE(max(id),0) +1  from bills ");


            string sql = string.Format(@"insert into bills(id,tr_type,date_,amount,discount_id
,d_amount,d_val,tax_amount,cus_id,tran_status,bill_type,
bill_no2,remarks,curr_id,br_id,comp_id,user_id,r_user_id,param2,cost2,cost_id
)
values({21},{12},date('{4}'),{1},{14},{15},{26},{13}
,{16},'2',2,'{3}','{2}',{17},{18},{10},{11},{11},'{22}',{23},{25}

)", data);

            string sql_2 = "";

            if (Session["tr_type"].ToString() == "21" || Session["tr_type"].ToString() == "11")
            {
                sql_2 = string.Format(@"insert into bill_transactions(bill_id,item_id,item_type_id,
qty,qty_t,qty_pr,cost_price,curr_id,remark,unit_id,u_val,base_unit,tax_id,t_val,discount_id,d_val,u_cost2,e_date)
select {21},item_id,item_type_id,
qty,qty_t,qty_pr,price,curr_id,remark,unit_id,u_val,base_unit,tax_id,t_val,discount_id,d_val,u_cost2,e_date
 from items_temp where session_id='{8}' and user_id='{9}' ", data);

            }




            // The header and lines are inserted in one transaction.
            result = db.ExecuteTransaction(new string[] { sql, sql_2 });


        }

        if (result > 0)
        {

            if (data[23].ToString() != "0" || data[15].ToString() != "0")
            {
                db.ExecuteTransaction(new string[] {@"update bills set cost2=cost2,d_amount=d_amount where id=" + data[21].ToString() });
            }

            // Tells the client that the save succeeded.
            ASPxCallbackPanel1.JSProperties["cp_bill_succ"] = true;

            // reset true leaves the saved id in p_tr_id and opens a blank document. reset false
            // makes the saved id the open document, so hf_opt becomes "2" through
            // reset_fields(false) and the next save updates instead of inserting.
            if (reset)
            {
               
                check_item_price_edit();
                Session["p_tr_id"] = data[21];
                tr_id.Text = "";
                hf_tr_id.Set("cbVal", null);
                ASPxFormLayout1.DataBind();

                reset_fields(true);
                update_item_qty();

            }
            else
            {

                Session["adj2_tr_id"] = data[21];
                tr_id.Text = Session["adj2_tr_id"].ToString();
                ASPxFormLayout1.DataBind();


                reset_fields(false);

            }
            refresh_gv();

        }
        else
        {
            // A failed or skipped write only raises cp_error for the client; the form keeps its
            // state.
            ASPxCallbackPanel1.JSProperties["cp_error"] = true;
        }

        // A prevPage entry in the request items sends the client there after either outcome.
        if (Context.Items["prevPage"] != null)
        {
            ASPxWebControl.RedirectOnCallback(Context.Items["prevPage"].ToString());
            return;
        }
        
    }
    /// <summary>
    /// Deletes the open document's lines and header in one transaction. Each statement applies only
    /// when the bill belongs to this company and type and check_user accepts its r_user_id. The
    /// form resets only if the count query then finds no bill with that id. long.Parse throws when
    /// tr_id is empty.
    /// </summary>
    private void bill_delete()
    {


        DB.fun db = define_db();

        if (!db.check_lisence())
        {
            ASPxWebControl.RedirectOnCallback("/pages/contact_us.aspx");
            return;

        }

        if (ASPxGridView1.VisibleRowCount == 0)
        {

            return;
        }

        object[] data = new object[11];


        data[0] = long.Parse(tr_id.Text);
        data[1] = GetTotalSummaryValue();
        data[2] = remarks.Text;
        data[3] = doc_ref_no.Text;
        data[4] = date_.Text;
        data[5] = "-3";
       
        data[6] = int.Parse(Session["tr_type"].ToString());
       
        
        data[8] = Session["session_id"];
        data[9] = user_id;
        data[10] = comp_id;

        string sql = string.Format(@"delete from bill_transactions 
where bill_id={0} and  
exists(select * from bills b where b.id=bill_transactions.bill_id and b.comp_id='{10}' and b.tr_type={6} and check_user(b.r_user_id,{9}))
", data);

        string sql_2 = string.Format(@"delete from bills 
where id={0} and comp_id='{10}'  and tr_type={6} and check_user(r_user_id,{9})
", data);

        int result = db.ExecuteTransaction(new string[] { sql, sql_2 });


        string count_rows= db.excute_query("select count(*) from bills where id=" + data[0].ToString());

        if (result>0 && count_rows.Equals("0"))
        {


            tr_id.Text = "";
            reset_fields(true);
            refresh_gv();


          
        }


    }

    /// <summary>
    /// Flags the client to show document information, then saves without resetting so the document
    /// stays open.
    /// </summary>
    private void bill_info()
    {
        if (ASPxGridView1.VisibleRowCount == 0)
        {

            return;
        }
        ASPxCallbackPanel1.JSProperties["cp_info"] = true;
        bill_save(false);
    }

    /// <summary>
    /// After a successful bill_save(false), reset_fields(false) has set hf_opt to "2", so p_tr_id
    /// receives the saved id before the client is sent to print_bill.aspx.
    /// </summary>
    private void print_bill()
    {


        if (ASPxGridView1.VisibleRowCount == 0)
        {

            return;
        }


        bill_save(false);

        if (hf_opt.Get("cbVal").ToString() == "2")
            Session["p_tr_id"] = tr_id.Text;


        ASPxCallbackPanel1.JSProperties["cp_redirect"] = true;
        ASPxCallbackPanel1.JSProperties["cp_redirect_url"] = "print_bill.aspx";


    }
    /// <summary>
    /// bill_save(true) already stores the saved id in p_tr_id and then resets to a new document,
    /// which sets hf_opt to "1". The check below therefore stops p_tr_id from being overwritten
    /// with the next document number now in tr_id.
    /// </summary>
    private void print_bill2()
    {


        if (ASPxGridView1.VisibleRowCount == 0)
        {

            return;
        }


        bill_save(true);

        if (hf_opt.Get("cbVal").ToString() == "2")
            Session["p_tr_id"] = tr_id.Text;


        ASPxCallbackPanel1.JSProperties["cp_redirect"] = true;
        ASPxCallbackPanel1.JSProperties["cp_redirect_url"] = "print_bill.aspx";


    }

    /// <summary>
    /// Dispatches client actions by parameter: "1" save, "-1" delete, "2"/"14" and sometimes
    /// "3"/"11" recompute line shares, "5" save and print, "13" save, print and start new, "6"
    /// start new from the current document, "7" refresh balances, "10" commit grid edits, "20"
    /// info. "-200" and "-300" redo button and field state. Any other non-numeric text is treated
    /// as an item code.
    /// </summary>
    protected void ASPxCallbackPanel1_Callback(object sender, CallbackEventArgsBase e)
    {
        get_user_info();
        // An empty parameter does nothing.
        if (e.Parameter.Length > 0)
        {
            if (e.Parameter.Equals("-200"))
            {
                hide_controls(true);
                return;
            }
            else if (e.Parameter.Equals("-300"))
            {
                reset_fields(false);
                return;
            }
            else if (e.Parameter.Equals("1"))
            {
                // Before saving, a non-zero currency must have an exchange price on the document
                // date; otherwise the client is asked to add one and the save stops.
                if (curr.Value.ToString() != "0" && check_curr_price_exist(curr.Value.ToString(), date_.Text.ToString()) == 0)
                {
                    add_currency_price();
                    return;
                }

                // A non-numeric account value means the user typed free text. An unknown name
                // opens the add-account dialog and stops; a known one is replaced by its id before
                // saving.
                if (!is_number(Convert.ToString(cus_name.Value)))
                {
                    if (check_cus_exist(cus_name.Text, comp_id) == 0) {
                        add_account_screen(cus_name.Text);
                        return;
                    }
                    else
                        cus_name.Value = get_cus_id(cus_name.Value.ToString(), comp_id);
                }


                bill_save(true);
                return;
            }
            else if (e.Parameter.Equals("-1"))
            {
                bill_delete();
                return;
            }
            else if (e.Parameter.Equals("2"))
            {
                update_doc_total(false);
                return;
            }
            else if (e.Parameter.Equals("3"))
            {
                // Recomputes only when the hf hidden field holds a cbVal entry; otherwise it falls
                // through the remaining checks and does nothing.
                if (hf.Get("cbVal") != null)
                {



                    update_doc_total(false);


                    return;
                }
            }
            else
            if (e.Parameter.Equals("5"))
            {
                print_bill();
                return;
            }
            else if (e.Parameter.Equals("13"))
            {
                print_bill2();
                return;
            }

            else

            if (e.Parameter.Equals("4"))
            {
                return;
            }
            else if (e.Parameter.Equals("6"))
            {
                // Keeps the current document id in Session and hf_b_tr_id for the client, then
                // starts a blank document dated today.
                Session["b_tr_id"] = Session["adj2_tr_id"];
                hf_b_tr_id.Set("cbVal", Session["adj2_tr_id"].ToString());

                reset_fields(true);
                date_.Value = DateTime.Now.Date;

          
                update_item_qty();
                return;
            }

            else
            if (e.Parameter.Equals("7"))
            {
                update_item_qty();
                return;
            }
            else

            if (e.Parameter.Equals("10"))
            {
                // Commits the grid's pending batch edits, which runs ASPxGridView1_BatchUpdate.
                ASPxGridView1.UpdateEdit();
                return;
            }
            else if (e.Parameter.Equals("11"))
            {


                // The line shares are recomputed only when the client flagged a header change with
                // hf_change cbVal "1".
                if (hf_change.Contains("cbVal"))
                {
                     if (hf_change.Get("cbVal").ToString() == "1") update_doc_total(false);
                }
                    

                


                update_reset_amount();

                return;
            }
            else if (e.Parameter.Equals("12"))
            {
                update_reset_amount();
                return;
            }
            else if (e.Parameter.Equals("14"))
            {
                update_doc_total(false);
                return;
            }
            if (e.Parameter.Equals("20"))
            {
                bill_info();
                return;
            }
             else
            {
                // A non-numeric parameter is taken as an item code; when no such item exists for
                // the company, the client opens the add-item dialog.
                if (!is_number(e.Parameter))
                {
                    if (check_item_exist(e.Parameter, comp_id) == 0)
                    {
                        add_item_screen(e.Parameter);
                        return;
                    }
                }

            }
        }

    }

    private void update_reset_amount()
    {
        if (cost2.Text.Length == 0)
            return;
        double doc_total = GetTotalSummaryValue_total();

    }

    protected void account_money_ButtonClick(object source, DevExpress.Web.ButtonEditClickEventArgs e)
    {

    }

    /// <summary>
    /// Cancels the event and closes the grid's edit form.
    /// </summary>
    protected void CancelEditing(CancelEventArgs e)
    {
        e.Cancel = true;
        ASPxGridView1.CancelEdit();
    }



    #region update/add/delete

    /// <summary>
    /// Applies a grid batch in a fixed order: deletes, then inserts, then updates, all against
    /// items_temp. The grid's own data-source update is suppressed with e.Handled. Line shares and
    /// stock balances are then recomputed. cpHasChnage and cpNew tell the client what changed.
    /// result holds only the last row's count.
    /// </summary>
    protected void ASPxGridView1_BatchUpdate(object sender, ASPxDataBatchUpdateEventArgs e)
    {


        get_user_info();



        bool isNew = false;

        DB.fun db = define_db();


        var gv = sender as BootstrapGridView;

        int result = 0;
        foreach (var args in e.DeleteValues)
        {

            result = delete_row(args.Values, args.Keys);
            gv.JSProperties["cpHasChnage"] = true;

        }


        // If cpHasErrors is already true for this grid in this request, processing stops after the
        // deletes, so no insert or update is applied and no totals are recomputed.
        if (gv.JSProperties.ContainsKey("cpHasErrors") && (bool)gv.JSProperties["cpHasErrors"])
        {
            gv.JSProperties["cpHasErrors"] = true;
            e.Handled = true;
            return;
        }



        foreach (var args in e.InsertValues)
        {



            result = insert_row(args.NewValues);

            if (result > 0)
            {
                // After a successful insert the grid moves to its last page.
                ASPxGridView1.PageIndex = ASPxGridView1.PageCount - 1;
            }

            gv.JSProperties["cpHasChnage"] = true;

            isNew = true;

        }

        foreach (var args in e.UpdateValues)
        {


            result = update_row(args.NewValues, args.Keys);


            gv.JSProperties["cpHasChnage"] = true;
        }

        if (isNew)
        {
            gv.JSProperties["cpNew"] = true;
            isNew = false;
        }


        e.Handled = true;
        update_doc_total(false);
        update_item_qty();
    }

    protected void OnInit_unit(object sender, System.EventArgs e)
    {

    }
    /// <summary>
    /// Rebinds the combo only for values that parse as an int; anything else returns without
    /// binding.
    /// </summary>
    protected void OnItemRequestedByValue(object source, ListEditItemRequestedByValueEventArgs e)
    {
        int value = 0;
        if (e.Value == null || !Int32.TryParse(e.Value.ToString(), out value))
            return;


        ASPxComboBox comboBox = (source as ASPxComboBox);



        comboBox.DataBind();

    }

    /// <summary>
    /// Serves two client requests. When h_item_id holds a numeric item id, the combo gets that
    /// item's units and h_item_id is set back to "-1" so the next request does not reuse it.
    /// Otherwise a "-1|item|x" value in hf's cpVal entry looks up the item price for the current
    /// type. The price is returned in cpPrice, with a fixed qty of 10 in cpQty and in the hint.
    /// </summary>
    protected void OnItemsRequestedByFilterCondition(object source, ListEditItemsRequestedByFilterConditionEventArgs e)
    {
        ASPxComboBox comboBox = (source as ASPxComboBox);

        int item_id = GetCurrentItemId();

        string param_ = GetCurrentParam();

        if (item_id != -1)
        {

            h_item_id.Set("cbVal", "-1");

            SqlDataSource_units.SelectParameters["item_id"].DefaultValue = item_id.ToString();

            comboBox.DataSource = SqlDataSource_units;
            comboBox.DataBind();

        }
        else
        {

            if (param_.Length > 0 && param_.Contains("|"))
            {

                hf.Set("cbVal", "-1");
                string[] param = param_.Split('|');
                if (param[0] == "-1" && param.Length > 2)
                {

                    DB.fun db = define_db();
                    Session["r_tr_id"] = "0";
                    double price = db.get_item_price(param[1],
                        "0", int.Parse(Session["tr_type"].ToString()), false, Session["r_tr_id"].ToString(), int.Parse(Session["tr_type"].ToString()), param[2]);
                    double qty = 10;


                    comboBox.JSProperties["cpPrice"] = price;
                    comboBox.JSProperties["cpQty"] = qty;
                    ASPxHint1.Content = qty.ToString();
                    ASPxHint1.TargetSelector = "qty";
                }

                

            }
            return;
        }

    }



    /// <summary>
    /// Returns the numeric id held in h_item_id, or -1 when the entry is missing or not a number.
    /// </summary>
    private int GetCurrentItemId()
    {
        object clientStateObject = null;
        if (h_item_id.TryGet("cbVal", out clientStateObject))
        {
            if (is_number(clientStateObject.ToString()))
                return Convert.ToInt32(clientStateObject);
            else
                return -1;
        }
        return -1;

    }

    /// <summary>
    /// Reads the cpVal entry of hf, not cbVal, and returns an empty string when it is absent.
    /// </summary>
    private string GetCurrentParam()
    {
        object clientStateObject = null;
        if (hf.TryGet("cpVal", out clientStateObject))
        {
            
            return clientStateObject.ToString();
        }
        return "";

    }

    protected void ASPxGridView1_InitNewRow(object sender, ASPxDataInitNewRowEventArgs e)
    {
        // New lines start with tax id -1, which insert_row passes to get_tax_value.
        e.NewValues["tax_id"] = -1;
    }

    /// <summary>
    /// Single-row edits use the same staging helpers as the batch path.
    /// </summary>
    protected void ASPxGridView1_RowUpdating(object sender, ASPxDataUpdatingEventArgs e)
    {
        update_row(e.NewValues, e.Keys);
    }
    /// <summary>
    /// Built-in editor errors for unit_id and item_date are removed, and cpHasErrors is reset
    /// before the checks. Rows missing an item or unit are not checked. A non-numeric item is
    /// reported as not found, and the client receives its text. For type "11", the quantity is
    /// checked against stock when param 7 is "0", and the price against cost when param 13 is "0".
    /// </summary>
    protected void ASPxGridView1_RowValidating(object sender, ASPxDataValidationEventArgs e)
    {
        e.EditorPropertiesErrors.Remove(ASPxGridView1.Columns["unit_id"]);
        e.EditorPropertiesErrors.Remove(ASPxGridView1.Columns["item_date"]);
        DB.fun db = define_db();

        ASPxGridView1.JSProperties["cpHasErrors"] = false;



        col_names.Clear();
        col_names.Add("item_id");
        col_names.Add("unit_id");
        col_names.Add("qty");
        col_names.Add("item_price");


        if (e.NewValues["item_id"] == null || e.NewValues["unit_id"] == null)
            return;


        if (!is_number(e.NewValues["item_id"].ToString()))
        {
            e.Errors[ASPxGridView1.Columns["item_id"]] = e.NewValues["item_id"].ToString() + ":Not found";
            ASPxGridView1.JSProperties["cpHasErrors"] = true;
            ASPxGridView1.JSProperties["cpAddAccount"] = true;
            ASPxGridView1.JSProperties["cpCusName"] = e.NewValues["item_id"].ToString();
        }


        {
            if (Session["tr_type"] != null && Session["tr_type"].ToString() == "11")
            {
                /// get balance qty


                if (Session["param_7"] == null)
                {
                    get_params();
                }

                if (Session["param_7"].ToString() == "0")
                {


                    double item_balance_qty = 0;

                    // The balance is held in base units, so it is divided by the unit factor, e.g.
                    // 24 base units with a unit of 12 allow 2; entering 3 raises the quantity
                    // error.
                    double u_v = db.get_item_u_val(e.NewValues["item_id"].ToString(), e.NewValues["unit_id"].ToString(), comp_id);

                    DataTable dt = System.Web.HttpContext.Current.Session["item_balance"] as DataTable;

                    if (dt != null)
                    {

                        DataRow[] rows=null;
                        // With sys_conf 25 on, the balance row must also match the line's
                        // item_date. The balance table's item_name column is compared with the
                        // item id.
                        if (get_sys_conf("25") == "1")
                        {
                            rows =
                           dt.Select(
                               string.Format(@"item_name={0} and br_id={1} and item_date='{2}' ",
                               e.NewValues["item_id"], br_name.Value, e.NewValues["item_date"]));
                        }
                        else
                        {
                            rows =
                           dt.Select(
                               string.Format(@"item_name={0} and br_id={1}",
                               e.NewValues["item_id"],br_name.Value));
                        }
                        if (rows.Length != 0)
                        {
                            item_balance_qty = double.Parse(rows[0]["item_qty"].ToString()) / u_v ;
                        }


                    }

                    // When no balance row matches, the available quantity stays 0, so any positive
                    // quantity fails.
                    if (double.Parse(e.NewValues["qty"].ToString()) > item_balance_qty)
                    {
                        if (get_sys_conf("25") == "1")
                        {
                            e.Errors[ASPxGridView1.Columns["qty"]] = "الكمية المتاحة : (" + e.NewValues["item_date"] + ")" + item_balance_qty.ToString();
                        }
                        else
                            e.Errors[ASPxGridView1.Columns["qty"]] = "الكمية المتاحة : " + item_balance_qty.ToString();
                        ASPxGridView1.JSProperties["cpHasErrors"] = true;
                    }

                }

                if (Session["tr_type"] != null && Session["tr_type"].ToString() == "11")
                {


                    if (Session["param_13"] == null)
                    {
                        get_params();
                    }

                    // The item cost is converted into the document currency by dividing by the
                    // exchange price, and the entered price by the unit factor. E.g. a cost of 50
                    // at rate 1 against a price of 480 for a unit of 12 gives 40 < 50, an error.
                    // This error does not set cpHasErrors.
                    if (Session["param_13"].ToString() == "0")
                    {
                        double item_cost = 0;

                        double u_v = db.get_item_u_val(e.NewValues["item_id"].ToString(), e.NewValues["unit_id"].ToString(), comp_id);

                         item_cost = db.get_item_cost(e.NewValues["item_id"].ToString(), date_.Text.ToString(), comp_id);
                        double exc_ = db.get_currency_price(curr.Value.ToString(), date_.Text);
                        item_cost = item_cost / exc_;

                        double i_price = double.Parse(e.NewValues["item_price"].ToString()) / u_v;

                        if (i_price < item_cost)
                        {
                            e.Errors[ASPxGridView1.Columns["item_price"]] = "سعر التكلفة : " + item_cost.ToString() + ":" + i_price.ToString();
                        }

                    }
                }
            }



        }

 
    }

    /// <summary>
    /// Keeps the first error recorded for a column; later messages for the same column are ignored.
    /// </summary>
    private void AddError(Dictionary<GridViewColumn, string> errors, GridViewColumn column, string errorText)
    {
        if (errors.ContainsKey(column)) return;
        errors[column] = errorText;
    }

    protected void ASPxGridView1_RowDeleting(object sender, ASPxDataDeletingEventArgs e)
    {
        delete_row(e.Values, e.Keys);
    }

    #endregion

    #region summary

    /// <summary>
    /// Net amount: S1 line sum, S2 tax sum, S3 discount, S4 extra cost. A negative S2 gives
    /// (S1-|S2|)+|S2| = S1, so the tax counts as already included; otherwise S1+S2. Then S3 rounded
    /// to 3 places is subtracted and S4 rounded to 3 places added. E.g. 100, tax 15, discount 10,
    /// cost 5 gives 110; with tax -15 it gives 95.
    /// </summary>
    protected double GetTotalSummaryValue_total()
    {
        string[] list_ = new string[4];

        list_[0] = GetTotalSummaryValue1().ToString();
        list_[1] = GetTotalSummaryValue2().ToString();
        list_[2] = GetTotalSummaryValue3().ToString();
        list_[3] = GetTotalSummaryValue4().ToString();

        double doc_amount = (double.Parse(list_[1]) < 0

            ? double.Parse(list_[0]) - Math.Abs(double.Parse(list_[1])) : double.Parse(list_[0])) + Math.Abs(double.Parse(list_[1])) -
               Math.Round(double.Parse(list_[2]), 3) + Math.Round(double.Parse(list_[3]), 3);


        return doc_amount;
    }

    /// <summary>
    /// Builds the multi-line total text shown to the user. The total, tax, discount and extra-cost
    /// lines appear only when non-zero, and the net line is always added. It uses the same formula
    /// as GetTotalSummaryValue_total, but rounds discount and extra cost to the "round" web setting
    /// instead of 3 places.
    /// </summary>
    protected object GetTotalSummaryValue()
    {
        int round_no = get_web_conf("round");
        object result = Resources.Resource.total;

        string[] list_ = new string[4];

        list_[0] = GetTotalSummaryValue1().ToString();
        list_[1] = GetTotalSummaryValue2().ToString();
        list_[2] = GetTotalSummaryValue3().ToString();
        list_[3] = GetTotalSummaryValue4().ToString();



        if (list_[0] != "0")
            result = result + "= " + format_number((double.Parse(list_[1]) < 0

            ? double.Parse(list_[0]) - Math.Abs(double.Parse(list_[1])) : double.Parse(list_[0])));

        if (list_[1] != "0")
            result = result + "\n" + Resources.Resource.tax + "=   " + format_number(Math.Abs(double.Parse(list_[1])));


        if (list_[2] != "0")
            result = result + "\n" + Resources.Resource.discount + "   =  " + format_number(Math.Round(double.Parse(list_[2]), round_no));


        if (list_[3] != "0")
            result = result + "\n" + Resources.Resource.other_cost + "   =  " + format_number(Math.Round(double.Parse(list_[3]), round_no));



        result = result + "\n" + Resources.Resource.net + "  =  " +


            format_number((double.Parse(list_[1]) < 0

            ? double.Parse(list_[0]) - Math.Abs(double.Parse(list_[1])) : double.Parse(list_[0])) + Math.Abs(double.Parse(list_[1])) -

            Math.Round(double.Parse(list_[2]), round_no) + Math.Round(double.Parse(list_[3]), round_no));

        return result;
    }
    /// <summary>
    /// First throws InvalidOperationException when no summary item is tagged C1_Sum. The line total
    /// is returned as an absolute value.
    /// </summary>
    protected object GetTotalSummaryValue1()
    {


        ASPxSummaryItem si = ((ASPxGridView)ASPxGridView1).TotalSummary.First(i => i.Tag == "C1_Sum");

        object val = Math.Abs(double.Parse(((ASPxGridView)ASPxGridView1).GetTotalSummaryValue(si).ToString()));
        return val;

    }

    /// <summary>
    /// The tax sum keeps its sign, because the total formulas treat a negative value as tax
    /// included in the lines.
    /// </summary>
    protected object GetTotalSummaryValue2()
    {
        ASPxSummaryItem si = ((ASPxGridView)ASPxGridView1).TotalSummary.First(i => i.Tag == "C2_Sum");
        object val = double.Parse(((ASPxGridView)ASPxGridView1).GetTotalSummaryValue(si).ToString());

        return val;

    }

    /// <summary>
    /// Discount amount: with type "0", a value up to 100 is a percentage of the line sum, e.g. 10
    /// on 250 gives 25, and a value above 100 gives 0. Any other type returns the entered amount
    /// unchanged, sign removed.
    /// </summary>
    protected object GetTotalSummaryValue3()
    {
        object val = Math.Abs(double.Parse(discount.Text.Length == 0 ? "0" : discount.Text));

        if (discount_type.Value != null && discount_type.Value.ToString() == "0" && double.Parse(val.ToString()) <= 100)
            val = double.Parse(val.ToString()) * double.Parse(GetTotalSummaryValue1().ToString()) /100;
        else if (discount_type.Value != null && discount_type.Value.ToString() == "0" && double.Parse(val.ToString()) > 100)
            val = 0;

        return val;

    }
    /// <summary>
    /// Extra cost as entered, with the sign dropped; empty text counts as 0.
    /// </summary>
    protected object GetTotalSummaryValue4()
    {
        object val = Math.Abs(double.Parse(cost2.Text.Length == 0 ? "0" : cost2.Text));


        return val;

    }


    /// <summary>
    /// Hidden while a grid row is being edited, so it cannot act on a half-edited line.
    /// </summary>
    protected void btnAdd_Load(object sender, EventArgs e)
    {
        ((ASPxButton)sender).Visible = !ASPxGridView1.IsEditing;
    }


    protected void btnRefresh_Load(object sender, EventArgs e)
    {
        ((ASPxButton)sender).Visible = !ASPxGridView1.IsEditing;
    }

    /// <summary>
    /// The amount field is valid only when its text equals the full summary text from
    /// GetTotalSummaryValue; an empty result is accepted.
    /// </summary>
    protected void amount_Validation(object sender, ValidationEventArgs e)
    {


        string doc_total = GetTotalSummaryValue().ToString();
        if (doc_total.Length == 0)
        {
            e.IsValid = true;
            return;
        }

        if (!amount.Text.Equals(doc_total))
        {
            e.IsValid = false;
            e.ErrorText = "*" + doc_total;
        }
        else
        {

            e.IsValid = true;
            if (amount.Text.Length == 0)
                amount.Text = doc_total;
        }
    }

    protected void amount_ButtonClick(object source, DevExpress.Web.ButtonEditClickEventArgs e)
    {

    }


    protected void ASPxFormLayout1_LayoutItemDataBound(object sender, LayoutItemDataBoundEventArgs e)
    {

    }

    protected void ASPxPager1_PageIndexChanged(object sender, EventArgs e)
    {

    }





    /// <summary>
    /// Button 0 stores the chosen account for a details view; the value "-" is stored as id "0".
    /// </summary>
    protected void cus_name_ButtonClick(object source, DevExpress.Web.ButtonEditClickEventArgs e)
    {
        if (e.ButtonIndex == 0 && cus_name.Value != null)
        {
            Session["cus_details_id"] = cus_name.Value.ToString() == "-" ? "0" : cus_name.Value.ToString();
            Session["cus_details_name"] = cus_name.Text.ToString();
        }
    }







    #endregion


    /// <summary>
    /// Price, quantity and total cells are shown through format_number; other columns keep the
    /// grid's own text.
    /// </summary>
    protected void ASPxGridView1_CustomColumnDisplayText(object sender, DevExpress.Web.ASPxGridViewColumnDisplayTextEventArgs e)
    {
        if (e.Column.FieldName == "item_price" || e.Column.FieldName == "qty" || e.Column.FieldName == "item_total")
        {


            e.DisplayText =format_number(e.Value);

        }
    }


    protected void ASPxGridView1_CustomCallback(object sender, ASPxGridViewCustomCallbackEventArgs e)
    {

    }

    /// <summary>
    /// Every space-separated word must appear in at least one of name, acc_no or gsm, e.g. "abc
    /// 050" needs both abc and 050 to match somewhere. Each word is highlighted in all three
    /// columns.
    /// </summary>
    protected void cusName_CustomFiltering(object sender, ListEditCustomFilteringEventArgs e)
    {

        var words = e.Filter.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        var columns = new string[] { "name", "acc_no", "gsm" };
        e.FilterExpression = CriteriaOperator.And(words.Select(w => CriteriaOperator.Or(columns.Select(c => new FunctionOperator(FunctionOperatorType.Contains,
      new OperandProperty(c), w)))))
      .ToString();
        e.CustomHighlighting = columns.ToDictionary(c => c, c => words);




    }
}
