/*
 * Shows a DevExpress document grid whose New, Edit and Delete toolbar items follow the permission
 * flags, exports the grid to PDF, XLS or XLSX, and hands the focused row on to other pages. The
 * row travels through Session: Edit and the custom callback store its p_id and tr_type before
 * redirecting to add_doc.aspx with tr_type as the t value. Print stores p_id under a separate key
 * and uses grid JS properties so client script can open print_doc.aspx.
 */
using System;
using System.Web.UI;
using DevExpress.Web;

public partial class userControls_docs_list : mohaseb.ControlBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        reset_sessions_info();
        VerifyPermission(2);

        if (!IsPostBack)
        {
            reset_sessions_info();
            VerifyPermission(2);
            // The items stay in the toolbar and are only shown or hidden on the client, using
            // pageAdd, pageEdit and pageDelete as read after VerifyPermission(2).
            ASPxGridView1.Toolbars.FindByName("toolbar").Items.FindByName("New").ClientVisible = pageAdd;
            ASPxGridView1.Toolbars.FindByName("toolbar").Items.FindByName("Edit").ClientVisible = pageEdit;
            ASPxGridView1.Toolbars.FindByName("toolbar").Items.FindByName("Delete").ClientVisible = pageDelete;
            ASPxGridView1.DataBind();
            Page.Title = "سندات قبض/صرف";
        }
    }

    protected void Page_Init(object sender, EventArgs e)
    {
        // This runs at Init, so the shared grid setup is in place before Page_Load binds data.
        GridViewFeaturesHelper.SetupGlobalGridViewBehavior(ASPxGridView1, "", true);
    }

    /// <summary>
    /// Clears sorting and groups by cash_name only when layoutIndex is 0. BeginUpdate and EndUpdate
    /// batch the changes into one refresh, and the finally block runs EndUpdate even if grouping
    /// throws. Any other index leaves the grid ungrouped but still expanded.
    /// </summary>
    private void ApplyGroup(int layoutIndex)
    {
        ASPxGridView1.BeginUpdate();
        try
        {
            ASPxGridView1.ClearSort();
            if (layoutIndex == 0)
                ASPxGridView1.GroupBy(ASPxGridView1.Columns["cash_name"]);
        }
        finally
        {
            ASPxGridView1.EndUpdate();
        }

        ASPxGridView1.ExpandAll();
    }



    protected void Grid_ToolbarItemClick(object source, ASPxGridToolbarItemClickEventArgs e)
    {
        string title = "السندات";
        switch (e.Item.Name)
        {
            case "ExportToPDF":
                DB.fun new_fun = new DB.fun();
                new_fun.export_pdf(this, ASPxGridView1, title); break;
            case "ExportToXLS":
                DB.fun new_fun1 = new DB.fun();
                new_fun1.export_xls(ASPxGridView1, title); break;
            case "ExportToXLSX":
                DB.fun new_fun2 = new DB.fun();
                new_fun2.export_xlsx(ASPxGridView1, title); break;
            case "New":
                // Clearing doc_tr_id drops any id left in Session by an earlier Edit before
                // redirecting with t=5.
                Session["doc_tr_id"] = null;
                Response.Redirect("add_doc.aspx?t=5"); break;

            case "Edit":
                // The focused row's tr_type is stored in Session and also sent as the t query
                // value, so add_doc.aspx gets it both ways.
                Session["doc_tr_id"] = (ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "p_id")).ToString();
                Session["tr_type"] = (ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "tr_type")).ToString();

                Response.Redirect("add_doc.aspx?t=" + Session["tr_type"].ToString());
                break;
            case "Print":
                Session["doc_p_tr_id"] = (ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "p_id")).ToString();

                // Print does not call Response.Redirect; it sets cp_redirect and cp_redirect_url
                // on the grid for client script to act on.
                ASPxGridView1.JSProperties["cp_redirect"] = true;
                ASPxGridView1.JSProperties["cp_redirect_url"] = "print_doc.aspx";
                break;
        };
    }


    protected void ASPxGridView1_CustomCallback(object sender, ASPxGridViewCustomCallbackEventArgs e)
    {

        // Only the parameter "1" is handled. RedirectOnCallback is used because an ordinary
        // Response.Redirect cannot run inside a DevExpress grid callback.
        if (e.Parameters.Length > 0 && e.Parameters == "1")
        {
            Session["doc_tr_id"] = (ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "p_id")).ToString();
            Session["tr_type"] = (ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "tr_type")).ToString();
            ASPxGridView.RedirectOnCallback("add_doc.aspx?t=" + Session["tr_type"].ToString());
        }
    }
    protected void ASPxGridView1_CustomColumnDisplayText(object sender, ASPxGridViewColumnDisplayTextEventArgs e)
    {
        // Only p_amount gets custom text through format_number; every other column keeps its
        // default display.
        if (e.Column.FieldName == "p_amount")
            e.DisplayText = format_number(e.Value);
    }
}
