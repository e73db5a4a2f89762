public partial class userControls_contacts
{
    protected DevExpress.Web.ASPxCallbackPanel ASPxCallbackPanel1;
    protected DevExpress.Web.ASPxLabel ASPxLabel_error;
    protected DevExpress.Web.ASPxLabel ASPxLabel1;
    protected DevExpress.Web.ASPxLabel ASPxLabel2;
    protected DevExpress.Web.Bootstrap.BootstrapButton ASPxButton1;
    protected DevExpress.Web.Bootstrap.BootstrapButton ASPxButton2;
    protected DevExpress.Web.ASPxPopupControl popup_add;
    protected DevExpress.Web.ASPxPanel Panel1;
    protected DevExpress.Web.ASPxTextBox cus_name_add;
    protected DevExpress.Web.ASPxTextBox cus_gsm_add;
    protected DevExpress.Web.ASPxButton btOK;
    protected DevExpress.Web.ASPxButton btCancel;
}
