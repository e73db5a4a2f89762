/*
 * Runs an edit form for priced documents: quotations, sale prices and purchase requests. Session
 * "tr_type" and the query string "t" choose the type. Grid lines are kept in the scratch table
 * items_temp, keyed by the session id and user id. Page_Load either copies a saved document's
 * lines into that table or clears it for a new one. Grid batch edits then write to the scratch
 * rows, and the callback panel drives save, delete, totals and print. Saving rewrites the header
 * in bills2 and copies the scratch rows into bill_transactions2, in one transaction.
 */
using DevExpress.Data.Filtering;
using DevExpress.Utils;
using DevExpress.Web;
using DevExpress.Web.Bootstrap;
using DevExpress.Web.Data;
using mohaseb;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Web.UI;

namespace mohaseb
{
    public partial class userControls_offer_edit : ControlBase
    {
        #region Variables and constants

        /// <summary>
        /// Placeholder values only; Page_Load replaces all three from the session on every request,
        /// and most SQL below formats them in directly.
        /// </summary>
        string comp_id = "0", user_id = "1", br_id = "0";
        /// <summary>
        /// Lists a company's customers, with their parent account's name and a phone that falls
        /// back to an empty string; customers whose parent account id starts with "211" are left
        /// out. {0} takes the company id.
        /// </summary>
        private const string sql_search = @"
        select a.id,a.acc_id,a.doc_ref_no,a.acc_parent,a.phone
        from(
        select a.id,a.id_no as acc_id, acc_p_id::text order_id ,a.id order_id2,name doc_ref_no,acc_p_id::text parent_id,
                (select b.name from account_tree b where b.id = a.acc_p_id ) acc_parent, 1 acc_type,COALESCE(gsm,'') phone,
        a.email,a.address address
                from customers a
                where a.comp_id={0} and a.acc_p_id::text not like '211%'
      
        ) as a";

        /// <summary>
        /// Shared list that RowValidating clears and refills with the required grid column names on
        /// each validation.
        /// </summary>
        List<string> col_names = new List<string>();

        #endregion Variables and constants

        #region Page_Load

        /// <summary>
        /// On every request this reloads the session context and checks permission 13. Only the
        /// first GET then sets up the document, and every request ends by pushing the type, the
        /// date-column setting and the default tax to hidden fields for the client script.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)

        {

            reset_sessions_info();
            comp_id = Session["comp_id"].ToString();

            user_id = Session["user_id"].ToString();
            br_id = Session["br_id"].ToString();

            VerifyPermission(13);

            // Callbacks and postbacks keep the document already loaded, so the load-or-reset
            // choice below runs only on the first request.
            if (!IsPostBack && !Page.IsCallback)
            {
                reset_sessions_info();
                comp_id = Session["comp_id"].ToString();
                user_id = Session["user_id"].ToString();
                br_id = Session["br_id"].ToString();
                VerifyPermission(13);

                // When the type in the URL differs from the remembered one, the previously open
                // document id is dropped so a document of the other type isn't reopened.
                if (Session["tr_type"] != null && Session["tr_type"].ToString() != Request.QueryString["t"])
                {

                    Session["offer_tr_id"] = "";
                    Session["tr_type"] = Request.QueryString["t"];
                }

                // An "id" in the query string also clears the open document, so the branch below
                // always starts a fresh one.
                if (Request.QueryString["id"] != null)
                {

                    Session["offer_tr_id"] = "";
                    Session["tr_type"] = Request.QueryString["t"];
                }

                // A non-empty offer_tr_id means a saved document is open: its lines are copied
                // into the scratch table, and the form's data source is filtered by type before
                // binding.
                if (Session["offer_tr_id"] != null && Session["offer_tr_id"].ToString().Length > 0)
                {
                    tr_id.Text = Session["offer_tr_id"].ToString();
                    get_temp_TRS(Session["session_id"].ToString(), comp_id, user_id, tr_id.Text);
                    SqlDataSource1.SelectParameters["tr_type"].DefaultValue = Session["tr_type"].ToString();
                    ASPxFormLayout1.DataBind();
                    reset_fields(false);
                }
                else
                {
                    Session["offer_tr_id"] = "";
                    // With a type, permission depends on it (15 for type 8, otherwise 16); with no
                    // type, permission 15 is required.
                    if (Request.QueryString["t"] != null)
                    {
                        Session["tr_type"] = Request.QueryString["t"];
                        check_permissions();
                    }
                    else
                    {
                        VerifyPermission(15);
                    }

                    // The scratch table must be emptied before binding, or lines left from an
                    // earlier document in this session would show up in the new one.
                    reset_table();
                    ASPxFormLayout1.DataBind();
                    reset_fields(true);
                }

                // Sets the Arabic title for the default case, with separate titles for types 8 and
                // 9 below.
                Page.Title = "عرض سعر";
                if (Session["tr_type"] != null && Session["tr_type"].ToString() == "8")
                {
                    Page.Title = "سعر بيع";
                }
                else if (Session["tr_type"] != null && Session["tr_type"].ToString() == "9")
                {
                    Page.Title = "طلب شراء";
                }

                // System setting "25" set to "1" turns on a per-line date column: e_date for type
                // 9 and item_date for type 8. insert_row and update_row read the same column.
                if (get_sys_conf("25") == "1")
                {
                    if (Session["tr_type"] != null && Session["tr_type"].ToString() == "9")
                    {
                        ASPxGridView1.Columns["e_date"].Visible = true;
                    }
                    else if (Session["tr_type"] != null && Session["tr_type"].ToString() == "8")
                    {
                        ASPxGridView1.Columns["item_date"].Visible = true;
                    }
                }
            }
            // Hidden fields carry the type, setting "25" and the default tax id to the client on
            // every request, callbacks included.
            if (Session["tr_type"] != null)
            {
                hf_tr_type.Set("cbVal", Session["tr_type"]);
                hf_end_date.Set("cbVal", get_sys_conf("25"));
                hf_tax_id.Set("cbVal", get_def_tax());
            }
        }

        #endregion Page_Load

        #region check_permissions

        /// <summary>
        /// Skipped during a grid callback, so row edits don't re-run the type permission check.
        /// Type "8" needs permission 15, and any other type needs 16.
        /// </summary>
        private void check_permissions()
        {
            if (ASPxGridView1.IsCallback)
            {
                return;
            }
            if (Session["tr_type"].ToString() == "8")
            {
                VerifyPermission(15);
            }
            else
            {
                VerifyPermission(16);
            }
        }

        #endregion check_permissions

        /// <summary>
        /// Applies the shared grid setup first, then turns off row focusing for this grid.
        /// </summary>
        protected void Page_Init(object sender, EventArgs e)
        {
            GridViewFeaturesHelper.SetupGlobalGridViewBehavior(ASPxGridView1, "", false);
            ASPxGridView1.SettingsBehavior.AllowFocusedRow = false;

        }

        #region hide_controls

