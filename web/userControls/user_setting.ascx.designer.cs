public partial class userControls_user_setting
{
    protected global::DevExpress.Web.ASPxPageControl ASPxPageControl1;
}
