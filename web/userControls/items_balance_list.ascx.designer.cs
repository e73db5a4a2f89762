public partial class userControls_items_balance_list
{
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource_comps;
    protected global::DevExpress.Web.Bootstrap.BootstrapGridView ASPxGridView1;
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource_account_parent;
}
