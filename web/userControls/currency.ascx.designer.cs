public partial class userControls_currency
{
    protected global::DevExpress.Web.Bootstrap.BootstrapGridView ASPxGridView1;
    protected global::DevExpress.Web.Bootstrap.BootstrapGridView ASPxGridView2;
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource2;
}
