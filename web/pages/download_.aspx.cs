using System;
using System.IO;
using System.Web;
using System.Web.UI;

// A file of ~/UploadFiles (an e-invoice's XML, named by fid in the bills list's link) sent as a download.
public class pages_download_ : PageBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        VerifyPermission(15);
        if (pageView == false)
            Response.Redirect("../Account/Login.aspx?url=" + Server.UrlEncode(Request.Url.AbsoluteUri));
        string file = Server.MapPath("~/UploadFiles/" + Path.GetFileName(Request.QueryString["fid"] ?? ""));
        if (!File.Exists(file))
        {
            Response.StatusCode = 404;
            Response.End();
            return;
        }
        Response.Clear();
        Response.ContentType = "application/xml";
        Response.AddHeader("Content-Disposition", "attachment; filename=" + Path.GetFileName(file));
        Response.TransmitFile(file);
        Response.End();
    }
}
