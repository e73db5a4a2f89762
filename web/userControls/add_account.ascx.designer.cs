public partial class userControls_add_account
{
    protected global::DevExpress.Web.Bootstrap.BootstrapCallbackPanel ASPxCallbackPanel2;
    protected global::DevExpress.Web.Bootstrap.BootstrapPopupControl ASPxPopupControl2;
    protected global::DevExpress.Web.ASPxPanel ASPxPanel1;
    protected global::DevExpress.Web.ASPxHiddenField hf_comp_id;
    protected global::DevExpress.Web.Bootstrap.BootstrapTextBox acc_name_add;
    protected global::DevExpress.Web.Bootstrap.BootstrapComboBox acc_parent_add;
    protected global::DevExpress.Web.Bootstrap.BootstrapButton btn_add;
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource_main_accounts;
}
