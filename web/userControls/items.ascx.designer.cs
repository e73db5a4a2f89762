public partial class userControls_items
{
    protected DevExpress.Web.Bootstrap.BootstrapCallbackPanel ASPxCallbackPanel1;
    protected DevExpress.Web.Bootstrap.BootstrapPopupControl popup;
    protected DevExpress.Web.Bootstrap.BootstrapCallbackPanel callbackPanel;
    protected System.Web.UI.WebControls.SqlDataSource SqlDataSource_unit2;
    protected DevExpress.Web.ASPxHiddenField hf;
    protected DevExpress.Web.Bootstrap.BootstrapGridView ASPxGridView4;
    protected System.Web.UI.WebControls.SqlDataSource SqlDataSource_unit_item;
    protected DevExpress.Web.Bootstrap.BootstrapPopupControl popup_add;
    protected DevExpress.Web.Bootstrap.BootstrapFormLayout Panel1;
    protected DevExpress.Web.Bootstrap.BootstrapGridView ASPxGridView2;
    protected DevExpress.Web.Bootstrap.BootstrapTextBox item_type_add;
    protected DevExpress.Web.Bootstrap.BootstrapButton btCancel;
    protected DevExpress.Web.Bootstrap.BootstrapButton btOK;
    protected DevExpress.Web.Bootstrap.BootstrapPopupControl ASPxPopupControl2;
    protected DevExpress.Web.ASPxPanel ASPxPanel1;
    protected DevExpress.Web.ASPxGridView ASPxGridView3;
    protected DevExpress.Web.ASPxTextBox unit_add;
    protected DevExpress.Web.ASPxButton ASPxButton1;
    protected DevExpress.Web.ASPxButton ASPxButton2;
    protected DevExpress.Web.Bootstrap.BootstrapComboBox ASPxComboBox1;
    protected userControls_fab1 fab1;
    protected DevExpress.Web.Bootstrap.BootstrapGridView ASPxGridView1;
    protected System.Web.UI.WebControls.SqlDataSource SqlDataSource_comps;
    protected System.Web.UI.WebControls.SqlDataSource SqlDataSource_item_type;
    protected System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
    protected System.Web.UI.WebControls.SqlDataSource SqlDataSource_unit;
}
