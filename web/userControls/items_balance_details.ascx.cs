/*
 * Shows the movements of one item in ASPxGridView1, captioned with the item and branch names held
 * in Session, and sends the user from a chosen movement row to a page that edits it. Export
 * buttons use the item name as the file name. Listed numeric columns and total summaries are
 * formatted through format_number.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Data;
using DevExpress.Web;
using DB;
using DevExpress.Web.Bootstrap;

using System.Drawing.Imaging;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrintingLinks;


public partial class userControls_items_balance_details : mohaseb.ControlBase
{
    string comp_id = "0";
    string user_id = "1";
    string br_id = "0";

    protected void Page_Load(object sender, EventArgs e)
    {
        get_user_info();
 

        // The caption is set and the grid bound only on the first load, and only when an item name
        // is in Session; item_details_br_name must also be present, because ToString on null
        // throws.
        if (!IsPostBack && Session["item_details_name"] != null)
        {
            get_user_info();
            ASPxGridView1.Columns["title"].Caption=  "حركة الصنف :" + Session["item_details_name"].ToString() + "    (  "+Session["item_details_br_name"].ToString()+"   )";

            ASPxGridView1.DataBind();
        }
    }
    private void get_user_info()
    {
        reset_sessions_info();
        comp_id = Session["comp_id"].ToString();
        user_id = Session["user_id"].ToString();
        br_id = Session["br_id"].ToString();
    }

    protected void Page_Init(object sender, EventArgs e)
    {
        GridViewFeaturesHelper.SetupGlobalGridViewBehavior(ASPxGridView1, "", false);
    }
    protected void ASPxGridView1_ToolbarItemClick(object source, DevExpress.Web.Bootstrap.BootstrapGridViewToolbarItemClickEventArgs e)
    {
        // item_details_name is read before the switch, so it must be in Session even for the
        // redirect cases.
        string file_name_ = Session["item_details_name"].ToString();
        fun f;
        switch (e.Item.Name)
        {
            case "ExportToPDF":
                f = new fun();
                f.export_pdf(this, ASPxGridView1, file_name_);
                break;
            case "ExportToXLS":
                new fun().export_xls(ASPxGridView1, file_name_);
                break;
            case "ExportToXLSX":
                new fun().export_xlsx(ASPxGridView1, file_name_);

                break;
            case "Import":
                Response.Redirect("excel_import_account.aspx");
                break;
            // New sets daily_tr_id to an empty string before opening add_daily.aspx.
            case "New":
                Session["daily_tr_id"] = "";
                Response.Redirect("add_daily.aspx");
                break;
            case "Edit":
              


                Response.Redirect(get_tr_url(ASPxGridView1));
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Parameter "1" leaves through RedirectOnCallback, because Response.Redirect does not work
    /// during a grid callback.
    /// </summary>
    protected void ASPxGridView1_CustomCallback(object sender, DevExpress.Web.ASPxGridViewCustomCallbackEventArgs e)
    {
        if (e.Parameters.Length > 0 )
        {
            if(e.Parameters == "1")
            {
                 
                      ASPxWebControl.RedirectOnCallback(get_tr_url(ASPxGridView1));
                 
            
             }
        }
        
    }
    /// <summary>
    /// Picks an edit page from the focused row's tr_type and stores ids in Session: 1 or 2 go to
    /// add_bill.aspx with bill_tr_id, 3 to add_move.aspx with move_tr_id, and 4 to add_adj.aspx
    /// with adj_tr_id. For bill_id 15 and tr_type 3 it returns "add_move.aspx?t=3". A bill_id of
    /// zero or less, or any other type, returns an empty string. It throws when a row value is
    /// missing or not an integer.
    /// </summary>
    string get_tr_urlxxx()
    {
        string cmd_go = "";

        int bill_id = int.Parse(ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "bill_id").ToString());
        int tr_type = int.Parse(ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "tr_type").ToString());

        if (bill_id > 0 && ( tr_type == 1 || tr_type == 2))
        {
            Session["tr_type"] = tr_type;
            Session["bill_tr_id"] = bill_id;
            cmd_go = "add_bill.aspx?t=" + Session["tr_type"];
        }
        else
        {
            if (bill_id > 0 && tr_type == 3)
            {
                Session["tr_type"] = tr_type;
                Session["move_tr_id"] = bill_id;
                cmd_go = "add_move.aspx?t=" + Session["tr_type"];
            }
            else
            {
                if (bill_id > 0 && tr_type == 4)
                {
                    Session["tr_type"] = tr_type;
                    Session["adj_tr_id"] = bill_id;
                    cmd_go = "add_adj.aspx?t=" + Session["tr_type"];
                }
            }
        }
        return cmd_go;
    }


    /// <summary>
    /// Only the listed f-columns get format_number text; all others keep the grid's default
    /// display.
    /// </summary>
    protected void ASPxGridView1_CustomColumnDisplayText(object sender, DevExpress.Web.ASPxGridViewColumnDisplayTextEventArgs e)
    {
        if (e.Column.FieldName == "f4" 
            || e.Column.FieldName== "f8"
            || e.Column.FieldName == "f5"
            || e.Column.FieldName == "f9"
            || e.Column.FieldName == "f6"
            || e.Column.FieldName == "f10"
            || e.Column.FieldName == "f11"
            )
        {
            e.DisplayText = format_number(e.Value);
        }
    }
    /// <summary>
    /// Group summaries keep their default text; only total summaries go through format_number.
    /// </summary>
    protected void ASPxGridView1_SummaryDisplayText(object sender, ASPxGridViewSummaryDisplayTextEventArgs e)
    {
        if (e.IsTotalSummary)
        {
            e.Text = format_number(e.Value);
        }
    }
}
