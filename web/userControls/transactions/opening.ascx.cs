/*
 * Maintains rows in the transactions table that carry bill_id -1 for one chosen account, and lets
 * the user insert, update or delete them. Each request reloads company, user and branch from the
 * session and checks the TransactionsOpening permission. The client drives most work through
 * ASPxCallbackPanel1: its parameter either switches between add and edit mode, or passes through
 * the account and currency-price checks before add_tran runs the SQL. The grid lists the chosen
 * account's rows and is rebound after each successful change. The selected fund name is kept in
 * the hidden field under "cbVal", and a row picked for editing arrives as an object array in
 * Session["tr_row"].
 */
using Microsoft.AspNet.Identity;
using Microsoft.AspNet.Identity.Owin;
using mohaseb;
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;

public partial class userControls_transactions_opening : ControlBase
{
    /// <summary>
    /// These are only defaults. get_user_info replaces all three with session values, and the SQL
    /// strings below splice them in as text.
    /// </summary>
    string comp_id = "0", user_id = "-1", br_id = "0";
    /// <summary>
    /// Switches the form between edit mode (b true) and add mode (b false). Only one of the l_save
    /// and l_add groups is shown. The shown group then depends on pageEdit or pageAdd, so a user
    /// without that right sees neither group.
    /// </summary>
    public void hide_controls(bool b)
    {
        ASPxFormLayout1.FindItemOrGroupByName("l_save").ClientVisible = b;
        ASPxFormLayout1.FindItemOrGroupByName("l_add").ClientVisible = !b;
        btn_save.UseSubmitBehavior = b;
        btn_credit.UseSubmitBehavior = !b;
        btn_debit.UseSubmitBehavior = !b;
        if (b == true)
        {
            this.amount.Focus();
           
        }
        if (!b)
        {
            ASPxFormLayout1.FindItemOrGroupByName("l_add").ClientVisible = this.pageAdd;
            return;
        }
        ASPxFormLayout1.FindItemOrGroupByName("l_save").ClientVisible = this.pageEdit;

    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // This runs on postbacks and callbacks too, so comp_id and the permission check are in
        // place before any handler builds SQL.
        get_user_info();
        VerifyPermission(Permissions.TransactionsOpening);
        if (!IsPostBack)
        {
            get_user_info();
            VerifyPermission(Permissions.TransactionsOpening);
            if(Session["mobile"] != null)
                ASPxFormLayout1.SettingsAdaptivity.AdaptivityMode = DevExpress.Web.FormLayoutAdaptivityMode.SingleColumnWindowLimit;
            ASPxFormLayout1.DataBind();
            ASPxGridView1.DataBind();
            reset_fields(true);
            // When a row was chosen for editing elsewhere, its values fill the form and the form
            // opens in edit mode instead of the blank add state.
            if (Session["tr_row"] != null)
            {
                fetch_values(Session["tr_row"] as object[]);
            }
            Page.Title = "رصيد إفتتاحي";
            // The cc_cus_id grid column is shown only when system setting "21" equals "1".
            // Otherwise the markup's visibility stands.
            if (get_sys_conf("21") == "1")
            {
                ASPxGridView1.Columns["cc_cus_id"].Visible = true;
            }

        }
        // The grid is rebound on every request. refresh_gv returns early unless a numeric account
        // id is selected.
        refresh_gv();
    }
    private void get_user_info()
    {
        reset_sessions_info();
        comp_id = Session["comp_id"].ToString();
        user_id = Session["user_id"].ToString();
        br_id = Session["br_id"].ToString();
    }
    /// <summary>
    /// Returns an empty string for null and doubles every single quote. For example, O'Neil becomes
    /// O''Neil, so it fits inside the quoted SQL literals built below.
    /// </summary>
    private static string sql_text(object value)
    {
        return value == null ? "" : value.ToString().Replace("'", "''");
    }
    /// <summary>
    /// Expects at least ten items: 0 id, 2 account, 3 date, 4 and 5 the two amounts, 6 remarks, 7
    /// currency, 8 fund name, 9 cc_cus_id.
    /// </summary>
    private void fetch_values(object[] values)
    {

        remarks.Text = values.Length.ToString();
        acc_name.Text = values[2].ToString();
        date_.Value = values[3];
        // The two amounts are summed, so the one that is zero adds nothing. For example, 150 and 0
        // gives 150, and because values[5] is "0", l_cr_db becomes "1".
        amount.Text = (double.Parse(values[4].ToString()) + double.Parse(values[5].ToString())).ToString();
        if (values[5].ToString() == "0") l_cr_db.Value = "1";else l_cr_db.Value = "-1";
        remarks.Text = values[6].ToString();

        tr_id.Text = values[0].ToString();
        curr.Text = values[7].ToString();
        fund_name.Text= values[8].ToString();
        cc_cus_id.Text = values[9].ToString();
        // The fund name is stored in the hidden field so that later resets and add_tran take the
        // fund from there rather than from the text box.
        hf.Set("cbVal", values[8]);

        hide_controls(true);
        fund_name.Text = hf.Get("cbVal").ToString();
        refresh_gv();
        ASPxGridView1.FocusedRowIndex = -1;

    }

