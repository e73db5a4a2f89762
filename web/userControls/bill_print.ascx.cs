/*
 * Prints the transaction in session key p_tr_id with Print_pdf.GenerateInvoice and type 0, on the
 * first request only. Page_Load loads company and user from session and skips printing when
 * p_tr_id is null or empty. load_pdf reads system configuration entry "9" as a printer name into a
 * PrinterSettings object. It then generates the PDF only when configuration entry "10" equals "0".
 * Any other value returns without output.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DevExpress.Web;
using DevExpress.Web.Data;
using DevExpress.Web.Internal;

using System.Linq.Expressions;
using Microsoft.CSharp.RuntimeBinder;
using DevExpress.Export;
using DevExpress.XtraPrinting;

using System.Drawing.Printing;
using iTextSharp.text;
using iTextSharp.text.pdf;
using QRCoder;
using Microsoft.Win32;
using static QRCoder.PayloadGenerator;




public partial class userControls_bill_print : mohaseb.ControlBase
{
    private string comp_id = "0";
    private string user_id = "1";
    protected void Page_Load(object sender, EventArgs e)
    {

        reset_sessions_info();


        comp_id = Session["comp_id"].ToString();
        user_id = Session["user_id"].ToString();


        if (!IsPostBack)
        {
            reset_sessions_info();

            comp_id = Session["comp_id"].ToString();
            user_id = Session["user_id"].ToString();

            if (Session["p_tr_id"] == null || Session["p_tr_id"].ToString().Length == 0)
                return;



            load_pdf();


        }



    }


    private void load_pdf()
    {

        System.Drawing.Printing.PrinterSettings printerSettings = new System.Drawing.Printing.PrinterSettings();


        // The printer name comes from configuration entry "9" rather than from the request.
        String printerName = get_sys_conf("9");


        printerSettings.PrinterName = printerName;

        System.Drawing.Printing.PageSettings pageSettings =  new System.Drawing.Printing.PageSettings();


        // This is an exact string comparison, so a null result or a value such as " 0" takes the
        // no-output path.
        if (get_sys_conf("10") == "0")
        {

            Print_pdf pdf = new Print_pdf();
            // Type 0 separates this call from the other print controls, which pass 3, 4, 7 or the
            // session tr_type.
            pdf.GenerateInvoice(Session["p_tr_id"].ToString(), Session["comp_id"].ToString(), Session["user_id"].ToString(), 0, null);

            return;

        }

    }


 



    protected void Page_Unload(object sender, EventArgs e)
    {


    }


 



}
