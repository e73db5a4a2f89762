/*
 * Edits a cash receipt or payment document as a set of account lines staged in tr_p_temps under
 * the current session and user, then posts them to transactions with bill_id -3. Page_Load opens
 * the connection, clears the staging rows and, when Session["doc_tr_id"] names a saved document,
 * copies its lines back into staging; the grid's batch and row events then insert, update and
 * delete staged rows through insert_row, update_row and delete_row. ASPxCallbackPanel1_Callback
 * reads a parameter string and, by its value, saves, deletes, prints, re-stamps header fields or
 * switches the type or payment mode. bill_save copies the document's staged rows into transactions
 * plus one opposite row against the cash account, and get_temp_TRS drops that row again when a
 * document is reloaded. hf_opt holds "1" for a new document and "2" for a saved one, and several
 * steps branch on it.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

using System.Data.Odbc;

using System.Data;


using DevExpress.Web;
using DevExpress.Data.Filtering;
using DevExpress.Data.Linq;
using mohaseb;
using DB;


public partial class userControls_transactions_doc_in : ControlBase
{


    fun f;
    OdbcConnection conn;
    /// <summary>
    /// comp_id, user_id and br_id keep these defaults only until get_user_info overwrites them from
    /// Session at the start of each load, callback and batch update.
    /// </summary>
    string comp_id = "0";
    string user_id = "1";
    string br_id = "0";
    /// <summary>
    /// Account lookup over customers for one company: {0} takes the company id, and accounts whose
    /// parent id, read as text, starts with 211 are left out.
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

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, callbacks included, so conn, user fields and the permission check
        // are set before any event handler uses them.
        f = define_db();
        conn = new OdbcConnection(f.conn_string);
        conn.Open();
        get_user_info();
        VerifyPermission(2, conn);

        if (!IsPostBack && !this.Page.IsCallback)
        {

            get_user_info();
            VerifyPermission(2, conn);


            if (Session["mobile"] != null )
            {
                ASPxFormLayout1.SettingsAdaptivity.AdaptivityMode = FormLayoutAdaptivityMode.SingleColumnWindowLimit;
            }

            // -3 is the same bill_id value the queries below use to mark cash documents.
            hf_bill_id_.Set("cbVal",-3);

            // A fresh page load starts from empty staging for this session, so rows left by an
            // earlier visit are not mixed into the new document.
            reset_table();
            // When the query string asks for a different type than the session holds, the
            // remembered document is dropped and the new type is kept.
            if(Session["tr_type"] != null && Session["tr_type"].ToString() != Request.QueryString["t"])
            {
                Session["doc_tr_id"] = null;
                Session["tr_type"] = Request.QueryString["t"];
            }

            // An id in the query string also forgets the remembered document, so the branch below
            // opens a new one of type t.
            if (Request.QueryString["id"] != null)
            {
                Session["doc_tr_id"] = null;
                Session["tr_type"] = Request.QueryString["t"];
            }

            // Reopening a saved document: its lines are copied into staging, the form is bound and
            // the controls switch to edit mode.
            if (Session["doc_tr_id"] !=null && Session["tr_type"] != null && Session["doc_tr_id"].ToString().Length > 0)
            {
                tr_id.Text = Session["doc_tr_id"].ToString();
                Session["bill_gv_info"] = tr_id.Text;
                get_temp_TRS(Session["session_id"].ToString(),comp_id,user_id,tr_id.Text,Session["tr_type"].ToString());
                ASPxFormLayout1.DataBind();
                reset_fields(false);

                // If binding leaves date_ empty, the page falls back to a new, empty document of
                // the query-string type.
                if(date_.Value == null)
                {
                    Session["doc_tr_id"] = null;
                    Session["tr_type"] = Request.QueryString["t"];
                    ASPxFormLayout1.DataBind();
                    reset_fields(true);
                }
            }
            else
            {
                if (Request.QueryString["t"] != null)
                {
                    Session["tr_type"] = Request.QueryString["t"];
                }
                ASPxFormLayout1.DataBind();
                reset_fields(true);

            }

            
            this.Page.Title = "سندات قبض/صرف";
            // Setting 21 in sys_conf turns on the cc_cus_id column of the grid.
            if(get_sys_conf("21") == "1")//cc_cus
            {
                ASPxGridView1.Columns["cc_cus_id"].Visible = true;
            }
            // Runs after reset_fields, which has already defaulted ASPxRadioButtonList3 to 0, so
            // its Value is not null here.
            cheque_feature();
            update_title();
        }
    }


    /// <summary>
    /// Payment mode "1" shows the cheque number and date columns and relabels the fund field; any
    /// other value hides the columns and restores the default caption. A null
    /// ASPxRadioButtonList3.Value would throw on ToString.
    /// </summary>
    private void cheque_feature()
    {

        if(ASPxRadioButtonList3.Value.ToString() == "1")
        {
            ASPxGridView1.Columns["cheque_no"].Visible = true;
            ASPxGridView1.Columns["cheque_date"].Visible = true;
            ASPxFormLayout1.FindItemOrGroupByName("fund_name_").Caption = "ح/ البنك:-";
        }
        else
        {
            ASPxGridView1.Columns["cheque_no"].Visible = false;
            ASPxGridView1.Columns["cheque_date"].Visible = false;
            ASPxFormLayout1.FindItemOrGroupByName("fund_name_").Caption = "ح/ الصندوق:-";
            
        }
        




    }
    /// <summary>
    /// Each of comp_id, user_id and br_id must be in Session; a missing key makes ToString throw.
    /// </summary>
    void get_user_info()
    {
        reset_sessions_info();
        comp_id = Session["comp_id"].ToString();
        user_id = Session["user_id"].ToString();
        br_id = Session["br_id"].ToString();
    }

    /// <summary>
    /// Doubles each single quote so the text can sit inside a quoted SQL literal, e.g. O'Neil
    /// becomes O''Neil; null stays null.
    /// </summary>
    string sql_text(object value)
    {
        return value == null ? null : value.ToString().Replace("'", "''");
    }

    protected void Page_Init(object sender, EventArgs e)
    {
        GridViewFeaturesHelper.SetupGlobalGridViewBehavior(ASPxGridView1, "", false);
    }
    

    /// <summary>
    /// b is true for a saved document and false for a new one. Buttons are first made visible, then
    /// narrowed by the page permission flags; hf_opt gets "1" for new and "2" for saved, which
    /// set_doc_no, bill_save and the print methods read later.
    /// </summary>
    public void hide_controls(bool b)
    {
        btn_add.ClientVisible = true; btn_delete.ClientVisible = b;btn_print.ClientVisible = true;

        btn_add.UseSubmitBehavior = false; btn_delete.UseSubmitBehavior = false;btn_print.UseSubmitBehavior = false;
        if (b)
        {
            remarks.Focus();
           
        }

        if (b)
        {
            btn_add.ClientVisible = pageEdit; btn_delete.ClientVisible = pageDelete; btn_print.ClientVisible = pageView;
        }
        else
        {
            btn_add.ClientVisible = pageAdd;
        }

        if(!b)
        {
            hf_opt.Set("cbVal","1");
        }
        else
        {
          hf_opt.Set("cbVal", "2");
        }


    }

    /// <summary>
    /// Shows the currency button only when get_tr_currency_list returns at least one row for bill
    /// -3 in this session.
    /// </summary>
    void check_currency()
    {
        fun f = define_db();

       
        System.Data.DataTable dt = f.get_tr_currency_list("-3", Session["user_id"].ToString(), Session["session_id"].ToString());
        if (dt != null && dt.Rows.Count > 0)
        {
            curr.Buttons[0].ClientVisible = true;
        }
        else
        {
            curr.Buttons[0].ClientVisible = false;
        }

    }
    /// <summary>
    /// Clears every staged row of this session whose user_id passes check_user for the current
    /// user.
    /// </summary>
    void reset_table()
    {
        string q = string.Format("delete from tr_p_temps where check_user(user_id,{0}) and session_id='{1}' ", user_id, Session["session_id"]);
        f.excute_query_update_del_b(q, conn);
    }
    /// <summary>
    /// Only builds the query; callers run it after a successful insert or update. It copies the
    /// header remarks into staged rows of the current document whose remarks are empty. tr_id must
    /// hold a number or long.Parse throws.
    /// </summary>
    string update_p_remarks()
    {
        string q = string.Format("update tr_p_temps set remarks='" + sql_text(remarks.Text) + "' where (remarks is null or remarks='') and user_id={0} and session_id='{1}' and p_id='" + long.Parse(tr_id.Text) + "' ", user_id, Session["session_id"]);

       
        return q;

    }
    /// <summary>
    /// Loads a saved document into staging: first the session's and the document's old staged rows
    /// are removed, then its rows are copied from transactions_v for this company and type. The
    /// copies take the current session and user so later queries find them.
    /// </summary>
    void get_temp_TRS(string session_id, string comp_id_, string user_id_, string tr_id_, string tr_type_)
    {

        reset_table();
        fun f = define_db();
        string q = string.Format(@"delete from tr_p_temps where p_id={0} and session_id='{1}' 
and check_user(user_id,{2}) ", tr_id_, session_id, user_id_);

        string q2 = string.Format(@"
insert into tr_p_temps(p_id,p_amount,date_,p_date,p_remarks,p_ref_no 
             ,cus_id,t_cus_id,out,in_,curr_id,p_curr_id,bill_id,remarks,tr_type,cash_id
             ,curr_price,p_curr_price,curr_mod ,param1,param2,session_id,user_id,cc_cus_id,p_cc_cus_id,pay_id,cheque_no,cheque_date) 
             select  p_id,p_amount,date_,p_date,p_remarks,p_ref_no 
             ,cus_id,t_cus_id,out,""in"",curr_id,p_curr_id,bill_id,remarks,tr_type,cash_id
			 ,curr_price,p_curr_price,curr_mod ,param1,param2,'{2}','{3}' ,cc_cus_id,
(select bb.p_cc_cus_id from transactions_v bb
        where bb.p_id=a.p_id and bb.comp_id=a.comp_id and bb.p_cc_cus_id is not null) p_cc_cus_id
,pay_id,cheque_no,cheque_date
             from transactions_v a
where bill_id=-3 and p_id={0} and comp_id='{1}' and check_user(r_user_id,'{3}') 
 and tr_type={4}

", tr_id_, comp_id_, session_id, user_id_, int.Parse(tr_type_));



       

        f.ExecuteTransaction(new string[] { q, q2 }, conn);
        // The counter row that bill_save wrote for the cash account is removed here, so staging
        // holds only the account lines the grid edits.
        delete_cash_transactions();

    }
    /// <summary>
    /// Resets the header for a new document (isNew true) or refreshes it for an open one. A new
    /// document also clears the remembered id and staging, and gets a default date, currency, fund
    /// account and reference number.
    /// </summary>
    void reset_fields(bool isNew)
    {
        if (isNew)
        {
            Session["doc_tr_id"] = null;
            reset_table();
        }

        hide_controls(!isNew);
        fun f = define_db();

        h_comp_id.Text = comp_id;

        // The default fund account comes from sys_conf id 1, falling back to customer -3. &
        // evaluates both sides, which only costs a length check.
        if (fund_name.Text.Length == 0 & isNew)
        {
            fund_name.Text = f.excute_query("select name from customers where id=(select value_::integer from sys_conf where id=1) and comp_id=" + comp_id);
            if(fund_name.Text.Length == 0)
            {
                fund_name.Text = f.excute_query("select name from customers where id=-3 and comp_id=" + comp_id);
            }
        }


        if (isNew)
        {

            date_.Value = date_.Value == null ? System.DateTime.Now.Date : date_.Value;
            curr.Value = curr.Value == null ? 0 : curr.Value;
            amount.Text = "";
              remarks.Text = "";
              tr_id.Text = "";
        }

        if (doc_ref_no.Text.Length == 0)
        {

            doc_ref_no.Focus();

           
        }

        // With no type chosen, the query-string type is used, else 5; update_title then sets the
        // matching captions.
        if (ASPxRadioButtonList2.Value == null)
        {
            if(Request.QueryString["t"] != null)
            {
                ASPxRadioButtonList2.Value = int.Parse(Request.QueryString["t"]);
                update_title();
            }
            else
            {
                ASPxRadioButtonList2.Value = 5;
            }
        }

        ASPxRadioButtonList3.Value = ASPxRadioButtonList3.Value == null ? 0 : ASPxRadioButtonList3.Value;

        // Payment mode "1" on a new document swaps the fund account for the sys_conf id 24
        // account, falling back to customer -20.
        if (ASPxRadioButtonList3.Value.ToString() == "1" & isNew)
        {
            fund_name.Text = f.excute_query("select name from customers where id=(select value_::integer from sys_conf where id=24) and comp_id=" + comp_id);
            if (fund_name.Text.Length == 0)
            {
                fund_name.Text = f.excute_query("select name from customers where id=-20 and comp_id=" + comp_id);
            }
        }
 

        if (isNew)
        {
            set_doc_no(isNew);
        }

        hide_curr_price(isNew);


    }



    /// <summary>
    /// Returns whether the currency button ends up visible. New documents always hide it. Otherwise
    /// it is shown when the header currency is not 0 and check_curr_price_exist returns nonzero for
    /// the date, or when check_curr_price_exist_trs2 reports a currency id above 0 among the staged
    /// rows.
    /// </summary>
    bool hide_curr_price(bool new_)
    {

        curr.Buttons[0].ClientVisible = false;
        if (new_)
        {
            return false;
        }


        if (curr.Value.ToString() != "0" && check_curr_price_exist(curr.Value.ToString(), date_.Text.ToString()) != 0)
        {
            curr.Buttons[0].ClientVisible = true;
            return true;
        }



        int p_curr_id = check_curr_price_exist_trs2(date_.Text.ToString(), user_id, comp_id, Session["tr_type"].ToString(), "-3", Session["session_id"].ToString());
        if (p_curr_id > 0)
        {
            curr.Buttons[0].ClientVisible = true;
            return true;
        }
        else
        {
            curr.Buttons[0].ClientVisible = false;
            return false;
        }
    }

    /// <summary>
    /// Same fund defaults as reset_fields: mode "1" uses sys_conf 24 then customer -20, any other
    /// or null mode uses sys_conf 1 then customer -3. The empty string is returned when neither
    /// lookup finds a name.
    /// </summary>
    string get_def_fund_name()
    {
        fun f = define_db();
        string name = "";
        if (ASPxRadioButtonList3.Value != null && ASPxRadioButtonList3.Value.ToString() == "1")
        {

            name = f.excute_query("select name from customers where id=(select value_::integer from sys_conf where id=24) and comp_id=" + comp_id);
            if (name.Length == 0)
            {
                name = f.excute_query("select name from customers where id=-20 and comp_id=" + comp_id);
            }
        }
        else
        {
            name = f.excute_query("select name from customers where id=(select value_::integer from sys_conf where id=1) and comp_id=" + comp_id);
            if (name.Length == 0)
            {
                name = f.excute_query("select name from customers where id=-3 and comp_id=" + comp_id);
            }
        }


        return name;

    }
    /// <summary>
    /// Next reference number is the highest numeric p_ref_no plus one for this company, type and
    /// cash account; e.g. a highest value of 41 gives 42, and no rows gives "1".
    /// </summary>
    void set_doc_no(bool force_update)
    {
        fun f = define_db();

        string d = f.excute_query(string.Format(@"select max(COALESCE(p_ref_no,0)::numeric)+1  from transactions where comp_id={0} and tr_type={1} and cash_id=(select id from customers where name='{2}' and comp_id={0})",comp_id,int.Parse(ASPxRadioButtonList2.Value.ToString()),sql_text(fund_name.Text)));

        doc_ref_no.Text = d == null || d.Length == 0 ? "1" : d;

       

        // && binds tighter than ||, so a new tr_id is taken when tr_id is empty, or when
        // force_update is set on a new document (hf_opt "1").
        if (tr_id.Text.Length == 0  || force_update && hf_opt.Get("cbVal").ToString() == "1")
        {
            string tr_id_ = f.get_doc_tr_id2();
            tr_id.Text = tr_id_ == null || tr_id_.Length == 0 ? "1" : tr_id_;
        }
    }

    /// <summary>
    /// Stages one new grid line and returns the affected row count, or 0 when it is skipped for a
    /// missing account, amount or currency, or when the account equals the fund account.
    /// </summary>
    int insert_row(OrderedDictionary NewValues)
    {

        if (NewValues["cus_name"] == null || NewValues["amount"] == null || NewValues["curr_name"] == null)
            return 0;

        if (NewValues["cus_name"].ToString() == fund_name.Text)
            return 0;

        // A line currency other than 0 with no price for the document date puts the add-price
        // prompt on the grid, but the row is still inserted.
        if (NewValues["curr_name"].ToString() != "0" && check_curr_price_exist(NewValues["curr_name"].ToString(), date_.Text.ToString()) == 0)
        {
            string t = get_text_by_value("curr_name", NewValues["curr_name"], ASPxGridView1);
            add_currency_price(t, false);
        }
        fun f = define_db();


        // Index map for the query: 2 is in_ (-1 for type 5, 1 otherwise), 3 is the amount stored
        // as out, 12 the header currency, 13 tr_id, 14 header remarks, 15 reference number, 16
        // cc_cus_id, 17 payment mode, 18 cheque number, 19 cheque date.
        var v = new object[]
       {
            long.Parse(NewValues["cus_name"].ToString()), sql_text(date_.Text.ToString()),
            int.Parse(ASPxRadioButtonList2.Value.ToString()) == 5 ? "-1" : "1",
            Math.Abs(double.Parse(NewValues["amount"].ToString())),
            sql_text(NewValues["remarks"]), "-3",sql_text(fund_name.Text) ,comp_id,Convert.ToInt64(NewValues["curr_name"])
           ,int.Parse(ASPxRadioButtonList2.Value.ToString()), user_id , Session["session_id"]
           ,Convert.ToInt64(curr.Value),long.Parse(tr_id.Text),sql_text(remarks.Text),sql_text(doc_ref_no.Text),NewValues["cc_cus_id"] == null ? null : (object)Convert.ToInt64(NewValues["cc_cus_id"])
           ,int.Parse(ASPxRadioButtonList3.Value.ToString()),sql_text(NewValues["cheque_no"]),NewValues["cheque_date"]
       };


       

        // SqlInt32.Null and SqlBoolean.Null format as the text Null, so {16} or {17} becomes a
        // bare SQL NULL instead of an empty value.
        if (v[16] == null)
        {
            v[16] = System.Data.SqlTypes.SqlInt32.Null;
        }
        if (v[17] == null)
        {
            v[17] = System.Data.SqlTypes.SqlBoolean.Null;
        }


        // The cheque date is written as yyyy-MM-dd; an empty string is turned into NULL by the
        // CASE in the insert.
        if(NewValues["cheque_date"] != null)
        {
            v[19] = Convert.ToDateTime(NewValues["cheque_date"]).ToString("yyyy-MM-dd");
        }
        else
        {
            v[19] = "";
        }

        string q = string.Format(@"insert into tr_p_temps(cus_id,date_,p_date,""in_"",out,remarks,bill_id,cash_id,
            curr_id,tr_type,user_id,session_id,param2,p_curr_id,p_id,p_remarks,p_ref_no
,cc_cus_id,pay_id,cheque_no,cheque_date)
            values('{0}',date('{1}'),date('{1}'),'{2}','{3}','{4}','{5}'
            ,(select id from customers where name='{6}' and comp_id={7}),{8},{9},{10},'{11}',''
            ,{12},'{13}','{14}','{15}',{16},{17},
(case when length('{18}')=0 then null else '{18}' end),
date(case when length('{19}')=0 then null else '{19}' end)
)
", v);

        string q2 = update_p_remarks();
        int i = f.excute_query_update_del(q);
        // Header remarks are copied into empty line remarks only when the insert changed a row.
        if (i > 0)
        {
            f.excute_query_update_del(q2);
        }

        return i;


    }

    /// <summary>
    /// Same checks and value layout as insert_row, shifted by one: 16 is the grid key matched
    /// against no_, 17 cc_cus_id, 18 payment mode, 19 cheque number, 20 cheque date. DBNull from
    /// the grid is handled like null for cc_cus_id and the cheque date.
    /// </summary>
    int update_row(OrderedDictionary NewValues,OrderedDictionary Keys)
    {

        if (NewValues["cus_name"] == null || NewValues["amount"] == null || NewValues["curr_name"] == null)
            return 0;

        if (NewValues["cus_name"].ToString() == fund_name.Text)
            return 0;

        if (NewValues["curr_name"].ToString() != "0" && check_curr_price_exist(NewValues["curr_name"].ToString(), date_.Text.ToString()) == 0)
        {
            string t = get_text_by_value("curr_name", NewValues["curr_name"], ASPxGridView1);
            add_currency_price(t, false);
        }
        fun f = define_db();
        var v = new object[]
       {
            long.Parse(NewValues["cus_name"].ToString()), sql_text(date_.Text.ToString()),
            int.Parse(ASPxRadioButtonList2.Value.ToString()) == 5 ? "-1" : "1",
            Math.Abs(double.Parse(NewValues["amount"].ToString())),
            sql_text(NewValues["remarks"]), "-3",sql_text(fund_name.Text) ,comp_id,Convert.ToInt64(NewValues["curr_name"])
           ,int.Parse(ASPxRadioButtonList2.Value.ToString()), user_id , Session["session_id"]
           ,Convert.ToInt64(curr.Value),tr_id.Text,sql_text(remarks.Text),doc_ref_no.Text,Convert.ToInt64(Keys["id"]),NewValues["cc_cus_id"] == null || NewValues["cc_cus_id"] is DBNull ? null : (object)Convert.ToInt64(NewValues["cc_cus_id"])
           ,int.Parse(ASPxRadioButtonList3.Value.ToString()),sql_text(NewValues["cheque_no"]),NewValues["cheque_date"]
       };



        if (v[17] == null)
        {
            v[17] = System.Data.SqlTypes.SqlInt32.Null;
        }
        if (v[18] == null)
        {
            v[18] = System.Data.SqlTypes.SqlBoolean.Null;
        }

        if (NewValues["cheque_date"] != null && !(NewValues["cheque_date"] is DBNull))
        {
            v[20] = Convert.ToDateTime(NewValues["cheque_date"]).ToString("yyyy-MM-dd");
        }
        else
        {
            v[20] = "";
        }


        // The reference number and tr_id in the array are not written here; the row is found by
        // no_ together with session and user.
        string q = string.Format(@"update tr_p_temps set cus_id='{0}',
date_=date('{1}'),""in_""='{2}',out='{3}',
remarks='{4}',bill_id='{5}',cash_id=(select id from customers where name='{6}' and comp_id={7})
,curr_id='{8}',tr_type='{9}',user_id='{10}',session_id='{11}'
,p_date=date('{1}'),p_curr_id={12},p_remarks='{14}'
,cc_cus_id={17}
,pay_id={18},cheque_no=case when length('{19}')=0 then null else '{19}' end
,cheque_date=date(case when length('{20}')=0 then null else '{20}' end)
where no_='{16}' and session_id='{11}' and user_id={10};", v);
        string q2 = update_p_remarks();
        int i = f.excute_query_update_del(q);
        if (i > 0)
        {
            f.excute_query_update_del(q2);
        }

        return i;


    }

    /// <summary>
    /// Removes one staged row by the id in Values, limited to this session and user. Values must
    /// also hold amount, since it is parsed while the array is built.
    /// </summary>
    int delete_row(OrderedDictionary NewValues, OrderedDictionary Keys)
    {
        if (Keys["id"] == null)
            return 0;
        fun f = define_db();

        var v = new object[]
      {
            NewValues["cus_name"], date_.Text.ToString(),
            int.Parse(ASPxRadioButtonList2.Value.ToString()) == 5 ? "-1" : "1",
            Math.Abs(double.Parse(NewValues["amount"].ToString())),
            NewValues["remarks"], "-3",fund_name.Text ,comp_id,NewValues["curr_name"]
          ,int.Parse(ASPxRadioButtonList2.Value.ToString()), user_id , Session["session_id"],NewValues["id"]
       };

        string q = string.Format(@"delete from  tr_p_temps  where no_='{12}' and session_id='{11}'
        and user_id={10};", v);
        int i = f.excute_query_update_del(q);

        return i;
    }
    void refresh_gv()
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
    /// Depth-first search: direct lookup first, then each child subtree in order, returning the
    /// first match or null.
    /// </summary>
    public Control FindControlDeep(Control parent, string id)
    {
        Control child = parent.FindControl(id);
        if (child == null)
        {
            for (int i = 0; i < parent.Controls.Count; i++)
            {
                child = FindControlDeep(parent.Controls[i], id);
                if (child != null) break;
            }
        }
        return child;
    }


   
    /// <summary>
    /// Passes the typed account name and company to the client through callback properties so it
    /// can open the add-account screen; an empty name does nothing.
    /// </summary>
    void add_account_screen(string doc_ref_no_add)
    {

        if (doc_ref_no_add.Length == 0)
            return;

        ASPxCallbackPanel1.JSProperties["cp_add_account"] = doc_ref_no_add;
        ASPxCallbackPanel1.JSProperties["cp_comp_id"] = comp_id;
    }

    /// <summary>
    /// With no currency text, or when panel_ is set, the prompt goes through the callback panel,
    /// using the header currency when none is given and skipping currency 0. Otherwise it goes on
    /// the grid's properties so it returns with the grid's own callback.
    /// </summary>
    void add_currency_price(string curr_tr_ = null,bool panel_=false)
    {

        if (curr_tr_ == null | panel_)
        {
            if(curr_tr_ == null && curr.Value.ToString() == "0")
            {
                return;
            }

            ASPxCallbackPanel1.JSProperties["cp_add_curr"] = curr_tr_== null ? curr.Text : curr_tr_;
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

  
    protected void ASPxGridView1_RowDeleted(object sender, DevExpress.Web.Data.ASPxDataDeletedEventArgs e)
    {
        refresh_gv();
    }

    /// <summary>
    /// Type 5 gets one pair of title and accounts captions, every other type the other pair.
    /// </summary>
    void update_title()
    {
        if(int.Parse(ASPxRadioButtonList2.Value.ToString()) == 5)
        {
            ASPxFormLayout1.FindItemOrGroupByName("form_title").Caption = "سند قبض"; 
            ASPxFormLayout1.FindItemOrGroupByName("form_accounts").Caption = "من حسابات:"; 
        }
        else
        {
            ASPxFormLayout1.FindItemOrGroupByName("form_title").Caption = "سند صرف";
            ASPxFormLayout1.FindItemOrGroupByName("form_accounts").Caption = "إلى حسابات:";
        }

    }

    /// <summary>
    /// Pushes header values onto staged rows: date, header currency and cash account, with the
    /// three price fields reset to 0. new_p_id false limits this to rows of the current tr_id; true
    /// updates every row of the session and also stamps tr_id, type and in_, used when the type
    /// changes.
    /// </summary>
    void update_doc_total(bool new_p_id)
    {
        fun f = define_db();

        string in_ = "0";
        if (int.Parse(ASPxRadioButtonList2.Value.ToString()) == 5)
        {
            in_ = "-1";
            ASPxFormLayout1.FindItemOrGroupByName("form_title").Caption = "سند قبض";
            ASPxFormLayout1.FindItemOrGroupByName("form_accounts").Caption = "من حسابات:";
        }
        else
        {
            in_ = "1";
            ASPxFormLayout1.FindItemOrGroupByName("form_title").Caption = "سند صرف";
            ASPxFormLayout1.FindItemOrGroupByName("form_accounts").Caption = "إلى حسابات:";
        }


        string q = "";

        if (!new_p_id)
        {
            q = string.Format("update tr_p_temps set curr_price=0,p_date=date('" + sql_text(date_.Text) + "'),date_=date('" + sql_text(date_.Text) + "'),p_curr_id='"
              + Convert.ToInt64(curr.Value) + "',p_curr_price=0,curr_mod=0,cash_id=(select id from customers where name='" + sql_text(fund_name.Text) + "'" +
                " and comp_id='" + comp_id + "')   where p_id=" + long.Parse(tr_id.Text) + " and session_id='{0}' and user_id={1}", Session["session_id"], user_id);
        }
        else
        {
            q = string.Format("update tr_p_temps set curr_price=0,p_date=date('" + sql_text(date_.Text) + "'),date_=date('" + sql_text(date_.Text) + "'),p_curr_id='"
            + Convert.ToInt64(curr.Value) + "',p_curr_price=0,curr_mod=0,cash_id=(select id from customers where name='" + sql_text(fund_name.Text) + "'" +
              " and comp_id='" + comp_id + "')   , p_id=" + long.Parse(tr_id.Text) + ",tr_type=" + int.Parse(ASPxRadioButtonList2.Value.ToString()) + ",in_=" + in_ + " where session_id='{0}' and user_id={1}", Session["session_id"], user_id);

          
        }


       

        int r = f.excute_query_update_del(q);
        if (r > 0)
        {
            refresh_gv();
        }



    }



    /// <summary>
    /// q1 drops counter rows: a cash-account row whose in_ differs from the line direction, e.g.
    /// for type 5 lines carry -1 and the counter carries 1, so the 1 row is removed. q2 and q3 zero
    /// the prices of rows in currency 0.
    /// </summary>
    void delete_cash_transactions()
    {
        string q1 = string.Format(@"delete from tr_p_temps where bill_id=-3 and cus_id=cash_id 
               and in_<>(case when tr_type=6 then 1 when tr_type=5 then -1 else 0 end)
          and cash_id=
         (select id from customers where name = '" + sql_text(get_fund_name()) + "' and comp_id=" + comp_id + ") and session_id='{0}' and check_user(user_id,{1})"
        , Session["session_id"], user_id);


        string q2 = string.Format(@"update tr_p_temps set curr_price=0 where curr_id=0
    and session_id='{0}' and user_id={1}", Session["session_id"], user_id);
        string q3 = string.Format(@"update tr_p_temps set p_curr_price=0 where p_curr_id=0
           and session_id ='{0}'
        and check_user(user_id,{1})", Session["session_id"], user_id);

        fun f = define_db();
        f.ExecuteTransaction(new string[] { q1, q2, q3 });

        
    }

    /// <summary>
    /// For a new document the text box is the source; for a saved one it is the cash account of the
    /// lowest no_ staged row of that document.
    /// </summary>
    public string get_fund_name()
    {
        if (Session["doc_tr_id"] == null || Session["doc_tr_id"].ToString().Length == 0)
            return fund_name.Text;

        fun f = define_db();

        string q = string.Format(@"select b.name from tr_p_temps a,customers b where a.cash_id=b.id
                and p_id={0} and session_id='{1}' and user_id={2} and b.comp_id={3} order by no_ limit 1", Session["doc_tr_id"], Session["session_id"], user_id, comp_id);
        return f.excute_query(q);
    }

    /// <summary>
    /// Posts the staged document: license and empty-grid checks first, then reference checks,
    /// removal of counter rows, an update of header fields on staged rows, and inserts into
    /// transactions. reset true prepares a new document afterwards; false keeps this one open.
    /// </summary>
    void bill_save(bool reset)
    {

        fun f = define_db();

        if (!(f.check_lisence()))
        {
            ASPxWebControl.RedirectOnCallback("/pages/contact_us.aspx");
            return;
        }

        if (ASPxGridView1.VisibleRowCount == 0)
            return;


        // When get_doc_tr_id_check3 returns a count above 0, the reference number is recomputed
        // before saving.
        if (f.get_doc_tr_id_check3(doc_ref_no.Text, int.Parse(ASPxRadioButtonList2.Value.ToString()), tr_id.Text, fund_name.Text,comp_id) > 0)
        {
            set_doc_no(false);
        }


        // A new document whose reference passes get_doc_tr_id_check2 with a count above 0 is not
        // saved.
        if (hf_opt.Get("cbVal").ToString() == "1" && f.get_doc_tr_id_check2(doc_ref_no.Text, int.Parse(ASPxRadioButtonList2.Value.ToString()), tr_id.Text, comp_id) > 0)
        {

            return;
        }


        delete_cash_transactions();


        // Index map: 0 tr_id, 1 get_doc_account_pending result stored as p_amount, 6 type, 7 fund
        // name, 8 session, 9 and 11 user, 10 company, 12 cc_cus_id, 13 payment mode; nulls in 12
        // and 13 format as Null.
        var v = new object[]
       {
           long.Parse(tr_id.Text),f.get_doc_account_pending(Session["session_id"].ToString(),user_id,tr_id.Text,comp_id),sql_text(remarks.Text),sql_text(doc_ref_no.Text),sql_text(date_.Text.ToString()),"-3"
           ,int.Parse(ASPxRadioButtonList2.Value.ToString()),sql_text(fund_name.Text),Session["session_id"],user_id,comp_id,user_id,cc_cus_id.Value == null ? null : (object)Convert.ToInt64(cc_cus_id.Value)
           ,ASPxRadioButtonList3.Value == null ? null : (object)Convert.ToInt64(ASPxRadioButtonList3.Value),
       };

        if (v[12] == null)
        {
            v[12] = System.Data.SqlTypes.SqlBoolean.Null;
        }
        if (v[13] == null)
        {
            v[13] = System.Data.SqlTypes.SqlBoolean.Null;
        }

        // Re-saving a saved document keeps the r_user_id already stored in transactions instead of
        // the current user.
        if (hf_opt.Get("cbVal").ToString() == "2" && Session["doc_tr_id"] != null && Session["doc_tr_id"].ToString() != "")
        {
            v[11] = f.excute_query(string.Format(@"select distinct r_user_id from transactions where p_id={0} and comp_id={10} 
   and bill_id=-3 and p_id<>0", v));
        }

        string q = string.Format(@"update tr_p_temps set
p_amount={1},p_remarks='{2}',p_ref_no='{3}',p_date=date('{4}'),date_=date('{4}'),bill_id='{5}',tr_type='{6}',
cash_id=(select id from customers where name='{7}' and comp_id='{10}'),pay_id={13}
where p_id={0} and session_id='{8}' and user_id='{9}'
", v);

        // Old posted rows of the document are removed first, only on the hf_opt "2" path, so the
        // reinserted rows replace them.
        string q5 = string.Format(@"delete from transactions 
where p_id={0} and comp_id='{10}' and bill_id=-3 and p_id<>0 ", v);

        string q3 = string.Format(@"insert into transactions(p_id,p_amount,p_remarks,p_ref_no
    ,cus_id,t_cus_id,out,""in"",curr_id,p_curr_id,bill_id,remarks,date_,
    p_date,curr_price,p_curr_price,tr_type,cash_id,curr_mod ,param1,param2,user_id,r_user_id,comp_id
,cc_cus_id,pay_id,cheque_no,cheque_date)

    select p_id,p_amount,p_remarks,p_ref_no
,cus_id,t_cus_id,out,in_,curr_id,p_curr_id,bill_id,remarks,date_,p_date,curr_price,p_curr_price,tr_type,
cash_id,curr_mod ,param1,param2,user_id,{11},{10} ,cc_cus_id,pay_id,cheque_no,cheque_date
     from tr_p_temps where p_id={0} and session_id='{8}' and user_id='{9}' ", v);

        // One counter row per document: the cash account as cus_id, v[1] as out, the lines' in_
        // negated, the line currency in both currency fields, and remarks built from the type
        // name, "/" with p_remarks when present, and "#" with the reference.
        string q4 = string.Format(@"insert into transactions(p_id,p_amount,p_remarks,p_ref_no
          ,cus_id,t_cus_id,out,""in"",curr_id,p_curr_id,bill_id,remarks,date_,
          p_date,curr_price,p_curr_price,tr_type,cash_id,curr_mod,param2,user_id,r_user_id,comp_id
,p_cc_cus_id,pay_id)
          select p_id,p_amount,p_remarks,p_ref_no
          ,cash_id,t_cus_id
          ,'{1}',in_*-1,
          p_curr_id, p_curr_id
          , bill_id, 
(select name from tran_type where id={6})||
(case when p_remarks=null or p_remarks='' then '' else
'/' || p_remarks end)
          || '#' || p_ref_no,
          date_, p_date,
          p_curr_price, p_curr_price
          , tr_type, cash_id, curr_mod, param2,user_id,{11},{10},{12},{13}
           from tr_p_temps where p_id={0} and session_id='{8}' and user_id='{9}' 
order by p_id desc limit 1 ", v);

        int i = 0;
        if (hf_opt.Get("cbVal").ToString() == "2")
        {
            i = f.ExecuteTransaction(new string[] { q, q5, q3, q4 });
        }
        else
        {
            i = f.ExecuteTransaction(new string[] { q, q3, q4 });
        }

        if (i > 0)
        {
            // After a reset save the saved id stays in doc_p_tr_id for print_bill2, and the form
            // switches to a new document.
            if (reset)
            {
                Session["doc_p_tr_id"] = v[0];
                tr_id.Text = "";
                Session["doc_tr_id"] = "";

                ASPxFormLayout1.DataBind();
                reset_fields(true);
            }
            else
            {
                Session["doc_tr_id"] = v[0];
                Session["bill_gv_info"] = v[0];
                tr_id.Text = Session["doc_tr_id"].ToString();

                ASPxFormLayout1.DataBind();
                reset_fields(false);
            }
            refresh_gv();

        }

        // A previous page placed in Context.Items sends the client there after the save attempt.
        if (Context.Items["prevPage"] != null)
        {
            ASPxWebControl.RedirectOnCallback(Context.Items["prevPage"].ToString());
        }
    }


    /// <summary>
    /// Removes the posted rows of the current document and type from transactions;
    /// reset_fields(true) then clears staging and starts a new document.
    /// </summary>
    void bill_delete()
    {
        fun f = define_db();

        if (!(f.check_lisence()))
        {
            ASPxWebControl.RedirectOnCallback("/pages/contact_us.aspx");
            return;
        }

        if (ASPxGridView1.VisibleRowCount == 0)
            return;


        var v = new object[]
       {
           long.Parse(tr_id.Text),this.GetTotalSummaryValue(),remarks.Text,doc_ref_no.Text,date_.Text.ToString(),"-3"
           ,int.Parse(ASPxRadioButtonList2.Value.ToString()),fund_name.Text,Session["session_id"],user_id,comp_id
       };

        string q5 = string.Format(@"delete from transactions 
where p_id={0} and comp_id='{10}' and bill_id=-3 and p_id<>0 and tr_type={6}
", v);


        int i = f.ExecuteTransaction(new string[] { q5 });

        if (i > 0)
        {
            tr_id.Text = "";
            reset_fields(true);

            refresh_gv();

        }


    }
    /// <summary>
    /// hf "cbVal" carries the fund name chosen on the client; copying it back first makes later
    /// queries use that account.
    /// </summary>
    void restore_fund_name()
    {
        if (hf.Contains("cbVal"))
        {
            fund_name.Text = hf.Get("cbVal").ToString();

        }
    }

    /// <summary>
    /// Parameters: -200 shows edit buttons, -300 refreshes fields, 1 saves, -1 deletes, 2 and 3
    /// re-stamp header fields, 4 changes type, 5 and 13 print, 20 saves with info, 14 switches
    /// payment mode; other text is treated as an account name.
    /// </summary>
    protected void ASPxCallbackPanel1_Callback(object sender, CallbackEventArgsBase e)
    {

        get_user_info();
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


            if (e.Parameter.Equals("1"))
            {
                // Saving stops to ask for a currency price when the header currency or, per
                // check_curr_price_exist_trs, a line currency has none for the date.
                if (curr.Value.ToString() != "0" && check_curr_price_exist(curr.Value.ToString(), date_.Text.ToString()) == 0)
                {
                    add_currency_price(null, false);
                    return;
                }

                int p_curr_id = check_curr_price_exist_trs(date_.Text.ToString(), user_id, comp_id, ASPxRadioButtonList2.Value.ToString(), "-3", Session["session_id"].ToString());
                if (p_curr_id > 0)
                {
                    string t = get_text_by_value("curr_name", p_curr_id, ASPxGridView1);
                    add_currency_price(t, true);
                }
                else
                {
                    bill_save(true);
                }

                return ;
            }

            if (e.Parameter.Equals("-1"))
            {
                bill_delete();
                return ;
            }

            if (e.Parameter.Equals("2"))
            {

                update_doc_total(false);
                return ;
            }
            if (e.Parameter.Equals("3"))
            {
                if (hf.Get("cbVal") != null)
                {
                    update_doc_total(false);
                }

                // The accounts list is rebound against the newly chosen fund account.
                SqlDataSource_accounts.SelectParameters["fund_name"].DefaultValue = fund_name.Text;
                SqlDataSource_accounts.DataBind();
                return;
            }

            if (e.Parameter.Equals("4"))
            {
                // A new document is reloaded through add_doc.aspx with the new type; a saved one
                // gets a fresh reference. Both paths re-stamp every staged row with the new type
                // and in_.
                Session["tr_type"] = ASPxRadioButtonList2.Value;
                if (Session["doc_tr_id"] == null || Session["doc_tr_id"].ToString() == "")
                {
                    ASPxCallbackPanel1.JSProperties["cp_redirect2"] = true;
                    ASPxCallbackPanel1.JSProperties["cp_redirect_url2"] = "add_doc.aspx?t=" + ASPxRadioButtonList2.Value.ToString();
                }
                else
                {
                    set_doc_no(false);
                }
                   
                update_doc_total(true);
                return ;
                
            }

            if (e.Parameter.Equals("5"))
            {

                print_bill();
                return ;
            }

            if (e.Parameter.Equals("13"))
            {

                print_bill2();
                return ;
            }

            if (e.Parameter.Equals("20"))
            {

                bill_info();
                return ;
            }

            if (e.Parameter.Equals("14"))
            {

                // Switching payment mode on a new document resets it and takes a new reference and
                // tr_id; a saved document only gets a new reference.
                cheque_feature();
                if(Session["doc_tr_id"] == null  || Session["doc_tr_id"].ToString() == "")
                {
                    ASPxFormLayout1.DataBind();
                    reset_fields(true);
                    set_doc_no(true);
                }
                else
                {
                    set_doc_no(false);
                }
                
                return;

            }
            // unknown account name: open the add-account screen
            if ( !(is_number(e.Parameter)) && check_cus_exist(e.Parameter, comp_id) == 0)
            {
                if (Convert.ToString(ASPxRadioButtonList2.Value) != Request.QueryString["t"])
                {
                    ASPxFormLayout1.DataBind();
                    reset_fields(true);
                }
                add_account_screen(e.Parameter);
                return;
            }

            return;
        }

    }

    /// <summary>
    /// Marks cp_info for the client and saves without resetting; an empty grid does neither.
    /// </summary>
    void bill_info()
    {

        if (ASPxGridView1.VisibleRowCount == 0)
            return;

        ASPxCallbackPanel1.JSProperties["cp_info"] = true;
        bill_save(false);

    }


    /// <summary>
    /// Saves and keeps the document open; for a saved document its tr_id becomes the id to print
    /// before the client is sent to print_doc.aspx.
    /// </summary>
    void print_bill()
    {


        bill_save(false);
        if (hf_opt.Get("cbVal").ToString() == "2")
        {
            Session["doc_p_tr_id"] = tr_id.Text;
        }
        Session["tr_type"] = ASPxRadioButtonList2.Value;
        ASPxCallbackPanel1.JSProperties["cp_redirect"] = true;
        ASPxCallbackPanel1.JSProperties["cp_redirect_url"] = "print_doc.aspx";
        return;

    }

    /// <summary>
    /// After a successful reset save hf_opt is "1", so the id stored by bill_save is used; if
    /// nothing was ever saved in this session doc_p_tr_id is null and no redirect is set.
    /// </summary>
    void print_bill2()
    {

            bill_save(true);
    

        if (hf_opt.Get("cbVal").ToString() == "2")
        {
            Session["doc_p_tr_id"] = tr_id.Text;
        }

         if (Session["doc_p_tr_id"] == null)
            return ;
        Session["tr_type"] = ASPxRadioButtonList2.Value;
        ASPxCallbackPanel1.JSProperties["cp_redirect"] = true;
        ASPxCallbackPanel1.JSProperties["cp_redirect_url"] = "print_doc.aspx";
        return;

    }



    protected void account_money_ButtonClick(object source, ButtonEditClickEventArgs e)
    {
    }

    protected void CancelEditing(CancelEventArgs e)
    {
        e.Cancel = true;
        this.ASPxGridView1.CancelEdit();
    }


    /// <summary>
    /// Applies all grid batch edits to staging. Deletes run first; if validation flagged an unknown
    /// account the handler stops with e.Handled false, after those deletes are already applied. The
    /// sender must be a BootstrapGridView, or view is null.
    /// </summary>
    protected void ASPxGridView1_BatchUpdate(object sender, DevExpress.Web.Data.ASPxDataBatchUpdateEventArgs e)
    {

        get_user_info();
        restore_fund_name();
        bool res = false;
        fun f = define_db();

        DevExpress.Web.Bootstrap.BootstrapGridView view = sender as DevExpress.Web.Bootstrap.BootstrapGridView;

        int i = 0;
        foreach (DevExpress.Web.Data.ASPxDataDeleteValues args in e.DeleteValues)
            i = delete_row(args.Values, args.Keys);

        if (view.JSProperties.ContainsKey("cpHasErrors") && (bool)view.JSProperties["cpHasErrors"])
        {
            e.Handled = false;
            return;
        }


        foreach (DevExpress.Web.Data.ASPxDataInsertValues args in e.InsertValues)
        {

            i = insert_row(args.NewValues);
            if (i > 0)
            {
                // After an insert the grid moves to its last page, where the new row appears.
                ASPxGridView1.PageIndex = ASPxGridView1.PageCount - 1;
            }
            view.JSProperties["cpHasChnage"] = true;
            res = true;
        }
        foreach (DevExpress.Web.Data.ASPxDataUpdateValues args in e.UpdateValues)
        {
            i = update_row(args.NewValues, args.Keys);
            view.JSProperties["cpHasChnage"] = true;
        }
        
         if(res)
        {
            view.JSProperties["cpNew"] = true;
        }

        // Handled stops the grid from running its own data-source operations, since rows were
        // already written above.
        e.Handled = true;




       // Tells the client whether the currency button should now be visible.
       view.JSProperties["cp_show_curr_price"] = hide_curr_price(false);
    }
    protected void ASPxGridView1_CellEditorInitialize(object sender, DevExpress.Web.ASPxGridViewEditorEventArgs e)
    {
    }
    protected void ASPxGridView1_InitNewRow(object sender, DevExpress.Web.Data.ASPxDataInitNewRowEventArgs e)
    {

        // New lines default to the header currency, or 0 when none is chosen.
        if (curr.Value == null)
            e.NewValues["curr_name"] = 0;
        else
            e.NewValues["curr_name"] = curr.Value;
    }

    protected void ASPxGridView1_RowUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
    {
        update_row(e.NewValues, e.Keys);
    }




    /// <summary>
    /// Checks one line: account, currency and amount are required, and errors on cc_cus_id are
    /// dropped. A non-numeric account value means typed text that matched no account, so the client
    /// is told to offer adding it.
    /// </summary>
    protected void ASPxGridView1_RowValidating(object sender, DevExpress.Web.Data.ASPxDataValidationEventArgs e)
    {
        fun f = define_db();
        e.EditorPropertiesErrors.Remove(ASPxGridView1.Columns["cc_cus_id"]);
        col_names.Clear();
        col_names.Add("cus_name");
        col_names.Add("curr_name");
        col_names.Add("amount");
         foreach (GridViewColumn column in ASPxGridView1.Columns)
        {
            GridViewDataColumn dataColumn = column as GridViewDataColumn;
            if (dataColumn == null || !col_names.Contains(dataColumn.FieldName))
                continue;
            if (e.NewValues[dataColumn.FieldName] == null)
                e.Errors[dataColumn] = "*Required";
        } 

        if (e.NewValues["cus_name"] == null)
            return;

            if (e.NewValues["cus_name"].ToString() == fund_name.Text)
            return;

        if (!is_number(e.NewValues["cus_name"].ToString()))
        {
            e.Errors[ASPxGridView1.Columns["cus_name"]] = e.NewValues["cus_name"].ToString() + ":Not found";
            this.ASPxGridView1.JSProperties["cpHasErrors"] = true;
            this.ASPxGridView1.JSProperties["cpAddAccount"] = true;
            this.ASPxGridView1.JSProperties["cpCusName"] = e.NewValues["cus_name"].ToString();
        }

        if (e.NewValues["amount"] == null)
            return;

        
        // For type 6 with sys_conf 14 set to "0", lines may not exceed the fund balance. E.g.
        // balance 1000, pending 700, editing a 200 line to 600: transferred 500, 500+600 = 1100 >
        // 1000, so the error shows 500 remaining.
        if (Session["tr_type"] != null && Session["tr_type"].ToString() == "6")
        {
            string p = f.excute_query("select value_ from sys_conf where id=14");

            if(p == "0") // don;t allow transfer money if not enough
            {
                double money_left = f.get_account_bal(fund_name.Text, comp_id,curr.Value.ToString());
                double money_transferred = f.get_doc_account_pending(Session["session_id"].ToString(), user_id, tr_id.Text, comp_id);
                double new_money = double.Parse(e.NewValues["amount"].ToString()); 
                if (!e.IsNewRow)
                {
                    //update val
                    money_transferred = money_transferred - double.Parse(e.OldValues["amount"].ToString());
                }
                double money_left2 = money_left - money_transferred;
                
                if ((money_transferred + new_money) > money_left )
                    e.Errors[ASPxGridView1.Columns["amount"]] = "" + "رصيد "+fund_name.Text+" المتبقي: " +  money_left2;
                    
            }

        }


    }

    /// <summary>
    /// Keeps the first error for a column; later errors for the same column are ignored.
    /// </summary>
    void AddError(Dictionary<DevExpress.Web.GridViewColumn, string> errors, DevExpress.Web.GridViewColumn column, string errorText)
    {
        if (errors.ContainsKey(column))
        {
            return;
        }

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
    /// Reads the grid summary tagged C2_Sum and returns its absolute value, e.g. -900 gives 900.
    /// First throws if no summary has that tag.
    /// </summary>
    protected object GetTotalSummaryValue() 
    {
        ASPxSummaryItem item = new List<ASPxSummaryItem>(ASPxGridView1.TotalSummary).First(i => i.Tag == "C2_Sum");
        object total = Math.Abs(double.Parse(ASPxGridView1.GetTotalSummaryValue(item).ToString()));
        return total;
    }
    protected void btnAdd_Load(object sender, EventArgs e)
    {
        ((ASPxButton)sender).Visible = !ASPxGridView1.IsEditing;
    }
    protected void btnRefresh_Load(object sender, EventArgs e)
    {
        ((ASPxButton)sender).Visible = !ASPxGridView1.IsEditing;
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
    /// <summary>
    /// The header amount must match the grid total as text: total 900 with amount "900" passes,
    /// "850" fails showing "*900". Different text for the same number, such as "900.0", also fails.
    /// </summary>
    protected void amount_Validation(object sender, DevExpress.Web.ValidationEventArgs e)
    {
        string amount_s = GetTotalSummaryValue().ToString();
        if (amount_s.Length == 0)
        {
            e.IsValid = true;
            return;
        }
        if(!(amount.Text.Equals(amount_s)))
        {
            e.IsValid = false;
            e.ErrorText = "*" + amount_s ;
        }
        else
        {
            e.IsValid=true;
            if(amount.Text.Length == 0)
                amount.Text = amount_s;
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

    }
    protected void ASPxPager1_PageIndexChanged(object sender, EventArgs e)
    {

    }


    protected void ASPxGridView1_CustomColumnDisplayText(object sender, DevExpress.Web.ASPxGridViewColumnDisplayTextEventArgs e)
    {

        // Amount cells are shown through format_number instead of the raw value.
        if (e.Column.FieldName == "amount")
        {
            e.DisplayText = format_number(e.Value);
        }

    }


    protected void fund_name_Init(object sender, EventArgs e)
    {
        ASPxHyperLink hl = (ASPxHyperLink)sender;
        
        hl.NavigateUrl = "";
    }

    /// <summary>
    /// Every typed word must appear in at least one of name, acc_no or gsm; e.g. "cash 12" means
    /// (name, acc_no or gsm contains cash) AND (one of them contains 12). Matches for every word
    /// are highlighted in all three columns.
    /// </summary>
    protected void cusName_CustomFiltering(object sender, ListEditCustomFilteringEventArgs e)
    {
        string[] words = e.Filter.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        string[] columns = new[] { "name", "acc_no", "gsm" };
        e.FilterExpression = CriteriaOperator.And(words.Select(w => CriteriaOperator.Or(columns.Select(c => new FunctionOperator(FunctionOperatorType.Contains, new OperandProperty(c), w))))).ToString();
        e.CustomHighlighting = columns.ToDictionary(c => c, c => words);
    }

    /// <summary>
    /// Reused by RowValidating for the required column names; it is cleared and refilled on each
    /// call.
    /// </summary>
    List<string> col_names = new List<string>();
}
