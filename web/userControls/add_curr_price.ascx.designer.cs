public partial class userControls_add_curr_price
{
    protected global::DevExpress.Web.Bootstrap.BootstrapCallbackPanel ASPxCallbackPanel_add_curr;
    protected global::DevExpress.Web.Bootstrap.BootstrapPopupControl ASPxPopupControl_add_curr;
    protected global::DevExpress.Web.ASPxPanel ASPxPanel1;
    protected global::DevExpress.Web.ASPxHiddenField hf_comp_id;
    protected global::DevExpress.Web.Bootstrap.BootstrapTextBox curr_name_;
    protected global::DevExpress.Web.Bootstrap.BootstrapTextBox curr_price_date_;
    protected global::DevExpress.Web.Bootstrap.BootstrapSpinEdit curr_price_value;
    protected global::DevExpress.Web.Bootstrap.BootstrapButton btn_add;
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource_main_accounts;
}
