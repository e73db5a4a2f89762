/*
 * Shows measurement units in a grid. Insert and edit are allowed only when pageAdd and pageEdit
 * are set. Page_Init applies the shared grid setup before the page loads.
 */
using System;
using DevExpress.Web.Internal;
using Microsoft.AspNet.Identity;
using mohaseb;

public partial class userControls_units : ControlBase
{
    string comp_id = "0", user_id = "1";

    protected void Page_Load(object sender, EventArgs e)
    {
        // The session is refreshed and permission checked on every request. The company and user
        // fields are read only on the first load.
        reset_sessions_info();
        VerifyPermission(Permissions.Units);

        if (!IsPostBack)
        {
            reset_sessions_info();
            VerifyPermission(Permissions.Units);
            comp_id = Session["comp_id"].ToString();
            user_id = Session["user_id"].ToString();
            ASPxGridView1.SettingsDataSecurity.AllowInsert = pageAdd;
            ASPxGridView1.SettingsDataSecurity.AllowEdit = pageEdit;
            ASPxGridView1.DataBind();
            Page.Title = "وحدات القياس";
        }
    }

    protected void Page_Init(object sender, EventArgs e)
    {
        // Runs in Init, so the shared grid setup is in place before Page_Load binds the grid.
        GridViewFeaturesHelper.SetupGlobalGridViewBehavior(this.ASPxGridView1, "وحدات الأصناف", false);
    }

    protected void ASPxGridView1_CellEditorInitialize(object sender, DevExpress.Web.ASPxGridViewEditorEventArgs e)
    {
        if (e.Column.FieldName == "name")
        {
            e.Editor.Focus();
        }
    }
}
