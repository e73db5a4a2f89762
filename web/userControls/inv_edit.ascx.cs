/*
 * Edits one stock document of item lines. The lines are staged in the items_temp table, keyed by
 * the current session_id and user, and saved into bills2 and bill_transactions2. Page_Load reads
 * the company, user and branch from Session. It then either copies an existing document's lines
 * into items_temp (get_temp_TRS) or clears items_temp and assigns the next document number. Grid
 * batch edits change only the staged rows. Callback panel parameters then trigger save, delete,
 * print redirect or a balance refresh. Session keys inv_tr_id and tr_type, plus the hidden fields
 * hf_opt, hf and h_item_id, carry the mode between the server and client script.
 */
using DevExpress.Data.Helpers;
using DevExpress.Web;
using DevExpress.Web.Bootstrap;
using DevExpress.Web.Data;
using mohaseb;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class userControls_inv_edit : mohaseb.ControlBase
{
    /// <summary>
    /// Placeholder values; get_user_info overwrites all three from Session before any query uses
    /// them.
    /// </summary>
    private string comp_id = "0";
    private string user_id = "1";
    private string br_id = "0";

    /// <summary>
    /// Calls the base reset_sessions_info first, then copies the ids from Session; a missing
    /// Session key makes ToString throw here.
    /// </summary>
    private void get_user_info()
    {

        reset_sessions_info();

        comp_id = Session["comp_id"].ToString();
        user_id = Session["user_id"].ToString();
        br_id = Session["br_id"].ToString();
    }
    /// <summary>
    /// Runs on every request, callbacks included, so the user info and permission check are
    /// refreshed each time; the block below runs only on the first load.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        get_user_info();
         VerifyPermission(8);

        if (!IsPostBack)
        {
            get_user_info();


            VerifyPermission(8);
            // An id in the query string clears inv_tr_id, so the test below fails and the control
            // opens on a new, empty document.
            if (Request.QueryString["id"] != null)
            {
                Session["inv_tr_id"] = "";
                Session["tr_type"] = 7;

            }
            // A non-empty inv_tr_id left by another page means an existing document: its lines are
            // staged into items_temp and SqlDataSource1 is pointed at it before the form binds.
            if (Session["inv_tr_id"] != null && Session["inv_tr_id"].ToString().Length > 0)
            {
                tr_id.Text = Session["inv_tr_id"].ToString();
                get_temp_TRS(Session["session_id"].ToString(),comp_id, user_id, tr_id.Text);

                SqlDataSource1.SelectParameters["tr_id"].DefaultValue = Session["inv_tr_id"].ToString();
                SqlDataSource1.SelectParameters["tr_type"].DefaultValue = Session["tr_type"].ToString();

                ASPxFormLayout1.DataBind();

                reset_fields(false);

            }
            else
            {
                Session["tr_type"] = 7;
                reset_table();

                ASPxFormLayout1.DataBind();
                reset_fields(true);

            }
            // Runs after either branch so Session["item_balance"] matches the staged rows and the
            // selected branch.
            update_item_qty();

            // The same configuration value "25" also feeds hf_end_date and the last argument of
            // update_item_qty, so all three stay in step.
            if (get_sys_conf("25") == "1")
            {

                ASPxGridView1.Columns["item_date"].Visible = true;

            }
        }
        // Set on every request so the client script always reads the current tr_type, including
        // after a callback changed it.
        if (Session["tr_type"] != null)
        {
            hf_tr_type.Set("cbVal", Session["tr_type"]);

           hf_end_date.Set("cbVal",get_sys_conf("25"));


        }
    }

   

    /// <summary>
    /// Applies the shared grid setup during Init, before Page_Load binds any data.
    /// </summary>
    protected void Page_Init(object sender, EventArgs e)
    {
        GridViewFeaturesHelper.SetupGlobalGridViewBehavior(ASPxGridView1, "", false);
    }


    /// <summary>
    /// Uses document id 0 when no document is loaded; br_name must hold a numeric branch or
    /// int.Parse throws.
    /// </summary>
    private void update_item_qty() {
        DB.fun db = define_db();
        int tr_id = 0;
        Boolean all_br_ = false;
        if (Session["inv_tr_id"] != null && Session["inv_tr_id"].ToString() != "")
        {
            tr_id = int.Parse(Session["inv_tr_id"].ToString());
        }
        Session["item_balance"] = db.update_item_qty_balance(tr_id, 0, int.Parse(br_name.Value.ToString()), 1, false, all_br_, Session["user_id"].ToString(), Session["session_id"].ToString()
                                                            , get_sys_conf("25") == "1");

    }

    /// <summary>
    /// Doubles each single quote so the text can sit inside a quoted SQL literal, e.g. O'Neil
    /// becomes O''Neil; null stays null, which string.Format prints as an empty string.
    /// </summary>
    private static string sql_text(object value)
    {
        return value == null ? null : value.ToString().Replace("'", "''");
    }

    #region fuctions

    /// <summary>
    /// b is true for an existing document. Buttons get a default visibility first and are then
    /// narrowed by the base-class permissions pageEdit, pageDelete, pageView and pageAdd.
    /// </summary>
    public void hide_controls(bool b)
    {
         btn_add.ClientVisible = true;
        btn_delete.ClientVisible = b;
        btn_print.ClientVisible = b;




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
        }
        else
        {
            btn_add.ClientVisible = pageAdd;

        }
       
            

        // hf_opt tells bill_save which path to take: "1" inserts a new document, "2" updates the
        // loaded one.
        if (!b)
        {
            hf_opt.Set("cbVal", "1");
        }
        else
        {
            hf_opt.Set("cbVal", "2");
        }

    }

    #region temp functions
    /// <summary>
    /// Clears only this session's staged rows; the check_user database function decides which
    /// user_id values match.
    /// </summary>
    private void reset_table() {
        DB.fun db = define_db();
        string strsql = string.Format(@"delete from items_temp where check_user(user_id,{0}) and session_id='{1}' " ,user_id,Session["session_id"]);
        db.excute_query_update_del(strsql);

    }

    /// <summary>
    /// Runs reset_table and a second delete before the copy, and sends the delete and insert as one
    /// transaction, so the staging area ends up holding exactly the saved lines. The staged price
    /// is cost_price+sls_u_price from the stored lines.
    /// </summary>
    private void get_temp_TRS(string session_id,string comp_id_, string user_id_, string tr_id_)
    {
        reset_table();
        DB.fun db = define_db();
        string strSQL = string.Format(@"delete from items_temp where  session_id='{1}' 
and check_user(user_id,{2}) ",tr_id_, session_id, user_id_);

        string sql = string.Format(@"
insert into items_temp(item_id,item_type_id,qty,qty_t,qty_pr,price,curr_id,remark,unit_id,u_val,
base_unit,tax_id,t_val,discount_id,d_val,e_date,session_id,user_id)
             select item_id,item_type_id,qty,qty_t,qty_pr,cost_price+sls_u_price,curr_id,remark,unit_id,u_val,
base_unit,tax_id,t_val,discount_id,d_val,e_date,'{2}','{3}'
             from bill_transactions2 
where bill_id={0}  ", tr_id_, comp_id_, session_id, user_id_);
        db.ExecuteTransaction(new string[] {  strSQL 
                ,sql});
    }





    #endregion



    /// <summary>
    /// For a new document this clears inv_tr_id and the staged rows. It keeps any date or branch
    /// already chosen, defaulting to today and the session branch. A new number is assigned only
    /// for new documents.
    /// </summary>
    private void reset_fields(bool isNew)
    {
        if (isNew) {
            Session["inv_tr_id"] = "";
            reset_table(); 
        }

        hide_controls(!isNew);
        DB.fun db = define_db();

        h_comp_id.Text = comp_id;
        if (isNew) { 
         date_.Value = date_.Value == null ? DateTime.Now.Date : date_.Value;
        remarks.Text = "";
        tr_id.Text = "";

        br_name.Value = br_name.Value == null ? br_id : br_name.Value;
        }
        if (doc_ref_no.Text.Length == 0)
        {
            doc_ref_no.Focus();
        }


        // tr_type is forced back to 7 on every reset, which undoes the 3 set by the print
        // callback.
        Session["tr_type"] = 7;

        if (isNew) {
            set_doc_no(isNew);
           }
    }

    /// <summary>
    /// The next number is max(bill_no2)+1 within the company and tr_type, e.g. 41 when the highest
    /// is 40. An empty or null result becomes "1". tr_id.Text takes the same number when it is
    /// blank or force_update is true.
    /// </summary>
    private void set_doc_no(Boolean force_update)
    {
        DB.fun db = define_db();
        string tmp = db.excute_query(string.Format("select max(COALESCE(bill_no2,0)::numeric)+1  from bills2 where comp_id={0} and tr_type={1}", comp_id, Convert.ToInt64(Session["tr_type"])));
        doc_ref_no.Text = tmp == null || tmp.Length == 0 ? "1" : tmp;
        if (tr_id.Text.Length == 0 || force_update)
        {
            tr_id.Text = tmp == null || tmp.Length == 0 ? "1" : tmp;
        }
    }

    #endregion



    #region Grid events
    /// <summary>
    /// Returns 0 without touching the database unless item_id, unit_id and qty are present and
    /// item_id is numeric. Slots in vals line up with the {n} placeholders, and unused slots stay
    /// null.
    /// </summary>
    int insert_row(OrderedDictionary NewValues)
    {
        if (NewValues["item_id"] == null || NewValues["unit_id"] == null || NewValues["qty"] == null)
            return 0;
        if (!is_number(NewValues["item_id"].ToString()))
            return 0;
        DB.fun db = define_db();
        object[] vals = new object[16];
        vals[0] = NewValues["item_id"];
        vals[1] = sql_text(NewValues["unit_id"]);
        // The absolute value means an entered -3 is stored as 3. qty, qty_t and qty_pr all receive
        // this same value.
        vals[2] = Math.Abs(double.Parse(NewValues["qty"].ToString()));
        vals[4] = sql_text(NewValues["remark"]);
        vals[7] = comp_id;
        vals[10] = user_id;
        vals[11] = Session["session_id"];
        vals[12] = 0;
        // The date becomes either SQL null or a date('yyyy-MM-dd') expression; it is placed
        // unquoted as {13}.
        vals[13] = NewValues["item_date"] == null || NewValues["item_date"].ToString().Length == 0 ? "null" : "date('" + Convert.ToDateTime(NewValues["item_date"]).ToString("yyyy-MM-dd") + "')";


        // The unit arrives as a name and is resolved to units.id. u_val comes from the unit_item
        // row for that item and unit, and base_unit from the item itself.
        string strSQL = string.Format(@"insert into items_temp(item_id,item_type_id,qty,qty_t,curr_id,remark,unit_id,u_val,
base_unit,qty_pr,e_date,
user_id,session_id)
            values('{0}',(select item_type_id from items where id='{0}'),'{2}','{2}'

,'{12}','{4}',(select id from units where name='{1}')
            ,(select u_val from unit_item where item_id='{0}' and unit_id=(select id from units where name='{1}')),
(select unit_id from items where id={0}),{2},{13},
{10},'{11}')", vals);

        int ret = db.excute_query_update_del(strSQL);
        if (ret > 0)
        {
            refresh_gv();
        }
        return ret;
    }
    /// <summary>
    /// Same checks and column mapping as insert_row. The WHERE clause matches the row's no_ to
    /// Keys["id"] and also to this session and user, so only this user's staged rows change.
    /// </summary>
    int update_row(OrderedDictionary NewValues, OrderedDictionary Keys)
    {
        if (NewValues["item_id"] == null || NewValues["unit_id"] == null || NewValues["qty"] == null)
            return 0;
        if (!is_number(NewValues["item_id"].ToString()))
            return 0;
        DB.fun db = define_db();

        object[] vals = new object[18];

        vals[0] = NewValues["item_id"];
        vals[1] = sql_text(NewValues["unit_id"]);
        vals[2] = Math.Abs(double.Parse(NewValues["qty"].ToString()));
        vals[4] = sql_text(NewValues["remark"]);
        vals[7] = comp_id;
        vals[10] = user_id;
        vals[11] = Session["session_id"];
        vals[12] = 0;
        vals[16] = sql_text(Keys["id"]);
        vals[17] = NewValues["item_date"] == null || NewValues["item_date"].ToString().Length == 0 ? "null" : "date('" + Convert.ToDateTime(NewValues["item_date"]).ToString("yyyy-MM-dd") + "')";

        string strSQL = string.Format(@"update items_temp set item_id='{0}',
item_type_id=(select item_type_id from items where id='{0}'),
unit_id=(select id from units where name='{1}'),qty={2},qty_t={2},qty_pr={2},

remark='{4}',
u_val=(select u_val from unit_item where item_id={0} 
and unit_id=(select id from units where name='{1}')
)
,curr_id={12}
,e_date={17}

,user_id='{10}',session_id='{11}'

where no_='{16}' and session_id='{11}' and user_id={10};", vals);
        int ret = db.excute_query_update_del(strSQL);

        if (ret > 0)
        {
            refresh_gv();
        }
        return ret;
    }
    /// <summary>
    /// Requires a key, but takes the no_ value from the values' id entry. The grid is not rebound
    /// here; the RowDeleted handler does that.
    /// </summary>
    int delete_row(OrderedDictionary NewValues, OrderedDictionary Keys)
    {
        if (Keys["id"] == null)
            return 0;
        DB.fun db = define_db();
        object[] vals = new object[13];

        vals[10] = user_id;
        vals[11] = Session["session_id"];
        vals[12] = sql_text(NewValues["id"]);

        string strSQL = string.Format(@"delete from  items_temp  where no_='{12}' and session_id='{11}'
        and user_id={10};", vals);
        int ret = db.excute_query_update_del(strSQL);
        return ret;
    }

    void refresh_gv()
    {
        ASPxGridView1.DataBind();
    }
    #endregion



    protected void UserControlChild1_AccountAdded(object sender,
    EventArgs e)
    {
    }


    public void ListnerMethod(string message)
    {
        btn_add.Text = "focus";
    }

    /// <summary>
    /// Depth-first search: checks the direct naming container, then recurses into each child in
    /// order and returns the first match, or null if none.
    /// </summary>
    public Control FindControlDeep(Control parent, string id)
    {

        Control control = parent.FindControl(id);

        if (control == null)
        {

            for (int i = 0; i < parent.Controls.Count; i++)
            {

                control = FindControlDeep(parent.Controls[i], id);

                if (control != null) break;

            }
        }
        return control;
    }


    /// <summary>
    /// Empty text does nothing. Otherwise the typed text and company id go to the client script
    /// through JSProperties.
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
    /// Same pattern as add_account_screen, using the cp_add_item key.
    /// </summary>
    private void add_item_screen(string doc_ref_no_add)
    {
        if (doc_ref_no_add.Length == 0)
        {
            return;
        }
        ASPxCallbackPanel1.JSProperties["cp_add_item"] = doc_ref_no_add;
        ASPxCallbackPanel1.JSProperties["cp_comp_id"] = comp_id;

    }

    /// <summary>
    /// Format string whose {0} takes the company id. Customers whose acc_p_id starts with 211 are
    /// excluded.
    /// </summary>
    string sql_search = @"
        select a.id,a.acc_id,a.doc_ref_no,a.acc_parent,a.phone
        from(
        select a.id,a.id_no as acc_id, acc_p_id::text order_id ,a.id order_id2,name doc_ref_no,acc_p_id::text parent_id,
                (select b.name from account_tree b where b.id = a.acc_p_id ) acc_parent, 1 acc_type,COALESCE(gsm,'') phone,
        a.email,a.address address
                from customers a
                where a.comp_id={0} and a.acc_p_id::text not like '211%'
      
        ) as a";
    protected void ASPxGridView1_RowDeleted(object sender, ASPxDataDeletedEventArgs e)
    {
        refresh_gv();
    }

    #region functions

    /// <summary>
    /// Captions change only when tr_type is missing or "1"; any other value is replaced by 7.
    /// </summary>
    void update_title()
    {

        if (Session["tr_type"] == null || Session["tr_type"].ToString() == "1")
        {
            ASPxFormLayout1.FindItemOrGroupByName("form_title").Caption = "فاتورة بيع";
            ASPxFormLayout1.FindItemOrGroupByName("l_cus_name").Caption = "العميل";

        }
        else {
            Session["tr_type"] = 7;
        }
        
    }

    private void update_doc_total(Boolean new_p_id)
    {
        DB.fun db = define_db();
        
    }



    /// <summary>
    /// Quits without changes if the licence check fails (after redirecting) or the grid has no
    /// rows. The saved amount is the absolute C1_Sum grid total.
    /// </summary>
    private void bill_save()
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
        string opt = hf_opt.Get("cbVal").ToString();
        object[] vals = new object[30];
        vals[0] = tr_id.Text;
        vals[1] = GetTotalSummaryValue1();
        vals[2] = sql_text(remarks.Text);
        
        vals[3] = sql_text(doc_ref_no.Text);
        vals[4] = sql_text(date_.Text);
        vals[8] = Session["session_id"];


        vals[9] = user_id;
        vals[10] = comp_id;
        vals[11] = user_id;
        vals[12] = Session["tr_type"];
        vals[13] = Math.Abs(double.Parse(GetTotalSummaryValue2().ToString()));
        vals[17] = 0;

        vals[18] = long.Parse(br_name.Value.ToString());
        vals[20] = 0;
        int ret = 0;
        // Edit path: updating the header, deleting the old lines and copying the staged rows back
        // run in one transaction, so a failure leaves the stored document unchanged.
        if (opt == "2" && Session["inv_tr_id"] != null && Session["inv_tr_id"].ToString() != "")
        {

            vals[21] = Session["inv_tr_id"];


            string strSQL = String.Format(@"update bills2 set date_=date('{4}')
,cus_id=0,tran_status=2,amount={1},
bill_no2='{3}',remarks='{2}',curr_id={17},br_id={18},
bill_no={20} ,user_id={11}
where id={21}", vals);

            string del_strSQL = String.Format(@"delete from bill_transactions2 where bill_id={21}", vals);

            string sql = "";
            if (Session["tr_type"].ToString() == "7")
            {
                // Staged price is written into cost_price, the reverse of the copy in
                // get_temp_TRS.
                sql = string.Format(@"insert into bill_transactions2(bill_id,item_id,item_type_id,
qty,qty_t,qty_pr,cost_price,curr_id,remark,unit_id,u_val,base_unit,tax_id,t_val,discount_id,d_val,e_date)
select {21},item_id,item_type_id,
qty,qty_t,qty_pr,price,curr_id,remark,unit_id,u_val,base_unit,tax_id,t_val,discount_id,d_val,e_date
 from items_temp where session_id='{8}' and user_id='{9}' ", vals);
            }


            ret = db.ExecuteTransaction(new string[] {  strSQL ,   del_strSQL ,
                sql });
        }
        else
        {
            // New path: the id is computed inside the INSERT as max(id)+1, e.g. 13 when the
            // highest id is 12.
            vals[21] = "(select COALESCE(max(id),0) +1  from bills2 )";

            string strSQL = string.Format(@"insert into bills2(id,tr_type,date_,tran_status,amount,
bill_type,bill_no2,remarks,curr_id,br_id,bill_no,comp_id,user_id) 
values({21},{12},date('{4}')
,'2',{1},0,'{3}','{2}',{17},{18},
{20},{10},{11})", vals);


            string sql = "";
            if (Session["tr_type"].ToString() == "7")
            {
                sql = string.Format(@"insert into bill_transactions2(bill_id,item_id,item_type_id,
qty,qty_t,qty_pr,cost_price,curr_id,remark,unit_id,u_val,base_unit,tax_id,t_val,discount_id,d_val,e_date)
select (select max(id) from bills2),item_id,item_type_id,
qty,qty_t,qty_pr,price,curr_id,remark,unit_id,u_val,base_unit,tax_id,t_val,discount_id,d_val,e_date
 from items_temp where session_id='{8}' and user_id='{9}' ", vals);
            }







            // The table lock is the first statement, so within this transaction the line insert's
            // max(id) sees the header just inserted rather than one from a concurrent save.
            ret = db.ExecuteTransaction(new string[] { "lock table bills2 in share row exclusive mode", strSQL 
                ,
                sql            });
        }






        // On success the form resets to a new document and balances are recomputed; on failure the
        // client receives cp_error.
        if (ret > 0)
        {
            ASPxCallbackPanel1.JSProperties["cp_bill_succ"] = true;
            tr_id.Text = "";
            reset_fields(true);

            get_user_info();
            refresh_gv();
            update_item_qty();

        }
        else
        {
            ASPxCallbackPanel1.JSProperties["cp_error"] = true;
        }

        // Runs whether or not the save succeeded.
        if (this.Context.Items["prevPage"] != null)
        {
            ASPxWebControl.RedirectOnCallback(Context.Items["prevPage"].ToString());
        }
    }
    /// <summary>
    /// Same licence and empty-grid guards as bill_save. tr_id.Text must parse as a long, so a blank
    /// number throws.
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
        object[] vals = new object[11];

        vals[0] = long.Parse(tr_id.Text);
        vals[1] = GetTotalSummaryValue();
        vals[2] = remarks.Text;
        
        vals[3] = doc_ref_no.Text;
        vals[4] = date_.Text;
        vals[5] = "-3";
       
        vals[6] =Convert.ToInt64(Session["tr_type"]);

        vals[8] = Session["session_id"];


        vals[9] = user_id;
        vals[10] = comp_id;




        // Lines are removed only when their header matches the company, tr_type and check_user on
        // r_user_id. These are the same conditions as the header delete, which runs second in the
        // same transaction.
        string strSQL = string.Format(@"delete from bill_transactions2 
where bill_id={0} and exists(select 1 from bills2 b where b.id=bill_transactions2.bill_id and b.comp_id='{10}' and b.tr_type={6} and check_user(b.r_user_id,{9}))
", vals);

        string sql = string.Format(@"delete from bills2 
where id={0} and comp_id='{10}'  and tr_type={6} and check_user(r_user_id,{9})
", vals);


        int ret = db.ExecuteTransaction(new string[] {  strSQL 
            ,
                sql
            });

        if (ret > 0)
        {

            tr_id.Text = "";
            reset_fields(true);

        }

    }

    private void restore_fund_name()
    {
        if (hf.Contains("cbVal"))
        {
            hf.Get("cbVal");
        }
    }

    #endregion


    /// <summary>
    /// Dispatches on the client's parameter: -200 shows edit buttons, -300 resets while keeping the
    /// current document, 1 saves, -1 deletes, 2/3/4 refresh totals and numbering, 5 prints, 7
    /// recomputes balances. Any other non-numeric text naming no existing item opens the add-item
    /// flow; unknown numbers are ignored.
    /// </summary>
    protected void ASPxCallbackPanel1_Callback(object sender, CallbackEventArgsBase e)
    {
        restore_fund_name();
        if (e.Parameter.Length > 0)
        {

            if (e.Parameter.Equals("-200")) // edit mode
            {

                hide_controls(true);

            }
            else if (e.Parameter.Equals("-300"))
            {

                reset_fields(false);

            }
            else if (e.Parameter.Equals("1"))
            {
                bill_save();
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
                    update_doc_total(false);
                }
            }
            else if (e.Parameter.Equals("4"))
            {

                set_doc_no(true);
                update_doc_total(true);


            }
            else if (e.Parameter.Equals("5"))
            {

                // The id round-trips through long.Parse, so a blank or non-numeric tr_id throws
                // before the redirect flags are set.
                Session["inv_tr_id"] = long.Parse(tr_id.Text).ToString();
                Session["tr_type"] = 3;
                ASPxCallbackPanel1.JSProperties["cp_redirect"] = true;
                ASPxCallbackPanel1.JSProperties["cp_redirect_url"] = "print_inv.aspx";



            }
            else if (e.Parameter.Equals("7"))
            {
                update_item_qty();
            }
            else if (!is_number(e.Parameter) && check_item_exist(e.Parameter,comp_id)==0)
            {

                add_item_screen(e.Parameter);





            }



        }

    }

    protected void account_money_ButtonClick(object source, ButtonEditClickEventArgs e)
    {

    }



    /// <summary>
    /// Cancels both the event and the grid's edit mode.
    /// </summary>
    protected void CancelEditing(CancelEventArgs e)
    {
        e.Cancel = true;
        ASPxGridView1.CancelEdit();
    }

    #region Grid events
    /// <summary>
    /// Processes deletes first, then checks for errors, then inserts, then updates. Deletes
    /// therefore have already run when a validation error stops the batch.
    /// </summary>
    protected void ASPxGridView1_BatchUpdate(object sender, ASPxDataBatchUpdateEventArgs e)
    {
        get_user_info();

        restore_fund_name();
        bool isNew = false;
        DB.fun db = define_db();
        var grid = sender as BootstrapGridView;

        int ret = 0;
        foreach (var args in e.DeleteValues)
            ret = this.delete_row(args.Values, args.Keys);
        // cpHasErrors is set by RowValidating. Leaving e.Handled false means the batch is not
        // marked as handled here.
        if (((sender as BootstrapGridView).JSProperties.ContainsKey("cpHasErrors") && (bool)(sender as BootstrapGridView).JSProperties["cpHasErrors"]))
        {
            e.Handled = false;
            return;
        }
        foreach (var args in e.InsertValues)
        {
            ret = this.insert_row(args.NewValues);
            if (ret > 0)
                ASPxGridView1.PageIndex = ASPxGridView1.PageCount - 1;

            grid.JSProperties["cpHasChnage"] = true;
            isNew = true;
        }

        foreach (var args in e.UpdateValues)
            ret = this.update_row(args.NewValues, args.Keys);


        if (isNew)
        {
            grid.JSProperties["cpNew"] = true;
            isNew = false;
        }

        // Marks the batch handled so the grid does not apply the changes a second time, then
        // refreshes balances for the new staged contents.
        e.Handled = true;
        update_item_qty();
    }
    protected void ASPxGridView1_CellEditorInitialize(object sender, ASPxGridViewEditorEventArgs e)
    {
    }
    List<string> col_names = new List<string>();
    protected void OnInit_unit(object sender, EventArgs e)
    {
    }
    /// <summary>
    /// Ignores values that are not integers; otherwise the combo box is rebound to its existing
    /// data source.
    /// </summary>
    protected void OnItemRequestedByValue(object source, ListEditItemRequestedByValueEventArgs e)
    {

        int value = 0;
        if (e.Value == null || !int.TryParse(e.Value.ToString(), out value)) return;


        var comboBox = source as ASPxComboBox;
        comboBox.DataBind();
    }
    /// <summary>
    /// Two modes. With a numeric item id in h_item_id, the unit list for that item is loaded.
    /// Otherwise hf "cpVal" shaped like "-1|15|2" with at least three parts requests a price for
    /// item "15", passing "2" through unchanged.
    /// </summary>
    protected void OnItemsRequestedByFilterCondition(object source, ListEditItemsRequestedByFilterConditionEventArgs e)
    {
       
        ASPxComboBox comboBox = (ASPxComboBox)source;
        int item_id = GetCurrentItemId();
        string parms = GetCurrentParam();

        if (item_id != -1)
        {
            // Reset to -1 so the next request does not reuse this item id.
            h_item_id.Set("cbVal", "-1");

            SqlDataSource_units.SelectParameters["item_id"].DefaultValue = item_id.ToString();

            comboBox.DataSource = SqlDataSource_units;
            comboBox.DataBind();

        }
        else if (parms.Length > 0 && parms.Contains("|"))
        {

            string[] parms_m = parms.Split('|');

            if (parms_m[0] == "-1" && parms_m.Length > 2)
            {

                DB.fun db = define_db();
                Session["r_tr_id"] = "0";

                double r_price = db.get_item_price(parms_m[1], "0"
                      , int.Parse(Session["tr_type"].ToString()), false, Session["r_tr_id"].ToString(),
                    int.Parse(Session["tr_type"].ToString()), parms_m[2]);


                // The quantity sent to the client is fixed at 10.
                double qty = 10;


                comboBox.JSProperties["cpPrice"] = r_price;
                comboBox.JSProperties["cpQty"] = qty;

            }


        }





    }

    /// <summary>
    /// Returns -1 when the hidden value is missing or not numeric.
    /// </summary>
    private int GetCurrentItemId()
    {
        object value;

        if (h_item_id.TryGet("cbVal", out value))
        {

            if (is_number(value.ToString()))
            {

                return Convert.ToInt32(value);
            }
            return -1;
        }
        else

            return -1;
    }

    /// <summary>
    /// Reads the "cpVal" key, unlike the "cbVal" key used elsewhere on hf; returns an empty string
    /// when absent.
    /// </summary>
    private string GetCurrentParam()
    {
        object value;

        if (hf.TryGet("cpVal", out value))
        {
            return value.ToString();
        }
        else
            return "";
    }

    /// <summary>
    /// Seeds new rows with the session branch.
    /// </summary>
    protected void ASPxGridView1_InitNewRow(object sender, DevExpress.Web.Data.ASPxDataInitNewRowEventArgs e)
    {
        e.NewValues["br_id"] = br_id;


    }
    protected void ASPxGridView1_RowUpdating(object sender, ASPxDataUpdatingEventArgs e)
    {

        update_row(e.NewValues, e.Keys);


    }
    /// <summary>
    /// Unit and date editor errors are dropped so they never block a row. Only a non-numeric
    /// item_id raises an error, e.g. "abc:Not found", and it also sends the typed text to the
    /// client in cpCusName.
    /// </summary>
    protected void ASPxGridView1_RowValidating(object sender, ASPxDataValidationEventArgs e)
    {



        e.EditorPropertiesErrors.Remove(ASPxGridView1.Columns["unit_id"]);
        e.EditorPropertiesErrors.Remove(ASPxGridView1.Columns["item_date"]);


        DB.fun db = define_db();


        col_names.Clear();

        col_names.Add("item_id"); col_names.Add("unit_id");
        col_names.Add("qty");

        bool isvalidate_cols = true;

        if (!isvalidate_cols)
        {
            return;
        }




        if (e.NewValues["item_id"] == null || e.NewValues["unit_id"] == null)
        {
            return;
        }

        if(!is_number(e.NewValues["item_id"].ToString()))
        {
            e.Errors[ASPxGridView1.Columns["item_id"]] = e.NewValues["item_id"].ToString() + ":Not found";
            ASPxGridView1.JSProperties["cpHasErrors"] = true;

           ASPxGridView1.JSProperties["cpAddAccount"] = true;
            ASPxGridView1.JSProperties["cpCusName"] = e.NewValues["item_id"].ToString();

        }



    }
   

    //Flags
    void AddError(Dictionary<GridViewColumn, string> errors, GridViewColumn column, string errorText)
    {
        // Keeps the first error recorded for a column; later ones are ignored.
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
   





    #endregion



    /// <summary>
    /// A negative C2 total is taken as already included in C1. With C1=100, C2=-15, C3=4.567 and
    /// round 2, the result is (100-15)+15-4.57=95.43; with C2=15 it is 100+15-4.57=110.43.
    /// </summary>
    protected double GetTotalSummaryValue_total()
    {
        int round = get_web_conf("round");
        string[] vals = new string[] { GetTotalSummaryValue1().ToString()
                        , GetTotalSummaryValue2().ToString(), GetTotalSummaryValue3().ToString() };

        var total =( double.Parse(vals[1]) < 0 ? double.Parse(vals[0]) - Math.Abs(double.Parse(vals[1])) : double.Parse(vals[0]))  + Math.Abs(double.Parse(vals[1])) - Math.Round(double.Parse(vals[2]),round);

        return total;
    }

    /// <summary>
    /// Builds the same figures as GetTotalSummaryValue_total as display text. The total, tax and
    /// discount lines are skipped when their value prints as "0"; the net line is always appended.
    /// </summary>
    protected object GetTotalSummaryValue()
    {
        int round = get_web_conf("round");
        object res = Resources.Resource.total;
        string[] vals = new string[] { GetTotalSummaryValue1().ToString()
                        , GetTotalSummaryValue2().ToString(), GetTotalSummaryValue3().ToString() };

        if (vals[0] != "0")
            res += "= " + (double.Parse(vals[1]) < 0 ? double.Parse(vals[0]) - Math.Abs(double.Parse(vals[1])) : double.Parse(vals[0])).ToString();
        if (vals[1] !="0")
            res += "\n" + Resources.Resource.tax + "=   " + Math.Abs(double.Parse(vals[1])).ToString();

        if (vals[2] != "0")
            res += "\n" + Resources.Resource.discount + "   =  " + Math.Round(double.Parse(vals[2]),round);

        res += "\n" + Resources.Resource.net + "  =  " + (( double.Parse(vals[1]) < 0 ? double.Parse(vals[0]) - Math.Abs(double.Parse(vals[1])) : double.Parse(vals[0])) + Math.Abs(double.Parse(vals[1])) - Math.Round(double.Parse(vals[2]), round));
        return res;
    }

    /// <summary>
    /// First throws if no summary item has this tag. The absolute value hides the sign of the C1
    /// total.
    /// </summary>
    protected object GetTotalSummaryValue1()
    {
        ASPxSummaryItem item = ASPxGridView1.TotalSummary.First(i => i.Tag == "C1_Sum");

        var summary_val = Math.Abs(double.Parse(ASPxGridView1.GetTotalSummaryValue(item).ToString()));
        return summary_val;

    }
    /// <summary>
    /// Unlike C1 and C3, the sign is kept, because the total formulas branch on a negative C2.
    /// </summary>
    protected object GetTotalSummaryValue2()
    {
        ASPxSummaryItem item = ASPxGridView1.TotalSummary.First(i => i.Tag == "C2_Sum");

        var summary_val = double.Parse(ASPxGridView1.GetTotalSummaryValue(item).ToString());
        return summary_val;

    }

    protected object GetTotalSummaryValue3()
    {
        ASPxSummaryItem item = ASPxGridView1.TotalSummary.First(i => i.Tag == "C3_Sum");

        var summary_val = Math.Abs(double.Parse(ASPxGridView1.GetTotalSummaryValue(item).ToString()));
        return summary_val;

    }

    /// <summary>
    /// Re-evaluated on each load, so the button reappears once editing ends.
    /// </summary>
    protected void btnAdd_Load(object sender, EventArgs e)
    {
        // Make the button invisible within this method.
        (sender as ASPxButton).Visible = !ASPxGridView1.IsEditing;
    }
    protected void btnRefresh_Load(object sender, EventArgs e)
    {
        // Make the button invisible within this method.
        (sender as ASPxButton).Visible = !ASPxGridView1.IsEditing;
    }

    protected void ASPxGridView1_ParseValue(object sender, ASPxParseValueEventArgs e)
    {
    }
    protected void ASPxGridView1_StartRowEditing(object sender, ASPxStartRowEditingEventArgs e)
    {
    }
    protected void amount_ButtonClick(object source, ButtonEditClickEventArgs e)
    {

    }
    protected void ASPxFormLayout1_DataBinding(object sender, EventArgs e)
    {

    }
    /// <summary>
    /// Shows the bound fund_name value as the link text and leaves the link with no target.
    /// </summary>
    protected void ASPxFormLayout1_LayoutItemDataBound(object sender, LayoutItemDataBoundEventArgs e)
    {
        if (e.LayoutItem.FieldName.Equals("fund_name"))
        {
            ASPxHyperLink fund_name_link = e.LayoutItem.GetNestedControl() as ASPxHyperLink;
            fund_name_link.Text = e.NestedControlValue.ToString();

            fund_name_link.NavigateUrl = "";

        }
    }

    protected void ASPxPager1_PageIndexChanged(object sender, EventArgs e)
    {
    }





    protected void ASPxGridView1_CustomCallback(object sender, ASPxGridViewCustomCallbackEventArgs e)
    {

    }

    /// <summary>
    /// Only the price, quantity and line total columns go through the base format_number; other
    /// columns keep their default text.
    /// </summary>
    protected void ASPxGridView1_CustomColumnDisplayText(object sender, ASPxGridViewColumnDisplayTextEventArgs e)
    {

        if (e.Column.FieldName == "item_price"  || e.Column.FieldName == "qty" || e.Column.FieldName == "item_total")
        {
            
            e.DisplayText = format_number(e.Value);
           
        }
    }
}
