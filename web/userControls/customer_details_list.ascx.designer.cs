public partial class userControls_customer_details_list
{
    protected global::DevExpress.Web.Bootstrap.BootstrapGridView ASPxGridView1;
    protected global::DevExpress.Web.Bootstrap.BootstrapCallbackPanel ASPxCallbackPanel1;
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
}
