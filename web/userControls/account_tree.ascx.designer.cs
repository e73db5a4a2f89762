public partial class userControls_account_tree
{
    protected global::DevExpress.Web.Bootstrap.BootstrapComboBox ASPxComboBox1;

    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource_comps;

    protected global::DevExpress.Web.Bootstrap.BootstrapGridView ASPxGridView1;

    protected global::DevExpress.Web.ASPxGridViewExporter Exporter;

    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;

    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource_account_parent;
}
