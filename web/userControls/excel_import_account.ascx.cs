using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using DevExpress.Web;
using Excel = Microsoft.Office.Interop.Excel;

public partial class userControls_excel_import_account : mohaseb.ControlBase
{
    string comp_id = "0", user_id = "1";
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

            create_table();
            ASPxGridView1.DataBind();
            ASPxGridView1.ClientVisible = false;
        }
    }

    /// <summary>
    /// The table create and the delete of this user's rows run in one transaction.
    /// </summary>
    private void create_table()
    {
        DB.fun new_fun = define_db();
        string new_query = "create table if not exists excel_log(id serial,f1 text,f2 text,f3 text,f4 text,f5 text,f6 text,f7 text,f8 text,user_id integer,error text)";
        string new_del = "delete from excel_log where user_id=" + user_id;
        new_fun.ExecuteTransaction(new string[] { new_query, new_del });
    }
    
    private const string UploadDirectory = "~/UploadFiles/";
    /// <summary>
    /// A random file name with the original extension keeps uploads with the same name apart. The
    /// callback data is name, URL and size in KB, joined by '|'.
    /// </summary>
    protected void ASPxUploadControl2_FileUploadComplete(object sender, FileUploadCompleteEventArgs e)
    {
        string fileExtension = Path.GetExtension(e.UploadedFile.FileName);
        string fileName = Path.ChangeExtension(Path.GetRandomFileName(), fileExtension);
        string savePath = UploadDirectory + fileName;
        string fullPath = MapPath(savePath);
        e.UploadedFile.SaveAs(fullPath);

        string fileNameOnly = e.UploadedFile.FileName;
        string returnUrl = ResolveClientUrl(savePath);
        // Integer division: 1500 bytes shows as 1 KB, and anything under 1024 bytes shows as 0 KB.
        long size = e.UploadedFile.ContentLength / 1024;
        string sizeString = size.ToString() + " KB";
        e.CallbackData = fileNameOnly + "|" + returnUrl + "|" + sizeString;

        process_data(fullPath);
    }


    /// <summary>
    /// Loads the first sheet into excel_log for the current user and replaces that user's earlier
    /// rows. Row 1 is the header, and at most six columns are read.
    /// </summary>
    private void process_data(string file_name)
    {
        reset_sessions_info();

        comp_id = Session["comp_id"].ToString();
        user_id = Session["user_id"].ToString();

        Excel.Application oXL;

        oXL = new Excel.Application();
        if (oXL != null)
        {
            Excel._Workbook oWB = null;
            Excel._Worksheet oSheet;
            Excel.Range oRng;

            try
            {
                // Opened read-only with links not updated.
                oWB = oXL.Workbooks.Open(file_name, 0, true, 5, "", "", true, Excel.XlPlatform.xlWindows, "\t", false, false, 0, true, 1, 0);
                oSheet = (Excel.Worksheet)oWB.Sheets[1];
                oRng = oSheet.UsedRange;

                int rw = oRng.Rows.Count;
                // cl is at most 6, so the cell loop fills indices 0 to 5 and never reaches the
                // user id in slot 6.
                int cl = Math.Min(oRng.Columns.Count, 6);
                DB.fun new_fun = define_db();
                new_fun.excute_query_update_del("delete from excel_log where user_id=" + user_id);
                for (int i = 2; i <= rw; i++)
                {
                    string[] a = new string[7];
                    // f4 and f5 default to "0" only when the sheet has fewer columns; a cell that
                    // is read overwrites them, even with "".
                    a[3] = "0";
                    a[4] = "0";
                    a[6] = user_id;
                    for (int j = 1; j <= cl; j++)
                    {
                        Excel.Range cell1 = oSheet.Cells[i, j] as Excel.Range;
                        // An empty cell gives a null Value, which becomes "". Quotes are doubled
                        // for the quoted SQL literal.
                        String s = (Convert.ToString(cell1.Value) ?? "").Trim();
                        a[j-1] = s.Replace("'", "''");

                    }
                    // user_id goes in unquoted here, unlike the other values.
                    string strQuery = @"insert into excel_log(f1,f2,f3,f4,f5,f6,user_id) values('{0}',
                '{1}','{2}','{3}','{4}','{5}',{6})";
                    strQuery = string.Format(strQuery, a);
                    new_fun.excute_query_update_del(strQuery);

                }
            }
            finally
            {
                // Close and Quit run even when reading throws.
                if (oWB != null)
                    oWB.Close(Type.Missing, Type.Missing, Type.Missing);
                oXL.Quit();
            }
        }
    }


    /// <summary>
    /// Parameter "1" runs validate_excel_account, and "0" means success. The redirect to
    /// add_account_tree.aspx needs at least one staged row. Any other result rebinds the grid and
    /// sets cpFailure.
    /// </summary>
    protected void ASPxGridView1_CustomCallback(object sender, ASPxGridViewCustomCallbackEventArgs e)
    {
        DB.fun new_fun = define_db();
        if (e.Parameters.Length > 0 && e.Parameters.Equals("1"))
        {
            if (new_fun.excute_query("select validate_excel_account(" + comp_id + "," + user_id + ")").Equals("0"))
            {
                if (new_fun.excute_query(" select count(*) from excel_log where user_id=" + Session["user_id"].ToString()) != "0")
                {
                    ASPxGridView.RedirectOnCallback("add_account_tree.aspx");
                }
            }
            else
            {
                ASPxGridView1.DataBind();
                ASPxGridView1.JSProperties["cpFailure"] = true;
            }
        }
    }
    protected void ASPxButton1_Command(object sender, CommandEventArgs e)
    {
        Response.Redirect("~/UploadFiles/Account_Sample.xlsx");
    }
}