        /// <summary>
        /// b is true when a saved document is open. Buttons then follow the page's edit, delete and
        /// view rights; for a new document only the add button is shown, per the add right. The
        /// "cbVal" flag written here ("1" add, "2" edit) is what bill_save reads to choose between
        /// insert and update.
        /// </summary>
        public void hide_controls(bool b)
        {
            btn_add.ClientVisible = true;
            btn_delete.ClientVisible = b;

            btn_print.ClientVisible = true;

            btn_add.UseSubmitBehavior = false;
            btn_delete.UseSubmitBehavior = false;

            btn_print.UseSubmitBehavior = false;
            // Gives the remarks box focus only when an existing document is opened.
            if (b == true) remarks.Focus();

            if (b == true)
            {

                btn_add.ClientVisible = pageEdit;
                btn_delete.ClientVisible = pageDelete;
                btn_print.ClientVisible = pageView;

            }
            else
            {

                btn_add.ClientVisible = pageAdd;
            }
            if (b == false)
            {
                hf_opt.Set("cbVal", "1"); //add
            }
            else
            {
                hf_opt.Set("cbVal", "2"); //edit
            }
        }

        #endregion hide_controls

        #region reset_table

        /// <summary>
        /// Removes the scratch lines for the current session that check_user accepts for this user.
        /// It runs before loading or starting any document.
        /// </summary>
        private void reset_table()
        {
            DB.fun db = define_db();
            string sqlt = string.Format("delete from items_temp where check_user(user_id,{0}) and session_id='{1}' ", user_id, Session["session_id"]);
            db.excute_query_update_del(sqlt);
        }

        #endregion reset_table

        #region sql_text

        /// <summary>
        /// Doubles each apostrophe so the value can sit inside a single-quoted SQL literal (O'Neil
        /// becomes O''Neil). Null input returns null, which string.Format renders as empty text.
        /// </summary>
        private static string sql_text(object value)
        {
            return value == null ? null : value.ToString().Replace("'", "''");
        }

        #endregion sql_text

        #region update_p_remarks

        /// <summary>
        /// Builds, without running, an update that copies the header remarks into tr_p_temps rows
        /// of this session, user and document whose remarks are still empty. Rows that already have
        /// a remark keep it. update_row runs the statement after a successful line update.
        /// </summary>
        private string update_p_remarks()
        {
            var sql = string.Format(@"update tr_p_temps set remarks='" + sql_text(remarks.Text) + @"' where (remarks is null or remarks='') and user_id={0} and session_id='{1}' and p_id='" + sql_text(tr_id.Text) + @"' ", user_id, Session["session_id"]);

            return sql;
        }

        #endregion update_p_remarks

        #region get_temp_TRS

