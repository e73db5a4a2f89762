/*
 * Lists bills in a DevExpress grid whose kind comes from the query-string value t ("1" for sales,
 * otherwise purchases), checking permissions on every request and showing toolbar buttons based on
 * the user's rights and system setting 18. Toolbar clicks export the grid, open add_bill.aspx for
 * new or edited bills through the Session key bill_tr_id, or print the focused bill. Printing
 * stores the bill id and type in Session and may write a QR image to UploadFiles. Setting 10 then
 * chooses between redirecting the client to print_bill.aspx, sending a receipt to a named printer,
 * or saving a JSON snapshot in thr_bills. Deletion removes a bill's lines and the bill in one
 * transaction, and a custom total summary adds up signed net amounts.
 */
using Printer;
using System;
using System.Data;
using System.Drawing;
using System.Web.UI;
using DevExpress.Data;
using DevExpress.Web;
using DevExpress.Web.Bootstrap;
using mohaseb;
using Newtonsoft.Json;
using QRCoder;

public partial class userControls_bills_list : ControlBase
{
    /// <summary>
    /// Running total for the custom total summary: reset at Start, added to for each row in
    /// Calculate, and formatted at Finalize.
    /// </summary>
    private decimal total_bill;

    /// <summary>
    /// The permission check runs on every request, including postbacks and callbacks, while toolbar
    /// setup, binding and titles are done only on the first load.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {

