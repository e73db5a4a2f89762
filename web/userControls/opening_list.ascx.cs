/*
 * Lists opening-balance transactions in a DevExpress grid and routes export, add, edit and print
 * actions. The permission check runs on every load. The first load also sets toolbar visibility,
 * binds and titles the page. Edit and the "1" callback copy the focused row's id into session
 * opening_tr_id. They also copy ten fields as an object array into tr_row for add_open_tr.aspx.
 * New clears both keys.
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

using System.Linq.Expressions;
using Microsoft.CSharp.RuntimeBinder;
using DevExpress.Export;
using DevExpress.XtraPrinting;



public partial class userControls_opening_list : mohaseb.ControlBase
{


    protected void Page_Load(object sender, EventArgs e)
    {
        reset_sessions_info();
        // This check runs before the IsPostBack branch, so postbacks and callbacks are checked
        // too.
        VerifyPermission(Permissions.TransactionsOpening);

        

        if (!IsPostBack)
        {

            reset_sessions_info();

            VerifyPermission(Permissions.TransactionsOpening);


            // The flags are read after the repeated permission check. ClientVisible hides the
            // buttons only in the browser.
            ASPxGridView1.Toolbars.FindByName("toolbar").Items.FindByName("New").ClientVisible = pageAdd;
            ASPxGridView1.Toolbars.FindByName("toolbar").Items.FindByName("Edit").ClientVisible = pageEdit;
            ASPxGridView1.Toolbars.FindByName("toolbar").Items.FindByName("Delete").ClientVisible = pageDelete;



            ASPxGridView1.DataBind();
            this.Page.Title = "رصيد إفتتاحي";



        }
    }

    protected void Page_Init(object sender, EventArgs e)
    {
        GridViewFeaturesHelper.SetupGlobalGridViewBehavior(ASPxGridView1,"" , false);
    }


    protected void Grid_ToolbarItemClick(object source, ASPxGridToolbarItemClickEventArgs e)
    {

        // Unlike offer_list, the export heading is a fixed opening-balance title, not a column
        // caption.
        string heading = "رصيد افتتاحي";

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

                // New sets an empty id and a null tr_row, so no earlier edit's row carries over
                // into the add page.
                Session["opening_tr_id"] = "";
                Session["tr_row"] = null;
                Response.Redirect("add_open_tr.aspx");

                break;

            case "Edit":

                // ToString() is called directly, so a focused row with a non-null id is required.
                // With no focused row this throws.
                Session["opening_tr_id"] = ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, new string[] { "id" }).ToString();
                // The array's order follows these keys, so index 0 is id and index 9 is cc_name.
                // Reordering the keys shifts the meaning of every index that readers of tr_row
                // use.
                string[] keys = new string[] { "id", "b_id", "cus_name", "date_", "cr_amount", "db_amount", "remarks", "curr_name", "fund_name", "cc_name" };
                Session["tr_row"] = ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, keys) as object[]; ;
                Response.Redirect("add_open_tr.aspx");
                break;

            case "Print":
                // Print only records the id. It sets no redirect flag, unlike the Print action in
                // offer_list.
                Session["opening_tr_id"] = ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, new string[] { "id" }).ToString();
                break;




        }
    }




    /// <summary>
    /// Parameter "1" mirrors Edit but redirects through cp_redirect and cp_redirect_url, because a
    /// Response.Redirect cannot navigate during a grid callback.
    /// </summary>
    protected void ASPxGridView1_CustomCallback(object sender, ASPxGridViewCustomCallbackEventArgs e)
    {
        if (e.Parameters.Length > 0 && e.Parameters == "1")
        {
            Session["opening_tr_id"] = ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, new string[] { "id" }).ToString();
            string[] keys = new string[] { "id", "b_id", "cus_name", "date_", "cr_amount", "db_amount", "remarks", "curr_name", "fund_name", "cc_name" };
            Session["tr_row"] = ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, keys) as object[];
            ASPxGridView1.JSProperties["cp_redirect"] = true;
            ASPxGridView1.JSProperties["cp_redirect_url"] = "add_open_tr.aspx";
        }
    }


    protected void ASPxGridView1_CustomColumnDisplayText(object sender, ASPxGridViewColumnDisplayTextEventArgs e)
    {

        // Both debit and credit amounts go through format_number. Other columns keep the grid's
        // default text.
        if (e.Column.FieldName == "cr_amount" || e.Column.FieldName=="db_amount")
        {
            e.DisplayText = format_number(e.Value);
        }
    }

 


}
