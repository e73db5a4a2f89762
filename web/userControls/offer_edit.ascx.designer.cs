namespace mohaseb
{
    public partial class userControls_offer_edit
    {
        protected global::DevExpress.Web.Bootstrap.BootstrapCallbackPanel ASPxCallbackPanel1;
        protected global::DevExpress.Web.Bootstrap.BootstrapFormLayout ASPxFormLayout1;
        protected global::DevExpress.Web.Bootstrap.BootstrapGridView ASPxGridView1;
        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource_units;
        protected global::DevExpress.Web.Bootstrap.BootstrapButton btn_add;
        protected global::DevExpress.Web.Bootstrap.BootstrapButton btn_delete;
        protected global::DevExpress.Web.Bootstrap.BootstrapButton btn_print;
        protected global::DevExpress.Web.Bootstrap.BootstrapComboBox br_name;
        protected global::DevExpress.Web.Bootstrap.BootstrapComboBox curr;
        protected global::DevExpress.Web.Bootstrap.BootstrapComboBox cus_name;
        protected global::DevExpress.Web.Bootstrap.BootstrapDateEdit date_;
        protected global::DevExpress.Web.Bootstrap.BootstrapSpinEdit discount;
        protected global::DevExpress.Web.Bootstrap.BootstrapRadioButtonList discount_type;
        protected global::DevExpress.Web.Bootstrap.BootstrapSpinEdit doc_ref_no;
        protected global::DevExpress.Web.ASPxHyperLink fund_name;
        protected global::DevExpress.Web.Bootstrap.BootstrapTextBox h_comp_id;
        protected global::DevExpress.Web.Bootstrap.BootstrapTextBox remarks;
        protected global::DevExpress.Web.Bootstrap.BootstrapTextBox tr_id;
        protected global::DevExpress.Web.ASPxHiddenField hf;
        protected global::DevExpress.Web.ASPxHiddenField hf_opt;
        protected global::DevExpress.Web.ASPxHiddenField hf_end_date;
        protected global::DevExpress.Web.ASPxHiddenField hf_tax_id;
        protected global::DevExpress.Web.ASPxHiddenField hf_tr_type;
        protected global::DevExpress.Web.ASPxHiddenField h_item_id;
    }
}
