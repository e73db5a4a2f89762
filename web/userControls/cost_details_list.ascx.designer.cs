public partial class userControls_cost_details_list
{
    protected DevExpress.Web.Bootstrap.BootstrapCallbackPanel ASPxCallbackPanel1;
    protected DevExpress.Web.ASPxGridViewExporter Exporter;
    protected DevExpress.Web.Bootstrap.BootstrapGridView ASPxGridView1;
    protected System.Web.UI.WebControls.SqlDataSource SqlDataSource_accounts;
    protected System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
    protected System.Web.UI.WebControls.SqlDataSource SqlDataSource_account_parent;
}
