/*
 * Lets users edit sale prices per item and unit in ASPxGridView1, and an item's unit conversion
 * rows in ASPxGridView4. Both grids are written through SQL text run by the fun helper, and each
 * handler cancels the grid's own operation after the SQL runs. A price entered for a unit is
 * divided by that unit's u_val in unit_item before it is stored, so the unit row has to exist
 * before the price is saved. The unit grid follows an item id that arrives through
 * callbackPanel_Callback or the hidden field entry cbVal. The unit combo in the price editor is
 * filled per item by FillUnitCombo and by its own callback.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Data;
using DevExpress.Web;
using DB;
using DevExpress.Web.Bootstrap;
public partial class userControls_item_price : mohaseb.ControlBase
{
    string comp_id = "0";
    string user_id = "1";
    string br_id = "0";
    /// <summary>
    /// Read by grid_CellEditorInitialize: while hasValidationErrors is true, the unit combo is
    /// filled for lastValidItemId instead of the row's own item.
    /// </summary>
    string lastValidItemId;
    bool hasValidationErrors;

    /// <summary>
    /// The permission check with id 10 runs on every request. The first load also shows the
    /// toolbar's New item only when pageAdd allows it, binds ASPxComboBox1, selects its first entry
    /// and then binds the price grid.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        get_user_info();
        VerifyPermission(10);
        if (!IsPostBack)
        {
            get_user_info();
            VerifyPermission(10);

            ((GridToolbarItem)ASPxGridView1.Toolbars.FindByName("toolbar").Items.FindByName("New")).ClientVisible = pageAdd;
            ASPxComboBox1.DataBind();
            ASPxComboBox1.SelectedIndex = 0;
            ASPxGridView1.DataBind();
        }
    }
    /// <summary>
    /// Calls reset_sessions_info before reading, and ToString throws NullReferenceException if any
    /// of the three Session keys is still missing.
    /// </summary>
    private void get_user_info()
    {
        reset_sessions_info();
        comp_id = Session["comp_id"].ToString();
        user_id = Session["user_id"].ToString();
        br_id = Session["br_id"].ToString();
    }

    protected void Page_Init(object sender, EventArgs e)
    {
        GridViewFeaturesHelper.SetupGlobalGridViewBehavior(ASPxGridView1, "", false);
    }
    protected void ASPxGridView1_CellEditorInitialize(object sender, DevExpress.Web.ASPxGridViewEditorEventArgs e)
    {
        if (e.Column.FieldName.Equals("item_id"))
        {
            e.Editor.Focus();
        }
    }

    /// <summary>
    /// New price rows start with type and currency 0 and today's date without a time part, so date_
    /// has a value for the yyyy-MM-dd conversion in RowInserting.
    /// </summary>
    protected void ASPxGridView1_InitNewRow(object sender, DevExpress.Web.Data.ASPxDataInitNewRowEventArgs e)
    {
        e.NewValues["item_type_id"] = 0;
        e.NewValues["curr_id"] = 0;
        e.NewValues["date_"] = DateTime.Now.Date;
    }

    /// <summary>
    /// Backed by ViewState and returns 650 until a value is stored; the cast requires the stored
    /// value to be an int.
    /// </summary>
    int StartLeft
    {
        get
        {
            if (ViewState["StartLeft"] == null)
                return 650;
            return (int)ViewState["StartLeft"];
        }
        set { ViewState["StartLeft"] = value; }
    }

    /// <summary>
    /// Same pattern as StartLeft, with 270 as the default.
    /// </summary>
    int StartTop
    {

        get
        {
            if (ViewState["StartTop"] == null)
                return 270;
            return (int)ViewState["StartTop"];
        }
        set { ViewState["StartTop"] = value; }
    }
    /// <summary>
    /// Drops any editor error on unit_id, then sends the count of remaining row errors to the
    /// client as cpError, for example "2". cpError is set back to null when none remain, so an
    /// earlier count does not linger.
    /// </summary>
    protected void ASPxGridView1_RowValidating(object sender, DevExpress.Web.Data.ASPxDataValidationEventArgs e)
    {
       
            e.EditorPropertiesErrors.Remove(ASPxGridView1.Columns["unit_id"]);
       
        if (e.Errors.Count > 0)
        {
            ASPxGridView1.JSProperties["cpError"] = e.Errors.Count.ToString();
            return;
        }
        ASPxGridView1.JSProperties["cpError"] = null;

    }
    /// <summary>
    /// Keeps the first message recorded for a column and ignores later ones for the same column.
    /// </summary>
    void AddError(Dictionary<GridViewColumn, string> errors, GridViewColumn column, string errorText)
    {
        if (errors.ContainsKey(column)) return;
        errors[column] = errorText;
    }

    protected void ASPxButton1_Click(object sender, EventArgs e)
    {

    }
    protected void ASPxButton1_Click1(object sender, EventArgs e)
    {

    }

    protected void ASPxCallbackPanel1_Callback(object sender, CallbackEventArgsBase e)
    {

    }
    /// <summary>
    /// Exports use a fixed Arabic file name, Import leaves for excel_import.aspx, and any other
    /// item name does nothing.
    /// </summary>
    protected void Grid_ToolbarItemClick(object source, ASPxGridToolbarItemClickEventArgs e)
    {
        string file_name_ = "أسعار البيع";
        fun f;
        switch (e.Item.Name)
        {
            case "ExportToPDF":
                f = new fun();
                f.export_pdf(this, ASPxGridView1, file_name_);
                break;
            case "ExportToXLS":
                new fun().export_xls(ASPxGridView1, file_name_);
                break;
            case "ExportToXLSX":
                new fun().export_xlsx(ASPxGridView1, file_name_);

                break;
            case "Import":
                Response.Redirect("excel_import.aspx");
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// An empty parameter does nothing. "-1" cancels any edit in the unit grid and points its data
    /// source at the item held in hf under cbVal, without rebinding. Any other value, such as "37",
    /// is taken as the item id and the unit grid is rebound with it.
    /// </summary>
    protected void callbackPanel_Callback(object sender, CallbackEventArgsBase e)
    {
        if (e.Parameter.Length > 0)
        {
            if (e.Parameter.Equals("-1"))
            {

                ASPxGridView4.CancelEdit();
                SqlDataSource_unit_item.SelectParameters["item_id"].DefaultValue = hf.Get("cbVal").ToString();
            }
            else
            {
                SqlDataSource_unit_item.SelectParameters["item_id"].DefaultValue = e.Parameter;
                ASPxGridView4.DataBind();
            }

        }
    }
    protected void ASPxGridView4_InitNewRow(object sender, DevExpress.Web.Data.ASPxDataInitNewRowEventArgs e)
    {

        // With several field names GetRowValues returns an object array for the focused row; index
        // 0 is name, which is copied into the new unit row as item_name.
        object[] values_du = ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "name", "unit") as object[];
        if (values_du.Length > 0)
        {
            e.NewValues["item_name"] =  values_du[0];
        }
    }
    protected void ASPxGridView4_CellEditorInitialize(object sender, DevExpress.Web.ASPxGridViewEditorEventArgs e)
    {
        if (e.Column.FieldName == "unit_name")
        {
            e.Editor.Focus();
        }

    }
    /// <summary>
    /// Turns a value into invariant-culture numeric text for building SQL: 12.5 gives "12.5", the
    /// string "1,200" parses under NumberStyles.Number and gives "1200", and null or non-numeric
    /// input gives an empty string.
    /// </summary>
    string sql_number(object value)
    {
        decimal number;
        if (value != null && decimal.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Number, CultureInfo.InvariantCulture, out number))
            return number.ToString(CultureInfo.InvariantCulture);
        return string.Empty;
    }
    protected void ASPxGridView4_RowInserting(object sender, DevExpress.Web.Data.ASPxDataInsertingEventArgs e)
    {
        // The item id comes from the hidden field rather than from the new values, so hf must
        // already hold cbVal.
        object[] values_ = {
            sql_number(hf.Get("cbVal")),
            sql_number(e.NewValues["unit_id"]),
            sql_number(e.NewValues["u_val"])
           
        };
        fun db = define_db();
        // abs stores the conversion factor as a positive number even when a negative one is typed.
        string sql_ = string.Format("insert into unit_item(item_id,unit_id,u_val) values({0},{1},abs({2}))", values_);
        db.excute_query_update_del(sql_);
        // cpUpdate is passed to the client side; cancelling stops the grid from running its own
        // insert, since the row was already written above.
        ASPxGridView4.JSProperties["cpUpdate"] = true;
        e.Cancel = true;


    }
    protected void ASPxGridView4_RowUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
    {


        // item_id and id come from the edited row's keys, not from the editors.
        object[] values_ = {
            sql_number(e.Keys["item_id"]) ,
            sql_number(e.NewValues["unit_id"]) ,
            sql_number(e.NewValues["u_val"])  ,
            sql_number(e.Keys["id"])


        };
        fun db = define_db();
        string sql_ = string.Format("update unit_item set item_id={0},unit_id={1},u_val=abs({2}) where id={3} ", values_);
        db.excute_query_update_del(sql_);
        ASPxGridView4.JSProperties["cpUpdate"] = true;
        e.Cancel = true;
    }
    protected void ASPxGridView4_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {


        object[] values_ = {
            sql_number(e.Keys["id"])
        };
        fun db = define_db();
        string sql_ = string.Format("delete from unit_item  where id={0} ", values_);
        db.excute_query_update_del(sql_);
        ASPxGridView4.JSProperties["cpUpdate"] = true;
        e.Cancel = true;
    }
    /// <summary>
    /// Values are used by position in the SQL: {0} item, {1} price, {2} currency, {3} date as
    /// yyyy-MM-dd, {4} unit.
    /// </summary>
    protected void ASPxGridView1_RowInserting(object sender, DevExpress.Web.Data.ASPxDataInsertingEventArgs e)
    {
        fun db = define_db();
        object[] values = {
            sql_number(e.NewValues["item_id"]),
            sql_number(e.NewValues["sls_u_price"]) ,
            sql_number(e.NewValues["curr_id"]),

            Convert.ToDateTime(e.NewValues["date_"].ToString()).ToString("yyyy-MM-dd") ,
            sql_number(e.NewValues["unit_id"]),

        };

        // Any existing price for the same item and unit is deleted first, so the insert replaces
        // it.
        string sql_0= string.Format("delete from item_price where item_id={0} and unit_id={4}",values);
        // The stored price is per base unit: 120 entered for a unit whose u_val is 12 stores 10,
        // with abs keeping it positive. The subquery needs the matching unit_item row.
        string sql_1 = string.Format(@"insert into item_price(item_id,unit_id,sls_u_price,date_,curr_id
) values({0},{4},abs({1}/(select u_val from unit_item where item_id={0} and unit_id={4})),date('{3}'),{2})", values);

        
        // Both statements go to ExecuteTransaction together, and only a positive result closes the
        // editor and cancels the grid's own insert.
        int ret_ = db.ExecuteTransaction(new string[] { sql_0, sql_1 });

        if (ret_ > 0)
        {

            ASPxGridView1.CancelEdit();
            e.Cancel = true;

        }
        else
        {

        }
    }
    protected void ASPxGridView1_RowUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
    {
        fun db = define_db();
        object[] values = {
            sql_number(e.NewValues["item_id"]),
            sql_number(e.NewValues["sls_u_price"]) ,
            sql_number(e.NewValues["curr_id"]),

            Convert.ToDateTime(e.NewValues["date_"].ToString()).ToString("yyyy-MM-dd") ,
            sql_number(e.NewValues["unit_id"]),
            sql_number(e.Keys["id"]),
        };

       // Deletes the edited row by id together with any row already holding the new item and unit,
       // so moving a row onto a unit that already has a price leaves one row.
       string sql_0= string.Format("delete from item_price where (item_id={0} and unit_id={4}) or id={5}",values);
        string sql_ = string.Format(@"insert into item_price(item_id,unit_id,sls_u_price,date_,curr_id
) values({0},{4},abs({1}/(select u_val from unit_item where item_id={0} and unit_id={4})),date('{3}'),{2})", values);
        
        int ret_ = db.ExecuteTransaction(new string[] { sql_0, sql_ });

        if (ret_ > 0)
        {

            ASPxGridView1.CancelEdit();
            e.Cancel = true;

        }
        else
        {

        }
    }
    /// <summary>
    /// Focuses the item editor first. For the unit editor in edit mode, the combo's callback is
    /// hooked so the client can ask for another item's units. The list is filled from the row's
    /// item_id when the row has a key, and emptied for a new row that has none yet.
    /// </summary>
    protected void grid_CellEditorInitialize(object sender, ASPxGridViewEditorEventArgs e)
    {
        if (e.Column.FieldName.Equals("item_id"))
        {
            e.Editor.Focus();
        }
       
        ASPxGridView gv = sender as ASPxGridView;

        if (gv.IsEditing && e.Column.FieldName == "unit_id")
        {
            ASPxComboBox cmb = e.Editor as ASPxComboBox;
            cmb.Callback += new CallbackEventHandlerBase(cmbUnit_OnCallback);
            object item_id = gv.GetRowValues(e.VisibleIndex, "item_id");
            if (hasValidationErrors)
            {
                FillUnitCombo(cmb, lastValidItemId);
            }
            else if (e.KeyValue != DBNull.Value && e.KeyValue != null && item_id != null && item_id != DBNull.Value)
            {
                FillUnitCombo(cmb, item_id.ToString());
            }
            else
            {
                cmb.DataSourceID = null;
                cmb.Items.Clear();
            }
        }
    }
    /// <summary>
    /// Returns for a null or empty id and leaves the combo as it was; otherwise it swaps
    /// DataSourceID for SqlDataSource_units filtered by the id and binds the items.
    /// </summary>
    protected void FillUnitCombo(ASPxComboBox cmb, string item_id)
    {
        if (string.IsNullOrEmpty(item_id)) return;
        cmb.DataSourceID = null;
        cmb.DataSource = SqlDataSource_units;
        SqlDataSource_units.SelectParameters["item_id"].DefaultValue = item_id;
        SqlDataSource_units.DataBind();
        cmb.DataBindItems();
    }
    /// <summary>
    /// The callback parameter is the item id sent from the client.
    /// </summary>
    void cmbUnit_OnCallback(object source, CallbackEventArgsBase e)
    {
        FillUnitCombo(source as ASPxComboBox, e.Parameter);
    }


   

 
}
