/*
 * Shows bills of type 7 in a DevExpress grid and turns toolbar clicks into page moves, exports and
 * deletes. Opening or editing a bill stores its id and type 7 in the session keys inv_tr_id and
 * tr_type, then redirects to add_inv.aspx. Print passes the id to print_inv.aspx through
 * client-side redirect properties. Deleting a row removes its transaction lines and then the bill
 * header in one database transaction.
 */
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Data.Linq;
using DevExpress.Data.Linq.Helpers;
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using DevExpress.Web;
using DevExpress.Export;

public partial class userControls_inv_list : mohaseb.ControlBase
{
    /// <summary>
    /// On first load, tr_type is set to 7 before the grid binds, so the grid's first bind sees that
    /// value; later postbacks skip the bind.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        reset_sessions_info();
        if (!this.IsPostBack)
        {
            reset_sessions_info();
            Session["tr_type"] = 7;
            ASPxGridView1.DataBind();
        }
    }
    protected void Page_Init(object sender, EventArgs e)
    {
        // Init runs before Load, so the shared grid behaviour is already set up when Page_Load
        // binds the grid.
        GridViewFeaturesHelper.SetupGlobalGridViewBehavior(ASPxGridView1, "", true);
    }
    protected void Grid_ToolbarItemClick(object source, DevExpress.Web.ASPxGridToolbarItemClickEventArgs e)
    {
        string rep_name = "جرد مخزني";
        switch (e.Item.Name)
        {
            case "New":
                // An empty id marks a new bill, in contrast to Edit, which stores the focused
                // row's id.
                Session["inv_tr_id"] = "";
                Session["tr_type"] = 7;
                Response.Redirect("add_inv.aspx");
                break;
            case "Edit":

                // A focused index below zero (-1) means no row is chosen, so the click does
                // nothing.
                if (ASPxGridView1.FocusedRowIndex < 0)
                    return;
                Session["inv_tr_id"] = ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "id").ToString();
                Session["tr_type"] = 7;
                Response.Redirect("add_inv.aspx");
                break;
            case "Print":
                if (ASPxGridView1.FocusedRowIndex < 0)
                    return;
                Session["inv_tr_id"] = ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "id").ToString();

                // The flag and URL are sent to the client through JSProperties, and client script
                // does the navigation.
                ASPxGridView1.JSProperties["cp_redirect"] = true;
                ASPxGridView1.JSProperties["cp_redirect_url"] = "print_inv.aspx";
                break;
            case "ExportToPDF":
                DB.fun dd = new DB.fun();
                dd.export_pdf(this, ASPxGridView1, rep_name);
                break;
            case "ExportToXLS":
                DB.fun dd1 = new DB.fun();
                dd1.export_xls(ASPxGridView1, rep_name);
                break;
            case "ExportToXLSX":
                DB.fun dd2 = new DB.fun();
                dd2.export_xlsx(ASPxGridView1, rep_name);
                break;
            case "Post":
                if (ASPxGridView1.FocusedRowIndex < 0)
                    return;
                // RedirectOnCallback is used because the click can arrive as a grid callback,
                // where a normal redirect does not apply.
                ASPxGridView.RedirectOnCallback("add_inv_check.aspx");
                break;

        }
    }

    protected void ASPxGridView1_CustomCallback(object sender, DevExpress.Web.ASPxGridViewCustomCallbackEventArgs e)
    {
        // The client parameter "1" works like Edit: it stores the focused row's id and type 7,
        // then opens add_inv.aspx.
        if (e.Parameters.Length > 0 && e.Parameters == "1")
        {
            Session["inv_tr_id"] = ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "id").ToString();
            Session["tr_type"] = 7;
            ASPxGridView.RedirectOnCallback("add_inv.aspx");
        }
    }
    protected void ASPxGridView1_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {
        DB.fun db = define_db();
        long bill_id;
        // If the key does not parse, bill_id stays 0.
        long.TryParse(Convert.ToString(e.Keys["id"]), out bill_id);
        string comp_id = Convert.ToString(Session["comp_id"]).Replace("'", "''");
        // Only {0}, {6}, {9} and {10} are referenced: bill id, type 7, user id and company id.
        // check_user further limits which rows are matched.
        String st1 = string.Format(@"delete from bill_transactions2 
where bill_id in (select id from bills2 where id={0} and comp_id='{10}'  and tr_type={6} and check_user(r_user_id,{9}))
", bill_id, 0, null, null, 0, 0, 7, 0, 0, Session["user_id"], comp_id);

        String st2 = string.Format(@"delete from bills2 
where id={0} and comp_id='{10}'  and tr_type={6} and check_user(r_user_id,{9})
", bill_id, 0, null, null, 0, 0, 7, 0, 0, Session["user_id"], comp_id);


        // st1 runs before st2 because its subquery reads bills2. Deleting the header first would
        // leave the transaction rows unmatched.
        int result = db.ExecuteTransaction(new string[] { st1, st2 });
        // Once rows are removed, the grid's own delete is cancelled.
        if (result > 0)
            e.Cancel = true;
    }
    protected void ASPxGridView1_CustomColumnDisplayText(object sender, DevExpress.Web.ASPxGridViewColumnDisplayTextEventArgs e)
    {
        if (e.Column.FieldName == "amount")
        {
            // Only the amount column is reformatted, through format_number.
            e.DisplayText = format_number(e.Value);
        }
    }
}
