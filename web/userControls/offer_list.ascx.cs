/*
 * Lists records of one transaction type, taken from query string "t", in a DevExpress grid with
 * export, add, edit, print and delete actions. Page_Load stores the type in session tr_type,
 * checks permission and sets the captions. Toolbar clicks and the "1" callback put the focused row
 * id into session offer_tr_id and redirect to add_offer.aspx or signal print_offer.aspx.
 * offer_print later reads offer_tr_id and tr_type. Deleting runs two SQL deletes in one
 * transaction, scoped by company, type and user.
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
using DevExpress.Web.Bootstrap;

using System.Linq;
using System.Linq.Expressions;
using Microsoft.CSharp.RuntimeBinder;
using DevExpress.Export;
using DevExpress.XtraPrinting;

using System.Drawing.Printing;


using System.Data.SqlClient;

using System.Security.Cryptography;


using System.Net.Http;
using System.Security.Cryptography.X509Certificates;



public partial class userControls_offer_list : mohaseb.ControlBase
{


    /// <summary>
    /// The query string key "t" must be present. Each .ToString() on it throws
    /// NullReferenceException when it is absent.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        reset_sessions_info();


        if (!IsPostBack)
        {

            reset_sessions_info();
            
            // tr_type is stored before any action so that the delete, edit and print paths all see
            // the current list's type.
            Session["tr_type"] = Request.QueryString["t"].ToString();
            VerifyPermission(13);


            // The pageAdd, pageEdit and pageDelete flags are read after VerifyPermission(13).
            // ClientVisible only hides the buttons in the browser.
            ASPxGridView1.Toolbars.FindByName("toolbar").Items.FindByName("New").ClientVisible = pageAdd;
            ASPxGridView1.Toolbars.FindByName("toolbar").Items.FindByName("Edit").ClientVisible = pageEdit;
            ASPxGridView1.Toolbars.FindByName("toolbar").Items.FindByName("Delete").ClientVisible = pageDelete;


            // t = "8" shows "add price offer". Every other value, including "9", shows "add
            // purchase request".
            ASPxGridView1.Toolbars.FindByName("toolbar").Items.FindByName("New").Text = Request.QueryString["t"] == "8" ? "إضافة عرض سعر" : "إضافة طلب شراء";

            ASPxGridView1.DataBind();
            this.Page.Title = "عرض سعر";
            // Column 0's caption is the export heading used by Grid_ToolbarItemClick.
            ASPxGridView1.Columns[0].Caption = Request.QueryString["t"] == "8" ? "عروض الأسعار" : "طلبات الشراء";


            // The title set first stays for every t other than "8" or "9". For example, t = "5"
            // keeps the price-offer title.
            if ((Request.QueryString["t"] != null) && (Request.QueryString["t"] == "8"))
            {
                this.Page.Title = "عرض سعر";
            }
            else if ((Request.QueryString["t"] != null) && (Request.QueryString["t"] == "9"))
            {
                this.Page.Title = "طلب شراء";
            }

        }


    }

    /// <summary>
    /// Page_Init runs before Page_Load, so the shared grid behavior is in place before binding.
    /// opening_list passes false as the last argument.
    /// </summary>
    protected void Page_Init(object sender, EventArgs e)
    {
        GridViewFeaturesHelper.SetupGlobalGridViewBehavior(ASPxGridView1, "", true);
    }


    protected void Grid_ToolbarItemClick(object source, ASPxGridToolbarItemClickEventArgs e)
    {

        // The heading is taken from the caption, so exported files get the price-offer or
        // purchase-request title set in Page_Load.
        string heading = ASPxGridView1.Columns[0].Caption;

        switch (e.Item.Name)
        {
            case "ExportToPDF":
                {


                    DB.fun f = new DB.fun();
                    f.export_pdf(this, ASPxGridView1, heading);


                    break;
                }
            case "ExportToXLS":
                {


                    DB.fun f = new DB.fun();
                    f.export_xls(ASPxGridView1, heading);


                    break;
                }
            case "ExportToXLSX":
                {

                    DB.fun f = new DB.fun();
                    f.export_xlsx(ASPxGridView1, heading);



                    break;
                }

            case "New":

                // An empty id is stored rather than null. Every print control here treats an empty
                // id the same as a missing one.
                Session["offer_tr_id"] = "";
                Session["tr_type"] = Request.QueryString["t"].ToString();
                Response.Redirect("add_offer.aspx?t=" + Request.QueryString["t"].ToString());

                break;

            case "Edit":

                // Convert.ToString returns "" for a null value, so edit with no focused row stores
                // an empty id instead of throwing.
                Session["offer_tr_id"] = Convert.ToString(ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, new string[] { "id" }));
                Session["tr_type"] = Request.QueryString["t"].ToString();
                Response.Redirect("add_offer.aspx?t=" + Request.QueryString["t"].ToString());
                break;

            case "Print":
                Session["offer_tr_id"] = Convert.ToString(ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, new string[] { "id" }));
                Session["tr_type"] = Request.QueryString["t"].ToString();

                // No server redirect happens here. The JSProperties pass the flag and URL to the
                // client, and offer_print then reads offer_tr_id and tr_type.
                ASPxGridView1.JSProperties["cp_redirect"] = true;
                ASPxGridView1.JSProperties["cp_redirect_url"] = "print_offer.aspx";

                break;


        }



    }



    /// <summary>
    /// Only the parameter "1" acts. It stores the focused row like Edit, then uses
    /// RedirectOnCallback, because a plain Response.Redirect cannot navigate during a grid
    /// callback.
    /// </summary>
    protected void ASPxGridView1_CustomCallback(object sender, ASPxGridViewCustomCallbackEventArgs e)
    {
        if (e.Parameters.Length > 0 && e.Parameters == "1")
        {
            Session["offer_tr_id"] = Convert.ToString(ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, new string[] { "id" }));
            Session["tr_type"] = Request.QueryString["t"].ToString();
            ASPxWebControl.RedirectOnCallback("add_offer.aspx?t=" + Request.QueryString["t"].ToString());

        }
    }

    /// <summary>
    /// Removes a record and its transaction lines. Both statements check company, tr_type and
    /// check_user, so rows of another company, type or failing user are left untouched.
    /// </summary>
    protected void ASPxGridView1_RowDeleting(object sender, ASPxDataDeletingEventArgs e)
    {
        DB.fun f = define_db();

        // Only slots 0, 6, 9 and 10 are filled, matching the {0}, {6}, {9} and {10} placeholders.
        // For example, id 42, tr_type "8", user 5 and company 1 give bill_id=42, comp_id='1',
        // tr_type=8 and check_user(b.r_user_id,5). A null tr_type converts to 0.
        object[] values = new object[11];
        values[0] = Convert.ToInt64(e.Keys["id"]);
        values[6] = Convert.ToInt64(Session["tr_type"]);
        values[9] = Session["user_id"];
        values[10] = Session["comp_id"];

        // The child rows in bill_transactions2 are removed first, through an exists-join on their
        // parent in bills2.
        string sql = string.Format(@"delete from bill_transactions2 
where bill_id={0} and exists(select 1 from bills2 b where b.id=bill_transactions2.bill_id and b.comp_id='{10}' and b.tr_type={6} and check_user(b.r_user_id,{9}))
", values);


        string sql1 = string.Format(@"delete from bills2 
where id={0} and comp_id='{10}'  and tr_type={6} and check_user(r_user_id,{9})
", values);


        // Both statements go through ExecuteTransaction together, with children first.
        int res = f.ExecuteTransaction(new string[] { sql, sql1 });

        if (res > 0)
        {
            // A positive result cancels the grid's own delete, because these statements already
            // ran. Zero or less lets the grid's default deletion proceed.
            e.Cancel = true;
        }

    }


    protected void ASPxGridView1_CustomColumnDisplayText(object sender, ASPxGridViewColumnDisplayTextEventArgs e)
    {


        // Only the amount column is reformatted. Other columns keep the grid's default text.
        if (e.Column.FieldName == "amount")
        {
            e.DisplayText = format_number(e.Value);
        }


    }






}
