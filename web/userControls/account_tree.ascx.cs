/*
 * Manages the chart of accounts, where main accounts live in account_tree and sub accounts are
 * customer rows. The master grid is bound through SqlDataSource1. Each master row expands into a
 * nested grid built by MyDetailTemplate, which calls GetData for that node's children and can nest
 * again level after level. Each data binding runs DoSelect, which stores in session the ids of
 * nodes that have children, so leaf rows lose their expand button. Insert and update handlers
 * write SQL directly, chosen by account type, then cancel the grid's own operation. A
 * "parent|type" callback fills the account number editor with a suggested next number.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Collections;
using System.Configuration;
using DevExpress.Web;
using DevExpress.XtraGrid;
using System.Data.SqlClient;
using DevExpress.Web.ASPxTreeList;
using System.Runtime.Remoting.Contexts;
using System.Linq;
using System.Web.UI.HtmlControls;
using DevExpress.Web.Bootstrap;
using DevExpress.Web.Rendering;

public partial class userControls_account_tree : mohaseb.ControlBase
{
    /// <summary>
    /// comp_id is reread from session on every Page_Load; the get_acc_no callback passes it rather
    /// than the combo's company.
    /// </summary>
    String comp_id = "0", user_id = "1";

    /// <summary>
    /// Returns the direct children of parent_id as one view: sub accounts from customers of the
    /// given company, plus main accounts from account_tree, whose rows are not filtered by company.
    /// </summary>
    public static DataView GetData(int parent_id,object comp_id)
    {

       SqlDataSource table = new SqlDataSource();
       table.ConnectionString = ConfigurationManager.ConnectionStrings["connectionString"].ConnectionString;
       table.ProviderName = ConfigurationManager.ConnectionStrings["connectionString"].ProviderName;




        // Customer ids are shifted by 1000000, so customer 5 appears as acc_id 1000005. parent_id
        // is cast to text in both halves so the union's columns match, and rows are ordered by
        // acc_id.
        table.SelectCommand = String.Format(@"select a.id+1000000 acc_id,name acc_name,acc_p_id::text parent_id,
(select b.name from account_tree b where b.id = a.acc_p_id ) acc_parent, 'فرعي' acc_type,gsm phone,a.email,a.address address
from customers a where a.acc_p_id={0} and a.comp_id={1}

union
select 
id as acc_id, name as acc_name, parent_id::text,
(select b.name from account_tree b where b.id = a.parent_id ) acc_parent,'رئيسي' acc_type,'' phone,'' email,'' address
  from account_tree a where a.parent_id={2}  order by  acc_id ",parent_id,Convert.ToInt64(comp_id),parent_id);


       DataView view = table.Select(DataSourceSelectArguments.Empty) as DataView;

        return view;
    }

    /// <summary>
    /// Doubles single quotes for use inside a quoted SQL literal, so O'Neil becomes O''Neil; null
    /// gives an empty string.
    /// </summary>
    private static String sql_text(object value)
    {
        return value == null ? "" : value.ToString().Replace("'", "''");
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        reset_sessions_info();
        VerifyPermission(PagesNames.setup_page);

        comp_id = Session["comp_id"].ToString();
        user_id=Session["user_id"].ToString();

        // Setup that runs only on the first request; data-security flags follow the add, edit and
        // delete rights.
        if (!IsPostBack)
        {
            reset_sessions_info();
            VerifyPermission(PagesNames.setup_page);

            ASPxGridView1.SettingsDataSecurity.AllowInsert = pageAdd;
            ASPxGridView1.SettingsDataSecurity.AllowEdit = pageEdit;
            ASPxGridView1.SettingsDataSecurity.AllowDelete = pageDelete;

            (ASPxGridView1.Toolbars.FindByName("toolbar").Items.FindByName("Import") as DevExpress.Web.GridToolbarItem).ClientVisible = pageAdd;

            comp_id = Session["comp_id"].ToString();
            user_id = Session["user_id"].ToString();
            // The combo must be bound and given a selection before the grid binds, because the
            // grid's DataBinding runs DoSelect, which reads the combo's value.
            ASPxComboBox1.DataBind();
            ASPxComboBox1.SelectedIndex = 0;
            ASPxGridView1.DataBind();
            Page.Title = "دليل الحسابات";
        }
    }

    protected void Page_Init(object sender, EventArgs e)
    {
        GridViewFeaturesHelper.SetupGlobalGridViewBehavior(ASPxGridView1, String.Empty, false);
        // The detail template gets the session company here, so it is in place before the grid
        // builds any detail rows.
        ASPxGridView1.Templates.DetailRow = new MyDetailTemplate(Session["comp_id"]);
    }
   

    /// <summary>
    /// acc_type "0" adds a main account to account_tree and "1" adds a customer; both branches
    /// rebind, close the edit form and cancel the grid's insert. Any other type inserts nothing and
    /// leaves the event uncancelled.
    /// </summary>
    protected void ASPxGridView1_RowInserting(object sender, DevExpress.Web.Data.ASPxDataInsertingEventArgs e)
    {
        if (e.NewValues["acc_type"].ToString().Equals("0"))
        {


            DB.fun db = define_db();
            int parent_id = int.Parse(e.NewValues["parent_id"].ToString());


            // The new id is the parent id followed by the smallest n, from 1 to row count + 1,
            // whose concatenation is not taken yet. For parent 12 with 121 and 122 present, n is 3
            // and the id is 123; n = 10 would give 1210.
            String str_insert = "insert into account_tree(id,name,parent_id,p) values(('" + parent_id.ToString() +
                "'||(select min(n) from generate_series(1,(select count(*)+1 from account_tree)) n where ('" + parent_id.ToString() + "'||n)::bigint not in (select id from account_tree)))::integer,'" +
                sql_text(e.NewValues["acc_name"]) + "'," + parent_id.ToString() + ",1)";

            db.excute_query_update_del(str_insert);
            ASPxGridView1.DataBind();
            ASPxGridView1.CancelEdit();
            e.Cancel = true;
        }
        else if (e.NewValues["acc_type"].ToString().Equals("1"))
        {
            DB.fun db = define_db();
            int parent_id = int.Parse(e.NewValues["parent_id"].ToString());
            // The customer's company is the combo's current value, not the session's.
            String str_insert = string.Format(@"insert into customers(name,gsm,address,email,acc_p_id,acc_no,comp_id,vat_no) 
             values('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}')",sql_text(e.NewValues["acc_name"]), sql_text(e.NewValues["phone"])
             ,sql_text(e.NewValues["address"]), sql_text(e.NewValues["email"]), sql_text(e.NewValues["parent_id"]),sql_text(e.NewValues["acc_no"]),sql_text(ASPxComboBox1.Value),
             sql_text(e.NewValues["vat_no"]));
            db.excute_query_update_del(str_insert);
            ASPxGridView1.DataBind();
            ASPxGridView1.CancelEdit();
            e.Cancel = true;
        }

    }

    /// <summary>
    /// The type comes from OldValues, so changing acc_type in the editor does not move a row
    /// between tables; each branch cancels the grid's own update after writing.
    /// </summary>
    protected void ASPxGridView1_RowUpdating(object sender, DevExpress.Web.Data.ASPxDataUpdatingEventArgs e)
    {


        // Detail rows are collapsed before the write and rebind.
        ASPxGridView1.DetailRows.CollapseAllRows();


        // The key must be boxed as int, or this cast throws.
        int keyValue = (int)e.Keys[0];
        if (e.OldValues["acc_type"].ToString().Equals("0"))
        {

            DB.fun db = define_db();
            int parent_id = int.Parse(e.NewValues["parent_id"].ToString());

            // Only the name of a main account changes, and rows with admin = 1 are left untouched.
            String str_update = string.Format("update account_tree set name='{0}' where id={1} and admin<>1",
                sql_text(e.NewValues["acc_name"]),keyValue);
            db.excute_query_update_del(str_update);

            ASPxGridView1.DataBind();
            ASPxGridView1.CancelEdit();
            e.Cancel = true;
        }
        else if (e.OldValues["acc_type"].ToString().Equals("1"))
        {
            DB.fun db = define_db();
            int parent_id = int.Parse(e.NewValues["parent_id"].ToString());

            // A customer is matched on id_no equal to the grid key with id > 0; placeholder {6}
            // carries acc_no and {5} the key.
            String str_update =string.Format( @"update customers set name='{0}',gsm='{1}',address='{2}',email='{3}'

            ,acc_p_id='{4}',acc_no='{6}',vat_no='{7}' where id_no={5} and id>0"
            , sql_text(e.NewValues["acc_name"]), sql_text(e.NewValues["phone"]), sql_text(e.NewValues["address"]), sql_text(e.NewValues["email"]),
              sql_text(e.NewValues["parent_id"]),keyValue, sql_text(e.NewValues["acc_no"]), sql_text(e.NewValues["vat_no"]));

            db.excute_query_update_del(str_update);
            ASPxGridView1.DataBind();
            ASPxGridView1.CancelEdit();
            e.Cancel = true;
        }

    }





    /// <summary>
    /// Relies on DoSelect having stored the id list during data binding; a row whose key is not in
    /// it shows no expand button.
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

        DoSelect();
    }

    private void DoSelect()
    {
        // Collects the ids of tree nodes that have a customer of the selected company or a child
        // node, meaning nodes that have something to expand. A null combo value converts to 0.
        String sql = string.Format(@"select  a.id from account_tree a,customers b 
        where a.id=b.acc_p_id and b.comp_id={0}
        union select a.id from account_tree a,account_tree b where a.id=b.parent_id",Convert.ToInt64(ASPxComboBox1.Value));

        DB.fun db = define_db();
        ArrayList selectResult1 = new ArrayList();

        DataTable dtb2 = db.Get_Data(sql);
        foreach (DataRow row in dtb2.Rows)
        {
            selectResult1.Add(row["id"]);
        }
        // Stored in session so that DetailRowGetButtonVisibility can read it for each row.
        Session["SelectResult"] = selectResult1;
    }

    /// <summary>
    /// Set when the grid builds the acc_no editor; CustomCallback writes the suggested number into
    /// it and does nothing while it is null.
    /// </summary>
    private DevExpress.Web.ASPxTextBox acc_no_edit;
    protected void ASPxGridView1_CellEditorInitialize(object sender, ASPxGridViewEditorEventArgs e)
    {

        if (e.Column.FieldName == "acc_name")
        {
            e.Editor.Focus();
        }
        if (e.Column.FieldName == "acc_no")
        {
            acc_no_edit = e.Editor as DevExpress.Web.ASPxTextBox;

        }

    }


    protected void ASPxGridView1_CustomCallback(object sender, ASPxGridViewCustomCallbackEventArgs e)
    {
        // "0" rebinds and collapses all detail rows; "-1" switches the data source to the company
        // picked in the combo and clears the row focus.
        if (e.Parameters == "0")
        {
            ASPxGridView1.DataBind();
            ASPxGridView1.DetailRows.CollapseAllRows();
            return;
        }
        else if (e.Parameters == "-1")
        {
            SqlDataSource1.SelectParameters["comp_id"].DefaultValue = ASPxComboBox1.Value.ToString();
            ASPxGridView1.DataBind();
            ASPxGridView1.FocusedRowIndex = -1;
            return;
        }
        else if (e.Parameters.Contains("|"))
        {

            // Expects "parentNumber|type" with exactly two parts and a numeric parent; other
            // values leave the editor unchanged.
            string[] array = e.Parameters.Split('|');
            if (acc_no_edit != null)
            {

                ASPxGridView1.DataBind();
                long parent_no;
                if (array.Length == 2 && long.TryParse(array[0], out parent_no))
                {
                    DB.fun db = define_db();
                    String sql1 = "";
                    // Type "0" previews the main-account id that the insert would build; any other
                    // type asks the database function get_acc_no for a number under this parent
                    // and company.
                    if (array[1] == "0")
                    {
                        sql1 = "select '" + parent_no.ToString() + "'||(select min(n) from generate_series(1,(select count(*)+1 from account_tree)) n where ('" + parent_no.ToString() + "'||n)::bigint not in (select id from account_tree))";

                    }
                    else
                    {
                        sql1 = "select get_acc_no(" + parent_no.ToString() + "," + comp_id + ")";

                    }

                    acc_no_edit.Text = db.excute_query(sql1);
                }
            }

        }






    }


    /// <summary>
    /// Exports keep this file name; Import goes to the Excel import page.
    /// </summary>
    protected void ASPxGridView1_ToolbarItemClick(object source, DevExpress.Web.ASPxGridToolbarItemClickEventArgs e)
    {
        string file_name = "دليل الحسابات";
        DB.fun db;
        switch (e.Item.Name)
        {
            case "ExportToPDF":
                db = new DB.fun();
                db.export_pdf(this, ASPxGridView1, file_name);
                break;
            case "ExportToXLS":
                db = new DB.fun();

                db.export_xls(ASPxGridView1, file_name);
                break;
            case "ExportToXLSX":
                db = new DB.fun();
                db.export_xlsx(ASPxGridView1, file_name);
                break;
            case "Import":
                Response.Redirect("excel_import_account.aspx");
                break;
        }
    }

    protected void ASPxGridView1_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {
    }

   
    protected void ASPxGridView1_FocusedRowChanged(object sender, EventArgs e)
    {
     
    }

    protected void ASPxGridView1_ContextMenuInitialize(object sender, BootstrapGridViewContextMenuInitializeEventArgs e)
    {
    }



}



/// <summary>
/// Detail template that builds a nested read-only grid of one node's children and gives that grid a
/// new copy of itself, so every level can expand further.
/// </summary>
public class MyDetailTemplate : ITemplate
{
   
    private object comp_id = 0;
    /// <summary>
    /// The grid made by the latest InstantiateIn; grid_DataBinding works on this field, not on its
    /// sender.
    /// </summary>
    private ASPxGridView grid;


    public MyDetailTemplate(object comp_id)
    {
        this.comp_id = comp_id;
    }

    void ITemplate.InstantiateIn(Control container)
    {

        GridViewDetailRowTemplateContainer con = container as GridViewDetailRowTemplateContainer;
        grid = new ASPxGridView();
        // The nested grid's ID is the master row's key value.
        grid.ID = con.KeyValue.ToString();
        container.Controls.Add(grid);
       
        grid.DataSource
            =userControls_account_tree.GetData(Convert.ToInt32(con.KeyValue), comp_id);
        grid.KeyFieldName = "acc_id";
        grid.SettingsDetail.ShowDetailRow = true;
        // At each level, only one row can be expanded at a time.
        grid.SettingsDetail.AllowOnlyOneMasterRowExpanded = true;
        grid.Templates.DetailRow = new MyDetailTemplate(comp_id);
        grid.DetailRowGetButtonVisibility += grid_DetailRowGetButtonVisibility;
        grid.DataBinding += grid_DataBinding;
        grid.DataBind();

    }
    /// <summary>
    /// Hides the key columns and sets Arabic captions; each column is changed only if it exists.
    /// </summary>
    protected void grid_DataBinding(object sender, EventArgs e)
    {
        if (grid.Columns["acc_id"] != null)
        {
            grid.Columns["acc_id"].Visible = false;
        }
        if (grid.Columns["acc_name"] != null)
        {
            (grid.Columns["acc_name"]).Caption = "إسم الحساب";
        }
        if (grid.Columns["acc_parent"] != null)
        {
            (grid.Columns["acc_parent"]).Caption = "الحساب الرئيسي";
        }
        if (grid.Columns["parent_id"] != null)
        {
            (grid.Columns["parent_id"]).Visible = false;
        }
        if (grid.Columns["type_"] != null)
        {
            (grid.Columns["type_"]).Visible = false;
        }
        if (grid.Columns["acc_type"] != null)
        {
            (grid.Columns["acc_type"]).Caption = "نوع الحساب";
        }


        if (grid.Columns["email"] != null)
        {
            (grid.Columns["email"]).Caption = "الإيميل";
        }
        if (grid.Columns["address"] != null)
        {
            (grid.Columns["address"]).Caption = "العنوان";
        }
        if (grid.Columns["phone"] != null)
        {
            (grid.Columns["phone"]).Caption = "التلفون";
        }

    }
   /// <summary>
   /// Runs GetData once per row to find out whether it has children; rows with none lose their
   /// expand button.
   /// </summary>
   protected void grid_DetailRowGetButtonVisibility(object sender, ASPxGridViewDetailRowButtonEventArgs e)
    {
        DataView dt_result = userControls_account_tree.GetData(Convert.ToInt32(e.KeyValue), comp_id);

        if (dt_result.Table.Rows.Count == 0)
        {
            e.ButtonState = GridViewDetailRowButtonState.Hidden;
        }

    }
    
}
