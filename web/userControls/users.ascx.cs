/*
 * Manages users in a grid and fills the branch combo from the company of the row being edited.
 * Only users with the add right may stay on the page.
 */
using System;
using System.Web.UI.WebControls;
using DevExpress.Web;
using Microsoft.AspNet.Identity;
using DevExpress.Web.Data;
using DevExpress.Data.Filtering;
using mohaseb;

public partial class userControls_users : ControlBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // A user without the add right on this page is redirected to login, with the current
            // address passed as the url parameter.
            VerifyPermission(Permissions.Users);
            if (!pageAdd)
            {
                Response.Redirect("../Account/Login.aspx?url=" + Server.UrlEncode(Request.Url.AbsoluteUri));
            }
        }
    }

    protected void Page_Init(object sender, EventArgs e)
    {
        GridViewFeaturesHelper.SetupGlobalGridViewBehavior(this.grid, "", false);
    }

    protected void grid_CellEditorInitialize(object sender, DevExpress.Web.ASPxGridViewEditorEventArgs e)
    {
        if (e.Column.FieldName.Equals("name"))
        {
            e.Editor.Focus();
        }
        // Only the br_id editor in edit mode gets the branch callback hookup. A new row has no
        // key, so it keeps an empty list until the client sends a company through the callback.
        if (!grid.IsEditing || e.Column.FieldName != "br_id")
            return;
        ASPxComboBox cmb = e.Editor as ASPxComboBox;
        cmb.Callback += new DevExpress.Web.CallbackEventHandlerBase(cmbBranch_OnCallback);
        if (e.KeyValue == DBNull.Value || e.KeyValue == null)
            return;
        
        var rowKeyValue = grid.GetRowValuesByKeyValue(e.KeyValue, "comp_id");
        if (rowKeyValue == System.DBNull.Value)
            return;
        int comp_id = (int)rowKeyValue;
        FillBranchCombo(cmb, comp_id);
    }
    protected void FillBranchCombo(ASPxComboBox cmb, int comp_id)
    {
        if (string.IsNullOrEmpty(comp_id.ToString()))
            return;
        // Both data source parameters receive the same company id.
        SqlDataSource_branches.SelectParameters["comp_id"].DefaultValue = comp_id.ToString();
        SqlDataSource_branches.SelectParameters["comp_id2"].DefaultValue = comp_id.ToString();
        cmb.DataBindItems();
    }
    /// <summary>
    /// An unparsable parameter makes int.TryParse leave 0, so branches are looked up for company 0.
    /// </summary>
    void cmbBranch_OnCallback(object source, DevExpress.Web.CallbackEventArgsBase e)
    {
        int comp_id = -1;
        int.TryParse(e.Parameter, out comp_id);
        FillBranchCombo(source as ASPxComboBox, comp_id);
    }
    protected void grid_InitNewRow(object sender, ASPxDataInitNewRowEventArgs e)
    {
        // New users start with is_active set to 1 and all_br set to 0.
        e.NewValues["is_active"] = 1;
        e.NewValues["all_br"] = 0;
    }

    protected void grid_RowValidating(object sender, ASPxDataValidationEventArgs e)
    {
        // Any editor error on the branch column is dropped, so a branch problem does not block
        // saving the row.
        e.EditorPropertiesErrors.Remove(grid.Columns["br_id"]);
    }
}
