/*
 * Shows item units in a grid. The toolbar's New, Edit and Delete items are shown only when the
 * matching page permission is set. On first load, the combo is bound and its first item selected
 * before the grid binds. The Import toolbar item sends the user to the Excel import page.
 */
using DevExpress.Data;
using mohaseb;
using System;
using System.Web.UI.WebControls;

public partial class userControls_unit_item : ControlBase
{
    /// <summary>
    /// These defaults are replaced with session values by get_user_info.
    /// </summary>
    string comp_id = "0", user_id = "1", br_id = "0";
    protected void Page_Load(object sender, EventArgs e)
    {
        get_user_info();
        VerifyPermission(Permissions.Units);
        if (!IsPostBack)
        {
            get_user_info();
            VerifyPermission(Permissions.Units);
            // Toolbar items are hidden on the client rather than removed, one per permission flag.
            ASPxGridView1.Toolbars.FindByName("toolbar").Items.FindByName("New").ClientVisible = pageAdd;
            ASPxGridView1.Toolbars.FindByName("toolbar").Items.FindByName("Edit").ClientVisible = pageEdit;
            ASPxGridView1.Toolbars.FindByName("toolbar").Items.FindByName("Delete").ClientVisible = pageDelete;
            ASPxComboBox1.DataBind();
            // Selecting index 0 before binding the grid gives the grid's data source a combo value
            // from the first load.
            ASPxComboBox1.SelectedIndex = 0;
            ASPxGridView1.DataBind();
            Page.Title = "وحدات الصنف";
        }
    }
    private void get_user_info()
    {
        reset_sessions_info(); 
        comp_id = Session["comp_id"].ToString();
        user_id = Session["user_id"].ToString();
        br_id = Session["br_id"].ToString();
    }
    /// <summary>
    /// Puts the cursor in the item_id editor when the edit form opens.
    /// </summary>
    protected void ASPxGridView1_CellEditorInitialize(object sender, DevExpress.Web.ASPxGridViewEditorEventArgs e)
    {
        if (e.Column.FieldName == "item_id")
        {
            e.Editor.Focus();
        }
    }

    protected void ASPxGridView1_ToolbarItemClick(object source, DevExpress.Web.Data.ASPxGridViewToolbarItemClickEventArgs e)
    {
            switch (e.Item.Name)
            {

                case "Import":
                    {
                        Response.Redirect("excel_import.aspx");
                        break;
                    }
            }
    }
}
