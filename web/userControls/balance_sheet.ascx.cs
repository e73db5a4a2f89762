/*
 * Builds a two-sided financial position report. A Bootstrap grid holds two nested grids in the
 * templates of its first row. The f1 cell holds ASPxGridView2, filled from accounts whose f_id
 * starts with "1", and the f2 cell holds ASPxGridView3, filled from those starting with "2". The
 * date editors register themselves into fields through their Load handlers. populate_gvs reads
 * their text, builds SQL through get_sql_select and date_query, binds each nested grid, and writes
 * its total into the outer footer through calc_summary. This runs on every page load and again
 * when the callback panel receives "100".
 */
using DB;
using DevExpress.Data;
using DevExpress.Data.Linq;
using DevExpress.Data.Linq.Helpers;
using DevExpress.Web;
using DevExpress.Web.Bootstrap;
using DevExpress.Web.Data;
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class userControls_balance_sheet : mohaseb.ControlBase
{
    /// <summary>
    /// Defaults only. get_user_info overwrites comp_id, user_id and br_id from the session on every
    /// load, and comp_id is concatenated into the SQL.
    /// </summary>
    private string comp_id = "0";
    private string user_id = "1";
    private string br_id = "0";
    private string f_date_inp;
    /// <summary>
    /// Null until the editor's Load handler runs. populate_gvs applies date filters only when both
    /// editors are set.
    /// </summary>
    private ASPxDateEdit f_date_;
    private ASPxDateEdit t_date_;
    /// <summary>
    /// populate_gvs runs on every request, postbacks included. On the first load it runs twice:
    /// after refresh_items_calc has bound the outer grid, and again at the end.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {


        get_user_info();
        if (!IsPostBack)
        {
            get_user_info();
            refresh_items_calc();
            populate_gvs();
        }
        populate_gvs();
    }
    protected void Page_Init(object sender, EventArgs e)
    {
        GridViewFeaturesHelper.SetupGlobalGridViewBehavior(ASPxGridView1, "", false);
    }

    /// <summary>
    /// The outer grid must be bound before populate_gvs, because the nested grids are looked up in
    /// its row 0 templates.
    /// </summary>
    private void refresh_items_calc()
    {
        DB.fun fun_ = define_db();
        fun_.recreate_items_calc();
        ASPxGridView1.DataBind();
    }

    /// <summary>
    /// A part is appended only when its text is non-empty and not "%". With from-date "x" and
    /// to-date "%", the result is name_ + " من تاريخ x".
    /// </summary>
    private string get_header(string name_, string _f_date_, string _t_date_)
    {
        string res = name_;
        if (_f_date_.Length > 0 && _f_date_ != "%")
        {
            res += " من تاريخ " + _f_date_;
        }
        if (_t_date_.Length > 0 && _t_date_ != "%")
        {
            res += " إلى تاريخ " + _t_date_;
        }
        return res;

    }
    private void populate_gvs()
    {
        DB.fun fun_ = define_db();
        string _f_date_q = "%";
        string _t_date_q = "%";
        // Without both editors, both dates stay "%", meaning unbounded. Single quotes are doubled
        // because the text is concatenated into SQL.
        if (f_date_ != null && t_date_ != null)
        {
            ((GridViewColumnCollection)ASPxGridView1.Columns)["title"].Caption = get_header("تقرير المركز المالي  : ", f_date_.Text, t_date_.Text); ;
            _f_date_q = f_date_ == null || f_date_.Text.Length == 0 ? "%" : f_date_.Text.Replace("'", "''");
            _t_date_q = t_date_ == null || t_date_.Text.Length == 0 ? "%" : t_date_.Text.Replace("'", "''");
        }
        // Returns null if row 0 or the template control is not found, and the left side is then
        // skipped.
        ASPxGridView gv_1 = ASPxGridView1.FindRowCellTemplateControl(0, ((GridViewColumnCollection)ASPxGridView1.Columns)["f1"] as GridViewDataColumn, "ASPxGridView2") as ASPxGridView;
        DataTable data_gv_1 = fun_.Get_Data(get_sql_select("1", _f_date_q, _t_date_q));
        if (data_gv_1 != null && gv_1 != null)
        {
            gv_1.DataSource = data_gv_1;
            gv_1.DataBind();
            // Footer id 1 writes the left total under column f1.
            calc_summary(gv_1, 1);

        }
        // The right side uses prefix "2" and writes its total under column f2.
        ASPxGridView gv_2 = ASPxGridView1.FindRowCellTemplateControl(0, ((GridViewColumnCollection)ASPxGridView1.Columns)["f2"] as GridViewDataColumn, "ASPxGridView3") as ASPxGridView;
        DataTable data_gv_2 = fun_.Get_Data(get_sql_select("2", _f_date_q, _t_date_q));
        if (data_gv_2 != null && gv_2 != null)
        {
            gv_2.DataSource = data_gv_2;
            gv_2.DataBind();
            calc_summary(gv_2, 2);
        }

    }
    /// <summary>
    /// Reads comp_id, user_id and br_id from the session after reset_sessions_info.
    /// </summary>
    private void get_user_info()
    {
        reset_sessions_info();
        comp_id = Session["comp_id"].ToString();
        user_id = Session["user_id"].ToString();
        br_id = Session["br_id"].ToString();

    }
    /// <summary>
    /// Three sets are unioned. Group rows (f5=1, id = first two digits of f_id, name from
    /// account_tree) and account rows (f5=2) both sum movements, where a movement is -out_ when
    /// t_cus_id equals b_id and in*out_ otherwise. The value is abs(sum of negatives) - abs(sum of
    /// non-negatives), negated for prefix "1": movements +50 and -80 give 80-50=30, shown as -30. A
    /// synthetic row is added for each side. For "1" it is '12999', the items cost at the to-date,
    /// minus the cost the day before the from-date when one is set. For "2" it is '21999', from
    /// get_accounts_total_report. The outer query sums per account across dates, drops zero rows,
    /// and returns the level marker as f3.
    /// </summary>
    private string get_sql_select(string acc_p_id, string f_date_inp, string t_date_inp)
    {
        string _q = "";
        _q = @"select 
a._id id,a.cus_id,a.f1,sum(a.f2) f2,a.f5 f3
        from
        (
        select substr(a.f_id::text,1,2)||'' as _id,-100 cus_id, (select aa.name from account_tree aa where  aa.id::text=substr(a.f_id::text,1,2) )
		 f1,                     
" + (acc_p_id.Equals("1") ? @"-1*" : "1*") + @"                       (COALESCE(abs( sum(case when (case when (a.t_cus_id=a.b_id) then -1*a.out_ else   
                          (a.in*a.out_) end)>= 0 then 0 else  (case when (a.t_cus_id=a.b_id) then -1*a.out_ else   
                          (a.in*a.out_) end)  end )),0) 
    					  -COALESCE(abs(sum(case when (case when (a.t_cus_id=a.b_id) then -1*a.out_ else   
                          (a.in*a.out_) end)>= 0 then  (case when (a.t_cus_id=a.b_id) then -1*a.out_ else   
                          (a.in*a.out_) end) else 0 end )),0)) AS f2,0 f3,			
    				0 f4,1 f5,a.date_,0 f6,'' f7				  
                          FROM cus_tr_curr_view a    
                          where  a.a_id is not null   and a.f_id::text like '" + acc_p_id + @"%'  and a.comp_id=" + comp_id + date_query("a.date_",f_date_inp,t_date_inp) + @" and  (a.b_id not in (-14) ) 
                          group by a.f_id, substr(a.f_id::text,1,2) ,a.date_
        				  union all
        				  
        				  select a.f_id||'' as _id,0 cus_id, a.f_name f1,                                            
" + (acc_p_id.Equals("1") ? @"-1*" : "1*") + @"(COALESCE(abs( sum(case when (case when (a.t_cus_id=a.b_id) then -1*a.out_ else   
                          (a.in*a.out_) end)>= 0 then 0 else  (case when (a.t_cus_id=a.b_id) then -1*a.out_ else   
                          (a.in*a.out_) end)  end )),0) 
    					  -COALESCE(abs(sum(case when (case when (a.t_cus_id=a.b_id) then -1*a.out_ else   
                          (a.in*a.out_) end)>= 0 then  (case when (a.t_cus_id=a.b_id) then -1*a.out_ else   
                          (a.in*a.out_) end) else 0 end )),0))  AS f2,  					    
                          0 f3,0 f4  
    					 ,2 f5,a.date_ ,0 f6,'' f7				    
                         FROM cus_tr_curr_view a   
                          where  a.a_id is not null    and a.comp_id=" + comp_id + date_query("a.date_",f_date_inp,t_date_inp) + @" and a.f_id::text like '" + acc_p_id + @"%'  and  (a.b_id not in (-14))                           group by a.f_name,a.f_id ,a.date_
" + (acc_p_id.Equals("1") ? @" union all select '12999',-1000000,'مخزون البضاعة'," + (f_date_inp.Equals("%") ? " get_items_cost_total('" + t_date_inp + "'," + comp_id + ")" : " get_items_cost_total('" + t_date_inp + "'," + comp_id + ")-get_items_cost_total((date '" + f_date_inp + "' - 1)::text," + comp_id + ")") + " ,0,0,1,date('now'),0,'' " : @" union all select '21999',-1000000,'أرباح/خسائر (غير مرحلة)', get_accounts_total_report(" + comp_id + ",'" + f_date_inp + "','" + t_date_inp + "')  ,0,0,1,date('now'),0,'' ") + @"        				  order by 1 ,2) a 					 group by  a._id,a.cus_id,a.f1,a.f5,a.f6,a.f7
 having (sum(a.f2) +sum(a.f3))!=0     				  order by a._id ,a.f6,a.cus_id ,a.f7 
";

        return _q;
    }
    /// <summary>
    /// "%" means no bound: both set gives between, one set gives &gt;= or &lt;=, and neither gives
    /// nothing. A trailing space is always returned so the following SQL text stays separated.
    /// </summary>
    private string date_query(string col_name, string f_date, string t_date)
    {

        string res = "";
        if (f_date != "%" && t_date != "%")
        {
            res += " and " + col_name + " between '" + f_date + "' and '" + t_date + "'";

        }
        else if (f_date != "%" && t_date == "%")
        {

            res += " and " + col_name + " >= '" + f_date + "'";

        }
        else if (f_date == "%" && t_date != "%")
        {

            res += " and " + col_name + " <= '" + t_date + "'";

        }
        return res + " ";

    }
    /// <summary>
    /// Edit stores the focused row's id and f1 name in the session. It redirects to the customer
    /// details report only when that row's f5 is "2" and otherwise stays on the page.
    /// </summary>
    protected void ASPxGridView1_ToolbarItemClick(object source, BootstrapGridViewToolbarItemClickEventArgs e)
    {
        string _title_ = "المركز المالي";

        if (e.Item.Name == "ExportToPDF")
        {
            // Export the grid to PDF.
            new DB.fun().export_pdf(this, ASPxGridView1, _title_);
        }
        if (e.Item.Name == "ExportToXLS")
        {
            // Export the grid to XLS.          
            new DB.fun().export_xls(ASPxGridView1, _title_);
        }
        if (e.Item.Name == "ExportToXLSX")
        {
            // Export the grid to XLSX.          
            new DB.fun().export_xlsx(ASPxGridView1, _title_);
        }

        if (e.Item.Name == "Import")
        {

            Response.Redirect("excel_import_account.aspx");

        }
        if (e.Item.Name == "New")
        {
            Session["daily_tr_id"] = "";
            Response.Redirect("add_daily.aspx");
        }
        if (e.Item.Name == "Edit")
        {
            Session["cus_details_id"] = ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "id").ToString();
            Session["cus_details_name"] = ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "f1").ToString();
            if (ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "f5").ToString() == "2")
            {

                Response.Redirect("report_customer_details.aspx");
            }

        }
    }
    /// <summary>
    /// Parameter "100" only tells the client to refresh, through cp_refresh.
    /// </summary>
    protected void ASPxGridView1_CustomCallback(object sender, ASPxGridViewCustomCallbackEventArgs e)
    {
        if (e.Parameters.Length > 0 && e.Parameters == "100")
        {
            ASPxGridView1.JSProperties["cp_refresh"] = true;
        }
    }

    /// <summary>
    /// The panel callback with "100" rebuilds both nested grids using the current date editors.
    /// </summary>
    protected void ASPxCallbackPanel1_Callback(object sender, CallbackEventArgsBase e)
    {
        if (e.Parameter.Length > 0 && e.Parameter == "100")
        {
            populate_gvs();
        }
    }
    /// <summary>
    /// Sums f2 only over rows whose f3 is "1", the group and synthetic rows, so account rows inside
    /// each group are not counted twice. Values are parsed with double.Parse under the current
    /// culture.
    /// </summary>
    protected void calc_summary(ASPxGridView gv_f, int footer_id)
    {
        double _bal_TOTAL = 0;
        for (int i = 0; i < gv_f.VisibleRowCount; i++)
        {
            if (gv_f.GetRowValues(i, new string[] { "f3" }).ToString() == "1")
            {
                _bal_TOTAL = _bal_TOTAL + double.Parse(gv_f.GetRowValues(i, new string[] { "f2" }).ToString());
            }
        }

        if (footer_id == 1)
        {
            (ASPxGridView1.FindFooterCellTemplateControl(((GridViewColumnCollection)ASPxGridView1.Columns)["f1"], "ASPxLabel1") as ASPxLabel).Text = format_number(_bal_TOTAL);
        }
        else
        {

            (ASPxGridView1.FindFooterCellTemplateControl(((GridViewColumnCollection)ASPxGridView1.Columns)["f2"], "ASPxLabel2") as ASPxLabel).Text = format_number(_bal_TOTAL);

        }


    }
    /// <summary>
    /// Left nested grid: f2 is shown through format_number.
    /// </summary>
    protected void ASPxGridView2_CustomColumnDisplayText(object sender, ASPxGridViewColumnDisplayTextEventArgs e)
    {
        if (e.Column.FieldName == "f2")
        {
            e.DisplayText = format_number(e.Value);

        }
    }
    /// <summary>
    /// Right nested grid: formatted the same way as the left one.
    /// </summary>
    protected void ASPxGridView3_CustomColumnDisplayText(object sender, ASPxGridViewColumnDisplayTextEventArgs e)
    {
        if (e.Column.FieldName == "f2")
        {
            e.DisplayText = format_number(e.Value);

        }
    }

    /// <summary>
    /// Keeps a reference to the from-date editor so populate_gvs can read its text.
    /// </summary>
    protected void f_date_Load(object sender, EventArgs e)
    {
        f_date_ = sender as ASPxDateEdit;
    }

    /// <summary>
    /// Counterpart for the to-date editor. Both must be set before any date filter applies.
    /// </summary>
    protected void t_date_Load(object sender, EventArgs e)
    {
        t_date_ = sender as ASPxDateEdit;
    }

}
