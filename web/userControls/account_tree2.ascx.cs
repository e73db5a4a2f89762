/*
 * Manages a company's chart of accounts, which mixes group accounts from account_tree with
 * customer accounts from customers filtered by the company chosen in ASPxComboBox1. Page_Load
 * caches the merged rows in Session["Nodes"], and the virtual tree builds its children from that
 * cache. The grid shows the children of the parent id kept in Session["parent_id"], which
 * refresh_gv_datasource copies into SqlDataSource1. Inserts and updates run hand-built SQL and
 * then cancel the grid's own operation.
 */
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Utils;
using DevExpress.Web;
using DevExpress.Web.Bootstrap;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
public class userControls_account_tree2 : mohaseb.ControlBase
{
    protected BootstrapComboBox ASPxComboBox1;
    protected BootstrapGridView ASPxGridView1;
    protected BootstrapCallbackPanel ASPxCallbackPanel1;
    protected BootstrapComboBox ASPxComboBox2;
    protected ASPxTreeView treeView;
    protected SqlDataSource SqlDataSource_comps;
    protected SqlDataSource SqlDataSource1;
    protected SqlDataSource SqlDataSource_account_parent;

    /// <summary>
    /// These are defaults only: Page_Load overwrites them from session on every request, so
    /// Session["comp_id"] and Session["user_id"] must be set or ToString throws.
    /// </summary>
    private string comp_id = "0";
    private string user_id = "1";
    /// <summary>
    /// Parent whose children the grid lists, where "0" means the roots; only Session["parent_id"]
    /// carries it between requests.
    /// </summary>
    private string parent_id = "0";

