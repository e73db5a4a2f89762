public partial class userControls_inv_edit
{
    protected global::System.Web.UI.ScriptManager ScriptManager1;
    protected global::DevExpress.Web.Bootstrap.BootstrapCallbackPanel ASPxCallbackPanel1;
    protected global::DevExpress.Web.Bootstrap.BootstrapTextBox h_comp_id;
    protected global::DevExpress.Web.Bootstrap.BootstrapFormLayout ASPxFormLayout1;
    protected global::DevExpress.Web.ASPxSpinEdit ASPxFormLayout1_E1;
    protected global::DevExpress.Web.Bootstrap.BootstrapComboBox br_name;
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource_branches;
    protected global::DevExpress.Web.Bootstrap.BootstrapDateEdit date_;
    protected global::DevExpress.Web.Bootstrap.BootstrapSpinEdit doc_ref_no;
    protected global::DevExpress.Web.Bootstrap.BootstrapTextBox remarks;
    protected global::DevExpress.Web.Bootstrap.BootstrapTextBox tr_id;
    protected global::DevExpress.Web.ASPxHiddenField h_item_id;
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource_tax;
    protected global::DevExpress.Web.Bootstrap.BootstrapGridView ASPxGridView1;
    protected global::DevExpress.Web.Bootstrap.BootstrapGridViewCommandColumnCustomButton item_help;
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource_accounts;
    protected global::DevExpress.Web.Bootstrap.BootstrapButton btn_add;
    protected global::DevExpress.Web.Bootstrap.BootstrapButton btn_delete;
    protected global::DevExpress.Web.Bootstrap.BootstrapButton btn_print;
    protected global::userControls_footer_bill footer_bill1;
    protected global::userControls_add_cash_account add_cash_account;
    protected global::userControls_add_account add_account;
    protected global::userControls_add_item add_item;
    protected global::DevExpress.Web.ASPxHiddenField hf;
    protected global::DevExpress.Web.ASPxHiddenField hf_opt;
    protected global::DevExpress.Web.ASPxHiddenField hf_tr_type;
    protected global::DevExpress.Web.ASPxHiddenField hf_end_date;
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource_gv;
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource_items;
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource_units;
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource_end_date;
}
