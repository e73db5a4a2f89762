public partial class userControls_offer_list
{
    protected global::DevExpress.Web.Bootstrap.BootstrapGridView ASPxGridView1;
}
