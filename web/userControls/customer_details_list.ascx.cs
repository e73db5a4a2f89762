/*
 * Shows an account statement for one customer over an optional date range, grouped by currency,
 * with a net credit-minus-debit figure for each group. The customer arrives either by query string
 * (id and name) or by the combo inside a callback panel. It is kept in Session["cus_details_id"]
 * and Session["cus_details_name"]. The date editors and the combo are captured into fields by
 * their own Load handlers, so every use checks them for null or empty, and a missing date becomes
 * "%". The callback panel either rebinds for a new customer or stores the statement inputs in the
 * session and tells the client to open print_account.aspx.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Data.Helpers;
using DevExpress.Web;

using System.Drawing.Imaging;
using DevExpress.Printing;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrintingLinks;

public partial class userControls_customer_details_list : mohaseb.ControlBase
{
    /// <summary>
    /// Refreshed from the session by get_user_info on each request.
    /// </summary>
    private string comp_id = "0";
    private string user_id = "1";
    private string br_id = "0";


    protected void Page_Load(object sender, EventArgs e)
    {
        get_user_info();

        if (!IsPostBack)
        {
            get_user_info();

            ApplyGroup(0);

            // Both id and name must be present for the query string to replace the stored
            // customer. An id of "-" is stored as "0".
            if (Request.QueryString["id"] != null && Request.QueryString["name"] != null)
            {
                Session["cus_details_name"] = Request.QueryString["name"];
                Session["cus_details_id"] = (Request.QueryString["id"] == "-") ? "0" : Request.QueryString["id"];
            }

            if (Session["cus_details_name"] == null)
            {
                // Without a stored name the method returns here, so on that first request bind_gv
                // is not reached and the grid is not bound.
                return;
            }
            ASPxGridView1.Columns["title"].Caption = "كشف حساب :  " + Session["cus_details_name"].ToString();
            this.Page.Title = "كشف حساب";

            // System setting 21 equal to "1" shows the cc_name column.
            if (get_sys_conf("21") == "1")
            {
                ASPxGridView1.Columns["cc_name"].Visible = true;
            }
        }

        bind_gv();

    }

    protected void Page_Init(object sender, EventArgs e)
    {
        GridViewFeaturesHelper.SetupGlobalGridViewBehavior(ASPxGridView1, "", false);

    }
    public string GenerateFooter()
    {
        // Returns system setting 12 unchanged.
        string footer = get_sys_conf("12");
        
        return footer;
    }

    private void ApplyGroup(int layoutIndex)
    {
        ASPxGridView1.BeginUpdate();
        try
        {

            ASPxGridView1.ClearSort();
            if (layoutIndex == 0)
                ASPxGridView1.GroupBy(ASPxGridView1.Columns["curr_name"]);
        }
        finally
        {
            ASPxGridView1.EndUpdate();
        }
        ASPxGridView1.ExpandAll();
    }


    private void bind_gv()
    {

        // A missing or empty date editor becomes "%", which get_header treats as no bound.
        SqlDataSource1.SelectParameters["f_date"].DefaultValue = (f_date_ == null || f_date_.Text.Length == 0) ? "%" : f_date_.Text;
        SqlDataSource1.SelectParameters["t_date"].DefaultValue = (t_date_ == null || t_date_.Text.Length == 0) ? "%" : t_date_.Text;

        ApplyGroup(0);

        if (f_date_ != null && t_date_ != null)
        {


            // The caption is only rebuilt when both date editors have loaded. Otherwise it keeps
            // its earlier text.
            ASPxGridView1.Columns["title"].Caption = 
                get_header("حركة حساب    " + (inp_cus_name == null ? ":" : inp_cus_name.Text) + " : " , f_date_.Text , t_date_.Text ) ;
        }

        SqlDataSource1.DataBind();
        ASPxGridView1.DataBind();
        // ApplyGroup already expands the groups, but this second ExpandAll runs after the data is
        // bound.
        ASPxGridView1.ExpandAll();
    }

    private string get_header(string name_ , string f_date_ , string t_date_)
    {

        string h = name_;


        // Each bound is added only when set. With an empty from date and a set to date, the header
        // gets only the to-date part.
        if (f_date_.Length > 0 && f_date_ != "%")
        {
            h += " من تاريخ " + f_date_;
        }

        if (t_date_.Length > 0 && t_date_ != "%")
        {
            h += " إلى تاريخ " + t_date_;
        }


        return h;
    }


   private void fetch_cus_name()
    {
        // Copies the stored customer name into the combo text when both exist. This is called from
        // the combo's Load handler.
        if (Session["cus_details_name"] != null && inp_cus_name != null)
        {
            inp_cus_name.Text = Session["cus_details_name"].ToString();
        }
    }

    private void get_user_info()
    {
        reset_sessions_info();
        comp_id = Session["comp_id"].ToString();
        user_id = Session["user_id"].ToString();
        br_id = Session["br_id"].ToString();
    }


    protected void ASPxGridView1_ToolbarItemClick(object source, DevExpress.Web.Bootstrap.BootstrapGridViewToolbarItemClickEventArgs e)
    {
        switch (e.Item.Name)
        {
            case "ExportToPDF":
                DB.fun db = new DB.fun();
                // Exports are named after the customer combo text. XLS and XLSX go straight from
                // the grid instead of through DB.fun.
                db.export_pdf(this, ASPxGridView1, inp_cus_name.Text );
                break;
            case "ExportToXLS":
                ASPxGridView1.ExportXlsToResponse(inp_cus_name.Text );
                break;
            case "ExportToXLSX":
                ASPxGridView1.ExportXlsxToResponse(inp_cus_name.Text, new XlsxExportOptions());
                break;
            case "Import":
                Response.Redirect("excel_import_account.aspx");
                break;
            case "Edit":
                string edit_tr_url = get_tr_url(ASPxGridView1);
                Response.Redirect(edit_tr_url);
                break;
            case "Refresh":
                bind_gv();
                break;
        }
    }



    protected void ASPxGridView1_SummaryDisplayText(object sender, ASPxGridViewSummaryDisplayTextEventArgs e)
    {

        if (e.IsGroupSummary)
        {

            double value = double.Parse(e.Value + "");
            String status = "";
            if (value < 0)
                status = "دائن";
            else
                status = "مدين";
            e.Text = "  ( " + status + " " + format_number(e.Value) + "  )  ";
        }
    }

    private decimal totalSumCredit;
    private decimal totalSumDebit;
    protected void ASPxGridView1_CustomSummaryCalculate(object sender, CustomSummaryEventArgs e)
    {
        // Only group summaries are computed. The running totals are shared fields that Start
        // resets for each group.
        if (e.IsGroupSummary)
        {
            if (e.SummaryProcess == CustomSummaryProcess.Start)
            {
                totalSumCredit = 0m;
                totalSumDebit = 0m;
            }
            else
                if (e.SummaryProcess == CustomSummaryProcess.Calculate)
            {
                // A null cell is replaced by "0" before conversion, so it adds nothing to the
                // total.
                totalSumCredit += Convert.ToDecimal(e.GetValue("cr") == null ? "0": e.GetValue("cr") );
                totalSumDebit += Convert.ToDecimal(e.GetValue("db") == null ? "0" : e.GetValue("db"));

            }
            else
                if (e.SummaryProcess == CustomSummaryProcess.Finalize)
                e.TotalValue = totalSumCredit - totalSumDebit;
        }
    }

    protected void ASPxGridView1_CustomCallback(object sender, DevExpress.Web.ASPxGridViewCustomCallbackEventArgs e)
    {
        if (e.Parameters.Length > 0)
        {
            if(e.Parameters == "1")
            {
                string edit_tr_url = get_tr_url(ASPxGridView1);
                DevExpress.Web.ASPxWebControl.RedirectOnCallback(edit_tr_url);

            }

        }
    }

    protected void ASPxGridView1_CustomColumnDisplayText(object sender, ASPxGridViewColumnDisplayTextEventArgs e)
    {
        if (e.Column.FieldName == "cr" || e.Column.FieldName == "db"  || e.Column.FieldName == "bal" )
            e.DisplayText = format_number(e.Value);
    }



    DevExpress.Web.ASPxDateEdit f_date_;


    /// <summary>
    /// Until this handler runs, f_date_ is null, which bind_gv and print_bill rely on being set.
    /// </summary>
    protected void f_date__Load(object sender, EventArgs e)
    {

        f_date_ = sender as DevExpress.Web.ASPxDateEdit;
    }


    DevExpress.Web.ASPxDateEdit t_date_;

    protected void t_date_Load(object sender, EventArgs e)
    {

        t_date_ = sender as DevExpress.Web.ASPxDateEdit;
    }

    DevExpress.Web.ASPxComboBox inp_cus_name;

    /// <summary>
    /// Stores the combo and fills its text from the session name straight away.
    /// </summary>
    protected void cus_name_Load(object sender, EventArgs e)
    {
        inp_cus_name = sender as DevExpress.Web.ASPxComboBox;
        fetch_cus_name();
    }


    protected void inp_cus_name__SelectedIndexChanged(object sender, EventArgs e)
    {
    }





    protected void ASPxCallbackPanel1_Callback(object sender, DevExpress.Web.CallbackEventArgsBase e)
    {
        if (e.Parameter.Length > 0)
        {
            // "100" makes the combo's value the current customer and rebinds, and "200" prepares
            // printing.
            if (e.Parameter == "100")
            {
                Session["cus_details_id"] = inp_cus_name.Value;
                bind_gv();

            }
            else
            if (e.Parameter == "200")
            {
                print_bill();

            }
        }
    }

    private void print_bill()
    {
        Session["inp_cus_id"] = inp_cus_name.Value;
        // When the combo value is missing or not numeric, the customer id already stored for the
        // statement is used instead.
        if ((Session["inp_cus_id"] == null || !is_number(Session["inp_cus_id"].ToString())) && Session["cus_details_id"] != null)
        {
            Session["inp_cus_id"] = Session["cus_details_id"];
        }
        Session["inp_cus_name"] = inp_cus_name.Text;
        Session["inp_f_date"] = f_date_.Text.Length == 0 ? "%" : f_date_.Text;
        Session["inp_t_date"] = t_date_.Text.Length == 0 ? "%" : t_date_.Text;

        // With no customer id the client gets no redirect flags, so nothing opens.
        if (Session["inp_cus_id"] == null)
        {
            return;
        }
        // JSProperties are sent back with the callback result, so the client script can navigate
        // to the print page.
        ASPxCallbackPanel1.JSProperties["cp_redirect"] = true;
        ASPxCallbackPanel1.JSProperties["cp_redirect_url"] = "print_account.aspx";
    }





    

}
