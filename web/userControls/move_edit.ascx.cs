/*
 * Handles the editing of one inventory document that has a source branch (`br_name`) and a
 * destination branch (`to_br_name`). Each document is saved as a `bills` row with `tr_type` 3 and
 * `bill_transactions` lines. Grid rows are never written straight to the document: batch edits
 * insert, update and delete rows in `items_temp`, keyed by the session id and user. Saving copies
 * those staged rows into `bill_transactions` in the same transaction that writes the header.
 * Session keys `move_tr_id` (the open bill, empty for a new one) and `tr_type`, plus the `hf_opt`
 * marker ("1" new, "2" editing), carry state between requests. After the first page load, client
 * commands arrive as callback parameter codes and are dispatched by the callback panel handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Web;
using DevExpress.Web.Bootstrap;
using DevExpress.Web.Data;

public class userControls_move_edit : mohaseb.ControlBase
{
    protected System.Web.UI.ScriptManager ScriptManager1;
    protected BootstrapCallbackPanel ASPxCallbackPanel1;
    protected BootstrapTextBox h_comp_id;
    protected BootstrapFormLayout ASPxFormLayout1;
    protected BootstrapSpinEdit ASPxFormLayout1_E1;
    protected BootstrapComboBox br_name;
    protected SqlDataSource SqlDataSource_branches;
    protected BootstrapComboBox to_br_name;
    protected SqlDataSource SqlDataSource_branches_to;
    protected BootstrapSpinEdit amount;
    protected BootstrapDateEdit date_;
    protected BootstrapSpinEdit doc_ref_no;
    protected BootstrapTextBox remarks;
    protected BootstrapTextBox tr_id;
    protected ASPxHiddenField h_item_id;
    protected SqlDataSource SqlDataSource_tax;
    protected BootstrapGridView ASPxGridView1;
    protected BootstrapGridViewCommandColumnCustomButton item_help;
    protected SqlDataSource SqlDataSource_accounts;
    protected BootstrapButton btn_add;
    protected BootstrapButton btn_delete;
    protected BootstrapButton btn_print;
    protected userControls_footer_bill footer_bill;
    protected userControls_add_cash_account add_cash_account;
    protected userControls_add_account add_account;
    protected userControls_add_item add_item;
    protected ASPxHiddenField hf;
    protected ASPxHiddenField hf_opt;
    protected ASPxHiddenField hf_tr_type;
    protected ASPxHiddenField hf_end_date;
    protected SqlDataSource SqlDataSource_gv;
    protected SqlDataSource SqlDataSource_items;
    protected SqlDataSource SqlDataSource_units;
    protected SqlDataSource SqlDataSource1;
    protected SqlDataSource SqlDataSource_end_date;

    /// <summary>
    /// Placeholder values only; `Page_Load` replaces them from Session on each request before
    /// anything formats them into SQL text.
    /// </summary>
    string comp_id = "0", user_id = "1", br_id = "0";
    string sql_search = @"
        select a.id,a.acc_id,a.doc_ref_no,a.acc_parent,a.phone
        from(
        select a.id,a.id_no as acc_id, acc_p_id::text order_id ,a.id order_id2,name doc_ref_no,acc_p_id::text parent_id,
                (select b.name from account_tree b where b.id = a.acc_p_id ) acc_parent, 1 acc_type,COALESCE(gsm,'') phone,
        a.email,a.address address
                from customers a
                where a.comp_id={0} and a.acc_p_id::text not like '211%'
      
        ) as a";
    /// <summary>
    /// Cleared and refilled with three column names on each `RowValidating` call, so it never
    /// accumulates entries across rows.
    /// </summary>
    List<string> col_names = new List<string>();

    /// <summary>
    /// Doubles each single quote so a value can sit inside the quoted literals of the formatted
    /// SQL, e.g. it's becomes it''s; null stays null, which `string.Format` renders as an empty
    /// string.
    /// </summary>
    private static object escape_sql(object value)
    {
        return value == null ? null : (object)value.ToString().Replace("'", "''");
    }
    /// <summary>
    /// Session must already hold `comp_id`, `user_id` and `br_id`; calling `ToString` on a missing
    /// key throws, so this needs to run only after login has filled them.
    /// </summary>
    private void get_user_info()
    {
        reset_sessions_info();
        comp_id = Session["comp_id"].ToString();
        user_id = Session["user_id"].ToString();
        br_id = Session["br_id"].ToString();
    }
    /// <summary>
    /// Runs on every request, including grid and panel callbacks, so the user fields are refreshed
    /// and the permission checked before any handler uses them.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        get_user_info();
        VerifyPermission(6);

        if (!IsPostBack)
        {
            
            get_user_info();
            VerifyPermission(6);
            


            // An `id` query string always starts from a blank document: clearing `move_tr_id` here
            // sends control into the new-document branch below.
            if (Request.QueryString["id"] != null)
            {
                Session["move_tr_id"] = "";
                Session["tr_type"] = 3;
            }
            // A non-empty `move_tr_id` means a saved bill is open: its lines are copied into the
            // staging table and the form data source is pointed at that bill before binding.
            if (Session["move_tr_id"] != null && Session["move_tr_id"].ToString().Length > 0)
            {
                tr_id.Text = Session["move_tr_id"].ToString();

                get_temp_TRS(Session["session_id"].ToString(), comp_id, user_id, tr_id.Text);

                // The parameters must be set before `DataBind`, otherwise the form layout would be
                // filled from whatever the data source last selected.
                SqlDataSource1.SelectParameters["tr_id"].DefaultValue = Session["move_tr_id"].ToString();
                SqlDataSource1.SelectParameters["tr_type"].DefaultValue = Session["tr_type"].ToString();
                ASPxFormLayout1.DataBind();
                reset_fields(false);
            }else 
            {
                // New document path: staging rows are cleared, and `reset_fields(true)` then sets
                // defaults and picks the next document number.
                Session["tr_type"] = 3;
                reset_table();
                
                ASPxFormLayout1.DataBind();
                reset_fields(true);
            }
            // Needs `br_name` to hold a numeric value; in the new-document path `reset_fields` has
            // just defaulted it to the session branch when it was empty.
            update_item_qty();
            this.Page.Title = "تحويل مخزني";
            

            // The configuration value "25" switches on the per-row date column; the same flag is
            // passed to the balance calculation and to the client through `hf_end_date`.
            if (get_sys_conf("25") == "1")
            {
               
                ASPxGridView1.Columns["item_date"].Visible = true;
            }
        }
        // Set on every request, not only the first, so client script still sees the type and the
        // date flag after callbacks.
        if (Session["tr_type"] != null)
        {
            hf_tr_type.Set("cbVal", Session["tr_type"]);
            hf_end_date.Set("cbVal", get_sys_conf("25"));
        }

    }
    protected void Page_Init(object sender, EventArgs e)
    {
        // Done in `Page_Init` so the grid behaviour is in place before view state and load events
        // use the grid.
        GridViewFeaturesHelper.SetupGlobalGridViewBehavior(this.ASPxGridView1, "", false);
    }
    private void update_item_qty()
    {
        // A bill id of 0 is passed when no saved bill is open. The result is kept in
        // `Session["item_balance"]`, and `int.Parse` on `br_name.Value` throws if the source
        // branch is empty.
        DB.fun c = define_db();
        int tr_id_ = 0; bool array_update = false;
        if (Session["move_tr_id"] != null && Session["move_tr_id"].ToString() != "")
        {
            tr_id_ = int.Parse(Session["move_tr_id"].ToString());
        }
        Session["item_balance"] = c.update_item_qty_balance(tr_id_, 0, int.Parse(br_name.Value.ToString()), 1, false, array_update, Session["user_id"].ToString(), Session["session_id"].ToString(),get_sys_conf("25") == "1");
      

    }
    /// <summary>
    /// The argument b is true when a saved bill is open and false for a new document. Besides
    /// button visibility, it decides the `hf_opt` value that `bill_save` later reads.
    /// </summary>
    public void hide_controls(bool b)
    {
        // These first assignments are only defaults. For b true each button is then set from the
        // edit, delete and view permission flags; for b false only `btn_add` is reset from the add
        // flag, so delete and print stay hidden.
        btn_add.ClientVisible = true;

        btn_delete.ClientVisible = b;
        btn_print.ClientVisible = b;
        
        btn_add.UseSubmitBehavior = false;

       
        
        btn_delete.UseSubmitBehavior = false;
        btn_print.UseSubmitBehavior = false;
      
       
        if(b)
            remarks.Focus();
        if (b)
        {
          
            btn_add.ClientVisible = pageEdit;
            btn_delete.ClientVisible = pageDelete;
            btn_print.ClientVisible = pageView;
        }
        else
        {
          
            btn_add.ClientVisible =pageAdd;
        }

        // `bill_save` takes the update path only when this marker is "2" and `move_tr_id` is set;
        // "1" always leads to an insert.
        if (!b)
            hf_opt.Set("cbVal", "1");
        else
        {
            hf_opt.Set("cbVal", "2");
        }
    }
    private void reset_table()
    {
        DB.fun c = define_db();

        // Removes every staged row of the current session that `check_user` accepts for this user,
        // so the grid starts empty.
        String SQL = String.Format(@"delete from items_temp where check_user(user_id,{0}) and session_id='{1}' ", user_id, Session["session_id"]);
        
        c.excute_query_update_del(SQL);
       
    }
    /// <summary>
    /// Replaces the staging rows of this session with the lines of bill `tr_id_`. The delete and
    /// the insert run through one `ExecuteTransaction` call, so the grid shows exactly the saved
    /// lines afterwards.
    /// </summary>
    private void get_temp_TRS(string session_id, string comp_id_, string user_id_, string tr_id_)
    {

        reset_table();

        DB.fun c = define_db();

        string SQL = String.Format(@"delete from items_temp where  session_id='{1}' 
and check_user(user_id,{2}) ", tr_id_, session_id, user_id_);
        // The staged price is `cost_price` plus `sls_u_price` of the saved line. For example, 5
        // and 2 stage as 7, and `bill_save` later writes the staged price back into `cost_price`,
        // giving 7.
        string sql1 = string.Format(@"
insert into items_temp(item_id,item_type_id,qty,qty_t,qty_pr,price,curr_id,remark,unit_id,u_val,
base_unit,tax_id,t_val,discount_id,d_val,e_date,session_id,user_id)
             select item_id,item_type_id,qty,qty_t,qty_pr,cost_price+sls_u_price,curr_id,remark,unit_id,u_val,
base_unit,tax_id,t_val,discount_id,d_val,e_date,'{2}','{3}'
             from bill_transactions 
where bill_id={0}  ", tr_id_, comp_id_, session_id, user_id_);
        c.ExecuteTransaction(new string[] {SQL, sql1 });

    }
    /// <summary>
    /// For a new document it clears the open bill and its staging rows, fills defaults and takes a
    /// fresh number. For an open bill it only switches the buttons and keeps the bound values.
    /// </summary>
    private void reset_fields(bool isNew)
    {
        if (isNew)
        {
            Session["move_tr_id"] = "";
            reset_table();
        }
        hide_controls(!isNew);
        DB.fun c = define_db();
        h_comp_id.Text = comp_id;

       
        if (isNew)
        {
            // Keeps a date the user already chose and falls back to today only when the editor is
            // empty; the source branch likewise defaults to the session branch.
            date_.Value = date_.Value == null ? System.DateTime.Now.Date : date_.Value;
            amount.Text = "";
            tr_id.Text = "";
            remarks.Text = "";
            br_name.Value = br_name.Value == null ? br_id : br_name.Value;
            if (to_br_name.Items.Count > 0)
                to_br_name.SelectedIndex = 0;
        }

        if (doc_ref_no.Text.Length == 0)
            doc_ref_no.Focus();
        // The type is forced back to 3 because the document number query and the save statements
        // read it from Session.
        Session["tr_type"] = 3;
       
       if(isNew)
        set_doc_no(isNew);
    }
    private void set_doc_no(bool force_update)
    {
        DB.fun c = define_db();

        // The next number is the largest `bill_no2` of this company and type plus one; for
        // existing numbers 7 and 12 it gives 13.
        string next_no = c.excute_query(string.Format("select max(COALESCE(bill_no2,0)::numeric)+1  from bills where comp_id={0} and tr_type={1}", comp_id, Convert.ToInt64(Session["tr_type"])));

        // With no matching bills, max returns SQL null and null plus one stays null, so the text
        // falls back to "1".
        doc_ref_no.Text = (next_no == null || next_no.Length == 0) ? "1" : next_no;

        // `tr_id` gets the same number when it is empty or the caller forces it; the single bar
        // evaluates both sides but acts as a plain or here.
        if ((tr_id.Text.Length == 0) | (force_update == true))
            tr_id.Text = (next_no == null || next_no.Length == 0) ? "1" : next_no;
    }
    private int insert_row(System.Collections.Specialized.OrderedDictionary NewValues)
    {
       
       
        // Returning 0 skips the row without error; `ASPxGridView1_BatchUpdate` treats a result
        // above 0 as a stored row.
        if (NewValues["item_id"] == null || NewValues["unit_id"] == null || NewValues["qty"] == null)
        {
            return 0;
        }
        DB.fun c = define_db();

        // `string.Format` reads this array by position, so the index of each entry must match the
        // placeholder in the template. Quantity is made positive, so "-3" is stored as 3. The date
        // becomes an unquoted SQL expression or the word null.
        object[] values = new object[]{Convert.ToInt64(NewValues["item_id"]), escape_sql(NewValues["unit_id"]), Math.Abs(double.Parse(NewValues["qty"].ToString()))
                    , 0, escape_sql(NewValues["remark"]), 0, 0, comp_id, 0, 0, user_id,Session["session_id"]
                ,0,(NewValues["item_date"] == null|| NewValues["item_date"].ToString().Length==0) ? "null": "date('" + Convert.ToDateTime(NewValues["item_date"]).ToString("yyyy-MM-dd") + "')"};
        // The unit arrives as a name and is resolved to an id through `units`. Its conversion
        // value comes from `unit_item` for that item and unit, and `base_unit` comes from the
        // item's own unit. `qty_t` and `qty_pr` repeat the entered quantity.
        string SQL7 = string.Format(@"insert into items_temp(item_id,item_type_id,qty,qty_t,curr_id,remark,unit_id,u_val,
base_unit,qty_pr,e_date,
user_id,session_id)
            values('{0}',(select item_type_id from items where id='{0}'),'{2}','{2}'

,'{12}','{4}',(select id from units where name='{1}')
            ,(select u_val from unit_item where item_id='{0}' and unit_id=(select id from units where name='{1}')),
(select unit_id from items where id={0}),{2},{13},
{10},'{11}')", values);

        int result = c.excute_query_update_del(SQL7);

        return result;
    }
    /// <summary>
    /// The staged row is found by its `no_` column, matched against the grid key at index 16, and
    /// limited to this session and user. Rows staged by other sessions are never touched.
    /// </summary>
    private int update_row(System.Collections.Specialized.OrderedDictionary NewValues, System.Collections.Specialized.OrderedDictionary Keys)
    {
        
         

        if (NewValues["item_id"] == null || NewValues["unit_id"] == null || NewValues["qty"] == null)
        {
            return 0;
        }
        DB.fun c = define_db();

        // Indexes 13 to 15 are blank fillers that keep the key at 16 and the date expression at
        // 17, where the template expects them.
        object[] values = new object[]{Convert.ToInt64(NewValues["item_id"]), escape_sql(NewValues["unit_id"]), Math.Abs(double.Parse(NewValues["qty"].ToString()))
                    , 0, escape_sql(NewValues["remark"]), 0, 0, comp_id, 0, 0, user_id,Session["session_id"]
         ,0,"","","" ,
                    Convert.ToInt64(Keys["id"])
                ,(NewValues["item_date"] == null|| NewValues["item_date"].ToString().Length==0) ? "null": "date('" + Convert.ToDateTime(NewValues["item_date"]).ToString("yyyy-MM-dd") + "')"
        };

    
        string SQL8 =string.Format(@"update items_temp set item_id='{0}',
item_type_id=(select item_type_id from items where id='{0}'),
unit_id=(select id from units where name='{1}'),qty={2},qty_t={2},qty_pr={2},

remark='{4}',
u_val=(select u_val from unit_item where item_id={0} 
and unit_id=(select id from units where name='{1}')
)
,curr_id={12}
,e_date={17}
,user_id='{10}',session_id='{11}'

where no_='{16}' and session_id='{11}' and user_id={10};", values);

  

        int result = c.excute_query_update_del(SQL8);

        return result;
    }
    private int delete_row(System.Collections.Specialized.OrderedDictionary NewValues, System.Collections.Specialized.OrderedDictionary Keys)
    {

        // Without a key nothing is deleted and 0 is returned.
        if (Keys["id"] == null)
        {
            return 0;
        }
        DB.fun c = define_db();

        object[] values = new object[]{null, null, null
                    , null, null, null, null, null, null, null, user_id,Session["session_id"]
                , Convert.ToInt64(NewValues["id"])
        };


        // Limited by session id and user, so only this session's staged rows can be removed.
        string SQL8 = string.Format(@"delete from  items_temp  where no_='{12}' and session_id='{11}'
        and user_id={10};", values);




        int result = c.excute_query_update_del(SQL8);

        return result;
    }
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
    /// Tries the direct `FindControl` lookup of the parent first, then searches each child depth
    /// first. It returns the first match, or null when no control in the tree has that id.
    /// </summary>
    public Control FindControlDeep(Control parent, string id)
    {
        Control search = parent.FindControl(id);
        if (search == null)
        {
            for (int i = 0; i < parent.Controls.Count; i++)
            {
                search = FindControlDeep(parent.Controls[i], id);
                if (search != null)
                    break;
            }
        }

        return search;
    }
    /// <summary>
    /// An empty text leaves the client properties unset, so the client receives no request to open
    /// the screen.
    /// </summary>
    private void add_account_screen(String doc_ref_no_add)
    {
        
        if (doc_ref_no_add.Length == 0) { return; }
        // `JSProperties` values reach the client script with the callback response, where they can
        // be read to open the matching add screen.
        ASPxCallbackPanel1.JSProperties["cp_add_account"] = doc_ref_no_add;
        ASPxCallbackPanel1.JSProperties["cp_comp_id"] = comp_id;
    }
    private void add_item_screen(String doc_ref_no_add)
    {

        if (doc_ref_no_add.Length == 0) { return; }
        ASPxCallbackPanel1.JSProperties["cp_add_item"] = doc_ref_no_add;
        ASPxCallbackPanel1.JSProperties["cp_comp_id"] = comp_id;
    }
    protected void ASPxGridView1_RowDeleted(object sender, ASPxDataDeletedEventArgs e)
    {
        refresh_gv();
    }
    
    private void update_title()
    {

        // A missing type or type "1" sets the two captions; any other value is overwritten with 3.
        if (Session["tr_type"]==null ||Session["tr_type"].ToString() == "1")
        {
        ASPxFormLayout1.FindItemOrGroupByName("form_title").Caption = "فاتورة بيع";
        
            ASPxFormLayout1.FindItemOrGroupByName("l_cus_name").Caption = "العميل";
        }else {

            Session["tr_type"] = 3;
            
        }
            
    }

    

    private void update_doc_total(Boolean new_p_id)
    {
        DB.fun c = define_db();

    }
    private void bill_save()
    {
        DB.fun c = define_db();
        // A failed licence check redirects the callback to the contact page before anything is
        // written.
        if (!c.check_lisence())
        {
            DevExpress.Web.ASPxWebControl.RedirectOnCallback("/pages/contact_us.aspx");
            return;
        }

        // With no visible staged rows nothing is saved and neither `cp_bill_succ` nor `cp_error`
        // is set for the client.
        if (ASPxGridView1.VisibleRowCount == 0 )
        {
            return;
        }

        Boolean update_array = hf_opt.Get("cbVal").ToString() == "1";

        // Positional arguments for the templates below: 1 is the absolute C1 summary, 2 the
        // escaped remarks, 3 the document number, and 4 the date text. Index 6 is the destination
        // branch, 8 and 9 the session and user, 10 the company, and 12 the type. Index 17 is the
        // currency 0, 18 the source branch, 20 the bill number 0, and 21 the bill id filled below.
        object[] values = new object[]{tr_id.Text,
                                            GetTotalSummaryValue1(),
                                            escape_sql(remarks.Text),doc_ref_no.Text,date_.Text,
                                            null,  to_br_name.Value,
                                            null, Session["session_id"],
                                            user_id,comp_id,user_id,
                                            Convert.ToInt64(Session["tr_type"]),
                                            Math.Abs(double.Parse(GetTotalSummaryValue2().ToString()))
                                            , null, null, null, 0, br_name.Value, null
                                            , 0, null
        };

        int result = 0;
        //-----حفظ
        if (hf_opt.Get("cbVal").ToString() == "2" && (Session["move_tr_id"] != null) && Session["move_tr_id"].ToString() != "")
        {
            //UPDATE
            values[21] = Session["move_tr_id"];
          
            // The update rewrites the header, deletes all old lines and re-inserts the staged
            // lines. All three statements go to one `ExecuteTransaction` call. For a type other
            // than "3" the third entry is an empty string and no lines are re-inserted.
            string SQL4 = string.Format(@"update bills set date_=date('{4}')
,amount={1},tran_status=2,to_br_id={6},
bill_no2='{3}',remarks='{2}',curr_id={17},br_id={18},
bill_no={20} ,user_id={11}
where id={21}", values);
            string SQL5 = string.Format(@"delete from bill_transactions where bill_id={21}", values);

            string SQL3 = "";
            if (Session["tr_type"].ToString() == "3")
            {
                SQL3 = string.Format(@"insert into bill_transactions(bill_id,item_id,item_type_id,
qty,qty_t,qty_pr,cost_price,curr_id,remark,unit_id,u_val,base_unit,tax_id,t_val,discount_id,d_val,e_date)
select {21},item_id,item_type_id,
qty,qty_t,qty_pr,price,curr_id,remark,unit_id,u_val,base_unit,tax_id,t_val,discount_id,d_val,e_date
 from items_temp where session_id='{8}' and user_id='{9}' ", values);
            }

            result = c.ExecuteTransaction(new string[] { SQL4, SQL5, SQL3 });
        }
        else
        {
            //insert
            values[21] = c.excute_query("select COALESCE(max(id),0) +1  from bills ");
          
            string ssql = string.Format(@"insert into bills(id,tr_type,date_,amount,tran_status,
to_br_id,bill_type,bill_no2,remarks,curr_id,br_id,bill_no,comp_id,user_id) 
values({21},{12},date('{4}'),{1}
,'2',{6},0,'{3}','{2}',{17},{18},
{20},{10},{11})", values);
            string ssql2 = "";
            if (Session["tr_type"].ToString() == "3")
            {
                ssql2 = string.Format(@"insert into bill_transactions(bill_id,item_id,item_type_id,
qty,qty_t,qty_pr,cost_price,curr_id,remark,unit_id,u_val,base_unit,tax_id,t_val,discount_id,d_val,e_date)
select {21},item_id,item_type_id,
qty,qty_t,qty_pr,price,curr_id,remark,unit_id,u_val,base_unit,tax_id,t_val,discount_id,d_val,e_date
 from items_temp where session_id='{8}' and user_id='{9}' ", values);
                
            }

            result = c.ExecuteTransaction(new string[] {ssql, ssql2  });
        }
        // On success the form is reset to a new document, the grid rebinds, and the stock balances
        // are recalculated, so the next entry starts clean.
        if (result > 0)
        {
            ASPxCallbackPanel1.JSProperties["cp_bill_succ"] = true;
            tr_id.Text = "";
            reset_fields(true);
            refresh_gv();
            get_user_info();
            update_item_qty();
        }else
            ASPxCallbackPanel1.JSProperties["cp_error"] = true;

        // This redirect runs whether or not the save succeeded.
        if (Context.Items["prevPage"] != null)
        {
            DevExpress.Web.ASPxWebControl.RedirectOnCallback(Context.Items["prevPage"].ToString());
        }

    }
    
    private void bill_delete()
    {
        DB.fun c = define_db();
        if (!c.check_lisence())
        {
            DevExpress.Web.ASPxWebControl.RedirectOnCallback("/pages/contact_us.aspx");
            return;
        }

        if (ASPxGridView1.VisibleRowCount == 0)
        {
            return;
        }

        // Index 0 is the bill id taken from `tr_id`, so `long.Parse` throws when the field is
        // empty. Indexes 6, 9 and 10 hold the type, user and company that limit both deletes.
        object[] params_ = new object[]{long.Parse(tr_id.Text),
                                            GetTotalSummaryValue(),
                                            remarks.Text,doc_ref_no.Text,date_.Text,
                                            
                                            "-3"
                                            ,Convert.ToInt64(Session["tr_type"])
                                            , "0",Session["session_id"],
                                            user_id,comp_id
        };


        // Lines are removed before the header because their filter checks the header row through
        // exists. Once the header is gone, that test would match no lines.
        string SQL2 = string.Format(@"delete from bill_transactions 
where bill_id={0} and exists(select 1 from bills b where b.id=bill_transactions.bill_id and b.comp_id='{10}' and b.tr_type={6} and check_user(b.r_user_id,{9}))
", params_);

        string SQL4 = string.Format(@"delete from bills 
where id={0} and comp_id='{10}'  and tr_type={6} and check_user(r_user_id,{9})
", params_);

        int result = c.ExecuteTransaction(new string[] { SQL2, SQL4 });



        if (result > 0)
        {
            tr_id.Text = "";
            reset_fields(true);
            refresh_gv();
        }

    }

    private void restore_fund_name()
    {
        object cbVal = null;
        if (hf.Contains("cbVal"))
        {

            cbVal = hf.Get("cbVal");

        }

    }
    /// <summary>
    /// Dispatches client commands by parameter string. "-200" shows edit-mode buttons and "-300"
    /// reapplies the form without clearing it. "1" saves, "-1" deletes, and "2", "3" and "4" go to
    /// the total update, with "4" also renumbering. "5" prepares printing and "7" reloads
    /// destination branches. Any other text that is not a number and matches no item opens the
    /// add-item screen. An empty parameter does nothing.
    /// </summary>
    protected void ASPxCallbackPanel1_Callback(object sender, CallbackEventArgsBase e)
    {
        restore_fund_name();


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
                bill_save();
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
                // When `hf` has no `cbVal` the branch does not return and nothing else runs for
                // "3".
                if (hf.Get("cbVal") != null)
                {
                    update_doc_total(false);
                    return;
                }
            }
            else if (e.Parameter.Equals("4"))
            {
                set_doc_no(true);
                update_doc_total(true);
                return;
            }else if (e.Parameter.Equals("5"))
            {
               
                // The looked-up bill id is left in Session so the print page can read it. The
                // client is told through `cp_redirect` and `cp_redirect_url` to navigate there.
                Session["move_tr_id"] = define_db().excute_query("select id from bills where id=" + long.Parse(tr_id.Text) + " and comp_id=" + comp_id + " and tr_type=3 and check_user(r_user_id," + user_id + ")");
                Session["tr_type"] = 3;
                ASPxCallbackPanel1.JSProperties["cp_redirect"] = true;
                ASPxCallbackPanel1.JSProperties["cp_redirect_url"] ="print_move.aspx";
                return;
            }
            else if (e.Parameter.Equals("7"))
            {
                // The destination list is rebound and its first entry selected, then the balances
                // are recalculated for the branch now in `br_name`.
                to_br_name.DataBind();
                if(to_br_name.Items.Count>0)
                to_br_name.SelectedIndex = 0;
                update_item_qty();
                return;
            }else
            {
                if (!is_number(e.Parameter) && check_item_exist(e.Parameter, comp_id) == 0)
                {

                    add_item_screen(e.Parameter);
                    return;
                }
            }
         
        }


    }

    protected void account_money_ButtonClick(object source, ButtonEditClickEventArgs e)
    {


    }
    protected void CancelEditing(System.ComponentModel.CancelEventArgs e)
    {
        // Cancelling both the event and the grid edit leaves the row unchanged and closes the
        // editor.
        e.Cancel = true;

        ASPxGridView1.CancelEdit();
    }
    /// <summary>
    /// Processes a whole client batch against the staging table, in order: deletes, then inserts,
    /// then updates. `result` keeps only the value of the last operation.
    /// </summary>
    protected void ASPxGridView1_BatchUpdate(object sender, ASPxDataBatchUpdateEventArgs e)
    {
        restore_fund_name();
       
        Boolean update_array = false;
        DB.fun c = define_db();
       
        BootstrapGridView gv = sender as BootstrapGridView;
        int result = 0;
        foreach (var args in e.DeleteValues)
            result = delete_row(args.Values, args.Keys);
        // If row validation flagged an unknown item, the batch stops here with `Handled` false,
        // before any insert or update is stored.
        if (gv.JSProperties.ContainsKey("cpHasErrors") && (bool)gv.JSProperties["cpHasErrors"] == true)
        {
            e.Handled = false;
            return;
        }
        foreach (var args in e.InsertValues)
        {
            result = insert_row(args.NewValues);
            if (result > 0)
            {
                // After a stored insert the grid moves to its last page, where the new staged row
                // is expected to appear.
                ASPxGridView1.PageIndex = ASPxGridView1.PageCount - 1;
            }
            gv.JSProperties["cpHasChnage"] = true;
            update_array = true;
        }
        foreach (var args in e.UpdateValues)
            result = update_row(args.NewValues, args.Keys);

        if (update_array)
        {
            gv.JSProperties["cpNew"] = true;

            update_array = false;
        }
        // Marking the batch handled stops the grid from running its own data-source operations for
        // the same edits. The balances are then refreshed for the changed rows.
        e.Handled = true;
        update_item_qty();
        get_user_info();
    }
    protected void ASPxGridView1_CellEditorInitialize(object sender, ASPxGridViewEditorEventArgs e)
    {
    }
    protected void OnInit_unit(object sender, EventArgs e)
    {
    }
    protected void OnItemRequestedByValue(object source, DevExpress.Web.ListEditItemRequestedByValueEventArgs e)
    {
        if (e.Value == null) return;

        // Only numeric values rebind the combo; anything else leaves its items as they are.
        int value = 0; if (!Int32.TryParse(e.Value.ToString(), out value)) return;
        DevExpress.Web.ASPxComboBox cmb = source as DevExpress.Web.ASPxComboBox;
        cmb.DataBind();
    }
    /// <summary>
    /// Serves two client requests. A numeric item id in `h_item_id` binds the combo to that item's
    /// units. Otherwise an `hf` value of at least three bar-separated parts starting with "-1"
    /// returns a price for part 1 and part 2 in `cpPrice`, with a fixed quantity of 10 in `cpQty`.
    /// </summary>
    protected void OnItemsRequestedByFilterCondition(object source, DevExpress.Web.ListEditItemsRequestedByFilterConditionEventArgs e)
    {
        DevExpress.Web.ASPxComboBox cmb = source as DevExpress.Web.ASPxComboBox;
        int item_id = GetCurrentItemId();
        string CurrentParam = GetCurrentParam();
        if (item_id != -1)
        {
            // Resetting the hidden id to "-1" makes the next request read -1 from
            // `GetCurrentItemId`, so it falls through to the price mode unless the client sets a
            // new item id.
            h_item_id.Set("cbVal", "-1");
            SqlDataSource_units.SelectParameters["item_id"].DefaultValue = item_id.ToString();
            cmb.DataSource = SqlDataSource_units;
            cmb.DataBind();
            return;
        }
        if (CurrentParam.Length > 0 && CurrentParam.Contains("|"))
        {
            // For a parameter "-1|15|2", `values[1]` is "15" and `values[2]` is "2"; with fewer
            // than three parts no price is sent.
            String[] values = CurrentParam.Split('|');
            if (values[0] == "-1" && values.Length > 2)
            {

                DB.fun cc = define_db();
                // `r_tr_id` is set to "0" just before the price lookup, which reads it back from
                // Session.
                Session["r_tr_id"] = "0";
                double p = cc.get_item_price(values[1], "0", int.Parse(Session["tr_type"].ToString()), false, Session["r_tr_id"].ToString(), int.Parse(Session["tr_type"].ToString()), values[2]);
                double qty = 10;
                cmb.JSProperties["cpPrice"] = p;
                cmb.JSProperties["cpQty"] = qty;
            }

            return;

        }

    }
    private int GetCurrentItemId()
    {
        // Returns -1 when the hidden field has no `cbVal` or holds non-numeric text.
        object val = null;
        if (h_item_id.TryGet("cbVal", out val))
        {
            if (is_number(val.ToString()))
                return Convert.ToInt32(val);
            else
                return -1;
        }
        return -1;
    }
    private string GetCurrentParam()
    {
        object val = null;
        // Reads the key `cpVal`, not the `cbVal` key used by the other hidden-field reads; a
        // missing key gives an empty string.
        if (hf.TryGet("cpVal", out val))
        {
            return val.ToString();
        }
        return "";
    }
    protected void ASPxGridView1_InitNewRow(object sender, DevExpress.Web.Data.ASPxDataInitNewRowEventArgs e)
    {
        // New grid rows start with the current session branch.
        e.NewValues["br_id"] = br_id;

    }
    protected void ASPxGridView1_RowUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
    {
        update_row(e.NewValues, e.Keys);

    }
    protected void ASPxGridView1_RowValidating(object sender, DevExpress.Web.Data.ASPxDataValidationEventArgs e)
    {
        // Editor errors on the unit and date columns are dropped, so only the checks below can
        // block a row.
        e.EditorPropertiesErrors.Remove(ASPxGridView1.Columns["unit_id"]);
       
        e.EditorPropertiesErrors.Remove(ASPxGridView1.Columns["item_date"]);

        DB.fun c = define_db();
       
        col_names.Clear();
        col_names.Add("item_id");
       
        col_names.Add("unit_id");
        col_names.Add("qty");

        Boolean validate = true;
        if (!validate) return;

        // Rows without an item or unit pass without further checks.
        if (e.NewValues["item_id"] == null || e.NewValues["unit_id"] == null) { return; }
        if (!is_number(e.NewValues["item_id"].ToString()))
        {
            // Text that is not an item number is reported on the item column. `cpHasErrors` makes
            // `ASPxGridView1_BatchUpdate` stop, and `cpAddAccount` with `cpCusName` passes the
            // typed text to the client.
            e.Errors[ASPxGridView1.Columns["item_id"]] = e.NewValues["item_id"].ToString() + ":Not found";
            
            ASPxGridView1.JSProperties["cpHasErrors"] = true;
            ASPxGridView1.JSProperties["cpAddAccount"] = true;
            ASPxGridView1.JSProperties["cpCusName"] = e.NewValues["item_id"].ToString();


        }




    }

    private void AddError(Dictionary<GridViewColumn, string> errors, GridViewColumn column, string errorText)
    {
        // Keeps the first message for a column and ignores later ones.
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
    /// C1 and C3 are absolute, while C2 keeps its sign, and a negative C2 is first taken from C1.
    /// For C1 100, C2 -15, C3 4.567 and round 2: 100 - 15 + 15 - 4.57 = 95.43. With C2 +15 the
    /// result is 100 + 15 - 4.57 = 110.43.
    /// </summary>
    protected double GetTotalSummaryValue_total()
    {
        int round = get_web_conf("round");
        string[] temp = new string[] { GetTotalSummaryValue1().ToString(), GetTotalSummaryValue2().ToString(),

                        GetTotalSummaryValue3().ToString()};

        double total_amount = (double.Parse(temp[1]) < 0 ?
           double.Parse(temp[0]) - Math.Abs(double.Parse(temp[1])) : double.Parse(temp[0])) + Math.Abs(double.Parse(temp[1]))
            - Math.Round(double.Parse(temp[2]), round);
        return total_amount;
    }
    /// <summary>
    /// Builds multi-line text from resource labels, leaving out lines whose value prints as "0".
    /// The discount line always shows 3 decimals, while the net line uses the configured rounding,
    /// the same formula as `GetTotalSummaryValue_total`.
    /// </summary>
    protected object GetTotalSummaryValue()
    {
        int round = get_web_conf("round");
        object resultValue = Resources.Resource.total;
        string[] temp = new string[] { GetTotalSummaryValue1().ToString(), GetTotalSummaryValue2().ToString(),

                        GetTotalSummaryValue3().ToString()};
        if (temp[0] != "0")
            resultValue += "= " + (double.Parse(temp[1]) < 0 ?
                 double.Parse(temp[0]) - Math.Abs(double.Parse(temp[1])) : double.Parse(temp[0])).ToString();
        if (temp[1] != "0")
            resultValue += "\n" + Resources.Resource.tax + "=   " + Math.Abs(double.Parse(temp[1])).ToString();
        if (temp[2] != "0")
            resultValue += "\n" + Resources.Resource.discount + "   =  " + Math.Round(double.Parse(temp[2]), 3).ToString();

        resultValue += "\n" + Resources.Resource.net + "  =  " + ((double.Parse(temp[1]) < 0 ?
           double.Parse(temp[0]) - Math.Abs(double.Parse(temp[1])) : double.Parse(temp[0])) + Math.Abs(double.Parse(temp[1])) - Math.Round(double.Parse(temp[2]), round)).ToString();


        return resultValue;
    }

    protected object GetTotalSummaryValue1()
    {
        // The grid must define a total summary item tagged `C1_Sum`; `First` throws when none
        // matches, and a null summary value throws on `ToString`.
        ASPxSummaryItem item = ASPxGridView1.TotalSummary.First(i => i.Tag == "C1_Sum");
        // The absolute value is taken, so a negative C1 sum still counts as positive in totals and
        // in the saved amount.
        object val = Math.Abs(double.Parse(ASPxGridView1.GetTotalSummaryValue(item).ToString()));
        return val;
    }
    protected object GetTotalSummaryValue2()
    {
        ASPxSummaryItem item = ASPxGridView1.TotalSummary.First(i => i.Tag == "C2_Sum");
        // The sign is kept here, since a negative C2 changes how the totals are computed.
        object val = double.Parse(ASPxGridView1.GetTotalSummaryValue(item).ToString());
        return val;
    }
    protected object GetTotalSummaryValue3()
    {
        ASPxSummaryItem item = ASPxGridView1.TotalSummary.First(i => i.Tag == "C3_Sum");
        object val = Math.Abs(double.Parse(ASPxGridView1.GetTotalSummaryValue(item).ToString()));
        return val;
    }
    protected void btnAdd_Load(object sender, EventArgs e)
    {

        (sender as ASPxButton).Visible = !ASPxGridView1.IsEditing;
    }

    protected void btnRefresh_Load(object sender, EventArgs e)
    {
        (sender as ASPxButton).Visible = !ASPxGridView1.IsEditing;
    }
    protected void ASPxGridView1_ParseValue(object sender, ASPxParseValueEventArgs e)
    {

    }

    protected void ASPxGridView1_StartRowEditing(object sender, DevExpress.Web.Data.ASPxStartRowEditingEventArgs e)
    {
        if (ASPxGridView1.IsNewRowEditing)
        {

        }
    }
    protected void amount_Validation(object sender, ValidationEventArgs e)
    {
        // The amount text must equal the whole summary text, labels and line breaks included, for
        // the editor to pass validation. On mismatch the error shows the expected text.
        string total_text = GetTotalSummaryValue().ToString();

        if (total_text.Length == 0)
        {
            e.IsValid = true;
            return;
        }
        if (!amount.Text.Equals(total_text))
        {
            e.IsValid = false;

            e.ErrorText = "*" + total_text;
        }
        else
        {
            e.IsValid = true;

            if (amount.Text.Length == 0)
            {
                amount.Text = total_text;
            }
        }

    }

    protected void amount_ButtonClick(object source, ButtonEditClickEventArgs e)
    {


    }
    protected void ASPxFormLayout1_DataBinding(object sender, EventArgs e)
    {

    }

    protected void ASPxFormLayout1_LayoutItemDataBound(object sender, LayoutItemDataBoundEventArgs e)
    {
        // For the `fund_name` item, the nested hyperlink shows the bound value as text and gets an
        // empty URL.
        if (e.LayoutItem.FieldName.Equals("fund_name"))
        {
            ASPxHyperLink link = e.LayoutItem.GetNestedControl() as ASPxHyperLink;
            link.Text = e.NestedControlValue.ToString();
            link.NavigateUrl = "";


        }

    }

    protected void ASPxPager1_PageIndexChanged(object sender, EventArgs e)
    {
    }

    protected void ASPxGridView1_CustomCallback(object sender, ASPxGridViewCustomCallbackEventArgs e)
    {
       
    }

    protected void ASPxGridView1_CustomColumnDisplayText(object sender, ASPxGridViewColumnDisplayTextEventArgs e)
    {

        // Customize the display value.
        if (e.Column.FieldName == "item_price" || e.Column.FieldName== "qty" || e.Column.FieldName == "item_total")
        {
            // Price, quantity and line total cells show the value passed through `format_number`
            // instead of the raw value.
            e.DisplayText = format_number(e.Value);



        }

    }
    protected void ASPxGridView1_CustomButtonInitialize(object sender, ASPxGridViewCustomButtonEventArgs e)
    {

        if (e.ButtonID == "item_help")
        {
            // The help button is visible only for negative visible indexes; data rows have indexes
            // of 0 or more, so it never shows on a data row.
            if (e.VisibleIndex < 0) e.Visible = DefaultBoolean.True;
            else e.Visible = DefaultBoolean.False;
        }
    }
}
