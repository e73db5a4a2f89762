public partial class userControls_excel_import_account
{
    protected global::DevExpress.Web.Bootstrap.BootstrapGridView ASPxGridView1;
}