        /// <summary>
        /// Loads a saved document for editing: it clears the scratch lines, then copies every line
        /// of bill_transactions2 for the given bill id into items_temp under this session and user.
        /// The stored sale unit price becomes the scratch price. The delete and the copy run in one
        /// transaction, so a failed copy leaves no half-cleared table.
        /// </summary>
        private void get_temp_TRS(string session_id, string comp_id_, string user_id_, string tr_id_)
        {

            reset_table();
            DB.fun db = define_db();
            string sql1 = string.Format(@"delete from items_temp where  session_id='{1}' 
and check_user(user_id,{2}) ", tr_id_, session_id, user_id_);
            string sql2 = string.Format(@"
insert into items_temp(item_id,item_type_id,qty,qty_t,qty_pr,price,curr_id,remark,unit_id,u_val,
base_unit,tax_id,t_val,discount_id,d_val,e_date,session_id,user_id)
             select item_id,item_type_id,qty,qty_t,qty_pr,sls_u_price,curr_id,remark,unit_id,u_val,
base_unit,tax_id,t_val,discount_id,d_val,e_date,'{2}','{3}'
             from bill_transactions2 
where bill_id={0}  "
, tr_id_, comp_id_, session_id, user_id_);


            db.ExecuteTransaction(new[] { sql1, sql2 });
        }

        #endregion get_temp_TRS

        #region reset_fields

        /// <summary>
        /// Prepares the header fields. isNew true starts a blank document; false keeps the loaded
        /// values and only adjusts controls. The session type is always re-taken from the query
        /// string "t", so the URL decides the type after this call.
        /// </summary>
        private void reset_fields(bool isNew)
        {
            fund_name.ClientVisible = false;
            Session["tr_type"] = Request.QueryString["t"];

            if (isNew)
            {
                // A new document gets fresh captions, no remembered id and an empty scratch table
                // before its defaults are filled in.
                update_title();
                Session["offer_tr_id"] = "";
                reset_table();
            }

            hide_controls(!isNew);
            DB.fun db = define_db();
            h_comp_id.Text = comp_id;



            // For a new document with no name yet, the name comes from the company's customer row
            // with id -3.
            if (fund_name.Text.Length == 0 && isNew == true)
            {
                fund_name.Text = db.excute_query("select name from customers where id=-3 and comp_id=" + comp_id);
            }

            if (isNew)
            {

                // Only empty fields get defaults: today's date, currency 0, the session branch and
                // discount type "1". Values already chosen on the client survive.
                date_.Value = date_.Value == null ? DateTime.Now.Date : date_.Value;
                curr.Value = curr.Value == null ? 0 : curr.Value;

                remarks.Text = "";
                tr_id.Text = "";

                br_name.Value = br_name.Value == null ? br_id : br_name.Value;

                discount_type.Value = discount_type.Value == null ? "1" : discount_type.Value;



            }
            if (doc_ref_no.Text.Length == 0)
            {
                doc_ref_no.Focus();
            }

            if (isNew)
            {
                set_doc_no(isNew);
            }

        }

        /// <summary>
        /// Proposes the next document number for this company and type as the highest bill_no2 plus
        /// one; for example, a highest of 7 gives "8". If the query returns nothing, as with no
        /// earlier documents, "1" is used. The id box takes the same value only when empty or when
        /// forced.
        /// </summary>
        private void set_doc_no(bool force_update)
        {

            DB.fun db = define_db();

            string next_no = db.excute_query(string.Format(@"select max(COALESCE(bill_no2,0)::numeric)+1  from bills2 where comp_id={0} and tr_type={1}", comp_id, Convert.ToInt64(Request.QueryString["t"])));
            doc_ref_no.Text = (next_no == null || next_no.Length == 0) ? "1" : next_no;

            if (tr_id.Text.Length == 0 | force_update)
            {
                tr_id.Text = (next_no == null || next_no.Length == 0) ? "1" : next_no;
            }
        }

        #endregion reset_fields

        #region insert_row

        /// <summary>
        /// Adds one grid line to the scratch table. It returns 0 without touching the database when
        /// item, unit, quantity or price is missing; otherwise it returns the affected row count.
        /// Quantity and price are stored as absolute values, so -2.5 becomes 2.5.
        /// </summary>
        private int insert_row(System.Collections.Specialized.OrderedDictionary NewValues)
        {
            if (NewValues["item_id"] == null || NewValues["unit_id"] == null || NewValues["qty"] == null || NewValues["item_price"] == null)
            {
                return 0;
            }

            DB.fun db = define_db();

            // Slots are indexed by the placeholder numbers in the SQL format below, so slots the
            // format doesn't use can stay empty.
            object[] objs = new object[16];

            objs[0] = Convert.ToInt64(NewValues["item_id"]);
            // The unit column holds a unit name, not an id; the SQL resolves it through the units
            // table by name.
            objs[1] = sql_text(NewValues["unit_id"]);

            objs[2] = Math.Abs(double.Parse(NewValues["qty"].ToString()));
            objs[3] = Math.Abs(double.Parse(NewValues["item_price"].ToString()));
            objs[4] = sql_text(NewValues["remark"]);

            objs[5] = Convert.ToInt64(NewValues["tax_id"]);
            objs[6] = NewValues["item_total"];

            objs[7] = comp_id;


            objs[10] = user_id;
            objs[11] = Session["session_id"];
            objs[12] = Convert.ToInt64(curr.Value);
            // The per-line date is rendered as SQL text, either date('yyyy-MM-dd') or the bare
            // word null. It comes from e_date for type 9 and from item_date for type 8.
            if (Session["tr_type"].ToString() == "9")
            {
                objs[13] = NewValues["e_date"] == null || NewValues["e_date"].ToString().Length == 0 ? "null" : "date('" + Convert.ToDateTime(NewValues["e_date"]).ToString("yyyy-MM-dd") + "')";
            }
            else if (Session["tr_type"].ToString() == "8")
            {
                objs[13] = NewValues["item_date"] == null || NewValues["item_date"].ToString().Length == 0 ? "null" : "date('" + Convert.ToDateTime(NewValues["item_date"]).ToString("yyyy-MM-dd") + "')";
            }

            // The item type, unit id, unit factor and base unit are all looked up in the database.
            // The stored price goes through get_item_base_price with the unit name and entered
            // price. The tax is get_tax_value of the tax id and qty times price. Quantity fills
            // qty, qty_t and qty_pr alike.
            string sql1 = string.Format(@"insert into items_temp(item_id,item_type_id,qty,qty_t,price,curr_id,remark,unit_id,u_val,
base_unit,qty_pr,tax_id,t_val,e_date,
user_id,session_id)
            values('{0}',(select item_type_id from items where id='{0}'),'{2}','{2}',
get_item_base_price({0},'{1}',{3})
,'{12}','{4}',(select id from units where name='{1}')
            ,(select u_val from unit_item where item_id='{0}' and unit_id=(select id from units where name='{1}')),
(select unit_id from items where id={0}),{2},{5},
get_tax_value({5},{2}*{3}),{13},
{10},'{11}')", objs);

            int rslt = db.excute_query_update_del(sql1);
            if (rslt > 0)
            {
                // Rebinding only after a real insert keeps the grid and its summary totals in step
                // with the scratch table.
                refresh_gv();
            }
            return rslt;
        }

        #endregion insert_row

        #region update_row

        /// <summary>
        /// Rewrites one scratch line, found by its no_ key together with this session and user,
        /// using the same lookups and price and tax functions as insert_row. Returns the affected
        /// row count, or 0 when a required value is missing.
        /// </summary>
        private int update_row(System.Collections.Specialized.OrderedDictionary NewValues,
            System.Collections.Specialized.OrderedDictionary Keys)
        {
            if (NewValues["item_id"] == null || NewValues["unit_id"] == null || NewValues["qty"] == null || NewValues["item_price"] == null)
            {
                return 0;
            }

            DB.fun db = define_db();

            object[] objs = new object[20];

            objs[0] = Convert.ToInt64(NewValues["item_id"]);
            objs[1] = sql_text(NewValues["unit_id"]);

            objs[2] = Math.Abs(double.Parse(NewValues["qty"].ToString()));
            objs[3] = Math.Abs(double.Parse(NewValues["item_price"].ToString()));
            objs[4] = sql_text(NewValues["remark"]);

            objs[5] = Convert.ToInt64(NewValues["tax_id"]);
            objs[6] = NewValues["item_total"];

            objs[7] = comp_id;


            objs[10] = user_id;
            objs[11] = Session["session_id"];
            objs[12] = Convert.ToInt64(curr.Value);
            // The grid key "id" corresponds to the scratch table's no_ column.
            objs[16] = Convert.ToInt64(Keys["id"]);
            if (Session["tr_type"].ToString() == "9")
            {
                objs[18] = NewValues["e_date"] == null || NewValues["e_date"].ToString().Length == 0 ? "null" : "date('" + Convert.ToDateTime(NewValues["e_date"]).ToString("yyyy-MM-dd") + "')";
            }
            else if (Session["tr_type"].ToString() == "8")
            {
                objs[18] = NewValues["item_date"] == null || NewValues["item_date"].ToString().Length == 0 ? "null" : "date('" + Convert.ToDateTime(NewValues["item_date"]).ToString("yyyy-MM-dd") + "')";
            }

            string sql1 = string.Format(@"update items_temp set item_id='{0}',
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

where no_='{16}' and session_id='{11}' and user_id={10};", objs);

            // The remarks statement runs only if the line update touched a row.
            string sql2 = update_p_remarks();

            int rslt = db.excute_query_update_del(sql1);

            if (rslt > 0)
            {
                db.excute_query_update_del(sql2);
                refresh_gv();
            }

            return rslt;
        }

        #endregion update_row

        #region delete_row

        /// <summary>
        /// Deletes one scratch line of this session and user. It needs a key "id" to be present,
        /// but the number put into the statement is read from the row's values dictionary under
        /// "id". Returns the affected row count.
        /// </summary>
        private int delete_row(System.Collections.Specialized.OrderedDictionary NewValues,
            System.Collections.Specialized.OrderedDictionary Keys)
        {
            if (Keys["id"] == null)
            {
                return 0;
            }

            DB.fun db = define_db();

            object[] objs = new object[13];

            objs[10] = user_id;
            objs[11] = Session["session_id"];

            objs[12] = Convert.ToInt64(NewValues["id"]);

            string sql1 = string.Format(@"delete from  items_temp  where no_='{12}' and session_id='{11}'
        and user_id={10};", objs);

            int rslt = db.excute_query_update_del(sql1);

            if (rslt > 0)
            {
                refresh_gv();
            }
            return rslt;
        }

        #endregion delete_row

        #region refresh_gv

        /// <summary>
        /// Rebinding re-runs the grid's data source, which is how totals and display pick up
        /// database-side changes.
        /// </summary>
        private void refresh_gv()
        {
            ASPxGridView1.DataBind();
        }

        #endregion refresh_gv

        protected void UserControlChild1_AccountAdded(object sender, EventArgs e)
        {
          
        }

        /// <summary>
        /// Whatever the message, this only sets the add button's text to "focus".
        /// </summary>
        public void ListnerMethod(string message)
        {
            btn_add.Text = "focus";
        }

        #region FindControlDeep

        /// <summary>
        /// Searches the whole control tree depth-first, trying the naming container's own lookup
        /// before recursing into each child. Returns the first match, or null when none is found.
        /// </summary>
        public Control FindControlDeep(Control parent, string id)
        {
            var control = parent.FindControl(id);
            if (control == null)
            {
                for (int i = 0; i < parent.Controls.Count; i++)
                {
                    control = FindControlDeep(parent.Controls[i], id);
                    if (control != null)
                        break;
                }
            }
            return control;
        }

        #endregion FindControlDeep

        #region add_account_screen

        /// <summary>
        /// Asks the client, through callback properties, to open an add-account screen prefilled
        /// with the given text; empty text sends nothing.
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

        #endregion add_account_screen

        #region add_item_screen

        /// <summary>
        /// Same as add_account_screen, but under the cp_add_item property for the add-item screen.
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

        #endregion add_item_screen

        #region ASPxGridView1_RowDeleted

        protected void ASPxGridView1_RowDeleted(object sender, ASPxDataDeletedEventArgs e)
        {
            refresh_gv();
        }

        #endregion ASPxGridView1_RowDeleted

        #region update_title

        /// <summary>
        /// Type 8, or no type at all, gets one pair of captions for the form title and the party
        /// label; any other type gets the other pair.
        /// </summary>
        private void update_title()
        {
            if (Session["tr_type"] == null || Session["tr_type"].ToString() == "8")
            {
                ((BootstrapFormLayout)ASPxFormLayout1).FindItemOrGroupByName("form_title").Caption = "عرض سعر";
                ((BootstrapFormLayout)ASPxFormLayout1).FindItemOrGroupByName("l_cus_name").Caption = "العميل";
            }
            else
            {
                ((BootstrapFormLayout)ASPxFormLayout1).FindItemOrGroupByName("form_title").Caption = "طلب شراء";
                ((BootstrapFormLayout)ASPxFormLayout1).FindItemOrGroupByName("l_cus_name").Caption = "المورد";
            }
        }

        #endregion update_title

        #region update_doc_total

        /// <summary>
        /// Applies the header currency and discount to every scratch line of this session and user.
        /// Discount type "0" passes the whole entered value to get_disc_value for each line. Other
        /// types first split it evenly by line count: 30 over three lines passes 10 per line. Each
        /// call also gets the line's gross value, qty times price times u_val. Empty discount text
        /// counts as 0, and a negative value is made positive.
        /// </summary>
        private void update_doc_total(bool new_p_id)
        {
            DB.fun db = define_db();

            string sql = "";
            double discount_value = Math.Abs(double.Parse((discount.Text.Length == 0 ? "0" : discount.Text)));

            {
                sql = string.Format(@"update items_temp set  curr_id='" + Convert.ToInt64(curr.Value) + "',discount_id='" + Convert.ToInt64(discount_type.Value) + "',d_val="
                    + (discount_type.Value.ToString() == "0" ? "get_disc_value(" + Convert.ToInt64(discount_type.Value) + ", " + discount_value + ", (qty * price * u_val)::numeric)"
                    + "" : "get_disc_value(" + Convert.ToInt64(discount_type.Value) + ", " + discount_value + "/(select count(*)::numeric from items_temp where session_id='{0}' and user_id={1}), (qty * price * u_val)::numeric)"
                    + "") + "   where session_id='{0}' and user_id={1}", Session["session_id"], user_id);

            }

            // The grid is rebound only when at least one line changed.
            if (db.excute_query_update_del(sql) > 0)
            {
                refresh_gv();
            }
        }

        #endregion update_doc_total

        #region get_fund_name

        /// <summary>
        /// For a new document this returns the name box text; for an open one, it returns the
        /// customer name on the earliest tr_p_temps row (by no_) of that document for this session
        /// and user.
        /// </summary>
        public string get_fund_name()
        {
            if (Session["offer_tr_id"] == null || Session["offer_tr_id"].ToString().Length == 0)
            {
                return fund_name.Text;
            }

            DB.fun db = define_db();
            string sql = string.Format(@"select b.name from tr_p_temps a,customers b where a.cash_id=b.id
                and p_id={0} and session_id='{1}' and user_id={2} order by no_ limit 1", Session["offer_tr_id"], Session["session_id"], user_id);
            return db.excute_query(sql);
        }

        #endregion get_fund_name

        #region bill_save

        /// <summary>
        /// Writes the scratch lines as a stored document. reset true starts a blank form
        /// afterwards; false keeps the saved document open. A failed license check redirects, and
        /// an empty grid returns without saving.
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

            bool new_p_id = hf_opt.Get("cbVal").ToString() == "1";

            // Slot numbers match the placeholders in the SQL below; the totals come from the
            // grid's summary items, so the grid must already be bound to the current scratch
            // lines.
            object[] objs = new object[30];

            objs[0] = tr_id.Text;
            objs[1] = GetTotalSummaryValue_total();
            objs[2] = sql_text(remarks.Text);
            objs[3] = sql_text(doc_ref_no.Text);
            objs[4] = (date_.Text);
            objs[6] = 0;

            objs[7] = sql_text(fund_name.Text);
            objs[8] = Session["session_id"];
            objs[9] = user_id;
            objs[10] = comp_id;
            objs[11] = user_id;
            objs[12] = Convert.ToInt64(Session["tr_type"]);
            objs[13] = Math.Abs(double.Parse(GetTotalSummaryValue2().ToString()));//tax_amount
            objs[14] = Convert.ToInt64(discount_type.Value);//discount_id
            objs[15] = GetTotalSummaryValue3();//d_amount
            objs[16] = cus_name.Value;
            objs[17] = Convert.ToInt64(curr.Value);
            objs[18] = br_name.Value;
            objs[19] = 0;
            objs[20] = "0";
            objs[22] = sql_text(cus_name.Text);

            // A customer value that isn't numeric is replaced with SqlInt32.Null, so non-numeric
            // text is never formatted into the cus_id slot.
            if (!is_number(Convert.ToString(objs[16])))
            {
                objs[16] = System.Data.SqlTypes.SqlInt32.Null;
            }

            int i = 0;

            // Edit mode needs both the "2" flag from hide_controls and a remembered document id;
            // anything else is saved as a new document.
            if (hf_opt.Get("cbVal").ToString() == "2" && Session["offer_tr_id"] != null && Session["offer_tr_id"].ToString() != "")
            {
                objs[21] = Session["offer_tr_id"];

                // The header is updated in place. The cash account is resolved by customer name
                // within the company, and tran_status is set to 2.
                string sql1 =
string.Format(@"update bills2 set date_=date('{4}')
,amount={1},discount_id={14},d_amount={15},tax_amount={13},cus_id={16},tran_status=2,bill_type={6},
bill_no2='{3}',remarks='{2}',curr_id={17},br_id={18},cash_id=(select id from customers where name='{7}' and comp_id='{10}'),
is_back={19},bill_no={20},user_id={11} ,param2='{22}'
where id={21}"
    , objs);

                // Old lines are deleted and re-inserted from the scratch table, so removed grid
                // lines vanish from the stored document too.
                string sql2 =
                string.Format(@"delete from bill_transactions2 where bill_id={21}"
                    , objs);

                string sql4 = "";
                // For type "2" the scratch price goes into cost_price; every other type stores it
                // as sls_u_price, the column get_temp_TRS reads back.
                if (Session["tr_type"].ToString() == "2")
                {
                    sql4 =
                     string.Format(@"insert into bill_transactions2(bill_id,item_id,item_type_id,
qty,qty_t,qty_pr,cost_price,curr_id,remark,unit_id,u_val,base_unit,tax_id,t_val,discount_id,d_val,e_date)
select {21},item_id,item_type_id,
qty,qty_t,qty_pr,price,curr_id,remark,unit_id,u_val,base_unit,tax_id,t_val,discount_id,d_val,e_date
 from items_temp where session_id='{8}' and user_id='{9}' "
         , objs);
                }
                else
                {
                    sql4 =
                      string.Format(@"insert into bill_transactions2(bill_id,item_id,item_type_id,
qty,qty_t,qty_pr,sls_u_price,curr_id,remark,unit_id,u_val,base_unit,tax_id,t_val,discount_id,d_val,e_date)
select {21},item_id,item_type_id,
qty,qty_t,qty_pr,price,curr_id,remark,unit_id,u_val,base_unit,tax_id,t_val,discount_id,d_val,e_date
 from items_temp where session_id='{8}' and user_id='{9}' "
          , objs);
                }

                // Header update, line delete and line insert commit or fail together.
                i = db.ExecuteTransaction(new[] { sql1, sql2, sql4 });
            }
            else
            {
                // The new id is the highest id in bills2 across all companies plus one; with an
                // empty table it is 1.
                objs[21] = db.excute_query("select COALESCE(max(id),0) +1  from bills2 ");
                string sql1 = string.Format(
            @"insert into bills2(id,tr_type,date_,amount,discount_id,d_amount,tax_amount,cus_id,tran_status,
bill_type,bill_no2,remarks,curr_id,br_id,cash_id,is_back,bill_no,comp_id,user_id,param2)
values({21},{12},date('{4}'),{1},{14},{15},{13}
,{16},'2',{6},'{3}','{2}',{17},{18},(select id from customers where name='{7}' and comp_id='{10}')
,{19},{20},{10},{11},'{22}')", objs);

                string sql4 = "";
                if (Session["tr_type"].ToString() == "2")
                {
                    sql4 =
                     string.Format(@"insert into bill_transactions2(bill_id,item_id,item_type_id,
qty,qty_t,qty_pr,cost_price,curr_id,remark,unit_id,u_val,base_unit,tax_id,t_val,discount_id,d_val,e_date)
select {21},item_id,item_type_id,
qty,qty_t,qty_pr,price,curr_id,remark,unit_id,u_val,base_unit,tax_id,t_val,discount_id,d_val,e_date
 from items_temp where session_id='{8}' and user_id='{9}' "
         , objs);
                }
                else
                {
                    sql4 =
                      string.Format(@"insert into bill_transactions2(bill_id,item_id,item_type_id,
qty,qty_t,qty_pr,sls_u_price,curr_id,remark,unit_id,u_val,base_unit,tax_id,t_val,discount_id,d_val,e_date)
select {21},item_id,item_type_id,
qty,qty_t,qty_pr,price,curr_id,remark,unit_id,u_val,base_unit,tax_id,t_val,discount_id,d_val,e_date
 from items_temp where session_id='{8}' and user_id='{9}' "
          , objs);
                }

                i = db.ExecuteTransaction(new[] { sql1, sql4 });
            }

