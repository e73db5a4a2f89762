/*
 * Shows a company's hierarchy in three views: a virtual tree, an editable grid filtered by the
 * selected parent, and a searchable combo box. The hierarchy combines cc_account_tree rows (group
 * nodes, acc_type 0) with cc_customers rows (entries, acc_type 1). The company comes from
 * ASPxComboBox1, whose value is formatted into the queries. GetDataTable caches the combined rows
 * in Session["Nodes"], and the tree's virtual-mode handler reads that cache whenever a node
 * expands. Session["cc_parent_id"] holds the parent the grid shows, and refresh_gv_datasource
 * copies it into SqlDataSource1. Grid inserts and updates run their own SQL and then cancel the
 * grid's built-in operation.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using mohaseb;
using DevExpress.Web;
using DevExpress.Web.Bootstrap;
using System.Net.Mail;

public partial class userControls_account_tree2_cc : mohaseb.ControlBase
{
    /// <summary>
    /// Refilled from Session on every request, but the SQL in this class takes the company from
    /// ASPxComboBox1 rather than from this field.
    /// </summary>
    string comp_id = "0";
    string user_id = "1";
    /// <summary>
    /// Scratch value set by ASPxGridView1_CustomCallback and refresh_gv_datasource, where "0"
    /// stands for the root level.
    /// </summary>
    string parent_id = "0";
    protected void Page_Load(object sender, EventArgs e)
    {
        reset_sessions_info();
        comp_id = Session["comp_id"].ToString();
        user_id = Session["user_id"].ToString();

        // Runs on every request, callbacks included, not only on the first load.
        VerifyPermission(27);

        if (!IsPostBack)
        {
            reset_sessions_info();
            VerifyPermission(27);
            // pageAdd and pageEdit are base-class flags, read after VerifyPermission has run.
            ASPxGridView1.SettingsDataSecurity.AllowInsert = pageAdd;
            ASPxGridView1.SettingsDataSecurity.AllowEdit = pageEdit;
            comp_id = Session["comp_id"].ToString();
            user_id = Session["user_id"].ToString();
            // The combo must be bound and have a selected item before GetDataTable runs, because
            // that method calls ASPxComboBox1.Value.ToString().
            ASPxComboBox1.DataBind();
            ASPxComboBox1.SelectedIndex = 0;
            // Caches the rows so that treeView_VirtualModeCreateChildren can build child nodes on
            // later requests without querying again.
            Session["Nodes"] = GetDataTable();
            this.treeView.DataBind();
            this.treeView.ExpandAll();

            populate_search_data();
            this.Page.Title = "مراكز التكلفة";

        }


    }

    protected void Page_Init(object sender, EventArgs e)
    {
        // Runs in Init, so the shared grid behaviour is in place before Load and before any grid
        // callback is handled.
        GridViewFeaturesHelper.SetupGlobalGridViewBehavior(ASPxGridView1, "", false);
    }
    void Page_LoadComplete(object sender, EventArgs e)
    {
    }
    #region TREEEEEEEE
    /// <summary>
    /// Called for each node the tree expands, and returns that node's children from the cached
    /// table. The root request has a null NodeName, which is treated as "0". For example, with rows
    /// (ID 1, ParentID 0) and (ID 11, ParentID 1), the root request yields node 1 marked non-leaf;
    /// a request for "1" then yields 11 as a leaf.
    /// </summary>
    protected void treeView_VirtualModeCreateChildren(object source, DevExpress.Web.TreeViewVirtualModeCreateChildrenEventArgs e)
    {
        List<TreeViewVirtualNode> children = new List<TreeViewVirtualNode>();
        DataTable dt = (DataTable)Session["Nodes"];
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            string NodeName = e.NodeName == null ? "0" : e.NodeName;
            if (dt.Rows[i]["ParentID"].ToString() == NodeName)
            {
                TreeViewVirtualNode node = new TreeViewVirtualNode(dt.Rows[i]["ID"].ToString(), dt.Rows[i]["Title"].ToString());
                children.Add(node);
                // A node starts as a leaf, and the inner scan clears the flag as soon as any row
                // names it as parent.
                node.IsLeaf = true;
                for (int j = 0; j < dt.Rows.Count; j++)
                {
                    if (dt.Rows[j]["ParentID"].ToString() == node.Name)
                    {
                        node.IsLeaf = false;
                        break;
                    }
                }
            }
        }
        e.Children = children;
    }
    DataTable GetDataTable()
    {
        DataTable dt;

        // Unions customer entries (acc_no as id, acc_p_id as parent) with tree nodes (id,
        // parent_id). The virtual-mode handler reads the columns as ID, Title and ParentID;
        // DataTable falls back to case-insensitive column lookup, so the lowercase aliases still
        // resolve. Rows are sorted by parent id text, then by row id descending.
        string Sql = string.Format(@"select a.acc_id id,a.acc_name title,a.parent_id parentid,a.id_no
from
(
select a.acc_no::text as acc_id, acc_p_id::text order_id ,a.id order_id2,name acc_name,acc_p_id::text parent_id,
(select b.name from cc_account_tree b where b.id = a.acc_p_id and a.comp_id=b.comp_id ) acc_parent, 1 acc_type,gsm phone, a.email,a.address address
	,a.acc_no id_no
from cc_customers a
where a.comp_id={0}
union
select a.id::text,  a.id::text order_id
,id as acc_id, name as acc_name, parent_id::text,
(select b.name from cc_account_tree b where b.id = a.parent_id and a.comp_id=b.comp_id ) acc_parent,0 acc_type,'' phone,'' email,'' address
	,a.id
  from cc_account_tree a where a.comp_id={0}  order by  order_id,order_id2 desc
	) as a", ASPxComboBox1.Value.ToString());
        DB.fun myDB = define_db();
        dt = myDB.Get_Data(Sql);
        return dt;
    }

    #endregion
    #region *** GRID VIEW
    /// <summary>
    /// The branch depends on acc_type: "0" creates a group node in cc_account_tree, and "1" creates
    /// an entry in cc_customers.
    /// </summary>
    protected void ASPxGridView1_RowInserting(object sender, DevExpress.Web.Data.ASPxDataInsertingEventArgs e)
    {
        if (e.NewValues["acc_type"].ToString().Equals("0"))
        {
            DB.fun myDB = define_db();
            int p_id = int.Parse(e.NewValues["parent_id"].ToString());
            // The new id is the parent id's digits followed by the smallest n in 1..count+1 whose
            // result is not yet an id in the company. Because count+1 candidates exceed the taken
            // ids, one is always free. For example, parent 12 with 121 and 122 taken gives 123,
            // and parent 0 with n=1 gives "01", which becomes 1.
            string Sql = "insert into cc_account_tree(id,name,parent_id,p,comp_id) values(('" + p_id.ToString() + "'||(select min(n) from generate_series(1,(select count(*)+1 from cc_account_tree where comp_id=" + ASPxComboBox1.Value?.ToString() + ")) n where ('" + p_id.ToString() + "'||n)::bigint not in (select id from cc_account_tree where comp_id=" + ASPxComboBox1.Value?.ToString() + ")))::integer,'" + e.NewValues["acc_name"]?.ToString().Replace("'", "''") + "'," + p_id.ToString() + ",1,'" + ASPxComboBox1.Value?.ToString() + "')";
            myDB.excute_query_update_del(Sql);
            // Keeps the grid on the same parent after the refresh.
            Session["cc_parent_id"] = e.NewValues["parent_id"];
            refresh_gv_datasource();
            ASPxGridView1.DataBind();
            ASPxGridView1.CancelEdit();
            // The row was already written by the SQL above, so cancelling stops the grid from also
            // inserting it through its data source.
            e.Cancel = true;
        }
        else if (e.NewValues["acc_type"].ToString().Equals("1"))
        {
            DB.fun myDB = define_db();
            int p_id = int.Parse(e.NewValues["parent_id"].ToString());
            // The entry's acc_no comes from the database function get_acc_no_cc, given the parent
            // and the company.
            string Sql = string.Format(@"insert into cc_customers(name,acc_p_id,comp_id,acc_no) 
             values('{0}','{4}','{5}',(select get_acc_no_cc({4},{5})) )", e.NewValues["acc_name"]?.ToString().Replace("'", "''"), e.NewValues["acc_type_tax"], e.NewValues["address"], e.NewValues["phone"], e.NewValues["parent_id"], ASPxComboBox1.Value);
            myDB.excute_query_update_del(Sql);
            Session["cc_parent_id"] = e.NewValues["parent_id"];
            refresh_gv_datasource();
            // Reloads the cached rows so the tree's next expand shows the new entry.
            Session["Nodes"] = GetDataTable();
            ASPxGridView1.CancelEdit();
            e.Cancel = true;

        }
        // Sends the current parent to the client-side grid as a custom JS property.
        ASPxGridView1.JSProperties["cpParentValue"] = Session["cc_parent_id"];
    }
    protected void ASPxGridView1_RowUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
    {
        ASPxGridView1.DetailRows.CollapseAllRows();

        // The cast throws if the grid key is not boxed as an int.
        int id = (int)e.Keys[0];
        // The table is chosen from OldValues, so it follows the stored row type rather than any
        // edited value.
        if (e.OldValues["acc_type"].ToString().Equals("0"))
        {
            DB.fun myDB = define_db();
            // int.Parse throws when parent_id is empty or not numeric.
            int p_id = int.Parse(e.NewValues["parent_id"].ToString());
            // Only the name changes here; a row whose admin equals 1 matches nothing and stays as
            // it is.
            string Sql = string.Format(@"update cc_account_tree set name='{0}' where id={1} and admin<>1
 and comp_id={2}", e.NewValues["acc_name"]?.ToString().Replace("'", "''"), id, ASPxComboBox1.Value);
            myDB.excute_query_update_del(Sql);
            Session["cc_parent_id"] = e.NewValues["parent_id"];
            refresh_gv_datasource();
            ASPxGridView1.DataBind();
            ASPxGridView1.CancelEdit();
            e.Cancel = true;
        }
        else if (e.OldValues["acc_type"].ToString().Equals("1"))
        {
            DB.fun myDB = define_db();
            int p_id = int.Parse(e.NewValues["parent_id"].ToString());
            // Customer rows are matched by id_no equal to the grid key, and both the name and the
            // parent are rewritten.
            string Sql = string.Format(@"update cc_customers set name='{0}'
            ,acc_p_id='{4}' where id_no={5} and id>0", e.NewValues["acc_name"]?.ToString().Replace("'", "''"), e.NewValues["acc_type_tax"], e.NewValues["address"], e.NewValues["phone"], e.NewValues["parent_id"], id);
            myDB.excute_query_update_del(Sql);
            Session["cc_parent_id"] = e.NewValues["parent_id"];
            refresh_gv_datasource();
            ASPxGridView1.DataBind();
            ASPxGridView1.CancelEdit();
            e.Cancel = true;
        }
        ASPxGridView1.JSProperties["cpParentValue"] = Session["cc_parent_id"];
    }
    /// <summary>
    /// Hides the detail expander for rows whose key is not in the list that DoSelect builds, that
    /// is, rows with no children.
    /// </summary>
    protected void ASPxGridView1_DetailRowGetButtonVisibility(object sender, DevExpress.Web.ASPxGridViewDetailRowButtonEventArgs e)
    {
        if (!((ArrayList)Session["SelectResult"]).Contains(e.KeyValue))
        {
            e.ButtonState = GridViewDetailRowButtonState.Hidden;
        }
    }
    protected void ASPxGridView1_DataBinding(object sender, EventArgs e)
    {
        // Rebuilding the list on each data bind keeps the detail buttons in step with inserts made
        // since the last load.
        DoSelect();
    }
    void DoSelect()
    {
        // Collects the ids of tree nodes that are parent to at least one customer or one other
        // tree node in the company; the union removes duplicates.
        string SQLString = string.Format(@"select  a.id from cc_account_tree a,cc_customers b 
        where a.id=b.acc_p_id and a.comp_id=b.comp_id  and b.comp_id={0}
        union select a.id from cc_account_tree a,cc_account_tree b where a.id=b.parent_id
 and a.comp_id=b.comp_id and a.comp_id={0}", ASPxComboBox1.Value);
        DB.fun myDB = define_db();
        ArrayList selectIds = new ArrayList();
        DataTable result = myDB.Get_Data(SQLString);
        foreach (DataRow resultRow in result.Rows)
            selectIds.Add(resultRow["id"]);
        Session["SelectResult"] = selectIds;
    }

    protected void ASPxGridView1_CellEditorInitialize(object sender, ASPxGridViewEditorEventArgs e)
    {
        if (e.Column.FieldName == "acc_name")
        {
            e.Editor.Focus();
        }
        ASPxTextBox edit = e.Editor as ASPxTextBox;
        if (edit == null)
            return;
        // Every text-box editor in the grid gets the client KeyDown handler editor_KeyDown.
        edit.ClientSideEvents.KeyDown = "editor_KeyDown";
    }

    /// <summary>
    /// The parameter is a node name. A name that matches no node stores "-1" as the parent, and an
    /// empty parameter returns the grid to the root, "0".
    /// </summary>
    protected void ASPxGridView1_CustomCallback(object sender, DevExpress.Web.ASPxGridViewCustomCallbackEventArgs e)
    {
        if (e.Parameters.Length > 0)
        {
            DB.fun myDB = define_db();
            string Sql = string.Format(@"select id from cc_account_tree where name='{0}' and comp_id={1} ", e.Parameters.Replace("'", "''"), ASPxComboBox1.Value);
            parent_id = myDB.excute_query(Sql);
            if (parent_id == null)
            {
                parent_id = "-1";
            }
            Session["cc_parent_id"] = parent_id;
        }
        else
        {
            Session["cc_parent_id"] = "0";

        }
        refresh_gv_datasource();
        ASPxGridView1.DataBind();
    }
    void refresh_gv_datasource()
    {
        // With nothing in Session, the grid falls back to the root parent "0".
        if (Session["cc_parent_id"] == null)
        {
            parent_id = "0";
        }
        else
        {
            parent_id = Session["cc_parent_id"].ToString();
        }
        // Both select parameters receive the same parent id.
        SqlDataSource1.SelectParameters["acc_p_id"].DefaultValue = parent_id;
        SqlDataSource1.SelectParameters["parent_id"].DefaultValue = parent_id;

    }
    #endregion
    protected void ASPxCallbackPanel1_Callback(object sender, CallbackEventArgsBase e)
    {
        if (e.Parameter.Length > 0)
        {
            Session["Nodes"] = GetDataTable();
            // Discards the virtual nodes already created, so they are rebuilt from the freshly
            // loaded Session["Nodes"].
            treeView.RefreshVirtualTree();
            this.treeView.DataBind();
            this.treeView.ExpandAll();
        }
    }
    protected void treeView_ExpandedChanging(object source, DevExpress.Web.TreeViewNodeCancelEventArgs e)
    {
    }
    protected void ASPxComboBox_OnItemsRequestedByFilterCondition_SQL(object source,
    ListEditItemsRequestedByFilterConditionEventArgs e)
    {
        DB.fun myDB = define_db();
        // Runs the same union as populate_search_data, filtered by a substring match over id, name
        // and parent name. Quotes in the filter are doubled, but % and _ typed by the user still
        // act as LIKE wildcards.
        string Sql = string.Format(@"
select a.acc_id,a.acc_name,a.acc_parent
from(
select a.acc_no as acc_id, acc_p_id::text order_id ,a.id order_id2,name acc_name,acc_p_id::text parent_id,
        (select b.name from cc_account_tree b where b.id = a.acc_p_id and b.comp_id=a.comp_id ) acc_parent, 1 acc_type,gsm phone, a.email,a.address address
        from cc_customers a
        where a.comp_id={0}
        union
        select a.id,  a.id::text order_id
        ,id as acc_id, name as acc_name, parent_id::text,
        (select b.name from cc_account_tree b where b.id = a.parent_id and b.comp_id=a.comp_id ) acc_parent,0 acc_type,'' phone,'' email,'' address
      from cc_account_tree a where a.comp_id={0}  order by  order_id,order_id2 desc
) as a where (a.acc_id::text||a.acc_name||a.acc_parent) like '%{1}%'", ASPxComboBox1.Value.ToString(), e.Filter?.Replace("'", "''"));
        DataTable dt = myDB.Get_Data(Sql);

        ASPxComboBox2.DataSource = dt;
        ASPxComboBox2.DataBind();
    }
    protected void ASPxComboBox_OnItemRequestedByValue_SQL(object source, ListEditItemRequestedByValueEventArgs e)
    {
    }
    protected void FilterMinLengthSpinEdit_ValueChanged(object sender, EventArgs e)
    {
        // The spin editor's value sets how many characters must be typed before the combo starts
        // filtering.
        ASPxComboBox2.FilterMinLength = (int)((ASPxSpinEdit)sender).Number;
    }
    /// <summary>
    /// Loads the full, unfiltered search list once, on the first page load.
    /// </summary>
    void populate_search_data()
    {
        DB.fun myDB = define_db();
        string Sql = string.Format(@"
select a.acc_id,a.acc_name,a.acc_parent
from(
select a.acc_no as acc_id, acc_p_id::text order_id ,a.id order_id2,name acc_name,acc_p_id::text parent_id,
        (select b.name from cc_account_tree b where b.id = a.acc_p_id and b.comp_id=a.comp_id ) acc_parent, 1 acc_type,gsm phone, a.email,a.address address
        from cc_customers a
        where a.comp_id={0}
        union
        select a.id,  a.id::text order_id
        ,id as acc_id, name as acc_name, parent_id::text,
        (select b.name from cc_account_tree b where b.id = a.parent_id and b.comp_id=a.comp_id ) acc_parent,0 acc_type,'' phone,'' email,'' address
      from cc_account_tree a where a.comp_id={0}  order by  order_id,order_id2 desc
) as a", ASPxComboBox1.Value.ToString());
        DataTable dt = myDB.Get_Data(Sql);
        ASPxComboBox2.DataSource = dt;
        ASPxComboBox2.DataBind();
    }
    protected void ASPxGridView1_InitNewRow(object sender, DevExpress.Web.Data.ASPxDataInitNewRowEventArgs e)
    {
        // New rows default to acc_type 1, a cc_customers entry, under the parent currently shown
        // in the grid.
        e.NewValues["acc_type"] = 1;
        if (Session["cc_parent_id"] != null)
        {
            e.NewValues["parent_id"] = Session["cc_parent_id"].ToString();
        }
    }

    protected void ASPxGridView1_ToolbarItemClick(object sender, BootstrapGridViewToolbarItemClickEventArgs e)
    {

        if (e.Item.Name == "Print")
        {

            DB.fun myDB = define_db();
            // Convert.ToInt64 throws if the company value is not numeric. Column names come from
            // the first branch of the union, so the tree-node branch fills acc_no with its own id.
            // The outer query turns acc_type into a label.
            string query = $@"
select a.acc_no ""رقم مركز التكلفة""
,a.acc_name ""إسم مركز التكلفة""
, a.acc_parent ""مركز التكلفة الرئيسي""
,(case when acc_type=1 then 'فرعي' else 'رئيسي' end) ""نوع الحساب""

from (
select a.acc_no ,a.id_no as acc_id, acc_p_id::text order_id ,a.id order_id2,name acc_name,acc_p_id::text parent_id,
(select b.name from cc_account_tree b where b.id = a.acc_p_id and b.comp_id={Convert.ToInt64(ASPxComboBox1.Value)} ) acc_parent, 1 acc_type,gsm phone, a.email,a.address address
                
from cc_customers a
where a.comp_id={Convert.ToInt64(ASPxComboBox1.Value)}
union
select a.id,a.id,  a.id::text order_id
,id as acc_id, name as acc_name, parent_id::text,
(select b.name from cc_account_tree b where b.id = a.parent_id and b.comp_id=a.comp_id ) acc_parent,0 acc_type
                ,'' phone,'' email,'' address
  from cc_account_tree a 
where a.comp_id={Convert.ToInt64(ASPxComboBox1.Value)}
               
                order by  order_id,acc_no,order_id2 desc) a";
            DataTable dt = myDB.Get_Data(query);

           // The PDF is built from the table, a title and the company value.
           new Print_pdf().GenerateDataTable(dt, "دليل مراكز التكلفة", ASPxComboBox1.Value.ToString());

        }
    }
}
