public partial class userControls_comp_branch
{
    protected DevExpress.Web.Bootstrap.BootstrapGridView ASPxGridView1;
    protected DevExpress.Web.Bootstrap.BootstrapGridView ASPxGridView2;
    protected System.Web.UI.WebControls.SqlDataSource SqlDataSource_branch;
    protected System.Web.UI.WebControls.SqlDataSource SqlDataSource_comp;
}
