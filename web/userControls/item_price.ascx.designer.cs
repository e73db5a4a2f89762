public partial class userControls_item_price
{
    protected global::DevExpress.Web.Bootstrap.BootstrapCallbackPanel ASPxCallbackPanel1;
    protected global::DevExpress.Web.Bootstrap.BootstrapPopupControl popup;
    protected global::DevExpress.Web.Bootstrap.BootstrapCallbackPanel callbackPanel;
    protected global::DevExpress.Web.ASPxHiddenField hf;
    protected global::DevExpress.Web.Bootstrap.BootstrapGridView ASPxGridView4;
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource_unit_item;
    protected global::DevExpress.Web.ASPxGridViewExporter Exporter;
    protected global::DevExpress.Web.Bootstrap.BootstrapComboBox ASPxComboBox1;
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource_comps;
    protected global::userControls_fab1 fab1;
    protected global::DevExpress.Web.Bootstrap.BootstrapGridView ASPxGridView1;
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource_items;
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource_currency;
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource_units;
}
