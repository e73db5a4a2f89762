public partial class userControls_transactions_opening
{
    protected global::DevExpress.Web.Bootstrap.BootstrapCallbackPanel ASPxCallbackPanel1;
    protected global::DevExpress.Web.Bootstrap.BootstrapFormLayout ASPxFormLayout1;
    protected global::DevExpress.Web.Bootstrap.BootstrapGridView ASPxGridView1;
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource_gv;
    protected global::DevExpress.Web.Bootstrap.BootstrapPopupControl ASPxPopupControl1;
    protected global::DevExpress.Web.Bootstrap.BootstrapRadioButtonList ASPxRadioButtonList1;
    protected global::DevExpress.Web.Bootstrap.BootstrapComboBox acc_name;
    protected global::DevExpress.Web.Bootstrap.BootstrapButtonEdit account_money;
    protected global::DevExpress.Web.Bootstrap.BootstrapSpinEdit amount;
    protected global::DevExpress.Web.Bootstrap.BootstrapComboBox cc_cus_id;
    protected global::DevExpress.Web.Bootstrap.BootstrapComboBox curr;
    protected global::DevExpress.Web.Bootstrap.BootstrapDateEdit date_;
    protected global::DevExpress.Web.ASPxHyperLink fund_name;
    protected global::DevExpress.Web.Bootstrap.BootstrapRadioButtonList l_cr_db;
    protected global::DevExpress.Web.Bootstrap.BootstrapTextBox remarks;
    protected global::DevExpress.Web.Bootstrap.BootstrapTextBox tr_id;
    protected global::DevExpress.Web.Bootstrap.BootstrapButton btn_save;
    protected global::DevExpress.Web.Bootstrap.BootstrapButton btn_credit;
    protected global::DevExpress.Web.Bootstrap.BootstrapButton btn_debit;
    protected global::DevExpress.Web.Bootstrap.BootstrapButton btn_delete;
    protected global::DevExpress.Web.ASPxHiddenField hf;
}
