public partial class userControls_add_curr_price_tr
{
    protected global::DevExpress.Web.Bootstrap.BootstrapCallbackPanel ASPxCallbackPanel_curr_list;
    protected global::DevExpress.Web.Bootstrap.BootstrapPopupControl pcMain_curr_list;
    protected global::DevExpress.Web.ASPxPanel ASPxPanel1;
    protected global::DevExpress.Web.ASPxHiddenField hf_bill_id;
    protected global::DevExpress.Web.Bootstrap.BootstrapGridView ASPxGridView_curr_list;
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
}
