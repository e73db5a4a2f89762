/*
 * Lists bills of transaction type 4 in a grid and routes its toolbar actions. Exports go through
 * DB.fun. New, Edit and Print pass the chosen bill to add_adj.aspx or print_adj.aspx through the
 * session keys adj_tr_id and tr_type. Deleting a row removes the bill and its transactions in one
 * transaction. The New, Edit and Delete buttons show or hide according to the pageAdd, pageEdit
 * and pageDelete flags from the base class.
 */
using DB;
using DevExpress.Data;
using DevExpress.Data.Linq;
using DevExpress.Data.Linq.Helpers;
using DevExpress.Web;
using DevExpress.Web.Data;
using System;
using System.Data.OleDb;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class userControls_adj_list : mohaseb.ControlBase
{
    /// <summary>
    /// Session info and permission 7 are checked on every request. Button visibility, tr_type and
    /// the initial bind happen only on the first load.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        reset_sessions_info();
        VerifyPermission(7);
        if (!IsPostBack)
        {
            reset_sessions_info();
            VerifyPermission(7);
            ((GridToolbarItem)ASPxGridView1.Toolbars.FindByName("toolbar").Items.FindByName("New")).ClientVisible = pageAdd;
            ((GridToolbarItem)ASPxGridView1.Toolbars.FindByName("toolbar").Items.FindByName("Edit")).ClientVisible = pageEdit;
            ((GridToolbarItem)ASPxGridView1.Toolbars.FindByName("toolbar").Items.FindByName("Delete")).ClientVisible = pageDelete;
            // Set before binding. The New, Edit and callback paths set it again before leaving, so
            // the next page reads type 4 from the session.
            Session["tr_type"] = 4;
            ASPxGridView1.DataBind();
        }



    }
    protected void Page_Init(object sender, EventArgs e)
    {
        // Runs in Init so the grid is configured before view state and Load. The balance sheet
        // passes false for the same flag.
        GridViewFeaturesHelper.SetupGlobalGridViewBehavior(ASPxGridView1,"", true);
    }

    protected void Grid_ToolbarItemClick(object source, ASPxGridToolbarItemClickEventArgs e)
    {
        // Shared Arabic title for all three export formats.
        string _title_ = "تسوية مخزنية";

        if (e.Item.Name == "ExportToPDF")
        {
            // Export the grid to PDF.
            DB.fun fun_ = new DB.fun();
            fun_.export_pdf(this, ASPxGridView1, _title_);
        }
        if (e.Item.Name == "ExportToXLS")
        {
            // Export the grid to XLS.          
            DB.fun fun_ = new DB.fun();
            fun_.export_xls(ASPxGridView1, _title_);
        }
        if (e.Item.Name == "ExportToXLSX")
        {
            // Export the grid to XLSX.          
            DB.fun fun_ = new DB.fun();
            fun_.export_xlsx(ASPxGridView1, _title_);
        }
        if (e.Item.Name == "New")
        {
            // New clears the id to an empty string, while Edit stores the focused row's id.
            Session["adj_tr_id"] = "";
            Session["tr_type"] = 4;
            Response.Redirect("add_adj.aspx");
        }
        if (e.Item.Name == "Edit")
        {
            Session["adj_tr_id"] = ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "id").ToString();
            Session["tr_type"] = 4;
            Response.Redirect("add_adj.aspx");
        }
        if (e.Item.Name == "Print")
        {
            Session["adj_tr_id"] = ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "id").ToString();
            // Print does not redirect on the server. It sets adj_tr_id and returns cp_redirect and
            // cp_redirect_url to the client, and client script does the navigation.
            ASPxGridView1.JSProperties["cp_redirect"] = true;
            ASPxGridView1.JSProperties["cp_redirect_url"] = "print_adj.aspx";

        }
    }

    // IMPORTANT: The code below illustrates how to initiate a callback to redirect a user to another page, in the case when the ability to do a callback for this page has been enabled through the EnableCallBacks property of this grid. 

    protected void ASPxGridView1_CustomCallback(object sender, ASPxGridViewCustomCallbackEventArgs e)
    {
        // Parameter "1" from the client opens the focused row for editing. RedirectOnCallback is
        // used because this handler runs inside a grid callback.
        if (e.Parameters.Length > 0 && e.Parameters == "1")
        {
            Session["adj_tr_id"] = ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "id").ToString();
            Session["tr_type"] = 4;
            ASPxWebControl.RedirectOnCallback("add_adj.aspx");
        }
    }
    protected void ASPxGridView1_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {
        DB.fun db = define_db();
        // Only slots 0, 6, 9 and 10 are filled, matching the placeholders {0}, {6}, {9} and {10}
        // used in both format strings. The other slots stay null and are never referenced.
        object[] args_ = new object[11];
        args_[0] = Convert.ToInt64(e.Keys["id"]);
        args_[6] = 4;
        args_[9] = Session["user_id"];
        args_[10] = Session["comp_id"];
        // Transactions must be deleted before the bill. The exists clause checks the parent bill's
        // company, type 4 and check_user, so it only matches while the bills row still exists.
        string _q = string.Format("delete from bill_transactions \r\nwhere bill_id={0} and exists(select * from bills b where b.id=bill_transactions.bill_id and b.comp_id='{10}' and b.tr_type={6} and check_user(b.r_user_id,{9}))\r\n", args_);

        string _q2 = string.Format("delete from bills \r\nwhere id={0} and comp_id='{10}'  and tr_type={6} and check_user(r_user_id,{9})\r\n", args_);

        // Both statements run in one transaction, in array order.
        int effect_ = db.ExecuteTransaction(new[] {_q, _q2});
        if (effect_ > 0)
        {
            // When rows were removed here, the grid's own data-source delete is cancelled because
            // the records are already gone.
            e.Cancel = true;
        }

    }
    protected void ASPxGridView1_CustomColumnDisplayText(object sender, ASPxGridViewColumnDisplayTextEventArgs e)
    {
        if (e.Column.FieldName == "amount")
        {
            // Amounts are shown through the shared format_number helper.
            e.DisplayText = format_number(e.Value);

        }
    }
}
