public partial class userControls_roles2
{
    protected global::DevExpress.Web.Bootstrap.BootstrapCallbackPanel ASPxCallbackPanel1;
    protected global::DevExpress.Web.Bootstrap.BootstrapPopupControl pcLogin;
    protected global::DevExpress.Web.ASPxPanel Panel1;
    protected global::DevExpress.Web.Bootstrap.BootstrapTextBox tbLogin;
    protected global::DevExpress.Web.Bootstrap.BootstrapButton btOK;
    protected global::DevExpress.Web.Bootstrap.BootstrapButton btCancel;
    protected global::DevExpress.Web.Bootstrap.BootstrapButton ASPxButton1;
    protected global::DevExpress.Web.Bootstrap.BootstrapRadioButtonList ASPxComboBox1;
    protected global::DevExpress.Web.Bootstrap.BootstrapGridView ASPxGridView1;
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource_roles;
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource_priv;
}
