public partial class userControls_cost_list
{
    protected DevExpress.Web.Bootstrap.BootstrapComboBox ASPxComboBox1;
    protected System.Web.UI.WebControls.SqlDataSource SqlDataSource_comps;
    protected DevExpress.Web.ASPxGridViewExporter Exporter;
    protected DevExpress.Web.Bootstrap.BootstrapGridView ASPxGridView1;
    protected System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
    protected System.Web.UI.WebControls.SqlDataSource SqlDataSource_account_parent;
}
