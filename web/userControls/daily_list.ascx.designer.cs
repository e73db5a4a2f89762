public partial class userControls_daily_list
{
    protected global::DevExpress.Web.Bootstrap.BootstrapGridView ASPxGridView1;
}
