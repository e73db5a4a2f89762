public partial class userControls_adj2_list
{
    protected global::DevExpress.Web.Bootstrap.BootstrapGridView ASPxGridView1;

    protected global::DevExpress.Web.ASPxGridViewExporter Exporter;

    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
}
