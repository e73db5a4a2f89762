/*
 * Lists item balances in ASPxGridView1 and runs recreate_items_calc before each binding. The list
 * is filtered by a from and to date taken from two date editors inside the grid. Choosing a row
 * stores its id, branch id, name and branch name in Session under item_details keys and opens
 * report_items_details.aspx.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Data;
using DevExpress.Web;
using DB;
using DevExpress.Web.Bootstrap;

using System.Drawing.Imaging;
using System.Threading;

public partial class userControls_items_balance_list : mohaseb.ControlBase
{
    string comp_id = "0";
    string user_id = "1";
    string br_id = "0";

    protected void Page_Load(object sender, EventArgs e)
    {
        get_user_info();
        
        
            // The first load binds through refresh_items_calc, which sets only comp_id. Each
            // postback looks the date editors up by their path inside the grid and rebinds with
            // their dates, so the fields are set here even if the editors' own Load handlers have
            // not run yet.
            if (!IsPostBack)
            {
                get_user_info();
                refresh_items_calc();
                
                this.Page.Title = "حركة الأصناف";
            
              }
            else
           {
            f_date_ = FindControl("ASPxGridView1$dates$f_date") as ASPxDateEdit;
            t_date_ = FindControl("ASPxGridView1$dates$t_date") as ASPxDateEdit;
            bind_gv();
           }
    }
    protected void Page_Init(object sender, EventArgs e)
    {
        GridViewFeaturesHelper.SetupGlobalGridViewBehavior(ASPxGridView1, "", true);
    }
    void refresh_items_calc_thread()
    {
        ThreadStart childref = new ThreadStart(refresh_items_calc);
        Thread childThread = new Thread(childref);
        childThread.Start();
    }
    /// <summary>
    /// recreate_items_calc runs before the bind; comp_id then comes from Session.
    /// </summary>
    void refresh_items_calc()
    {
        fun f = define_db();
        f.recreate_items_calc();
        SqlDataSource1.SelectParameters["comp_id"].DefaultValue = Session["comp_id"].ToString();
        SqlDataSource1.DataBind();
        ASPxGridView1.DataBind();
    }
    private void get_user_info()
    {
        reset_sessions_info();
        comp_id = Session["comp_id"].ToString();
        user_id = Session["user_id"].ToString();
        br_id = Session["br_id"].ToString();
    }

    void bind_gv()
    {
        fun f = define_db();
        f.recreate_items_calc();
        // A missing editor or empty text becomes "%", which get_header treats as no limit; with
        // only a from date, t_date is "%" and the caption names just the start.
        SqlDataSource1.SelectParameters["f_date"].DefaultValue = f_date_ == null || f_date_.Text .Length==0?"%": f_date_.Text;
        SqlDataSource1.SelectParameters["t_date"].DefaultValue = t_date_ == null || t_date_.Text.Length == 0 ? "%" : t_date_.Text;
        // The caption is rebuilt only when both editors were found.
        if (f_date_ != null && t_date_ != null)
        ASPxGridView1.Columns["title"].Caption =get_header("تقرير حركة الأصناف  : ", f_date_.Text, t_date_.Text);
        SqlDataSource1.DataBind();
        ASPxGridView1.DataBind();


    }
   

    /// <summary>
    /// Appends the from and to parts only for values that are non-empty and not "%", so two "%"
    /// inputs leave just name_.
    /// </summary>
    string get_header(string name_, string f_date_, string t_date_)
    {
        string header_ = name_;
        if (f_date_.Length > 0 && f_date_ != "%")
        {
            header_ += " من تاريخ " + f_date_;
        }

        if (t_date_.Length > 0 && t_date_ != "%")
        {
            header_ += " إلى تاريخ " + t_date_;
        }

        return header_;

    }


    protected void ASPxGridView1_ToolbarItemClick(object source, DevExpress.Web.Bootstrap.BootstrapGridViewToolbarItemClickEventArgs e)
    {
        string file_name_ = "حركة الأصناف";
        fun f;
        switch (e.Item.Name)
        {
            case "ExportToPDF":
                f = new fun();
                f.export_pdf(this, ASPxGridView1, file_name_);
                break;
            case "ExportToXLS":
                new fun().export_xls(ASPxGridView1, file_name_);
                break;
            case "ExportToXLSX":
                new fun().export_xlsx(ASPxGridView1, file_name_);
                
                break;
            case "Import":
                Response.Redirect("excel_import_account.aspx");
                break;
            case "New":
                Session["daily_tr_id"] = "";
                Response.Redirect("add_daily.aspx");
                break;
            // ?. turns a null row value into a null Session entry instead of throwing.
            case "Edit":
                Session["item_details_id"] = ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "id")?.ToString();
                Session["item_details_br_id"] = ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "br_id")?.ToString();
                Session["item_details_name"] = ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "f1")?.ToString();
                Session["item_details_br_name"] = ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "_id")?.ToString();
                Response.Redirect("report_items_details.aspx");
                break;
            // Refresh recalculates and rebinds with the current dates.
            case "Refresh":
                bind_gv();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Same Session hand-off as Edit, but through RedirectOnCallback because it runs in a grid
    /// callback; here ToString throws on a null value.
    /// </summary>
    protected void ASPxGridView1_CustomCallback(object sender, DevExpress.Web.ASPxGridViewCustomCallbackEventArgs e)
    {
        if (e.Parameters.Length > 0)
        {
            if (e.Parameters == "1")
            {
                Session["item_details_id"] = ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex , "id").ToString();
                Session["item_details_br_id"] = ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "br_id").ToString();
                Session["item_details_name"] = ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "f1").ToString();
                Session["item_details_br_name"] = ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "_id").ToString();
                ASPxWebControl.RedirectOnCallback("report_items_details.aspx");


            }
        }

    }
  


    

    /// <summary>
    /// Only the listed f-columns get format_number text; all others keep the grid's default
    /// display.
    /// </summary>
    protected void ASPxGridView1_CustomColumnDisplayText(object sender, DevExpress.Web.ASPxGridViewColumnDisplayTextEventArgs e)
    {
        if (e.Column.FieldName == "f2"
           || e.Column.FieldName == "f7"
           || e.Column.FieldName == "f4"
           || e.Column.FieldName == "f9"
           || e.Column.FieldName == "f5"
           || e.Column.FieldName == "f6"
           || e.Column.FieldName == "f8"
        )
        {
            e.DisplayText = format_number(e.Value);
        }
    }
    /// <summary>
    /// Group summaries keep their default text; only total summaries go through format_number.
    /// </summary>
    protected void ASPxGridView1_SummaryDisplayText(object sender, ASPxGridViewSummaryDisplayTextEventArgs e)
    {
        if (e.IsTotalSummary)
        {
            e.Text = format_number(e.Value);
        }
    }

    /// <summary>
    /// Set by the editor's Load handler or by Page_Load's FindControl on postback; while it is
    /// null, bind_gv uses "%".
    /// </summary>
    ASPxDateEdit f_date_;
    protected void f_date__Load(object sender, EventArgs e)
    {
        f_date_ = sender as ASPxDateEdit;
    }

    ASPxDateEdit t_date_;
    protected void t_date_Load(object sender, EventArgs e)
    {
        t_date_ = sender as ASPxDateEdit;
    }
}
