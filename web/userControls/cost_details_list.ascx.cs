/*
 * Shows a cost-centre statement grid grouped by currency, filtered by a date range and by a cost
 * centre chosen in a combo box. Each date editor and the combo box is obtained through its own
 * Load handler, which stores it in a field for bind_gv and print_bill. bind_gv writes the dates
 * into the data source's select parameters, using "%" when empty, and rebinds on every request.
 * The cost-centre id and name travel in session keys, taken from the query string on first load or
 * from the combo box on callback. Group summaries net credit against debit, and the focused row's
 * bill fields decide which entry page opens.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DevExpress.Web;
using System.Data;
using DevExpress.Data;
using DB;
using mohaseb;

public partial class userControls_cost_details_list : ControlBase
{
    /// <summary>
    /// Defaults that get_user_info overwrites from the session on every load.
    /// </summary>
    string comp_id = "0";
    string user_id ="1";
    string br_id = "0";
 
    /// <summary>
    /// Running totals shared across the CustomSummaryCalculate calls for one group; reset at each
    /// group's Start step.
    /// </summary>
    decimal totalSumCredit;
    decimal totalSumDebit;

    protected void Page_Load(object sender, EventArgs e)
    {
        get_user_info();
        if (!IsPostBack)
        {
            get_user_info();
       
            ApplyGroup(0);
            // Both id and name must be present. An id of "-" is stored as "0".
            if (Request.QueryString["id"] != null && Request.QueryString["name"] != null)
            {
                Session["cost_details_name"] = Request.QueryString["name"];
                Session["cost_details_id"] = Request.QueryString["id"] == "-"? "0": Request.QueryString["id"];
            }

            // Without a stored name, the first load returns before bind_gv, so the grid is not
            // bound on that request.
            if (Session["cost_details_name"] == null)
            {
                return;
            }
            ASPxGridView1.Columns["title"].Caption = "كشف مركز التكلفة :  " + Session["cost_details_name"].ToString();
            this.Page.Title = "كشف مركز التكلفة";

        }
        bind_gv();
    
    }
    public string GenerateFooter()
    {

        string phone = get_sys_conf("12");
        return phone;
    }

    /// <summary>
    /// BeginUpdate and EndUpdate apply the sort clearing and grouping as one layout change; the
    /// finally block makes sure EndUpdate runs even if grouping throws. Index 0 groups by
    /// curr_name; any other index only clears sorting. ExpandAll runs after EndUpdate so the new
    /// groups open.
    /// </summary>
    void ApplyGroup(int layoutIndex)
    {

        ASPxGridView1.BeginUpdate();
        try
        {
            ASPxGridView1.ClearSort();
            if (layoutIndex == 0)
                ASPxGridView1.GroupBy(ASPxGridView1.Columns["curr_name"]);
           
        }
        finally
        {
            ASPxGridView1.EndUpdate();
        }
        ASPxGridView1.ExpandAll();
    }
 

    void bind_gv()
    {
     
        // A date editor that has not been captured yet, or one with empty text, becomes "%".
        // get_header skips that same value.
        SqlDataSource1.SelectParameters["f_date"].DefaultValue = f_date_ == null || f_date_.Text.Length == 0 ? "%" : f_date_.Text;
        SqlDataSource1.SelectParameters["t_date"].DefaultValue = t_date_ == null || t_date_.Text.Length == 0 ? "%" : t_date_.Text;
        ApplyGroup(0);

        // The caption uses the combo text, or ":" when the combo box has not been captured.
        if (f_date_ != null && t_date_ != null)
            ASPxGridView1.Columns["title"].Caption = get_header( "حركة مركز التكلفة    " +(inp_cus_name == null ? ":" : inp_cus_name.Text)+" : ",f_date_.Text, t_date_.Text);

        SqlDataSource1.DataBind();
        ASPxGridView1.DataBind();
        ASPxGridView1.ExpandAll();
    }
    /// <summary>
    /// Appends a "from" clause and a "to" clause only for dates that are non-empty and not "%". For
    /// example, an empty from-date with a set to-date yields the name plus only the "to" clause.
    /// </summary>
    string get_header(string name_, string f_date_, string t_date_)
    {
        string header = name_;
        if (f_date_.Length > 0 && f_date_ != "%")
        {
            header += " من تاريخ " + f_date_;
        }
        if (t_date_.Length > 0 && t_date_ != "%")
        {
            header += " إلى تاريخ " + t_date_;
        }
        return header;
    }
    
    /// <summary>
    /// Runs from the combo box's Load handler so the combo shows the session's cost-centre name;
    /// does nothing if either the name or the combo is missing.
    /// </summary>
    void fetch_cus_name()
    {
        if (Session["cost_details_name"] != null)
        {
            if (inp_cus_name != null)
            {
                inp_cus_name.Text = Session["cost_details_name"].ToString();
            }
        }
    }

  
    
    void get_user_info()
    {
        reset_sessions_info();
        comp_id = Session["comp_id"].ToString();
        user_id = Session["user_id"].ToString();
        br_id = Session["br_id"].ToString();

    }
   
    protected void ASPxGridView1_ToolbarItemClick(object source, DevExpress.Web.Bootstrap.BootstrapGridViewToolbarItemClickEventArgs e)
    {
        // The combo box text becomes the title of every export.
        string cust_name = inp_cus_name.Text;
        switch (e.Item.Name)
        {

            case "ExportToPDF":
                {
                    DB.fun f = new fun();
                    f.export_pdf(this, ASPxGridView1, cust_name);
                    break;
                }

            case "ExportToXLS":
                {
                    fun f = new fun();
                    f.export_xls(ASPxGridView1, cust_name);
                    break;
                }
            case "ExportToXLSX":
                {
                    fun f = new fun();
                    f.export_xlsx(ASPxGridView1, cust_name);
                    break;
                }
            case "Import":
                {
                    Response.Redirect("excel_import_account.aspx");
                    break;
                }
            case "Edit":
                {
                    // get_tr_url picks the entry page from the focused row.
                    string tr_url = get_tr_url();

                  
                    Response.Redirect(tr_url);
                    break;
                }
            case "Refresh":
                {

                    bind_gv();
                    break;
                }

            default:
                break;
        }
    }

    /// <summary>
    /// Group values arrive from CustomSummaryCalculate as credit minus debit. A negative total gets
    /// the first label, and zero or positive gets the second. For example, -150 shows the first
    /// label with format_number(-150).
    /// </summary>
    protected void ASPxGridView1_SummaryDisplayText(object sender, ASPxGridViewSummaryDisplayTextEventArgs e)
    {
        if (e.IsGroupSummary)
        {
            double tot_value = double.Parse(e.Value.ToString());
            string dc_type = "";
            if (tot_value < 0)
            {
                dc_type = "دائن";
            }
            else
            {
                dc_type = "مدين";
            }
            e.Text = "  ( " + dc_type + " " + format_number(e.Value) + "  )  ";
        }
    }
 
    /// <summary>
    /// Start zeroes both totals, Calculate adds each row's cr and db, and Finalize stores credit
    /// minus debit. For example, rows (cr 100, db 0) and (cr 0, db 250) give 100 - 250 = -150.
    /// </summary>
    protected void ASPxGridView1_CustomSummaryCalculate(object sender, CustomSummaryEventArgs e)
    {
        if (e.IsGroupSummary)
        {
            if (e.SummaryProcess == CustomSummaryProcess.Start)
            {
                totalSumCredit = 0;
                totalSumDebit = 0;
            }
            if(e.SummaryProcess == CustomSummaryProcess.Calculate)
            {
                totalSumCredit += System.Convert.ToDecimal(e.GetValue("cr"));
                totalSumDebit += System.Convert.ToDecimal(e.GetValue("db"));
            }
            if(e.SummaryProcess == CustomSummaryProcess.Finalize)
            {
                
                e.TotalValue = totalSumCredit- totalSumDebit;
            }
        }
    }
   
    /// <summary>
    /// Uses the focused row's bill_id and bill_tr_type. A positive id with type 1 or 2 opens a
    /// bill, and a positive id with type 4 an adjustment. An id of -3 opens a document and -2 a
    /// daily entry, both by org_p_id. An id of -1 opens an opening entry looked up by p_id. Any
    /// other combination returns an empty string. Each branch stores in session the ids the target
    /// page reads.
    /// </summary>
    string get_tr_url()
    {
        string tr_url = "";
        int bill_id = System.Convert.ToInt32(ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "bill_id"));
        int bill_type = System.Convert.ToInt32(ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "bill_tr_type"));

        if ((bill_id > 0) && (bill_type == 1 || bill_type == 2))
        {
            Session["tr_type"] = bill_type;
            Session["bill_tr_id"] = bill_id;
            tr_url = "add_bill.aspx?t=" + Session["tr_type"]?.ToString();

        }
        else if (bill_id > 0 && bill_type == 4)
        {
            Session["tr_type"] = bill_type;
            Session["adj_tr_id"] = bill_id;
            tr_url = "add_adj.aspx?t=" + Session["tr_type"]?.ToString();

        }
        else if (bill_id == -3)
        {
            Session["tr_type"] = ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "bill_tr_type").ToString();
            Session["doc_tr_id"] = ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "org_p_id").ToString();
            tr_url = "add_doc.aspx?t=" + Session["tr_type"]?.ToString();

        }
        else if (bill_id == -2)
        {

            // tr_type is not set in this branch, so the URL carries whatever tr_type the session
            // already holds.
            Session["daily_tr_id"] = ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "org_p_id").ToString();
            tr_url = "add_daily.aspx?t=" + Session["tr_type"]?.ToString();

        }
        else if (bill_id == -1)
        {
            fun db = define_db();
            System.Data.DataTable dt = db.get_cc_open_tr(ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "p_id").ToString(), Session["comp_id"].ToString());
            if (dt.Rows.Count > 0)
            {
                // Passes the first matching row's values to add_open_tr.aspx; with no rows, the
                // URL stays empty.
                Session["tr_row"] = dt.Rows[0].ItemArray;
               tr_url = "add_open_tr.aspx";
            }

        }
        return tr_url;
    }
    protected void ASPxGridView1_CustomCallback(object sender, ASPxGridViewCustomCallbackEventArgs e)
    {
        if (e.Parameters.Length > 0)
        {
            if (e.Parameters == "1")
            {
                string tr_url = get_tr_url();
                // RedirectOnCallback is used because this runs inside a grid callback rather than
                // a full postback.
                ASPxWebControl.RedirectOnCallback(tr_url);
           
            }
        }
    }
    protected void ASPxGridView1_CustomColumnDisplayText(object sender, ASPxGridViewColumnDisplayTextEventArgs e)
    {
        if (e.Column.FieldName == "cr" || e.Column.FieldName == "db" || e.Column.FieldName=="bal")
        {
            // Formats credit, debit and balance values through format_number.
            e.DisplayText = format_number(e.Value);
        }

    }


    protected void f_date__Load(object sender, EventArgs e)
    {
        f_date_ = sender as DevExpress.Web.ASPxDateEdit;
    }

    protected void t_date_Load(object sender, EventArgs e)
    {
        t_date_ = sender as DevExpress.Web.ASPxDateEdit;
    }
    protected void cus_name_Load(object sender, EventArgs e)
    {
        inp_cus_name = sender as DevExpress.Web.ASPxComboBox;
        // Fills the combo box from the session as soon as it is captured.
        fetch_cus_name(); 
    }


    protected void inp_cus_name__SelectedIndexChanged(object sender, EventArgs e)
    {
    }
         

    /// <summary>
    /// Each stays null until its Load handler runs; bind_gv treats null as no filter.
    /// </summary>
    DevExpress.Web.ASPxDateEdit f_date_;
    DevExpress.Web.ASPxDateEdit t_date_;
    DevExpress.Web.ASPxComboBox inp_cus_name;


     protected void ASPxCallbackPanel1_Callback(object sender, CallbackEventArgsBase e)
    {
        if (e.Parameter.Length > 0)
        {
            if (e.Parameter == "100")
            {

                // Parameter "100" makes the combo box value the current cost centre and rebinds;
                // "200" prepares printing.
                Session["cost_details_id"] = inp_cus_name.Value; 
                bind_gv();

            }
            if (e.Parameter == "200")
            {
                print_bill();
            }
      
        }
    }
     void print_bill()
    {

        // Takes the combo box value first. If it is missing or not numeric and a session id
        // exists, it falls back to cost_details_id.
        Session["inp_cost_id"] = inp_cus_name.Value;
        if ((Session["inp_cost_id"] == null || !is_number(Session["inp_cost_id"].ToString())) && Session["cost_details_id"] != null)
        {
            Session["inp_cost_id"] = Session["cost_details_id"];

        }
        Session["inp_cost_name"] = inp_cus_name.Text ;
        // Empty dates become "%", as in bind_gv.
        Session["inp_f_date"] = f_date_.Text.Length == 0 ? "%" : f_date_.Text;
        Session["inp_t_date"] = t_date_.Text.Length == 0 ? "%" : t_date_.Text;

        if (Session["inp_cost_id"] == null)
        {
            return;
        }
        // Only when an id is set does it send cp_redirect and cp_redirect_url to the client-side
        // callback handler, naming print_cost.aspx.
        ASPxCallbackPanel1.JSProperties["cp_redirect"] = true;
        ASPxCallbackPanel1.JSProperties["cp_redirect_url"] = "print_cost.aspx";

    }
   

}
