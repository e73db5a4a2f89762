/*
 * Shows account movements in a grid for the session's company, optionally limited by a from/to
 * date range. Page_Load reads the company, user and branch ids from session and checks setup
 * permission. On first load it also shows or hides the toolbar's New, Import and Edit buttons by
 * the add and edit rights. It then rebinds through bind_gv on every request. The date editors are
 * captured by their own Load handlers and feed bind_gv's parameters. Toolbar clicks and custom
 * callbacks export the grid or copy the focused row's id and name into session before moving to
 * another page.
 */
using DevExpress.Export;
using DevExpress.Pdf;
using DevExpress.Web.ASPxSpellChecker;
using DevExpress.Web.Rendering;
using DevExpress.XtraCharts;
using DevExpress.XtraCharts.Web;
using DevExpress.XtraRichEdit.Layout;
using System;
using System.Linq;
using System.Runtime.Remoting.Contexts;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.WebSockets;
using System.Windows;

public partial class userControls_account_list : mohaseb.ControlBase
{
    /// <summary>
    /// Placeholder values that get_user_info replaces from session at the start of every Page_Load.
    /// </summary>
    String comp_id = "0", user_id = "1", br_id = "0";

    protected void Page_Load(object sender, EventArgs e)
    {
        get_user_info();
        VerifyPermission(PagesNames.setup_page);

        if (!IsPostBack)
        {
            get_user_info();
            VerifyPermission(PagesNames.setup_page);

            (ASPxGridView1.Toolbars.FindByName("toolbar").Items.FindByName("New") as DevExpress.Web.GridToolbarItem).ClientVisible = pageAdd;
            (ASPxGridView1.Toolbars.FindByName("toolbar").Items.FindByName("Import") as DevExpress.Web.GridToolbarItem).ClientVisible = pageAdd;

            (ASPxGridView1.Toolbars.FindByName("toolbar").Items.FindByName("Edit") as DevExpress.Web.GridToolbarItem).ClientVisible = pageEdit;



            // Session["comp_id"] must be set, or ToString throws before the grid is bound.
            SqlDataSource1.SelectParameters["comp_id"].DefaultValue = Session["comp_id"].ToString();
            ASPxGridView1.DataBind();


            Page.Title = "حركة الحسابات";
        }
        // Runs on postbacks and callbacks too, so the date filter and the column caption follow
        // the editors' current values.
        bind_gv();
    }

    protected void Page_Init(object sender, EventArgs e)
    {
        GridViewFeaturesHelper.SetupGlobalGridViewBehavior(ASPxGridView1, String.Empty, false);
    }

    private void bind_gv()
    {



        // The field stays null until the editor's Load handler runs; a missing editor or an empty
        // date becomes "%", which the select command receives instead of a date.
        SqlDataSource1.SelectParameters["f_date"].DefaultValue = f_date_ == null || f_date_.Text.Length == 0 ? "%" : f_date_.Text;
        SqlDataSource1.SelectParameters["t_date"].DefaultValue = t_date_ == null || t_date_.Text.Length == 0 ? "%" : t_date_.Text;
       

        // The caption is rebuilt only when both editors have been captured, since get_header reads
        // both texts.
        if (f_date_ != null && t_date_ != null)
        ASPxGridView1.Columns["title"].Caption =get_header("تقرير حركة الحسابات  : ", f_date_.Text,t_date_.Text);

        SqlDataSource1.DataBind();


        // Puts the pager above the rows on mobile browsers and below them otherwise.
        if (Request.Browser.IsMobileDevice)
        {
            ASPxGridView1.SettingsPager.Position = PagerPosition.Top;
        }
        else
        {
            ASPxGridView1.SettingsPager.Position = PagerPosition.Bottom;
        }

        ASPxGridView1.DataBind();
       

    }

