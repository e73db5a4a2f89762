public partial class userControls_users
{
    protected global::DevExpress.Web.ASPxGridView grid;
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource_branches;
}
