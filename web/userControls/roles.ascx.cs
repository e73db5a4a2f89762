/*
 * Lets a user pick a role in a radio list and turn page privileges on or off for it. A master grid
 * lists pages, and each row has a detail grid bound through the shared SqlDataSource_priv, whose
 * role_id and page_id parameters are set just before each bind. Edits in a detail grid go to
 * update_item, which runs a delete followed by an insert, or the same delete again, in one
 * transaction on role_privilege. A callback panel adds new roles and rebinds the list and grid.
 * Most handlers read ASPxComboBox1.Value, so Page_Load must have selected an item first.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;


public partial class userControls_roles : mohaseb.ControlBase
{
    /// <summary>
    /// Static helper that lists the direct children of one account tree node: customers whose
    /// acc_p_id is parent_id and whose comp_id matches, plus account_tree rows under the same
    /// parent.
    /// </summary>
    public static DataView GetData(int parent_id,object comp_id)
    {
        SqlDataSource ds = new SqlDataSource();
        ds.ConnectionString = System.Configuration.ConfigurationManager.
            ConnectionStrings["connectionString"].ConnectionString;
        ds.ProviderName = System.Configuration.ConfigurationManager.
            ConnectionStrings["connectionString"].ProviderName;

        // Customer ids are shifted by 1000000 so they sort apart from tree ids: customer 42
        // appears as acc_id 1000042. Each half adds a fixed type label and blank phone, email and
        // address for tree rows so the union columns line up. UNION also drops rows that are exact
        // duplicates.
        ds.SelectCommand = string.Format(@"select a.id+1000000 acc_id,name acc_name,acc_p_id::text parent_id,
(select b.name from account_tree b where b.id = a.acc_p_id ) acc_parent, 'فرعي' acc_type,gsm phone,a.email,a.address address
from customers a where a.acc_p_id={0} and a.comp_id={1}

union
select 
id as acc_id, name as acc_name, parent_id::text,
(select b.name from account_tree b where b.id = a.parent_id ) acc_parent,'رئيسي' acc_type,'' phone,'' email,'' address
  from account_tree a where a.parent_id={2}  order by  acc_id ", parent_id, comp_id,parent_id);



        // With the default DataSet mode, Select returns a DataView, which makes this cast valid.
        DataView view = (DataView)ds.Select(DataSourceSelectArguments.Empty);
        return view;
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // Only the first request binds the role list and selects its first item. Later requests
        // keep the selection, and every Value.ToString() below depends on it.
        if (!IsPostBack)
        {
            ASPxComboBox1.DataBind();
            this.ASPxComboBox1.SelectedIndex = 0;
        }
    }
    protected void ASPxGridView1_CustomCallback(object sender, DevExpress.Web.ASPxGridViewCustomCallbackEventArgs e)
    {
        // Sets the role filter before DataBind so the detail data follows the role picked on the
        // client.
        this.SqlDataSource_priv.SelectParameters["role_id"].DefaultValue = this.ASPxComboBox1.Value.ToString();
        this.ASPxGridView1.DataBind();
    }
    protected void ASPxGridView1_HtmlRowPrepared(object sender, DevExpress.Web.ASPxGridViewTableRowEventArgs e)
    {
    }
    protected void ASPxGridView2_BatchUpdate(object sender, DevExpress.Web.Data.ASPxDataBatchUpdateEventArgs e)
    {
        DevExpress.Web.ASPxGridView gv = sender as DevExpress.Web.ASPxGridView;
        string role_id = this.ASPxComboBox1.Value.ToString();

        // Each changed row carries its page_priv_id as the first key and the new enable_ flag,
        // which is unboxed straight to int.
        foreach (var item in e.UpdateValues)
        {
            string page_priv_id = item.Keys[0].ToString();
            int status = (int)(item.NewValues["enable_"]);
            update_item(role_id, page_priv_id, gv, status);
        }
        // Marks the batch as done so the grid does not also pass these changes to its own data
        // source.
        e.Handled = true;
    }
    protected void ASPxGridView2_RowUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
    {

    }
    private void update_item(string role_id, string page_priv_id, DevExpress.Web.ASPxGridView gv, int status)
    {
        // Both ids are parsed to long before they go into the SQL text, so a non-numeric value
        // throws FormatException and nothing runs.
        long roleId = Convert.ToInt64(role_id);
        long pagePrivId = Convert.ToInt64(page_priv_id);
        string[] queries = new string[2];
        // The role_id<>0 term means rows for role 0 are never removed by this delete.
        queries[0]= string.Format("delete from role_privilege where role_id={0} and page_priv_id={1} and role_id<>0", roleId, pagePrivId);


        // A status of 1 re-adds the link after the delete. Any other value fills both slots with
        // the delete, so the privilege ends up removed.
        if (status == 1)
        {
            queries[1]= string.Format(@"insert into role_privilege(role_id,page_priv_id)
                values({0} ,{1})", roleId, pagePrivId);
        }
        else
        {
            queries[1] = queries[0];
        }


        DB.fun f = define_db();
        // Both statements run together as one transaction.
        f.ExecuteTransaction(queries);
    }
    protected void ASPxGridView1_DataBinding(object sender, EventArgs e)
    {

    }
    protected void ASPxGridView2_RowUpdating1(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
    {

    }
    protected void ASPxGridView2_CustomCallback(object sender, DevExpress.Web.ASPxGridViewCustomCallbackEventArgs e)
    {
    }
    protected void ASPxGridView1_HtmlDataCellPrepared(object sender, DevExpress.Web.ASPxGridViewTableDataCellEventArgs e)
    {
        int page_id = Convert.ToInt32(e.GetValue("id"));
        // Only the priv_det column holds the detail grid, so other cells return here.
        if (e.DataColumn.Name != "priv_det")
            return;
       
        DevExpress.Web.ASPxGridView gv = sender as DevExpress.Web.ASPxGridView;
        // Finds the control named ASPxGridView2 in this row's cell template by the row key. If the
        // template has no such control, the DataBind below fails.
        DevExpress.Web.ASPxGridView detailGrid = (DevExpress.Web.ASPxGridView)gv.FindRowCellTemplateControlByKey(e.KeyValue, (DevExpress.Web.GridViewDataColumn)gv.Columns["priv_det"], "ASPxGridView2");

        // SqlDataSource_priv is shared by all rows, so its parameters are reset to this row's key
        // and the current role right before each bind.
        SqlDataSource_priv.SelectParameters["page_id"].DefaultValue = e.KeyValue.ToString();
        SqlDataSource_priv.SelectParameters["role_id"].DefaultValue = this.ASPxComboBox1.Value.ToString();
        detailGrid.DataBind();

    }
    protected void detailGrid_DataSelect(object sender, EventArgs e)
    {
        DevExpress.Web.ASPxVerticalGrid detailGrid = sender as DevExpress.Web.ASPxVerticalGrid;
        // Stores the detail row's key in session as a string, and refreshes role_id on the shared
        // data source.
        Session["page_id"] = DevExpress.Web.ASPxGridView.GetDetailRowKeyValue(detailGrid).ToString();
        SqlDataSource_priv.SelectParameters["role_id"].DefaultValue = this.ASPxComboBox1.Value.ToString();
    }

    protected void ASPxGridView2_RecordUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
    {
        string role_id = this.ASPxComboBox1.Value.ToString();
        string page_priv_id = e.Keys[0].ToString();
        DevExpress.Web.ASPxGridView gv = sender as DevExpress.Web.ASPxGridView;
        int status = (int)(e.NewValues["enable_"]);
        update_item(role_id, page_priv_id, gv, status);

        // Cancel stops the grid's own update after update_item has already written the change.
        e.Cancel = true;
    }
    protected void btOK_Click(object sender, EventArgs e)
    {
        // The popup is hidden on the next render.
        this.pcLogin.ShowOnPageLoad = false;

    }
    protected void ASPxCallbackPanel1_Callback(object sender, DevExpress.Web.CallbackEventArgsBase e)
    {
        // "customsave" adds a role named from tbLogin, with single quotes doubled. Convert.ToInt64
        // gives 0 when Session["comp_id"] is null.
        if (e.Parameter == "customsave")
        {
            DB.fun cls = new DB.fun();
            cls.conn_string = System.Configuration.ConfigurationManager.
                ConnectionStrings["connectionString"].ConnectionString;
            cls.excute_query_update_del("insert into roles(name,comp_id) values('" + tbLogin.Text.Replace("'", "''") + "'," + Convert.ToInt64(Session["comp_id"]) + ")");
            this.ASPxComboBox1.DataBind();
            this.ASPxGridView1.DataBind();

            Session["role_tab_active"] = 1;

            this.pcLogin.ShowOnPageLoad = false;
            // cpRefresh is returned to client script with the callback result. The return skips
            // the other branches.
            ASPxCallbackPanel1.JSProperties["cpRefresh"] = true;
            return;
        }
        // "0" rebinds the grid for the role currently selected.
        if (e.Parameter == "0")
        {
            this.SqlDataSource_priv.SelectParameters["role_id"].DefaultValue = this.ASPxComboBox1.Value.ToString();
            this.ASPxGridView1.DataBind();
        }
        if (e.Parameter == "refresh")
        {
            // The role list is rebound first so a new role is listed before its value is read.
            ASPxComboBox1.DataBind();
            this.SqlDataSource_priv.SelectParameters["role_id"].DefaultValue = this.ASPxComboBox1.Value.ToString();
            this.ASPxGridView1.DataBind();
            this.ASPxGridView1.CollapseAll();
            this.ASPxGridView1.CollapseAll();
        }
    }
    protected void ASPxGridView1_HtmlRowCreated(object sender, DevExpress.Web.ASPxGridViewTableRowEventArgs e)
    {
        // Every created row has its detail row expanded, so all pages show their privileges.
        ASPxGridView1.DetailRows.ExpandRowByKey(e.KeyValue);
    }
    /// <summary>
    /// When a detail row opens or closes, this binds the vertical grid found in that row's detail
    /// template. The null-conditional call skips rows where no such control is found.
    /// </summary>
    protected void ASPxGridView1_DetailRowExpandedChanged(object sender, DevExpress.Web.ASPxGridViewDetailRowEventArgs e)
    {
        (ASPxGridView1.FindDetailRowTemplateControl(e.VisibleIndex, "ASPxGridView2") as DevExpress.Web.ASPxVerticalGrid)?.DataBind();
    }
}
