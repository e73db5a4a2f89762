public partial class userControls_docs_list
{
    protected global::DevExpress.Web.Bootstrap.BootstrapGridView ASPxGridView1;
}
