/*
 * Shows the cash movements of one calendar day, grouped by currency, with a net credit-minus-debit
 * figure for each group. Page_Load rebinds on every request, so the calendar date and combo text
 * of that request drive both the query and the grid caption. On the first request the combo is set
 * to "-3" and the calendar to today before the first bind. Toolbar items export the grid or
 * redirect, and a custom callback either redirects to the URL from get_tr_url or rebinds.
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

public partial class userControls_customer_details_cash : mohaseb.ControlBase
{
    /// <summary>
    /// Filled from the session by get_user_info on each request, so these initial values are only
    /// seen before that runs.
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

            reset_sessions_info();

            ASPxComboBox1.DataBind();
            ASPxComboBox1.Value = "-3";

            ASPxCalendar1.DataBind();
            ASPxCalendar1.SelectedDate = DateTime.Now;


            bind_gv();

             this.Page.Title = "حركة الصندوق" ;
        }

        bind_gv();

    }

    protected void Page_Init(object sender, EventArgs e)
    {
        GridViewFeaturesHelper.SetupGlobalGridViewBehavior(ASPxGridView1, "", false);

    }

    private void bind_gv()
    {


        // The from and to dates are the same calendar day in yyyy-MM-dd form, so both bounds are
        // that one day.
        SqlDataSource1.SelectParameters["f_date"].DefaultValue = DateTime.Parse(ASPxCalendar1.SelectedDate.ToString()).ToString("yyyy-MM-dd");
        SqlDataSource1.SelectParameters["t_date"].DefaultValue = SqlDataSource1.SelectParameters["f_date"].DefaultValue;
        
        ApplyGroup(0);
        // The caption is rebuilt on each bind from the combo text, so it follows the current combo
        // selection.
        ASPxGridView1.Columns["title"].Caption = "حركة حساب    " + ASPxComboBox1.Text + " : " + DateTime.Parse(ASPxCalendar1.SelectedDate.ToString()).ToString("yyyy-MM-dd");
        SqlDataSource1.DataBind();
        ASPxGridView1.DataBind();
    }

    void ApplyGroup(int layoutIndex)
    {
        // BeginUpdate and EndUpdate batch the sort clear and regrouping into one layout change.
        // The finally block keeps the grid from staying in update mode if GroupBy throws.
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
        // Expanding after EndUpdate shows every currency group open.
        ASPxGridView1.ExpandAll();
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
        string title = "حركة الصندوق";
        switch (e.Item.Name)
        {
            case "ExportToPDF":
                DB.fun db = new DB.fun();
                db.export_pdf(this, ASPxGridView1, title);
                break;
            case "ExportToXLS":
                new DB.fun().export_xls(ASPxGridView1, title);
                break;
            case "ExportToXLSX":
                new DB.fun().export_xlsx(ASPxGridView1, title);
                break;
            case "Import":
                Response.Redirect("excel_import_account.aspx");
                break;
            case "Edit":
                string edit_tr_url = get_tr_url(ASPxGridView1);
                Response.Redirect(edit_tr_url);
                break;

        }
    }



    protected void ASPxGridView1_SummaryDisplayText(object sender, ASPxGridViewSummaryDisplayTextEventArgs e)
    {

        if (e.IsGroupSummary)
        {

            // Group values are net credit minus debit from CustomSummaryCalculate. For example, cr
            // 200 and db 500 give -300 and the label دائن, while 0 or more gets مدين.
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

        // The two running totals are fields shared by every custom summary of the grid. Each Start
        // resets them, and Finalize reads them before the next summary begins.
        if (e.SummaryProcess == CustomSummaryProcess.Start)
        {
            totalSumCredit = 0m;
            totalSumDebit = 0m;
        }
        else
            if (e.SummaryProcess == CustomSummaryProcess.Calculate)
            {
                // Convert.ToDecimal turns a null cell into 0.
                totalSumCredit += Convert.ToDecimal(e.GetValue("cr"));
                totalSumDebit += Convert.ToDecimal(e.GetValue("db"));

            }
            else
                if (e.SummaryProcess == CustomSummaryProcess.Finalize)
                    e.TotalValue = totalSumCredit - totalSumDebit;
    }

    
    protected void ASPxGridView1_CustomCallback(object sender, DevExpress.Web.ASPxGridViewCustomCallbackEventArgs e)
    {
        if (e.Parameters.Length > 0)
        {
            // Parameter "1" sends the browser to the URL from get_tr_url, and "-1" rebinds with
            // the current date and combo. Any other value does nothing.
            if(e.Parameters == "1")
            {
                string edit_tr_url = get_tr_url(ASPxGridView1);
                DevExpress.Web.ASPxWebControl.RedirectOnCallback(edit_tr_url);

            }
            else if(e.Parameters == "-1")
            {
                bind_gv();

            }

        }
    }

    protected void ASPxGridView1_CustomColumnDisplayText(object sender, ASPxGridViewColumnDisplayTextEventArgs e)
    {
        if (e.Column.FieldName == "cr" || e.Column.FieldName == "db"  || e.Column.FieldName == "bal" )
            e.DisplayText = format_number(e.Value);
    }



}