        reset_sessions_info();
        check_permissions();
        if (!IsPostBack)
        {

            reset_sessions_info();
            check_permissions();
            ((GridToolbarItem)ASPxGridView1.Toolbars.FindByName("toolbar").Items.FindByName("New")).ClientVisible = pageAdd;
            ((GridToolbarItem)ASPxGridView1.Toolbars.FindByName("toolbar").Items.FindByName("Edit")).ClientVisible = pageEdit;
            ((GridToolbarItem)ASPxGridView1.Toolbars.FindByName("toolbar").Items.FindByName("Delete")).ClientVisible = pageDelete;
            // When setting 18 is "1", Edit and Delete stay hidden even for users who hold those
            // rights, and the same setting shows the xml_ column further down.
            if (get_sys_conf("18") == "1")
            {
                ((GridToolbarItem)ASPxGridView1.Toolbars.FindByName("toolbar").Items.FindByName("Edit")).ClientVisible = false;
                ((GridToolbarItem)ASPxGridView1.Toolbars.FindByName("toolbar").Items.FindByName("Delete")).ClientVisible = false;
            }
            ((MenuItem)ASPxGridView1.Toolbars.FindByName("toolbar").Items.FindByName("New")).Text = (Request.QueryString["t"] == "1" ? "إضافة فاتورة بيع" : "إضافة فاتورة شراء");
            ASPxGridView1.DataBind();
            // The column 0 caption and the New button text follow t: "1" gives the sales wording,
            // and any other value, including a missing t, gives the purchases wording.
            ASPxGridView1.Columns[0].Caption = (Request.QueryString["t"] == "1" ? "المبيعات" : "المشتريات");
            // Unlike the caption, the page title is set only when t is "1" or "2", so other values
            // leave the default title.
            if (Request.QueryString["t"] != null && Request.QueryString["t"] == "1")
            {

                Page.Title = "المبيعات";
            }
            else if (Request.QueryString["t"] != null && Request.QueryString["t"] == "2")
            {
                Page.Title = "المشتريات";
            }
            if (get_sys_conf("18") == "1")
            {
                ASPxGridView1.Columns["xml_"].Visible = true;
            }

        }

    }
    /// <summary>
    /// Applies the shared grid behaviour at Init, before Page_Load binds the grid.
    /// </summary>
    protected void Page_Init(object sender, EventArgs e)
    {
        GridViewFeaturesHelper.SetupGlobalGridViewBehavior(ASPxGridView1, "", true);
    }
    /// <summary>
    /// Init handler for the hyperlink in each row template; it points the link at download_.aspx
    /// for that row's xml file.
    /// </summary>
    protected void hyperLink_Init(object sender, EventArgs e)
    {
        ASPxHyperLink hl = (ASPxHyperLink)sender;
        GridViewDataItemTemplateContainer container = (GridViewDataItemTemplateContainer)hl.NamingContainer;

        int n = container.VisibleIndex;
        // Rows without xml_file leave the link unset, while rows that have it also need non-null
        // xml_ and id because ToString is called on both.
        if (container.Grid.GetRowValues(n, "xml_file") == null)
        {
            return;
        }
        string nam = container.Grid.GetRowValues(n, "xml_").ToString();
        string fid = container.Grid.GetRowValues(n, "xml_file").ToString();
        string id = container.Grid.GetRowValues(n, "id").ToString();

        // Example: xml_ "a.xml", xml_file 5 and id 12 give
        // ~/pages/download_.aspx?name=a.xml&fid=5&&id=12.
        string download_url = String.Format("~/pages/download_.aspx?name={0}&fid={1}&&id={2}", nam, fid,id);
        hl.NavigateUrl = download_url;
        hl.Text = String.Format(nam);
    }

    /// <summary>
    /// Changes grouping between BeginUpdate and EndUpdate so the sort and group changes cause one
    /// refresh; index 0 groups by bill_type_name, other indexes only clear sorting, and groups are
    /// expanded after EndUpdate.
    /// </summary>
    private void ApplyGroup(int layoutIndex)
    {
        ASPxGridView1.BeginUpdate();
        try
        {
            ASPxGridView1.ClearSort();
            if (layoutIndex == 0)
                ASPxGridView1.GroupBy(ASPxGridView1.Columns["bill_type_name"]);

        }
        finally
        {
            ASPxGridView1.EndUpdate();
        }
        ASPxGridView1.ExpandAll();

    }
    /// <summary>
    /// Picks the permission from t: "1" or a missing t checks 15, and any other value that is
    /// present checks 16.
    /// </summary>
    private void check_permissions()
    {
        if (Request.QueryString["t"] != null)
        {
            if (Request.QueryString["t"].ToString() == "1")
            {
                VerifyPermission(15);
            }
            else
            {
                VerifyPermission(16);
            }

        }
        else
        {
            VerifyPermission(15);
        }
    }
    protected void Grid_ToolbarItemClick(object source, ASPxGridToolbarItemClickEventArgs e)
    {
        // exp_nam stays empty when t is neither "1" nor "2", and it is the name passed to each
        // export helper.
        string exp_nam = "";
        if (Request.QueryString["t"] != null && Request.QueryString["t"] == "1")
        {
            exp_nam = "المبيعات";

        }
        else if (Request.QueryString["t"] != null && Request.QueryString["t"] == "2")
        {
            exp_nam = "المشتريات";
        }
        switch (e.Item.Name)
        {
            case "ExportToPDF":
                {
                    DB.fun fun = new DB.fun();
                    fun.export_pdf(this, ASPxGridView1, exp_nam);
                    break;
                }
            case "ExportToXLS":
                {
                    DB.fun fun = new DB.fun();
                    fun.export_xls(ASPxGridView1, exp_nam);
                    break;
                }
            case "ExportToXLSX":
                {
                    DB.fun fun = new DB.fun();
                    fun.export_xlsx(ASPxGridView1, exp_nam);
                    break;
                }
            // New stores an empty bill_tr_id, where Edit stores the focused row id; both pass t on
            // to add_bill.aspx, so t must be present or ToString fails.
            case "New":

                Session["bill_tr_id"] = "";
                Response.Redirect("add_bill.aspx?t=" + Request.QueryString["t"].ToString());
                break;
            case "Edit":

                Session["bill_tr_id"] = ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "id").ToString();
                Session["tr_type"] = Request.QueryString["t"].ToString();
                Response.Redirect("add_bill.aspx?t=" + Request.QueryString["t"].ToString());
                break;

            case "Print":
                // Print works from these Session values: p_tr_id and tr_type are read again by the
                // QR, JSON and receipt steps below.
                Session["p_tr_id"] = ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "id").ToString();
                Session["tr_type"] = Request.QueryString["t"].ToString();

                if (get_sys_conf("18") == "1") // تفعيل الفاتورة المبسطة
                {
                    // The QR payload is the byte array from generate_qr, kept in Session as base64
                    // and encoded at error level Q with 20 pixels per module.
                    DB.fun fun = define_db();
                    byte[] b = fun.generate_qr(Session["comp_id"].ToString(), Session["p_tr_id"].ToString(), Session["tr_type"].ToString());
                    Session["qr_code"] = Convert.ToBase64String(b);
                    QRCodeGenerator QrGenerator = new QRCodeGenerator();
                    QRCodeData QrCodeInfo = QrGenerator.CreateQrCode(Session["qr_code"].ToString(), QRCodeGenerator.ECCLevel.Q, false, false, QRCodeGenerator.EciMode.Default, -1);
                    QRCode QrCode = new QRCode(QrCodeInfo);
                    Bitmap QrBitmap = QrCode.GetGraphic(20);
                    // The full-size image is saved as {id}_{type}_bill.png in UploadFiles, and
                    // then the same path is overwritten with a half-size copy; for example, a
                    // 500x500 bitmap ends up stored as 250x250, and qr_code now holds the file
                    // path rather than the base64 text.
                    QrBitmap.Save(MapPath("~/UploadFiles/" + Session["p_tr_id"].ToString() + "_" + Session["tr_type"]?.ToString() + "_bill.png"));
                    Session["qr_code"] = MapPath("~/UploadFiles/" + Session["p_tr_id"].ToString() + "_" + Session["tr_type"]?.ToString() + "_bill.png");
                    Bitmap newBitmap = new Bitmap(QrBitmap, new Size(QrBitmap.Width / 2, QrBitmap.Height / 2));
                    newBitmap.Save(Session["qr_code"].ToString());

                }
                else // غير مفعل 
                {
                    // With setting 18 off no QR file is made, so qr_code is cleared.
                    Session["qr_code"] = null;
                }
                // Setting 10 chooses how the bill is printed: "0" sets the cp_redirect properties
                // for client script to open print_bill.aspx, "2" builds the JSON receipt, and "1"
                // prints straight to the printer named in setting 9.
                if (get_sys_conf("10") == "0")
                {
                    ASPxGridView1.JSProperties["cp_redirect"] = true;
                    ASPxGridView1.JSProperties["cp_redirect_url"] = "print_bill.aspx";
                }
                if (get_sys_conf("10") == "2")
                {
                    fill_bill_json();
                }
                else
                {
                    if (get_sys_conf("10") == "1")
                    {
                        string printerName = get_sys_conf("9");
                        if (printerName.Length > 0)
                        {
                            // The receipt printer receives "0" in place of a QR path when setting
                            // 18 is off or no QR exists; otherwise it gets the saved image path
                            // and the UploadFiles folder.
                            if (get_sys_conf("18") == "0" || Session["qr_code"] == null)
                            {
                                Session["qr_code"] = "0";
                            }
                            Printer.ReceiptPrint receipt_printer = new ReceiptPrint();
                            receipt_printer.Print(printerName, Session["p_tr_id"].ToString(), Int32.Parse(Session["tr_type"].ToString()), Session["comp_id"].ToString(), Session["qr_code"].ToString(), MapPath("~/UploadFiles/"));
                        }
                    }
                }
                break;

        }
    }

    /// <summary>
    /// Builds a JSON receipt for the bill in p_tr_id and stores it in thr_bills under the current
    /// user and session, then hands its random key to the client through cp_print_file and
    /// cp_print_thr; exceptions are logged instead of raised.
    /// </summary>
    private void fill_bill_json()
    {
        // Uses the same "0" placeholder rule as the direct printer path, so jb.qr is "0" when
        // there is no QR image.
        if (get_sys_conf("18") == "0" || Session["qr_code"] == null)
        {
            Session["qr_code"] = "0";
        }
        DB.fun fun = define_db();
        json_bill jb = new json_bill();
        try
        {
            // get_bill_info2 gives the header row with time, return flag and totals, and
            // get_bill_info gives one row per item; master row 0 also supplies number, date and
            // customer, so master needs a row whenever dt_info has one.
            DataTable dt_info = fun.get_bill_info2(Session["p_tr_id"].ToString());
            DataTable master = fun.get_bill_info(Session["p_tr_id"].ToString());
            if (dt_info.Rows.Count > 0)
            {
                jb.bill_no = master.Rows[0]["f2"].ToString();
                jb.bill_date = master.Rows[0]["f3"].ToString();
                jb.cus_name = master.Rows[0]["f4"].ToString();
                jb.bill_time = dt_info.Rows[0]["time_"].ToString();

                // Example: f5 "1", f7 "A" and f11 "B" give the return marker followed by "A#B",
                // while f5 "0" gives just "A#B".
                jb.bill_pro = (dt_info.Rows[0]["f5"].ToString() == "1" ? "مرتجع#" : "") + dt_info.Rows[0]["f7"].ToString() + "#" + master.Rows[0]["f11"].ToString();

                DataTable head = fun.header_info(Session["comp_id"].ToString());
                if (head.Rows.Count > 0)
                {
                    // The logo is encoded only when the column holds bytes, so a DBNull value
                    // leaves jb.logo unset.
                    Byte[] bytes = head.Rows[0]["logo"] as Byte[];
                    if (bytes != null)
                    {
                        jb.logo = Convert.ToBase64String(head.Rows[0]["logo"] as Byte[]);
                    }
                    jb.name = head.Rows[0]["name"].ToString();
                    jb.address = head.Rows[0]["address"].ToString();
                    jb.gsm = head.Rows[0]["gsm"].ToString();
                    jb.tax_no = head.Rows[0]["tax_no"].ToString();
                }
                if (Session["qr_code"] != null)
                {
                    jb.qr = Session["qr_code"].ToString();
                    // A real QR path switches the title to the simplified tax invoice wording and
                    // keeps only the file name, so a path ending in 12_1_bill.png becomes
                    // 12_1_bill.png.
                    if (Session["qr_code"].ToString() != "0")
                    {
                        jb.title = "فاتورة ضريبية مبسطة";
                        jb.qr = System.IO.Path.GetFileName(jb.qr);
                    }

                    jb.tr_type = Session["tr_type"].ToString();
                }
                for (int i = 0; i < master.Rows.Count; i++)
                {
                    // The item name is f13 plus a space unless f13 is ".", followed by f5 and f15;
                    // quantity f7, price f14 and amount f6 must parse as decimals, or the whole
                    // receipt ends in the catch.
                    string p_name = (master.Rows[i]["f13"] == null || master.Rows[i]["f13"].ToString() == "." ? "" : master.Rows[i]["f13"].ToString() + " ") + master.Rows[i]["f5"].ToString() + master.Rows[i]["f15"].ToString();
                    decimal p_qty = Convert.ToDecimal(master.Rows[i]["f7"].ToString());
                    decimal p_price = Convert.ToDecimal(master.Rows[i]["f14"].ToString());
                    decimal p_amount = Convert.ToDecimal(master.Rows[i]["f6"].ToString());
                    jb.items.Add(new invoice_item("", p_name, "", p_amount, p_price, p_qty, 0, 0));
                }

                if (dt_info.Rows.Count > 0)
                {
                    jb.amount = dt_info.Rows[0]["amount"].ToString();
                    jb.d_amount = dt_info.Rows[0]["d_amount"].ToString();
                    jb.tax_amount = dt_info.Rows[0]["tax_amount"].ToString();
                    jb.total = dt_info.Rows[0]["total"].ToString();
                    jb.remarks = fun.get_thermal_remarks();
                }
                string bill_json = JsonConvert.SerializeObject(jb);
                // Random.Next gives a non-negative key that is stored as file_name and sent to the
                // client; the earlier row for this user and session is deleted first, so the pair
                // keeps one pending receipt.
                Random generator = new Random();
                int r = generator.Next();
                fun.excute_query_update_del("delete from thr_bills \r\nwhere user_id=" + Session["user_id"].ToString() + " and session_id='" + Session["session_id"].ToString() + "'");
                // Single quotes in the JSON are doubled so it fits inside the SQL string literal.
                fun.excute_query_update_del("insert into thr_bills(user_id,session_id,json_,file_name) \r\nvalues(" + Session["user_id"].ToString() + ",'" + Session["session_id"].ToString() + "','" + bill_json.Replace("'", "''") + "'," + r + ") ");
                ASPxGridView1.JSProperties["cp_print_file"] = r;
                ASPxGridView1.JSProperties["cp_print_thr"] = true;
            }
        }
        catch (Exception ex)
        {
            fun.insert_log("fill_bill_json_err=" + ex.Message + ":" + ex.InnerException + ":" + jb);
        }

    }

    /// <summary>
    /// Copies the sys_conf values for ids 7, 13, 15, 16, 17 and 18 into Session keys
    /// param_&lt;id&gt;; an id missing from the table leaves its key unchanged.
    /// </summary>
    void get_params()
    {
        DB.fun fun = define_db();
        DataTable dt = fun.Get_Data("select id,value_ from sys_conf");
        if (dt != null)
        {
            var query = dt.Select("id = 7");
            if (query.Length > 0)
                Session["param_7"] = query[0]["value_"].ToString();

            query = dt.Select("id = 13");
            if (query.Length > 0)
                Session["param_13"] = query[0]["value_"].ToString();

            query = dt.Select("id = 15");
            if (query.Length > 0)
                Session["param_15"] = query[0]["value_"].ToString();

            query = dt.Select("id = 16");
            if (query.Length > 0)
                Session["param_16"] = query[0]["value_"].ToString();

            query = dt.Select("id = 17");
            if (query.Length > 0)
                Session["param_17"] = query[0]["value_"].ToString();

            query = dt.Select("id = 18");
            if (query.Length > 0)
                Session["param_18"] = query[0]["value_"].ToString();
        }



    }
    /// <summary>
    /// A callback parameter of "1" opens the focused bill in add_bill.aspx, with RedirectOnCallback
    /// doing the redirect from inside the grid callback.
    /// </summary>
    protected void ASPxGridView1_CustomCallback(object sender, ASPxGridViewCustomCallbackEventArgs e)
    {
        if (e.Parameters.Length > 0 && e.Parameters == ("1"))
        {
            Session["bill_tr_id"] = ASPxGridView1.GetRowValues(ASPxGridView1.FocusedRowIndex, "id").ToString();
            Session["tr_type"] = Request.QueryString["t"].ToString();
            ASPxWebControl.RedirectOnCallback("add_bill.aspx?t=" + Request.QueryString["t"].ToString());

        }
    }
    /// <summary>
    /// Deletes the bill through DB.fun; if the key does not parse as a long, the delete is
    /// cancelled.
    /// </summary>
    protected void ASPxGridView1_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {
        DB.fun fun = define_db();
        int tr_type;
        // A missing or non-numeric t leaves tr_type at 0.
        int.TryParse(Request.QueryString["t"], out tr_type);
        long bill_id;
        if (!long.TryParse(Convert.ToString(e.Keys["id"]), out bill_id))
        {
            e.Cancel = true;
            return;
        }
        // args has 11 slots so that placeholders {0}, {6}, {9} and {10} line up with bill id,
        // type, user and company, and the other slots stay null.
        object[] args = new object[11];
        args[0] = bill_id;
        args[6] = tr_type;
        args[9] = Session["user_id"];
        args[10] = Session["comp_id"];
        // Item lines are removed before the bill row, both filtered by company, type and
        // check_user, and the two statements run as one transaction.
        string s1 = string.Format("delete from bill_transactions \r\nwhere bill_id in (select id from bills where id={0} and comp_id='{10}'  and tr_type={6} and check_user(r_user_id,{9}))\r\n", args);
        string s = string.Format("delete from bills \r\nwhere id={0} and comp_id='{10}'  and tr_type={6} and check_user(r_user_id,{9})\r\n", args);
        int x = fun.ExecuteTransaction(new string[] { s1, s });
        // When rows were affected, the grid's own delete is cancelled because the data is already
        // gone; a result of 0 lets the grid go on to its data source.
        if (x > 0)
        {
            e.Cancel = true;

        }
    }
    protected void ASPxGridView1_CustomColumnDisplayText(object sender, ASPxGridViewColumnDisplayTextEventArgs e)
    {
        // The money columns are shown through format_number, and other columns keep their default
        // text.
        if (e.Column.FieldName == "t_amount" || e.Column.FieldName == "d_amount" || e.Column.FieldName == "tax_amount" || e.Column.FieldName == "cost2")
        {
            e.DisplayText = format_number(e.Value);
        }
    }

    protected void ASPxGridView1_CustomSummaryCalculate(object sender, CustomSummaryEventArgs e)
    {
        if (e.IsTotalSummary)
        {
            if (e.SummaryProcess == CustomSummaryProcess.Start)
            {
                total_bill = 0;
            }
            else
            {
                if (e.SummaryProcess == CustomSummaryProcess.Calculate)
                {
                    // Each row adds (t_amount - d_amount - tax_amount) times curr_price, with 0
                    // treated as 1, times -1 when is_back is not "0"; null amounts count as 0.
                    // Example: 100 - 10 - 15 = 75 at rate 2 gives 150, or -150 for a return.
                    total_bill = total_bill + (Convert.ToDecimal(e.GetValue("t_amount") == null ? "0" : e.GetValue("t_amount")) - Convert.ToDecimal(e.GetValue("d_amount") == null ? "0" : e.GetValue("d_amount")) - Convert.ToDecimal(e.GetValue("tax_amount") == null ? "0" : e.GetValue("tax_amount"))) * (Convert.ToDecimal(e.GetValue("curr_price").ToString() == "0" ? "1" : e.GetValue("curr_price"))) * (Convert.ToDecimal(e.GetValue("is_back").ToString() == "0" ? "1" : "-1"));
                }
                else
                {
                    if (e.SummaryProcess == CustomSummaryProcess.Finalize)
                    {
                        // The sum is published as a string using the "n" format, which adds group
                        // separators and two decimals under the current culture.
                        e.TotalValue = String.Format("{0:n}", total_bill);
                    }

                }
            }
        }
    }
}
