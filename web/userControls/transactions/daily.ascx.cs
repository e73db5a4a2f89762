/*
 * Code-behind for a daily journal entry screen: a header form (date, currency, remarks, document
 * reference number, transaction id) above a batch-edit grid of credit and debit lines. Grid lines
 * are never written straight to transactions; they live in the staging table tr_p_temps, scoped by
 * session_id and user, and are copied into transactions with bill_id -2 only when the grid's two
 * summary totals match to two decimals. The callback panel handler dispatches on a short string
 * parameter to save, delete, re-stamp the header, print, or open an add-account screen, while grid
 * batch events insert, update and delete staged lines. The hidden field hf_opt carries the mode
 * ("1" new entry, "2" existing entry), and the session keys daily_tr_id and daily_p_tr_id carry
 * transaction ids between requests and to the print page. Missing currency prices and unknown
 * accounts are reported back through JSProperties so the client can open the matching screen.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using DevExpress.Web;
using DevExpress.Web.Data;
using System.Collections.Specialized;
using System.ComponentModel;
using DevExpress.Web.Bootstrap;
using System.Management;

/// <summary>
/// Members such as define_db, VerifyPermission, get_sys_conf, check_curr_price_exist, format_number
/// and the pageAdd/pageEdit/pageDelete/pageView flags are not declared in this class, so they come
/// from ControlBase or its bases.
/// </summary>
public class userControls_transactions_daily : mohaseb.ControlBase
{
    protected BootstrapCallbackPanel ASPxCallbackPanel1;
    protected BootstrapTextBox h_comp_id;
    protected BootstrapFormLayout ASPxFormLayout1;
    protected BootstrapSpinEdit ASPxFormLayout1_E1;
    protected BootstrapSpinEdit doc_ref_no;
    protected BootstrapDateEdit date_;
    protected BootstrapComboBox curr;
    protected SqlDataSource SqlDataSource_curr;
    protected BootstrapTextBox remarks;
    protected BootstrapTextBox tr_id;
    protected BootstrapGridView ASPxGridView1;
    protected SqlDataSource SqlDataSource_accounts;
    protected BootstrapButton btn_add;
    protected BootstrapButton btn_delete;
    protected BootstrapButton btn_print;
    protected userControls_footer_bill footer_bill1;
    protected ASPxLabel label_error;
    protected userControls_add_account add_account;
    protected userControls_add_curr_price add_curr_price;
    protected userControls_add_curr_price_tr add_curr_price_tr;
    /// <summary>
    /// Its value is checked for null by callback parameter "3" before the header is pushed into the
    /// staged lines.
    /// </summary>
    protected ASPxHiddenField hf;
    /// <summary>
    /// Mode flag read by bill_save and print_bill: "1" means a new entry (duplicate document
    /// numbers are refused), "2" means an existing entry (its old transaction rows are replaced).
    /// </summary>
    protected ASPxHiddenField hf_opt;
    /// <summary>
    /// Set to -2 on first load, the same bill_id that marks journal rows in transactions and
    /// tr_p_temps.
    /// </summary>
    protected ASPxHiddenField hf_bill_id_;
    protected SqlDataSource SqlDataSource_cc_cus;
    protected SqlDataSource SqlDataSource_gv;
    protected SqlDataSource SqlDataSource1;

    /// <summary>
    /// These defaults are overwritten from the session by get_user_info at the start of every
    /// request path that uses them.
    /// </summary>
    private string comp_id = "0";
    private string user_id = "1";
    private string br_id = "0";

    /// <summary>
    /// Customer lookup query: each row exposes the customer id, its id_no as acc_id, its name under
    /// the alias doc_ref_no, the parent account's name from account_tree, and gsm (empty when null)
    /// as phone. {0} takes comp_id, and callers append a where clause against the outer alias a.
    /// </summary>
    private string sql_search = @"
        select a.id ,a.acc_id,a.doc_ref_no,a.acc_parent,a.phone
        from(
        select a.id,a.id_no as acc_id, acc_p_id::text order_id ,a.id order_id2,name doc_ref_no,acc_p_id::text parent_id,
                (select b.name from account_tree b where b.id = a.acc_p_id ) acc_parent, 1 acc_type,COALESCE(gsm,'') phone,
        a.email,a.address address
                from customers a
                where a.comp_id={0} 
      
        ) as a";

    /// <summary>
    /// Filled by RowValidating with the grid field names that must not be empty.
    /// </summary>
    List<string> col_names = new List<string>();
    /// <summary>
    /// Runs on every request; the user info and permission check come first so comp_id, user_id and
    /// br_id are set from the session before anything queries the database.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        get_user_info();
        VerifyPermission(3);
        if (!IsPostBack)
        {

            get_user_info();
            VerifyPermission(3);
            // A mobile session switches the header form to a single column below the adaptivity
            // width limit.
            if (Session["mobile"] != null)
            {
                ASPxFormLayout1.SettingsAdaptivity.AdaptivityMode = FormLayoutAdaptivityMode.SingleColumnWindowLimit;
            }
            hf_bill_id_.Set("cbVal", -2);

            // SqlDataSource1 binds the header form, so its company parameter must be set before
            // ASPxFormLayout1.DataBind below.
            SqlDataSource1.SelectParameters["comp_id"].DefaultValue = comp_id;
            // An id in the query string clears the remembered transaction, so the branch below
            // falls to a blank new entry even if the session still held one.
            if (Request.QueryString["id"] != null)
            {
                Session["daily_tr_id"] = null;
            }
            // A remembered transaction id reopens that entry: its rows are copied into staging,
            // the form binds to it, and reset_fields(false) puts the screen into existing-entry
            // mode (hf_opt "2").
            if (Session["daily_tr_id"] != null && Session["daily_tr_id"].ToString().Length>0)
            {
                tr_id.Text = Session["daily_tr_id"].ToString();
                get_temp_TRS(Session["session_id"].ToString(), comp_id, user_id, tr_id.Text);
                SqlDataSource1.SelectParameters["tr_id"].DefaultValue = Session["daily_tr_id"].ToString();
                ASPxFormLayout1.DataBind();
                reset_fields(false);
            }
            else
            {
                ASPxFormLayout1.DataBind();
                reset_fields(true);
            }
            refresh_gv();
            this.Page.Title = "قيد يومي";
            // System setting "21" equal to "1" turns on the cc_cus_id column; otherwise it keeps
            // the visibility set in markup.
            if (get_sys_conf("21") == "1")
            {
                ASPxGridView1.Columns["cc_cus_id"].Visible = true;
            }
        }
    }

    /// <summary>
    /// The session must hold comp_id, user_id and br_id; calling ToString on a missing key throws
    /// NullReferenceException.
    /// </summary>
    private void get_user_info()
    {
        reset_sessions_info();
        comp_id = Session["comp_id"].ToString() ;
        user_id = Session["user_id"].ToString() ;
        br_id = Session["br_id"].ToString() ;
    }

    /// <summary>
    /// Doubles each single quote so the text can sit inside a '...' SQL literal, e.g. O'Hara
    /// becomes O''Hara; a null value stays null, which string.Format renders as nothing.
    /// </summary>
    private static string sql_escape(object value)
    {
        return value == null ? null : value.ToString().Replace("'", "''");
    }

    protected void Page_Init(object sender, EventArgs e)
    {
        GridViewFeaturesHelper.SetupGlobalGridViewBehavior(ASPxGridView1, "", false);
    }

    /// <summary>
    /// The argument is true for an existing entry and false for a new one (reset_fields passes
    /// !isNew). The first block sets defaults; the permission flags below then override them, and
    /// the mode is written to hf_opt for the save and print paths.
    /// </summary>
    public void hide_controls(bool b)
    {
        btn_add.ClientVisible = true;
        btn_delete.ClientVisible = b;
        btn_print.ClientVisible = true;

        btn_add.UseSubmitBehavior = false;
        btn_delete.UseSubmitBehavior = false;
        btn_print.UseSubmitBehavior = false;
        if (b)
        {
            remarks.Focus();
        }
        
        // Existing entry: add follows edit permission, delete follows delete permission, print
        // follows view permission. New entry: add follows add permission, delete stays hidden from
        // the line above, print stays visible.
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
        {
            hf_opt.Set("cbVal", "1");
        }
        else
        {
            hf_opt.Set("cbVal", "2");
        }

    }


    /// <summary>
    /// Clears every staged line of this session that check_user accepts for the current user, so a
    /// new or reloaded entry starts from an empty grid.
    /// </summary>
    private void reset_table()
    {
        DB.fun dbfun = define_db();
        string sql_delete = string.Format("delete from tr_p_temps where check_user(user_id,{0}) and session_id='{1}' ", user_id, Session["session_id"]);
        dbfun.excute_query_update_del(sql_delete);
    }
    /// <summary>
    /// Loads an existing journal entry into staging. After reset_table, the delete and insert run
    /// together through ExecuteTransaction: rows of transactions_v with bill_id -2 and this p_id
    /// and company are copied into tr_p_temps, stamped with the current session and user, with the
    /// view's "in" column landing in in_.
    /// </summary>
    private void get_temp_TRS(string session_id, string comp_id_, string user_id_, string tr_id_)
    {
        reset_table();
        DB.fun dbfun = define_db();

        string sql_delete = string.Format(@"delete from tr_p_temps where p_id={0} and session_id='{1}' 
and check_user(user_id,{2}) ", tr_id_, session_id, user_id_);

        string sql_insert = string.Format(@"
insert into tr_p_temps(p_id,p_amount,date_,p_date,p_remarks,p_ref_no 
             ,cus_id,t_cus_id,out,in_,curr_id,p_curr_id,bill_id,remarks,tr_type,cash_id
             ,curr_price,p_curr_price,curr_mod ,param1,param2,session_id,user_id,cc_cus_id) 
             select  p_id,p_amount,date_,p_date,p_remarks,p_ref_no 
             ,cus_id,t_cus_id,out,""in"",curr_id,p_curr_id,bill_id,remarks,tr_type,cash_id
			 ,curr_price,p_curr_price,curr_mod ,param1,param2,'{2}','{3}' ,cc_cus_id
             from transactions_v
where bill_id=-2 and p_id={0} and comp_id='{1}' and check_user(r_user_id,'{3}')
 ", tr_id_, comp_id_, session_id, user_id_);
        dbfun.ExecuteTransaction(new string[] { sql_delete, sql_insert });

    }

    /// <summary>
    /// isNew true starts a blank entry: it empties daily_tr_id and the staging table, keeps a date
    /// and currency already chosen (defaulting to today and currency 0), clears remarks and tr_id,
    /// and draws a fresh document number and transaction id. isNew false only refreshes the
    /// buttons, mode and price button for the loaded entry.
    /// </summary>
    private void reset_fields(bool isNew)
    {

        if (isNew)
        {
            Session["daily_tr_id"] = "";
            reset_table();

        }
        hide_controls(!isNew);
        DB.fun dbfun = define_db();
        h_comp_id.Text = comp_id;
        if (isNew)
        {
            date_.Value = date_.Value == null ? DateTime.Now.Date : date_.Value;
            curr.Value = curr.Value == null ? 0 : curr.Value;
            remarks.Text = "";
            tr_id.Text = "";
        }

        if (doc_ref_no.Text.Length == 0)
        {
            doc_ref_no.Focus();
        }

        // tr_id was cleared just above, and set_doc_no is forced, so a new transaction id is
        // always drawn here.
        if (isNew)
        {
            set_doc_no(isNew);
        }

        hide_curr_price(isNew);
    }

    /// <summary>
    /// Decides whether the header currency's side button shows, and returns that choice;
    /// BatchUpdate sends it to the client as cp_show_curr_price. New entries always hide it.
    /// </summary>
    private bool hide_curr_price(bool new_)
    {
        curr.Buttons[0].ClientVisible = false;
        if (new_)
        {
            return false;
        }
        // Shown when the header currency is not 0 and check_curr_price_exist returns non-zero for
        // it on the header date.
        if (curr.Value.ToString() != "0" && check_curr_price_exist(curr.Value.ToString(), date_.Text.ToString()) != 0)
        {
            curr.Buttons[0].ClientVisible = true;
            return true;
        }
        // Otherwise the staged lines of this session are checked; a positive currency id from that
        // check also shows the button.
        int curr_id = check_curr_price_exist_trs2(date_.Text.ToString(), user_id, comp_id, "0", "-2", Session["session_id"].ToString());
        if (curr_id > 0)
        {
            curr.Buttons[0].ClientVisible = true;
            return true;
        }

        curr.Buttons[0].ClientVisible = false;
        return false;

    }

    /// <summary>
    /// The next document number is the company's highest journal p_ref_no plus one, read as
    /// numeric: with 41 as the highest, the field gets 42; with no journal rows the query yields
    /// nothing and the field gets "1". The number is recomputed on every call.
    /// </summary>
    private void set_doc_no(bool force_update)
    {
        DB.fun dbfun = define_db();
        string doc_no = dbfun.excute_query(string.Format("select max(COALESCE(p_ref_no,0)::numeric)+1  from transactions where comp_id={0} and bill_id=-2",
            comp_id));
        doc_ref_no.Text = doc_no == null || doc_no.Length == 0 ? "1" : doc_no;

        // The non-short-circuit | evaluates both sides; a new transaction id is taken when the
        // field is empty or the caller forces it, and "1" is used if get_doc_tr_id2 returns
        // nothing.
        if (tr_id.Text.Length == 0 | force_update)
        {
            string tr_id_new = dbfun.get_doc_tr_id2();
            tr_id.Text = tr_id_new == null || tr_id_new.Length == 0 ? "1" : tr_id_new;
        }


    }
    /// <summary>
    /// Fills a combo box on demand: sql_search gets comp_id as {0} and the quote-escaped filter as
    /// {1}, matched as a substring of phone, account number and name joined together, so a match
    /// can run across the join between two of them.
    /// </summary>
    protected void ASPxComboBox_OnItemsRequestedByFilterCondition_SQL(object source,
       ListEditItemsRequestedByFilterConditionEventArgs e)
    {

        ASPxComboBox comboBox = source as ASPxComboBox;
        DB.fun dbfun = define_db();
        get_user_info();
        if (comp_id == null)
        {
            return;
        }
        string sql_ = string.Format(sql_search + @" where (a.phone||a.acc_id::text||a.doc_ref_no) like '%{1}%'", comp_id, sql_escape(e.Filter));
        DataTable dt = dbfun.Get_Data(sql_);
        comboBox.DataSource = dt;
        comboBox.DataBind();
    }
  
   

    protected void ASPxComboBox_OnItemRequestedByValue_SQL(object source, ListEditItemRequestedByValueEventArgs e)
    {
       
        
    }

    /// <summary>
    /// Stages one new grid line and returns the affected count, which BatchUpdate reads as success
    /// when above 0. Null amounts become 0 first; a line with no account or currency, or with both
    /// credit and debit non-zero, is rejected with 0.
    /// </summary>
    private int insert_row(OrderedDictionary NewValues)
    {
        if (NewValues["cr_amount"] == null)
        {
            NewValues["cr_amount"] = 0;
        }
        if (NewValues["db_amount"] == null)
        {
            NewValues["db_amount"] = 0;
        }
        if (NewValues["cus_name"] == null || (Math.Abs(double.Parse(NewValues["cr_amount"].ToString()))>0 && Math.Abs(double.Parse(NewValues["db_amount"].ToString()))>0) || NewValues["curr_name"] == null)
        {
            return 0;
        }
        
       // A line currency other than 0 with no price on the header date queues a price prompt
       // through the grid's JSProperties (curr_tr_ is given and panel_ is false); the line is
       // still inserted.
       if (NewValues["curr_name"].ToString() != "0" && check_curr_price_exist(NewValues["curr_name"].ToString(), date_.Text.ToString()) == 0)
        {
            add_currency_price(get_text_by_value("curr_name",NewValues["curr_name"],ASPxGridView1), false);
        }
        DB.fun dbfun = define_db();
        object[] args = new object[20];
        args[0] = long.Parse(NewValues["cus_name"].ToString());
        args[1] = sql_escape(date_.Text);

        // Direction and amount: in_ is "1" when there is a credit and "-1" when there is only a
        // debit, and out holds |credit| + |debit|, which equals the one non-zero side. Credit 150
        // and debit 0 gives in_ '1', out '150'; credit 0 and debit 80 gives '-1', '80'.
        if (NewValues["cr_amount"]==null || Math.Abs(double.Parse(NewValues["cr_amount"].ToString())) == 0)
        {
            args[2] = "-1";
        }
        else
        {
            args[2] = "1";
        }

        args[3] = Math.Abs(double.Parse(NewValues["cr_amount"].ToString())) + Math.Abs(double.Parse(NewValues["db_amount"].ToString()));
        args[4] = sql_escape(NewValues["remarks"]);
        args[5] = "-2";
        args[7] = comp_id;
        args[8] = Convert.ToInt64(NewValues["curr_name"]);
        args[10] = user_id;
        args[11] = Session["session_id"];
        args[12] = Convert.ToInt64(curr.Value);
        args[13] = long.Parse(tr_id.Text);
        args[14] = sql_escape(remarks.Text);
        args[15] = sql_escape(doc_ref_no.Text);
        // A missing cc_cus_id is replaced with SqlBoolean.Null, whose text form is Null, so the
        // unquoted {16} in the SQL becomes a NULL value.
        args[16] = NewValues["cc_cus_id"] == null ? null : (object)Convert.ToInt64(NewValues["cc_cus_id"]);
        if (args[16] == null)
        {
            args[16] = System.Data.SqlTypes.SqlBoolean.Null;
        }

        // Header values go into p_* columns (p_curr_id from the header currency, p_id from tr_id,
        // p_remarks, p_ref_no), while the line's own remarks and currency go into remarks and
        // curr_id.
        string sql_insert = string.Format(@"insert into tr_p_temps(cus_id,date_,p_date,""in_"",out,remarks,bill_id,
            curr_id,user_id,session_id,param2,p_curr_id,p_id,p_remarks,p_ref_no,cc_cus_id)
            values('{0}',date('{1}'),date('{1}'),'{2}','{3}','{4}','{5}'
            ,{8},{10},'{11}',''
            ,{12},'{13}','{14}','{15}',{16})
 ", args);

        int row_id = dbfun.excute_query_update_del(sql_insert);

        return row_id;
    }
    /// <summary>
    /// Same validation and in_/out derivation as insert_row, applied to the staged line whose no_
    /// equals the grid key, limited to this session and user. cc_cus_id treats both null and DBNull
    /// as empty and writes NULL.
    /// </summary>
    private int update_row(OrderedDictionary NewValues, OrderedDictionary Keys)
    {
        if (NewValues["cr_amount"] == null)
        {
            NewValues["cr_amount"] = 0;
        }
        if (NewValues["db_amount"] == null)
        {
            NewValues["db_amount"] = 0;
        }
        if (NewValues["cus_name"] == null || (Math.Abs(double.Parse(NewValues["cr_amount"].ToString())) > 0 && Math.Abs(double.Parse(NewValues["db_amount"].ToString())) > 0) || NewValues["curr_name"] == null)
        {
            return 0;
        }
        
        if (NewValues["curr_name"].ToString() != "0" && check_curr_price_exist(NewValues["curr_name"].ToString(), date_.Text.ToString()) == 0)
        {
            add_currency_price(get_text_by_value("curr_name", NewValues["curr_name"], ASPxGridView1), false);
        }
        
        DB.fun dbfun = define_db();
        object[] args = new object[20];
        args[0] = long.Parse(NewValues["cus_name"].ToString());
        args[1] = sql_escape(date_.Text);

        if (Math.Abs(double.Parse(NewValues["cr_amount"].ToString())) == 0)
        {
            args[2] = "-1";
        }
        else
        {
            args[2] = "1";
        }

        args[3] = Math.Abs(double.Parse(NewValues["cr_amount"].ToString())) + Math.Abs(double.Parse(NewValues["db_amount"].ToString()));
        args[4] = sql_escape(NewValues["remarks"]);
        args[5] = "-2";
        args[7] = comp_id;
        args[8] = Convert.ToInt64(NewValues["curr_name"]);
        args[10] = user_id;
        args[11] = Session["session_id"];
        args[12] = Convert.ToInt64(curr.Value);
        args[13] = tr_id.Text;
        args[14] = sql_escape(remarks.Text);
        args[15] = doc_ref_no.Text;
        args[16] = Convert.ToInt64(Keys["id"]);
        args[17] = NewValues["cc_cus_id"] == null || NewValues["cc_cus_id"] is DBNull ? null : (object)Convert.ToInt64(NewValues["cc_cus_id"]);
        if (args[17] == null)
        {
            args[17] = System.Data.SqlTypes.SqlBoolean.Null;
        }

        string sql_update = string.Format(@"update tr_p_temps set cus_id='{0}',
date_=date('{1}'),""in_""='{2}',out='{3}',
remarks='{4}',bill_id='{5}'
,curr_id='{8}',user_id='{10}',session_id='{11}'
,p_date=date('{1}'),p_curr_id={12},p_remarks='{14}',cc_cus_id={17}
where no_='{16}' and session_id='{11}' and user_id={10};", args);

        int row_id = dbfun.excute_query_update_del(sql_update);

        return row_id;
    }
    /// <summary>
    /// Removes one staged line of this session and user, matching no_ against the row's id value;
    /// rows without a grid key are ignored and return 0.
    /// </summary>
    private int delete_row(OrderedDictionary NewValues, OrderedDictionary Keys)
    {
        if (Keys["id"] == null)
        {
            return 0;
        }
        DB.fun dbfun = define_db();
        object[] args = new object[13];
        args[0] = NewValues["cus_name"];
        args[1] = date_.Text;

        
        args[4] = NewValues["remarks"];
        args[5] = "-2";
        args[7] = comp_id;
        args[8] = NewValues["curr_name"];
        args[10] = user_id;
        args[11] = Session["session_id"];
        args[12] = NewValues["id"];
       

        string sql_delete = string.Format(@"delete from  tr_p_temps  where no_='{12}' and session_id='{11}'
        and user_id={10};", args);

        int row_id = dbfun.excute_query_update_del(sql_delete);

        return row_id;
    }

    /// <summary>
    /// Rebinding re-runs the grid query and its summaries, which the balance checks read through
    /// GetTotalSummaryValue and GetTotalSummaryValue1.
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
    /// Depth-first search: the direct FindControl result wins, otherwise each child subtree is
    /// searched in order and the first hit is returned; null when nothing matches.
    /// </summary>
    public Control FindControlDeep(Control parent, string id)
    {
        Control res = parent.FindControl(id);
        if (res == null)
        {
            for (int i = 0; i < parent.Controls.Count; i++)
            {
                res = FindControlDeep(parent.Controls[i], id);
                if (res != null) break;
            }
        }
        return res; 
    }

    /// <summary>
    /// Passes the unknown account text and company to the client through the callback panel, where
    /// cp_add_account triggers the add-account screen; empty text does nothing.
    /// </summary>
    private void add_account_screen(string doc_ref_no_add)
    {
        if (doc_ref_no_add.Length == 0)
        {
            return;
        }

        ASPxCallbackPanel1.JSProperties["cp_add_account"] = doc_ref_no_add;
        ASPxCallbackPanel1.JSProperties["cp_comp_id"] = comp_id;
    }

    /// <summary>
    /// Picks which control carries the price prompt. With no currency text, or panel_ true, it goes
    /// on the callback panel, using the header currency text when none is given and skipping header
    /// currency 0. Otherwise it goes on the grid, whose callback is the one running during batch
    /// edits.
    /// </summary>
    private void add_currency_price(string curr_tr_=null, bool panel_=false)
    {
        if (curr_tr_ == null | panel_)
        {
            if (curr_tr_ == null && curr.Value.ToString() == "0") { return; }
            ASPxCallbackPanel1.JSProperties["cp_add_curr"] = (curr_tr_==null? curr.Text : curr_tr_);
            ASPxCallbackPanel1.JSProperties["cp_comp_id"] = comp_id;
            ASPxCallbackPanel1.JSProperties["cp_add_curr_date"] = date_.Text;
        }
        else
        {
            ASPxGridView1.JSProperties["cp_add_curr"] = curr_tr_;
            ASPxGridView1.JSProperties["cp_comp_id"] = comp_id;
            ASPxGridView1.JSProperties["cp_add_curr_date"] = date_.Text;

        }
       
    }

    protected void ASPxGridView1_RowDeleted(object sender, ASPxDataDeletedEventArgs e)
    {
        refresh_gv();
    }

    /// <summary>
    /// With false, re-stamps every staged line of the current transaction with the header date and
    /// currency and zeroes curr_price, p_curr_price and curr_mod. Only the false case builds an
    /// update, and every caller here passes false. The grid is rebound only when rows changed, but
    /// the price button is re-evaluated each time.
    /// </summary>
    private void update_doc_total(bool new_p_id)
    {

        DB.fun dbfun = define_db();

        string sql_update = "";

        if (!new_p_id)
        {
            sql_update = string.Format(
                "update tr_p_temps set curr_price=0,p_date=date('" + sql_escape(date_.Text)
                + "'),date_=date('" + sql_escape(date_.Text) + "'),p_curr_id='" + Convert.ToInt64(curr.Value) + "',p_curr_price=0,curr_mod=0 " +
                "  where p_id=" + long.Parse(tr_id.Text) + " and session_id='{0}' and user_id={1}"
                , Session["session_id"], user_id);
        }

        if (dbfun.excute_query_update_del(sql_update) > 0)
        {
            refresh_gv();
        }
        hide_curr_price(false);
    }


    /// <summary>
    /// Commits the staged lines into transactions. It stops early without a licence (redirecting to
    /// the contact page), with an empty grid, or, for a new entry, when get_doc_tr_id_check reports
    /// the document number as already used. reset true starts a blank entry after saving; false
    /// keeps the saved entry open.
    /// </summary>
    private void bill_save(bool reset)
    {

        DB.fun dbfun = define_db();
        if (!dbfun.check_lisence())
        {
            DevExpress.Web.ASPxWebControl.RedirectOnCallback("/pages/contact_us.aspx");
            return;
        }

        if (ASPxGridView1.VisibleRowCount == 0)
        {
            return;
        }

        if (hf_opt.Get("cbVal").ToString() == "1" && dbfun.get_doc_tr_id_check(doc_ref_no.Text,-2,tr_id.Text,comp_id)>0)
        {
            return;
        }
        // The format slots are shared by the statements below: {0} p_id, {1} the C2_Sum total, {2}
        // remarks, {3} document number, {4} date, {5} bill_id, {8} session, {9} user, {10}
        // company, {11} the r_user_id to record.
        object[] args = new object[12];
        args[0] = long.Parse(tr_id.Text);
        args[1] = GetTotalSummaryValue();
        args[2] = sql_escape(remarks.Text);
        args[3] = sql_escape(doc_ref_no.Text);
        args[4] = sql_escape(date_.Text);
        args[5] = "-2";
        args[8] = Session["session_id"];
        args[9] = user_id;
        args[10] = comp_id;
        args[11] = user_id;

        // For an existing entry, r_user_id is read back from its current transaction rows, so the
        // recording user carries over to the rewritten rows; a new entry records the current user.
        if (hf_opt.Get("cbVal").ToString() == "2")
        {
            args[11] = dbfun.excute_query(string.Format(@"select distinct r_user_id from transactions where p_id={0} and comp_id={10} 
   and bill_id=-2 and p_id<>0", args));
        }

        
        string delete = string.Format(@"delete from transactions 
where p_id={0} and comp_id='{10}' and bill_id=-2 and p_id<>0 
", args);


        string sql_update = string.Format(@"update tr_p_temps set
p_amount={1},p_remarks='{2}',p_ref_no='{3}',p_date=date('{4}'),date_=date('{4}'),bill_id='{5}'
where p_id={0} and session_id='{8}' and user_id='{9}'
", args);

        string sql_insert = string.Format(@"insert into transactions(p_id,p_amount,p_remarks,p_ref_no
    ,cus_id,t_cus_id,out,""in"",curr_id,p_curr_id,bill_id,remarks,date_,
    p_date,curr_price,p_curr_price,curr_mod ,param1,param2,user_id,r_user_id,comp_id,cc_cus_id)

    select p_id,p_amount,p_remarks,p_ref_no
,cus_id,t_cus_id,out,in_,curr_id,p_curr_id,bill_id,remarks,date_,p_date,curr_price,p_curr_price,
curr_mod ,param1,param2,user_id,{11},{10} ,cc_cus_id
     from tr_p_temps where p_id={0} and session_id='{8}' and user_id='{9}' ", args);

        int row_id = 0;

        // Order matters: staged lines first receive the header totals and text, then an existing
        // entry's old rows are deleted, then the staged lines are inserted, all in one
        // transaction, so the entry is replaced rather than duplicated.
        if (hf_opt.Get("cbVal").ToString() == "2")
        {
            row_id = dbfun.ExecuteTransaction(new string[] { sql_update, delete, sql_insert });
        }
        else
        {
            row_id = dbfun.ExecuteTransaction(new string[] { sql_update, sql_insert });
        }


            if (row_id > 0)
        {
            // Save-and-new keeps the saved id in daily_p_tr_id for the print page and resets to a
            // blank entry; otherwise the id goes to daily_tr_id and the form rebinds in
            // existing-entry mode.
            if (reset)
            {

                Session["daily_p_tr_id"] = args[0];
                tr_id.Text = "";
                reset_fields(true);
            }
            else
            {

                Session["daily_tr_id"] = args[0];
                tr_id.Text = Session["daily_tr_id"].ToString();

                ASPxFormLayout1.DataBind();
                reset_fields(false);


            }
            refresh_gv();
        }
        // When the request carries a previous page in Context.Items, the callback redirects there
        // after the save attempt, whether or not rows were written.
        if (Context.Items["prevPage"] != null)
            {
                
            DevExpress.Web.ASPxWebControl.RedirectOnCallback(Context.Items["prevPage"].ToString());
            
            }
        



    }


    /// <summary>
    /// Deletes every journal row of the current transaction id for the company in one transaction,
    /// after the same licence and empty-grid checks as bill_save. On success the screen resets to a
    /// new entry, and reset_fields(true) clears the staged lines too.
    /// </summary>
    private void bill_delete()
    {

        DB.fun dbfun = define_db();
        if (!dbfun.check_lisence())
        {
            DevExpress.Web.ASPxWebControl.RedirectOnCallback("/pages/contact_us.aspx");
            return;
        }

        if (ASPxGridView1.VisibleRowCount == 0)
        {
            return;
        }
        object[] args = new object[11];
        args[0] = long.Parse(tr_id.Text);
        args[1] = GetTotalSummaryValue();
        args[2] = remarks.Text;
        args[3] = doc_ref_no.Text;
        args[4] = date_.Text;
        args[5] = "-2";
        args[8] = Session["session_id"];
        args[9] = user_id;
        args[10] = comp_id;

        
       


        string sql_delete = string.Format(@"delete from transactions 
where p_id={0} and comp_id='{10}' and bill_id=-2 and p_id<>0 
", args);

        int row_id = dbfun.ExecuteTransaction(new string[] {  sql_delete });

        if (row_id > 0)
        {

            tr_id.Text = "";
            reset_fields(true);
            refresh_gv();


        }



    }
    /// <summary>
    /// Dispatch on the client's parameter: "-200" shows existing-entry buttons, "-300" refreshes
    /// the loaded entry, "1" saves and starts anew, "-1" deletes, "2" and "3" push header date and
    /// currency into staged lines, "5" and "13" save then print, and any other non-numeric text
    /// that matches no customer opens the add-account screen.
    /// </summary>
    protected void ASPxCallbackPanel1_Callback(object sender, CallbackEventArgsBase e)
    {
        get_user_info();
        if (e.Parameter.Length > 0)
        {
            if (e.Parameter.Equals("-200"))
            {
                hide_controls(true);
                return;
            }else  if (e.Parameter.Equals("-300"))
            {
                reset_fields(false);
                return;
            }
            if (e.Parameter.Equals("1"))
            {
                // Balance check: both totals are rounded to two decimals before comparing, so
                // 100.004 and 100.001 both become 100.00 and pass.
                if (Math.Round(double.Parse(GetTotalSummaryValue().ToString()), 2) == Math.Round(double.Parse(GetTotalSummaryValue1().ToString()), 2))
                {
                    label_error.Text = "";
                    // Prices are checked in two steps: a non-zero header currency without a price
                    // on the date prompts on the panel and aborts; then any staged line currency
                    // that check_curr_price_exist_trs reports prompts with that currency's grid
                    // text. Only when both pass does the save run.
                    if (curr.Value.ToString() != "0" && check_curr_price_exist(curr.Value.ToString(),date_.Text.ToString())==0)
                    {
                        add_currency_price(null, false);

                        return;
                    }

                    int curr_id=check_curr_price_exist_trs(date_.Text.ToString(),user_id,comp_id,"0","-2",Session["session_id"].ToString());
                    if (curr_id > 0)
                    {
                        add_currency_price(get_text_by_value("curr_name", curr_id, ASPxGridView1), true);
                        return;
                    }
                    bill_save(true);
                }
                else
                {
                    // The message ends with the rounded difference of the two totals: 250.00 and
                    // 240.50 show 9.5.
                    label_error.Text = "* لم يتم الحفظ: القيد غير متزن:"+
                        (Math.Round(Math.Round(double.Parse(GetTotalSummaryValue().ToString()), 2) - Math.Round(double.Parse(GetTotalSummaryValue1().ToString()), 2), 2)).ToString();
                    refresh_gv();
                }
                return;
            }
            else  if (e.Parameter.Equals("-1"))
            {
                bill_delete();
                
                return;
            }
          
            else if (e.Parameter.Equals("2"))
            {
                update_doc_total(false);
            }
            else if (e.Parameter.Equals("3"))
            {
                if (hf.Get("cbVal") != null)
                {
                    update_doc_total(false);
                }
            }
            else if (e.Parameter.Equals("5"))
            {
                print_bill();
            }
            else if (e.Parameter.Equals("13"))
            {
                print_bill2();
            }
            else if (
               !is_number(e.Parameter)
               
                &&  check_cus_exist(e.Parameter,comp_id)==0)
            {
                add_account_screen(e.Parameter);
            }
        }
    }
    /// <summary>
    /// Print with the entry kept open: after the same balance and price checks, bill_save(false)
    /// runs and the client is told to redirect to print_daily.aspx; a failed balance check returns
    /// before the redirect.
    /// </summary>
    private void print_bill()
    {
        if (Math.Round(double.Parse(GetTotalSummaryValue().ToString()), 2) == Math.Round(double.Parse(GetTotalSummaryValue1().ToString()), 2))
        {
            label_error.Text = "";
            if (curr.Value.ToString() != "0" && check_curr_price_exist(curr.Value.ToString(),date_.Text.ToString()) == 0)
            {
                add_currency_price(null, false);
                return;
            }
            int curr_id = check_curr_price_exist_trs(date_.Text.ToString(), user_id, comp_id, "0", "-2",Session["session_id"].ToString());
            if (curr_id > 0)
            {
                add_currency_price(get_text_by_value("curr_name", curr_id, ASPxGridView1), true);
                return;
            }
            bill_save(false);
        }
        else
        {
            label_error.Text = "* لم يتم الحفظ: القيد غير متزن:" +
                (Math.Round(Math.Round(double.Parse(GetTotalSummaryValue().ToString()), 2) - Math.Round(double.Parse(GetTotalSummaryValue1().ToString()), 2), 2)).ToString();
            refresh_gv();
            return;
        }
        // After a successful save reset_fields(false) has switched the mode to "2", so the current
        // transaction id is stored for the print page here.
        if (hf_opt.Get("cbVal").ToString() == "2")
        {
            Session["daily_p_tr_id"] = tr_id.Text;
        }
        ASPxCallbackPanel1.JSProperties["cp_redirect"] = true;
        ASPxCallbackPanel1.JSProperties["cp_redirect_url"] = "print_daily.aspx";



    }
    /// <summary>
    /// Save-and-new then print: the staged-line currency check is skipped, bill_save(true) stores
    /// the saved id in daily_p_tr_id, and the redirect happens only when that session key holds a
    /// value.
    /// </summary>
    private void print_bill2()
    {
        if (Math.Round(double.Parse(GetTotalSummaryValue().ToString()), 2) == Math.Round(double.Parse(GetTotalSummaryValue1().ToString()), 2))
        {
            label_error.Text = "";
            if (curr.Value.ToString() != "0" && check_curr_price_exist(curr.Value.ToString(),date_.Text.ToString()) == 0)
            {
                add_currency_price(null, false);
                return;
            }

            bill_save(true);
        }
        else
        {
            label_error.Text = "* لم يتم الحفظ: القيد غير متزن:" +
                (Math.Round(Math.Round(double.Parse(GetTotalSummaryValue().ToString()), 2) - Math.Round(double.Parse(GetTotalSummaryValue1().ToString()), 2), 2)).ToString();
            refresh_gv();
            return;
        }
        if (Session["daily_p_tr_id"]==null)
        {
            return;
        }
        ASPxCallbackPanel1.JSProperties["cp_redirect"] = true;
        ASPxCallbackPanel1.JSProperties["cp_redirect_url"] = "print_daily.aspx";
    }
    protected void CancelEditing(CancelEventArgs e)
    {
        e.Cancel = true;

        ASPxGridView1.CancelEdit();
    }
    /// <summary>
    /// Deletes run first; if RowValidating flagged an unknown account (cpHasErrors), inserts and
    /// updates are skipped and e.Handled stays false. Otherwise inserts, then updates, go to
    /// staging, and e.Handled = true tells the grid the data was stored here.
    /// </summary>
    protected void ASPxGridView1_BatchUpdate(object sender, ASPxDataBatchUpdateEventArgs e)
    {
        get_user_info();
        DB.fun dbfun = define_db();
        BootstrapGridView gv = sender as BootstrapGridView;

        int n = 0;

        foreach (ASPxDataDeleteValues args in e.DeleteValues)
        {
            n = delete_row(args.Values, args.Keys);
        }

        if ((gv.JSProperties.ContainsKey("cpHasErrors")
            && (bool)gv.JSProperties["cpHasErrors"]))
        {
            e.Handled = false;
            return;
        }


        foreach (ASPxDataInsertValues args in e.InsertValues)
        {
            n = insert_row(args.NewValues);
            // A staged insert moves the grid to its last page, where the new line shows; the
            // change flag is set for every inserted row, whether or not it was accepted.
            if (n > 0)
            {
                ASPxGridView1.PageIndex = ASPxGridView1.PageCount - 1;

            }
                gv.JSProperties["cpHasChnage"] = true;
                

        }

        foreach (ASPxDataUpdateValues args in e.UpdateValues)
        {
            n = update_row(args.NewValues,args.Keys);
        }
        e.Handled = true;

        
            // Runs after all changes, so the price button reflects the lines just staged.
            gv.JSProperties["cp_show_curr_price"] = hide_curr_price(false);
        
    }



    protected void ASPxGridView1_CellEditorInitialize(object sender, ASPxGridViewEditorEventArgs e)
    {

    }
    /// <summary>
    /// New lines start with the header currency (0 when none is chosen) and zero credit and debit,
    /// which keeps the both-sides check in insert_row from failing on nulls.
    /// </summary>
    protected void ASPxGridView1_InitNewRow(object sender, DevExpress.Web.Data.ASPxDataInitNewRowEventArgs e)
    {
        if (curr.Value == null)
        {
            e.NewValues["curr_name"] = 0;
        }
        else
        {
            e.NewValues["curr_name"] = curr.Value;
        }
        
        e.NewValues["cr_amount"] = 0;
        e.NewValues["db_amount"] = 0;
    }
    /// <summary>
    /// Stages the edit directly through update_row; its result is not checked here.
    /// </summary>
    protected void ASPxGridView1_RowUpdating(object sender, ASPxDataUpdatingEventArgs e)
    {
        update_row(e.NewValues, e.Keys);
    }

    /// <summary>
    /// cc_cus_id is made optional by dropping any editor error on it; account and currency are
    /// required; credit and debit may not both be non-zero.
    /// </summary>
    protected void ASPxGridView1_RowValidating(object sender, DevExpress.Web.Data.ASPxDataValidationEventArgs e)
    {
        e.EditorPropertiesErrors.Remove(ASPxGridView1.Columns["cc_cus_id"]);
        DB.fun dbfun = define_db();
        col_names.Clear();
        col_names.Add("cus_name");
        col_names.Add("curr_name");

        if (e.NewValues["cr_amount"] == null)
        {
            e.NewValues["cr_amount"] = 0;
        }
        if (e.NewValues["db_amount"] == null)
        {
            e.NewValues["db_amount"] = 0;
        }

        foreach (GridViewColumn column in ASPxGridView1.Columns)
        {
            GridViewDataColumn dataColumn = column as GridViewDataColumn;
            if (dataColumn == null) continue;
            if (!col_names.Contains(dataColumn.FieldName)) continue;
            if (e.NewValues[dataColumn.FieldName] == null)
            {
                e.Errors[dataColumn] = "*Required";
            }
        }


        if (Math.Abs(double.Parse(e.NewValues["cr_amount"].ToString())) > 0 && Math.Abs(double.Parse(e.NewValues["db_amount"].ToString())) > 0)
        {
            e.Errors[ASPxGridView1.Columns["cr_amount"]] = "*Credit/Debit Amount";
            e.Errors[ASPxGridView1.Columns["db_amount"]] = "*Credit/Debit Amount";
        }

        if (e.NewValues["cus_name"] == null)
        {
            return;
        }


        // A non-numeric account value means the typed text was not resolved to an account id;
        // besides the cell error, the flags tell BatchUpdate to stop and the client to offer
        // adding that name as an account.
        if (!is_number(e.NewValues["cus_name"].ToString()))
        {
            e.Errors[ASPxGridView1.Columns["cus_name"]] = e.NewValues["cus_name"].ToString() + ":Not found";
            ASPxGridView1.JSProperties["cpHasErrors"] = true;
            ASPxGridView1.JSProperties["cpAddAccount"] = true;
            ASPxGridView1.JSProperties["cpCusName"] = e.NewValues["cus_name"].ToString();
        }

    }
    /// <summary>
    /// Keeps the first error recorded for a column and ignores later ones.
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

    protected void ASPxGridView1_FocusedRowChanged(object sender, EventArgs e)
    {
    }


    /// <summary>
    /// Absolute value of the total summary tagged C2_Sum, used as the entry amount on save and in
    /// the balance check; First throws if no summary carries that tag.
    /// </summary>
    protected object GetTotalSummaryValue()
    {
        var item = ASPxGridView1.TotalSummary.First(i => i.Tag == "C2_Sum");
        return Math.Abs(double.Parse(ASPxGridView1.GetTotalSummaryValue(item).ToString()));
    }
    /// <summary>
    /// Same as GetTotalSummaryValue for the summary tagged C1_Sum; the two must match to two
    /// decimals before a save.
    /// </summary>
    protected object GetTotalSummaryValue1()
    {
        var item = ASPxGridView1.TotalSummary.First(i => i.Tag == "C1_Sum");
        return Math.Abs(double.Parse(ASPxGridView1.GetTotalSummaryValue(item).ToString()));
    }
    protected void btnAdd_Load(object sender, EventArgs e)
    {
        (sender as ASPxButton).Visible = !ASPxGridView1.IsEditing;
    }

    protected void btnRefresh_Load(object sender, EventArgs e)
    {
        (sender as ASPxButton).Visible = !ASPxGridView1.IsEditing;
    }

    protected void ASPxGridView1_ParseValue(object sender, DevExpress.Web.Data.ASPxParseValueEventArgs e)
    {
    }


    protected void ASPxGridView1_StartRowEditing(object sender, DevExpress.Web.Data.ASPxStartRowEditingEventArgs e)
    {

    }


    protected void amount_ButtonClick(object source, ButtonEditClickEventArgs e)
    {
    }
    protected void ASPxFormLayout1_DataBinding(object sender, EventArgs e)
    {

    }
    protected void ASPxFormLayout1_LayoutItemDataBound(object sender, LayoutItemDataBoundEventArgs e)
    {

    }
    protected void ASPxPager1_PageIndexChanged(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// Both running totals are reset at Start and add the row's cr_curr_price and db_curr_price
    /// during Calculate; at Finalize the item summing db_curr_price gets the debit total and the
    /// one summing cr_curr_price the credit total. Rows with credit 100 and 50 give a credit total
    /// of 150.
    /// </summary>
    protected void ASPxGridView1_CustomSummaryCalculate(object sender, DevExpress.Data.CustomSummaryEventArgs e)
    {
        if (e.SummaryProcess == DevExpress.Data.CustomSummaryProcess.Start)
        {
            totalSumCredit = 0;
            totalSumDebit = 0;
        }
        if (e.SummaryProcess == DevExpress.Data.CustomSummaryProcess.Calculate)
        {
            totalSumCredit += Convert.ToDecimal(e.GetValue("cr_curr_price"));
            totalSumDebit += Convert.ToDecimal(e.GetValue("db_curr_price"));
        }
        if (e.SummaryProcess == DevExpress.Data.CustomSummaryProcess.Finalize)
        {
            if ((e.Item as ASPxSummaryItem).FieldName == "db_curr_price")
                e.TotalValue = totalSumDebit;
            else if ((e.Item as ASPxSummaryItem).FieldName == "cr_curr_price")
                e.TotalValue = totalSumCredit;
        }
    }



    /// <summary>
    /// Running totals shared between the phases of CustomSummaryCalculate; they only hold meaning
    /// between a Start and its Finalize.
    /// </summary>
    private decimal totalSumCredit;
    private decimal totalSumDebit;
    /// <summary>
    /// Credit and debit cells are displayed through format_number instead of the default text.
    /// </summary>
    protected void ASPxGridView1_CustomColumnDisplayText(object sender, ASPxGridViewColumnDisplayTextEventArgs e)
    {
        if (e.Column.FieldName == "cr_amount" ||e.Column.FieldName=="db_amount")
        {
            e.DisplayText = format_number(e.Value);
        }
    }
    /// <summary>
    /// The credit and debit price totals use the same number formatting as the cells.
    /// </summary>
    protected void ASPxGridView1_SummaryDisplayText(object sender, ASPxGridViewSummaryDisplayTextEventArgs e)
    {
        if (e.Item.FieldName == "cr_curr_price" || e.Item.FieldName == "db_curr_price" )
        {
            e.Text = format_number(e.Value);
        }
    }




    /// <summary>
    /// Builds the account combo filter: every space-separated word must be contained in name,
    /// acc_no or gsm. For "north 12" the row needs north in one of the three columns and 12 in one
    /// of them, not necessarily the same column.
    /// </summary>
    protected void cusName_CustomFiltering(object sender, ListEditCustomFilteringEventArgs e)
    {
        // Split by spaces into several words.
        string[] words = e.Filter.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        string[] columns = new string[] { "name", "acc_no", "gsm" };
        e.FilterExpression = DevExpress.Data.Filtering.CriteriaOperator.And(words.Select(w =>
            DevExpress.Data.Filtering.CriteriaOperator.Or(columns.Select(c =>
                new DevExpress.Data.Filtering.FunctionOperator(
                    DevExpress.Data.Filtering.FunctionOperatorType.Contains,
                    new DevExpress.Data.Filtering.OperandProperty(c), w)
                )
            )
        )).ToString();

        // Do the highlighting.
        e.CustomHighlighting = columns.ToDictionary(c => c, c => words);
    }
}
