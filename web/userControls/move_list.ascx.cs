/*
 * Lists stock-transfer bills (type 3) in a grid and turns its toolbar and callbacks into export,
 * edit, print and delete actions. Page_Init sets up the grid's shared behaviour. On first load,
 * Page_Load checks permission 6, shows New/Edit/Delete according to the page flags and stores type
 * 3 in Session. New, Edit and Print pass the chosen bill id on to add_move.aspx or print_move.aspx
 * through Session key move_tr_id. Deleting removes a bill and its transaction rows in one
 * transaction, limited to the current company, type 3 and rows passing check_user.
 */
using DevExpress.Export.Xl;
using DevExpress.Web;
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class userControls_move_list : mohaseb.ControlBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        reset_sessions_info();
        if (!IsPostBack)
        {
            reset_sessions_info();
            VerifyPermission(6);
            ((GridToolbarItem)ASPxGridView1.Toolbars.FindByName("toolbar").Items.FindByName("New")).ClientVisible= pageAdd;
            ((GridToolbarItem)ASPxGridView1.Toolbars.FindByName("toolbar").Items.FindByName("Edit")).ClientVisible= pageEdit;
            ((GridToolbarItem)ASPxGridView1.Toolbars.FindByName("toolbar").Items.FindByName("Delete")).ClientVisible= pageDelete;
            // Set again in New, Edit and the edit callback, so the value is current before every
            // redirect.
            Session["tr_type"] = 3;
            ASPxGridView1.DataBind();
            Page.Title = "تحويل مخزني";
        }
    }
    
    protected void Page_Init(object sender, EventArgs e)
    {
        GridViewFeaturesHelper.SetupGlobalGridViewBehavior(ASPxGridView1, "", true);
    }



    protected void Grid_ToolbarItemClick(object source, ASPxGridToolbarItemClickEventArgs e)
    {
        string name = "تحويل مخزني";
        switch (e.Item.Name)
        {
            case "ExportToPDF":
                var fun = new DB.fun();
                   fun.export_pdf(this, ASPxGridView1, name);

                break;

            case "ExportToXLS":
                new DB.fun().export_xls(ASPxGridView1, name);
                break;

            case "ExportToXLSX":
                new DB.fun().export_xlsx(ASPxGridView1, name);
                break;
            case "New":
                // An empty id clears any id left over from an earlier Edit or Print.
                Session["move_tr_id"] = "";
                Session["tr_type"] = 3;
                Response.Redirect("add_move.aspx");
                break;
            case "Edit":
                // Takes the id of the grid's focused row as a string.
                Session["move_tr_id"] = Convert.ToString(ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "id"));
                Session["tr_type"] = 3;
                Response.Redirect("add_move.aspx");
                break;
            case "Print":
                Session["move_tr_id"] = Convert.ToString(ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "id"));
                // Print does not redirect on the server; the target is handed to the client as JS
                // properties on the grid.
                ASPxGridView1.JSProperties["cp_redirect"] = true;
                ASPxGridView1.JSProperties["cp_redirect_url"] = "print_move.aspx";
                break;
        }
    }
    protected void ASPxGridView1_CustomCallback(object sender, ASPxGridViewCustomCallbackEventArgs e)
    {
        // Only the parameter "1" acts; it runs the same edit path as the toolbar's Edit, but
        // redirects through the callback.
        if (e.Parameters.Length > 0 && e.Parameters == "1")
        {
            Session["move_tr_id"] = Convert.ToString(ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "id"));
            Session["tr_type"] = 3;
            ASPxWebControl.RedirectOnCallback("add_move.aspx");
        }
    }

    protected void ASPxGridView1_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {
        DB.fun fun = define_db();
        // Child rows go first, and the subquery limits them to a bill of this company with type 3
        // that passes check_user.
        string q = string.Format(@"delete from bill_transactions 
where bill_id={0} and bill_id in (select id from bills where id={0} and comp_id='{3}' and tr_type={1} and check_user(r_user_id,{2}))
", SqlNumber(e.Keys["id"]), 3, SqlNumber(Session["user_id"]), SqlText(Session["comp_id"]));
        string q2 = string.Format(@"delete from bills 
where id={0} and comp_id='{3}'  and tr_type={1} and check_user(r_user_id,{2})
",       SqlNumber(e.Keys["id"]), 3, SqlNumber(Session["user_id"]), SqlText(Session["comp_id"]));
        int result = fun.ExecuteTransaction(new string[] { q, q2 });
        // A positive result sets e.Cancel, so the grid does not pass the delete on to its data
        // source.
        if (result > 0) e.Cancel = true;
    }

    private static string SqlNumber(object value)
    {
        long number;
        // Example: "12" gives "12"; null or "abc" gives "NULL".
        return value != null && long.TryParse(value.ToString(), out number) ? number.ToString() : "NULL";
    }

    private static string SqlText(object value)
    {
        // Doubles quotes, so O'Brien becomes O''Brien; null gives "".
        return value == null ? "" : value.ToString().Replace("'", "''");
    }

    protected void ASPxGridView1_CustomColumnDisplayText(object sender, ASPxGridViewColumnDisplayTextEventArgs e)
    {

        // Only the amount column is reformatted through format_number.
        if (e.Column.FieldName == "amount")
            e.DisplayText = format_number(e.Value);
    }
}