    /// <summary>
    /// Appends only the bounds that are present: with from "%" and a non-empty to date, just the
    /// "to" clause is added after name_.
    /// </summary>
    String get_header(String name_,String f_date_,String t_date_)
    {
        String txt = name_;

       

        if (f_date_.Length > 0 && f_date_ != "%")
        {
            txt += " من تاريخ " + f_date_;
        }
        if (t_date_.Length > 0 && t_date_ != "%")
        {
            txt += " إلى تاريخ " + t_date_;
        }
        return txt;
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
        string export_name = "حركة الحسابات";
        DB.fun db;

        switch (e.Item.Name)
        {
            case "ExportToPDF":
                db = new DB.fun();
                db.export_pdf(this, ASPxGridView1, export_name);
                break;
            case "ExportToXLS":
                db = new DB.fun();

                db.export_xls(ASPxGridView1, export_name);
                break;
            case "ExportToXLSX":
                db = new DB.fun();
                db.export_xlsx(ASPxGridView1, export_name);
                break;
            case "Import":
                Response.Redirect("excel_import_account.aspx");
                break;

            case "New":
                // Clears any id left in session, so the add page is opened with an empty id.
                Session["daily_tr_id"] = "";               
                Response.Redirect("add_daily.aspx");
                break;
            case "Edit":
                // GetRowValues reads the focused row; its id and name travel to the details report
                // through session.
                Session["cus_details_id"] = (ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "id")).ToString();
                Session["cus_details_name"] = (ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "name")).ToString();
                Response.Redirect("report_customer_details.aspx");
                break;

            case "Refresh":
                bind_gv();
                break;
        }
    }


    /// <summary>
    /// Client callback "1" does what the Edit button does, using RedirectOnCallback because a
    /// normal redirect cannot be sent in a callback response.
    /// </summary>
    protected void ASPxGridView1_CustomCallback(object sender, DevExpress.Web.ASPxGridViewCustomCallbackEventArgs e)
    {
      
        if (e.Parameters.Length > 0 && e.Parameters == "1")
        {
            Session["cus_details_id"] = (ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "id")).ToString();
            Session["cus_details_name"] = (ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "name")).ToString();
            DevExpress.Web.ASPxWebControl.RedirectOnCallback("report_customer_details.aspx");
        }

    }

    protected void ASPxGridView1_CustomColumnDisplayText(object sender, DevExpress.Web.ASPxGridViewColumnDisplayTextEventArgs e)
    {
        // Only these six amount columns go through format_number; every other column keeps its
        // default text.
        if (e.Column.FieldName == "cr_" || e.Column.FieldName == "db_" || e.Column.FieldName == "balance"
            || e.Column.FieldName == "cr1" || e.Column.FieldName == "db1" || e.Column.FieldName == "net_bal")
        {
            e.DisplayText = format_number(e.Value);
        }

    }

    protected void ASPxGridView1_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {

        DB.fun db = define_db();

        

        // Deletes the customer only if it matches both keys and the session company, has a
        // positive id, and is not used by any transaction (as cus_id or t_cus_id) or bill.
        String sql = string.Format(@"delete from customers where id>0 and id={0} and id_no={1}  
and comp_id={2} and id not in (select cus_id from transactions where cus_id is not null)
                and id not in (select t_cus_id from transactions where t_cus_id is not null) 
                and id not in (select cus_id from bills where cus_id is not null)
",Convert.ToInt64(e.Keys["id"]),Convert.ToInt64(e.Keys["id_no"]), Session["comp_id"]);

        int result = db.excute_query_update_del(sql);
        // When a row was deleted here, the grid's own delete is cancelled; when nothing matched,
        // the event is left as it was.
        if (result > 0)
        {
          e.Cancel = true;
        }
    }


    /// <summary>
    /// Holds the from-date editor once its Load event fires; bind_gv checks it for null before use.
    /// </summary>
    private DevExpress.Web.ASPxDateEdit f_date_;
    protected void f_date__Load(object sender, EventArgs e)
    {
        f_date_ = sender as DevExpress.Web.ASPxDateEdit;
    }

    private DevExpress.Web.ASPxDateEdit t_date_;
    protected void t_date_Load(object sender, EventArgs e)
    {
        t_date_ = sender as DevExpress.Web.ASPxDateEdit;
    }
}
