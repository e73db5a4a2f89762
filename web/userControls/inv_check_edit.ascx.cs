/*
 * Drives a web control for reviewing stock-count differences and posting them as inventory
 * adjustments, built on DevExpress grids and a callback panel. On every request Page_Load reads
 * the company, user and branch from the session and calls refresh_gv, which builds a per-branch
 * database view from a chosen range of count bills and shows only the items whose counted and book
 * quantities differ. The callback panel acts on numeric codes from the client: saving posts one
 * adjustment bill for shortages and one for surpluses, deleting removes a stored bill, and
 * printing passes the range to a print page through the session. The grid's batch edits insert,
 * update or delete rows in the items_temp scratch table, scoped to the current session and user,
 * and then recompute item balances. Every SQL statement is built by string formatting and run
 * through the DB.fun helper returned by define_db.
 */
using DevExpress.Web;
using DevExpress.Web.Bootstrap;
using DevExpress.Web.Data;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Threading;
using System.Web;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class userControls_inv_check_edit : mohaseb.ControlBase
{
    /// <summary>
    /// These defaults are replaced by get_user_info from the session and are then spliced into SQL
    /// text by several methods.
    /// </summary>
    private string comp_id = "0";
    private string user_id = "1";
    private string br_id = "0";

    /// <summary>
    /// Session["x"] yields null when the key is absent, so any missing comp_id, user_id or br_id
    /// makes ToString throw before the fields are set.
    /// </summary>
    private void get_user_info()
    {
        reset_sessions_info();
        comp_id = Session["comp_id"].ToString();
        user_id = Session["user_id"].ToString();
        br_id = Session["br_id"].ToString();
    }
    /// <summary>
    /// Runs on every request, including callbacks. The block below runs only on the first request,
    /// and the grid is rebuilt from the database at the end of each request.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        get_user_info();
        VerifyPermission(8);

        if (!IsPostBack)
        {
            get_user_info();

            VerifyPermission(8);

            // The date editor is read-only because refresh_gv fills it from the latest date among
            // the selected count bills.
            date_.Enabled = false;
            // When system setting "25" is "1", the expiry-date column is shown. The same flag is
            // passed to update_item_qty.
            if (get_sys_conf("25") == "1")
            {
                ASPxGridView1.Columns["e_date"].Visible = true;
            }
        }

        refresh_gv();

    }




    /// <summary>
    /// Uses inv_tr_id from the session, or 0 when it is missing or empty, together with the
    /// selected branch, and stores the returned balance in Session["item_balance"]. int.Parse
    /// throws when the branch value is not numeric.
    /// </summary>
    private void update_item_qty()
    {
        DB.fun db = define_db();
        int no_ = 0;
        if (Session["inv_tr_id"] != null && Session["inv_tr_id"].ToString() != "")
            no_ = int.Parse(Session["inv_tr_id"].ToString());

        bool p_acc = false;

        Session["item_balance"] = db.update_item_qty_balance(no_, 0, int.Parse(br_name.Value.ToString()), 1, false, p_acc, Session["user_id"].ToString(), Session["session_id"].ToString(),
            get_sys_conf("25") == "1");
    }

    /// <summary>
    /// Both buttons are set to act on the client without submitting. Add is then shown only when
    /// pageEdit is true and print only when pageView is true.
    /// </summary>
    public void hide_controls(bool b)
    {

        btn_add.ClientVisible = true;
        btn_print.ClientVisible = true;
        btn_add.UseSubmitBehavior = false;
        btn_print.UseSubmitBehavior = false;


        btn_add.ClientVisible = pageEdit;
        btn_print.ClientVisible = pageView;

    }
    /// <summary>
    /// Clears this session's rows from the items_temp scratch table, matching the user through the
    /// database function check_user.
    /// </summary>
    private void reset_table()
    {
        DB.fun db = define_db();
        var sqlStr = string.Format("delete from items_temp where check_user(user_id,{0}) and session_id='{1}' ", user_id, Session["session_id"]);

        db.excute_query_update_del(sqlStr);
    }

    /// <summary>
    /// Reloads the scratch table with the lines of stored bill tr_id_ from bill_transactions2. The
    /// price is taken as cost_price plus sls_u_price, and the delete and the insert go to
    /// ExecuteTransaction together.
    /// </summary>
    private void get_temp_TRS(string session_id, string comp_id_, string user_id_, string tr_id_)
    {

        reset_table();
        DB.fun db = define_db();

        string sql1 = string.Format(@"delete from items_temp where  session_id='{1}' 
and check_user(user_id,{2}) ", tr_id_, session_id, user_id_);

        string sql2 = string.Format(@"
insert into items_temp(item_id,item_type_id,qty,qty_t,qty_pr,price,curr_id,remark,unit_id,u_val,
base_unit,tax_id,t_val,discount_id,d_val,session_id,user_id)
             select item_id,item_type_id,qty,qty_t,qty_pr,cost_price+sls_u_price,curr_id,remark,unit_id,u_val,
base_unit,tax_id,t_val,discount_id,d_val,'{2}','{3}'
             from bill_transactions2 
where bill_id={0}  ", tr_id_, comp_id_, session_id, user_id_);

        db.ExecuteTransaction(new string[]{sql1, sql2});
    }

    /// <summary>
    /// With isNew set, clears the stored bill id, the scratch rows and the id box, and defaults the
    /// branch to the user's branch only when no branch is chosen. tr_type is always set to 7, and
    /// get_item_price and bill_delete read that value.
    /// </summary>
    private void reset_fields(Boolean isNew)
    {
        if (isNew)
        {
            Session["inv_tr_id"] = "";
            reset_table();
        }
        hide_controls(!isNew);

        DB.fun db = define_db();

        h_comp_id.Text = comp_id;

        if (isNew)
        {
            tr_id.Text = "";
            br_name.Value = br_name.Value == null ? br_id : br_name.Value;
              
        }
        Session["tr_type"] = 7;

    }

    /// <summary>
    /// Null becomes an empty string, and single quotes are doubled so the value can sit inside a
    /// quoted SQL literal. For example, O'Neil becomes O''Neil.
    /// </summary>
    private static string sql_text(object value)
    {
        return value == null ? "" : value.ToString().Replace("'", "''");
    }

    /// <summary>
    /// Returns 0 without touching the database when item, unit or quantity is missing. unit_id
    /// carries a unit name that is looked up in units. The quantity is stored as an absolute value
    /// in qty, qty_t and qty_pr, so -3 is saved as 3, and double.Parse throws on non-numeric text.
    /// </summary>
    private int insert_row(OrderedDictionary NewValues)
    {

        if (NewValues["item_id"] == null || NewValues["unit_id"] == null || NewValues["qty"] == null) return 0;
        DB.fun db = define_db();

        // Placeholders {3}, {5}–{9} are filled with unused arguments. {12} supplies currency 0,
        // and the base unit comes from the item's own unit_id.
        var sqlStr = string.Format(@"insert into items_temp(item_id,item_type_id,qty,qty_t,curr_id,remark,unit_id,u_val,
        base_unit,qty_pr,
        user_id,session_id)
            values('{0}',(select item_type_id from items where id='{0}'),'{2}','{2}'

            ,'{12}','{4}',(select id from units where name='{1}')
            ,(select u_val from unit_item where item_id='{0}' and unit_id=(select id from units where name='{1}')),
(select unit_id from items where id={0}),{2},
{10},'{11}')
            ", sql_text(NewValues["item_id"]), sql_text(NewValues["unit_id"]), Math.Abs(double.Parse(NewValues["qty"].ToString()))
            , "", sql_text(NewValues["remark"]), "", "", comp_id, "", "", user_id, Session["session_id"], 0);

        int recs = db.excute_query_update_del(sqlStr);



        // The grid is reloaded only when a row was actually written.
        if (recs > 0) refresh_gv();
        return recs;
    }
    /// <summary>
    /// Finds the row by no_ equal to Keys["id"] and by the current session and user. It applies the
    /// same absolute-quantity and unit-name rules as insert_row and returns the affected row count.
    /// </summary>
    private int update_row(OrderedDictionary NewValues, OrderedDictionary Keys)
    {
        if (NewValues["item_id"] == null || NewValues["unit_id"] == null || NewValues["qty"] == null) return 0;
        DB.fun db = define_db();

        var sqlStr = string.Format(@"update items_temp set item_id='{0}',
item_type_id=(select item_type_id from items where id='{0}'),
unit_id=(select id from units where name='{1}'),qty={2},qty_t={2},qty_pr={2},

remark='{4}',
u_val=(select u_val from unit_item where item_id={0} 
and unit_id=(select id from units where name='{1}')
)
,curr_id={12}

,user_id='{10}',session_id='{11}'

where no_='{16}' and session_id='{11}' and user_id={10};
    ", sql_text(NewValues["item_id"]), sql_text(NewValues["unit_id"]), Math.Abs(double.Parse(NewValues["qty"].ToString()))
    , "", sql_text(NewValues["remark"]), "", "", comp_id, "", "", user_id, Session["session_id"], 0, "", "", "", Keys["id"]);

        int recs = db.excute_query_update_del(sqlStr);

        if (recs > 0) refresh_gv();
        return recs;
    }
    /// <summary>
    /// The guard tests Keys["id"], while the WHERE clause matches no_ against Values["id"], which
    /// is placeholder {12}. The row must also belong to this session and user.
    /// </summary>
    private int delete_row(OrderedDictionary Values, OrderedDictionary Keys)
    {
        if (Keys["id"] == null) return 0;
        DB.fun db = define_db();


        var sqlStr = string.Format(@"delete from  items_temp  where no_='{12}' and session_id='{11}'
        and user_id={10};
    ", "", "", "", "", "", "", "", "", "", "",
user_id, Session["session_id"], Values["id"]);

        int recs = db.excute_query_update_del(sqlStr);

        if (recs > 0) refresh_gv();
        return recs;
    }



    /// <summary>
    /// When the from-bill combo has no value, the form is data-bound and the first entry of each
    /// combo is selected, so the Convert calls below see real ids.
    /// </summary>
    private void refresh_gv()
    {
        if (f_bill_no.Value == null)
        {

            ASPxFormLayout1.DataBind();
            br_name.SelectedIndex = 0;
            f_bill_no.SelectedIndex = 0;
            t_bill_no.SelectedIndex = 0;

        }
        DB.fun db = define_db();

        // Takes the latest date among type-7 bills of the branch whose ids fall in the inclusive
        // range from f_bill_no to t_bill_no. For example, range 10–12 with bill dates 1st, 3rd and
        // 2nd gives the 3rd.
        date_.Text = db.excute_query(@"select max(date_)::text from bills2 " +
             @" where tr_type=7 and br_id= " + Convert.ToInt64(br_name.Value)
             + @" and id between  " + Convert.ToInt64(f_bill_no.Value) + @" and " + Convert.ToInt64(t_bill_no.Value));
        // When no bill matches, the text is empty and Convert.ToDateTime receives a null string,
        // which returns DateTime.MinValue.
        date_.Value = Convert.ToDateTime(date_.Text.Length == 0 ? null : date_.Text);


        // Holds branch, date, from-bill and to-bill in that order. A null bill value becomes -1
        // here.
        object[] vals = { Convert.ToInt64(br_name.Value),  date_.Text, f_bill_no.Value == null ? (object)(-1) : Convert.ToInt64(f_bill_no.Value),
                                                                                       t_bill_no.Value == null ? (object)(-1) : Convert.ToInt64(t_bill_no.Value)};

        db.recreate_items_calc();


        // The view is rebuilt for each refresh, so the grid always reflects the current bills and
        // stock.
        db.create_inv_check_view(vals[0].ToString(), vals[2].ToString(), vals[3].ToString(), vals[1].ToString());


        // The view name carries the branch id, so branch 3 reads inv_check_v_3. Differences that
        // round to zero at seven decimals, such as 0.00000004, are left out.
        DataTable dt = db.Get_Data(String.Format("select * from inv_check_v_{0} where round(diff_qty::numeric,7)<>0 and br_id={0} ", vals[0]));
        ASPxGridView1.DataSource = dt;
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
    /// Searches depth-first: it tries the direct FindControl first, then recurses into each child
    /// in order and returns the first match, or null.
    /// </summary>
    public Control FindControlDeep(Control parent, string id)
    {
        Control control = parent.FindControl(id);
        if (control == null)
        {
            for (int i = 0; i < parent.Controls.Count; i++)
            {
                control = FindControlDeep(parent.Controls[i], id);
                if (control != null)
                {
                    break;
                }
            }
        }
        return control;
    }
    protected void ASPxGridView1_RowDeleted(object sender, DevExpress.Web.Data.ASPxDataDeletedEventArgs e)
    {
        refresh_gv();


    }
    /// <summary>
    /// When tr_type is missing or "1", sets the sales-invoice title and customer caption. Any other
    /// value is reset to 7.
    /// </summary>
    private void update_title()
    {
        if (Session["tr_type"] == null || Session["tr_type"].ToString() == "1")
        {
            ASPxFormLayout1.FindItemOrGroupByName("form_title").Caption = "فاتورة بيع";
            ASPxFormLayout1.FindItemOrGroupByName("l_cus_name").Caption = "العميل";
        }
        else
            Session["tr_type"] = 7;

    }

    private void update_doc_total(Boolean new_p_id)
    {
        DB.fun db = define_db();
    }

    /// <summary>
    /// Does nothing without a valid license (it redirects) or when the grid has no rows. It
    /// rebuilds the view and shows the failure text if that returns 0, then posts shortages and
    /// surpluses as separate adjustment bills. Either posting shows the success text, and the page
    /// returns to prevPage when the context holds one.
    /// </summary>
    private void bill_save()
    {

        DB.fun db = define_db();

        if (!db.check_lisence())
        {
            ASPxWebControl.RedirectOnCallback("/pages/contact_us.aspx");
            return;
        }

        if (ASPxGridView1.VisibleRowCount == 0) return;

        if (db.create_inv_check_view(long.Parse(br_name.Value.ToString()).ToString(), long.Parse(f_bill_no.Value.ToString()).ToString(), long.Parse(t_bill_no.Value.ToString()).ToString(), date_.Text) == 0)
        {
            error_label.Text = " *** فشلت العملية";
            return;
        }

        // The condition text is spliced after round(diff_qty, 7): " <0 " selects shortages with
        // adjustment id 1, and " >0 " selects surpluses with id 2.
        int done = inv_adj_bill(" <0 ", 1);

        if (done != 0)
        {
            error_label.Text = "تمت العملية بنجاح";
        }

        done = inv_adj_bill(" >0 ", 2);


        if (done != 0)
        {
            error_label.Text = "تمت العملية بنجاح";
        }

        refresh_gv();

        if (Context.Items["prevPage"] != null)
        {
            ASPxWebControl.RedirectOnCallback(Context.Items["prevPage"].ToString());
        }
    }

    /// <summary>
    /// Returns 0 without writing when get_inv_check_cnt finds no matching rows. Otherwise it
    /// inserts a type-4 bill whose amount is the sum of diff_qty times item_cost over the matching
    /// rows, so the shortage bill's amount is negative. It then inserts one line for each matching
    /// row and returns ExecuteTransaction's count.
    /// </summary>
    private int inv_adj_bill(string cond, int adj_id)
    {
        string sqlTransaction = "", sqlItems = "";
        int recs = 0;
        DB.fun db = define_db();

        if (db.get_inv_check_cnt(cond, Convert.ToInt64(br_name.Value).ToString()) != 0)
        {
            // The new id is computed in SQL as the current maximum plus one, so an empty bills
            // table gives id 1.
            string no = "(select COALESCE(max(a.id),0)+1 from bills a)";

            int bill_no2 = db.get_bill_tr_id(4, 0, Convert.ToInt64(br_name.Value).ToString());

            // The remark records the bill range and the date after a fixed prefix. Each piece of
            // text has its quotes doubled before it goes into the literal.
            sqlTransaction = @"insert into bills  (id, tr_type, date_, amount, br_id, adj_id, tran_status, bill_type,bill_no2,remarks,curr_id,bill_no,comp_id) " +
                         " values(" + no + "," + 4 + ",'" + date_.Text.Replace("'", "''") + @"',(select sum(diff_qty*item_cost) from inv_check_v_" + Convert.ToInt64(br_name.Value) + @" where  round(diff_qty::numeric, 7) " + cond + @" and br_id = '" + Convert.ToInt64(br_name.Value) + @"'),
    " + Convert.ToInt64(br_name.Value) + "," + adj_id + @" ," + 2 + @",0,'" + bill_no2 + @"','ترحيل فوارق الجرد:" + f_bill_no.Text.Replace("'", "''") + ":" + t_bill_no.Text.Replace("'", "''") + "#" + date_.Text.Replace("'", "''") + @"',0,0 ,'" + Session["comp_id"].ToString() + @"') ";


            // Each line points at max(id) from bills, the header inserted just before it.
            // Quantities are stored as absolute values rounded to seven decimals, and an empty
            // e_date becomes NULL.
            sqlItems = @"insert into bill_transactions(bill_id, item_id, item_type_id, qty, qty_t, cost_price, curr_id, remark,unit_id,u_val,base_unit,qty_pr,e_date)  select (select max(id) from bills),b.item_id ,(select c.item_type_id from items c where c.id = b.item_id) ,round(abs(b.diff_qty)::numeric,7) ,round(abs(b.diff_qty)::numeric,7),b.item_cost ,0,'',(select c.unit_id from items
        c where  c.id = b.item_id),(select c.u_val from items c where c.id = b.item_id),(select id from units
    where name=b.unit_item),round(abs(b.diff_qty)::numeric, 7),(case when e_date='' then null else date(e_date) end) e_date  " +
                           @" from inv_check_v_" + Convert.ToInt64(br_name.Value) + @" b  
    where round(b.diff_qty::numeric,7) " + cond + @" and br_id='" + Convert.ToInt64(br_name.Value) + @"'";
            

            // The lock runs first. PostgreSQL's SHARE ROW EXCLUSIVE mode conflicts with itself, so
            // concurrent postings queue, and max(id)+1 and max(id) refer to the same header.
            recs = db.ExecuteTransaction(new string[] { "lock table bills in share row exclusive mode", sqlTransaction, sqlItems });

        }

        return recs;
    }

    /// <summary>
    /// Deletes the bill in tr_id together with its lines. The delete is limited to the user's
    /// company, the session's tr_type and rows check_user accepts for r_user_id, and it takes lines
    /// first, then the header. long.Parse throws when tr_id is empty.
    /// </summary>
    private void bill_delete()
    {
        DB.fun db = define_db();

        if (!db.check_lisence())
        {
            ASPxWebControl.RedirectOnCallback("/pages/contact_us.aspx");
            return;
        }

        if (ASPxGridView1.VisibleRowCount == 0) return;
        // Only indexes 0 (bill id), 6 (tr_type), 9 (user) and 10 (company) are referenced by the
        // SQL templates below.
        object[] vals = {
            long.Parse(tr_id.Text), GetTotalSummaryValue(),
           "0","0", date_.Text,"-3", Convert.ToInt64(Session["tr_type"]), "0", Session["session_id"],
           user_id,comp_id
        };

        var sqlTransaction = string.Format(@"delete from bill_transactions2 
where bill_id={0} and exists(select 1 from bills2 b where b.id=bill_transactions2.bill_id and b.comp_id='{10}' and b.tr_type={6} and check_user(b.r_user_id,{9}))
", vals);
        var sqlBills = string.Format(@"delete from bills2 
where id={0} and comp_id='{10}'  and tr_type={6} and check_user(r_user_id,{9})
", vals);
      
        int recs = db.ExecuteTransaction(new string[] { sqlTransaction, sqlBills });


        // After a successful delete the form is reset as new and the grid reloaded.
        if (recs > 0)
        {
            tr_id.Text = "";
            reset_fields(true);
            refresh_gv();
        }


    }



    private void restore_fund_name()
    {
        if (hf.Contains("cbVal"))
        {
            hf.Get("cbVal");
        }
    }


    /// <summary>
    /// Acts on the client code: -200 sets button visibility, -300 resets the form without clearing
    /// data, 1 saves, -1 deletes, 2 to 4 call update_doc_total, 5 prepares printing and 7 reloads
    /// the grid. An empty or unknown code does nothing beyond the refresh in Page_Load.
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
            if (e.Parameter.Equals("-300"))
            {
                reset_fields(false);
                return;
            }
            if (e.Parameter.Equals("1"))//save bill
            {
                bill_save();
                return;
            }
            if (e.Parameter.Equals("-1"))//delete bill
            {
                bill_delete();
                return;
            }
            if (e.Parameter.Equals("2"))
            {
                update_doc_total(false);

                return;
            }
            if (e.Parameter.Equals("3"))
            {
                if (hf.Get("cbVal") != null)
                {
                    update_doc_total(false);
                }
                return;
            }
            if (e.Parameter.Equals("4"))
            {
                update_doc_total(true);
                return;
            }
            if (e.Parameter.Equals("5"))
            {
                //print doc

                Session["p_f_bill_no"] = f_bill_no.Value;
                Session["p_t_bill_no"] = t_bill_no.Value;
                Session["p_br_id"] = br_name.Value;
                Session["p_table"] = "inv_check_v_" + br_name.Value?.ToString();
                Session["p_date"] = date_.Text;
                ASPxCallbackPanel1.JSProperties["cp_redirect"] = true;
                ASPxCallbackPanel1.JSProperties["cp_redirect_url"] = "print_inv_check.aspx";
                return;
            }
            if (e.Parameter.Equals("7"))
            {
                refresh_gv();
                return;
            }
        }
    }
    protected void account_money_ButtonClick(object source, ButtonEditClickEventArgs e)
    {

    }

    /// <summary>
    /// Marks the pending grid action as cancelled and leaves edit mode.
    /// </summary>
    protected void CancelEditing(System.ComponentModel.CancelEventArgs e)
    {
        e.Cancel = true;
        ASPxGridView1.CancelEdit();
    }

    /// <summary>
    /// Applies deletes first. If RowValidating flagged cpHasErrors, it returns with Handled false
    /// before any insert or update. Otherwise it applies inserts, then updates, sets Handled so the
    /// grid does not send the changes to a data source, and recomputes item balances.
    /// </summary>
    protected void ASPxGridView1_BatchUpdate(object sender, ASPxDataBatchUpdateEventArgs e)
    {
        get_user_info();

        restore_fund_name();

        DB.fun db = define_db();
        ASPxGridView gv = sender as ASPxGridView;


        foreach (ASPxDataDeleteValues values in e.DeleteValues)
        {
            delete_row(values.Values, values.Keys);

        }
        if (gv.JSProperties.ContainsKey("cpHasErrors") && ((bool)gv.JSProperties["cpHasErrors"]))
        {
            e.Handled = false;
            return;
        }


        foreach (ASPxDataInsertValues values in e.InsertValues)
        {
            insert_row(values.NewValues);
        }
        foreach (ASPxDataUpdateValues values in e.UpdateValues)
        {
   
            update_row(values.NewValues, values.Keys);

        }
        e.Handled = true;

        update_item_qty();


    }

    protected void ASPxGridView1_CellEditorInitialize(object sender, ASPxGridViewEditorEventArgs e)
    {
    }

    protected void OnInit_unit(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Non-integer or null values are ignored. Otherwise the combo is simply re-bound.
    /// </summary>
    protected void OnItemRequestedByValue(object source, ListEditItemRequestedByValueEventArgs e)
    {
        int value = 0;
        if (e.Value == null || !int.TryParse(e.Value.ToString(), out value))
            return;


        ASPxComboBox comboBox = source as ASPxComboBox;
        comboBox.DataBind();
    }
    /// <summary>
    /// With a numeric item id in h_item_id, resets that id to -1 and binds that item's units.
    /// Otherwise a cpVal such as "-1|x|y" with at least three parts sends x and y to
    /// get_item_price, and the price, with a quantity fixed at 10, is returned to the client.
    /// </summary>
    protected void OnItemsRequestedByFilterCondition(object source, ListEditItemsRequestedByFilterConditionEventArgs e)
    {
        ASPxComboBox comboBox = source as ASPxComboBox;
        int item_id = GetCurrentItemId();
        string param = GetCurrentParam();
        if (item_id != -1)
        {
            h_item_id.Set("cbVal", "-1");
            SqlDataSource_units.SelectParameters["item_id"].DefaultValue = item_id.ToString();
            comboBox.DataSource = SqlDataSource_units;
            comboBox.DataBind();

        }
        else
        {
            if (param.Length > 0 && param.Contains("|"))
            {
                string[] vals = param.Split('|');

                if (vals[0] == "-1" && vals.Length > 2)
                {
                    DB.fun db = define_db();
                    //unit is selected 
                    Session["r_tr_id"] = "0";
                    double price = db.get_item_price(vals[1], "0", int.Parse(Session["tr_type"].ToString()),false, Session["r_tr_id"].ToString(), int.Parse(Session["tr_type"].ToString()), vals[2]);



                    double avail_qty = 10;

                    comboBox.JSProperties["cpPrice"] = price;
                    comboBox.JSProperties["cpQty"] = avail_qty;
                }
                return;
            }
        }
    }


    /// <summary>
    /// Returns -1 when cbVal is absent or fails is_number.
    /// </summary>
    private int GetCurrentItemId()
    {
        object value = null;
        if (h_item_id.TryGet("cbVal", out value))
            if (is_number(value.ToString()))
                return Convert.ToInt32(value);
            else
                return -1;
        else
            return -1;
    }

    /// <summary>
    /// Returns an empty string when cpVal is absent.
    /// </summary>
    private string GetCurrentParam()
    {
        object param = null;
        if (hf.TryGet("cpVal", out param))
            return param.ToString();
        else
            return "";
    }

    protected void ASPxGridView1_InitNewRow(object sender, ASPxDataInitNewRowEventArgs e)
    {
        // Each new grid row starts with the user's branch from the session.
        e.NewValues["br_id"] = br_id;
    }
    protected void ASPxGridView1_RowUpdating(object sender, ASPxDataUpdatingEventArgs e)
    {

        update_row(e.NewValues, e.Keys);

    }

    /// <summary>
    /// Each of item_id, unit_id and qty that is null gets "*Required", and the check stops there. A
    /// non-numeric item id such as "abc" gets "abc:Not found" and sets client flags, including
    /// cpHasErrors, which ASPxGridView1_BatchUpdate checks.
    /// </summary>
    protected void ASPxGridView1_RowValidating(object sender, ASPxDataValidationEventArgs e)
    {

        DB.fun db = define_db();
        col_names.Clear();

        col_names.Add("item_id");
        col_names.Add("unit_id");
        col_names.Add("qty"); ;

        Boolean isValid = true;
        foreach (GridViewColumn col in ASPxGridView1.Columns)
        {
            GridViewDataColumn dataColumn = col as GridViewDataColumn;
            if (dataColumn == null) continue;

            if (col_names.Contains(dataColumn.FieldName))
                if (e.NewValues[dataColumn.FieldName] == null)
                {
                    e.Errors[dataColumn] = "*Required";
                    isValid = false;
                }


        }


        if (!isValid) return;


        if (e.NewValues["item_id"] == null || e.NewValues["unit_id"] == null) return;

        if (!is_number(e.NewValues["item_id"].ToString()))
        {
            e.Errors[ASPxGridView1.Columns["item_id"]] = e.NewValues["item_id"].ToString() + ":Not found";
            ASPxGridView1.JSProperties["cpHasErrors"] = true;
            ASPxGridView1.JSProperties["cpAddAccount"] = true;
            ASPxGridView1.JSProperties["cpCusName"] = e.NewValues["item_id"].ToString();

        }
    }
    /// <summary>
    /// Keeps the first error text given for a column and ignores later ones.
    /// </summary>
    private void AddError(Dictionary<GridViewColumn, string> errors, GridViewColumn column, string errorText)
    {
        if (errors.ContainsKey(column)) return;
        errors[column] = errorText;
    }

    protected void ASPxGridView1_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {
        delete_row(e.Values, e.Keys);
    }
    protected void ASPxGridView1_FocusedRowChanged(object sender, EventArgs e)
    {
    }
    /// <summary>
    /// With C1=100, C2=-15 and C3=4.6: because C2 is negative, the base is 100-15=85, then
    /// 85+15-Math.Round(4.6) gives 95. With C2=15 the result is 100+15-5=110.
    /// </summary>
    protected double GetTotalSummaryValue_total()
    {
        string[] vals = { GetTotalSummaryValue1().ToString(),
           GetTotalSummaryValue2().ToString(),GetTotalSummaryValue3().ToString()};
        double result = ((double.Parse(vals[1]) < 0 ? double.Parse(vals[0]) - Math.Abs(double.Parse(vals[1])) : double.Parse(vals[0])) +
        Math.Abs(double.Parse(vals[1])) - Math.Round(double.Parse(vals[2])));

        return result;


    }

    /// <summary>
    /// Adds the total, tax and discount lines only when their values are non-zero, and always adds
    /// the net line. The net uses the same formula as GetTotalSummaryValue_total.
    /// </summary>
    protected object GetTotalSummaryValue()
    {

        object text = Resources.Resource.total;
        string[] vals = { GetTotalSummaryValue1().ToString(),
           GetTotalSummaryValue2().ToString(),GetTotalSummaryValue3().ToString()};
        if (vals[0] != "0")
            text = text + "= " + (double.Parse(vals[1]) < 0 ? double.Parse(vals[0]) - Math.Abs(double.Parse(vals[1])) : double.Parse(vals[0]));

        if (vals[1] != "0")
            text = text + "\n" + Resources.Resource.tax + "=   " + Math.Abs(double.Parse(vals[1]));

        if (vals[2] != "0")
            text = text + "\n" + Resources.Resource.discount + "   =  " + Math.Round(double.Parse(vals[2]));


        text = text + "\n" + Resources.Resource.net + "  =  " + ((double.Parse(vals[1]) < 0 ? double.Parse(vals[0]) - Math.Abs(double.Parse(vals[1])) : double.Parse(vals[0])) +
            Math.Abs(double.Parse(vals[1])) - Math.Round(double.Parse(vals[2])));

        return text;
    }

    /// <summary>
    /// First throws when no summary item has the tag. The value is made non-negative.
    /// </summary>
    protected object GetTotalSummaryValue1()
    {
        ASPxSummaryItem sumItems = ASPxGridView1.TotalSummary.First(i => i.Tag == "C1_Sum");

        object d_val = Math.Abs(double.Parse(ASPxGridView1.GetTotalSummaryValue(sumItems).ToString()));


        return d_val;
    }
    /// <summary>
    /// Unlike C1 and C3, this sum keeps its sign, because the totals use the sign to pick their
    /// formula.
    /// </summary>
    protected object GetTotalSummaryValue2()
    {
        ASPxSummaryItem sumItems = ASPxGridView1.TotalSummary.First(i => i.Tag == "C2_Sum");



        object d_val = double.Parse(ASPxGridView1.GetTotalSummaryValue(sumItems).ToString());

       
        return d_val;
    }

    protected object GetTotalSummaryValue3()
    {
        ASPxSummaryItem sumItems = ASPxGridView1.TotalSummary.First(i => i.Tag == "C3_Sum");



        object d_val = Math.Abs(double.Parse(ASPxGridView1.GetTotalSummaryValue(sumItems).ToString()));


        return d_val;
    }

    /// <summary>
    /// Hides the button while a grid row is being edited.
    /// </summary>
    protected void btnAdd_Load(object sender, EventArgs e)
    {
        ASPxButton button = (ASPxButton)sender;
        button.Visible = !ASPxGridView1.IsEditing;

    }

    protected void ASPxGridView1_ParseValue(object sender, DevExpress.Web.Data.ASPxParseValueEventArgs e)
    {

    }



    protected void ASPxGridView1_StartRowEditing(object sender, DevExpress.Web.Data.ASPxStartRowEditingEventArgs e)
    {
        if (!ASPxGridView1.IsNewRowEditing)
        {
        }
    }

    protected void amount_ButtonClick(object source, ButtonEditClickEventArgs e)
    {

    }

    protected void ASPxFormLayout1_DataBinding(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// For the fund_name item, shows the bound value as the link text with an empty link target.
    /// </summary>
    protected  void ASPxFormLayout1_LayoutItemDataBound(object sender, LayoutItemDataBoundEventArgs e)
    {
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

    /// <summary>
    /// These four numeric columns display through format_number. Other columns keep the grid's
    /// default text.
    /// </summary>
    protected void ASPxGridView1_CustomColumnDisplayText(object sender, ASPxGridViewColumnDisplayTextEventArgs e)
    {
        if (e.Column.FieldName == "item_price" || e.Column.FieldName == "inv_qty" || e.Column.FieldName == "br_qty" || e.Column.FieldName == "diff_qty")
        {
            e.DisplayText = format_number(e.Value);
        }

    }


    /// <summary>
    /// Lists customers of company {0} with their parent account name and phone. Customers whose
    /// parent id text starts with "211" are left out.
    /// </summary>
    private string sql_search = @"
        select a.id,a.acc_id,a.doc_ref_no,a.acc_parent,a.phone
        from(
        select a.id,a.id_no as acc_id, acc_p_id::text order_id ,a.id order_id2,name doc_ref_no,acc_p_id::text parent_id,
                (select b.name from account_tree b where b.id = a.acc_p_id ) acc_parent, 1 acc_type,COALESCE(gsm,'') phone,
        a.email,a.address address
                from customers a
                where a.comp_id={0} and a.acc_p_id::text not like '211%'
      
        ) as a";


    /// <summary>
    /// Cleared and refilled on each validation with the required field names.
    /// </summary>
    private List<string> col_names = new List<string>();



}
