/*
 * Lists cost centres with their movement totals for a date range, behind the setup-page
 * permission. Toolbar buttons follow add and edit rights. The date editors are found by their path
 * inside the grid, and bind_gv feeds their text (or "%") into the data source and rebinds on every
 * request. Opening a row stores its id and name in the cost_details_id and cost_details_name
 * session keys, which the cost-details control reads, then moves to report_cost_details.aspx.
 * Deleting runs a guarded SQL delete that removes a cost centre only when no transaction or bill
 * references it.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DevExpress.Web;
using DB;
using mohaseb;

public partial class userControls_cost_list : ControlBase
{
    /// <summary>
    /// Defaults that get_user_info overwrites from the session on every load.
    /// </summary>
    string comp_id = "0";
    string user_id ="1";
    string br_id = "0";
    protected void Page_Load(object sender, EventArgs e)
    {
        get_user_info();
        // Runs before pageAdd and pageEdit are read below.
        VerifyPermission(PagesNames.setup_page);
        if (!IsPostBack)
        {

            get_user_info();
            VerifyPermission(PagesNames.setup_page);
            // New and Import follow add rights and Edit follows edit rights, set through
            // ClientVisible.
            ASPxGridView1.Toolbars.FindByName("toolbar").Items.FindByName("New").ClientVisible = pageAdd;
            ASPxGridView1.Toolbars.FindByName("toolbar").Items.FindByName("Import").ClientVisible = pageAdd;
            ASPxGridView1.Toolbars.FindByName("toolbar").Items.FindByName("Edit").ClientVisible = pageEdit;


            ASPxComboBox1.DataBind();
            // Selects the first company entry after binding the list.
            ASPxComboBox1.SelectedIndex = 0;
            ASPxGridView1.DataBind();
            this.Page.Title = "تقرير حركة مراكز التكلفة";
        }
      
        // The "$"-separated path reaches the editors inside the grid's "dates" container, so
        // bind_gv has them here. A failed lookup gives null, which bind_gv treats as no filter.
        f_date_ = FindControl("ASPxGridView1$dates$f_date") as DevExpress.Web.ASPxDateEdit;
        t_date_ = FindControl("ASPxGridView1$dates$t_date") as DevExpress.Web.ASPxDateEdit;

        bind_gv();


    }
    protected void Page_Init(object sender, EventArgs e)
    {
        GridViewFeaturesHelper.SetupGlobalGridViewBehavior(ASPxGridView1, "", false);

    }
    void get_user_info()
    {
        reset_sessions_info();
        comp_id = Session["comp_id"].ToString();
        user_id = Session["user_id"].ToString();
        br_id = Session["br_id"].ToString();

    }
    
    void bind_gv()
    {
     

        // An empty or missing editor becomes "%" in the select parameter.
        SqlDataSource1.SelectParameters["f_date"].DefaultValue = f_date_ == null || f_date_.Text.Length == 0 ? "%" : f_date_.Text;
        SqlDataSource1.SelectParameters["t_date"].DefaultValue = t_date_ == null || t_date_.Text.Length == 0 ? "%" : t_date_.Text;


        if (f_date_ != null && t_date_ != null)
        ASPxGridView1.Columns["title"].Caption = get_header("تقرير حركة مراكز التكلفة  : ", f_date_.Text, t_date_.Text);


        SqlDataSource1.DataBind();
        ASPxGridView1.DataBind();




    }
    /// <summary>
    /// Adds a "from" clause and a "to" clause only for dates that are non-empty and not "%". For
    /// example, with both dates "%", the header is just the name.
    /// </summary>
    string get_header(string name_, string f_date_, string t_date_)
    {
        string header = name_;
        if (f_date_.Length > 0 && f_date_ != "%")
        {
            header += " من تاريخ " + f_date_;
        }
        if (t_date_.Length > 0 && t_date_ != "%")
        {
            header += " إلى تاريخ " + t_date_;
        }
        return header;
    }
  
 
 
  
    protected void ASPxGridView1_ToolbarItemClick(object source, DevExpress.Web.Bootstrap.BootstrapGridViewToolbarItemClickEventArgs e)
    {
        // Used as the title of every export.
        string title ="حركة مراكز التكلفة" ;


        switch (e.Item.Name)
        {

            case "ExportToPDF":
                {
                    DB.fun f = new fun();
                    f.export_pdf(this, ASPxGridView1, title);

                    break;
                }

            case "ExportToXLS":
                {


                    fun f = new fun();
                    f.export_xls(ASPxGridView1, title);

                    break;
                }
            case "ExportToXLSX":
                {


                    fun f = new fun();
                    f.export_xlsx(ASPxGridView1, title);

                    break;
                }
            case "Import":
                {
                    Response.Redirect("excel_import_account.aspx");
                    break;
                }
            case "New":
                {
                    // Clears daily_tr_id so add_daily.aspx opens a blank entry.
                    Session["daily_tr_id"] = "";
                    Response.Redirect("add_daily.aspx");
                    break;
                }
            case "Edit":
                {

                    // With ?.ToString(), a null row value is stored in the session as null.
                    Session["cost_details_id"] = ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "id")?.ToString(); 
                    Session["cost_details_name"] = ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "name")?.ToString(); 

                    Response.Redirect("report_cost_details.aspx");
                    break;
                }
            case "Refresh":
                {

                    bind_gv();
                    break;
                }
        }
    }

    protected void ASPxGridView1_CustomCallback(object sender, ASPxGridViewCustomCallbackEventArgs e)
    {
        if (e.Parameters.Length > 0)
        {
            if (e.Parameters == "1")
            {
                // Fills the same session keys as the Edit button before the callback redirect.
                Session["cost_details_id"] = ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "id").ToString();
                Session["cost_details_name"] = ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "name").ToString(); 

                ASPxWebControl.RedirectOnCallback("report_cost_details.aspx");
            }
        }
    }
    protected void ASPxGridView1_CustomColumnDisplayText(object sender, ASPxGridViewColumnDisplayTextEventArgs e)
    {
        // Formats all six amount and balance columns through format_number.
        if (e.Column.FieldName == "cr_" || e.Column.FieldName == "db_"|| e.Column.FieldName == "balance"|| e.Column.FieldName == "cr1"|| e.Column.FieldName == "db1" || e.Column.FieldName == "net_bal")
        {
            e.DisplayText = format_number(e.Value);
        }

    }
   
    protected void ASPxGridView1_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {
       
        fun f = define_db();

        // Uses the grid's id and id_no keys and the session company. id>0 and the NOT IN
        // subqueries keep any centre referenced by cc_transactions (as cc_cus_id or cc_t_cus_id)
        // or by bills. The IS NOT NULL filters matter because NOT IN matches nothing once its list
        // contains a NULL.
        string q = string.Format(@"delete from cc_customers where id>0 and id={0} and id_no={1}  
and comp_id={2} and id not in (select cc_cus_id from cc_transactions where cc_cus_id is not null)
                and id not in (select cc_t_cus_id from cc_transactions where cc_t_cus_id is not null) 
                and id not in (select cc_cus_id from bills where cc_cus_id is not null)
", System.Convert.ToInt64(e.Keys["id"]), System.Convert.ToInt64(e.Keys["id_no"]) ,Session["comp_id"]);
        int deleteResult = f.excute_query_update_del(q);
        // A positive count means the row is already gone, so the grid's own delete is cancelled;
        // with zero, the event is left uncancelled.
        if (deleteResult > 0)
        {
            e.Cancel = true;

        }
    }
  
    /// <summary>
    /// Capture the date editors as they load, filling the same fields as the FindControl lookup.
    /// </summary>
    protected void f_date__Load(object sender, EventArgs e)
    {
        f_date_ = sender as DevExpress.Web.ASPxDateEdit;
    }

    protected void t_date_Load(object sender, EventArgs e)
    {
        t_date_ = sender as DevExpress.Web.ASPxDateEdit;
    }



    DevExpress.Web.ASPxDateEdit f_date_;
    DevExpress.Web.ASPxDateEdit t_date_;

}
