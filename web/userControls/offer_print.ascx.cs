/*
 * Prints the record whose id is in session key offer_tr_id through Print_pdf.GenerateInvoice, on
 * the first request only. The type comes from session tr_type rather than a constant. offer_list
 * writes both keys before signalling print_offer.aspx. Page_Load refreshes company and user ids
 * and returns when offer_tr_id is null or empty, which includes the empty id stored by the list's
 * New action.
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



public partial class userControls_offer_print : mohaseb.ControlBase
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

            if (Session["offer_tr_id"] == null || Session["offer_tr_id"].ToString().Length == 0)
                return;

             
           
                    load_pdf();
 
        }



    }


    private void load_pdf()
    {

        // The id is read once into tr_id and passed unchanged.
        string tr_id = Session["offer_tr_id"].ToString();

        Print_pdf pdf = new Print_pdf();
        // tr_type must be a numeric string such as "8". A null value throws NullReferenceException
        // and non-digits throw FormatException in int.Parse.
        pdf.GenerateInvoice(tr_id, Session["comp_id"].ToString(), Session["user_id"].ToString(), int.Parse(Session["tr_type"].ToString()), null);

    }








}
