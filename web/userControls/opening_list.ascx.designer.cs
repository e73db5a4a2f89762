public partial class userControls_opening_list
{
    protected global::DevExpress.Web.Bootstrap.BootstrapGridView ASPxGridView1;
}
