/*
 * Maintains currencies in the first grid and dated prices in the second grid for whichever
 * currency the client picks. The pick arrives as a custom callback on the second grid. It filters
 * that grid's data source and is kept in Session["curr_id"], so new price rows default to that
 * currency. Rights from permission 14 turn grid editing on or off on the first request. Every
 * insert, update or delete of a price starts a separate thread that runs the database function
 * update_curr_trs.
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

public partial class userControls_currency : mohaseb.ControlBase
{

    protected void Page_Load(object sender, EventArgs e)
    {
        VerifyPermission(14);
        if (!IsPostBack)
        {
            VerifyPermission(14); // double check
            // pageAdd, pageEdit and pageDelete come from the base class. The first grid is given
            // insert and edit rights only, and its delete setting is left as declared.
            ASPxGridView1.SettingsDataSecurity.AllowInsert = pageAdd;
            ASPxGridView1.SettingsDataSecurity.AllowEdit = pageEdit;

            ASPxGridView2.SettingsDataSecurity.AllowInsert = pageAdd;
            ASPxGridView2.SettingsDataSecurity.AllowEdit = pageEdit;
            ASPxGridView2.SettingsDataSecurity.AllowDelete = pageDelete;

            ASPxGridView1.DataBind();
        }
    }



    protected void ASPxGridView2_InitNewRow(object sender, DevExpress.Web.Data.ASPxDataInitNewRowEventArgs e)
    {
        // New price rows start dated today with no time part.
        e.NewValues["f_date"] = DateTime.Now.Date;

        DB.fun db = define_db();
        // A missing or "0" session value leaves curr_id empty, so a row is only pre-filled after a
        // currency has been chosen through the callback.
        if (Session["curr_id"] != null && !Session["curr_id"].ToString().Equals("0"))
        {
            e.NewValues["curr_id"] = int.Parse(Session["curr_id"].ToString());
        }
    }

    protected void ASPxGridView1_FocusedRowChanged(object sender, EventArgs e)
    {

    }

    protected void ASPxGridView2_CustomCallback(object sender, DevExpress.Web.ASPxGridViewCustomCallbackEventArgs e)
    {
        if (e.Parameters.Length > 0)
        {

            // The same id feeds both select parameters. An empty callback argument leaves the
            // earlier filter and session value in place.
            SqlDataSource2.SelectParameters["curr_id"].DefaultValue = e.Parameters;
            SqlDataSource2.SelectParameters["curr_id2"].DefaultValue = e.Parameters;
            Session["curr_id"] = e.Parameters;
            ASPxGridView2.DataBind();
        }
    }

    protected void ASPxGridView1_CellEditorInitialize(object sender, ASPxGridViewEditorEventArgs e)
    {
        if (e.Column.FieldName.Equals("name"))
        {
            e.Editor.Focus();
        }
        ASPxTextBox textBoxEdit = e.Editor as ASPxTextBox;
        if (textBoxEdit == null)
        {
            return;
        }
        // Every text editor in the row gets the client handler editor_KeyDown, while other editor
        // types are left without it.
        textBoxEdit.ClientSideEvents.KeyDown = "editor_KeyDown";
    }

    protected void ASPxGridView2_CellEditorInitialize(object sender, ASPxGridViewEditorEventArgs e)
    {
        if (e.Column.FieldName.Equals("price"))
        {
            e.Editor.Focus();
        }
        ASPxTextBox textBoxEdit = e.Editor as ASPxTextBox;
        if (textBoxEdit == null)
        {
            return;
        }
        // Price editors use a separate client handler, editor_KeyDown2.
        textBoxEdit.ClientSideEvents.KeyDown = "editor_KeyDown2";
    }

    protected void ASPxGridView2_RowUpdated(object sender, DevExpress.Web.Data.ASPxDataUpdatedEventArgs e)
    {
        update_curr_tr_thread();
    }

    protected void ASPxGridView2_RowInserted(object sender, DevExpress.Web.Data.ASPxDataInsertedEventArgs e)
    {
        update_curr_tr_thread();
    }

    protected void ASPxGridView2_RowDeleted(object sender, DevExpress.Web.Data.ASPxDataDeletedEventArgs e)
    {
        update_curr_tr_thread();
    }


    private void update_curr_tr()
    {
        DB.fun db = define_db();
        string q = "select update_curr_trs()";
        db.excute_query_update_del(q);
    }


    private void update_curr_tr_thread()
    {

        // The request does not wait for this thread, so the grid can be rebound before
        // update_curr_trs has completed.
        System.Threading.ThreadStart start = new System.Threading.ThreadStart(update_curr_tr);
        System.Threading.Thread thread = new System.Threading.Thread(start);
        thread.Start();
    }

}
