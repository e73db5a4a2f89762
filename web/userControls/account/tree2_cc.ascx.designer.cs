public partial class userControls_account_tree2_cc
{
    protected global::DevExpress.Web.Bootstrap.BootstrapComboBox ASPxComboBox1;
    protected global::DevExpress.Web.Bootstrap.BootstrapGridView ASPxGridView1;
    protected global::DevExpress.Web.Bootstrap.BootstrapCallbackPanel ASPxCallbackPanel1;
    protected global::DevExpress.Web.Bootstrap.BootstrapComboBox ASPxComboBox2;
    protected global::DevExpress.Web.ASPxTreeView treeView;
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource_comps;
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource_account_parent;
}
