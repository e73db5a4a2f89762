public partial class userControls_setting_others
{
    protected global::DevExpress.Web.Bootstrap.BootstrapFormLayout ASPxFormLayout1;
    protected global::DevExpress.Web.Bootstrap.BootstrapComboBox printer_type;
    protected global::DevExpress.Web.Bootstrap.BootstrapComboBox thermal_printer_name;
    protected global::DevExpress.Web.Bootstrap.BootstrapComboBox avg_type;
    protected global::DevExpress.Web.Bootstrap.BootstrapRadioButtonList cash_type_rl;
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource_cash;
    protected global::DevExpress.Web.Bootstrap.BootstrapRadioButtonList bank_type_rl;
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource_bank;
    protected global::DevExpress.Web.Bootstrap.BootstrapTextBox thermal_remarks;
    protected global::DevExpress.Web.Bootstrap.BootstrapTextBox account_remarks;
    protected global::DevExpress.Web.Bootstrap.BootstrapCheckBox qty_nevgative;
    protected global::DevExpress.Web.Bootstrap.BootstrapCheckBox cost_price;
    protected global::DevExpress.Web.Bootstrap.BootstrapCheckBox doc_negative;
    protected global::DevExpress.Web.Bootstrap.BootstrapCheckBox item_price_edit;
    protected global::DevExpress.Web.Bootstrap.BootstrapCheckBox paid_amount;
    protected global::DevExpress.Web.Bootstrap.BootstrapCheckBox bill_type;
    protected global::DevExpress.Web.Bootstrap.BootstrapCheckBox qr_bill;
    protected global::DevExpress.Web.Bootstrap.BootstrapCheckBox print_bill;
    protected global::DevExpress.Web.Bootstrap.BootstrapCheckBox cost_center;
    protected global::DevExpress.Web.Bootstrap.BootstrapCheckBox end_date;
    protected global::DevExpress.Web.Bootstrap.BootstrapButton ASPxFormLayout1_E2;
    protected global::DevExpress.Web.Bootstrap.BootstrapGridView ASPxGridView1;
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource_tax;
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource_tax_type;
}
