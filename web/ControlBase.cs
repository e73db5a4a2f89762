/*
 * Gives the site's user controls shared helpers. VerifyPermission fills four page flags from the
 * privileges of the user's role. define_db builds the database helper that the query methods
 * create afresh on each call. The rest check currency prices, map grid values to display text, and
 * route a focused ledger row to its editing page through Session. The flags stay false until
 * VerifyPermission runs and are reset on each call.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.Web.UI;
using DB;
using DevExpress.Web;
using Microsoft.AspNet.Identity;

namespace mohaseb
{
    public class ControlBase : System.Web.UI.UserControl
    {
        /// <summary>
        /// Set only by VerifyPermission, from privilege ids 1 to 4: view, add, edit and delete in
        /// that order.
        /// </summary>
        protected bool pageView;
        protected bool pageAdd;
        protected bool pageEdit;
        protected bool pageDelete;

        public void VerifyPermission(int page_id)
        {
            // With no connection the query goes through Get_Data; passing one uses Get_Data_b on
            // that connection instead.
            VerifyPermission(page_id, null);
        }

        public void VerifyPermission(int page_id, OdbcConnection conn)
        {
            // Session.Timeout is in minutes, so each permission check sets the session to last 24
            // hours.
            Session.Timeout = 1440;
            string user_id = Page.User.Identity.GetUserId();
            // Clearing first means a failed lookup leaves no rights, rather than those left by an
            // earlier call.
            pageView = pageAdd = pageEdit = pageDelete = false;

            long user_no;
            // A missing or non-numeric user id returns here with every flag false.
            if (!long.TryParse(user_id, out user_no))
            {
                return;
            }

            // The joins keep the privileges granted to the user's role on this page. A page with
            // no matching page_group row yields no privileges. Both values are numbers, so they
            // format into plain integers.
            string sql_grid = string.Format(@"select c.id,c.name
        from page_group a, pages b, privileges c, page_privilege d, users f, role_privilege e
        where a.id = b.p_g_id and d.priv_id = c.id and d.page_id = b.id
        and e.page_priv_id = d.id and  e.role_id = f.role_id
        and f.id = {0}
        and b.id = {1}", user_no, page_id);

            fun Fun = define_db();
            DataTable Grid = conn == null ? Fun.Get_Data(sql_grid) : Fun.Get_Data_b(sql_grid, conn);
            if (Grid == null)
            {
                return;
            }
            foreach (DataRow dr in Grid.Rows)
            {
                // Privilege ids other than 1 to 4 are ignored, and duplicates only set the same
                // flag again. For example, rows with ids 1 and 3 give view and edit but not add or
                // delete.
                if (int.Parse(dr["id"].ToString()) == 1) { pageView = true; }
                else if (int.Parse(dr["id"].ToString()) == 2) { pageAdd = true; }
                else if (int.Parse(dr["id"].ToString()) == 3) { pageEdit = true; }
                else if (int.Parse(dr["id"].ToString()) == 4) { pageDelete = true; }
            }
        }

        public static fun define_db()
        {
            fun Fun = new fun();
            // Any "Dsn=" is stripped and then added back in front, followed by the db_login app
            // setting. For example, "Dsn=acc" becomes "Dsn=acc;" plus that setting.
            string con2 = System.Configuration.ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString.Replace("Dsn=", "");
            Fun.conn_string = "Dsn=" + con2 + ";" + System.Configuration.ConfigurationManager.AppSettings["db_login"];
            return Fun;
        }

        public void reset_sessions_info()
        {
            // Sends the user to the login page with the current absolute URL as url.
            // Response.Redirect ends the request, so code after this call does not run when a key
            // is missing.
            if (Session["comp_id"] == null || Session["br_id"] == null || Session["user_id"] == null || Session["session_id"] == null)
            {
                Response.Redirect("/Account/Login.aspx?url=" + Server.UrlEncode(Request.Url.AbsoluteUri));
            }
        }

        public string get_sys_conf(string id)
        {
            return define_db().get_sys_conf(id);
        }

        public string get_def_tax()
        {
            return define_db().get_def_tax();
        }

        public int get_web_conf(string param_name)
        {
            return new MohasebWA.wsrv.Print_pdf().get_web_conf(param_name);
        }

        public string format_number(object Value)
        {
            return new MohasebWA.wsrv.Print_pdf().format_number(Value);
        }

        public bool is_number(string txt)
        {
            decimal n;
            return decimal.TryParse(txt, out n);
        }

        public int check_curr_price_exist(string curr_id, string date_)
        {
            // Counts price rows whose range covers date_. A null t_date makes the range
            // open-ended, because COALESCE puts date_ itself in its place. Quotes in both values
            // are doubled.
            string ret = define_db().excute_query(string.Format(@"select count(*) from currency_price
		where curr_id='{0}' and
		date('{1}')
		between f_date and
		COALESCE(t_date,date('{1}'))", curr_id.Replace("'", "''"), date_.Replace("'", "''")));
            return ret == null ? 0 : int.Parse(ret);
        }

        // the first foreign currency of this session's temporary lines that has no price on date_ (0: all priced)
        public int check_curr_price_exist_trs(string date_, string user_id, string comp_id, string tr_type, string bill_id, string session_id)
        {
            return get_trs_curr(date_, user_id, bill_id, session_id, "not exists");
        }

        // the first foreign currency of this session's temporary lines that has a price on date_ (0: none)
        public int check_curr_price_exist_trs2(string date_, string user_id, string comp_id, string tr_type, string bill_id, string session_id)
        {
            return get_trs_curr(date_, user_id, bill_id, session_id, "exists");
        }

        private int get_trs_curr(string date_, string user_id, string bill_id, string session_id, string exists_)
        {
            string ret = define_db().excute_query(string.Format(@"select a.curr_id from tr_p_temps a
where a.bill_id={2} and a.session_id='{3}' and a.user_id={1} and a.curr_id<>0
and {4} (select 1 from currency_price b where b.curr_id=a.curr_id
and date('{0}') between b.f_date and COALESCE(b.t_date,date('{0}')))
order by a.no_ limit 1", date_, user_id, bill_id, session_id, exists_));
            // When no line matches, the query gives null, which is returned as 0.
            return ret == null ? 0 : int.Parse(ret);
        }

        public string get_text_by_value(string field_name, object value, ASPxGridView grid)
        {
            // The as cast gives null when the column is missing or is not a combo box column. The
            // value's own string is then returned, which is "" for null.
            GridViewDataComboBoxColumn col = grid.Columns[field_name] as GridViewDataComboBoxColumn;
            ListEditItem item = col == null ? null : col.PropertiesComboBox.Items.FindByValue(value);
            return item == null ? Convert.ToString(value) : item.Text;
        }

        public string get_tr_url(ASPxGridView grid)
        {
            string url = "";
            int bill_tr = int.Parse(grid.GetRowValues(grid.FocusedRowIndex, new string[] { "bill_id" }).ToString());
            // the document's type: tr_type, or bill_tr_type in the item reports that name it so
            int bill_tr_type = int.Parse((grid.GetRowValues(grid.FocusedRowIndex, new string[] { "tr_type" }) ?? grid.GetRowValues(grid.FocusedRowIndex, new string[] { "bill_tr_type" })).ToString());
            // A positive bill_id is routed by document type, and each branch stores the id under
            // its own session key. For example, bill_id 57 with tr_type 3 sets
            // Session["move_tr_id"] to 57 and returns "add_move.aspx?t=3".
            if (bill_tr > 0 && (bill_tr_type == 1 || bill_tr_type == 2))
            {
                Session["tr_type"] = bill_tr_type;
                Session["bill_tr_id"] = bill_tr;
                url = "add_bill.aspx?t=" + Session["tr_type"];
            }
            else if (bill_tr > 0 && bill_tr_type == 3)
            {
                Session["tr_type"] = bill_tr_type;
                Session["move_tr_id"] = bill_tr;
                url = "add_move.aspx?t=" + Session["tr_type"];
            }
            else if (bill_tr > 0 && bill_tr_type == 4)
            {
                Session["tr_type"] = bill_tr_type;
                Session["adj_tr_id"] = bill_tr;
                url = "add_adj.aspx?t=" + Session["tr_type"];
            }
            else if (bill_tr > 0 && (bill_tr_type == 11 || bill_tr_type == 21))
            {
                Session["tr_type"] = bill_tr_type;
                Session["adj2_tr_id"] = bill_tr;
                url = "add_adj2.aspx?t=" + Session["tr_type"];
            }
            else if (bill_tr == -3)
            {
                Session["tr_type"] = bill_tr_type;
                Session["doc_tr_id"] = grid.GetRowValues(grid.FocusedRowIndex, "org_p_id").ToString();
                url = "add_doc.aspx?t=" + Session["tr_type"];
            }
            else if (bill_tr == -2)
            {
                Session["daily_tr_id"] = grid.GetRowValues(grid.FocusedRowIndex, "org_p_id").ToString();
                url = "add_daily.aspx";
            }
            else if (bill_tr == -1)
            {
                // an opening row: the row the opening editor edits (fun.get_open_tr by the ledger row's id)
                System.Data.DataTable dt = define_db().get_open_tr(grid.GetRowValues(grid.FocusedRowIndex, "id").ToString(), Session["comp_id"].ToString());
                // If no opening row is found, url stays "".
                if (dt != null && dt.Rows.Count > 0)
                {
                    Session["tr_row"] = dt.Rows[0].ItemArray;
                    url = "add_open_tr.aspx";
                }
            }
            return url;
        }

        public int check_cus_exist(string name, string comp_id)
        {
            // Returns 1 when get_account_id finds the name, otherwise 0.
            return define_db().get_account_id(name, comp_id) == null ? 0 : 1;
        }

        public int check_item_exist(string name, string comp_id)
        {
            return define_db().get_item_id2(name, comp_id) == null ? 0 : 1;
        }

        public string get_cus_id(string name, string comp_id)
        {
            string[] row = define_db().get_account_id(name, comp_id);
            return row == null ? null : row[0];
        }
    }
}
