public partial class userControls_add_cash_account
{
    protected global::DevExpress.Web.Bootstrap.BootstrapCallbackPanel ASPxCallbackPanel_add_cash;
    protected global::DevExpress.Web.Bootstrap.BootstrapPopupControl ASPxPopupControl1_cash;
    protected global::DevExpress.Web.Bootstrap.BootstrapRadioButtonList ASPxRadioButtonList1;
    protected global::DevExpress.Web.Bootstrap.BootstrapTextBox account_money;
    protected global::DevExpress.Web.Bootstrap.BootstrapRadioButtonList acc_parent_add;
    protected global::DevExpress.Web.Bootstrap.BootstrapButton btn_add_cash;
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource_main_accounts;
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource_account_money;
}
