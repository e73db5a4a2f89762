/*
 * Edits sales and purchase bills: tr_type "1" titles the form as a sale with a customer, "2" as a
 * purchase with a supplier. Grid lines are staged in items_temp, keyed by session_id and user id.
 * Opening an existing bill copies its bill_transactions rows into staging (get_temp_TRS), and grid
 * batch edits go through insert_row, update_row and delete_row. bill_save writes the header to
 * bills and copies the staged rows into bill_transactions inside one transaction. Client actions
 * arrive as parameter codes on ASPxCallbackPanel1 and are dispatched in
 * ASPxCallbackPanel1_Callback. Session keys carry state between requests: company, user, branch,
 * tr_type, bill ids, cached sys_conf values and item balances.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using DevExpress.Web;
using DevExpress.Web.Bootstrap;
using DevExpress.Web.Mvc;

using System.IO;
using System.Drawing;
using Printer;
using System.Threading;
using System.ComponentModel.DataAnnotations;
using System.Web.UI.WebControls;
using System.Media;
using System.Drawing.Printing;
using Microsoft.AspNet.Identity.Owin;
using Microsoft.AspNet.Identity;
using QRCoder;
using Org.BouncyCastle.Utilities.Net;
using Microsoft.AspNet.Identity;
using Microsoft.AspNet.Identity.Owin;
using System.Data.SqlTypes;
using System.Configuration;
using Newtonsoft.Json;

public partial class userControls_bill_edit : mohaseb.ControlBase
{
    public userControls_bill_edit()
    {

    }
    /// <summary>
    /// Placeholder values only; get_user_info overwrites all three from Session at the start of
    /// every load, callback and batch update, and every SQL string below embeds them.
    /// </summary>
    string comp_id = "0";
    string user_id = "1";
    string br_id = "0";
    /// <summary>
    /// Holds the id/value_ rows of sys_conf from the last get_params call; get_params reads it
    /// right away and copies selected values into Session.
    /// </summary>
    DataTable dt_param;
    /// <summary>
    /// Customer lookup query with comp_id as {0}. Callers append a where clause on alias a, whose
    /// columns are id, acc_id (the account number), acc_name, acc_parent (the name of the parent
    /// account_tree row) and phone (gsm, or '' when null).
    /// </summary>
    string sql_search = @"
        select a.id ,a.acc_id,a.acc_name  ,a.acc_parent,a.phone
        from(
        select a.id,a.acc_no as acc_id, acc_p_id::text order_id ,a.id order_id2,name acc_name,acc_p_id::text parent_id,
                (select b.name from account_tree b where b.id = a.acc_p_id ) acc_parent, 1 acc_type,COALESCE(gsm,'') phone,
        a.email,a.address address
                from customers a
                where a.comp_id={0}
      
        ) as a ";
    /// <summary>
    /// Cleared and refilled with the four columns RowValidating treats as required.
    /// </summary>
    List<string> col_names = new List<string>();
    /// <summary>
    /// The three Session keys must already be set; a missing key makes ToString throw before any
    /// field is assigned.
    /// </summary>
    private void get_user_info()
    {
        reset_sessions_info();
        comp_id = Session["comp_id"].ToString();
        user_id = Session["user_id"].ToString();
        br_id = Session["br_id"].ToString();
    }
    /// <summary>
    /// Points the item_id grid column's combo at SqlDataSource_items, showing name and returning
    /// item_id as an int.
    /// </summary>
    void bind_items()
    {
        DevExpress.Web.GridViewDataComboBoxColumn cb = (DevExpress.Web.GridViewDataComboBoxColumn)ASPxGridView1.Columns["item_id"];
        cb.PropertiesComboBox.DataSource = SqlDataSource_items;
        cb.PropertiesComboBox.TextField = "name";
        cb.PropertiesComboBox.ValueField = "item_id";
        cb.PropertiesComboBox.ValueType = typeof(int);
    }
    /// <summary>
    /// Applies the shared grid setup, then turns off focused-row tracking on the item grid.
    /// </summary>
    protected void Page_Init(object sender, EventArgs e)
    {
        GridViewFeaturesHelper.SetupGlobalGridViewBehavior(ASPxGridView1, "", false);
        ASPxGridView1.SettingsBehavior.AllowFocusedRow = false;
    }
    /// <summary>
    /// Reloads sys_conf on every call, then returns true only when value 15 is "0".
    /// </summary>
    public bool check_item_price_disable()
    {
        get_params();
        if (Session["param_15"].ToString() == "0")
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Shows cash_amount when sys_conf 16 is "1" and hides it when "0"; any other value leaves
    /// visibility as it was.
    /// </summary>
    void check_item_price_edit()
    {
        get_params();
        if(Session["param_16"].ToString() == "0")
        {
            ASPxFormLayout1.FindItemOrGroupByName("cash_amount").ClientVisible= false;
        }
        else if (Session["param_16"].ToString() == "1")
        {
            ASPxFormLayout1.FindItemOrGroupByName("cash_amount").ClientVisible = true;
        }
    }
    /// <summary>
    /// Contains is used because the callback id can name a control nested inside the panel, whose
    /// UniqueID begins with the panel's own.
    /// </summary>
    public bool check_panel_callback()
    {
        if (Request["__CALLBACKID"] != null && Request["__CALLBACKID"].Contains(ASPxCallbackPanel1.UniqueID))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Order matters: comp_id, user_id and br_id must be loaded before on_load_page or any query
    /// runs.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {

        get_user_info();

        // Form setup runs only on the first GET; postbacks and callbacks keep control state and
        // rely on Session instead.
        if (!IsPostBack && !this.Page.IsCallback)
        {
            on_load_page();
        }
        if (Session["tr_type"] != null)
        {
            check_permissions();

           
        }
        if(Session["tr_type"] != null)
        {
            // These hidden fields are refreshed on every request, callbacks included, so client
            // script always reads current settings; the item price flag is sent only for sales.
            hf_tr_type.Set("cbVal", Session["tr_type"]);
            hf_end_date.Set("cbVal", get_sys_conf("25"));
            hf.Set("cbVal_16", get_sys_conf("16"));
            if(Session["tr_type"].ToString() == "1")
            {
                hf_item_price.Set("cbVal", get_sys_conf("15"));
            }
            hf_tax_id.Set("cbVal", get_def_tax());

        }
    }
    /// <summary>
    /// Chooses between reopening the bill in Session["bill_tr_id"] and starting a new one, then
    /// sets permissions, title and extra date columns.
    /// </summary>
    void on_load_page()
    {
        get_user_info();

        if (Session["mobile"] != null)
        {
            ASPxFormLayout1.SettingsAdaptivity.AdaptivityMode = DevExpress.Web.FormLayoutAdaptivityMode.SingleColumnWindowLimit;
        }

        // Clears any return source bill from a previous visit, so update_item_qty and reset_fields
        // treat this as a plain bill.
        Session["b_tr_id"] = "0";

        // When the query type t differs from the type in Session, the remembered bill id is
        // dropped, so a bill of one type is never reopened under the other.
        if (Session["tr_type"] != null && Session["tr_type"].ToString() != Request.QueryString["t"])
        {
            Session["bill_tr_id"] = "";
            Session["tr_type"] = Request.QueryString["t"];
        }
        // An explicit id query parameter also clears the remembered bill id, so the form opens in
        // new-bill mode with type t.
        if (Request.QueryString["id"] != null)
        {
            Session["bill_tr_id"] = "";
            Session["tr_type"] = Request.QueryString["t"];
        }
        check_item_price_edit();
        get_params();
        // Edit mode needs a non-empty bill id and a known type.
        if (Session["bill_tr_id"] != null && Session["bill_tr_id"].ToString() != "" && Session["tr_type"] != null && Session["bill_tr_id"].ToString().Length > 0)
        {
            tr_id.Text = Session["bill_tr_id"].ToString();
            Session["bill_gv_info"] = tr_id.Text;

            // Staging gets a copy of the stored lines, so grid edits change nothing in
            // bill_transactions until bill_save runs.
            get_temp_TRS(Session["session_id"].ToString(), comp_id, user_id, tr_id.Text);
            ASPxFormLayout1.DataBind();
            // doc_ref_no holds the bound bill number after DataBind; client script reads it and
            // the return remark in reset_fields reuses it.
            hf_tr_id.Set("cbVal", doc_ref_no.Text);
            hf_b_tr_id.Set("cbVal", tr_id.Text);
            check_permissions();
            // In edit mode cash_amount stays hidden whatever check_item_price_edit decided a few
            // lines earlier.
            ASPxFormLayout1.FindItemOrGroupByName("cash_amount").ClientVisible = false;
            reset_fields(false);
        }
        else
        {
            Session["bill_tr_id"] = "";
            hf_tr_id.Set("cbVal", null);
            hf_b_tr_id.Set("cbVal", null);
            if (Request.QueryString["t"] != null)
            {
                Session["tr_type"] = Request.QueryString["t"];
                check_permissions();
            }
            else
            {
                // Without a type in the query, the permission check falls back to id 15, the same
                // id check_permissions uses for sales.
                VerifyPermission(15);
            }

            // A new bill starts from empty staging for this session.
            reset_table();
            ASPxFormLayout1.DataBind();
            reset_fields(true);
        }
        // Runs after the mode is set, so the balance table matches the bill now shown.
        update_item_qty();
        if (Session["tr_type"] != null && Session["tr_type"].ToString() == "1")
        {

            this.Page.Title = "فاتورة بيع";
        }
        else if (Session["tr_type"] != null && Session["tr_type"].ToString() == "2")
        {
            this.Page.Title = "فاتورة شراء";
        }
        // When sys_conf 25 is "1", purchases show e_date and sales show item_date. insert_row and
        // update_row read the same column name for each type, and RowValidating then also matches
        // balances by item_date.
        if (get_sys_conf("25") == "1")
        {
            if (Session["tr_type"] != null && Session["tr_type"].ToString() == "2")
            {
                ASPxGridView1.Columns["e_date"].Visible = true;
            }
            else if (Session["tr_type"] != null && Session["tr_type"].ToString() == "1")
            {

                ASPxGridView1.Columns["item_date"].Visible = true;
            }
        }
    }
    /// <summary>
    /// Loads all of sys_conf in one query and copies ids 7, 13, 15, 16, 17, 18 and 25 into
    /// Session["param_N"] as strings. An id missing from the table leaves any earlier Session value
    /// in place. Callers that test Session["param_N"] for null call this only once per session.
    /// </summary>
    void get_params()
    {
        DB.fun f = define_db();
        dt_param = f.Get_Data("select id,value_ from sys_conf"); 
        if (dt_param != null)
        {
            // Builds a DataTable filter such as "id = 7"; only the first match is used.
            DataRow[] dr = dt_param.Select("id = " + 7 + "");
            if (dr.Length > 0)
            {
                Session["param_7"] = dr[0]["value_"].ToString();
            }
            dr = dt_param.Select("id = " + 13 + "");
            if (dr.Length > 0)
            {
                Session["param_13"] = dr[0]["value_"].ToString();
            }
            dr = dt_param.Select("id = " + 15 + "");
            if (dr.Length > 0)
            {
                Session["param_15"] = dr[0]["value_"].ToString();
            }
            dr = dt_param.Select("id = " + 16 + "");
            if (dr.Length > 0)
            {
                Session["param_16"] = dr[0]["value_"].ToString();
            }
            dr = dt_param.Select("id = " + 17 + "");
            if (dr.Length > 0)
            {
                Session["param_17"] = dr[0]["value_"].ToString();
            }
            dr = dt_param.Select("id = " + 18 + "");
            if (dr.Length > 0)
            {
                Session["param_18"] = dr[0]["value_"].ToString();
            }
            dr = dt_param.Select("id = " + 25 + "");
            if (dr.Length > 0)
            {
                Session["param_25"] = dr[0]["value_"].ToString();
            }
        }

    }
    /// <summary>
    /// Returns at once when page tracing is off, so stack walking costs nothing in normal requests.
    /// </summary>
    private void writeTrace(bool enteringFunction)
    {
        if (!Trace.IsEnabled) return;

        string methodName = "Undetermined method";
        string tracePrefix = enteringFunction ? "Entering" : "Exiting";
        try
        {
            System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace();
            // Frame 0 is writeTrace itself, so frame 1 is the method that called it.
            methodName = stackTrace.GetFrame(1).GetMethod().Name;
        }
        catch (Exception)
        {
            // There can be some issues getting a method name without
            // full trust or if the compiler optimizes the method.  
        }

        // The output looks like "Entering:bill_save#12:5:309" (minute, second, millisecond).
        Trace.Write(tracePrefix + ":" + methodName + "#" + DateTime.Now.Minute + ":" + DateTime.Now.Second + ":" + DateTime.Now.Millisecond);
    }

    /// <summary>
    /// Skipped during grid callbacks. Sales check permission 15 and every other type checks 16.
    /// Session["tr_type"] must be set, otherwise ToString throws.
    /// </summary>
    void check_permissions()
    {
        if (ASPxGridView1.IsCallback)
        {
            return;
        }
        if (Session["tr_type"].ToString() == "1")
        {
            VerifyPermission(15);
        }
        else
        {
            VerifyPermission(16);
        }
    }
    /// <summary>
    /// Refreshes Session["item_balance"], the DataTable RowValidating searches for available
    /// quantities.
    /// </summary>
    void update_item_qty()
    {
        DB.fun f = define_db();
        int tr_id = 0;
        bool is_back = false;
        // An open bill supplies its id, so its own lines can count toward the balance.
        if (Session["bill_tr_id"] != null && Session["bill_tr_id"].ToString() != "")
        {
            tr_id = int.Parse(Session["bill_tr_id"].ToString());
        }

        // While a return is being built, b_tr_id holds the source bill and replaces the open bill
        // id. is_back is true only when that source exists and the return checkbox is ticked. For
        // example, bill_tr_id "12" with b_tr_id "0" gives tr_id 12 and is_back false.
        if (Session["b_tr_id"] != null && Session["b_tr_id"].ToString() != "0")
        {
            tr_id = int.Parse(Session["b_tr_id"].ToString());

            if (chk_is_back.Checked)
            {
                is_back = true;
            }
        }
       
           // br_name must hold a numeric branch id and tr_type must parse as int. The final flag
           // passes whether sys_conf 25 is "1", which turns on date-level balances.
           Session["item_balance"] =  f.update_item_qty_balance(tr_id, 0, int.Parse(br_name.Value.ToString()), int.Parse(Session["tr_type"].ToString()), chk_is_back.Checked,
                is_back,Session["user_id"].ToString(),Session["session_id"].ToString(), get_sys_conf("25")=="1");
       
        


    }
    /// <summary>
    /// Runs the item recalculation on a separate thread that is never joined, so the request
    /// returns without waiting for it.
    /// </summary>
    void update_items_calc_thread()
    {
        ThreadStart starter = new ThreadStart(update_items_calc);
        Thread myThread = new Thread(starter);
        myThread.Start();

    }
    /// <summary>
    /// Opens its own database helper and asks it to rebuild the item calculation data.
    /// </summary>
    void update_items_calc()
    {
        DB.fun f = define_db();
        
         f.recreate_items_calc();



    }
    /// <summary>
    /// b is true for an existing bill and false for a new one. Add follows pageAdd or pageEdit,
    /// delete and print follow pageDelete and pageView in edit mode, and delete and info stay
    /// hidden for new bills.
    /// </summary>
    public void hide_controls(bool b)
    {
        btn_add.ClientVisible = true;
        btn_delete.ClientVisible = b;
        btn_print.ClientVisible = true;
        btn_info.ClientVisible = b;

        btn_add.UseSubmitBehavior = false;
        btn_delete.UseSubmitBehavior = false;
        btn_print.UseSubmitBehavior = false;
        if (b)
        {
            remarks.Focus();
        }
        if (b)
        {
            btn_add.ClientVisible = pageEdit;
            btn_delete.ClientVisible = pageDelete;
            btn_print.ClientVisible = pageView;
            // When sys_conf 18 is "1", saved bills can be neither edited nor deleted from this
            // form.
            if (get_sys_conf("18") == "1")
            {
                btn_add.ClientVisible = false;
                btn_delete.ClientVisible = false;
            }
           
        }
        else
        {
            btn_add.ClientVisible = pageAdd;
        }
        // hf_opt records the mode: "1" for new and "2" for edit. bill_save reads it to choose
        // between insert and update, and the print methods read it to pick the bill id.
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
    /// Removes this session's staged lines, scoped by session_id and the check_user database
    /// function.
    /// </summary>
    void reset_table()
    {
        DB.fun f = define_db();

        string sql = string.Format(@"delete from items_temp where check_user(user_id,{0}) and session_id='{1}' ", user_id, Session["session_id"]);
        f.excute_query_update_del(sql);
    }
    /// <summary>
    /// Doubles single quotes so a value can sit inside a single-quoted SQL literal, e.g. O'Neil
    /// becomes O''Neil. Null stays null, which string.Format writes as empty text.
    /// </summary>
    string escape_sql(object value)
    {
        return value == null ? null : value.ToString().Replace("'", "''");
    }
    /// <summary>
    /// Only builds the statement. It copies the bill remarks into tr_p_temps rows of this bill and
    /// session that have no remark yet. update_row runs it after a successful line change.
    /// </summary>
    string update_p_remarks()
    {
        string s2 = string.Format(@"update tr_p_temps set remarks='" + escape_sql(remarks.Text) + @"' where (remarks is null or remarks='') and user_id={0} and session_id='{1}' and p_id='" + escape_sql(tr_id.Text) + @"' ", user_id, Session["session_id"]);
        return s2;
    }
    /// <summary>
    /// Clears staging, then copies the lines of bill tr_id_ into items_temp under the given session
    /// and user.
    /// </summary>
    void get_temp_TRS(string session_id, string comp_id_, string user_id_, string tr_id_)
    {
        reset_table();
        DB.fun f = define_db();

        string s = string.Format(@"delete from items_temp where  session_id='{1}' 
and check_user(user_id,{2}) ", tr_id_, session_id, user_id_);
        // bill_save stores the unit price in cost_price for purchases and in sls_u_price
        // otherwise, so the copy reads it back as the sum of the two columns.
        string sql = string.Format(@"
insert into items_temp(item_id,item_type_id,qty,qty_t,qty_pr,price,curr_id,remark,unit_id,u_val,
base_unit,tax_id,t_val,tax_type_id,discount_id,d_val,e_date,u_cost2,session_id,user_id)
             select item_id,item_type_id,qty,qty_t,qty_pr,cost_price+sls_u_price,curr_id,remark,unit_id,u_val,
base_unit,tax_id,t_val,tax_type_id,discount_id,d_val,e_date,u_cost2,'{2}','{3}'
             from bill_transactions 
where bill_id={0}  ", tr_id_, comp_id_, session_id, user_id_);
        // The delete and the copy run in one transaction, so staging is never left holding rows
        // from two bills.
        f.ExecuteTransaction(new string[] { s,sql });

    }
    /// <summary>
    /// Loads the params first if this session has none. sys_conf 17 at "1" preselects bill type 1,
    /// any other value selects 2.
    /// </summary>
    void set_default_bill_type()
    {
        if(Session["param_17"]== null)
        {
            get_params();
        }
        if (Session["param_17"].ToString() == "1")
        {
            ASPxRadioButtonList_cash.Value = 1;
        }
        else
        {
            ASPxRadioButtonList_cash.Value = 2;
        }
    }
    /// <summary>
    /// Fills cost_id with the name of customer row -24 only when it is still empty.
    /// </summary>
    void reset_parent_items()
    {
        DB.fun f = define_db();
        h_comp_id.Text = comp_id;
        if (cost_id.Text.Length == 0)
        {
            cost_id.Text = f.excute_query("select name from customers where id=-24 and comp_id=" + comp_id);
        }
    }
    /// <summary>
    /// isNew starts a fresh bill (or a return on the current one) and false keeps the loaded bill.
    /// In both cases it resets button visibility, defaults and the document number.
    /// </summary>
    void reset_fields(bool isNew)
    {
        ASPxGridView1.Columns["selected"].Visible = false;

        if (isNew)
        {
            Session["bill_tr_id"] = "";
            // For a return, the staged lines of the source bill are kept and the selected column
            // is shown, so unticked rows can be dropped. update_row deletes a row whose selected
            // value is "0".
            if (Session["b_tr_id"] != null && Session["b_tr_id"].ToString() != "0" && chk_is_back.Checked )
            {
                remarks.Text = "مرتجع للفاتورة# " + hf_tr_id.Get("cbVal")?.ToString();
                ASPxGridView1.Columns["selected"].Visible = true;
            }
            else
            {
                reset_table();
            }
        }
        hide_controls(!isNew);
        DB.fun f = define_db();
        h_comp_id.Text = comp_id;
        // The default fund is the customer whose id is stored in sys_conf 1, falling back to
        // customer -3 when that lookup returns nothing.
        if (fund_name.Text.Length == 0 & isNew)
        {
            fund_name.Text = f.excute_query("select name from customers where id=(select value_::integer from sys_conf where id=1) and comp_id=" + comp_id);
            if (fund_name.Text.Length == 0)
            {
                fund_name.Text = f.excute_query("select name from customers where id=-3 and comp_id=" + comp_id);
            }
        }
        if (cost_id.Text.Length == 0 & isNew)
        {
            cost_id.Text = f.excute_query("select name from customers where id=-24 and comp_id=" + comp_id);
        }
      
        if (isNew)
        {
            // Only empty date and currency values get defaults, so values the user already entered
            // survive a save with reset.
            date_.Value = date_.Value == null ? DateTime.Now.Date : date_.Value;
            due_date.Value = due_date.Value == null ? DateTime.Now.Date : due_date.Value;
            curr.Value = curr.Value == null ? 0 : curr.Value;
            amount.Text = "";
            // A return keeps its customer and its checked box. A plain new bill clears the
            // customer, the return flag and the bill type.
            if (Session["b_tr_id"] != null && Session["b_tr_id"].ToString() != "0" && chk_is_back.Checked)
            {
                remarks.Text = "مرتجع للفاتورة# " + hf_tr_id.Get("cbVal")?.ToString();
            }
            else
            {
                remarks.Text = "";
                chk_is_back.Checked = false;
                cus_name.Value = "";
               set_default_bill_type();
            }
            tr_id.Text = "";
            // The branch defaults to the user's own branch id from Session.
            br_name.Value = br_name.Value == null ? br_id : br_name.Value;
            discount_type.Value = discount_type.Value == null ? "1" : discount_type.Value;
            discount.Text = "";
            cost2.Text = "";
            c_amount.Text = "";
            p_amount.Text = "";
        }
        if (doc_ref_no.Text.Length == 0)
        {
            doc_ref_no.Focus();
        }
        // A missing bill type means the form was never set up. The type is then taken from query t
        // as an int, or 1 when t is absent.
        if (ASPxRadioButtonList_cash.Value == null)
        {
            set_default_bill_type();
            if (Request.QueryString["t"] != null)
            {
                Session["tr_type"] = int.Parse(Request.QueryString["t"]);
            }
            else
            {
                Session["tr_type"] = 1;
            }
        }
        update_title();
        // Type 1 shows the fund and hides paid_amount. Type 2 hides the fund and cash_amount and
        // shows paid_amount.
        if (ASPxRadioButtonList_cash.Value.ToString() == "1")
        {
            fund_name.ClientVisible = true;
            ASPxFormLayout1.FindItemOrGroupByName("paid_amount").ClientVisible = false;
        }
        else if (ASPxRadioButtonList_cash.Value.ToString() == "2")
        {
            fund_name.ClientVisible = false;
            ASPxFormLayout1.FindItemOrGroupByName("cash_amount").ClientVisible = false;
            ASPxFormLayout1.FindItemOrGroupByName("paid_amount").ClientVisible = true;
        }
        // New bills get the next number for the current type, branch and return flag.
        if (isNew)
        {
            set_doc_no(isNew);
        }
        if(Session["param_13"]==null)
        {
            get_params();
        }
        // When sys_conf 13 is "1" the background recalculation starts. When it is "0",
        // RowValidating instead compares sale prices with cost.
        if(Session["param_13"].ToString()=="1")
        {
            update_items_calc_thread();
        }
    }
    /// <summary>
    /// Reloads the customer combo with rows whose phone, account number and name, joined together,
    /// contain the typed filter text.
    /// </summary>
    protected void ASPxComboBox_OnItemsRequestedByFilterCondition_SQL(object source, ListEditItemsRequestedByFilterConditionEventArgs e)
    {
        DB.fun f = define_db();

        get_user_info();

        if (comp_id == null)
        {
            return;
        }
        // The filter is quote-escaped and placed inside like '%...%'. For example, typing 050
        // matches any customer whose phone or account number contains 050.
        string sql = string.Format(sql_search + @" where (a.phone||a.acc_id::text||a.acc_name) like '%{1}%'", comp_id, escape_sql(e.Filter));


        DataTable dt = f.Get_Data(sql);


        cus_name.DataSource = dt;
        cus_name.DataBind();



    }
    protected void ASPxComboBox_OnItemRequestedByValue_SQL(object source, ListEditItemRequestedByValueEventArgs e)
    {
       

    }
    /// <summary>
    /// Binds every customer of the company to the combo without filtering.
    /// </summary>
    void populate_search_data()
    {
        DB.fun f = define_db();

        Mohaseb.ApplicationUserManager manager = this.Context.GetOwinContext().GetUserManager<Mohaseb.ApplicationUserManager>();
        if (comp_id == null)
        {
            return;
        }
        string sql = string.Format(sql_search,comp_id);

       
        DataTable dt = f.Get_Data(sql);

       
        cus_name.DataSource = dt;
        cus_name.DataBind();


    }
    /// <summary>
    /// The next number is the highest numeric bill_no2 plus one among bills of the same company,
    /// type, branch and return flag, so returns have their own sequence. For example, existing 7, 8
    /// and 9 give 10, and an empty set gives "1".
    /// </summary>
    void set_doc_no(bool force_update)
    {
        DB.fun f = define_db();

        string doc_no = f.excute_query(string.Format("select max(COALESCE(bill_no2,0)::numeric)+1  from bills where comp_id={0} and tr_type={1} and br_id={2} and is_back={3}", comp_id, Convert.ToInt64(Session["tr_type"]), br_name.Value,chk_is_back.Checked ? 1 : 0));
        doc_ref_no.Text = doc_no == null || doc_no.Length == 0 ? "1" : doc_no;
        // doc_ref_no is always refreshed, but tr_id changes only when empty or when forced.
        if (tr_id.Text.Length == 0 | force_update)
        {
            tr_id.Text = doc_no == null || doc_no.Length == 0 ? "1": doc_no;
        }
    }
    /// <summary>
    /// Adds one staged line from grid values and returns the affected row count. It returns 0
    /// without a query when item, unit, quantity or price is missing.
    /// </summary>
    int insert_row(OrderedDictionary NewValues)
    {
        if (NewValues["item_id"] == null || NewValues["unit_id"] == null || NewValues["qty"] == null || NewValues["item_price"] == null)
        {
            return 0;
        }
        DB.fun f = define_db();
        object[] arr = new object[16];
        arr[0] = Convert.ToInt64(NewValues["item_id"]);
        arr[1] = escape_sql(NewValues["unit_id"]);
        // Quantity and price are stored as absolute values, so an entry of -3 becomes 3.
        arr[2] = Math.Abs(double.Parse(NewValues["qty"].ToString()));
        arr[3] = Math.Abs(double.Parse(NewValues["item_price"].ToString()));
        arr[4] = escape_sql(NewValues["remark"]);
        arr[5] = NewValues["tax_id"];
        arr[6] = NewValues["item_total"];
        arr[7] = comp_id;
        arr[10] = user_id;
        arr[11] = Session["session_id"];
        arr[12] = curr.Value;
        // arr[13] is either the bare word null or a date('yyyy-MM-dd') call, placed unquoted in
        // the SQL. Purchases read e_date and sales read item_date.
        if (Session["tr_type"].ToString()=="2")
        {
            arr[13] = (NewValues["e_date"] == null || NewValues["e_date"].ToString().Length == 0) ? "null" : "date('" + Convert.ToDateTime(NewValues["e_date"]).ToString("yyyy-MM-dd") + "')";
        }
        else if (Session["tr_type"].ToString() == "1")
        {
            arr[13] = (NewValues["item_date"] == null || NewValues["item_date"].ToString().Length == 0) ? "null" : "date('" + Convert.ToDateTime(NewValues["item_date"]).ToString("yyyy-MM-dd") + "')";
        }
       
        // unit_id from the grid holds a unit name, resolved to an id through units. qty, qty_t and
        // qty_pr all get the entered quantity. The stored price and tax come from the database
        // functions get_item_base_price and get_tax_value, the latter applied to quantity times
        // price.
        string sql = string.Format(@"insert into items_temp(item_id,item_type_id,qty,qty_t,price,curr_id,remark,unit_id,u_val,
base_unit,qty_pr,tax_id,t_val,tax_type_id,e_date,
user_id,session_id)
            values('{0}',(select item_type_id from items where id='{0}'),'{2}','{2}',
get_item_base_price({0},'{1}',{3})
,'{12}','{4}',(select id from units where name='{1}')
            ,(select u_val from unit_item where item_id='{0}' and unit_id=(select id from units where name='{1}')),
(select unit_id from items where id={0}),{2},{5},
get_tax_value({5},{2}*{3}),(select tax_type_id from tax where id={5}),{13},
{10},'{11}')", arr);
        int res = f.excute_query_update_del(sql);
        // After a sales line (not a return) is inserted, and sys_conf 15 is "1", update_item_price
        // receives item, unit, currency and entered price.
        if (res > 0 && Session["tr_type"].ToString()=="1"&&!chk_is_back.Checked)
        {
            if(Session["param_15"]==null)
            {
                get_params();
            }
            if (Session["param_15"].ToString() == "1")
            {
                string sql_item_price = string.Format(@"select update_item_price({0},'{1}','{12}','{3}')", arr);
                f.excute_query_update_del(sql_item_price);
            }
        }
        
        return res;
    }
    /// <summary>
    /// Changes one staged line found by its no_ key and returns the affected row count; the
    /// required-field rule is the same as in insert_row.
    /// </summary>
    int update_row(OrderedDictionary NewValues, OrderedDictionary Keys)
    {


        if (NewValues["item_id"] == null || NewValues["unit_id"] == null || NewValues["qty"] == null || NewValues["item_price"] == null)
        {
            return 0;
        }
        DB.fun f = define_db();
        object[] arr = new object[20];
        arr[0] = Convert.ToInt64(NewValues["item_id"]);
        arr[1] = escape_sql(NewValues["unit_id"]);
        arr[2] = Math.Abs(double.Parse(NewValues["qty"].ToString()));
         arr[3] = Math.Abs(double.Parse(NewValues["item_price"].ToString()));
        arr[4] = escape_sql(NewValues["remark"]);
        arr[5] = NewValues["tax_id"];
        arr[6] = NewValues["item_total"];
        arr[7] = comp_id;
        arr[10] = user_id;
        arr[11] = Session["session_id"];
        arr[12] = curr.Value;
        arr[16] = Keys["id"];
        // selected holds the return checkbox column, which reset_fields shows only while a return
        // is being built.
        arr[17] = NewValues["selected"];

        if (Session["tr_type"].ToString() == "2")
        {
            arr[18] = (NewValues["e_date"] == null || NewValues["e_date"].ToString().Length == 0) ? "null" : "date('" + Convert.ToDateTime(NewValues["e_date"]).ToString("yyyy-MM-dd") + "')";
        }
        else if (Session["tr_type"].ToString() == "1")
        {
            arr[18] = (NewValues["item_date"] == null || NewValues["item_date"].ToString().Length == 0) ? "null" : "date('" + Convert.ToDateTime(NewValues["item_date"]).ToString("yyyy-MM-dd") + "')";
        }
        string sql = "";
        // An unticked row ("0") is deleted instead of updated, which drops it from the return.
        if (arr[17] != null && arr[17].ToString() == "0")
        {
            sql = string.Format(@"delete from items_temp where no_='{16}' and session_id='{11}' 
and user_id={10};", arr);
        }
        else
        {
            // Every derived column (type, unit id, quantities, price, u_val, tax) is recomputed
            // from the new values, as in insert_row, and matched by row key, session and user.
            sql = string.Format(@"update items_temp set item_id='{0}',
item_type_id=(select item_type_id from items where id='{0}'),unit_id=(select id from units where name='{1}'),qty={2},qty_t={2},qty_pr={2},
price=get_item_base_price({0},'{1}',{3})
,remark='{4}',
u_val=(select u_val from unit_item where item_id={0} 
and unit_id=(select id from units where name='{1}')
)
,curr_id={12},
tax_id={5},t_val=get_tax_value({5},{2}*{3})
,tax_type_id=(select tax_type_id from tax where id={5})
,e_date={18}

,user_id='{10}',session_id='{11}'

where no_='{16}' and session_id='{11}' and user_id={10};", arr);
        }
        string sql2 = update_p_remarks();
        int res = f.excute_query_update_del(sql);

        // Only after a line changes are empty remarks filled in tr_p_temps. For sales that are not
        // returns, the entered price is then passed to update_item_price.
        if (res > 0)
        {
            f.excute_query_update_del(sql2);     
            string sql_item_price = string.Format(@"select update_item_price({0},'{1}','{12}','{3}')", arr);
            if (Session["tr_type"].ToString() == "1" && !chk_is_back.Checked)
            {
                f.excute_query_update_del(sql_item_price);
            }
        }
        return res;
    }
    /// <summary>
    /// Deletes the staged line whose no_ equals the grid key, limited to this session and user;
    /// returns 0 when there is no key.
    /// </summary>
    int delete_row(OrderedDictionary NewValues, OrderedDictionary Keys)
    {


        if (Keys["id"] == null)
        {
            return 0;
        }
        DB.fun f = define_db();
        object[] arr = new object[13];
        arr[10] = user_id;
        arr[11] = Session["session_id"];
        arr[12] = Keys["id"];
        String sql = String.Format(@"delete from  items_temp  where no_='{12}' and session_id='{11}'
        and user_id={10};", arr);

        int res = f.excute_query_update_del(sql);
      
        return res;
    }
    void refresh_gv()
    {
        ASPxGridView1.DataBind();
    }
    protected void UserControlChild1_AccountAdded(object sender, EventArgs e)
    {

    }
    /// <summary>
    /// Ignores message and only sets the add button's text to "focus".
    /// </summary>
    public void ListnerMethod(string message)
    {

        btn_add.Text = "focus";
    }
    /// <summary>
    /// Searches depth-first: FindControl on the parent first, then each child subtree in order,
    /// stopping at the first match. Returns null when nothing matches.
    /// </summary>
    public System.Web.UI.Control FindControlDeep(System.Web.UI.Control parent, string id)
    {
        System.Web.UI.Control controlfind = parent.FindControl(id);
        if (controlfind == null)
        {
            for (int i = 0; i < parent.Controls.Count; i++)
            {
                controlfind = FindControlDeep(parent.Controls[i], id);
                if (controlfind != null)
                    break;
            }
        }
        return controlfind;
    }
    /// <summary>
    /// Sends the unknown customer name and the company id to client script through callback JS
    /// properties, instead of saving.
    /// </summary>
    void add_account_screen(string acc_name_add)
    {
        get_user_info();
        ASPxCallbackPanel1.JSProperties["cp_add_account"] = acc_name_add;
        ASPxCallbackPanel1.JSProperties["cp_comp_id"] = comp_id;
    }
    /// <summary>
    /// An empty item name sends nothing. Otherwise the unknown item text and company go to the
    /// client.
    /// </summary>
    void add_item_screen(string doc_ref_no_add)
    {
        if (doc_ref_no_add.Length == 0)
        {
            return;
        }

        ASPxCallbackPanel1.JSProperties["cp_add_item"] = doc_ref_no_add;
        ASPxCallbackPanel1.JSProperties["cp_comp_id"] = comp_id;

    }
    /// <summary>
    /// Currency 0 needs no rate. Otherwise the currency's display text and the bill date go to the
    /// client so a rate can be entered.
    /// </summary>
    void add_currency_price()
    {
        if (curr.Value.ToString() == "0")
        {
            return;
        }
        ASPxCallbackPanel1.JSProperties["cp_add_curr"] = curr.Text;
        ASPxCallbackPanel1.JSProperties["cp_comp_id"] = comp_id;
        ASPxCallbackPanel1.JSProperties["cp_add_curr_date"] = date_.Text;
    }
    protected void ASPxGridView1_RowDeleted(object sender, DevExpress.Web.Data.ASPxDataDeletedEventArgs e)
    {
        refresh_gv();
    }
    /// <summary>
    /// A missing type is treated as a sale for the form title and the customer label.
    /// </summary>
    void update_title()
    {
        if (Session["tr_type"] == null || Session["tr_type"].ToString() == "1")
        {
            ASPxFormLayout1.FindItemOrGroupByName("form_title").Caption = "فاتورة بيع";
            ASPxFormLayout1.FindItemOrGroupByName("l_cus_name").Caption = "العميل";
        }
        else
        {
            ASPxFormLayout1.FindItemOrGroupByName("form_title").Caption = "فاتورة شراء";
            ASPxFormLayout1.FindItemOrGroupByName("l_cus_name").Caption = "المورد";
        }
    }
    /// <summary>
    /// Spreads the header discount and extra cost over the staged lines of this session. A row
    /// count of zero means no rows match, so the division by the count is never evaluated.
    /// </summary>
    void update_doc_total(bool new_p_id)
    {
        DB.fun f = define_db();
        string sql = "";

        // Empty boxes count as 0 and negative entries become positive.
        double discount_val = Math.Abs(double.Parse(discount.Text.Length == 0 ? "0" : discount.Text));
        double cost2_val = Math.Abs(double.Parse(cost2.Text.Length == 0 ? "0" : cost2.Text));
        // Discount type "0" passes the full entered value to get_disc_value against each line's
        // qty*price*u_val. Any other type first divides it by the line count, e.g. a discount of
        // 30 over 3 lines passes 10 per line. Extra cost is always split per line with mode 1.
        // Only {0} (session) and {1} (user) are format placeholders; currency and discount type
        // are concatenated in beforehand.
        sql = string.Format("update items_temp set  curr_id='" + curr.Value + "',discount_id='" + discount_type.Value + "',d_val=" + (discount_type.Value.ToString() == "0" ? "get_disc_value(" + discount_type.Value + ", " + (discount_val) + ", (qty * price * u_val)::numeric)" : "get_disc_value(" + discount_type.Value + ", " + (discount_val) + "/(select count(*)::numeric from items_temp where session_id='{0}' and user_id={1}), (qty * price * u_val)::numeric)") + ",u_cost2=get_disc_value(1, " + (cost2_val) + "/(select count(*)::numeric from items_temp where session_id='{0}' and user_id={1}), (qty * price * u_val)::numeric)   where session_id='{0}' and user_id={1}", Session["session_id"], user_id);
        if (f.excute_query_update_del(sql) > 0)
        {
            refresh_gv();
        }
    }
    /// <summary>
    /// A new bill returns the text box value. An open bill returns the name of the cash customer on
    /// its first tr_p_temps row by no_.
    /// </summary>
    public string get_fund_name()
    {
        if (Session["bill_tr_id"] == null || Session["bill_tr_id"].ToString().Length == 0)
        {
            return fund_name.Text;
        }
        DB.fun f = define_db();
        string sql = string.Format(@"select b.name from tr_p_temps a,customers b where a.cash_id=b.id
                and p_id={0} and session_id='{1}' and user_id={2} order by no_ limit 1", Session["bill_tr_id"], Session["session_id"], user_id);
       return f.excute_query(sql);
    }
    /// <summary>
    /// Saves the header and lines. With reset true the form then starts a new bill; with false it
    /// stays on the saved bill. Sets cp_bill_succ or cp_error for the client, and may build UBL XML
    /// afterwards.
    /// </summary>
    void bill_save(bool reset)
    {
        DB.fun f = define_db();

        // A failed licence check redirects the callback to the contact page and saves nothing.
        if (!f.check_lisence())
        {
            DevExpress.Web.ASPxWebControl.RedirectOnCallback("/pages/contact_us.aspx");

            return;

        }

        if (ASPxGridView1.VisibleRowCount == 0)
        {
            return;
        }



        // New bills only. When get_doc_tr_id_check2 returns a positive count, saving stops with no
        // message. When get_bill_tr_id_check2 does, a fresh number is assigned through
        // set_doc_no(true).
        if (hf_opt.Get("cbVal").ToString() == "1")
        {
            if (f.get_doc_tr_id_check2(doc_ref_no.Text, int.Parse(ASPxRadioButtonList_cash.Value.ToString()), tr_id.Text, comp_id) > 0)
            {
                return;
            }
            if (f.get_bill_tr_id_check2(doc_ref_no.Text, int.Parse(ASPxRadioButtonList_cash.Value.ToString()), comp_id) > 0)
            {
                set_doc_no(true);

            }
        }

        // Slot map: 1 net total, 13 absolute tax sum, 15 discount amount, 16 customer id, 20
        // return source id, 21 bill id, 22 typed customer text, 24 extra cost, 26 entered
        // discount, 27 paid amount. The other slots are unused and String.Format would write them
        // as empty text.
        object[] arr = new object[30];
        arr[0] = tr_id.Text;
        arr[1] = GetTotalSummaryValue_total();

       
        arr[2] = escape_sql(remarks.Text);
        arr[3] = escape_sql(doc_ref_no.Text);
        arr[4] = escape_sql(date_.Text);
        arr[5] = escape_sql(due_date.Text);

        arr[6] = int.Parse(ASPxRadioButtonList_cash.Value.ToString());
       

        arr[7] = escape_sql(fund_name.Text);
        arr[8] = Session["session_id"];
        arr[9] = user_id;
        arr[10] = comp_id;
        arr[11] = user_id;
        arr[12] = Session["tr_type"];
        arr[13] = Math.Abs(double.Parse(GetTotalSummaryValue2().ToString()));
        arr[14] = discount_type.Value;
        arr[15] = GetTotalSummaryValue3();
        arr[16] = cus_name.Value;
        arr[17] = curr.Value;
        arr[18] = br_name.Value;

        arr[19] = chk_is_back.Checked ? 1 : 0;
        arr[20] = (chk_is_back.Checked && Session["b_tr_id"] != null && Session["b_tr_id"].ToString().Length > 0) ? Session["b_tr_id"] : "0";
        arr[22] = escape_sql(cus_name.Text);
        // A customer value that is not numeric becomes SQL null unless the bill type is 2. The
        // typed name is still saved in param2. For type 2, callback "1" has already swapped the
        // name for an id.
        if ((!is_number(arr[16].ToString())) && (ASPxRadioButtonList_cash.Value.ToString() != "2"))
        {
            arr[16] = SqlInt32.Null;
        }
        arr[23] = cc_cus_id.Value;
        if (arr[23] == null)
        {
            arr[23] = SqlBoolean.Null;
        }
        arr[24] = double.Parse(cost2.Text.Length == 0 ? "0" : cost2.Text);
        arr[25] = cost_id.Value;
        // With no cost entry selected, the header points at customer -24, the same row
        // reset_fields shows by name.
        if (arr[25] == null)
        {
            arr[25] = -24;
        }
        arr[26] = double.Parse(discount.Text.Length == 0 ? "0" : discount.Text);
        arr[27] = double.Parse(p_amount.Text.Length == 0 ? "0" : p_amount.Text);
        int res = 0;



        // The update path needs edit mode, a loaded bill id and sys_conf 18 not "1". When this
        // test fails, edit mode included, the else branch inserts a new bill.
        if (hf_opt.Get("cbVal").ToString() == "2" && Session["bill_tr_id"] != null && Session["bill_tr_id"].ToString() != "" && get_sys_conf("18")!="1")
        {
            arr[21] = Session["bill_tr_id"];
            // Only bills whose xml_file has at most two characters are updated. Otherwise res
            // stays 0 and the client gets cp_error.
            if (f.excute_query("select count(*) from bills where id=" + arr[21] + " and length(xml_file)>2") .Equals("0") )
            {
               

        
        string sql = string.Format(@"update bills set date_=date('{4}'),due_date=date('{5}')
,amount={1},discount_id={14},d_amount={15},d_val={26},tax_amount={13},cus_id={16},tran_status=2,bill_type={6},
bill_no2='{3}',remarks='{2}',curr_id={17},br_id={18},cash_id=(select id from customers where name='{7}' and comp_id='{10}'),
is_back={19},user_id={11} ,param2='{22}',cc_cus_id={23},cost2={24},cost_id={25},paid_amount={27}
where id={21}", arr);

        // Lines are replaced wholesale: all stored lines are deleted, then every staged line is
        // copied back.
        string sql2 = string.Format(@"delete from bill_transactions where bill_id={21}", arr);


         string sql3 = "";
                // Purchases store the staged price in cost_price and all other types in
                // sls_u_price; get_temp_TRS relies on this when it reads the price back.
                if (Session["tr_type"].ToString() == "2")
                {
                    sql3 = string.Format(@"insert into bill_transactions(bill_id,item_id,item_type_id,
qty,qty_t,qty_pr,cost_price,curr_id,remark,unit_id,u_val,base_unit,tax_id,t_val,discount_id,d_val,tax_type_id,e_date,u_cost2)
select {21},item_id,item_type_id,
qty,qty_t,qty_pr,price,curr_id,remark,unit_id,u_val,base_unit,tax_id,t_val,discount_id,d_val,tax_type_id,e_date,u_cost2
 from items_temp where session_id='{8}' and user_id='{9}' ",arr);
                }
                else
                {
                    sql3 = string.Format(@"insert into bill_transactions(bill_id,item_id,item_type_id,
qty,qty_t,qty_pr,sls_u_price,curr_id,remark,unit_id,u_val,base_unit,tax_id,t_val,discount_id,d_val,tax_type_id,e_date,u_cost2)
select {21},item_id,item_type_id,
qty,qty_t,qty_pr,price,curr_id,remark,unit_id,u_val,base_unit,tax_id,t_val,discount_id,d_val,tax_type_id,e_date,u_cost2
 from items_temp where session_id='{8}' and user_id='{9}' ", arr);
                }
               

        res = f.ExecuteTransaction(new string[] { sql, sql2, sql3 });
            }
        }
        else
        {
            // The new id is one above the highest id in bills across all companies, e.g. 41 gives
            // 42, and an empty table gives 1.
            arr[21] = f.excute_query("select COALESCE(max(id),0) +1  from bills ");
            // r_user_id and user_id both get the current user. bill_no receives the return source
            // id (or "0"). time_ is set from the database clock as HH24:MI:SS.
            string sql = string.Format(@"insert into bills(id,tr_type,date_,due_date,amount,discount_id,d_amount,d_val,tax_amount,cus_id,tran_status,
bill_type,bill_no2,remarks,curr_id,br_id,cash_id,is_back,bill_no,comp_id,user_id,r_user_id,param2,cc_cus_id,time_,cost2,cost_id,paid_amount)
values({21},{12},date('{4}'),date('{5}'),{1},{14},{15},{26},{13}
,{16},'2',{6},'{3}','{2}',{17},{18},(select id from customers where name='{7}' and comp_id='{10}')
,{19},{20},{10},{11},{11},'{22}',{23},to_char(current_timestamp, 'HH24:MI:SS'),{24},{25},{27})", arr);

        string sql2 = "";
                if (Session["tr_type"].ToString() == "2")
                {
                    sql2 = string.Format(@"insert into bill_transactions(bill_id,item_id,item_type_id,
qty,qty_t,qty_pr,cost_price,curr_id,remark,unit_id,u_val,base_unit,tax_id,t_val,discount_id,d_val,tax_type_id,e_date,u_cost2)
select {21},item_id,item_type_id,
qty,qty_t,qty_pr,price,curr_id,remark,unit_id,u_val,base_unit,tax_id,t_val,discount_id,d_val,tax_type_id,e_date,u_cost2
 from items_temp where session_id='{8}' and user_id='{9}' ", arr);
                }
                else
                {
                    sql2 = string.Format(@"insert into bill_transactions(bill_id,item_id,item_type_id,
qty,qty_t,qty_pr,sls_u_price,curr_id,remark,unit_id,u_val,base_unit,tax_id,t_val,discount_id,d_val,tax_type_id,e_date,u_cost2)
select {21},item_id,item_type_id,
qty,qty_t,qty_pr,price,curr_id,remark,unit_id,u_val,base_unit,tax_id,t_val,discount_id,d_val,tax_type_id,e_date,u_cost2
 from items_temp where session_id='{8}' and user_id='{9}' ", arr);
                }


              

        res = f.ExecuteTransaction(new string[] { sql, sql2 });
        }
       
       if (res > 0)
        {
            // Runs only when extra cost or discount is non-zero. The update assigns both columns
            // their own values, so any effect comes from what the database does on an update of
            // bills.
            if (arr[24].ToString() != "0" || (arr[15].ToString())!="0")
            {
                f.ExecuteTransaction(new string[] { "update bills set cost2=cost2,d_amount=d_amount where id=" + arr[21] });
            }
            ASPxCallbackPanel1.JSProperties["cp_bill_succ"] = true;
            // The saved id goes to p_tr_id for printing. With reset the form clears for a new bill
            // and reloads balances; without it the form reopens the saved bill in edit mode.
            if (reset)
            {
                check_item_price_edit();
                Session["p_tr_id"] = arr[21];
                tr_id.Text = "";
                Session["b_tr_id"] = "0";
                hf_tr_id.Set("cbVal", null);
                ASPxFormLayout1.DataBind();
                reset_fields(true);
                update_item_qty();
            }
            else
            {
                Session["p_tr_id"] = arr[21];
                Session["bill_tr_id"] = arr[21];
                Session["bill_gv_info"] = arr[21];
                tr_id.Text = Session["bill_tr_id"].ToString();
                ASPxFormLayout1.DataBind();
                reset_fields(false);
            }
                refresh_gv();

            // When sys_conf 18 is "1", a UBL invoice XML is built for the saved bill. It stops
            // early when the zatca_xml app setting is "0", when export_xml in vat_config.txt is
            // "0", or when the bill's tax amount is zero.
            if (get_sys_conf("18") == "1")
            {
                List<String> lst = File.ReadAllLines(MapPath("~/conf/") + "vat_config.txt").ToList();
                if (System.Configuration.ConfigurationManager.AppSettings["zatca_xml"] == "0")
                {
                    return;
                }

                XmlDocument xmlinv = new XmlDocument();
                // With a null XmlResolver the template loads without fetching external DTDs or
                // entities.
                xmlinv.XmlResolver = null;
                xmlinv.Load(MapPath("~/conf/") + "sample_ext.xml");
                ubl_xml ubl = new ubl_xml();
                string x2 = ubl.get_config(lst, "export_xml");
                if (x2 == "0")
                {
                    return;
                }
                string s = get_sys_conf("20");

                DataTable dt1 = f.get_bill_info_qr(comp_id, Session["p_tr_id"].ToString(), Session["tr_type"].ToString());
                if (Convert.ToDouble(dt1.Rows[0]["tax_amount"].ToString()) == 0)
                {
                    return;
                }
                invoice_item[] items = f.get_bill_info_items(comp_id, Session["p_tr_id"].ToString(), Session["tr_type"].ToString());
                // Net equals total minus tax plus discount: total 115, tax 15 and discount 10 give
                // 110.
                decimal net_amount = decimal.Parse(dt1.Rows[0]["tot_amount"].ToString()) - decimal.Parse(dt1.Rows[0]["tax_amount"].ToString())
                    + decimal.Parse(dt1.Rows[0]["d_amount"].ToString());
                ubl.Create_ubl_simple(dt1, s, dt1.Rows[0]["comp_name"].ToString(), dt1.Rows[0]["tax_no"].ToString(), date_.Text,
                    dt1.Rows[0]["time_"].ToString(), Guid.NewGuid().ToString(), "SAR", "1", lst, Convert.ToString(cus_name.Value), cus_name.Text, decimal.Parse(dt1.Rows[0]["d_amount"].ToString()), decimal.Parse(dt1.Rows[0]["tax_amount"].ToString()),
                    decimal.Parse(dt1.Rows[0]["tax_per"].ToString()), net_amount, items, MapPath("~/UploadFiles/"), xmlinv, f);
            }
        }
        else
        {
            ASPxCallbackPanel1.JSProperties["cp_error"] = true;
        }
         // When the request context carries a previous page, the callback is redirected there
         // after saving, whatever the outcome.
         if(Context.Items["prevPage"] != null)
        {
            DevExpress.Web.ASPxWebControl.RedirectOnCallback(Context.Items["prevPage"].ToString());
        }
    }

    /// <summary>
    /// Deletes the open bill's lines and header in one transaction. Both statements also require a
    /// matching company, type and check_user on r_user_id, so a bill of another type or user is
    /// left untouched.
    /// </summary>
    void bill_delete()
    {
        DB.fun f = define_db();
        if (!f.check_lisence())
        {
            DevExpress.Web.ASPxWebControl.RedirectOnCallback("/pages/contact_us.aspx");
            return;
        }
        if (ASPxGridView1.VisibleRowCount == 0)
        {
            return;
        }
        object[] arr = new object[11];
        // tr_id.Text must hold a number, otherwise long.Parse throws before anything is deleted.
        arr[0] = long.Parse(tr_id.Text);
        arr[1] = GetTotalSummaryValue();
        arr[2] = remarks.Text;
        arr[3] = doc_ref_no.Text;
        arr[4] = date_.Text;
        arr[5] = "-3";
        arr[6] = int.Parse(Session["tr_type"].ToString());
        arr[7] = fund_name.Text;
        arr[8] = Session["session_id"];
        arr[9] = user_id;
        arr[10] = comp_id;
        string sql = string.Format(@"delete from bill_transactions 
where bill_id={0} and 
exists(select * from bills b where b.id=bill_transactions.bill_id and b.comp_id='{10}' and b.tr_type={6} and check_user(b.r_user_id,{9}))
", arr);

        string sql2 = string.Format(@"delete from bills 
where id={0} and comp_id='{10}'  and tr_type={6} and check_user(r_user_id,{9})
", arr);


        int res = f.ExecuteTransaction(new string[] { sql, sql2 });
        // After a successful delete the form switches to a new bill.
        if (res > 0)
        {
            tr_id.Text = "";
            reset_fields(true);
            refresh_gv();
        }
      
    }
    void restore_fund_name()
    {
        //restore fund_name value in client side
        if (hf.Contains("cbVal"))
        {
            if (hf.Get("cbVal") != null)
            {
                fund_name.Text = hf.Get("cbVal").ToString();
            }
        }
    }
    /// <summary>
    /// Sets cp_info first, so the client still sees it after saving; the save keeps the bill open.
    /// </summary>
    void bill_info()
    {
        if (ASPxGridView1.VisibleRowCount == 0)
        {
            return;
        }
        ASPxCallbackPanel1.JSProperties["cp_info"] = true;
        bill_save(false);
    }
    /// <summary>
    /// Saves and keeps the bill open, then prints. After a successful save hf_opt is "2" and tr_id
    /// holds the saved id, so p_tr_id gets that same id.
    /// </summary>
    void print_bill()
    {
        if (ASPxGridView1.VisibleRowCount == 0)
        {
            return;
        }
        bill_save(false);
        if (hf_opt.Get("cbVal").ToString() == "2")
        {
            Session["p_tr_id"] = tr_id.Text;
        }
        print_bill_a4_thr();
    }
    /// <summary>
    /// Saves with reset and then prints. After a successful reset hf_opt is "1", so p_tr_id keeps
    /// the id bill_save stored.
    /// </summary>
    void print_bill2()
    {
        if (ASPxGridView1.VisibleRowCount == 0)
        {
            return;
        }
        bill_save(true);
        if (hf_opt.Get("cbVal").ToString() == "2")
        {
            Session["p_tr_id"] = tr_id.Text;
        }
        print_bill_a4_thr();
    }
    /// <summary>
    /// sys_conf 18 at "1" produces a QR image first. sys_conf 10 picks the output: "0" redirects
    /// the client to print_bill.aspx, "2" builds thermal JSON, and "1" prints directly to the
    /// printer named in sys_conf 9.
    /// </summary>
    void print_bill_a4_thr()
    {
        if(get_sys_conf("18") == "1")
        {
            DB.fun db = define_db();
            byte[] qr_arr = db.generate_qr(comp_id, Session["p_tr_id"].ToString(), Session["tr_type"].ToString());
            string base_64 = Convert.ToBase64String(qr_arr);
            Session["qr_code"] = base_64;
            QRCodeGenerator QrGenerator = new QRCodeGenerator();
            // generate_qr returns bytes; their base64 text becomes the QR content at error
            // correction level Q, drawn 20 pixels per module.
            QRCodeData QrCodeInfo = QrGenerator.CreateQrCode(Session["qr_code"].ToString(), QRCodeGenerator.ECCLevel.Q);
            QRCode qrcode = new QRCode(QrCodeInfo);
            Bitmap graph = qrcode.GetGraphic(20);
            // The full-size image is named {p_tr_id}_{tr_type}_bill.png. A half-size copy goes to
            // a path built from tr_id.Text, and Session["qr_code"] then holds that file path
            // instead of the base64 text.
            graph.Save(MapPath("~/UploadFiles/" + Session["p_tr_id"].ToString()+"_"+Session["tr_type"] + "_bill.png"));
            Session["qr_code"] = (MapPath("~/UploadFiles/" + tr_id.Text + "_" + Session["tr_type"] + "_bill.png"));
            Bitmap graph2 = new Bitmap(graph, new Size(graph.Width / 2, graph.Height / 2));
            graph2.Save(Session["qr_code"].ToString());
        }
        else
        {
            Session["qr_code"] = null;
        }

        if (get_sys_conf("10") == "0")
        {
            ASPxCallbackPanel1.JSProperties["cp_redirect"] = true;
            ASPxCallbackPanel1.JSProperties["cp_redirect_url"] = "print_bill.aspx";
        }
        else if(get_sys_conf("10") == "2")
        {
            fill_bill_json();
    
        }
        else if (get_sys_conf("10") == "1")
        {
            string printer1 = get_sys_conf("9");
            if (printer1.Length > 0)
            {
                // ReceiptPrint takes the string "0" to mean no QR image, so a null value is
                // replaced before printing.
                if(get_sys_conf("18") == "0")
                {
                    Session["qr_code"] = "0";
                }
                else if(Session["qr_code"] == null)
                {
                    Session["qr_code"] = "0";
                }
                ReceiptPrint rp = new ReceiptPrint();
               rp.Print(printer1, Session["p_tr_id"].ToString(), int.Parse(Session["tr_type"].ToString()), Session["comp_id"].ToString(), Session["qr_code"].ToString(), MapPath("~/UploadFiles/"));
            }
        }
    }
    /// <summary>
    /// Builds a JSON receipt for p_tr_id and stores it in thr_bills under this session. The client
    /// gets a random file number (cp_print_file) and cp_print_thr. Any exception is swallowed, and
    /// then neither property is set.
    /// </summary>
    void fill_bill_json()
    {
        if (get_sys_conf("18") == "0")
        {
            Session["qr_code"] = "0";
        }
        else if (Session["qr_code"] == null)
        {
            Session["qr_code"] = "0";
        }
        DB.fun db = define_db();
        json_bill json = new json_bill();
        try
        {
            DataTable dt1 = db.get_bill_info2(Session["p_tr_id"].ToString());
            DataTable dt2 = db.get_bill_info(Session["p_tr_id"].ToString());


            if (dt1.Rows.Count > 0)
            {
                // dt2 holds the line rows with positional columns f2, f3 and so on. Header values
                // are read from its first row, the rest from dt1.
                json.bill_no = dt2.Rows[0]["f2"].ToString();
                json.bill_date = dt2.Rows[0]["f3"].ToString();
                json.cus_name = dt2.Rows[0]["f4"].ToString();

                json.bill_time = dt1.Rows[0]["time_"].ToString();
                // The number line prefixes the return marker when f5 is "1", then joins f7 and f11
                // with '#'.
                json.bill_pro = (dt1.Rows[0]["f5"].ToString() == "1" ? "مرتجع#" : "") + dt1.Rows[0]["f7"].ToString() + "#" + (dt2.Rows[0]["f11"].ToString());

                DataTable dt_header = db.header_info(comp_id);
                if (dt_header.Rows.Count > 0)
                {
                    // The logo is included as base64 only when the column holds a byte array.
                    byte[] imageBytes = dt_header.Rows[0]["logo"] as byte[];
                    if (imageBytes != null)
                    {
                       json.logo = Convert.ToBase64String((dt_header.Rows[0]["logo"] as byte[]));
                    }
                    json.name = dt_header.Rows[0]["name"].ToString();
                    json.address =dt_header.Rows[0]["address"].ToString();
                    json.gsm = dt_header.Rows[0]["gsm"].ToString();
                    json.tax_no =dt_header.Rows[0]["tax_no"].ToString();
                }
                if (Session["qr_code"] != null)
                {
                    json.qr = Session["qr_code"].ToString();
                    // A real QR path adds the simplified tax invoice title and sends only the file
                    // name, not the server path.
                    if (Session["qr_code"].ToString() != "0")
                    {
                        json.title = "فاتورة ضريبية مبسطة";
                        json.qr = System.IO.Path.GetFileName(json.qr);
                    }
                    json.tr_type = Session["tr_type"].ToString();
                }
              
                for (int i = 0; i < dt2.Rows.Count;i++)
                {
                    // The item name is f13 plus a space (left out when f13 is null or "."),
                    // followed by f5 and f15.
                    string item_name = (dt2.Rows[i]["f13"] == null || dt2.Rows[i]["f13"].ToString() == ".") ? "" : dt2.Rows[i]["f13"].ToString() + " ";
                    item_name = item_name + dt2.Rows[i]["f5"].ToString() + dt2.Rows[i]["f15"].ToString();
                    decimal price = Convert.ToDecimal(dt2.Rows[i]["f7"].ToString());
                    decimal qty2 = Convert.ToDecimal(dt2.Rows[i]["f14"].ToString());
                    decimal item_total = Convert.ToDecimal(dt2.Rows[i]["f6"].ToString());
                    json.items.Add(new invoice_item("", item_name, "", item_total, qty2, price,0,0));
                    
                }
                if (dt1.Rows.Count > 0)
                {
                    json.amount = dt1.Rows[0]["amount"].ToString();
                    json.d_amount = dt1.Rows[0]["d_amount"].ToString();
                    json.tax_amount = dt1.Rows[0]["tax_amount"].ToString();
                    json.total = dt1.Rows[0]["total"].ToString();
                    json.remarks = db.get_thermal_remarks();
                }
                string json_text = JsonConvert.SerializeObject(json); ;
                Random random = new Random();
                int rand_num = random.Next();
                // Each session keeps a single thr_bills row: the previous one is deleted before
                // the new JSON is inserted, quote-escaped inside a literal.
                db.excute_query_update_del(string.Format(@"delete from thr_bills 
where user_id={0} and session_id='{1}'", user_id, Session["session_id"].ToString()));
                db.excute_query_update_del(string.Format(@"insert into thr_bills(user_id,session_id,json_,file_name) 
values({0},'{1}','{2}',{3}) ", user_id, Session["session_id"].ToString(), escape_sql(json_text), rand_num));

                ASPxCallbackPanel1.JSProperties["cp_print_file"] = rand_num;
                ASPxCallbackPanel1.JSProperties["cp_print_thr"] = true;
            }
        }
        catch(Exception)
        {
        }
    }
    /// <summary>
    /// Dispatches on the client parameter. "1" saves (with checks), "-1" deletes, "2" and "3"
    /// recompute totals, "4" toggles the fund, "5" and "13" print, "20" shows info, "6" starts a
    /// return, "7" reloads balances, "10" commits grid edits, "11" and "12" recompute change. Any
    /// other non-numeric text is looked up as an item name.
    /// </summary>
    protected void ASPxCallbackPanel1_Callback(object sender, CallbackEventArgsBase e)
    {
        get_user_info();

        // Brings the fund name back from the hidden field before any handler reads fund_name.
        restore_fund_name();

        if (e.Parameter.Length > 0)
        {
            if (e.Parameter.Equals("-200"))
            {

                hide_controls(true);
            }
            else if (e.Parameter.Equals("-300"))
            {
               reset_fields(false);
            }
            else if (e.Parameter.Equals("1"))
            {
                // A foreign currency with no rate for the bill date aborts the save and asks the
                // client for the rate.
                if (curr.Value.ToString() != "0")
                {
                    if (check_curr_price_exist(curr.Value.ToString(), date_.Text.ToString()) == 0)
                    {
                        add_currency_price();
                        return;
                    }
                }
                // For bill type 2 with typed text instead of a selected customer, an unknown name
                // opens the add-account step, and a known one is replaced by its id so bill_save
                // stores it.
                if (ASPxRadioButtonList_cash.Value.ToString() == "2" && !is_number(cus_name.Value.ToString()))
                {
                    if (check_cus_exist(cus_name.Text, comp_id) == 0)
                    {
                        add_account_screen(cus_name.Text);
                        return;
                    }
                    else
                    {
                        cus_name.Value = get_cus_id(cus_name.Value.ToString(),comp_id);
                    }
                    
                }

                
                    bill_save(true);
                    // print
                    if (get_sys_conf("19") == "1")
                    {
                        print_bill_a4_thr();
                    }
                
            }
            else if (e.Parameter.Equals("-1"))
            {
                bill_delete();
            }
            else if (e.Parameter.Equals("2"))
            {
                update_doc_total(false);
            }
            else if (e.Parameter.Equals("3"))
            {
                if (hf.Get("cbVal") != null)
                {
                    fund_name.Text = hf.Get("cbVal").ToString();
                    update_doc_total(false);

                }
            }
            else if (e.Parameter.Equals("4"))
            {
                if (ASPxRadioButtonList_cash.Value.ToString() == "1")
                {
                    fund_name.ClientVisible = true;
                }
                else
                {
                    fund_name.ClientVisible = false;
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
            
            else if (e.Parameter.Equals("20"))
            {
                bill_info();
            }
            else if (e.Parameter.Equals("6"))
            {
               
                // Starts a return from the open bill. The bill becomes the return source and the
                // form resets as new while keeping staged lines, provided the return box is
                // ticked. Dates reset to today and balances reload for the source.
                Session["b_tr_id"] = Session["bill_tr_id"];
                hf_b_tr_id.Set("cbVal", Session["bill_tr_id"].ToString());
                reset_fields(true);
                date_.Value = DateTime.Now.Date;
                due_date.Value = DateTime.Now.Date;
               
                update_item_qty();
                
            }
            else if (e.Parameter.Equals("7"))
            {
                update_item_qty();
            }
            else if (e.Parameter.Equals("10"))
            {
                // Commits the grid's pending edit, which runs RowValidating and RowUpdating.
                ASPxGridView1.UpdateEdit();
            }
            else if (e.Parameter.Equals("11"))
            {
                update_reset_amount();
            }
            else if (e.Parameter.Equals("12"))
            {
                update_reset_amount();
            }
           
            else if (!is_number(e.Parameter))
            {
                // Text that is not numeric is treated as an item name; the client is asked to add
                // it only when check_item_exist finds no match.
                if (check_item_exist(e.Parameter, comp_id) == 0)
                {
                    add_item_screen(e.Parameter);
                    return;
                }
            }
        }
    }
    /// <summary>
    /// Change due equals amount paid minus the net total. For example, total 95.5 and paid 100 show
    /// "الباقي : 4.5", while a smaller payment shows an error. The label clears when the box is
    /// empty, the difference is zero or the total is zero.
    /// </summary>
    void update_reset_amount()
    {
        if (c_amount.Text.Length == 0)
        {
            label_error.Text = "";
            return;
        }
        double total = GetTotalSummaryValue_total();
        double res = double.Parse(c_amount.Text) - GetTotalSummaryValue_total();
        if (res < 0)
        {
            label_error.Text = "المبلغ المدفوع أقل من قيمة الفاتورة";
            return;
        }
        if (res == 0 || total == 0)
        {
            label_error.Text = "";
            return;
        }
        label_error.Text = "الباقي : " + res;
    }
    protected void account_money_ButtonClick(object source, ButtonEditClickEventArgs e)
    {
    }

    protected void CancelEditing(System.ComponentModel.CancelEventArgs e)
    {
        e.Cancel = true;
        ASPxGridView1.CancelEdit();
    }

  
    /// <summary>
    /// Applies all pending grid edits in a fixed order: deletes, then inserts, then updates.
    /// e.Handled stops the grid from writing through its own data source. Totals and balances are
    /// recomputed at the end.
    /// </summary>
    protected void ASPxGridView1_BatchUpdate(object sender, DevExpress.Web.Data.ASPxDataBatchUpdateEventArgs e)
    {
        get_user_info();
        // restore value in client side
        restore_fund_name();

        bool hasNewValue = false;
        DB.fun f = define_db();
        BootstrapGridView gv = sender as BootstrapGridView;
        int res = 0;


        foreach (DevExpress.Web.Data.ASPxDataDeleteValues values in e.DeleteValues)
        {
            res = delete_row(values.Values, values.Keys);
            gv.JSProperties["cpHasChnage"] = true;


        }
        // RowValidating sets cpHasErrors when a line breaks a quantity or item rule. In that case
        // the deletes above stay applied but no insert or update runs.
        if (gv.JSProperties.ContainsKey("cpHasErrors") && (bool)gv.JSProperties["cpHasErrors"])
        {
            gv.JSProperties["cpHasErrors"] = true;
            e.Handled = true;
            return;
        }

        foreach (DevExpress.Web.Data.ASPxDataInsertValues values in e.InsertValues)
        {
            res = insert_row(values.NewValues);
            if (res > 0)
            {
                // After an insert the grid moves to its last page, where new lines appear.
                ASPxGridView1.PageIndex = ASPxGridView1.PageCount - 1;
                hasNewValue = true;
                gv.JSProperties["cpHasChnage"] = true;
            }
        }
        foreach (DevExpress.Web.Data.ASPxDataUpdateValues values in e.UpdateValues)
        {
            res = update_row(values.NewValues, values.Keys);
            if (res > 0)
            {
                gv.JSProperties["cpHasChnage"] = true;
                hasNewValue = true;
            }
        }
        // cpNew tells the client that at least one line was inserted or updated.
        if (hasNewValue)
        {
            gv.JSProperties["cpNew"] = true;
            hasNewValue = false;
        }
        e.Handled = true;

        update_doc_total(false);
        update_item_qty();
    }
    protected void OnInit_unit(object sender, EventArgs e)
    {

    }
    /// <summary>
    /// Rebinds the combo only when the requested value is an integer; other values are ignored.
    /// </summary>
    protected void OnItemRequestedByValue(object source, DevExpress.Web.ListEditItemRequestedByValueEventArgs e)
    {
        int value;
        if (e.Value == null || !int.TryParse(e.Value.ToString(), out value))
            return;

        ASPxComboBox comboBox = source as ASPxComboBox;
        comboBox.DataBind();
    }
    /// <summary>
    /// Fills the unit combo. When h_item_id holds an item id, its units are bound and the hidden
    /// value is reset to "-1", so the next request does not reuse it.
    /// </summary>
    protected void OnItemsRequestedByFilterConditionX(object source, DevExpress.Web.ListEditItemsRequestedByFilterConditionEventArgs e)
    {
        ASPxComboBox comboBox = source as ASPxComboBox;
        int item_id = GetCurrentItemId();
        string current_item_price = GetCurrentParam();
        if (item_id != -1)
        {
            h_item_id.Set("cbVal", "-1");
            SqlDataSource_units.SelectParameters["item_id"].DefaultValue = item_id.ToString();
            comboBox.DataSource = SqlDataSource_units;
            comboBox.DataBind();
        }
        else if(current_item_price.Length>0 && current_item_price.Contains("|"))
        {
            hf.Set("cbVal", "-1");
            string[] split = current_item_price.Split('|');
            if (split[0] == "-1" && split.Length>2)
            {
                DB.fun f = define_db();
                double p = f.get_item_price(split[1], curr.Value.ToString(), int.Parse(Session["tr_type"].ToString()), chk_is_back.Checked, Session["b_tr_id"].ToString(), int.Parse(Session["tr_type"].ToString()), split[2]);
                double qty = 10;
                comboBox.JSProperties["cpPrice"] = p;
                comboBox.JSProperties["cpQty"] = qty;
                ASPxHint1.Content = qty.ToString();
                ASPxHint1.TargetSelector = "qty";
            }
        }
    }
    /// <summary>
    /// Returns the numeric id stored in h_item_id, or -1 when the key is missing or not numeric.
    /// </summary>
    int GetCurrentItemId()
    {
        object obj = null;
        if (h_item_id.TryGet("cbVal", out obj))

            if (is_number(obj.ToString()))
            {

                return Convert.ToInt32(obj);
            }
            else
            {
                return -1;
            }
        return -1;
    }
    /// <summary>
    /// Returns hf's cpVal value as text, or an empty string when the key is missing.
    /// </summary>
    string GetCurrentParam()
    {
        object obj = null;
        if (hf.TryGet("cpVal", out obj))
        {
            return obj.ToString();
        }
            
        return "";
    }
    protected void ASPxGridView1_InitNewRow(object sender, DevExpress.Web.Data.ASPxDataInitNewRowEventArgs e)
    {
        // New lines start with tax id -1.
        e.NewValues["tax_id"] = -1;
    }
    protected void ASPxGridView1_RowUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
    {
        update_row(e.NewValues, e.Keys);
    }
    /// <summary>
    /// Checks one line before save. Editor errors on unit_id and item_date are cleared first, so
    /// only the rules below can block the line. Nothing is checked without both item and unit.
    /// </summary>
    protected void ASPxGridView1_RowValidating(object sender, DevExpress.Web.Data.ASPxDataValidationEventArgs e)
    {

        e.EditorPropertiesErrors.Remove(ASPxGridView1.Columns["unit_id"]);
        e.EditorPropertiesErrors.Remove(ASPxGridView1.Columns["item_date"]);
        DB.fun f = define_db();
        col_names.Clear();

        col_names.Add("item_id");
        col_names.Add("unit_id");
        col_names.Add("qty");
        col_names.Add("item_price");
        if (e.NewValues["item_id"] == null || e.NewValues["unit_id"] == null)
        {
            return;
        }
        // A non-numeric item is text the user typed. The error marks the line, and cpAddAccount
        // with cpCusName lets the client offer to add that name.
        if (!is_number(e.NewValues["item_id"].ToString()))
        {
            e.Errors[ASPxGridView1.Columns["item_id"]] = e.NewValues["item_id"].ToString() + ":Not found";
                ASPxGridView1.JSProperties["cpHasErrors"] = true;
                ASPxGridView1.JSProperties["cpAddAccount"] = true;
                ASPxGridView1.JSProperties["cpCusName"] = e.NewValues["item_id"].ToString();
        }
        if (Session["tr_type"] != null && Session["tr_type"].ToString() == "1" && !chk_is_back.Checked)
        {
            if(Session["param_7"]==null)
            {
                get_params();
            }
            // For sales that are not returns, with sys_conf 7 at "0", quantity may not exceed the
            // available balance.
            if (Session["param_7"].ToString() == "0")
            {
                //check qty
                double item_bal_ = 0;
                double item_u_val2 = f.get_item_u_val(e.NewValues["item_id"].ToString(), e.NewValues["unit_id"].ToString(), comp_id);
                // Balances are in base units and are divided by the chosen unit's u_val. For
                // example, 24 base units with u_val 12 allow 2, so a quantity of 3 fails. No
                // matching row leaves the balance at 0, so any positive quantity fails.
                DataTable dt2 = System.Web.HttpContext.Current.Session["item_balance"] as DataTable;
                if ((dt2 != null))
                {
                    DataRow[] foundRows = null;
                    // With date-level balances on, the row must also match the line's item_date.
                    if (get_sys_conf("25") == "1")
                        {
                            foundRows = dt2.Select("item_name=" + e.NewValues["item_id"] + " and br_id=" + br_name.Value +" and item_date='"+e.NewValues["item_date"]+"' ");
                        }
                        else
                        {
                            foundRows = dt2.Select("item_name=" + e.NewValues["item_id"] + " and br_id=" + br_name.Value );
                        }
                        if (foundRows.Length > 0)
                    {
                        item_bal_ = double.Parse(foundRows[0]["item_qty"].ToString()) / item_u_val2;
                    }
                }
                if (double.Parse(e.NewValues["qty"].ToString()) > item_bal_)
                {
                    if (get_sys_conf("25") == "1")
                    {
                        e.Errors[ASPxGridView1.Columns["qty"]] = "الكمية المتاحة : (" + e.NewValues["item_date"]?.ToString()  + ")" + item_bal_.ToString();

                    }
                    else
                    {
                        e.Errors[ASPxGridView1.Columns["qty"]] = "الكمية المتاحة : " + item_bal_.ToString();
                    }
                    // cpHasErrors also makes ASPxGridView1_BatchUpdate skip inserts and updates.
                    ASPxGridView1.JSProperties["cpHasErrors"] = true;
                }
            }
            if (Session["tr_type"] != null && Session["tr_type"].ToString() == "1" && !chk_is_back.Checked)
            {
                if (Session["param_13"] == null)
                {
                    get_params();
                }
                // When sys_conf 13 is "0", the price per base unit may not fall below the item
                // cost converted by the currency rate. For example, cost 10 at rate 2 gives 5, and
                // a price of 48 for a unit with u_val 12 gives 4, which is rejected.
                if (Session["param_13"].ToString() == "0")
                {
                    //check cost
                    double item_cost_ = 0;
                    double item_u_val2 = f.get_item_u_val(e.NewValues["item_id"].ToString(), e.NewValues["unit_id"].ToString(), comp_id);
                    item_cost_ = f.get_item_cost(e.NewValues["item_id"].ToString(), date_.Text.ToString(), comp_id);

                    double c_rate = f.get_currency_price(curr.Value.ToString(), date_.Text);
                    item_cost_ = item_cost_ / c_rate;

                    double price_fixed = double.Parse(e.NewValues["item_price"].ToString()) / item_u_val2;
                    if (price_fixed < item_cost_ )
                    {
                        e.Errors[ASPxGridView1.Columns["item_price"]] = "سعر التكلفة : " + item_cost_.ToString() + ":" + price_fixed.ToString();
                        return;
                    }
                }
            }
        }
        else if(Session["tr_type"] != null && Session["tr_type"].ToString() == "1" && chk_is_back.Checked)
        {
            string param_7 = f.excute_query("select value_ from sys_conf where id=7");
            if (Session["param_7"] == null)
            {
                get_params();
            }
            // Sales returns get the same quantity check, but match only item and branch and do not
            // set cpHasErrors.
            if (Session["param_7"].ToString() == "0")
            {
                //check qty
                double item_bal_ = 0;
                double item_u_val2 = f.get_item_u_val(e.NewValues["item_id"].ToString(), e.NewValues["unit_id"].ToString(), comp_id);
                DataTable dt2 = System.Web.HttpContext.Current.Session["item_balance"] as DataTable;
                if ((dt2 != null))
                {
                    DataRow[] foundRows = dt2.Select("item_name=" + e.NewValues["item_id"] + " and br_id=" + br_name.Value);
                    if (foundRows.Length > 0)
                    {
                        item_bal_ = double.Parse(foundRows[0]["item_qty"].ToString()) / item_u_val2;
                    }
                }
                if (double.Parse(e.NewValues["qty"].ToString()) > item_bal_)
                {
                    e.Errors[ASPxGridView1.Columns["qty"]] = "الكمية المتاحة : " + item_bal_.ToString();
                }
            }
        }
    }
    protected void ASPxGridView1_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {
        delete_row(e.Values, e.Keys);
    }
    /// <summary>
    /// Remaining amount equals net total minus the given paid value; null or zero returns an empty
    /// string.
    /// </summary>
    public string get_rest_amount(Object obj)
    {
        double res = 0;
        if (obj == null || double.Parse(obj.ToString()) == 0)
        {
            return "";
        }
        res = GetTotalSummaryValue_total() - double.Parse(obj.ToString());
        return "المتبقي : " + res;
    }
    /// <summary>
    /// Net equals base plus absolute tax, minus rounded discount, plus rounded extra cost. The base
    /// is the C1 sum, lowered by the tax when the tax sum is negative. For example, C1 100 with tax
    /// -15 gives 85+15-10+5 = 95 for discount 10 and cost 5, while tax +15 gives 100+15-10+5 = 110.
    /// round_val is the "round" web setting.
    /// </summary>
    protected double GetTotalSummaryValue_total()
    {
        int round_val = get_web_conf("round");

        string[] arr = new string[4];
        arr[0] = GetTotalSummaryValue1().ToString();
        arr[1] = GetTotalSummaryValue2().ToString();
        arr[2] = GetTotalSummaryValue3().ToString();
        arr[3] = GetTotalSummaryValue4().ToString();
        double amount = (double.Parse(arr[1]) < 0 ? (double.Parse(arr[0]) - Math.Abs(double.Parse(arr[1]))) : double.Parse(arr[0])) + Math.Abs(double.Parse(arr[1]))
 - Math.Round(double.Parse(arr[2]), round_val) + Math.Round(double.Parse(arr[3]), round_val);
        return amount;
    }
    /// <summary>
    /// Builds the multi-line summary text with the same arithmetic as GetTotalSummaryValue_total.
    /// Only non-zero parts get a line, and the net line is always added.
    /// </summary>
    protected object GetTotalSummaryValue()
    {
        int round_val = get_web_conf("round");
        object text = Resources.Resource.total;
        string[] arr = new string[4];
        arr[0] = GetTotalSummaryValue1().ToString();
        arr[1] = GetTotalSummaryValue2().ToString();
        arr[2] = GetTotalSummaryValue3().ToString();
        arr[3] = GetTotalSummaryValue4().ToString();
        if (arr[0] != "0")
        {
            text = text + "= " + format_number( (double.Parse(arr[1]) < 0 ? (double.Parse(arr[0]) - Math.Abs(double.Parse(arr[1]))) : double.Parse(arr[0])));
        }
        if (arr[1] != "0")
        {
            text = text + "\n" + Resources.Resource.tax + "=   " + format_number(Math.Abs(double.Parse(arr[1])));
        }
        if (arr[2] != "0")
        {
            text = text + "\n" + Resources.Resource.discount + "   =  " + format_number(Math.Round(double.Parse(arr[2]), round_val));
        }
        if (arr[3] != "0")
        {
            text = text + "\n" + Resources.Resource.other_cost + "   =  " + format_number(Math.Round(double.Parse(arr[3]), round_val));
        }
        text = text + "\n" + Resources.Resource.net + "  =  " + format_number((double.Parse(arr[1]) < 0 ? (double.Parse(arr[0]) - Math.Abs(double.Parse(arr[1]))) : double.Parse(arr[0])) + Math.Abs(double.Parse(arr[1]))
 - Math.Round(double.Parse(arr[2]), round_val) + Math.Round(double.Parse(arr[3]), round_val));
        return text;
    }
    protected object GetTotalSummaryValue1()
    {
        // First throws when no total summary item is tagged C1_Sum, and the sum is made positive.
        ASPxSummaryItem summaryItem = ASPxGridView1.TotalSummary.First(i => i.Tag == "C1_Sum");
        object value = Math.Abs(double.Parse(ASPxGridView1.GetTotalSummaryValue(summaryItem).ToString()));
        return value;
    }
    protected object GetTotalSummaryValue2()
    {
        // The tax sum keeps its sign, because a negative value changes how the totals treat it.
        ASPxSummaryItem summaryItem = ASPxGridView1.TotalSummary.First(i => i.Tag == "C2_Sum");
        object value = double.Parse(ASPxGridView1.GetTotalSummaryValue(summaryItem).ToString());
        return value;
    }
    /// <summary>
    /// Discount type "0" treats the entry as a percentage of the C1 sum when it is at most 100,
    /// e.g. 10 on 250 gives 25; above 100 it gives 0. Any other type uses the entry as an amount.
    /// </summary>
    protected object GetTotalSummaryValue3()
    {
        // compute discount
        object value = Math.Abs(double.Parse(discount.Text.Length == 0 ? "0" : discount.Text));

        if (discount_type.Value != null && discount_type.Value.ToString() == "0" && double.Parse(value.ToString()) <= 100)

        {

            value = double.Parse(value.ToString()) * double.Parse(GetTotalSummaryValue1().ToString()) / 100;

        }
        else if (discount_type.Value != null && discount_type.Value.ToString() == "0" && double.Parse(value.ToString()) > 100)
        {
            value = 0;
        }
        return value;
    }
    /// <summary>
    /// The extra cost box as a positive number, or 0 when empty.
    /// </summary>
    protected object GetTotalSummaryValue4()
    {
        object value = Math.Abs(double.Parse(cost2.Text.Length == 0 ? "0" : cost2.Text));
        return value;
    }
    /// <summary>
    /// Add and refresh buttons are hidden while the grid has a row open for editing.
    /// </summary>
    protected void btnAdd_Load(object sender, EventArgs e)
    {
        ((ASPxButton)sender).Visible = !ASPxGridView1.IsEditing;
    }
    protected void btnRefresh_Load(object sender, EventArgs e)
    {
        ((ASPxButton)sender).Visible = !ASPxGridView1.IsEditing;
    }
    protected void btnHelp_Load(object sender, EventArgs e)
    {

    }
    /// <summary>
    /// The amount box must equal the current summary text exactly; when it differs, the error shows
    /// the expected text.
    /// </summary>
    protected void amount_Validation(object sender, ValidationEventArgs e)
    {
        string myText = GetTotalSummaryValue().ToString();
        if (myText.Length == 0)
        {
            e.IsValid = true;
            return;
        }
        if (!amount.Text.Equals(myText))
        {
            e.IsValid = false;
            e.ErrorText = "*" + myText;
        }
        else
        {
            e.IsValid = true;
            if (amount.Text.Length == 0)
            {
                amount.Text = myText;
            }
        }
    }
    protected void amount_ButtonClick(object source, ButtonEditClickEventArgs e)
    {

    }
    /// <summary>
    /// The fund_name item is a hyperlink showing the bound value, with its link cleared.
    /// </summary>
    protected void ASPxFormLayout1_LayoutItemDataBound(object sender, LayoutItemDataBoundEventArgs e)
    {
        if (e.LayoutItem.FieldName.Equals("fund_name"))
        {
            DevExpress.Web.ASPxHyperLink edit_value = e.LayoutItem.GetNestedControl() as DevExpress.Web.ASPxHyperLink;
            edit_value.Text = e.NestedControlValue.ToString();
            edit_value.NavigateUrl = "";
        }
    }
    protected void ASPxPager1_PageIndexChanged(object sender, EventArgs e)
    {

    }
    /// <summary>
    /// The first button stores the chosen customer's id ("-" becomes "0") and name in Session for a
    /// details view.
    /// </summary>
    protected void cus_name_ButtonClick(object source, ButtonEditClickEventArgs e)
    {
        if (e.ButtonIndex == 0 && cus_name.Value != null)
        {
            Session["cus_details_id"] = cus_name.Value.ToString() == "-" ? "0" : cus_name.Value.ToString();
            Session["cus_details_name"] = cus_name.Text.ToString();
        }
    }

    /// <summary>
    /// Price, quantity and total cells are shown through format_number.
    /// </summary>
    protected void ASPxGridView1_CustomColumnDisplayText(object sender, ASPxGridViewColumnDisplayTextEventArgs e)
    {
        if (e.Column.FieldName == "item_price" || e.Column.FieldName == "qty" || e.Column.FieldName == "item_total" )
        {
            e.DisplayText =format_number( e.Value);
        }
    }
    protected void ASPxGridView1_CustomCallback(object sender, ASPxGridViewCustomCallbackEventArgs e)
    {
    }
    /// <summary>
    /// The item help button is hidden in the new-row editor, which has a negative visible index.
    /// </summary>
    protected void ASPxGridView1_CustomButtonInitialize(object sender, ASPxGridViewCustomButtonEventArgs e)
    {

        if (e.ButtonID == "item_help")
        {
            if (e.VisibleIndex < 0)
            {
                e.Visible = DevExpress.Utils.DefaultBoolean.False;
            }
            else
            {
                e.Visible = DevExpress.Utils.DefaultBoolean.True;
            }
        }
    }
    /// <summary>
    /// Every typed word must match at least one of name, acc_no or gsm. For example, "ali 050"
    /// needs ali in one of those fields and 050 in one of them. Matching words are highlighted in
    /// all three columns.
    /// </summary>
    protected void cusName_CustomFiltering(object sender, DevExpress.Web.ListEditCustomFilteringEventArgs e)
    {
        /*  Split the specified filter into words */
        string[] words = e.Filter.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        /* Specify data source fields to filter */
        string[] columns = new string[] { "name", "acc_no", "gsm" };
        /* Construct a filter expression */
        e.FilterExpression = DevExpress.Data.Filtering.CriteriaOperator.And(words.Select(w =>
            DevExpress.Data.Filtering.CriteriaOperator.Or(
                columns.Select(c => new DevExpress.Data.Filtering.FunctionOperator(
                    DevExpress.Data.Filtering.FunctionOperatorType.Contains, new DevExpress.Data.Filtering.OperandProperty(c), w))
            ))).ToString();
        /* Specify values used to highlight found substrings */
        e.CustomHighlighting = columns.ToDictionary(c => c, c => words);
    }

    protected void ASPxGridView1_DataBound(object sender, EventArgs e)
    {
        // Sends the net total to the client after each data bind.
        ASPxGridView1.JSProperties["cpSummary"] = GetTotalSummaryValue_total();
    }
}
