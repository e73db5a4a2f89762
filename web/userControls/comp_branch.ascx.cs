/*
 * Sets up two grids on a user control. Page_Init applies shared grid behaviour to both. On first
 * load, Page_Load checks permissions and sends the user to login when adding is not allowed.
 * Editor setup moves the cursor to the "name" field and attaches a per-grid client key handler.
 * New rows in the second grid start as active.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DevExpress.Web;
using DB;
using System.Security.Cryptography;
using mohaseb;

public partial class userControls_comp_branch : ControlBase
{

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            VerifyPermission(Permissions.Users);
            // pageAdd is read after VerifyPermission has run. The return URL is the current
            // absolute address, URL-encoded so it survives as a query-string value.
            if (!pageAdd) { Response.Redirect("../Account/Login.aspx?url=" + Server.UrlEncode(Request.Url.AbsoluteUri)); };
            // A missing session id, or the id "0", keeps the "new" column visible; any other id
            // hides it.
            if (Session["user_id"] != null && !Session["user_id"].ToString().Equals("0"))
            {
                ASPxGridView1.Columns["new"].Visible = false;
            }
        }
     
    }
    protected void Page_Init(object sender, EventArgs e)
    {
        GridViewFeaturesHelper.SetupGlobalGridViewBehavior(ASPxGridView1, "", false);
        GridViewFeaturesHelper.SetupGlobalGridViewBehavior(ASPxGridView2, "", false);

    }
    protected void  detailGrid_DataSelect(object sender, EventArgs e) {

    }

    protected void ASPxGridView1_CellEditorInitialize(object sender, ASPxGridViewEditorEventArgs e)
    {

        if (e.Column.FieldName.Equals("name"))
        {
            e.Editor.Focus();
        }
        // Only text-box editors get the key handler; other editor types return after the focus
        // step.
        ASPxTextBox box = e.Editor as ASPxTextBox;
        if (box == null)
            return;
        box.ClientSideEvents.KeyDown = "editor_KeyDown";
        
    }
    protected void ASPxGridView2_CellEditorInitialize(object sender, ASPxGridViewEditorEventArgs e)
    {

        if (e.Column.FieldName.Equals("name"))
        {
            e.Editor.Focus();
        }
        ASPxTextBox box = e.Editor as ASPxTextBox;
        if (box == null)
            return;
        // The client function name differs from the first grid's, so client script can tell which
        // grid a keystroke came from.
        box.ClientSideEvents.KeyDown = "editor_KeyDown2";

    }

    protected void ASPxGridView1_HtmlRowCreated(object sender, ASPxGridViewTableRowEventArgs e)
    {
       
    }
     protected void ASPxGridView2_InitNewRow(object sender, DevExpress.Web.Data.ASPxDataInitNewRowEventArgs e)
    {
        
        // Sets is_active to 1 before the edit form shows, so a new row defaults to active.
        e.NewValues["is_active"] = 1;
    }
}
