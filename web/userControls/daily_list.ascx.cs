/*
 * Lists daily journal entries and routes toolbar and callback actions to other pages. Rights from
 * permission 3 decide, on the first request, whether the New, Edit and Delete toolbar items are
 * shown on the client. Editing and printing pass the focused row's p_id through the session to
 * add_daily.aspx or print_daily.aspx.
 */
using System;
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

public partial class userControls_daily_list : mohaseb.ControlBase
{

    protected void Page_Load(object sender, EventArgs e)
    {
        reset_sessions_info();
        VerifyPermission(3);
        if (!IsPostBack)
        {
            reset_sessions_info();

            VerifyPermission(3); // double check

            // Each item's client visibility follows the matching right from the base class.
            ASPxGridView1.Toolbars.FindByName("toolbar").Items.FindByName("New").ClientVisible = pageAdd;
            ASPxGridView1.Toolbars.FindByName("toolbar").Items.FindByName("Edit").ClientVisible = pageEdit;
            ASPxGridView1.Toolbars.FindByName("toolbar").Items.FindByName("Delete").ClientVisible = pageDelete;
            ASPxGridView1.DataBind();

        }

    }


    protected void Page_Init(object sender, EventArgs e)
    {
        GridViewFeaturesHelper.SetupGlobalGridViewBehavior(ASPxGridView1, "", true);
    }


    protected void Grid_ToolbarItemClick(object source, DevExpress.Web.ASPxGridToolbarItemClickEventArgs e)
    {

        string title = "قيود يومية";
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
            case "New":
                // New and Edit open the same page. New stores an empty daily_tr_id, and Edit
                // stores the focused row's p_id.
                Session["daily_tr_id"] = "";
                Response.Redirect("add_daily.aspx");
                break;
            case "Edit":
                Session["daily_tr_id"] = ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "p_id").ToString();
                Response.Redirect("add_daily.aspx");
                break;
            case "Print":
                // Print uses its own session key and sets cp_redirect flags, so the client script
                // opens print_daily.aspx after the callback instead of the server redirecting.
                Session["daily_p_tr_id"] = ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "p_id").ToString();
                ASPxGridView1.JSProperties["cp_redirect"] = true;
                ASPxGridView1.JSProperties["cp_redirect_url"] = "print_daily.aspx";
                break;
        }
    }

    protected void ASPxGridView1_CustomCallback(object sender, DevExpress.Web.ASPxGridViewCustomCallbackEventArgs e)
    {
        if (e.Parameters.Length > 0)
        {
            // Parameter "1" is the callback form of Edit and redirects with RedirectOnCallback.
            if (e.Parameters == "1")
            {
                Session["daily_tr_id"] = ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "p_id").ToString();
                DevExpress.Web.ASPxWebControl.RedirectOnCallback("add_daily.aspx");
            }
        }
    }

    protected void ASPxGridView1_CustomColumnDisplayText(object sender, ASPxGridViewColumnDisplayTextEventArgs e)
    {
        // Only p_amount is formatted with format_number, and other columns keep their default
        // text.
        if ( e.Column.FieldName == "p_amount")
            e.DisplayText = format_number(e.Value);
    }

}
