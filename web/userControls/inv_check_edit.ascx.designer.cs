public partial class userControls_inv_check_edit
{
    protected global::DevExpress.Web.Bootstrap.BootstrapCallbackPanel ASPxCallbackPanel1;
    protected global::DevExpress.Web.Bootstrap.BootstrapTextBox h_comp_id;
    protected global::DevExpress.Web.Bootstrap.BootstrapFormLayout ASPxFormLayout1;
    protected global::DevExpress.Web.Bootstrap.BootstrapComboBox br_name;
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource_branches;
    protected global::DevExpress.Web.Bootstrap.BootstrapDateEdit date_;
    protected global::DevExpress.Web.Bootstrap.BootstrapComboBox f_bill_no;
    protected global::DevExpress.Web.Bootstrap.BootstrapComboBox t_bill_no;
    protected global::DevExpress.Web.ASPxLabel error_label;
    protected global::DevExpress.Web.ASPxHiddenField h_item_id;
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource_inv_no;
    protected global::DevExpress.Web.Bootstrap.BootstrapGridView ASPxGridView1;
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource_accounts;
    protected global::DevExpress.Web.Bootstrap.BootstrapButton btn_add;
    protected global::DevExpress.Web.Bootstrap.BootstrapTextBox tr_id;
    protected global::DevExpress.Web.Bootstrap.BootstrapButton btn_print;
    protected global::DevExpress.Web.ASPxSpinEdit ASPxFormLayout1_E1;
    protected global::DevExpress.Web.ASPxHiddenField hf;
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource_gv;
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource_items;
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource_units;
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
}
