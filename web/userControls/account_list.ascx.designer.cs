public partial class userControls_account_list
{
    protected global::DevExpress.Web.ASPxGridViewExporter Exporter;

    protected global::DevExpress.Web.Bootstrap.BootstrapGridView ASPxGridView1;

    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;

    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource_account_parent;

    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource_comps;
}
