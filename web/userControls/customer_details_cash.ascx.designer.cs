public partial class userControls_customer_details_cash
{
    protected global::DevExpress.Web.Bootstrap.BootstrapGridView ASPxGridView1;
    protected global::DevExpress.Web.ASPxCalendar ASPxCalendar1;
    protected global::DevExpress.Web.ASPxComboBox ASPxComboBox1;
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
}
