/*
 * Lets a user pick a role in a radio list and set four privileges per page, held in columns p1 to
 * p4 of one Bootstrap grid. Batch edits go to update_item, which maps each column to priv_id 1 to
 * 4 through page_privilege and, for each column, runs a delete followed by an insert or a repeated
 * delete in its own transaction. Cells whose value is -1 are hidden and disabled when rendered. A
 * callback panel adds roles and rebinds the grid. Handlers read ASPxComboBox1.Value, so Page_Load
 * must have selected a role first.
 */
using DevExpress.Web.Bootstrap;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;


public partial class userControls_roles2 : mohaseb.ControlBase
{
    /// <summary>
    /// Static listing of one account tree node's children: customers under parent_id for comp_id,
    /// united with account_tree rows under the same parent.
    /// </summary>
    public static DataView GetData(int parent_id, object comp_id)
    {
        SqlDataSource ds = new SqlDataSource();

        ds.ConnectionString = System.Configuration.ConfigurationManager.
            ConnectionStrings["connectionString"].ConnectionString;
        ds.ProviderName = System.Configuration.ConfigurationManager.
            ConnectionStrings["connectionString"].ProviderName;

        // Customer ids are offset by 1000000, so customer 7 becomes 1000007. Tree rows get blank
        // phone, email and address so both halves of the union have the same columns.
        ds.SelectCommand = string.Format(@"select a.id+1000000 acc_id,name acc_name,acc_p_id::text parent_id,
(select b.name from account_tree b where b.id = a.acc_p_id ) acc_parent, 'فرعي' acc_type,gsm phone,a.email,a.address address
from customers a where a.acc_p_id={0} and a.comp_id={1}

union
select 
id as acc_id, name as acc_name, parent_id::text,
(select b.name from account_tree b where b.id = a.parent_id ) acc_parent,'رئيسي' acc_type,'' phone,'' email,'' address
  from account_tree a where a.parent_id={2}  order by  acc_id ", parent_id, comp_id,parent_id);



        // Select returns a DataView in the default DataSet mode.
        DataView view = (DataView)ds.Select(DataSourceSelectArguments.Empty);
        return view;
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // On the first request the role list is bound and its first item selected, which later
        // handlers rely on.
        if (!IsPostBack)
        {
            ASPxComboBox1.DataBind();
            this.ASPxComboBox1.SelectedIndex = 0;
        }
    }
    protected void Page_Init(object sender, EventArgs e)
    {
        // Runs in Init, so the grid setup is applied before Page_Load and any callback handler.
        GridViewFeaturesHelper.SetupGlobalGridViewBehavior(this.ASPxGridView1, "", false);
    }
    protected void ASPxGridView1_CustomCallback(object sender, DevExpress.Web.ASPxGridViewCustomCallbackEventArgs e)
    {
        // Sets the role filter on the shared source, then rebinds the grid.
        this.SqlDataSource_priv.SelectParameters["role_id"].DefaultValue = this.ASPxComboBox1.Value.ToString();
        this.ASPxGridView1.DataBind();
    }
    protected void ASPxGridView1_HtmlRowPrepared(object sender, DevExpress.Web.ASPxGridViewTableRowEventArgs e)
    {
    }
    protected void ASPxGridView1_BatchUpdate(object sender, DevExpress.Web.Data.ASPxDataBatchUpdateEventArgs e)
    {
        string role_id = this.ASPxComboBox1.Value.ToString();

        // Each edited row is passed with all of its new values and keys. Only Keys["id"] and p1 to
        // p4 are used.
        foreach (var item in e.UpdateValues)
        {
            string page_priv_id = item.Keys[0].ToString();
            update_item(role_id,item.NewValues,item.Keys);
        }
        // Handled keeps the grid from also sending the batch to its data source.
        e.Handled = true;
    }
    protected void ASPxGridView2_RowUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
    {

    }
    private void update_item(string role_id,System.Collections.Specialized.OrderedDictionary NewValues, System.Collections.Specialized.OrderedDictionary Keys)
    {
        // values holds the page id, the role id and then p1 to p4 at indexes 2 to 5. Both ids are
        // converted to long, so a non-numeric key throws before any SQL runs.
        object[] values = new object[]{Convert.ToInt64(Keys["id"]), Convert.ToInt64(role_id), NewValues["p1"],
            NewValues["p2"],NewValues["p3"],NewValues["p4"]};
        string[] queries = new string[2];
        // Each j is used as a priv_id, and values[j+1] is its column. For example, j=3 reads
        // values[4], which is p3, and targets the page_privilege row with priv_id 3.
        for (int j = 1;j<=4;j++)
        {
            // The row is located through a subquery on page_id and priv_id. The role_id<>0 term
            // keeps role 0's rows from being deleted.
            queries[0]= string.Format(@"delete from role_privilege where role_id={1} 
        and page_priv_id=(select id from page_privilege where page_id={0} and priv_id={2}) 
        and role_id<>0", values[0],values[1] ,j);
            // Unboxes to int, so the cell must hold a boxed int. Only 1 inserts the link; 0, -1 or
            // any other value leaves the delete in both slots.
            if ((int)values[j +1]== 1)
            {
                queries[1] = string.Format(@"insert into role_privilege(role_id,page_priv_id)
                values({1} ,(select id from page_privilege where page_id={0} and priv_id={2}))",
                values[0], values[1], j);
            }
            else
            {
                queries[1] = queries[0];
            }
            DB.fun f = define_db();
            // Each privilege column is committed separately, so if a later j fails, earlier
            // columns stay saved.
            f.ExecuteTransaction(queries);
        }
        

        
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
        // The same test is applied to each of p1 to p4: a cell holding -1 is hidden, disabled and
        // given the bg-warning class. Convert.ToInt32 requires the value to be numeric.
        if (e.DataColumn.FieldName == "p1" && Convert.ToInt32(e.GetValue("p1")) == -1)
        {
            e.Cell.Visible = false;
            e.Cell.Enabled = false;
            e.Cell.CssClass = "bg-warning";
        }

        if (e.DataColumn.FieldName == "p2" && Convert.ToInt32(e.GetValue("p2")) == -1)
        {
            e.Cell.Visible = false;
            e.Cell.Enabled = false;
            e.Cell.CssClass = "bg-warning";
        }

        if (e.DataColumn.FieldName == "p3" && Convert.ToInt32(e.GetValue("p3")) == -1)
        {
            e.Cell.Visible = false;
            e.Cell.Enabled = false;
            e.Cell.CssClass = "bg-warning";
        }
        if (e.DataColumn.FieldName == "p4" && Convert.ToInt32(e.GetValue("p4")) == -1)
        {
            e.Cell.Visible = false;
            e.Cell.Enabled = false;
            e.Cell.CssClass = "bg-warning";
        }

    }
    protected void detailGrid_DataSelect(object sender, EventArgs e)
    {
        DevExpress.Web.ASPxVerticalGrid detailGrid = sender as DevExpress.Web.ASPxVerticalGrid;
        // Keeps the detail row key in session as a string and resets role_id on the shared source.
        Session["page_id"] = DevExpress.Web.ASPxGridView.GetDetailRowKeyValue(detailGrid).ToString();
        SqlDataSource_priv.SelectParameters["role_id"].DefaultValue = this.ASPxComboBox1.Value.ToString();
    }

    protected void ASPxGridView2_RecordUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
    {
        string role_id = this.ASPxComboBox1.Value.ToString();
        string page_priv_id = e.Keys[0].ToString();
        int status = (int)(e.NewValues["enable_"]);

        // Cancel stops the grid from running its own update for this record.
        e.Cancel = true;
    }
    protected void btOK_Click(object sender, EventArgs e)
    {
        // The popup is hidden on the next render.
        this.pcLogin.ShowOnPageLoad = false;

    }
    protected void ASPxCallbackPanel1_Callback(object sender, DevExpress.Web.CallbackEventArgsBase e)
    {
        // Inserts a new role from tbLogin with doubled single quotes. A null Session["comp_id"]
        // becomes 0 through Convert.ToInt64.
        if (e.Parameter == "customsave")
        {
            DB.fun cls = define_db();
           
            cls.excute_query_update_del("insert into roles(name,comp_id) values('" + tbLogin.Text.Replace("'", "''") + "'," + Convert.ToInt64(Session["comp_id"]) + ")");
            this.ASPxComboBox1.DataBind();
            this.ASPxGridView1.DataBind();

            Session["role_tab_active"] = 1;

            this.pcLogin.ShowOnPageLoad = false;
            // cpRefresh goes back to client script. The return skips the "0" and "refresh"
            // branches.
            ASPxCallbackPanel1.JSProperties["cpRefresh"] = true;
            return;
        }
        if (e.Parameter == "0")
        {
            this.SqlDataSource_priv.SelectParameters["role_id"].DefaultValue = this.ASPxComboBox1.Value.ToString();
            this.ASPxGridView1.DataBind();
        }
        if (e.Parameter == "refresh")
        {
            // Rebinding the role list first lets a just-added role be read before the grid is
            // rebound.
            ASPxComboBox1.DataBind();
            this.SqlDataSource_priv.SelectParameters["role_id"].DefaultValue = this.ASPxComboBox1.Value.ToString();
            this.ASPxGridView1.DataBind();
            this.ASPxGridView1.CollapseAll();
            this.ASPxGridView1.CollapseAll();
        }
    }
    protected void ASPxGridView1_HtmlRowCreated(object sender, DevExpress.Web.ASPxGridViewTableRowEventArgs e)
    {
        // Expands the detail row of every created row, so all of them open.
        ASPxGridView1.DetailRows.ExpandRowByKey(e.KeyValue);
    }
    /// <summary>
    /// Binds the vertical grid in a detail template whenever its row expands or collapses. The
    /// null-conditional skips rows that have no such control.
    /// </summary>
    protected void ASPxGridView1_DetailRowExpandedChanged(object sender, DevExpress.Web.ASPxGridViewDetailRowEventArgs e)
    {
        (ASPxGridView1.FindDetailRowTemplateControl(e.VisibleIndex, "ASPxGridView2") as DevExpress.Web.ASPxVerticalGrid)?.DataBind();
    }
}