            if (i > 0)
            {
                // The client is told about success through cp_bill_succ; on failure cp_error is
                // set instead.
                ASPxCallbackPanel1.JSProperties["cp_bill_succ"] = true;
                if (reset)
                {
                    // In reset mode the saved id is kept in p_tr_id, which print_bill2 uses after
                    // the form is cleared.
                    Session["p_tr_id"] = objs[21];
                    tr_id.Text = "";
                    ASPxFormLayout1.DataBind();
                    reset_fields(true);
                }
                else
                {
                    Session["offer_tr_id"] = objs[21];
                    tr_id.Text = objs[21].ToString();
                    ASPxFormLayout1.DataBind();
                    reset_fields(false);
                }
                refresh_gv();
            }
            else
            {
                ASPxCallbackPanel1.JSProperties["cp_error"] = true;
            }

            // When a previous page is recorded in the request items, the callback ends with a
            // redirect there whatever the outcome.
            if (Context.Items["prevPage"] != null)
            {
                ASPxWebControl.RedirectOnCallback(Context.Items["prevPage"].ToString());
            }

        }

        #endregion bill_save

        #region bill_delete

        /// <summary>
        /// Deletes the open document: lines first, then the header. Both statements require the
        /// header to belong to this company and type and to pass check_user for this user, and they
        /// run in one transaction. A failed license check redirects and an empty grid does nothing.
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