    /// <summary>
    /// Clears amount, remarks and tr_id and returns the form to add mode, while keeping the chosen
    /// account, date and currency. With first set, the fund choice is cleared and replaced by the
    /// name of customer -13 for this company. Otherwise the fund stored in the hidden field is
    /// restored.
    /// </summary>
    private void reset_fields(bool first)
    {
        btn_credit.UseSubmitBehavior = false;
        btn_debit.UseSubmitBehavior = false;
        btn_delete.UseSubmitBehavior = false;
        btn_save.UseSubmitBehavior = false;
        hide_controls(false);
        // Date defaults to today and currency to "0" only when they are empty, so consecutive
        // entries reuse the last choices.
        date_.Value = (date_.Value == null) ? (object)DateTime.Now.Date : date_.Value;
        curr.Value = (curr.Value == null) ? "0" : curr.Value;

        DB.fun db = define_db();
        if (first == true)
        {
            hf.Set("cbVal", null);
            fund_name.Text = db.excute_query("select name from customers where id=-13 and comp_id=" + comp_id);
        }
        else
        {
            if (hf.Get("cbVal") != null)
            {
                fund_name.Text = hf.Get("cbVal").ToString();
            }
        }

        amount.Text = "";
        remarks.Text = "";
        tr_id.Text = "";

        // Focus goes to the account combo when no account is chosen yet, otherwise straight to the
        // amount.
        if (acc_name.Text.Length == 0)
        {
            acc_name.Focus();
        }
        else
        {
            amount.Focus();
        }

        // Rebinds the account combo with every searchable customer of the company.
        populate_search_data();
    }

    protected void ASPxComboBox_OnItemsRequestedByFilterCondition_SQL(object source, DevExpress.Web.ListEditItemsRequestedByFilterConditionEventArgs e)
    {
        DB.fun db = define_db();
        get_user_info();
        if (comp_id == null) return;
        // Matches the filter against phone, account number and name joined into one string. For
        // example, typing 0501 finds any customer whose joined text contains 0501.
        String query = string.Format(sql_search + " where (a.phone||a.acc_id::text||a.acc_name) like '%{1}%'", comp_id, sql_text(e.Filter));
        DataTable data = db.Get_Data(query);
        acc_name.DataSource = data;
        acc_name.DataBind();
    }
    protected void ASPxComboBox_OnItemRequestedByValue_SQL(object source, DevExpress.Web.ListEditItemRequestedByValueEventArgs e)
    {
    }
    /// <summary>
    /// The format slot {0} takes comp_id. Customers whose parent id text starts with 211 are left
    /// out. The outer alias a lets callers append a where clause on the selected columns.
    /// </summary>
    String sql_search = @"
        select a.id,a.acc_id,a.acc_name,a.acc_parent,a.phone
        from(
        select a.id,a.acc_no as acc_id, acc_p_id::text order_id ,a.id order_id2,name acc_name,acc_p_id::text parent_id,
                (select b.name from account_tree b where b.id = a.acc_p_id ) acc_parent, 1 acc_type,COALESCE(gsm,'') phone,
        a.email,a.address address
                from customers a
                where a.comp_id={0} and a.acc_p_id::text not like '211%'
      
        ) as a ";
    /// <summary>
    /// Loads the unfiltered account list for the combo, using the same query as the filter handler
    /// but without a where clause.
    /// </summary>
    private void populate_search_data()
    {

        DB.fun db = define_db();
        var userManager = Context.GetOwinContext().GetUserManager<Mohaseb.ApplicationUserManager>();
        if (comp_id == null) return;
        String query = string.Format(sql_search, comp_id);
        DataTable data = db.Get_Data(query);
        acc_name.DataSource = data;
        acc_name.DataBind();
    }

