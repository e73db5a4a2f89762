public partial class userControls_units
{
    protected global::DevExpress.Web.Bootstrap.BootstrapGridView ASPxGridView1;
}
