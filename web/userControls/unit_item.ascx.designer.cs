public partial class userControls_unit_item
{
    protected global::DevExpress.Web.Bootstrap.BootstrapGridView ASPxGridView1;
    protected global::DevExpress.Web.Bootstrap.BootstrapComboBox ASPxComboBox1;
}
