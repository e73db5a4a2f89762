public partial class userControls_roles
{
    protected global::DevExpress.Web.ASPxCallbackPanel ASPxCallbackPanel1;
    protected global::DevExpress.Web.ASPxPopupControl pcLogin;
    protected global::DevExpress.Web.ASPxPanel Panel1;
    protected global::DevExpress.Web.ASPxLabel lblUsername1;
    protected global::DevExpress.Web.ASPxTextBox tbLogin;
    protected global::DevExpress.Web.ASPxButton btCancel;
    protected global::DevExpress.Web.ASPxButton btOK;
    protected global::DevExpress.Web.ASPxRadioButtonList ASPxComboBox1;
    protected global::DevExpress.Web.ASPxButton ASPxButton1;
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource_roles;
    protected global::DevExpress.Web.ASPxGridView ASPxGridView1;
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
    protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource_priv;
}
