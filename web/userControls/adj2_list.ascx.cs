/*
 * Lists bills of one transaction type, picked by the "t" query-string value, in a DevExpress grid
 * and handles the grid's toolbar, callbacks, deletes and totals. "t" selects the permission that
 * is checked, the captions and titles, and the editor or print target. Selected row ids and the
 * type travel to other pages through Session: "adj2_tr_id" for the add_adj2 editor, and "p_tr_id"
 * with "tr_type" for printing. Deleting removes a bill's transactions and then the bill in one
 * transaction. A custom total sums each row's net amount, converted by price and signed by its
 * return flag.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using DevExpress.Web;
using DevExpress.Data;
using static DevExpress.XtraPrinting.Native.ExportOptionsPropertiesNames;

public partial class userControls_adj2_list : mohaseb.ControlBase

{
    /// <summary>
    /// Running total for the custom summary; it is reset at the Start step, added to per row and
    /// formatted at Finalize, all within one request.
    /// </summary>
    decimal total_bill;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, postbacks and callbacks included, so no grid action skips the
        // permission check.
        reset_sessions_info();
        check_permissions();
        if (!IsPostBack)
        {
            reset_sessions_info();
            check_permissions();
            ((GridToolbarItem)ASPxGridView1.Toolbars.FindByName("toolbar").Items.FindByName("New")).ClientVisible = pageAdd;
            ((GridToolbarItem)ASPxGridView1.Toolbars.FindByName("toolbar").Items.FindByName("Edit")).ClientVisible = pageEdit;
            ((GridToolbarItem)ASPxGridView1.Toolbars.FindByName("toolbar").Items.FindByName("Delete")).ClientVisible = pageDelete;
            // RowDeleting reads the type from here instead of the query string.
            Session["tr_type"] = Request.QueryString["t"];
            ((DevExpress.Web.MenuItem)ASPxGridView1.Toolbars.FindByName("toolbar").Items.FindByName("New")).Text= Request.QueryString["t"] == "11" ? "إضافة صرف مخزني" : "إضافة توريد مخزني";
            ASPxGridView1.DataBind();
            // Only "11" gets the first caption; "21", any other value or a missing "t" gets the
            // second.
            ASPxGridView1.Columns[0].Caption = Request.QueryString["t"] == "11" ? "صرف مخزني" : "توريد مخزني";
            // The title is set only for "11" or "21"; for any other value it is left as it is.
            if (Request.QueryString["t"] != null && Request.QueryString["t"] == "11")
            {
                Page.Title = "صرف مخزني";
            }
            else if (Request.QueryString["t"] != null && Request.QueryString["t"] == "21")
            {
                Page.Title = "توريد مخزني";
            }
        }
    }
    protected void Page_Init(object sender, EventArgs e)
    {
        // Applies the shared grid setup in Init, before Load binds and changes the grid.
        GridViewFeaturesHelper.SetupGlobalGridViewBehavior(ASPxGridView1, "", true);
    }
    private void check_permissions()
    {
        if (Request.QueryString["t"] != null)
        {
            // "21" needs permission 28, any other present value needs 29, and a missing "t" needs
            // 28; for example "11" gives 29.
            if (Request.QueryString["t"] == "21") { VerifyPermission(28); } else VerifyPermission(29);
        }
        else
            VerifyPermission(28);
    }
    protected void Grid_ToolbarItemClick(object source, ASPxGridToolbarItemClickEventArgs e)
    {
        // Stays empty when "t" is neither "11" nor "21".
        string ExportFileName = "";
        if (Request.QueryString["t"] != null && Request.QueryString["t"] == "11")
        {
            ExportFileName = "صرف مخزني";
        }
        else if (Request.QueryString["t"] != null && Request.QueryString["t"] == "21")
        {
           ExportFileName = "توريد مخزني";
        }
       
        switch (e.Item.Name)
        {
            case "ExportToPDF":
                DB.fun fun_pdf = new DB.fun();
                fun_pdf.export_pdf(this, ASPxGridView1, ExportFileName);
                break;
            case "ExportToXLS":
                DB.fun fun_xls = new DB.fun();
                fun_xls.export_xls(ASPxGridView1, ExportFileName);
                break;
            case "ExportToXLSX":
                DB.fun fun_xlsx = new DB.fun();
                fun_xlsx.export_xlsx(ASPxGridView1, ExportFileName);
                break;
            case "New":
                // Cleared so the editor does not get an id left from an earlier Edit.
                Session["adj2_tr_id"] = "";
                Response.Redirect("add_adj2.aspx?t=" + Request.QueryString["t"].ToString());
                break;
            case "Edit":
                // Edit and Print both use the focused row's "id" value.
                Session["adj2_tr_id"] = ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "id").ToString();
                Response.Redirect("add_adj2.aspx?t=" + Request.QueryString["t"].ToString());
                break;
            case "Print":
                Session["p_tr_id"] = ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "id").ToString();
                Session["tr_type"] = Request.QueryString["t"].ToString();
                // Print does not redirect on the server; client script can read these two
                // properties after the callback returns.
                ASPxGridView1.JSProperties["cp_redirect"] = true;
                ASPxGridView1.JSProperties["cp_redirect_url"] = "print_bill.aspx";
                break;
        }
    }

    protected void ASPxGridView1_CustomCallback(object sender, ASPxGridViewCustomCallbackEventArgs e)
    {
        // Parameter "1" opens the focused row in the editor; RedirectOnCallback is used because a
        // normal redirect cannot end a callback.
        if (e.Parameters.Length > 0 && e.Parameters == "1")
        {
            Session["adj2_tr_id"] = ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "id").ToString();
            DevExpress.Web.ASPxWebControl.RedirectOnCallback("add_adj2.aspx?t=" + Request.QueryString["t"].ToString());
        }
    }

    protected void ASPxGridView1_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {
        DB.fun db = define_db();
        long tr_type_number;
        // Type and id are parsed as long and written back, or become the literal NULL; "abc" gives
        // "tr_type=NULL", which matches no row.
        string tr_type = long.TryParse(Convert.ToString(Session["tr_type"]), out tr_type_number) ? tr_type_number.ToString() : "NULL";
        long bill_id_number;
        string bill_id = long.TryParse(Convert.ToString(e.Keys["id"]), out bill_id_number) ? bill_id_number.ToString() : "NULL";
        // Single quotes are doubled because comp_id is placed inside a quoted SQL literal.
        string comp_id = Convert.ToString(Session["comp_id"]).Replace("'", "''");
        // Only placeholders 0, 6, 9 and 10 appear in the text; the nulls fill the unused slots.
        // The transactions go first because their subquery finds the bill only while it still
        // exists.
        string qry1 = String.Format("delete from bill_transactions \r\n" +
            "where bill_id in (select id from bills where id={0} and comp_id='{10}'  and tr_type={6} and check_user(r_user_id,{9}))\r\n", bill_id, null, null, null,
                                         null, null, tr_type, null, null, Session["user_id"], comp_id);
        string qry2 = String.Format("delete from bills \r\nwhere id={0} and comp_id='{10}'  and tr_type={6} and check_user(r_user_id,{9})\r\n"
                                                                    , bill_id, null, null, null,
                                                                     null, null, tr_type, null, null, Session["user_id"], comp_id);
        // A positive result cancels the grid's own delete through its data source.
        var x_result = db.ExecuteTransaction(new string[] { qry1, qry2 });
        if (x_result > 0)
        {
            e.Cancel = true;
        };
    }
    protected void ASPxGridView1_CustomColumnDisplayText(object sender, ASPxGridViewColumnDisplayTextEventArgs e)
    {
        if (e.Column.FieldName == "amount" || e.Column.FieldName == "d_amount" || e.Column.FieldName == "tax_amount"
            || e.Column.FieldName == "cost2")
        {
            // Formats the four money columns with the shared number formatter.
            e.DisplayText = format_number(e.Value);
        }
    }


    protected void ASPxGridView1_CustomSummaryCalculate(object sender, CustomSummaryEventArgs e)
    {
        if (e.IsTotalSummary)
        {
            if (e.SummaryProcess == CustomSummaryProcess.Start)
            {
                total_bill = 0;
            }
            else if (e.SummaryProcess == CustomSummaryProcess.Calculate)
            {
                // Null amounts count as 0, a null or "0" price counts as 1, and is_back "1" makes
                // the row negative. For example amount 100, d_amount 10, tax 5, price 2 and
                // is_back 1 give (100−10−5)×2×−1 = −170.
                total_bill = total_bill + (Convert.ToDecimal(e.GetValue("amount") is DBNull ? "0" : e.GetValue("amount"))
                                            - Convert.ToDecimal(e.GetValue("d_amount") is DBNull ? "0" : e.GetValue("d_amount"))
                                            - Convert.ToDecimal(e.GetValue("tax_amount") is DBNull ? "0" : e.GetValue("tax_amount")))
                                            * Convert.ToDecimal(e.GetValue("curr_price") is DBNull || e.GetValue("curr_price").ToString() == "0" ? "1" : e.GetValue("curr_price"))
                                            * Convert.ToDecimal(e.GetValue("is_back").ToString() == "1" ? "-1" : "1");
            }
            else if (e.SummaryProcess == CustomSummaryProcess.Finalize)
            {
                // The "n" format adds group separators and two decimals in the current culture.
                e.TotalValue = String.Format("{0:n}", total_bill);
            }
        }
    }


}