    protected void Page_Load(object sender, EventArgs e)
    {
        reset_sessions_info();
        VerifyPermission(PagesNames.setup_page);
        comp_id = Session["comp_id"].ToString();
        user_id = Session["user_id"].ToString();
        VerifyPermission(PagesNames.setup_page);
        if (!IsPostBack)
        {            
            reset_sessions_info();
            VerifyPermission(PagesNames.setup_page);
            ASPxGridView1.SettingsDataSecurity.AllowInsert = pageAdd;
            ASPxGridView1.SettingsDataSecurity.AllowEdit = pageEdit;

            comp_id = Session["comp_id"].ToString();
            user_id = Session["user_id"].ToString();
            // The company combo must be bound and set to its first item before GetDataTable and
            // populate_search_data run, because both filter customers by its value.
            ASPxComboBox1.DataBind();
            ASPxComboBox1.SelectedIndex = 0;
            // Cached because treeView_VirtualModeCreateChildren runs on later requests and reads
            // this table instead of querying again.
            Session["Nodes"] = GetDataTable();
            treeView.DataBind();
            treeView.ExpandAll();
            populate_search_data();

            Page.Title = "الحسابات";
        }
    }
    protected void Page_Init(object sender, EventArgs e)
    {
        GridViewFeaturesHelper.SetupGlobalGridViewBehavior(ASPxGridView1, "", false);
    }
    private void Page_LoadComplete(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Prepares text for a quoted SQL literal by doubling single quotes, so O'Neil becomes O''Neil;
    /// null gives an empty string.
    /// </summary>
    static string SqlText(object value)
    {
        return value == null ? "" : value.ToString().Replace("'", "''");
    }

    /// <summary>
    /// Returns the value as an integer string, or the SQL word null when it is missing or is not a
    /// whole number in long range: "12" gives 12, and "abc" gives null, so comp_id=null matches no
    /// rows.
    /// </summary>
    static string SqlNumber(object value)
    {
        long number;
        return value != null && long.TryParse(value.ToString(), out number) ? number.ToString() : "null";
    }

    /// <summary>
    /// Builds one node's children from Session["Nodes"], so that cache must already be filled. The
    /// root request has no NodeName and maps to parent "0". Each matching row becomes a node named
    /// by its ID, and it stays a leaf unless another row names it as parent; for example, ID 12 is
    /// expandable when some row has ParentID 12.
    /// </summary>
    protected void treeView_VirtualModeCreateChildren(object source, TreeViewVirtualModeCreateChildrenEventArgs e)
    {
        List<TreeViewVirtualNode> list = new List<TreeViewVirtualNode>();

        DataTable myTable = Session["Nodes"] as DataTable;
        for (int i = 0; i < myTable.Rows.Count; i++)
        {

            string parRes = e.NodeName == null ? "0" : e.NodeName.ToString();
            if (myTable.Rows[i]["ParentID"].ToString() == parRes)
            {
                TreeViewVirtualNode newChildNode = new TreeViewVirtualNode(myTable.Rows[i]["ID"].ToString(), myTable.Rows[i]["Title"].ToString());
                list.Add(newChildNode);
                newChildNode.IsLeaf = true;

                for (int i2 = 0; i2 < myTable.Rows.Count; i2++)
                {
                    if (myTable.Rows[i2]["ParentID"].ToString() == newChildNode.Name)
                    {
                        newChildNode.IsLeaf = false;
                        break;
                    }
                }
            }
        }
        e.Children = list;
    }
    /// <summary>
    /// Merges the selected company's customers with every account_tree row, as text ids. A
    /// customer's id is its acc_no and its parent is acc_p_id. The tree asks for ID, Title and
    /// ParentID, which DataTable matches case-insensitively to these lower-case columns.
    /// </summary>
    DataTable GetDataTable()
    {
        DataTable res = new DataTable();
        string sql = $@"select a.acc_id id,a.acc_name title,a.parent_id parentid,a.id_no
from
(
select a.acc_no::text as acc_id, acc_p_id::text order_id ,a.id order_id2,name acc_name,acc_p_id::text parent_id,
(select b.name from account_tree b where b.id = a.acc_p_id ) acc_parent, 1 acc_type,gsm phone, a.email,a.address address
	,a.acc_no id_no
from customers a
where a.comp_id={SqlNumber(ASPxComboBox1.Value)}
union
select a.id::text,  a.id::text order_id
,id as acc_id, name as acc_name, parent_id::text,
(select b.name from account_tree b where b.id = a.parent_id ) acc_parent,0 acc_type,'' phone,'' email,'' address
	,a.id
  from account_tree a  order by  order_id,order_id2 desc
	) as a";
        DB.fun db = define_db();
        res = db.Get_Data(sql);
        return res;
    }
    /// <summary>
    /// acc_type picks the table: 0 adds a group account and 1 adds a customer. Each branch writes
    /// directly, sets e.Cancel so the grid skips its own insert, and keeps the parent for the next
    /// listing; cpParentValue passes that parent to client script.
    /// </summary>
    protected void ASPxGridView1_RowInserting(object sender, DevExpress.Web.Data.ASPxDataInsertingEventArgs e)
    {
        if (e.NewValues["acc_type"].ToString().Equals("0"))
        {
            DB.fun db = define_db();
            int parent_id = int.Parse(e.NewValues["parent_id"].ToString());
            // The new id is the parent id followed by the smallest free suffix n. With parent 12
            // and ids 121 and 122 taken, n is 3 and the id is 123. The series 1 to count+1 holds
            // more candidates than there are ids, so one is always free.
            String sql = "insert into account_tree(id,name,parent_id,p) values(('" + parent_id.ToString() + "'||(select min(n) from generate_series(1,(select count(*)+1 from account_tree)) n where ('" + parent_id.ToString() + "'||n)::bigint not in (select id from account_tree)))::integer,'" + SqlText(e.NewValues["acc_name"]) + "'," + parent_id.ToString() + ",1)";
            db.excute_query_update_del(sql);

            Session["parent_id"] = e.NewValues["parent_id"];

            refresh_gv_datasource();
            ASPxGridView1.DataBind();
            ASPxGridView1.CancelEdit();
            e.Cancel = true;
        }
        else if (e.NewValues["acc_type"].ToString().Equals("1"))
        {
            DB.fun db = define_db();
            int parent_id = int.Parse(e.NewValues["parent_id"].ToString());
            string comp = SqlNumber(ASPxComboBox1.Value);
            // The account number comes from the database function get_acc_no for this parent and
            // company.
            string sql = $@"insert into customers(name,gsm,address,email,acc_p_id,comp_id,acc_no,vat_no) 
             values('{SqlText(e.NewValues["acc_name"])}','{SqlText(e.NewValues["phone"])}','{SqlText(e.NewValues["address"])}','{SqlText(e.NewValues["email"])}','{parent_id}','{comp}',(select get_acc_no({parent_id},{comp})) ,'{SqlText(e.NewValues["vat_no"])}')";
            db.excute_query_update_del(sql);

            Session["parent_id"] = e.NewValues["parent_id"];

            refresh_gv_datasource();
            ASPxGridView1.DataBind();     
            ASPxGridView1.CancelEdit();
            e.Cancel = true;
        }
        ASPxGridView1.JSProperties["cpParentValue"] = Session["parent_id"];
    }
    /// <summary>
    /// The table is chosen by the old acc_type, so a row never moves between tables. The key is
    /// unboxed, so it must arrive as an int.
    /// </summary>
    protected void ASPxGridView1_RowUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
    {
        ASPxGridView1.DetailRows.CollapseAllRows();
        int id = (int)e.Keys[0];
        if (e.OldValues["acc_type"].ToString().Equals("0"))
        {
            DB.fun db = define_db();
            int parent_id = int.Parse(e.NewValues["parent_id"].ToString());
            // Rows whose admin is 1 stay unchanged, and this branch keeps the account's existing
            // parent.
            string sql = $@"update account_tree set name='{SqlText(e.NewValues["acc_name"])}'  where id={id} and admin<>1";
            db.excute_query_update_del(sql);

            Session["parent_id"] = e.NewValues["parent_id"];

            refresh_gv_datasource();
            ASPxGridView1.DataBind();
            ASPxGridView1.CancelEdit();
            e.Cancel = true;

        }
        else if (e.OldValues["acc_type"].ToString().Equals("1"))
        {
            DB.fun db = define_db();
            int parent_id = int.Parse(e.NewValues["parent_id"].ToString());
            // Customers are matched by id_no against the grid key, and only rows with id above
            // zero change; unlike group accounts, a customer's parent can change here.
            string sql = $@"update customers set name='{SqlText(e.NewValues["acc_name"])}',gsm='{SqlText(e.NewValues["phone"])}',address='{SqlText(e.NewValues["address"])}',email='{SqlText(e.NewValues["email"])}'

            ,acc_p_id='{parent_id}',vat_no='{SqlText(e.NewValues["vat_no"])}' where id_no={id} and id>0";
            db.excute_query_update_del(sql);

            Session["parent_id"] = e.NewValues["parent_id"];
            refresh_gv_datasource();
            ASPxGridView1.DataBind();
            ASPxGridView1.CancelEdit();
            e.Cancel = true;
        }
        ASPxGridView1.JSProperties["cpParentValue"] = Session["parent_id"];
    }
    /// <summary>
    /// Forces the detail button visible for keys missing from DoSelect's list, so DataBinding must
    /// have stored that list first.
    /// </summary>
    protected void ASPxGridView1_DetailRowGetButtonVisibility(object sender, ASPxGridViewDetailRowButtonEventArgs e)
    {         
        if (!((System.Collections.ArrayList)Session["SelectResult"]).Contains(e.KeyValue))
        {
            e.ButtonState = GridViewDetailRowButtonState.Visible;
        }
    }

    protected void ASPxGridView1_DataBinding(object sender, EventArgs e)
    {
        DoSelect();
    }

    /// <summary>
    /// Collects ids of account_tree rows that have children, either customers of the selected
    /// company or other accounts.
    /// </summary>
    void DoSelect()
    {
        string sql = string.Format(@"select  a.id from account_tree a,customers b 
        where a.id=b.acc_p_id and b.comp_id={0}
        union select a.id from account_tree a,account_tree b where a.id=b.parent_id", SqlNumber(ASPxComboBox1.Value));
        DB.fun db = define_db();
        ArrayList SelectResult = new ArrayList();
        DataTable dt = db.Get_Data(sql);
        foreach (DataRow dr in dt.Rows)
        {
            SelectResult.Add(dr["id"]);
        }
        Session["SelectResult"] = SelectResult;

    }
    /// <summary>
    /// Focuses the name editor and sends key presses in every text box to the client function
    /// editor_KeyDown.
    /// </summary>
    protected void ASPxGridView1_CellEditorInitialize(object sender, ASPxGridViewEditorEventArgs e)
    {
        if (e.Column.FieldName == "acc_name")
        {
            e.Editor.Focus();
        }

        ASPxTextBox editor = e.Editor as ASPxTextBox;
        if (editor == null)
            return;

        editor.ClientSideEvents.KeyDown = "editor_KeyDown";
    }
    /// <summary>
    /// A non-empty parameter is an account name: its account_tree id becomes the grid's parent, or
    /// "-1" when no account has that name. An empty parameter returns to the roots.
    /// </summary>
    protected void ASPxGridView1_CustomCallback(object sender, ASPxGridViewCustomCallbackEventArgs e)
    {
        if (e.Parameters.ToString().Length > 0)
        {
            DB.fun d2 = define_db();
            string sql3 = string.Format(@"select id from account_tree where name='{0}'", SqlText(e.Parameters.ToString()));
            parent_id = d2.excute_query(sql3);
            if (parent_id==null)
            {
                parent_id = "-1";
            }
            Session["parent_id"] = parent_id;
        }
        else
        {
            Session["parent_id"] = "0";
        }
        refresh_gv_datasource();
        ASPxGridView1.DataBind();
    }

    /// <summary>
    /// Puts the session parent, or "0" when none is stored, into both select parameters; callers
    /// bind the grid afterwards so it applies.
    /// </summary>
    void refresh_gv_datasource()
    {
        if (Session["parent_id"] == null)
        {
            parent_id = "0";
        }
        else
        {
            parent_id = Session["parent_id"].ToString();
        }
        SqlDataSource1.SelectParameters["acc_p_id"].DefaultValue = parent_id;
        SqlDataSource1.SelectParameters["parent_id"].DefaultValue = parent_id;
    }
    /// <summary>
    /// A non-empty parameter rebuilds the node cache and the tree so that grid changes appear; an
    /// empty one leaves the tree as it is.
    /// </summary>
    protected void ASPxCallbackPanel1_Callback(object sender, CallbackEventArgsBase e)
    {
        
        if (e.Parameter.Length > 0)
        {
            Session["Nodes"] = GetDataTable();
            treeView.RefreshVirtualTree();
            treeView.DataBind();
            treeView.ExpandAll();
        }
    }
    protected void treeView_ExpandedChanging(object source, TreeViewNodeCancelEventArgs e)
    {

    }
    /// <summary>
    /// Joins each row's id, name and parent name and matches the typed text anywhere in it with
    /// LIKE. In PostgreSQL the join is null when the parent name is null, so such rows never match.
    /// </summary>
    protected void ASPxComboBox_OnItemsRequestedByFilterCondition_SQL(object source, ListEditItemsRequestedByFilterConditionEventArgs e)
    {

        DB.fun db = define_db();
        string sql = $@"
select a.acc_id,a.acc_name,a.acc_parent
from(
select a.acc_no as acc_id, acc_p_id::text order_id ,a.id order_id2,name acc_name,acc_p_id::text parent_id,
        (select b.name from account_tree b where b.id = a.acc_p_id ) acc_parent, 1 acc_type,gsm phone, a.email,a.address address
        from customers a
        where a.comp_id={SqlNumber(ASPxComboBox1.Value)}
        union
        select a.id,  a.id::text order_id
        ,id as acc_id, name as acc_name, parent_id::text,
        (select b.name from account_tree b where b.id = a.parent_id ) acc_parent,0 acc_type,'' phone,'' email,'' address
      from account_tree a  order by  order_id,order_id2 desc
) as a where (a.acc_id::text||a.acc_name||a.acc_parent) like '%{SqlText(e.Filter)}%'";
        DataTable dt = db.Get_Data(sql);
        ASPxComboBox2.DataSource = dt;
        ASPxComboBox2.DataBind();
    }
    protected void ASPxComboBox_OnItemRequestedByValue_SQL(object source, ListEditItemRequestedByValueEventArgs e)
    {

    }
    /// <summary>
    /// Sets how many characters must be typed in the search combo before it filters.
    /// </summary>
    protected void FilterMinLengthSpinEdit_ValueChanged(object sender, EventArgs e)
    {
        ASPxComboBox2.FilterMinLength = (int)((ASPxSpinEdit)sender).Number;
    }
    /// <summary>
    /// Fills the search combo, unfiltered, with the company's customers and all group accounts.
    /// </summary>
    void populate_search_data()
    { 
        DB.fun db = define_db();
        string sql = $@"
select a.acc_id,a.acc_name,a.acc_parent
from(
select a.acc_no as acc_id, acc_p_id::text order_id ,a.id order_id2,name acc_name,acc_p_id::text parent_id,
        (select b.name from account_tree b where b.id = a.acc_p_id ) acc_parent, 1 acc_type,gsm phone, a.email,a.address address
        from customers a
        where a.comp_id={SqlNumber(ASPxComboBox1.Value)}
        union
        select a.id,  a.id::text order_id
        ,id as acc_id, name as acc_name, parent_id::text,
        (select b.name from account_tree b where b.id = a.parent_id ) acc_parent,0 acc_type,'' phone,'' email,'' address
      from account_tree a  order by  order_id,order_id2 desc
) as a";
        DataTable dt = db.Get_Data(sql);
        ASPxComboBox2.DataSource = dt;
        ASPxComboBox2.DataBind();
    }
    /// <summary>
    /// New rows default to customer accounts under the parent the grid is showing.
    /// </summary>
    protected void ASPxGridView1_InitNewRow(object sender, DevExpress.Web.Data.ASPxDataInitNewRowEventArgs e)
    {
        e.NewValues["acc_type"] = 1;
        if (Session["parent_id"]!=null)
        {
            e.NewValues["parent_id"] = Session["parent_id"].ToString();
        }
    }
    protected void ASPxGridView1_CommandButtonInitialize(object sender, ASPxGridViewCommandButtonEventArgs e)
    {
        if (e.VisibleIndex>=0)
        {
            object acc_type = ASPxGridView1.GetRowValues(e.VisibleIndex, new string[] { "acc_type" });
            if (acc_type.ToString()== "1")
            {
                ASPxGridView1.SettingsDataSecurity.AllowDelete = false;
            }
            else
            {
                if (ASPxGridView1.SettingsDataSecurity.AllowDelete)
                {
                    ASPxGridView1.SettingsDataSecurity.AllowDelete = false;
                }
            }
        }
    }

    /// <summary>
    /// Print exports the company's customers and all group accounts under Arabic headers, with type
    /// 1 labelled sub-account and the rest main account. It passes the table, a title and the
    /// selected company value to Print_pdf.
    /// </summary>
    protected void ASPxGridView1_ToolbarItemClick(object sender, BootstrapGridViewToolbarItemClickEventArgs e)
    {
        if (e.Item.Name == "Print")
        {
            DB.fun db = define_db();
            string sql = $@"
select a.acc_no ""رقم الحساب""
,a.acc_name ""إسم الحساب""
, a.acc_parent ""الحساب الرئيسي""
,(case when acc_type=1 then 'فرعي' else 'رئيسي' end) ""نوع الحساب""
,a.phone التلفون
,a.email الإيميل
,a.address العنوان
,a.vat_no ""الرقم الضريبي""
from (
select a.acc_no ,a.id_no as acc_id, acc_p_id::text order_id ,a.id order_id2,name acc_name,acc_p_id::text parent_id,
(select b.name from account_tree b where b.id = a.acc_p_id ) acc_parent, 1 acc_type,gsm phone, a.email,a.address address
                ,a.vat_no vat_no
from customers a
where a.comp_id={SqlNumber(ASPxComboBox1.Value)}
union
select a.id,a.id,  a.id::text order_id
,id as acc_id, name as acc_name, parent_id::text,
(select b.name from account_tree b where b.id = a.parent_id ) acc_parent,0 acc_type
                ,'' phone,'' email,'' address,'' vat_no
  from account_tree a 
               
                order by  order_id,acc_no,order_id2 desc) a";
            DataTable dt = db.Get_Data(sql);
            Print_pdf pdf = new Print_pdf();
            
            pdf.GenerateDataTable(dt, "دليل الحسابات", ASPxComboBox1.Value.ToString());
        }


    }
}