            object[] objs = new object[11];

            // The id box must hold a number here; long.Parse throws on empty or non-numeric text.
            objs[0] = long.Parse(tr_id.Text);
            objs[1] = GetTotalSummaryValue();
            objs[2] = remarks.Text;
            objs[3] = doc_ref_no.Text;
            objs[4] = (date_.Text);
            objs[5] = "-3";
            objs[6] = Convert.ToInt64(Session["tr_type"]);
            objs[7] = fund_name.Text;
            objs[8] = Session["session_id"];
            objs[9] = user_id;
            objs[10] = comp_id;

            string sql1 =
            string.Format(@"delete from bill_transactions2 
where bill_id={0} and exists(select 1 from bills2 b where b.id=bill_transactions2.bill_id and b.comp_id='{10}' and b.tr_type={6} and check_user(b.r_user_id,{9}))
", objs);

            string sql2 =
string.Format(@"delete from bills2 
where id={0} and comp_id='{10}'  and tr_type={6} and check_user(r_user_id,{9})
", objs);



            int i = db.ExecuteTransaction(new[] { sql1, sql2 });

            // After a successful delete the form starts a new blank document.
            if (i > 0)
            {
                tr_id.Text = "";
                reset_fields(true);
                refresh_gv();
            }

        }

        #endregion bill_delete

        #region restore_fund_name

        /// <summary>
        /// The client keeps the chosen name in the hidden field under "cbVal"; copying it into the
        /// name box lets callback handlers see the current choice.
        /// </summary>
        private void restore_fund_name()
        {
            if (hf.Contains("cbVal") && hf.Get("cbVal") != null)
            {
                fund_name.Text = hf.Get("cbVal").ToString();
            }
        }

        #endregion restore_fund_name

        #region ASPxCallbackPanel1_Callback

        /// <summary>
        /// Single entry point for the client's panel callbacks. The parameter picks the action:
        /// -200 shows edit controls, -300 refreshes fields without resetting, 1 saves, -1 deletes,
        /// 2 recalculates discounts, 3 takes a new customer name, 4 renumbers, 5 and 13 print.
        /// Unknown or empty parameters do nothing.
        /// </summary>
        protected void ASPxCallbackPanel1_Callback(object sender,
            DevExpress.Web.CallbackEventArgsBase e)
        {
            restore_fund_name();

            if (e.Parameter.Length > 0)
            {
                if (e.Parameter.Equals("-200")) //hide opt
                {
                    hide_controls(true);
                }
                else if (e.Parameter.Equals("-300"))
                {
                    reset_fields(false);
                }
                else if (e.Parameter.Equals("1")) //save
                {
                    bill_save(true);
                }
                else if (e.Parameter.Equals("-1")) //del
                {
                    bill_delete();
                }
                else if (e.Parameter.Equals("2")) //calculate_total
                {
                    update_doc_total(false);
                }
                else if (e.Parameter.Equals("3"))//change_cus_name
                {
                    // Only a present hidden value changes the name and triggers a discount
                    // recalculation.
                    if (hf.Get("cbVal") != null)
                    {
                        fund_name.Text = hf.Get("cbVal").ToString();
                        update_doc_total(false);
                    }
                }
                else if (e.Parameter.Equals("4"))//new_tr_no
                {
                    // Gives the document a new number and reapplies the discount to all lines.
                    fund_name.ClientVisible = false;
                    set_doc_no(true);
                    update_doc_total(true);
                }
                else if (e.Parameter.Equals("5"))
                {
                    print_bill();
                }
                else if (e.Parameter.Equals("13"))
                {
                    print_bill2();
                }

            }

        }

        #endregion ASPxCallbackPanel1_Callback

        #region print_bill

        /// <summary>
        /// Saves while keeping the document open, then asks the client to go to print_offer.aspx.
        /// In edit mode the id is re-read from bills2 with the company, type and user checks, so
        /// offer_tr_id ends up empty when the document isn't this user's.
        /// </summary>
        private void print_bill()
        {

            if (ASPxGridView1.VisibleRowCount == 0)
            {
                return;
            }

            bill_save(false);
            Session["tr_type"] = Request.QueryString["t"];

            if (hf_opt.Get("cbVal").ToString() == "2") //edit
            {
                Session["offer_tr_id"] = define_db().excute_query("select id from bills2 where id=" + long.Parse(tr_id.Text) + " and comp_id=" + comp_id + " and tr_type=" + Convert.ToInt64(Session["tr_type"]) + " and check_user(r_user_id," + user_id + ")");
            }
            ASPxCallbackPanel1.JSProperties["cp_redirect"] = true;
            ASPxCallbackPanel1.JSProperties["cp_redirect_url"] = "print_offer.aspx";
        }

        #endregion print_bill

        /// <summary>
        /// Saves in reset mode so the form starts a new document. The just-saved id from p_tr_id is
        /// put into offer_tr_id before the client is sent to print_offer.aspx.
        /// </summary>
        private void print_bill2()
        {

            if (ASPxGridView1.VisibleRowCount == 0)
            {
                return;
            }

            bill_save(true);
            Session["tr_type"] = Request.QueryString["t"];
            Session["offer_tr_id"] = Session["p_tr_id"];

            ASPxCallbackPanel1.JSProperties["cp_redirect"] = true;
            ASPxCallbackPanel1.JSProperties["cp_redirect_url"] = "print_offer.aspx";
        }

        #region acount_money_ButtonClick

        protected void account_money_ButtonClick(object source, ButtonEditClickEventArgs e)
        {


        }

        #endregion acount_money_ButtonClick

        #region CancelEditing

        /// <summary>
        /// Marks the event cancelled and ends grid editing, so the grid's own data operation
        /// doesn't run.
        /// </summary>
        protected void CancelEditing(CancelEventArgs e)
        {
            e.Cancel = true;
            ASPxGridView1.CancelEdit();
        }

        #endregion CancelEditing

        #region ASPxGridView1_BatchUpdate

        /// <summary>
        /// Handles one batch save from the grid. Deletes run first, then inserts, then updates,
        /// each straight against the scratch table. Setting e.Handled stops the grid from also
        /// writing through its data source. Afterwards the discounts are reapplied, since they
        /// depend on the line count.
        /// </summary>
        protected void ASPxGridView1_BatchUpdate(object sender, ASPxDataBatchUpdateEventArgs e)
        {
            restore_fund_name();

            bool isNew = false;
            DB.fun db = define_db();
            BootstrapGridView grid = sender as BootstrapGridView;
            int result = 0;

            foreach (var values in e.DeleteValues)
            {
                result = delete_row(values.Values, values.Keys);

            }
            // When validation flagged errors, the handler returns before inserts and updates,
            // leaving Handled false. Deletes already made are kept.
            if (grid.JSProperties.ContainsKey("cpHasErrors") && ((bool)grid.JSProperties["cpHasErrors"]))
            {
                e.Handled = false;
                return;
            }
            foreach (var values in e.InsertValues)
            {

                result = insert_row(values.NewValues);


                // After a successful insert the grid moves to its last page, and client flags
                // report that something changed.
                if (result > 0)
                {
                    ((ASPxGridBase)ASPxGridView1).PageIndex = ASPxGridView1.PageCount - 1;
                    isNew = true;
                    grid.JSProperties["cpHasChnage"] = true;

                }
            }

            foreach (var values in e.UpdateValues)
            {
                result = update_row(values.NewValues, values.Keys);
                if (result > 0)
                {
                    grid.JSProperties["cpHasChnage"] = true;
                    isNew = true;
                }
            }

            // cpNew tells the client that at least one line was inserted or updated in this batch.
            if (isNew)
            {
                grid.JSProperties["cpNew"] = true;
                isNew = false;
            }

            e.Handled = true;
            update_doc_total(false);
        }

        #endregion ASPxGridView1_BatchUpdate

        #region ASPxGridView1_CellEditorInitialize

        protected void ASPxGridView1_CellEditorInitialize(object sender, ASPxGridViewEditorEventArgs e)
        {



        }

        #endregion ASPxGridView1_CellEditorInitialize

        #region OnInit_unit

        protected void OnInit_unit(object sender, EventArgs e)
        {
        }

        #endregion OnInit_unit

        #region OnItemRequestedByValue

        /// <summary>
        /// Rebinds the combo box only when the requested value parses as an integer; anything else
        /// is ignored.
        /// </summary>
        protected void OnItemRequestedByValue(object source, ListEditItemRequestedByValueEventArgs e)
        {
            int value = 0;
            if (e.Value == null || !int.TryParse(e.Value.ToString(), out value))
                return;
            ASPxComboBox comboBox = source as ASPxComboBox;
            comboBox.DataBind();
        }

        #endregion OnItemRequestedByValue

        #region OnItemsRequestedByFilterCondition

        /// <summary>
        /// Fills the unit combo box with the units of the item held in the h_item_id hidden field.
        /// A "-1|item|…" parameter in hf's "cpVal" entry also returns the item's price for the
        /// header currency and type as cpPrice. cpQty is always 10.
        /// </summary>
        protected void OnItemsRequestedByFilterCondition(object source, ListEditItemsRequestedByFilterConditionEventArgs e)
        {
            ASPxComboBox comboBox = source as ASPxComboBox;
            int item_id = GetCurrentItemId();
            if (item_id != -1)
            {
                SqlDataSource_units.SelectParameters["item_id"].DefaultValue = item_id.ToString();
                comboBox.DataSource = SqlDataSource_units;
                comboBox.DataBind();
            }



            string param = GetCurrentParam();
            if (param.Length > 0 && param.Contains("|"))
            {
                string[] param_ = param.Split('|');

                if (param_[0] == "-1")
                {
                    DB.fun db = define_db();
                    // The price lookup is given "0" as the related document id, and the same value
                    // is kept in the session.
                    Session["r_tr_id"] = "0";
                    double item_price = db.get_item_price(param_[1], curr.Value.ToString(), int.Parse(Session["tr_type"].ToString()), false, Session["r_tr_id"].ToString(), int.Parse(Session["tr_type"].ToString()), param_[2]);
                    double qty_total = 10;
                    comboBox.JSProperties["cpPrice"] = item_price;
                    comboBox.JSProperties["cpQty"] = qty_total;
                }
                return;


            }
        }

        #endregion OnItemsRequestedByFilterCondition

        #region GetCurrentItemId

        /// <summary>
        /// Returns the item id from the hidden field, or -1 when the value is absent or not a
        /// number.
        /// </summary>
        private int GetCurrentItemId()
        {
            object value = null;
            if (h_item_id.TryGet("cbVal", out value))
            {
                if (is_number(value.ToString()))
                    return Convert.ToInt32(value);
                else return -1;
            }
            else
                return -1;
        }

        #endregion GetCurrentItemId

        #region GetCurrentParam

        /// <summary>
        /// Reads the "cpVal" entry of hf, not the "cbVal" entry that holds the name; returns an
        /// empty string when it is absent.
        /// </summary>
        private string GetCurrentParam()
        {
            object value = null;
            if (hf.TryGet("cpVal", out value))
                return value.ToString();
            else
                return "";
        }

        #endregion GetCurrentParam

        #region ASPxGridView1_InitNewRow

        /// <summary>
        /// New lines start in the header currency, or 0 when none is chosen, with tax id -1.
        /// </summary>
        protected void ASPxGridView1_InitNewRow(object sender, ASPxDataInitNewRowEventArgs e)
        {
            if (curr.Value == null)
            {
                e.NewValues["curr_name"] = 0;
            }
            else
            {
                e.NewValues["curr_name"] = curr.Value;
            }


            e.NewValues["tax_id"] = -1;

        }

        #endregion ASPxGridView1_InitNewRow

        #region ASPxGridView1_RowUpdating

        /// <summary>
        /// Single-row updates and deletes go straight to the scratch table through the same helpers
        /// the batch handler uses.
        /// </summary>
        protected void ASPxGridView1_RowUpdating(object sender, ASPxDataUpdatingEventArgs e)
        {
            update_row(e.NewValues, e.Keys);
        }

        #endregion ASPxGridView1_RowUpdating

        #region ASPxGridView1_RowValidating

        /// <summary>
        /// Errors the grid editors report on unit and item date are dropped. Only a non-numeric
        /// item id is flagged; its text is sent back so the client can offer to add it. cpHasErrors
        /// set here makes the batch handler stop before inserts.
        /// </summary>
        protected void ASPxGridView1_RowValidating(object sender, ASPxDataValidationEventArgs e)
        {
            e.EditorPropertiesErrors.Remove(ASPxGridView1.Columns["unit_id"]);
            e.EditorPropertiesErrors.Remove(ASPxGridView1.Columns["item_date"]);

            DB.fun db = define_db();
            col_names.Clear();
            col_names.Add("item_id");
            col_names.Add("unit_id");
            col_names.Add("qty");
            col_names.Add("item_price");

            bool validate = true;

            if (!validate) return;


            if (e.NewValues["item_id"] == null || e.NewValues["unit_id"] == null)
                return;

            if (!is_number(e.NewValues["item_id"].ToString()))
            {
                e.Errors[ASPxGridView1.Columns["item_id"]] = e.NewValues["item_id"].ToString() + ":Not found";
                ASPxGridView1.JSProperties["cpHasErrors"] = true;
                ASPxGridView1.JSProperties["cpAddAccount"] = true;
                ASPxGridView1.JSProperties["cpCusName"] = e.NewValues["item_id"].ToString();
            }
        }

        /// <summary>
        /// Keeps the first error recorded for a column; later messages for the same column are
        /// ignored.
        /// </summary>
        private void AddError(Dictionary<GridViewColumn, string> errors, GridViewColumn column, string errorText)
        {
            if (errors.ContainsKey(column)) return;
            errors[column] = errorText;
        }

        #endregion ASPxGridView1_RowValidating

        #region ASPxGridView1_RowDeleting

        protected void ASPxGridView1_RowDeleting(object sender, ASPxDataDeletingEventArgs e)
        {
            delete_row(e.Values, e.Keys);
        }

        #endregion ASPxGridView1_RowDeleting

        #region ASPxGridView1_FocusedRowChanged

        protected void ASPxGridView1_FocusedRowChanged(object sender, EventArgs e)
        {
        }

        #endregion ASPxGridView1_FocusedRowChanged

        #region GetTotalSummaryValue

        /// <summary>
        /// Returns the net total: the line sum plus the tax, less the discount rounded to the
        /// configured digits. With a sum of 100, tax 15, discount 5.456 and rounding 2, this gives
        /// 109.54. When the tax summary is negative, its absolute value is subtracted and added
        /// back, so the result is 100 - 5.46 = 94.54.
        /// </summary>
        protected double GetTotalSummaryValue_total()
        {
            int round = get_web_conf("round");
            string[] total_amounts = new string[3];
            total_amounts[0] = GetTotalSummaryValue1().ToString();
            total_amounts[1] = GetTotalSummaryValue2().ToString();
            total_amounts[2] = GetTotalSummaryValue3().ToString();

            double total_amount = (double.Parse(total_amounts[1]) < 0 ? double.Parse(total_amounts[0]) - Math.Abs(double.Parse(total_amounts[1])) : double.Parse(total_amounts[0])) + Math.Abs(double.Parse(total_amounts[1])) - Math.Round(double.Parse(total_amounts[2]), round);
            return total_amount;
        }

        /// <summary>
        /// Builds the multi-line summary text from the same three summaries. Sum, tax and discount
        /// lines appear only when their text is not exactly "0". The sum line shows the sum minus
        /// the tax's absolute value when the tax is negative, and the net line uses the same
        /// formula as GetTotalSummaryValue_total.
        /// </summary>
        protected object GetTotalSummaryValue()
        {
            int round = get_web_conf("round");

            object totalValString =Resources.Resource.total;
            string[] total_amounts = new string[3];
            total_amounts[0] = GetTotalSummaryValue1().ToString();
            total_amounts[1] = GetTotalSummaryValue2().ToString();
            total_amounts[2] = GetTotalSummaryValue3().ToString();

            if (total_amounts[0] != "0")
            {
                totalValString += "= " + (double.Parse(total_amounts[1]) < 0 ? double.Parse(total_amounts[0]) - Math.Abs(double.Parse(total_amounts[1])) : double.Parse(total_amounts[0]));
            }


            if (total_amounts[1] != "0")
            {
                totalValString += "\n" +Resources.Resource.tax +"=   " + Math.Abs(double.Parse(total_amounts[1]));
            }
            if (total_amounts[2] != "0")
            {
                totalValString += "\n" + Resources.Resource.discount + "   =  " + Math.Round(double.Parse(total_amounts[2]), round);
            }

            totalValString += "\n" + Resources.Resource.net + "  =  " + ((double.Parse(total_amounts[1]) < 0 ? double.Parse(total_amounts[0]) - Math.Abs(double.Parse(total_amounts[1])) : double.Parse(total_amounts[0])) + Math.Abs(double.Parse(total_amounts[1])) - Math.Round(double.Parse(total_amounts[2]), round));


            return totalValString;
        }

        /// <summary>
        /// Each summary is looked up by tag (C1 sum, C2 tax, C3 discount); First throws if a tag is
        /// missing from the grid. The sum and discount are made positive, while the tax keeps its
        /// sign for the callers' negative check.
        /// </summary>
        protected object GetTotalSummaryValue1()
        {
            ASPxSummaryItem totalItem = ASPxGridView1.TotalSummary.First(i => i.Tag == "C1_Sum");
            object summaryValue = Math.Abs(double.Parse(ASPxGridView1.GetTotalSummaryValue(totalItem).ToString()));
            return summaryValue;
        }

        protected object GetTotalSummaryValue2()
        {
            ASPxSummaryItem totalItem = ASPxGridView1.TotalSummary.First(i => i.Tag == "C2_Sum");
            object summaryValue = double.Parse(ASPxGridView1.GetTotalSummaryValue(totalItem).ToString());
            return summaryValue;
        }

        protected object GetTotalSummaryValue3()
        {
            ASPxSummaryItem totalItem = ASPxGridView1.TotalSummary.First(i => i.Tag == "C3_Sum");
            object summaryValue = Math.Abs(double.Parse(ASPxGridView1.GetTotalSummaryValue(totalItem).ToString()));
            return summaryValue;
        }

        #endregion GetTotalSummaryValue

        #region btnAdd_Load

        /// <summary>
        /// The add and refresh buttons are hidden while the grid has a row in edit mode.
        /// </summary>
        protected void btnAdd_Load(object sender, EventArgs e)
        {
            (sender as ASPxButton).Visible = !ASPxGridView1.IsEditing;
        }

        #endregion btnAdd_Load

        #region btnRefresh_Load

        protected void btnRefresh_Load(object sender, EventArgs e)
        {
            (sender as ASPxButton).Visible = !ASPxGridView1.IsEditing;
        }

        #endregion btnRefresh_Load

        #region ASPxGridView1_ParseValue

        protected void ASPxGridView1_ParseValue(object sender, ASPxParseValueEventArgs e)
        {
        }

        #endregion ASPxGridView1_ParseValue

        #region ASPxGridView1_StartRowEditing

        protected void ASPxGridView1_StartRowEditing(object sender, ASPxStartRowEditingEventArgs e)
        {

        }

        #endregion ASPxGridView1_StartRowEditing

        #region amount_ButtonClick

        protected void amount_ButtonClick(object source, ButtonEditClickEventArgs e)
        {
        }

        #endregion amount_ButtonClick

        #region ASPxFormLayout1_DataBinding

        protected void ASPxFormLayout1_DataBinding(object sender, EventArgs e)
        {
        }

        #endregion ASPxFormLayout1_DataBinding

        #region ASPxFormLayout1_LayoutItemDataBound

        /// <summary>
        /// The fund_name item shows its bound value as hyperlink text with an empty target URL.
        /// </summary>
        protected void ASPxFormLayout1_LayoutItemDataBound(object sender, LayoutItemDataBoundEventArgs e)
        {
            if (e.LayoutItem.FieldName.Equals("fund_name"))
            {
                ASPxHyperLink link = e.LayoutItem.GetNestedControl() as ASPxHyperLink;
                link.Text = e.NestedControlValue.ToString();
                link.NavigateUrl = "";
            }
        }

        #endregion ASPxFormLayout1_LayoutItemDataBound

        protected void ASPxPager1_PageIndexChanged(object sender, EventArgs e)
        {
        }

        #region ASPxGridView1_CustomCallback

        protected void ASPxGridView1_CustomCallback(object sender, ASPxGridViewCustomCallbackEventArgs e)
        {
        }

        #endregion ASPxGridView1_CustomCallback

        /// <summary>
        /// Price, quantity and line total are shown through format_number instead of the grid's
        /// default formatting.
        /// </summary>
        protected void ASPxGridView1_CustomColumnDisplayText(object sender, ASPxGridViewColumnDisplayTextEventArgs e)
        {

            if (e.Column.FieldName == "item_price" || e.Column.FieldName == "qty" || e.Column.FieldName == "item_total")
            {
                e.DisplayText = format_number(e.Value);
            }
        }

        /// <summary>
        /// Splits the typed filter on spaces. A row matches when every word appears in at least one
        /// of name, acc_no or gsm: "ali 050" needs both "ali" and "050" somewhere in those columns.
        /// The same words are highlighted in all three columns.
        /// </summary>
        protected void cusName_CustomFiltering(object sender, ListEditCustomFilteringEventArgs e)
        {
            string[] words = e.Filter.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            string[] columns = new string[] { "name", "acc_no", "gsm" };
            e.FilterExpression = CriteriaOperator.And(words.Select(w => CriteriaOperator.Or(columns.Select(c => new FunctionOperator(FunctionOperatorType.Contains, new CriteriaOperator[] { new OperandProperty(c), w })))))
                .ToString();
            e.CustomHighlighting = columns.ToDictionary(c => c, c => words);
        }

        #region custom_grid_buttons

        /// <summary>
        /// The item_help button is shown only on rows with a visible index of 0 or more and hidden
        /// otherwise; the button object fetched in each branch is not used further.
        /// </summary>
        protected void ASPxGridView1_CustomButtonInitialize(object sender, ASPxGridViewCustomButtonEventArgs e)
        {
            {
                if (e.ButtonID == "item_help")
                {
                    BootstrapGridViewCommandColumnCustomButton btn;
                    if (e.VisibleIndex >= 0)
                    {
                        e.Visible = DefaultBoolean.True;
                        btn = e.Column.CustomButtons[0] as BootstrapGridViewCommandColumnCustomButton;

                    }
                    else
                    {
                        e.Visible = DefaultBoolean.False;
                        btn = e.Column.CustomButtons[0] as BootstrapGridViewCommandColumnCustomButton;
                    }

                }
            }
        }

        #endregion custom_grid_buttons
    }
}
