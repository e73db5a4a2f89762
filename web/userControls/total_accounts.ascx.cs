/*
 * Shows a grid of rows read through SqlDataSource1, filtered by an optional date range, and sums
 * them into one signed figure labelled as net profit or net loss. Page_Load reads the session ids
 * and, on the first request only, calls refresh_items_calc to run recreate_items_calc and bind. On
 * every request it then finds the two date editors inside the grid and calls bind_gv, which copies
 * their text into the select parameters and rebinds. CustomSummaryCalculate keeps debit and credit
 * sums in two fields across the grid's Start, Calculate and Finalize passes, and
 * SummaryDisplayText picks the label from the sign of the result.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Web;
using DevExpress.Web.Bootstrap;
using DevExpress.Web.Internal;
using DevExpress.Data;
using System.Data.SqlClient;
using DevExpress.Web;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Net.Http;
using System.Web.Security;
using System.Net.Mail;

public partial class userControls_total_accounts : mohaseb.ControlBase {
    /// <summary>
    /// These defaults last only until get_user_info overwrites them from Session on each load.
    /// </summary>
    string comp_id = "0", user_id = "1", br_id = "0";
    /// <summary>
    /// Running totals shared by the summary passes; Start resets them, so sums from an earlier
    /// summary do not carry into the next.
    /// </summary>
    private double totalSumCredit;
    private double totalSumDebit;
    /// <summary>
    /// Both fields can stay null if the editors are not found, and bind_gv then treats both bounds
    /// as no filter.
    /// </summary>
    ASPxDateEdit f_date_, t_date_;
    protected void Page_Load(object sender, EventArgs e) {
        // On a first request get_user_info runs twice. If a session key is still null after
        // reset_sessions_info, ToString throws.
        get_user_info();
        if (!IsPostBack)
        {
            get_user_info();
          
                // recreate_items_calc runs only on the first request, never on postbacks or
                // callbacks.
                refresh_items_calc();
         
            Page.Title = " قائمة الدخل" ;
        }
        // The '$' paths reach the editors inside the grid's "dates" template. If those IDs change,
        // FindControl returns null and the filter falls back to "%".
        f_date_ = FindControl("ASPxGridView1$dates$f_date") as ASPxDateEdit;
        t_date_ = FindControl("ASPxGridView1$dates$t_date") as ASPxDateEdit;
        // Rebinding on every load, postbacks included, keeps the select parameters in step with
        // the dates currently typed.
        bind_gv();
    }
    
    private void refresh_items_calc()
    {
        DB.fun db_ = define_db();
        db_.recreate_items_calc();
        // comp_id must be set before DataBind so the query is scoped to the session's company.
        SqlDataSource1.SelectParameters["comp_id"].DefaultValue = Session["comp_id"].ToString();
        ASPxGridView1.DataBind();
    }
    private void get_user_info()
    {
        reset_sessions_info();
        comp_id = Session["comp_id"].ToString();
        user_id = Session["user_id"].ToString();
        br_id = Session["br_id"].ToString();
    }
    protected void Page_Init(object sender, EventArgs e) {
        GridViewFeaturesHelper.SetupGlobalGridViewBehavior(ASPxGridView1, "", false);
    }

    private void bind_gv() {
        // A missing editor or empty text becomes "%". For example, an empty from-date sends "%"
        // while the to-date keeps its typed text.
        SqlDataSource1.SelectParameters["f_date"].DefaultValue = f_date_ == null ? "%" : f_date_.Text.Length == 0 ? "%" : f_date_.Text;
        SqlDataSource1.SelectParameters["t_date"].DefaultValue = t_date_ == null ? "%" : t_date_.Text.Length == 0 ? "%" : t_date_.Text;

        if (f_date_ != null && t_date_ != null)
        {
            // The caption is rebuilt only when both editors were found.
            ASPxGridView1.Columns["title"].Caption = get_header("تقرير قائمة الدخل  : ", f_date_.Text, t_date_.Text);
        }
        SqlDataSource1.DataBind();
        ASPxGridView1.DataBind();
    }


    /// <summary>
    /// Appends a from-part and a to-part to name_, each only when that bound is non-empty and not
    /// "%". With both bounds empty the result is just name_.
    /// </summary>
    string get_header(string name_, string f_date_, string t_date_)
    {
        string all = name_;
        if (f_date_.Length > 0 && f_date_ != "%")
        {
            all += " من تاريخ " + f_date_;
        }
        if (t_date_.Length > 0 && t_date_ != "%")
        {
            all += " إلى تاريخ " + t_date_;
        }
        return all;
    }


    protected void ASPxGridView1_ToolbarItemClick(object source, BootstrapGridViewToolbarItemClickEventArgs e) {
        string title = "قائمة الدخل";
        switch (e.Item.Name) {
            case "ExportToPDF":
                // db is declared in this first case and reused by the later cases, because all
                // cases share one switch scope.
                DB.fun db = new DB.fun();
                db.export_pdf(this, ASPxGridView1, title);
                break;
            case "ExportToXLS":
                db = new DB.fun();
                db.export_xls(ASPxGridView1, title);
                break;
            case "ExportToXLSX":
                db = new DB.fun();
                db.export_xlsx(ASPxGridView1, title);
                break;
            case "Import":
                Response.Redirect("excel_import_account.aspx");
                break;
            case "New":
                Session["daily_tr_id"] = "";
                Response.Redirect("add_daily.aspx");
                break;
            case "Edit":
                // The id stored here is replaced two lines later by the result of looking up
                // customers by company and the row's f1 name, with single quotes doubled for the
                // SQL literal. The session values change even when f5 is not "2" and no redirect
                // follows.
                Session["cus_details_id"] = ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "id").ToString();
                Session["cus_details_name"] = ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "f1").ToString();
                 db = define_db();
                Session["cus_details_id"]=db.excute_query("select id from customers where comp_id="+ Session["comp_id"]+" and name='"+  Session["cus_details_name"].ToString().Replace("'", "''")+"' ");
                if (ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "f5").ToString()=="2")
                {
                    Response.Redirect("report_customer_details.aspx");
                }
                break;
            case "Refresh":
                bind_gv();
                break;
        }
    }
    /// <summary>
    /// The client sends "1" to run the same lookup as the Edit toolbar case. During a callback the
    /// redirect must go through RedirectOnCallback, not Response.Redirect.
    /// </summary>
    protected void ASPxGridView1_CustomCallback(object sender, ASPxGridViewCustomCallbackEventArgs e) {
        if (e.Parameters.Length > 0)
        {
            if (e.Parameters == "1")
            {
                Session["cus_details_id"] = ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "id").ToString();
                Session["cus_details_name"] = ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "f1").ToString();
                DB.fun db = define_db();
                Session["cus_details_id"] = db.excute_query("select id from customers where comp_id=" + Session["comp_id"] + " and name='" + Session["cus_details_name"].ToString().Replace("'", "''") + "' ");
                if (ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "f5").ToString() == "2")
                {
                    ASPxWebControl.RedirectOnCallback("report_customer_details.aspx");
                  
                }
            }
        }
    }
    /// <summary>
    /// Only rows whose f5 is "1" count, and the total is debit minus credit. For example, db_l 500
    /// and 200 with cr_l 300 and 100 give 700 − 400 = 300. An empty cell reaches double.Parse as an
    /// empty string and throws.
    /// </summary>
    protected void ASPxGridView1_CustomSummaryCalculate(object sender, CustomSummaryEventArgs e)
    {
        if (e.SummaryProcess == CustomSummaryProcess.Start)
        {
            totalSumCredit = 0;
            totalSumDebit = 0;

        }

        if (e.SummaryProcess == CustomSummaryProcess.Calculate)
        {
            if (e.GetValue("f5").ToString() == "1")
            {
                totalSumCredit += double.Parse(e.GetValue("cr_l").ToString());
                totalSumDebit += double.Parse(e.GetValue("db_l").ToString());
            }

           

        }

        if (e.SummaryProcess == CustomSummaryProcess.Finalize)
        {
            e.TotalValue = totalSumDebit - totalSumCredit  ;
        }
    }


    /// <summary>
    /// Any total above zero gets the profit label, while zero and negative totals get the loss
    /// label, so exactly 0 reads as a loss.
    /// </summary>
    protected void ASPxGridView1_SummaryDisplayText(object sender, ASPxGridViewSummaryDisplayTextEventArgs e)
    {
        if (e.IsTotalSummary)
        {
            double total = double.Parse(e.Value.ToString());
            string msg = "";
            if (total >  0.0d)
            {
                msg = "صافي الربح ";
            }
            else
            {
                msg = "صافي الخسارة";
            }
            e.Text = msg + " : " + format_number(e.Value);
        }
    }
    protected void ASPxGridView1_CustomColumnDisplayText(object sender, ASPxGridViewColumnDisplayTextEventArgs e)
    {
        // Only cr_l and db_l go through format_number; other columns keep their default text.
        if (e.Column.FieldName == "cr_l" || e.Column.FieldName == "db_l")
        {
            e.DisplayText = format_number(e.Value);
        }
    }

    /// <summary>
    /// Both this handler and the FindControl lookup in Page_Load set f_date_, and whichever runs
    /// later supplies the value used afterwards.
    /// </summary>
    protected void f_date_Load(object sender, EventArgs e)
    {
        f_date_ = sender as ASPxDateEdit;
    }


    protected void t_date_Load(object sender, EventArgs e)
    {
        t_date_ = sender as ASPxDateEdit;
    }
}
