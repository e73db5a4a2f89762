public partial class userControls_transactions_doc_in
{
    protected global::DevExpress.Web.Bootstrap.BootstrapCallbackPanel ASPxCallbackPanel1;
    protected global::DevExpress.Web.Bootstrap.BootstrapFormLayout ASPxFormLayout1;
    protected global::DevExpress.Web.Bootstrap.BootstrapGridView ASPxGridView1;
    protected global::DevExpress.Web.Bootstrap.BootstrapRadioButtonList ASPxRadioButtonList2;
    protected global::DevExpress.Web.Bootstrap.BootstrapRadioButtonList ASPxRadioButtonList3;
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource_accounts;
    protected global::DevExpress.Web.Bootstrap.BootstrapSpinEdit amount;
    protected global::DevExpress.Web.Bootstrap.BootstrapButton btn_add;
    protected global::DevExpress.Web.Bootstrap.BootstrapButton btn_delete;
    protected global::DevExpress.Web.Bootstrap.BootstrapButton btn_print;
    protected global::DevExpress.Web.Bootstrap.BootstrapComboBox cc_cus_id;
    protected global::DevExpress.Web.Bootstrap.BootstrapComboBox curr;
    protected global::DevExpress.Web.Bootstrap.BootstrapDateEdit date_;
    protected global::DevExpress.Web.Bootstrap.BootstrapSpinEdit doc_ref_no;
    protected global::DevExpress.Web.ASPxHyperLink fund_name;
    protected global::DevExpress.Web.Bootstrap.BootstrapTextBox h_comp_id;
    protected global::DevExpress.Web.Bootstrap.BootstrapTextBox remarks;
    protected global::DevExpress.Web.Bootstrap.BootstrapTextBox tr_id;
    protected global::DevExpress.Web.ASPxHiddenField hf;
    protected global::DevExpress.Web.ASPxHiddenField hf_bill_id_;
    protected global::DevExpress.Web.ASPxHiddenField hf_opt;
}
