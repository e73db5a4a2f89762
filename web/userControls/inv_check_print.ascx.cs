/*
 * Prints a range of bills by calling Print_pdf.GenerateInvoice with type 7 and a dictionary of
 * named parameters. On the first request Page_Load requires both bounds, p_f_bill_no and
 * p_t_bill_no, to be non-empty. load_pdf then copies five session values into the dictionary and
 * passes the branch id where the other controls pass a transaction id.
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



public partial class userControls_inv_check_print : mohaseb.ControlBase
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

            if (Session["p_f_bill_no"] == null || Session["p_f_bill_no"].ToString().Length == 0)
                return;

            // Both bounds are needed. A range with only a start or only an end returns without
            // output.
            if (Session["p_t_bill_no"] == null || Session["p_t_bill_no"].ToString().Length == 0)
                return;


            load_pdf();


        }



    }


    private void load_pdf()
    {

        // Dictionary.Add throws on a duplicate key, and all five keys here are distinct. The bill
        // bounds drop their "p_" prefix: session p_f_bill_no is stored as f_bill_no.
        System.Collections.Generic.Dictionary<string, string> paramFields = new System.Collections.Generic.Dictionary<string, string>();

        // p_br_id, p_table and p_date are not checked in Page_Load, so a missing one throws
        // NullReferenceException here.
        paramFields.Add("p_br_id"
            ,Session["p_br_id"].ToString());

        paramFields.Add("p_table"
          , Session["p_table"].ToString());

        paramFields.Add("f_bill_no"
         , Session["p_f_bill_no"].ToString());



        paramFields.Add("t_bill_no"
         , Session["p_t_bill_no"].ToString());



        paramFields.Add("p_date"
        , Session["p_date"].ToString());



        Print_pdf pdf = new Print_pdf();
        // inv_print also passes type 7, but with null. The parameter dictionary is what turns this
        // into a range print keyed by branch.
        pdf.GenerateInvoice(Session["p_br_id"].ToString(), Session["comp_id"].ToString(), Session["user_id"].ToString(), 7, paramFields);

    }


}
