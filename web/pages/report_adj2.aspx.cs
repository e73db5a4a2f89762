/*
 * Report page for the adj2 list control. The permission it requires depends on the t query value,
 * and on mobile browsers it also swaps in the Main2 master page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;


public class pages_report_adj2 : PageBase
{
    protected userControls_adj2_list uc_test;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // t="21" requires permission 28, any other t requires 29, and a missing t defaults to
            // 28.
            if (Request.QueryString["t"] != null)
            {
                if (Request.QueryString["t"] == "21")
                {
                    VerifyPermission(28);
                }
                else
                {
                    VerifyPermission(29);
                }
            }
            else
                VerifyPermission(28);

            if (pageView == false)
                Response.Redirect("../Account/Login.aspx?url=" + Server.UrlEncode(Request.Url.AbsoluteUri));

        }
    }
    protected void Page_PreInit(Object sender, EventArgs e)
    {
        Session["mobile"] = null;
        if (Request.Browser.IsMobileDevice == true)
        {
            // MasterPageFile can only be changed during PreInit, so the swap must happen here,
            // before the master is applied.
            Page.MasterPageFile = "~/Main2.Master";
            Session["mobile"] = "1";
        }
    }
}
