public partial class userControls_add_item
{
    protected DevExpress.Web.Bootstrap.BootstrapCallbackPanel ASPxCallbackPanel2;
    protected DevExpress.Web.Bootstrap.BootstrapPopupControl ASPxPopupControl2;
    protected DevExpress.Web.ASPxPanel ASPxPanel1;
    protected DevExpress.Web.ASPxHiddenField hf_comp_id;
    protected DevExpress.Web.Bootstrap.BootstrapTextBox acc_name_add;
    protected DevExpress.Web.Bootstrap.BootstrapComboBox acc_parent_add;
    protected DevExpress.Web.Bootstrap.BootstrapButton btn_add;
    protected System.Web.UI.WebControls.SqlDataSource SqlDataSource_item_type;
}
