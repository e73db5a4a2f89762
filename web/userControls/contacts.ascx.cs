/*
 * Shows a support contact text and handles licence activation. On first load, if the licence check
 * fails, the device identifier is shown in a label and the two activation buttons are revealed. A
 * callback with parameter "1" sends a subscription request with the identifier and the name and
 * phone typed into the popup. Parameter "2" asks for activation status. On success, it replaces
 * the hd_valid row for that identifier with encrypted end-date and confirmation values.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DevExpress.Web;
using DB;
using System.Security.Cryptography;
using mohaseb;

public partial class userControls_contacts : ControlBase
{

    protected void Page_Load(object sender, EventArgs e)
    {
        String msg = "للتواصل والدعم\r\n            " +
        "\r\n            يمكنك التواصل ((واتساب)) مع الإرقام التالية:-\r\n\r\n00967700000001\r\n00967700000002\r\n\r\nأو عبر البريد الإلكتروني\r\n\r\nsupport@contact.example\r\n\r\n";

        if (!IsPostBack)
        {
            ASPxLabel1.Text = msg;
            hide_activation();

        }
    }
    private void hide_activation()
    {
        fun d = define_db();
        if (!d.check_lisence())
        {
            d.read_imei();
            // Reads the static fun.imei right after read_imei has run on the instance.
            ASPxLabel2.Text = fun.imei;
            ASPxButton1.ClientVisible = true;
            ASPxButton2.ClientVisible = true;
        };
    }
    protected void ASPxCallbackPanel1_Callback(object sender, CallbackEventArgsBase e)
    {
        // An empty parameter leaves the panel unchanged.
        if (e.Parameter.Length > 0)
        {
            ASPxLabel_error.Text = "";
            fun d = define_db();
            if (e.Parameter == "1")
            {
                if (!d.check_internet())
                {
                    ASPxLabel_error.Text = "*تأكد من إتصالك بالإنترنت*";
                }
                if (d.send_request(fun.imei,cus_name_add.Text , cus_gsm_add.Text))
                {
                    ASPxLabel_error.Text = "*تم تسجيل طلبك بنجاح*";
                    return;
                }
                ASPxLabel_error.Text = "*لم يتم تسجيل الطلب*";
                return;
            }
            if (e.Parameter == "2")
            {

                if (!d.check_internet())
                {
                    ASPxLabel_error.Text = "*تأكد من إتصالك بالإنترنت*";
                }
                // Status "-1" gets the connectivity message, "0" gets the renewal message, and any
                // other value is treated as the end date to show and store.
                string ret = d.check_activation(fun.imei);
                if (ret == "-1")
                {
                    ASPxLabel_error.Text = "*تأكد من إتصالك بالإنترنت*";
                    return;
                }
                if (ret == "0")
                {
                    ASPxLabel_error.Text = "*تواصل مع فريق البرنامج لتجديد الإشتراك*";
                    return;
                }
                ASPxLabel_error.Text = "تم الإشتراك بنجاح حتى تاريخ :" + ret;
                string code = "SUCESS" + fun.imei;
                ASPxLabel_error.ForeColor = System.Drawing.Color.Blue;
                // Single quotes are doubled because the identifier goes straight into SQL string
                // literals; a null identifier becomes an empty string.
                string safe_imei = (fun.imei ?? "").Replace("'", "''");
                // Deleting before inserting removes any earlier rows for this identifier. f2 then
                // holds the encrypted end date and f3 the encrypted "SUCESS"+identifier code.
                d.excute_query("delete from hd_valid where f1='" + safe_imei + "'");
                d.excute_query(string.Format("insert into hd_valid(f1,f2,f3) values('{0}','{1}','{2}')", safe_imei, Encrypt.EncryptString(ret).Replace("'", "''"), Encrypt.EncryptString(code).Replace("'", "''")));
                // Re-runs the licence check against the new row. hide_activation only sets the
                // buttons visible when the check fails.
                hide_activation();

            }
        }
    }
    
}