    /// <summary>
    /// Runs the database change chosen by bill_id after a licence check. A failed check sends a
    /// callback redirect to the contact page. "-100" updates the row in tr_id, "-400" deletes it,
    /// and any other value inserts a new row. After a success, the form is reset and the grid
    /// rebound.
    /// </summary>
    protected void add_tran(String bill_id)
    {
        get_user_info();
        DB.fun db = define_db();
        if (!db.check_lisence())
        {
            DevExpress.Web.ASPxWebControl.RedirectOnCallback("/pages/contact_us.aspx");
            return;
        }
        if (bill_id.Equals("-100"))
        {
            // The slot order matters for the format strings: 0 account, 1 date, 2 in, 3 out (the
            // absolute amount), 5 bill_id -1, 6 fund name, 7 company, 8 currency, 9 row id, 10
            // user, 11 cc_cus_id.
            object[] vals = { sql_text(acc_name.Value), sql_text(date_.Text), 1
            ,Math.Abs( double.Parse(amount.Text)), sql_text(remarks.Text), -1
            ,sql_text((hf.Get("cbVal") == null)? fund_name.Text:hf.Get("cbVal")), comp_id,Convert.ToInt64(curr.Value),sql_text(tr_id.Text),user_id
            ,cc_cus_id.Value == null ? null : (object)Convert.ToInt64(cc_cus_id.Value)
            };
            // A null cc_cus_id would format as an empty slot and break the SQL. SqlBoolean.Null
            // formats as the text Null instead.
            vals[11] = vals[11] ?? System.Data.SqlTypes.SqlBoolean.Null;
            String query = "";
            // l_cr_db "1" writes the account into cus_id and the fund into t_cus_id; any other
            // value swaps the two. The where clause limits the update to this company's bill_id -1
            // rows that pass check_user for the current user.
            if (l_cr_db.Value.ToString().Equals("1"))
            {
                query = string.Format(@"update transactions 
            set cus_id='{0}',date_='{1}'
            ,""in""='{2}',out='{3}',remarks='{4}',bill_id='{5}'
            ,t_cus_id=(select id from customers where name='{6}' and comp_id={7})
            ,fund_id=(select id from customers where name='{6}' and comp_id={7}),user_id={10},
comp_id={7},
           curr_id={8},cc_cus_id={11} where id='{9}' and bill_id=-1 and comp_id={7} and check_user(r_user_id,{10})", vals);
            }
            else
            {
                query = string.Format(@"update transactions 
            set t_cus_id='{0}',date_='{1}'
            ,""in""='{2}',out='{3}',remarks='{4}',bill_id='{5}'
            ,cus_id=(select id from customers where name='{6}' and comp_id={7})
            ,fund_id=(select id from customers where name='{6}' and comp_id={7}),user_id={10},
           curr_id={8},cc_cus_id={11} where id='{9}' and bill_id=-1 and comp_id={7} and check_user(r_user_id,{10})", vals);
            }
            // The form is reset only when a row changed, so a failed or refused update leaves the
            // user's input in place.
            int s = db.excute_query_update_del(query);
            if (s > 0)
            {

                reset_fields(false);
                refresh_gv();
            }
        }
        else if (bill_id.Equals("-400"))
        {
            // The delete has the same limits as the update: same id, company, bill_id -1, and
            // check_user.
            object[] vals = { sql_text(tr_id.Text), comp_id, user_id };
            String query = string.Format(@"delete from transactions where id='{0}' and comp_id={1} 
and bill_id=-1 and check_user(r_user_id,{2})", vals);
            int s = db.excute_query_update_del(query);
            if (s > 0)
            {

                reset_fields(false);
                refresh_gv();
            }
        }
        else
        {
            // Here the bill_id parameter itself, parsed as an int, goes into the in column. The
            // amount goes to out, and the stored bill_id is always -1. Both r_user_id and user_id
            // get the current user.
            object[] vals = { sql_text(acc_name.Value), sql_text(date_.Text), int.Parse(bill_id)
            ,Math.Abs( double.Parse(amount.Text)), sql_text(remarks.Text), -1
            ,sql_text((hf.Get("cbVal") == null)? fund_name.Text:hf.Get("cbVal")), comp_id,Convert.ToInt64(curr.Value),user_id
            ,cc_cus_id.Value == null ? null : (object)Convert.ToInt64(cc_cus_id.Value)
            };
            vals[10] = vals[10] ?? System.Data.SqlTypes.SqlBoolean.Null;
            int s = db.excute_query_update_del(string.Format(@"insert into transactions
(cus_id,date_,""in"",out,remarks,bill_id,fund_id,curr_id,r_user_id,user_id,comp_id,cc_cus_id) 
values('{0}','{1}','{2}','{3}','{4}','{5}'
            ,(select id from customers where name='{6}' and comp_id={7}),{8},{9},{9},{7},{10})", vals));
            if (s > 0)
            {
                reset_fields(false);
                refresh_gv();
            }

        }

    }

    private void refresh_gv()
    {
        // The grid is bound only for a numeric account id. Free text typed into the combo skips
        // binding until it resolves to an id.
        if (acc_name.Value == null || acc_name.Text.Length == 0) return;
        if (!is_number(acc_name.Value.ToString())) return;

        SqlDataSource_gv.SelectParameters["comp_id"].DefaultValue = comp_id;
        SqlDataSource_gv.SelectParameters["b_id"].DefaultValue = acc_name.Value.ToString();
        ASPxGridView1.DataBind();
    }
    public void ListnerMethod(String message)
    {

        this.remarks.Text = message;

    }
    private void add_account_screen(string acc_name_add)
    {
        if (acc_name_add.Length == 0) return;
        get_user_info();
        ASPxCallbackPanel1.JSProperties["cp_add_account"] = acc_name_add;
        ASPxCallbackPanel1.JSProperties["cp_comp_id"] = comp_id;

    }

    private void add_currency_price()
    {
        if (this.curr.Value.ToString() == "0") return;
        ASPxCallbackPanel1.JSProperties["cp_add_curr"] = curr.Text;
        ASPxCallbackPanel1.JSProperties["cp_comp_id"] = comp_id;
        ASPxCallbackPanel1.JSProperties["cp_add_curr_date"] = date_.Text;

    }

    /// <summary>
    /// A non-empty callback parameter is taken as the account id to show. An empty one falls back
    /// to the combo's value, or "0" when nothing is selected.
    /// </summary>
    protected void ASPxGridView1_CustomCallback(object sender, DevExpress.Web.ASPxGridViewCustomCallbackEventArgs e)
    {
        get_user_info();
        if (e.Parameters.Length > 0)
        {
            if (!is_number(acc_name.Value.ToString())) return;
            SqlDataSource_gv.SelectParameters["comp_id"].DefaultValue = comp_id;
            SqlDataSource_gv.SelectParameters["b_id"].DefaultValue = e.Parameters;
            ASPxGridView1.DataBind();
        }
        else
        {
            SqlDataSource_gv.SelectParameters["comp_id"].DefaultValue = comp_id;
            SqlDataSource_gv.SelectParameters["b_id"].DefaultValue =
                (acc_name.Value == null) ? "0" : acc_name.Value.ToString();
            ASPxGridView1.DataBind();
        }

    }

    protected void ASPxGridView1_RowDeleted(object sender, DevExpress.Web.Data.ASPxDataDeletedEventArgs e)
    {
        
    }

    /// <summary>
    /// "-200" enters edit mode and "-300" resets the form. Any other parameter goes through the
    /// account and currency checks before add_tran.
    /// </summary>
    protected void ASPxCallbackPanel1_Callback(object sender, DevExpress.Web.CallbackEventArgsBase e)
    {
        get_user_info();
        if (e.Parameter.Length > 0)
        {
            if(e.Parameter.Equals("-200"))
            {
                hide_controls(true);
                fund_name.Text = hf.Get("cbVal").ToString();
                return;
            }else
            if (e.Parameter.Equals("-300"))
            {
                reset_fields(false);
                return;
            }
            // Typed text that is not an id is resolved by name. An unknown name asks the client to
            // open account creation and stops. A known name is swapped for its customer id.
            if (!is_number(Convert.ToString(acc_name.Value)))
            {
                if (check_cus_exist(acc_name.Text, comp_id) == 0)
                {
                    add_account_screen(acc_name.Text);
                    return;
                }
                else
                {
                    DB.fun db_ = define_db();
                    string s = string.Format(@"select id from customers where comp_id={0} and name='{1}'",
                        comp_id, sql_text(acc_name.Text));
                    acc_name.Value = db_.excute_query(s);
                }
              
            }

            // For a non-zero currency with no price on the entry date, the client is asked to add
            // a price, and the entry is not saved.
            if (this.curr.Value.ToString() != "0")
            {
                if (check_curr_price_exist(this.curr.Value.ToString(), date_.Text.ToString()) == 0)
                {
                    add_currency_price();
                    return;
                }
            }

            add_tran(e.Parameter);
            // This clears the edit row even when add_tran changed nothing.
            Session["tr_row"] = null;
        }
    }

    /// <summary>
    /// Creates a new customer under parent 211 with the typed name. On success, that customer
    /// becomes the selected fund, the popup closes, the radio list is rebound, and the name is
    /// stored in the hidden field.
    /// </summary>
    protected void account_money_ButtonClick(object source, DevExpress.Web.ButtonEditClickEventArgs e)
    {
        account_money.Validate();
        if (this.account_money.Text.Length > 0)
        {
            DB.fun db = define_db();
            object[] vals = {sql_text(this.account_money.Text),comp_id};
            int s = db.excute_query_update_del(string.Format(@"insert into customers(name,acc_p_id,comp_id) values('{0}',211,{1})", vals));
            if (s > 0)
            {
                this.fund_name.Text = this.account_money.Text;
                ASPxPopupControl1.ShowOnPageLoad = false;
                ASPxRadioButtonList1.DataBind();
                hf.Set("cbVal", this.account_money.Text);
                this.account_money.Text = "";
                remarks.Focus();
            }
        }
    }

    /// <summary>
    /// The delete runs here under the same company, user and bill_id -1 limits as add_tran.
    /// </summary>
    protected void ASPxGridView1_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {
        DB.fun db = define_db();
        object[] vals = { e.Keys["id"], comp_id, user_id };
        String query = string.Format(@"delete from transactions where id={0} 
and comp_id={1} and check_user(r_user_id,{2}) and bill_id=-1", vals);
        int s = db.excute_query_update_del(query);
        if (s > 0)
        {

            refresh_gv();
        }
        // Cancelling stops the grid's own data source from running a second delete after the
        // manual one.
        e.Cancel = true;
    }

    protected void ASPxGridView1_CustomColumnDisplayText(object sender, DevExpress.Web.ASPxGridViewColumnDisplayTextEventArgs e)
    {
        if (e.Column.FieldName == "cr_amount" || e.Column.FieldName == "db_amount")
        {
            e.DisplayText = format_number(e.Value);
        }
    }

    /// <summary>
    /// Splits the filter on spaces. Every word must be contained in at least one of name, number or
    /// phone. For example, "ali 05" keeps rows where some column contains ali and some column
    /// contains 05. Matches are highlighted in all three columns.
    /// </summary>
    protected void cusName_CustomFiltering(object sender, DevExpress.Web.ListEditCustomFilteringEventArgs e)
    {
        try
        {
            string[] words = e.Filter.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            string[] columns = new[] { "acc_name", "acc_id", "phone" };
            e.FilterExpression = DevExpress.Data.Filtering.CriteriaOperator.And(
                words.Select(w => DevExpress.Data.Filtering.CriteriaOperator.Or(
                    columns.Select(c => new DevExpress.Data.Filtering.FunctionOperator(
                        DevExpress.Data.Filtering.FunctionOperatorType.Contains,
                        new DevExpress.Data.Filtering.CriteriaOperator[]
                            { new DevExpress.Data.Filtering.OperandProperty(c), w })
                    ))
                )).ToString();
            e.CustomHighlighting = columns.ToDictionary(c => c, c => words);
        }
        catch (Exception ex)
        {
        }

    }
}
